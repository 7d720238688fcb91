/*
 * Runs the same pan-driven carousel as the shop scene over LoadUpgradeInfo entries: Update decays
 * the drag speed, springs scrollContainer toward the nearest slot, and selectItemAt scales the
 * centred entry up, calls its refreshData and retitles the panel. Indices below 6 count as items
 * and the rest as skills, matching scrollToItems and scrollToSkills. scrollToIndex suspends the
 * drag physics while it tweens, and canDragNow, called by name at the tween's end, restores it.
 */
using UnityEngine;
using System.Collections.Generic;

public class ZENNEMEXItemFlowUpgradeScene : CC3Node ,IProtocolOfUserInteraction{
	
	public List<GameObject> allItems= new List<GameObject>();
	public float itemWidth=5;
	
	public GameObject scrollContainer;
	
	public GameObject title;
	public GameObject itemBtn;
	public GameObject perkBtn;
	
	[HideInInspector]
	public int selectItemIndex=0;
	
	int itemNumber=0;
	float _dragSpeed=0;
	float firstItemPos;
	
	public static ZENNEMEXItemFlowUpgradeScene INSTANCE;
	
	
	public int UITouchPriority=-10000;
	
	LoadUpgradeInfo _chosenItem;
	
	
	void Awake(){
		INSTANCE=this;
		_dragSpeed=0;
		selectItemIndex=0;
		itemNumber=allItems.Count;
		firstItemPos=-allItems[0].transform.localPosition.x;
		
		UserInteractionHandler.getInstance().addGestureDelegate(this,UserInteractionHandler.kTouchType_Pan);
		
	}
	
	void Start(){
		foreach(GameObject item in allItems){
			// Every entry starts at 0.9 scale; nothing is selected until Update's first
			// checkAndSelectItem.
			unSelectAni(ZENNEMEXUtils.nodeIt(item));
		}
	}
	
	/// <summary>
	/// Refreshes only the current entry's data; refreshCurrentData also reruns the select animation
	/// and the title.
	/// </summary>
	public void forceRefreshSelectedItem(){
		if(_chosenItem!=null){
			_chosenItem.refreshData();
		}
	}
	
	public void refreshCurrentData(){
		selectItemAt(selectItemIndex,true);
	}
	
	public bool delegatePaned(Vector2 pos,Vector2 tran,Vector2 velocity,TouchPhase phase,RaycastHit[] hits){
		if(!this.gameObject.activeInHierarchy){
			return false;
		}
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
	
	
	bool isAllowDragging=true;
	
	void Update(){
		
		// During a scrollToIndex tween only the tween moves the container, but the centred entry
		// is still selected each frame.
		if(!isAllowDragging){
			checkAndSelectItem();
			return;
		}
		
		_dragSpeed=_dragSpeed*0.9f;

		
		float speed=_dragSpeed*itemWidth;
		
		float actualLx=-scrollContainer.transform.localPosition.x;

		if(actualLx<firstItemPos){
			speed+=(firstItemPos-actualLx)*5f;
		}else if((actualLx-firstItemPos)>(itemWidth*(itemNumber-1))){
			speed+=(5f)*(itemWidth*(itemNumber-1)-(actualLx-firstItemPos));
		}else{
			int locatedIndex=getIndexFromCamraLocation();
			float differ=locatedIndex*itemWidth-(actualLx-firstItemPos);
			
			speed+=differ*4;
		}
		
		scrollContainer.transform.localPosition=new Vector3(-(actualLx+Time.deltaTime*speed),scrollContainer.transform.localPosition.y,scrollContainer.transform.localPosition.z);
		
		checkAndSelectItem();
		
	}
	
	
	public void checkAndSelectItem(){
		int locatedIndex=getIndexFromCamraLocation();
		// No clamp here: selectItemAt ignores out-of-range indices, so an overshoot keeps the
		// previous selection.
		selectItemAt(locatedIndex,false);
	}
	
	int getIndexFromCamraLocation(){
		return (int)((-scrollContainer.transform.localPosition.x-firstItemPos+itemWidth*0.5f)/itemWidth);
	}
	
	//动画///
	
	void selectAni(CC3Node item){
		item.stopAllActions();
		item.runAction(
				CCEaseOutBack.act(
				CC3ScaleTo.act(0.2f,new Vector3(1,1,1))));
	}
	
	/// <summary>
	/// Selected entries ease to scale 1 and the rest to 0.9, each over 0.2 seconds with an
	/// overshooting ease.
	/// </summary>
	void unSelectAni(CC3Node item){
		item.stopAllActions();
		item.runAction(CCEaseOutBack.act(
				CC3ScaleTo.act(0.2f,new Vector3(0.9f,0.9f,0.9f))));
	}
	
	public void selectItemAt(int index,bool willForceToRefresh){
		if(index<0 || index>=allItems.Count){
			return;
		}
		LoadUpgradeInfo item=allItems[index].GetComponent<LoadUpgradeInfo>();
		
		// Per-frame calls from Update return here unless forced.
		if(item==null || item==_chosenItem){
			if(!willForceToRefresh){
				return;
			}
		}
		
		if(_chosenItem!=null){
			unSelectAni(_chosenItem);
		}
		selectAni(item);
		
		item.refreshData();
		
		selectItemIndex=index;
		_chosenItem=item;
	
		refreshUI();
	}
	
	void refreshUI(){
		// Indices 0–5 get the first title and itemBtn; 6 and above get the second title and
		// perkBtn.
		if(selectItemIndex<6){
			title.GetComponent<UnityEngine.UI.Text>().text=Config.getLanFoStr("道具");
			itemBtn.GetComponent<Button3D>().switchOn();
		}else{
			title.GetComponent<UnityEngine.UI.Text>().text=Config.getLanFoStr("技能");
			perkBtn.GetComponent<Button3D>().switchOn();
		}
		
		
	}
	
	
	public void canDragNow(){
		isAllowDragging=true;
	}
	
	public void scrollToItems(){
		scrollToIndex(0);
	}
	
	public void scrollToSkills(){
		scrollToIndex(6);
	}
	
	void scrollToIndex(int ind){
		isAllowDragging=false;
		
		// Target x is -itemWidth*ind with y and z set to 0, so index 6 with width 5 goes to x=-30.
		ZENNEMEXUtils.nodeIt(scrollContainer).runAction(CCEaseOutBack.act(CC3MoveTo.act(0.4f,new Vector3(-itemWidth*ind,0,0))),
			CCCallFunc.act(this,"canDragNow"));
	}

}
