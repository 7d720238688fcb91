using UnityEngine;

public class UIUpgrade : CC3Node {
	public static UIUpgrade INSTANCE;
	public GameObject uBtn;
	public GameObject btnStr;
	public GameObject uDes;
	public GameObject appendixTx;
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
		UIFistScene.INSTANCE.gameObject.SetActive(false);
		UISelectChapter.INSTANCE.gameObject.SetActive(false);
		LoadingLayer.INSTANCE.hideTitle();
		GuideOwl.INSTANCE.upgradeAlert.SetActive(false);

		if(UIResult.INSTANCE.upgradeGuideShowedIndex>=0){
			GuideOwl.INSTANCE.guideOwlFlyAway();
			ZENNEMEXGameModel.getInstance().changeData_intValue("F()IKJO:BNtuj9834gnh"+UIResult.INSTANCE.upgradeGuideShowedIndex,1);
		}
		SoundManager_JW.getInstance().applyMusicAudioMixer("ui",1f);
		UIResult.INSTANCE.gameObject.SetActive(false);
		stopAllActions();
		gameObject.SetActive(true);
		ZENNEMEXItemFlowUpgradeScene.INSTANCE.refreshCurrentData();
		//on the first opening the items start after this and each writes the shared button; the selected one shows at last
		runAction(CCDelayTime.act(0.01f),CCCallFunc.act(ZENNEMEXItemFlowUpgradeScene.INSTANCE,"forceRefreshSelectedItem"));
		ZENNEMEXUtils.fadeInThings_dur(this,0.3f,false);
		UIScene.INSTANCE.showBlur();
		SoundManager_JW.getInstance().playConcurrent("UIboardpopup");
		transform.localPosition=new Vector3(0,-150,transform.localPosition.z);
		runAction(CCEaseOut.act(CC3MoveTo.act(0.3f,new Vector3(0,0,transform.localPosition.z))));
	}
	public void closeUI(){
		stopAllActions();
		ZENNEMEXUtils.fadeOutThings_dur(this,0.3f,false);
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
	//costs.txt gives levels 0 to 4; past them (a skill at Lv 5) there is nothing left to buy
	public int getCost(int type,int level){
		foreach(BeanCosts beanCosts in Config.getInstance().costs){
			if(beanCosts.type==type && level<beanCosts.cost.Length){
				return beanCosts.cost[level];
			}
		}
		return int.MaxValue;
	}
	public void upgradePressed(){
		ZENNEMEXItemFlowUpgradeScene flow=ZENNEMEXItemFlowUpgradeScene.INSTANCE;
		int typeT=(int)flow.allItems[flow.selectItemIndex].GetComponent<LoadUpgradeInfo>().eType;
		string levelKey="jf9e89jj834fj^&Y87f9oi_"+typeT;
		int lvT=ZENNEMEXGameModel.getInstance().getIntData(levelKey);
		//the ends LoadUpgradeInfo shows: an item (type below 6) already unlocked, a skill at Lv 5
		if((typeT<6 && lvT>0) || (typeT>=6 && lvT>=5)){
			return;
		}
		int cost=getCost(typeT,lvT);
		if(ZENNEMEXGameModel.getInstance().getLongData("U(F*jjj3josfe3j(&*Y&F")<cost){
			UIMessage.INSTANCE.showMessageWithLanguge(Config.getLanFoStr("Need more stars"));
			return;
		}
		ZENNEMEXGameModel.getInstance().changeLongData_ByIntValue("U(F*jjj3josfe3j(&*Y&F",-cost);
		//an item goes from 0 to 1 (unlocked), a skill one level up
		ZENNEMEXGameModel.getInstance().changeData_intValue(levelKey,lvT+1);
		UIScene.INSTANCE.refreshAllStarNumberText();
		flow.refreshCurrentData();
	}
}
