/*
 * Runs the results screen shown between games. showUI decides whether the endless best score is
 * shown, switches the backdrops and hides the other menus. It disables input during a 1.1 s
 * fade-in and turns it back on after 1 s through enbaleGameControl. It also fills the score texts
 * from ZENNEMEXGameModel, picks at most one owl guide, and refreshes the star texts 0.1 s later.
 * playGame and playEndlessGame start a level and hide this screen with a 0.4 s fade.
 */
using UnityEngine;

using UnityEngine.UI;

using System.IO.Compression;
using System.Net.Security;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using LitJson;


public class UIResult : MonoBehaviour {
	
	
	public static UIResult INSTANCE;

	public GameObject allStarTxt;
	public GameObject bestScore;
	public GameObject endlessBestScore;
	public GameObject endlessScoreBg;

	public GameObject showReplayBtn;

	/// <summary>
	/// Both stay at -1 when no guide is chosen; checkShowGuideOwl resets them on each non-ad pass.
	/// </summary>
	public int charaGuideShowedIndex = -1;
	public int upgradeGuideShowedIndex = -1;

	void Awake(){
		INSTANCE = this;

		this.gameObject.SetActive(false);
		showReplayBtn.SetActive(false);
	}

	public void showUI(){


		// The endless best score and its background appear only when this stored integer is above
		// zero.
		if (ZENNEMEXGameModel.INSTANCE.getIntData("af98ujwefU*(FEniif23n4@#F")>0) {
			endlessBestScore.SetActive(true);
			endlessScoreBg.SetActive(true);
		} else {
			endlessBestScore.SetActive(false);
			endlessScoreBg.SetActive(false);
		}

		LevelBackDrop.INSTANCE.mainUiBackDrop.SetActive(true);
		foreach(GameObject g in LevelBackDrop.INSTANCE.allBackDrops){
			g.SetActive(false);
		}
		UIScene.INSTANCE.backDarkDrop.SetActive(false);


		UIFistScene.INSTANCE.gameObject.SetActive(false);

		UISelectChapter.INSTANCE.gameObject.SetActive(false);


		UserInteractionHandler.getInstance().isUserInterfaceEnabled = false;

		this.gameObject.SetActive(true);

		ZENNEMEXUtils.fadeInThings_dur(ZENNEMEXUtils.nodeIt(this.gameObject), 1.1f, true);

		// Input returns after 1 s, shortly before the 1.1 s fade-in ends.
		ZENNEMEXUtils.nodeIt(this.gameObject).runAction(CCDelayTime.act(1),CCCallFunc.act(this,"enbaleGameControl"));

		refreshData();

		checkShowGuideOwl();

		ZENNEMEXUtils.nodeIt(this.gameObject).runAction(CCDelayTime.act(0.1f),CCCallFunc.act(this,"refreshStarNum"));
	}
	//显示星号等
	public void refreshStarNum(){

		UIScene.INSTANCE.refreshAllStarNumberText();
	}


	void checkShowGuideOwl(){

		double thisFrameExact = this.timeIntervalSince1970();
		// The ad guide wins if more than 283 s have passed since the last one and a reward ad is
		// available; the time is recorded so it waits again.
		if(thisFrameExact-UIScene.INSTANCE.lastOwlGuideAdsTime> 283 && IntegratedAdsNetWork.INSTANCE.hasRewardAds ()){
			UIScene.INSTANCE.lastOwlGuideAdsTime = thisFrameExact;
			GuideOwl.INSTANCE.showOwlADSGuide();
		}else{
			charaGuideShowedIndex = -1;
			upgradeGuideShowedIndex = -1;
			// The stored long value is cast to int here.
			int starNum = (int)ZENNEMEXGameModel.INSTANCE.getLongData("U(F*jjj3josfe3j(&*Y&F");
			
			//检查可解锁角色通知
			int thisIndex = 0;
			foreach(GameObject gg in ZENNEMEXItemFlowShopScene.INSTANCE.allItems){
				// Index 0 is skipped, so only items 1 and up are checked.
				if(thisIndex==0){
					thisIndex++;
					continue;
				}
				int thisHaveNum = ZENNEMEXGameModel.INSTANCE.getIntData("F()IKJO:BNtuj9834gnh"+thisIndex);
				ShopDetail shopDetail = gg.GetComponent<ShopDetail>();
				int thisItemUsed = ZENNEMEXGameModel.INSTANCE.getIntData("JFjf3ojimklGT^2__"+thisIndex);
				//检查没解锁的
				if(thisItemUsed<=0 && thisHaveNum<=0 && shopDetail.cost<=starNum){
					charaGuideShowedIndex = thisIndex;
					GuideOwl.INSTANCE.showOwlGuideAni(true);
					return;
				}
				thisIndex++;
			}
			//检查可升级的装备通知
			thisIndex = 0;
			
			for(thisIndex=0;thisIndex<12;thisIndex++){
				bool isOnMaxLevel = false;
				int itemLevel = ZENNEMEXGameModel.INSTANCE.getIntData("jf9e89jj834fj^&Y87f9oi_"+thisIndex);
				// Upgrade slots 0 to 5 count as maxed once their level is above zero, so only
				// slots 6 to 11 can rise past level 1.
				if(thisIndex<6 && itemLevel>0){isOnMaxLevel=true;}
				int upNeed = UIUpgrade.INSTANCE.getCost(thisIndex,itemLevel);
				// Combines slot and level, so slot 7 at level 2 gives 72; a stored value above
				// zero for that key skips it.
				int thisIndexB = thisIndex*10+itemLevel;
				int alreadyShowed = ZENNEMEXGameModel.INSTANCE.getIntData("F()IKJO:BNtuj9834gnh"+thisIndexB);
				if(upNeed<=starNum && alreadyShowed<=0 && !isOnMaxLevel){
					upgradeGuideShowedIndex = thisIndexB;
					GuideOwl.INSTANCE.showOwlGuideAni(false);
					return;
				}

			}
		}
	}
	
	void refreshData(){
		
		
		
		allStarTxt.GetComponent<Text>().text = ""+ZENNEMEXGameModel.INSTANCE.getLongData("U(F*jjj3josfe3j(&*Y&F");
		bestScore.GetComponent<Text>().text = ""+ZENNEMEXGameModel.INSTANCE.getIntData("J*(jf4u38-;l,af");
		// Shown with a leading ∞ and three trailing spaces.
		endlessBestScore.GetComponent<Text>().text = "∞ "+ZENNEMEXGameModel.INSTANCE.getIntData("UF*(ji4();AP;2FR8U93M;KNH")+"   ";

	}

	public void enbaleGameControl(){
		UserInteractionHandler.getInstance().isUserInterfaceEnabled = true;
		buttonmain.INSTANCE.comeOutBtns(true);
	}

	public void playEndlessGame(){

		LoadingLayer.INSTANCE.hideCurtainAni();
		
		UIScene.INSTANCE.beginGameLevel();
		hideUI();
	}
	
	
	public void playGame(){
		// A positive stored value for this key opens the chapter chooser; otherwise the level
		// starts at once.
		if(ZENNEMEXGameModel.INSTANCE.getIntData("F)I(KimomF9IHQ7G8R_"+1)>0){
			UISelectChapter.INSTANCE.showChooseCC();

		}else{
			realPlayGame();
		}
		

	}

	public void realPlayGame(){
		SelectChapter.INSTANCE.showOnlyCurrent();
		
		LoadingLayer.INSTANCE.hideCurtainAni();
		
		UIScene.INSTANCE.beginGameLevel();
		hideUI();

	}


	public void hideUI(){
		
		ZENNEMEXUtils.fadeOutThings_dur(ZENNEMEXUtils.nodeIt(this.gameObject), 0.4f, true);
		
		// Deactivation waits for the 0.4 s fade to finish, so the fade-out stays visible.
		ZENNEMEXUtils.nodeIt(this.gameObject).runAction(CCDelayTime.act(0.4f),CCCallFunc.act(this,"realHideUI"));
	}
	public void realHideUI(){
		this.gameObject.SetActive(false);
	}

	
	// Update is called once per frame
	void Update () {
		
		
	}
}
