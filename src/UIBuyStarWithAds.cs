/*
 * Rewarded-ad button that grants stars behind a cooldown that grows with use. The game model
 * stores the watch count and the time of the last watch. checkIfAvalible compares these with a
 * cooldown chosen by the count and re-runs itself every second until the button unlocks. After
 * each ad, aniStarNum slides the next reward into place before refreshData writes the new numbers.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class UIBuyStarWithAds :CC3Node,IProtocolOfAdsManger{
	public GameObject starNow;
	public GameObject starNext;
	public GameObject cdText;
	public static UIBuyStarWithAds INSTANCE;
	private Color oriColor;
	private Vector3 oriLocNow;
	private Vector3 oriLocNext;
	private bool isAni;
	void Awake(){
		// Keeps only the newest instance, destroying the previous one's object.
		if(INSTANCE!=null){
			Destroy(INSTANCE.gameObject);
		}
		INSTANCE=this;
		// Cooldown seconds indexed by watch count: 0 before the first, then 300, 420, 540, and 600
		// for four or more. The list is a field initializer, so it already exists here.
		timeIntervels.Add(0);
		timeIntervels.Add(300);
		timeIntervels.Add(420);
		timeIntervels.Add(540);
		timeIntervels.Add(600);
		oriColor=starNext.GetComponent<Text>().color;
		oriLocNow=starNow.transform.localPosition;
		oriLocNext=starNext.transform.localPosition;
	}
	void Start () {
		checkIfAvalible();
		refreshData();
	}
	public void checkIfAvalible(){
		int times=ZENNEMEXGameModel.getInstance().getIntData("FOJIIE(*U#BNmHM<><:R");
		double lastWatch=ZENNEMEXGameModel.getInstance().getDoubleData("H*&Y(HU*(IUJN2392jinoas");
		double currentTime=this.timeIntervalSince1970();
		int secondHave=timeIntervels[Mathf.Min(times,timeIntervels.Count-1)];
		if(currentTime-lastWatch>secondHave){
			cdText.GetComponent<Text>().text=Config.getLanFoStr("[Available]");
			GetComponent<Button3D>().isFunctional=true;
		}else{
			// Example: two watches give 420 s; lastWatch 1000 and now 1300 leave 120 s, so the
			// label reads [02:00].
			int resLeft=(int)(lastWatch+secondHave-currentTime);
			int mLeft=resLeft/60;
			resLeft=resLeft%60;
			string sText=""+resLeft;
			string mText=""+mLeft;
			if(resLeft<=9){
				sText="0"+sText;
			}
			if(mLeft<=9){
				mText="0"+mText;
			}
			cdText.GetComponent<Text>().text="["+mText+":"+sText+"]";
			GetComponent<Button3D>().isFunctional=false;

			// While the button is locked it polls again after one second and stays disabled.
			runAction(CCDelayTime.act(1),CCCallFunc.act(this,"checkIfAvalible"));
		}
	}
	public void refreshData(){
		int times=ZENNEMEXGameModel.getInstance().getIntData("FOJIIE(*U#BNmHM<><:R");
		// Clamped at 19, so at the cap both labels show 5000.
		times=Mathf.Min(19,times);
		starRewardNow=getRstar(times);
		starNow.GetComponent<Text>().text=""+starRewardNow;

		starNext.GetComponent<Text>().text=""+getRstar(times+1);

	}
	private int baseGoldff=250;
	private int increaseGoldee=250;
	public int getRstar(int times){
		// 250 per step, from 250 up to 5000 at 19 watches; 3 watches give 1000 now and 1250 next.
		return baseGoldff+Mathf.Min(19,times)*increaseGoldee;
	}
	private void aniStarNum(){
		isAni=true;
		ZENNEMEXUtils.nodeIt(starNow).stopAllActions();
		ZENNEMEXUtils.nodeIt(starNext).stopAllActions();
		changeBackToOri();
		// Vertical gap between the labels. starNow rises out by it while starNext rises to
		// starNow's height and pulses. changeBackToOri then snaps both back while refreshData
		// writes the new values.
		float hDis=oriLocNow.y-oriLocNext.y;

		ZENNEMEXUtils.nodeIt(starNow).runAction(CCEaseInOut.act(CC3MoveTo.act(1,oriLocNow+new Vector3(0,hDis,0))));
		ZENNEMEXUtils.nodeIt(starNow).runAction(CC3ScaleTo.act(1f,new Vector3(0.7f,0.7f,0.7f)));
		ZENNEMEXUtils.nodeIt(starNow).runAction(CCFadeOut.act(0.75f));

		ZENNEMEXUtils.nodeIt(starNext).runAction(CCEaseInOut.act(CC3MoveTo.act(1f,oriLocNext+new Vector3(0,hDis,0))),
				CCEaseOut.act(CC3ScaleTo.act(0.25f,new Vector3(1.5f,1.5f,1.5f))),CCEaseIn.act(CC3ScaleTo.act(0.25f,new Vector3(1f,1f,1f))),
				CCCallFunc.act(this,"changeBackToOri"),CCCallFunc.act(this,"refreshData"),CCCallFunc.act(this,"aniFinised"));
		ZENNEMEXUtils.nodeIt(starNext).runAction(CC3ScaleTo.act(1f,new Vector3(1.37f,1.37f,1.37f)));
		ZENNEMEXUtils.nodeIt(starNext).runAction(CCFadeIn.act(0.5f));

	}
	public void aniFinised(){
		checkIfAvalible();
		isAni=false;
	}
	public void changeBackToOri(){
		starNext.GetComponent<Text>().color=oriColor;
		starNow.GetComponent<Text>().color=Color.white;
		starNext.transform.localScale=new Vector3(1,1,1);
		starNow.transform.localScale=new Vector3(1,1,1);
		starNext.transform.localPosition=oriLocNext;
		starNow.transform.localPosition=oriLocNow;
	}
	private int starRewardNow=500;
	private List<int> timeIntervels=new List<int>();
	private Vector3 desScale=new Vector3(1.37f,1.37f,1);
	public void watchAdsPressed(){
		if(isAni){
			return;
		}
		// Availability is read back from the label text that checkIfAvalible sets.
		if(!cdText.GetComponent<Text>().text.isEqualToString(Config.getLanFoStr("[Available]"))){
			UIMessage.INSTANCE.showMessageWithLanguge(Config.getLanFoStr("Available in")+" "+cdText.GetComponent<Text>().text);
			return;
		}
		IntegratedAdsNetWork.getInstance().showRewardAdsWithDelegate(AdsType.Gem,this);
	}
	public void adsFinished (bool isOk,AdsType type){
		// starRewardNow still holds the reward for the count before this increment, so that amount
		// is added.
		if(isOk&&type==AdsType.Gem){
			ZENNEMEXGameModel.getInstance().changeIntData_ByIntValue("FOJIIE(*U#BNmHM<><:R",1);
			ZENNEMEXGameModel.getInstance().changeData_doubleValue("H*&Y(HU*(IUJN2392jinoas",this.timeIntervalSince1970());
			ZENNEMEXGameModel.getInstance().changeLongData_ByIntValue("U(F*jjj3josfe3j(&*Y&F",starRewardNow);
			aniStarNum();
			UIScene.INSTANCE.refreshAllStarNumberText();
		}
	}
}
