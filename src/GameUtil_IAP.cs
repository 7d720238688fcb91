/*
 * Wraps the UM in-app purchase client behind a static INSTANCE. Start connects billing unless the
 * platform is MainlandChina or isCleanProjectWithHealthNotice is set. A purchase request is stored
 * in tempPid, tempDele and itemDisplayName, so that a request made before connecting is replayed
 * when the connect callback succeeds. That callback also grants owned non-consumables and runs a
 * silent restore. OnPurchaseFlowFinishedAction grants items through changeDataInstantly, notifies
 * the stored ProtocolOfIAP listener for purchases, and reports payment to analytics.
 */
using UnityEngine;

/// <summary>
/// Implemented by callers of makePurchase, which receive the success flag and product id.
/// </summary>
public interface ProtocolOfIAP
{
    void IAP_FinishedWith(bool isSuccess,string pid);
}

public class IAPUtils_JW  : MonoBehaviour
{

    public static IAPUtils_JW INSTANCE = null;

    /// <summary>
    /// True only after a successful connect callback. While it is false, purchase and restore
    /// requests just call Connect and return.
    /// </summary>
    private bool isInied = false;

    private string tempPid;

    private ProtocolOfIAP tempDele;

    private string itemDisplayName;

    /// <summary>
    /// Set by restorePurchase and cleared by makePurchase. It decides whether a finished flow is
    /// handled as a restore, with no listener or analytics, or as a purchase.
    /// </summary>
    private bool isRestroe = false;

    private bool willShowRestoreMes = true;

    void Awake()
    {
        IAPUtils_JW.INSTANCE =this;
    }

    void Start()
    {
        if(JWGameShell.INSTANCE.isCleanProjectWithHealthNotice)
        {
            return;
        }

        Debug.Log("JW_IAP Ini IAP....");


        //需要根据平台分支 
        if(JWGameShell.INSTANCE.platForm != EPlatform.MainlandChina)
        {

            UM_InAppPurchaseManager.Client.OnPurchaseFinished += OnPurchaseFlowFinishedAction;
            UM_InAppPurchaseManager.Client.OnServiceConnected += OnBillingConnectFinishedAction;
            UM_InAppPurchaseManager.Client.Connect();
        }
    }

    private void OnBillingConnectFinishedAction(UM_BillingConnectionResult result)
    {
        if (result.isSuccess)
        {
            Debug.Log("JW_IAP OnBillingConnectFinishedAction Connected");
            this.isInied = true;
            // tempPid is non-null only after makePurchase has run, so a request that arrived
            // before connecting is retried here.
            if(this.tempPid != null)
            {
                this.makePurchase(this.tempPid,this.tempDele,this.itemDisplayName);
            }
            this.checkAndroidItemState();
            this.restorePurchase(false);
        }
        else
        {
            Debug.Log("JW_IAP OnBillingConnectFinishedAction Failed to connect:" + result.message);
        }
    }

    /// <summary>
    /// Grants the two non-consumables when the client reports them owned. changeDataInstantly
    /// checks its counters, so repeated calls do not grant twice.
    /// </summary>
    public void checkAndroidItemState()
    {

        if (UM_InAppPurchaseManager.Client.IsProductPurchased(ProductIDS.removeallads))
        {
            this.changeDataInstantly(ProductIDS.removeallads);
        }
        if (UM_InAppPurchaseManager.Client.IsProductPurchased(ProductIDS.unlockAllCharacters))
        {
            this.changeDataInstantly(ProductIDS.unlockAllCharacters);
        }

    }

    /// <summary>
    /// Stores the request even when not connected, so the connect callback can replay it.
    /// </summary>
    public void makePurchase(string proid,ProtocolOfIAP dele,string itemDisplayName_L)
    {
        if(JWGameShell.INSTANCE.isCleanProjectWithHealthNotice)
        {
            return;
        }
        this.isRestroe = false;
        UIMessage.INSTANCE.showMessageWithLanguge(Config.getLanFoStr("处理中"), 3);
        this.tempPid = proid;
        this.tempDele = dele;
        this.itemDisplayName = itemDisplayName_L;


        if (this.isInied == false)
        {
            Debug.Log("JW_IAP Try to ini again.");
            UM_InAppPurchaseManager.Client.Connect();
            return;

        }



        // Already-owned non-consumables are only re-applied. Any other owned product is consumed
        // instead, and no Purchase call is made on this pass.
        if (UM_InAppPurchaseManager.Client.IsProductPurchased(this.tempPid))
        {
            if(this.tempPid.isEqualToString(ProductIDS.removeallads) || this.tempPid.isEqualToString(ProductIDS.unlockAllCharacters))
            {
                {
                    Debug.Log("IsProductPurchased:" + this.tempPid);
                }
                this.checkAndroidItemState();
                return;
            }
            Debug.Log("NotProductPurchased:" + this.tempPid);

            AndroidInAppPurchaseManager.Client.Consume(this.tempPid);
        }
        else
        {
            Debug.Log("nommal purchase:" + this.tempPid);

            UM_InAppPurchaseManager.Client.Purchase(this.tempPid);
        }
        
	}


    /// <summary>
    /// willSHrm only controls whether the processing message is shown.
    /// </summary>
    public void restorePurchase(bool willSHrm)
    {
        this.willShowRestoreMes = willSHrm;
        this.isRestroe = true;

        if(willShowRestoreMes)
        {
            UIMessage.INSTANCE.showMessageWithLanguge(Config.getLanFoStr("处理中"), 3);
        }
        if (this.isInied == false)
        {
            Debug.Log("JW_IAP Try to ini again.");
            UM_InAppPurchaseManager.Client.Connect();
            return;

        }
        UM_InAppPurchaseManager.Client.RestorePurchases();
    }

    //IAP
    private void changeDataInstantly(string pid)
    {
        // Maps a product id to stored counters. Each branch grants only while its counter is at
        // most 0, then sets it positive. For example, with a counter of 0, buystarsamllNew sets it
        // to 10, passes 9000 (90*100) to changeLongData_ByIntValue and disables ads. A second call
        // sees 10 and skips. Unknown ids do nothing.
        if (pid.isEqualToString("buystarsamllNew"))
        {
            int buystarsamllCount = ZENNEMEXGameModel.getInstance().getIntData("*UujflklkM.][as[]dff");

            if (buystarsamllCount <= 0)
            {
                ZENNEMEXGameModel.getInstance().changeData_intValue("*UujflklkM.][as[]dff", 10);
                
                ZENNEMEXGameModel.getInstance().changeLongData_ByIntValue("U(F*jjj3josfe3j(&*Y&F", 90 * 100);
                ZENNEMEXGameModel.getInstance().changeData_intValue("fajw9084jioadjflg", 10);

                IntegratedAdsNetWork.getInstance().isAdsEnabled = false;

                UIScene.INSTANCE.refreshAllStarNumberText();
            }
        }
        else if (pid.isEqualToString("buystarlargeNew"))
        {
            int buystarsamllCount = ZENNEMEXGameModel.getInstance().getIntData("I)(kimv;'qaf4");

            if (buystarsamllCount <= 0)
            {
                ZENNEMEXGameModel.getInstance().changeData_intValue("I)(kimv;'qaf4", 10);

                ZENNEMEXGameModel.getInstance().changeLongData_ByIntValue("U(F*jjj3josfe3j(&*Y&F", 90 * 1000);
                ZENNEMEXGameModel.getInstance().changeData_intValue("fajw9084jioadjflg", 10);

                IntegratedAdsNetWork.getInstance().isAdsEnabled = false;
                UIScene.INSTANCE.refreshAllStarNumberText();
            }
        }
        else if (pid.isEqualToString("unlockallcharacersNew"))
        {
            int buystarsamllCount = ZENNEMEXGameModel.getInstance().getIntData("F*ioj)_JLLUIa;'a39");
            if (buystarsamllCount <= 0)
            {
                ZENNEMEXGameModel.INSTANCE.changeData_intValue("F*ioj)_JLLUIa;'a39", 100);
                // Writes 100 under fifteen keys made by appending 0 through 14 to a fixed prefix.
                for (int i = 0; i < 15; i++)
                {
                    ZENNEMEXGameModel.INSTANCE.changeData_intValue("JFjf3ojimklGT^2__" + i, 100);
                }
                ZENNEMEXGameModel.INSTANCE.changeData_intValue("F*ioj)_JLLUIa;'a39", 100);
            }
        }
        else if (pid.isEqualToString("removealladsNew"))
        {
            int buystarsamllCount = ZENNEMEXGameModel.getInstance().getIntData("fajw9084jioadjflg");
            if (buystarsamllCount <= 0)
            {
                ZENNEMEXGameModel.getInstance().changeData_intValue("fajw9084jioadjflg", 10);
            }
            IntegratedAdsNetWork.getInstance().isAdsEnabled = false;
        }
    }

	/// <summary>
	/// Hides messages first. A restore grants the item and shows a message only on success, then
	/// returns early. A purchase grants the item on success, calls the listener either way, shows a
	/// failure message, and reports price and result to analytics.
	/// </summary>
	private void OnPurchaseFlowFinishedAction(UM_PurchaseResult result)
    {
        UIMessage.INSTANCE.hideAllMessage();
        if (this.isRestroe)
        {
            if (result.isSuccess)
            {
                this.changeDataInstantly(result.product.id);
                UIMessage.INSTANCE.showMessageWithLanguge(Config.getLanFoStr("restore purchase succeeded"));
            }
          
            return;
        }
		if (result.isSuccess) 
        {

            this.changeDataInstantly(result.product.id);

            Debug.Log("JW_IAP Product " + result.product.id + " purchase Success:" + result.ResponceCode);




           
			if(this.tempDele != null)
            {
                this.tempDele.IAP_FinishedWith(true, result.product.id);
            }
        }
        else
        {
            Debug.Log("JW_IAP Product " + result.product.id + " purchase Failed:" + result.ResponceCode);
            if(this.tempDele != null)
            {
                this.tempDele.IAP_FinishedWith(false, result.product.id);
            }

            UIMessage.INSTANCE.showMessageWithLanguge(Config.getLanFoStr("buyfail"));
        }
        Analytics_JW.INSTANTCE.Pay(result.product.ActualPriceValue, Umeng.GA.PaySource.AppStore, this.itemDisplayName, 1, result.product.ActualPriceValue, result.isSuccess);
    }

}

/// <summary>
/// changeDataInstantly compares against the same literals, so these values must stay in step with
/// it.
/// </summary>
public class ProductIDS
{
    
   public const string unlockAllCharacters = "unlockallcharacersNew";
   public const string removeallads = "removealladsNew";

    public const string buystarsamll = "buystarsamllNew";
    public const string buystarlarge = "buystarlargeNew";
}
