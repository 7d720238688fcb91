/*
 * Drives a chapter picker: one GameObject per chapter in charps, stepped through by slide tweens
 * along z, with a shared UISelectChapter panel kept in step. gotoLastChapter and gotoNextChapter
 * change currentLevelIndex, call refreshData to rebuild buttons, labels and cost, then tween this
 * node and finish in refreshVisbility, which clears isGoing. The costs and lans arrays and the
 * checks against 6 assume seven chapters, indices 0 to 6. UISelectChapter.INSTANCE must already
 * exist when Start calls refreshData.
 */
using UnityEngine;

public class SelectChapter : CC3Node {
	
	public static SelectChapter INSTANCE;
	
	public int currentLevelIndex;
	
	/// <summary>
	/// True while a slide tween runs; both navigation methods return early until refreshVisbility
	/// clears it.
	/// </summary>
	[HideInInspector]
	public bool isGoing=false;
	
	public float distance=7;
	
	public System.Collections.Generic.List<GameObject> charps=new System.Collections.Generic.List<GameObject>();
	
	/// <summary>
	/// Star cost per chapter, indexed like charps, read by refreshData for the label and by
	/// getCosts; chapter 0 costs 0 and its star display is hidden.
	/// </summary>
	int[] costs=new int[]{0,300,1000,5000,20000,40000,5000};
	
	public GameObject levelTitleNeedToHide;
	
	/// <summary>
	/// Chapter label keys passed through Config.getLanFoStr for the previous and next button texts,
	/// indexed like costs.
	/// </summary>
	string[] lans=new string[]{"第一章","第二章","第三章","第四章","第五章","第六章","第七章"};
	
	void Start () {
		
		hideAllChaps();
		charps[0].SetActive(true);
		
		INSTANCE=this;
		refreshData();
	}
	
	public void gotoLastChapter(){
		if(currentLevelIndex<=0 || isGoing){
			return;
		}
		// Both the chapter being left and the one arriving stay active during the 1-second slide;
		// refreshVisbility then hides all but the current one.
		isGoing=true;
		hideAllChaps();
		charps[currentLevelIndex].SetActive(true);
		currentLevelIndex--;
		charps[currentLevelIndex].SetActive(true);
		
		refreshData();

		stopAllActions();
		// Target z is -index*7, so moving back from chapter 3 to 2 slides this node to z=-14.
		runAction(CCEaseInOutSine.act(CC3MoveTo.act(1f,new Vector3(0,0,-currentLevelIndex*7))),CCCallFunc.act(this,"refreshVisbility"));
	}
	
	public void gotoNextChapter(){
		
		// Moving forward is gated on the stored flag for the current index, not the next one: from
		// chapter 2 the key ends in _2, and a value of 0 or less blocks the move.
		int isUnlock=ZENNEMEXGameModel.getInstance().getIntData("F)I(KimomF9IHQ7G8R_"+currentLevelIndex);
		
		
		if(currentLevelIndex>=6 || isGoing || isUnlock<=0){
			return;
		}
		hideAllChaps();
		charps[currentLevelIndex].SetActive(true);
		isGoing=true;
		currentLevelIndex++;
		charps[currentLevelIndex].SetActive(true);
		refreshData();
		stopAllActions();
		
		
		runAction(CCEaseInOutSine.act(CC3MoveTo.act(1f,new Vector3(0,0,-currentLevelIndex*7))),CCCallFunc.act(this,"refreshVisbility"));
	}
	
	public void refreshData(){
		
		UISelectChapter.INSTANCE.nextBtn.GetComponentInChildren<UnityEngine.UI.Image>(true).color=Color.white;
		UISelectChapter.INSTANCE.lastBtn.GetComponentInChildren<UnityEngine.UI.Image>(true).color=Color.white;
		
		UISelectChapter.INSTANCE.lastBtnStr.GetComponent<UnityEngine.UI.Text>().color=Color.white;
		UISelectChapter.INSTANCE.nextBtnStr.GetComponent<UnityEngine.UI.Text>().color=Color.white;
		
		// Same flag as gotoNextChapter; it decides both the next button and whether this chapter
		// shows the play button.
		int isUnlock=ZENNEMEXGameModel.getInstance().getIntData("F)I(KimomF9IHQ7G8R_"+currentLevelIndex);
		
		if(isUnlock<=0){
			UISelectChapter.INSTANCE.nextBtn.SetActive(false);
			ZENNEMEXUtils.nodeIt(UISelectChapter.INSTANCE.nextBtn).stopAllActions();
			// Scaling by (1,0,1) zeros the hidden button's local y while keeping x and z, after
			// its running actions are stopped.
			UISelectChapter.INSTANCE.nextBtn.transform.localPosition=Vector3.Scale(UISelectChapter.INSTANCE.nextBtn.transform.localPosition,new Vector3(1,0,1));
		}else{
			UISelectChapter.INSTANCE.nextBtn.SetActive(true);
		}
		if(currentLevelIndex==0){
			UISelectChapter.INSTANCE.lastBtn.SetActive(false);
			ZENNEMEXUtils.nodeIt(UISelectChapter.INSTANCE.lastBtn).stopAllActions();
			UISelectChapter.INSTANCE.lastBtn.transform.localPosition=Vector3.Scale(UISelectChapter.INSTANCE.lastBtn.transform.localPosition,new Vector3(1,0,1));
		}else{
			UISelectChapter.INSTANCE.lastBtn.SetActive(true);
			UISelectChapter.INSTANCE.lastBtnStr.GetComponent<UnityEngine.UI.Text>().text=Config.getLanFoStr(lans[currentLevelIndex-1]);
		}
		// Runs after the flag check, so on the last chapter the next button is hidden even when
		// the flag is set.
		if(currentLevelIndex==6){
			UISelectChapter.INSTANCE.nextBtn.SetActive(false);
			ZENNEMEXUtils.nodeIt(UISelectChapter.INSTANCE.nextBtn).stopAllActions();
			UISelectChapter.INSTANCE.nextBtn.transform.localPosition=Vector3.Scale(UISelectChapter.INSTANCE.nextBtn.transform.localPosition,new Vector3(1,0,1));
		}else{
			UISelectChapter.INSTANCE.nextBtnStr.GetComponent<UnityEngine.UI.Text>().text=Config.getLanFoStr(lans[currentLevelIndex+1]);
		}
		
		if(isUnlock<=0){
			UISelectChapter.INSTANCE.playBtn.SetActive(false);
			UISelectChapter.INSTANCE.noPlayIcon.SetActive(true);
			string rchaterStr=Config.getLanFoStr("完成第NNN关可解锁");
			// The placeholder becomes the current index, so chapter index 3 shows 3 in the
			// message.
			rchaterStr=rchaterStr.Replace("NNN",""+currentLevelIndex);
			UISelectChapter.INSTANCE.unlockDes.GetComponent<UnityEngine.UI.Text>().text=rchaterStr;
			
		}else{
			UISelectChapter.INSTANCE.playBtn.SetActive(true);
			UISelectChapter.INSTANCE.noPlayIcon.SetActive(false);
			// For example, index 4 shows 20000.
			UISelectChapter.INSTANCE.starDes.GetComponent<UnityEngine.UI.Text>().text=""+costs[currentLevelIndex];
		}
		
		if(currentLevelIndex==0){
			UISelectChapter.INSTANCE.starDes.SetActive(false);
			UISelectChapter.INSTANCE.starIcon.SetActive(false);
		}else{
			UISelectChapter.INSTANCE.starDes.SetActive(true);
			UISelectChapter.INSTANCE.starIcon.SetActive(true);
		}

	}
	
	public void showNoPlayMes(){
		// Shows whatever refreshData last wrote into unlockDes, so it depends on refreshData
		// having run for the current chapter.
		UIMessage.INSTANCE.showMessageWithLanguge(UISelectChapter.INSTANCE.unlockDes.GetComponent<UnityEngine.UI.Text>().text);
	}
	
	public void showOnlyCurrent(){
		hideAllChaps();
		charps[currentLevelIndex].SetActive(true);
	}
	
	public int getCosts(){
		return costs[currentLevelIndex];
	}
	
	void hideAllChaps(){
		foreach (GameObject item in charps){
			item.SetActive(false);
		}
	}
	
	/// <summary>
	/// Called by name through CCCallFunc when a slide ends; renaming it breaks that call.
	/// </summary>
	public void refreshVisbility(){
		isGoing=false;

		hideAllChaps();
		
		charps[currentLevelIndex].SetActive(true);
		
	}
	
}
