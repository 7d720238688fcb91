/*
 * Character panel that opens only outside a running game. showUI hides the first scene, chapter
 * select, title, character alert and result screen, then slides and fades the panel in and shows
 * the characters container after 0.3 s. closeUI reverses this, and hideAtLast brings back the
 * result screen.
 */
using UnityEngine;

public class UICharacter : CC3Node {
	public static UICharacter INSTANCE;
	public GameObject UIElements;
	public GameObject charactersContainer;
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
		if(!UIScene.INSTANCE.isAdsShowed){
			UIScene.INSTANCE.isAdsShowed=true;
		}
		UIFistScene.INSTANCE.gameObject.SetActive(false);
		UISelectChapter.INSTANCE.gameObject.SetActive(false);
		LoadingLayer.INSTANCE.hideTitle();
		GuideOwl.INSTANCE.characterAlert.SetActive(false);

		// When a character guide is showing, the owl flies away and the stored value keyed by that
		// guide's index is set to 1.
		if(UIResult.INSTANCE.charaGuideShowedIndex>=0){
			GuideOwl.INSTANCE.guideOwlFlyAway();
			ZENNEMEXGameModel.getInstance().changeData_intValue("F()IKJO:BNtuj9834gnh"+UIResult.INSTANCE.charaGuideShowedIndex,1);
		}
		SoundManager_JW.getInstance().applyMusicAudioMixer("ui",1f);
		UIResult.INSTANCE.gameObject.SetActive(false);
		stopAllActions();
		gameObject.SetActive(true);
		charactersContainer.SetActive(false);
		ZENNEMEXUtils.fadeInThings_dur(ZENNEMEXUtils.nodeIt(UIElements),0.3f,true);
		// The container appears only after the 0.3 s fade, through showCC.
		runAction(CCDelayTime.act(0.3f),CCCallFunc.act(this,"showCC"));
		UIScene.INSTANCE.showBlur();
		SoundManager_JW.getInstance().playConcurrent("UIboardpopup");
		transform.localPosition=new Vector3(0,-150,transform.localPosition.z);
		runAction(CCEaseOut.act(CC3MoveTo.act(0.3f,new Vector3(0,0,transform.localPosition.z))));
	}
	public void showCC(){
		charactersContainer.SetActive(true);
	}
	public void closeUI(){
		stopAllActions();
		ZENNEMEXUtils.fadeOutThings_dur(ZENNEMEXUtils.nodeIt(UIElements),0.3f,true);
		// hideAtLast runs once the 0.3 s slide-out ends and resets the panel position.
		runAction(CCDelayTime.act(0.3f),CCCallFunc.act(this,"hideAtLast"));
		UIScene.INSTANCE.hideBlur();
		runAction(CCEaseOut.act(CC3MoveTo.act(0.3f,new Vector3(0,-150,transform.localPosition.z))));
		SoundManager_JW.getInstance().disableMusicMixer(1f);
	}
	public void hideAtLast(){
		gameObject.SetActive(false);
		UIResult.INSTANCE.gameObject.SetActive(true);
		UIFistScene.INSTANCE.gameObject.SetActive(false);
		transform.localPosition=new Vector3(0,0,transform.localPosition.z);
	}
}
