/*
 * Start screen that hides itself in Awake. On play it either opens chapter choice or starts the
 * level directly.
 */
using UnityEngine;

public class UIFistScene : MonoBehaviour {
	public GameObject btnConfig;
	public static UIFistScene INSTANCE;
	void Awake(){
		INSTANCE=this;
		gameObject.SetActive(false);
	}
	void Update () {
	}
	public void showUI(){
		gameObject.SetActive(true);
	}
	public void hideUI(){
		gameObject.SetActive(false);
	}
	public void playGame(){
		// A positive stored value under the key suffixed with 1 sends the player to chapter choice
		// first.
		if(ZENNEMEXGameModel.getInstance().getIntData("F)I(KimomF9IHQ7G8R_"+1)>0){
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
}
