/*
 * Shows a chapter title card once the camera comes near it, displays its description, then slides
 * the card back out. Start hides the card's children and stores this instance in a static field.
 * Update steps showState from -2 up to 2 over a few frames and waits for the camera distance
 * check. It then reveals the children, reparents the card under UIScene and slides
 * allThingContainer2 in. Timed actions call showLevelDes, which records chapter progress, and then
 * beginMoveBack, whose final callback aniFinished destroys the card.
 */
using UnityEngine;
public class LevelTitle: MonoBehaviour
{
	public GameObject renderContainer2;
	public GameObject allThingContainer2;
	float oriY;
	public static LevelTitle currentLevelTitle;
	
	public int chapterIndex;
	
	SceneContainer inS;
	public bool isEndlessSpecial;
	public string levelDes;
	// Use this for initialization
	void Start ()
	{
		showState=-2;
		inS=GetComponentInParent<SceneContainer>();
		
		foreach(Transform child in transform)
		{
			child.gameObject.SetActive(false);
		}
		
		currentLevelTitle=this;
	}
	
	float comeInDis=-2.9f;
	float comeInY=0.35f;
	int showState=-2;
	// Update is called once per frame
	void Update ()
	{
		// Each title belongs to one mode: once play starts, an endless-only title is removed
		// outside endless mode and a normal title is removed in endless mode.
		if(isEndlessSpecial)
		{
			if(!UIScene.INSTANCE.isEndlessMode && UIScene.INSTANCE.isGameBegin)
			{
				GameObject.Destroy(gameObject);
				return;
			}
		}
		else
		{
			if((UIScene.INSTANCE.isEndlessMode) && UIScene.INSTANCE.isGameBegin)
			{
			
				GameObject.Destroy(gameObject);
				return;
			}
		}
		
		// From Start's -2, successive frames give -1, 0, 1 and 2, and renderContainer2 is hidden
		// at 0. The distance check therefore first runs on the fourth Update. States 3 and 4 fall
		// through both branches unchanged.
		if(showState>=0 && showState<1)
		{
			renderContainer2.SetActive(false);
			showState++;
		}
		else if(showState<2)
		{
			showState++;
		}
		
		if(showState==2)
		{
			float mainCameraZ=UIScene.INSTANCE.mainNavCamera.transform.position.z;
			// Fires once the card's z is more than 2.9 below the camera's z.
			if(transform.position.z-mainCameraZ<comeInDis)
			{
				//show
				foreach(Transform child in transform)
				{
					child.gameObject.SetActive(true);
				}
				
				showState=3;
				
				// Reparenting keeps the world position, and oriY is read afterwards so that
				// beginMoveBack can slide back to it.
				gameObject.transform.SetParent(UIScene.INSTANCE.transform,true);
				
				oriY=allThingContainer2.transform.localPosition.y;
				ZENNEMEXUtils.nodeIt(allThingContainer2).runAction(CCActions.cs(CCEaseOut.act(CC3MoveTo.act(1f,new Vector3(0,comeInY,0)))));
			}
		}
		else if(showState==3)
		{
			// From here on the card is pinned 2.9 units from the camera on z every frame. The
			// queued sequence calls showLevelDes at 1.5 s and beginMoveBack at 6 s.
			transform.position=new Vector3(0,0,UIScene.INSTANCE.mainNavCamera.transform.position.z+comeInDis);
			showState=4;
			ZENNEMEXUtils.nodeIt(allThingContainer2).runAction(CCActions.cs(
				CCDelayTime.act(1.5f),
				CCCallFunc.act(this,"showLevelDes"),
				CCDelayTime.act(4.5f)
				,CCCallFunc.act(this,"beginMoveBack")));
		}
		else if(showState==4)
		{
			transform.position=new Vector3(0,0,UIScene.INSTANCE.mainNavCamera.transform.position.z+comeInDis);  //not move with car!!!
		}
	}
	
	public void showLevelDes()
	{
		UIMessage.INSTANCE.showMessageWithLanguge(Config.getLanFoStr(levelDes),2.5f,0,1,EUIMessageWindowType.guide,new Vector2(2,1),new Vector2(0,270));
		
		// Chapters 1 to 5 unlock their finish achievement and set a stored per-chapter flag to 1
		// only when it is not already positive. Chapter 6 instead unlocks endless mode and sets
		// both its flags unconditionally.
		if(chapterIndex>0 && chapterIndex < 6)
		{
			SA.Common.Pattern.Singleton<UM_GameServiceManager>.Instance.UnlockAchievement("FinishChapter" + chapterIndex);
			
			int isPass=ZENNEMEXGameModel.getInstance().getIntData("F)I(KimomF9IHQ7G8R_"+ chapterIndex);
			if(isPass<=0)
			{
				ZENNEMEXGameModel.getInstance().changeData_intValue("F)I(KimomF9IHQ7G8R_"+ chapterIndex,1);
			}
		}
		if(chapterIndex==6)
		{
			SA.Common.Pattern.Singleton<UM_GameServiceManager>.Instance.UnlockAchievement("UnlockEndlessMode");
			ZENNEMEXGameModel.getInstance().changeData_intValue("af98ujwefU*(FEniif23n4@#F",1);
			
			//Unlock the last chapter too
			ZENNEMEXGameModel.getInstance().changeData_intValue("F)I(KimomF9IHQ7G8R_"+ chapterIndex,1);
		}
		
	}
	
	public void beginMoveBack()
	{
		// Eases back over 2 s to the y saved when the card came in, keeping the current x and z.
		// aniFinished then clears the static reference and destroys the card.
		ZENNEMEXUtils.nodeIt(allThingContainer2).runAction(CCActions.cs(
			CCEaseIn.act(CC3MoveTo.act(2f,new Vector3(allThingContainer2.transform.localPosition.x,oriY,allThingContainer2.transform.localPosition.z))),
				CCCallFunc.act(this,"aniFinished")));
	}
	
	public void aniFinished()
	{
		currentLevelTitle=null;
		GameObject.Destroy(gameObject);
	}
}
