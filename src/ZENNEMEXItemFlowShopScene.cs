/*
 * Runs a horizontal carousel of shop characters driven by pan gestures: delegatePaned sets a drag
 * speed, and Update decays it, adds a spring toward the nearest item slot, moves scrollContainer
 * and lets checkAndSelectItem pick the item under the centre. selectItem swaps animations, fills
 * the name and description texts, and shows buy or select buttons from a stored per-item flag
 * keyed by ShopDetail.index. Star buying, IAP and useCharacter write to ZENNEMEXGameModel and then
 * force a reselection so the buttons reread that state. ShopDetail.index is also used as the
 * position in allItems, so both orders must match.
 */
using UnityEngine;
using SA.Common.Pattern;
using System.Collections.Generic;

public class ZENNEMEXItemFlowShopScene : CC3Node ,IProtocolOfUserInteraction,ProtocolOfIAP{

	public List<GameObject> allItems= new List<GameObject>();
	public float itemWidth=5;
	public float itemBaseScale=600;
	public float itemBigScale=800;
	public GameObject scrollContainer;
	public GameObject selectCharacterBtnContainer;
	public GameObject buyWithStarBtn;
	public GameObject buyWithMoneyContainer;
	public GameObject selectBtnWord;
	public GameObject charName;
	public GameObject characterDes;
	public GameObject starCostTx;
	
	/// <summary>
	/// Reset in Awake; _chosenItem stays null until the first selectItemAtIndex call there.
	/// </summary>
	int selectItemIndex=0;
	int itemNumber=0;
	ShopDetail _chosenItem;
	float _dragSpeed=0;
	/// <summary>
	/// Negated local x of the first item; Update compares the container's negated x against it,
	/// slot 0 being equality.
	/// </summary>
	float firstItemPos;

	int sideWayRightHash=Animator.StringToHash("sidewayright");
	int sideWayLeftHash=Animator.StringToHash("sidewayleft");
	int flyHash=Animator.StringToHash("fly");
	int stayHash=Animator.StringToHash("stay");
	
	public int UITouchPriority=-10000;
	
	public static ZENNEMEXItemFlowShopScene INSTANCE;
	
	
	void Awake(){
		INSTANCE=this;
		
		_chosenItem=null;
		_dragSpeed=0;
		selectItemIndex=0;
		
		itemNumber=allItems.Count;
		firstItemPos=-allItems[0].transform.localPosition.x;
		
		// Sets the per-item flag for index 0 to 100 on every Awake, so selectItem always shows the
		// select buttons for that entry.
		ZENNEMEXGameModel.getInstance().changeData_intValue("JFjf3ojimklGT^2__0",100);
		
		UserInteractionHandler.getInstance().addGestureDelegate(this,UserInteractionHandler.kTouchType_Pan);
		
		// Captured before any unSelectAni or playSelectAni call, since both tween items back to
		// this height.
		originalItemY=allItems[0].transform.localPosition.y;
		selectItemAtIndex(0,true);
	}
	
	void Start(){
		// Runs after Awake selected item 0, so every other item starts in the slow-spin idle
		// state.
		foreach(GameObject item in allItems){
			if(item.GetComponent<ShopDetail>()!=_chosenItem){
				unSelectAni(item.GetComponent<ShopDetail>());
			}
		}
	}
	
	
	public void itemPlayStayAni(GameObject item){
		Animator anima=item.GetComponentInChildren<Animator>();
		anima.SetBool("stay",true);
	}
	
	
	
	
	
	public bool delegatePaned(Vector2 pos,Vector2 tran,Vector2 velocity,TouchPhase phase,RaycastHit[] hits){
		if(!this.gameObject.activeInHierarchy){
			return false;
		}
		// Flips and scales the horizontal pan velocity; Update decays it each frame. Returns false
		// in each case.
		_dragSpeed=-velocity.x*0.08f;
		return false;
	}
	public bool delegateTappedUpWithHits(RaycastHit[] o){
		return false;
	}
	public bool delegateTappedDownWithHits(RaycastHit[] o){
		return false;
	}
	public bool delegate3dTouchTriggered(){
		return false;
	}
	public void delegateTapCanceled(){
		
	}
	public int delegateGetPriority(){
		return UITouchPriority;
	}
	
	
	
	public void selectItemAtIndex(int index,bool refresh){
		ShopDetail item=allItems[index].GetComponent<ShopDetail>();
		selectItem(item,index,refresh);
	}
	
	void changeToBuyUI(){
		selectCharacterBtnContainer.SetActive(false);
		buyWithStarBtn.SetActive(true);
		buyWithMoneyContainer.SetActive(true);
	}
	void changeToSelectUI(){
		selectCharacterBtnContainer.SetActive(true);
		buyWithStarBtn.SetActive(false);
		buyWithMoneyContainer.SetActive(false);
	}
	
	/// <summary>
	/// isRight comes from the drag direction: a positive _dragSpeed triggers f_r, otherwise f_l.
	/// </summary>
	void playChosenAni(ShopDetail item,bool isRight){
		item.stopAllActions();
		item.runAction(
			CC3RotateBy.act(3,new Vector3(0,360,0)).repeatForever()
			);
		Animator anima=item.GetComponentInChildren<Animator>();
		anima.SetBool("stay",false);
		if(isRight){
			anima.SetTrigger("f_r");
		}else{
			anima.SetTrigger("f_l");
		}
		
	}
	
	/// <summary>
	/// Idle state: a 10-second spin, a 0.3-second ease back to originalItemY, the stay animation
	/// and the select particles stopped.
	/// </summary>
	void unSelectAni(ShopDetail item){
		item.stopAllActions();
		item.runAction(
			CC3RotateBy.act(10,new Vector3(0,360,0)).repeatForever()
			);
		
		item.runAction(
				CCEaseOut.act(
					CC3MoveTo.act(0.3f,new Vector3(item.transform.localPosition.x,originalItemY,0))
				));
		
		
		Animator anima=item.GetComponentInChildren<Animator>();
		anima.SetBool("stay",true);
		item.gameObject.transform.GetChild(0).Find("SelectEffect").GetComponent<ParticleSystem>().Stop();
	}
	/// <summary>
	/// With willForceToRefresh the UI is rebuilt even for the already chosen item, which is how
	/// purchases and useCharacter refresh the buttons; otherwise the per-frame calls from Update
	/// return here.
	/// </summary>
	public void selectItem(ShopDetail item,int index,bool willForceToRefresh){
		if(item==null || item==_chosenItem){
			if(!willForceToRefresh){
				return;
			}
		}
		SoundManager_JW.getInstance().playConcurrent("characteractive");
		// _chosenItem still holds the previous item here; it is replaced only at the end.
		if(_chosenItem!=null){
			unSelectAni(_chosenItem);
		}
		ZENNEMEXUtils.particleReplay(item.gameObject.transform.GetChild(0).Find("SelectEffect").GetComponent<ParticleSystem>());
		playChosenAni(item,_dragSpeed>0);
		selectItemIndex=index;
		SoundManager_JW.getInstance().playConcurrent("shopitemcharacterscenepopup");
		
		//characterName/characterDes
		ShopDetail detail=item;
		charName.GetComponent<UnityEngine.UI.Text>().text=Config.getLanFoStr(detail.itemname);
		characterDes.GetComponent<UnityEngine.UI.Text>().text=Config.getLanFoStr(detail.des);
		// A value of 0 or less shows the buy buttons with the cost; otherwise the select button,
		// reading Selected in pale yellow when this index is the stored current character.
		int isUnlock=ZENNEMEXGameModel.getInstance().getIntData("JFjf3ojimklGT^2__"+detail.index);
		
		if(isUnlock<=0){
			changeToBuyUI();
			starCostTx.GetComponent<UnityEngine.UI.Text>().text=""+item.cost;
			
		}else{
			changeToSelectUI();
			int chosenItemId=ZENNEMEXGameModel.INSTANCE.getIntData("F09409jkJP{_F9f43");
			if(item.index==chosenItemId){
				selectBtnWord.GetComponent<UnityEngine.UI.Text>().color=new Color(1,1,0.6392157f,1);
				selectBtnWord.GetComponent<UnityEngine.UI.Text>().text=Config.getLanFoStr("Selected");
			}else{
				selectBtnWord.GetComponent<UnityEngine.UI.Text>().text=Config.getLanFoStr("Select");
				selectBtnWord.GetComponent<UnityEngine.UI.Text>().color=new Color(1,1,1,1);
			}
		}
			
		_chosenItem=item;
	}
	
	
	
	/// <summary>
	/// Hops the chosen item to y=464 and back over 0.9 seconds with one eased full turn, then
	/// resumes the 3-second spin.
	/// </summary>
	void playSelectAni(){
		_chosenItem.stopAllActions();
		_chosenItem.transform.localScale=new Vector3(itemBigScale,itemBigScale,itemBigScale);
		_chosenItem.runAction(
			CCEaseOut.act(
				CC3MoveTo.act(0.3f,new Vector3(_chosenItem.transform.localPosition.x,464,0))),
			CCDelayTime.act(0.3f),
			CCEaseOut.act(
				CC3MoveTo.act(0.3f,new Vector3(_chosenItem.transform.localPosition.x,originalItemY,0))) 
			);
		_chosenItem.runAction(CCEaseInOut.act(CC3RotateBy.act(0.9f,new Vector3(0,360,0))),
			      CC3RotateBy.act(3,new Vector3(0,360,0)).repeatForever()
			);
		Animator anima=_chosenItem.GetComponentInChildren<Animator>();
		anima.SetBool("stay",false);
		anima.SetTrigger("f_l");
		
		ZENNEMEXUtils.particleReplay(_chosenItem.gameObject.transform.GetChild(0).Find("UseEffect").GetComponent<ParticleSystem>());
	}
	
	
	
	public void useCharacter(){
		ZENNEMEXGameModel.getInstance().changeData_intValue("F09409jkJP{_F9f43",_chosenItem.index);
		MainCharacter.INSTANCE.changeCharacter(_chosenItem.index);
		// The forced reselection rewrites the button to Selected before playSelectAni replaces the
		// chosen animation.
		selectItemAtIndex(_chosenItem.index,true);
		playSelectAni();
	}
	
	public void buyWithAdsButtonPressed(){
		tryToUnlockCharacterWithStars();
	}
	
	public void buyWithMoneyButtonPressed(){
		IAPUtils_JW.INSTANCE.makePurchase("unlockallcharacersNew",this,"unlockallcharacersNew");
	}
	
	/// <summary>
	/// On success reselects the chosen item so its flag is reread and the buttons update.
	/// </summary>
	public void IAP_FinishedWith(bool result,string pname){
		if(result){
			selectItemAtIndex(_chosenItem.index,true);
			WHRateManager.INSTANCE.tryToShowRate();
		}
	}
	
	public void tryToUnlockCharacterWithStars(){
		SoundManager_JW.getInstance().playConcurrent("shortbutton");
		// The star total is stored as a long and cast to int for the cost check.
		int current_stars=(int)ZENNEMEXGameModel.getInstance().getLongData("U(F*jjj3josfe3j(&*Y&F");
		if(current_stars<_chosenItem.cost){
			UIMessage.INSTANCE.showMessageWithLanguge(Config.getLanFoStr("Need more stars"));
			return;
		}
		// Sets the flag before the forced reselection so the select buttons appear, then deducts
		// the cost.
		ZENNEMEXGameModel.getInstance().changeData_intValue("JFjf3ojimklGT^2__"+_chosenItem.index,100);
		selectItemAtIndex(_chosenItem.index,true);
		ZENNEMEXGameModel.getInstance().changeLongData_ByIntValue("U(F*jjj3josfe3j(&*Y&F",-_chosenItem.cost);
		UIScene.INSTANCE.refreshAllStarNumberText();
		ZENNEMEXUtils.particleReplay(_chosenItem.gameObject.transform.GetChild(0).Find("UseEffect").GetComponent<ParticleSystem>());
		
		// Counts set flags over indices 0 to itemNumber-1; because index 0 is set in Awake, the
		// first purchase brings the count to 2.
		int allUnlockedCharacters=0;
		for(int i=0;i<itemNumber;i++){
			if(ZENNEMEXGameModel.getInstance().getIntData("JFjf3ojimklGT^2__"+i)>0){
				allUnlockedCharacters++;
			}
		}
		
		if(allUnlockedCharacters==2){
			Singleton<UM_GameServiceManager>.Instance.UnlockAchievement("UnlockFirstCharacter");
		}else if(allUnlockedCharacters==itemNumber){
			Singleton<UM_GameServiceManager>.Instance.UnlockAchievement("UnlockAllCharacters");
		}
		
	}

	
	void Update(){
		// Decay is per frame, not per second: after 10 frames about 35% of the drag speed remains.
		_dragSpeed=_dragSpeed*0.9f;

		
		float speed=_dragSpeed*itemWidth;
		
		float actualLx=-scrollContainer.transform.localPosition.x;

		// Past either end a spring of strength 5 pulls back toward the first or last slot; inside,
		// a strength-4 spring pulls toward the slot from getIndexFromCamraLocation.
		if(actualLx<firstItemPos){
			speed+=(firstItemPos-actualLx)*5f;
		}else if((actualLx-firstItemPos)>(itemWidth*(itemNumber-1))){
			speed+=(5f)*(itemWidth*(itemNumber-1)-(actualLx-firstItemPos));
		}else{
			int locatedIndex=getIndexFromCamraLocation();
			// With itemWidth 5 and firstItemPos 0, actualLx 7 falls in slot 1, differ is 5-7=-2,
			// so speed gets -8 and the container drifts back toward 5.
			float differ=locatedIndex*itemWidth-(actualLx-firstItemPos);
			
			speed+=differ*4;
		}
		
		// Writes back the negated value, so positive speed moves the container toward negative x.
		scrollContainer.transform.localPosition=new Vector3(-(actualLx+Time.deltaTime*speed),scrollContainer.transform.localPosition.y,scrollContainer.transform.localPosition.z);
		
		checkAndSelectItem();

	}
	
	float originalItemY=0;
	
	
	public void checkAndSelectItem(){
		int locatedIndex=getIndexFromCamraLocation();
		// Clamped because the container can overshoot either end before the spring returns it.
		locatedIndex=Mathf.Max(locatedIndex,0);
		locatedIndex=Mathf.Min(locatedIndex,itemNumber-1);
		
		selectItemAtIndex(locatedIndex,false);

	}
	
	int getIndexFromCamraLocation(){
		// Adding half an item width before truncating rounds to the nearest slot: an offset of 7
		// with width 5 gives (7+2.5)/5=1.9, slot 1.
		return (int)((-scrollContainer.transform.localPosition.x-firstItemPos+itemWidth*0.5f)/itemWidth);
	}
	
}
