/*
 * Star purchase panel that opens only outside a running game. showUI hides every active sibling
 * under the same parent, remembers them, and slides and fades the panel in with blur and UI music.
 * closeUI slides it back down, and hideAtLast, run 0.3 s later, reactivates the remembered
 * siblings. Purchases go through IAPUtils_JW, which reports back through IAP_FinishedWith.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class UIBuyStar : CC3Node,ProtocolOfIAP {
	public static UIBuyStar INSTANCE;
	public GameObject starText;
	private bool isAlreadyBlured;
	private List<GameObject> allShowedUI;
	void Awake(){
		INSTANCE=this;
	}
	void Start () {
		gameObject.SetActive(false);
	}
	public void showUI(){
		if(UIScene.INSTANCE.isGameBegin){
			return;
		}
		hideAllOtherUI();
		stopAllActions();
		gameObject.SetActive(true);
		if(!UIScene.INSTANCE.allStarNeedsRefresh.Contains(starText)){
			UIScene.INSTANCE.allStarNeedsRefresh.Add(starText);
		}
		UIScene.INSTANCE.refreshAllStarNumberText();
		ZENNEMEXUtils.fadeInThings_dur(this,0.3f,false);
		// Remembered so that closeUI leaves the blur on if it was already on before this panel
		// opened.
		if(UIScene.INSTANCE.mainNavCamera.realCamera.GetComponent<BlurOptimized>().enabled){
			isAlreadyBlured=true;
		}else{
			isAlreadyBlured=false;
		}
		UIScene.INSTANCE.showBlur();
		SoundManager_JW.getInstance().playConcurrent("UIboardpopup");
		transform.localPosition=new Vector3(0,-150,transform.localPosition.z);
		runAction(CCEaseOut.act(CC3MoveTo.act(0.3f,new Vector3(0,0,transform.localPosition.z))));
		SoundManager_JW.getInstance().applyMusicAudioMixer("ui",1);
	}
	private void hideAllOtherUI(){
		// Rebuilt on each call; it holds the siblings that were active, which hideAtLast turns
		// back on.
		allShowedUI=new List<GameObject>();
		foreach (Transform item in transform.parent) {
			if(item.gameObject.activeSelf){
				allShowedUI.Add(item.gameObject);
			}
			item.gameObject.SetActive(false);
		}
	}
	public void closeUI(){
		stopAllActions();
		ZENNEMEXUtils.fadeOutThings_dur(this,0.3f,false);
		runAction(CCEaseOut.act(CC3MoveTo.act(0.3f,new Vector3(0,-150,transform.localPosition.z))));
		runAction(CCDelayTime.act(0.3f),CCCallFunc.act(this,"hideAtLast"));
		if(!isAlreadyBlured){
			UIScene.INSTANCE.hideBlur();
		}
		SoundManager_JW.getInstance().disableMusicMixer(1);
	}
	public void hideAtLast(){
		transform.localPosition=new Vector3(0,0,transform.localPosition.z);
		foreach (GameObject item in allShowedUI) {
			item.SetActive(true);
		}
		gameObject.SetActive(false);
		ZENNEMEXItemFlowUpgradeScene.INSTANCE.refreshCurrentData();
	}
	public void buyStarPressed(ButtonEvents be){
		string productNameD="buystarlargeNew";
		// para 0 picks the small pack; 1 and any other value keep the large pack.
		if(be.para==0){
			productNameD="buystarsamllNew";
		}
		else if(be.para==1){
			productNameD="buystarlargeNew";
		}
		IAPUtils_JW.INSTANCE.makePurchase(productNameD,this,"Buy stars.");
	}
	public void IAP_FinishedWith (bool result, string pname)
	{
		// Only a successful purchase refreshes the star texts.
		if(result){
			UIScene.INSTANCE.refreshAllStarNumberText();
		}
	}
}
