/*
 * Continue screen that revives the player through UIScene, either by a rewarded ad or by paying
 * stars, before a countdown runs out. While isCounting is set, Update advances the buttons' timer
 * animation; past its length the screen hides and the game returns to the main scene. isProcessing
 * blocks a second choice while one is pending, and isClosing blocks presses during the hide
 * animation until realHideUI clears it.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIContinue : MonoBehaviour,IProtocolOfAdsManger {
	public static UIContinue INSTANCE;
	public GameObject allStatNumber;
	public GameObject aniContainer;
	public GameObject watchAdsBtn;
	public GameObject starBtn;
	public GameObject fastTpaBtn;
	public GameObject starBtnMesh;
	public GameObject watchAdsBtnMesh;
	public GameObject buyStarBtn;
	private Vector3 btnLoc1;
	private Vector3 btnLoc2;

	public int continueTime;
	private Vector3 btnOriScale;
	private bool isProcessing=false;
	private float aniDur;
	public GameObject costStarTxt;
	private string oldSoundEff;
	private bool isClosing=false;

	void Awake(){
		INSTANCE=this;
		// Starts hidden, so Update does not run until showUI activates it.
		gameObject.SetActive(false);
		btnOriScale=starBtn.transform.localScale;

		ZENNEMEXUtils.generateSingleMartieral(starBtnMesh);
		ZENNEMEXUtils.generateSingleMartieral(watchAdsBtnMesh);
		btnLoc1=watchAdsBtn.transform.localPosition;
		btnLoc2=starBtn.transform.localPosition;
	}
	public void showUI(){
		isClosing=false;
		buyStarBtn.GetComponent<Button3D>().isFunctional=true;
		fastTpaBtn.GetComponent<Button3D>().enableSound=true;
		// Saved so that a revive can restore the previous mixer effect instead of the UI one.
		oldSoundEff=SoundManager_JW.getInstance().currentEffectName;
		SoundManager_JW.getInstance().applyMusicAudioMixer("ui",1f);
		refreshData();
		UIPlaying.INSTANCE.hideUI();
		// Input stays off until enableControl runs, after the 0.5 s delay and the 0.5 s scale-in.
		UserInteractionHandler.getInstance().isUserInterfaceEnabled=false;
		isProcessing=false;
		gameObject.SetActive(true);
		// Without a reward ad the star button takes the ad button's place and the ad button is
		// hidden.
		if(IntegratedAdsNetWork.getInstance().hasRewardAds()){
			watchAdsBtn.transform.localPosition=btnLoc1;
			starBtn.transform.localPosition=btnLoc2;
			watchAdsBtn.SetActive(true);
		}else{
			watchAdsBtn.transform.localPosition=btnLoc1;
			starBtn.transform.localPosition=btnLoc1;
			watchAdsBtn.SetActive(false);
		}
		ZENNEMEXUtils.nodeIt(starBtn).stopAllActions();
		ZENNEMEXUtils.nodeIt(watchAdsBtn).stopAllActions();
		ZENNEMEXUtils.fadeInThings_dur(ZENNEMEXUtils.nodeIt(aniContainer),0.3f,true);
		LoadingLayer.INSTANCE.showCurtainAni();
		LoadingLayer.INSTANCE.showBBG(0.3f);
		aniContainer.transform.localScale=new Vector3(0.001f,0.001f,0.001f);
		ZENNEMEXUtils.nodeIt(aniContainer).runAction(
				CCDelayTime.actionWithDuration(0.5f),
				CCEaseOutBack.act(CC3ScaleTo.act(0.5f,new Vector3(1,1,1))),
				CCCallFunc.act(this,"enableControl")
				);
		isCounting=true;
		aniTimeNow=0f;
		aniDur=ZENNEMEXUtils.getAniLength(starBtn,"timer");
		ZENNEMEXUtils.freezeAniAtTime(watchAdsBtn,0,"timer");
		ZENNEMEXUtils.freezeAniAtTime(starBtn,0,"timer");
		// Both buttons pulse to 110% of the star button's original scale every 0.6 s; only the
		// star button's loop plays the countdown sound.
		ZENNEMEXUtils.nodeIt(starBtn).runAction(CCSequence.actions(
			CCEaseIn.act(CC3ScaleTo.act(0.3f,Vector3.Scale(btnOriScale,new Vector3(1.1f,1.1f,1.1f)))),
			CCCallFunc.act(this,"playCountDownSound"),
			CCEaseOut.act(CC3ScaleTo.act(0.3f,btnOriScale))
			).repeatForever());
		ZENNEMEXUtils.nodeIt(watchAdsBtn).runAction(CCSequence.actions(
			CCEaseIn.act(CC3ScaleTo.act(0.3f,Vector3.Scale(btnOriScale,new Vector3(1.1f,1.1f,1.1f)))),
			CCEaseOut.act(CC3ScaleTo.act(0.3f,btnOriScale))
			).repeatForever());
		UIScene.INSTANCE.showBlur();
	}
	private void refreshData(){
		allStatNumber.GetComponent<Text>().text=""+ZENNEMEXGameModel.getInstance().getLongData("U(F*jjj3josfe3j(&*Y&F");
		costStarTxt.GetComponent<Text>().text=""+getContinueCost();
	}
	public void playCountDownSound(){
		SoundManager_JW.getInstance().playConcurrent("timer");
	}
	public void enableControl(){
		UserInteractionHandler.getInstance().isUserInterfaceEnabled=true;
	}
	public void fastBtnTaped(){
		aniTimeNow+=0.5f;
	}
	public void watchAds(){
		if(isProcessing||isClosing){
			return;
		}
		isProcessing=true;
		// The countdown pauses while the ad plays and resumes only if the ad fails.
		isCounting=false;
		disableFastSound();
		IntegratedAdsNetWork.getInstance().showRewardAdsWithDelegate(AdsType.Revive,this);
	}
	public void adsFinished(bool isOk,AdsType type){
		if(isOk&&type==AdsType.Revive){
			UIScene.INSTANCE.revive();
			continueTime++;
			playHideAni();
			if(oldSoundEff!=null){
				SoundManager_JW.getInstance().applyMusicAudioMixer(oldSoundEff,2);
			}else{
				SoundManager_JW.getInstance().disableMusicMixer(2);
			}
		}else{
			UIMessage.INSTANCE.showMessageWithLanguge(Config.getLanFoStr("Continue failed! Please try again."));
			isCounting=true;
			fastTpaBtn.GetComponent<Button3D>().enableSound=true;
			isProcessing=false;
		}
	}
	public void costStar(){
		if(isProcessing||isClosing){
			return;
		}
		isProcessing=true;
		int needStarNumber=getContinueCost();
		long have =ZENNEMEXGameModel.getInstance().getLongData("U(F*jjj3josfe3j(&*Y&F");
		// Too few stars clears isProcessing so the player can try again; on success it stays set
		// until the next showUI.
		if(have<needStarNumber){
			isProcessing=false;
			UIMessage.INSTANCE.showMessageWithLanguge(Config.getLanFoStr("Not enough Stars!"));
		}else{
			UIScene.INSTANCE.revive();
			continueTime++;
			playHideAni();
			isCounting=false;
			disableFastSound();
			if(oldSoundEff!=null){
				SoundManager_JW.getInstance().applyMusicAudioMixer(oldSoundEff,2);
			}else{
				SoundManager_JW.getInstance().disableMusicMixer(2);
			}
			ZENNEMEXGameModel.getInstance().changeLongData_ByIntValue("U(F*jjj3josfe3j(&*Y&F",-needStarNumber);
			UIScene.INSTANCE.refreshAllStarNumberText();
		}
		// Updates the balance label in both cases.
		refreshData();
	}
	private int getContinueCost(){
		// 35% of starHaveThisTime, rounded down to a thousand, with a minimum of 1000. 7300 gives
		// 2555, then 2000; 2000 gives 700, then 0, so 1000.
		int toReturn=(int)(0.35f*UIScene.INSTANCE.starHaveThisTime);
		toReturn=toReturn/1000*1000;
		return Mathf.Max(1000,toReturn);
	}
	public void hideUI(){
		ZENNEMEXUtils.nodeIt(starBtn).stopAllActions();
		ZENNEMEXUtils.nodeIt(watchAdsBtn).stopAllActions();
		playHideAni();
		LoadingLayer.INSTANCE.hideCurtainAni();
		UIScene.INSTANCE.hideBlur();
	}
	private void playHideAni(){
		isClosing=true;
		buyStarBtn.GetComponent<Button3D>().isFunctional=false;
		ZENNEMEXUtils.fadeOutThings_dur(ZENNEMEXUtils.nodeIt(aniContainer),0.3f,true);
		// The container shrinks to almost nothing before realHideUI deactivates the screen.
		ZENNEMEXUtils.nodeIt(aniContainer).runAction(
			CCEaseInBack.act(CC3ScaleTo.act(0.3f,new Vector3(0.001f,0.001f,0.001f))),
			CCCallFunc.act(this,"realHideUI"));
		LoadingLayer.INSTANCE.hideBBG(0.3f);
	}
	public void realHideUI(){
		isClosing=false;
		gameObject.SetActive(false);
	}
	private bool isCounting=false;
	private float aniTimeNow=0f;
	void Update(){
		if(isCounting){
			// Advances clip time by deltaTime*aniDur/5, so the whole clip plays in 5 real seconds
			// whatever its length. A fastBtnTaped press adds 0.5 clip seconds, which is 1.25 real
			// seconds when aniDur is 2.
			aniTimeNow+=Time.deltaTime/(5f/aniDur);
			// On timeout the screen closes without a revive and the game goes back to the main
			// scene.
			if(aniTimeNow>aniDur){
				isCounting=false;
				disableFastSound();
				playHideAni();
				UIScene.INSTANCE.hideBlur();
				UIScene.INSTANCE.noContinueBackToMainScene();
				return;
			}
			ZENNEMEXUtils.freezeAniAtTime(watchAdsBtn,aniTimeNow,"timer");
			ZENNEMEXUtils.freezeAniAtTime(starBtn,aniTimeNow,"timer");
		}
	}
	private void disableFastSound(){
		fastTpaBtn.GetComponent<Button3D>().enableSound=false;
	}
}
