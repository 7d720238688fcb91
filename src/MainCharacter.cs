/*
 * Controls the player figure. It chooses which figure model is visible, tilts it by its sideways
 * position, sways its hair cloth and fires Animator triggers. OnTriggerEnter hands each contact to
 * an ICollisionWithPlayer found on the touched object or its parents. playCharacterEffect maps an
 * item type to its particle and sound, and updates star speed, score, game speed and
 * PlayItemContainer. Most of the state it changes lives on the UIScene singleton. A skip-level
 * item runs playCharacterEffect, then loadNextlevel 1.5 s later, then skipLevelFinished 1 s after
 * that.
 */
using UnityEngine;
using System.Collections.Generic;

public class MainCharacter : CC3Node
{
	public static MainCharacter INSTANCE;
	
	/// <summary>
	/// Effect objects indexed by (int)EItemType, so the list order must follow the enum; the item,
	/// door, death and revive effects are all looked up this way.
	/// </summary>
	public List<GameObject> particles=new List<GameObject>();
	public GameObject dragParRed;
	public GameObject dragParYellow;
	public GameObject dragParBlue;
	public GameObject dragParGrey;
	public GameObject dragParBlink;
	public GameObject runActionNodeGo;
	
	/// <summary>
	/// Node wrapper for runActionNodeGo, created in Start. The door timer runs on it, so
	/// stopPlayerEffect's stopAllActions cancels that timer.
	/// </summary>
	[HideInInspector]
	public CC3Node runActionNode;
	
	public GameObject characterFigContainer;
	public GameObject itemContainer;
	
	
	public GameObject flyingPar;
	
	GameObject butterFlyNot;
	public Color redNot;
	public Color blueNot;
	public Color yellowNot;
	public Color greyNot;
	
	Cloth hair;
	GameObject hairGo;
	Animator aniTor;

	
	public GameObject characterMovementContainer;
	
	BoxCollider blockColi;
	BoxCollider starColi;
	public GameObject blockColiGo;
	public GameObject starColiGo;
	
	public GameObject suckEffect;
	
	/// <summary>
	/// The hair's starting external acceleration, captured in Start and restored every Update
	/// before the optional sway override.
	/// </summary>
	[HideInInspector]
	public Vector3 oriAcc;
	
	[HideInInspector]
	public float hairExChangespeed=2;
	/// <summary>
	/// Sway phase, advanced by UIScene.gamePlayDeltaTime only while a hair cloth exists.
	/// </summary>
	float runningTime=0;
	
	[HideInInspector]
	public bool aniHairType1;
	
	/// <summary>
	/// Short-name state hashes, compared against the Animator's current state in triggerSideWayAni.
	/// </summary>
	int sideWayRightHash=Animator.StringToHash("sidewayright");
	int sideWayLeftHash=Animator.StringToHash("sidewayleft");
	int flyHash=Animator.StringToHash("fly");
	int sitHash=Animator.StringToHash("sitstay");
	
	public float xScale=1;
	public float rayDis=3f;
	/// <summary>
	/// Frame of the last sideways trigger; triggerSideWayAni ignores calls made within 60 frames of
	/// it.
	/// </summary>
	int lastChangeFrame;
	
	public GameObject normalPar;
	
	[HideInInspector]
	public bool isSkippingLevel;

	public List<GameObject>  allCharacterFigures;
	
	#region ALL_F
	/// <summary>
	/// UIScene.INSTANCE must already exist, since this registers with it and disalbleAllSkill
	/// writes its suck distance.
	/// </summary>
	void Awake ()
	{
		INSTANCE = this;
		UIScene.INSTANCE.mainCS=this;
			
		disalbleAllSkill();
	}
	
	// Use this for initialization
	void Start ()
	{
		// The stored index picks the figure. This call must come before the hair check below, so
		// that oriAcc comes from the chosen figure.
		changeCharacter(ZENNEMEXGameModel.getInstance().getIntData("F09409jkJP{_F9f43"));

		blockColi=blockColiGo.GetComponent<BoxCollider>();
		starColi=starColiGo.GetComponent<BoxCollider>();
		
		runActionNode=ZENNEMEXUtils.nodeIt(runActionNodeGo);
		
		if(hair!=null)
		{
			oriAcc=hair.externalAcceleration;
		}
	}

	/// <summary>
	/// Hides every figure, then shows the one at index, which must be within allCharacterFigures.
	/// It looks up a hair child carrying a Cloth and a bow child used for tinting, and takes the
	/// Animator from the figure's root.
	/// </summary>
	public void changeCharacter(int index)
	{
		foreach(GameObject go in allCharacterFigures)
		{
			go.SetActive(false);
		}

		GameObject newCharacter=allCharacterFigures[index];
		newCharacter.SetActive(true);
		newCharacter.transform.localPosition=Vector3.zero;
		newCharacter.transform.localScale=new Vector3(1f,1f,1f);

		Transform trans=newCharacter.transform.Find("hair");
		if(trans!=null)
		{
			hairGo=trans.gameObject;
			if(hairGo.GetComponent<Cloth>()!=null)
			{
				hair=hairGo.GetComponent<Cloth>();
			}
			else
			{
				hair=null;
			}
		}
		else
		{
			hairGo=null;
		}
		aniTor=newCharacter.GetComponent<Animator>();

		trans=newCharacter.transform.Find("bow");
		if(trans!=null)
		{
			butterFlyNot=trans.gameObject;
		}
		else
		{
			butterFlyNot=null;
		}
	}
	#endregion
	
	/// <summary>
	/// Contacts are ignored before the game begins. A hit counts as a block when blockColi's bounds
	/// overlap the other collider's bounds, and as a star otherwise. The handler is searched on the
	/// collider first, then on its parents.
	/// </summary>
	void OnTriggerEnter(Collider other)
	{
	   if(!UIScene.INSTANCE.isGameBegin)
	   {
	   	return;
	   }
	   
	   EColiNodeType eType=EColiNodeType.star;
	   if(blockColi.bounds.Intersects(other.bounds))
	   {
	   	    eType=EColiNodeType.block;
	   }

		ICollisionWithPlayer iColi=other.GetComponent(typeof(ICollisionWithPlayer)) as ICollisionWithPlayer;

		if (iColi != null) {
			iColi.collision(gameObject, eType);
		} else {
			// if it is a crystal, try to get the component in the parent
			iColi = other.GetComponentInParent(typeof(ICollisionWithPlayer)) as ICollisionWithPlayer;

			// If we found the parent
			if(iColi!=null)
			{
				iColi.collision(gameObject,eType);
			}
		}

		// If even after trying to find it, it still doesn't exist
		if(iColi==null)
		{
			Debug.LogWarning("null ICollisionWithPlayer!");
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Yaw follows x normalised by the position limit: at half the limit the figure turns -10
		// degrees, and at the limit -20 degrees.
		float chaPosNor=  transform.position.x/UIScene.INSTANCE.charcterPosLimit.x;
		
		transform.eulerAngles=new Vector3(transform.eulerAngles.x,-chaPosNor*20,transform.eulerAngles.z);

		if(hair!=null)
		{
			hair.externalAcceleration=oriAcc;
			if(aniHairType1)
			{
				// The override is (0.6, y, 0), with y swinging between -0.6 and -0.225 as the sine
				// moves from -1 to 1.
				hair.externalAcceleration=3*new Vector3(0.2f,-0.2f+ 
					0.0625f*(Mathf.Sin(runningTime*hairExChangespeed)+1),0);
			}
			runningTime+=UIScene.gamePlayDeltaTime;
		}
	}
	
	public void setStay(bool isStay)
	{
		 AnimatorStateInfo currentState =aniTor.GetCurrentAnimatorStateInfo(0);
		 aniTor.SetBool("stay",isStay);
	}
	
	public void triggerSitStay()
	{
		AnimatorStateInfo currentState =aniTor.GetCurrentAnimatorStateInfo(0);
		aniTor.SetTrigger("sitstay");
	}

	public void triggerBeginToFly()
	{
		AnimatorStateInfo currentState=aniTor.GetCurrentAnimatorStateInfo(0);
		aniTor.SetTrigger("beginToFly");

	}
	
	public void triggerFly()
	{
		AnimatorStateInfo currentState=aniTor.GetCurrentAnimatorStateInfo(0);
		aniTor.SetTrigger("fly");
	}
	
	/// <summary>
	/// A transition trigger fires only when leaving the opposite sideways state or the fly state.
	/// From any other state nothing fires and the 60-frame timer is not restarted.
	/// </summary>
	public void triggerSideWayAni(bool isRight)
	{
		if(Time.frameCount-lastChangeFrame<60 )
		{
			return;
		}
		AnimatorStateInfo currentState=aniTor.GetCurrentAnimatorStateInfo(0);
		int currentNameHash=currentState.shortNameHash;
		if(isRight)
		{
			if(currentNameHash==sideWayLeftHash)
			{
				aniTor.SetTrigger("l_r");
				lastChangeFrame=Time.frameCount;
			}
			else if(currentNameHash==flyHash)
			{
				aniTor.SetTrigger("f_r");
				lastChangeFrame=Time.frameCount;
			}
		}
		else
		{
			if(currentNameHash==sideWayRightHash)
			{
				aniTor.SetTrigger("r_l");
				lastChangeFrame=Time.frameCount;
			}
			else if(currentNameHash==flyHash)
			{
				aniTor.SetTrigger("f_l");
				lastChangeFrame=Time.frameCount;
			}
		}
	}
	
	private int getBigStarNum()
	{
		// The big-star reward scales with the saved BigStarBaseIncrease level; for example, a base
		// of 10 at level 2 gives 10*(1+2)=30.
		int bigStarAddedU=Macros.bigStarBaseNum*(1+
			(ZENNEMEXGameModel.getInstance().getIntData("jf9e89jj834fj^&Y87f9oi_"+(int)(ESkillType.BigStarBaseIncrease))));
		
		return bigStarAddedU;
	}
	
	public void playCharacterEffect(EItemType it,bool willAddSpeed,Items item)
	{
		// Replays the particle at the item's enum index and logs an error if that lookup or replay
		// throws. Beneficial pickups call starChangeSpeed at the character's z with twice the base
		// speed when willAddSpeed is set, and 0 otherwise. Harmful ones pass 0, cap game speed at
		// 2.5 and add getBadItemStarPerEaten stars.
		try
		{
			ZENNEMEXUtils.particleReplay(particles[(int)it].GetComponent<ParticleSystem>());
		}
		catch
		{
			Debug.LogError("shuuuu");
		}
		
		if(it==EItemType.BigStar)
		{
			SoundManager_JW.getInstance().playConcurrent("starbig");
			
			
			
			if(willAddSpeed)
			{
				UIScene.INSTANCE.starChangeSpeed(transform.position.z,2*UIScene.INSTANCE.baseStarChangeSpeed);
			}
			else
			{
				UIScene.INSTANCE.starChangeSpeed(transform.position.z,0);
			}
			
			
			int bigStarAddedU=getBigStarNum();
			
			UIPlaying.INSTANCE.addStarNum(bigStarAddedU,true);
			
			UIShowBigStarScore.INSTANCE.showBigStarNum(bigStarAddedU);
			
		}
		else if(it==EItemType.SuckDistanceIncrease)
		{
			Debug.Log("eat moon!!!!!!!!!!!!!!!!!!!!!!!");
			SoundManager_JW.getInstance().playConcurrent("moon");
			
			if(willAddSpeed)
			{
				UIScene.INSTANCE.starChangeSpeed(transform.position.z,2*UIScene.INSTANCE.baseStarChangeSpeed);
			}
			else
			{
				UIScene.INSTANCE.starChangeSpeed(transform.position.z,0);
			}
			
			PlayItemContainer.INSTANCE.eatAnItem(EItemType.SuckDistanceIncrease,item);
		}
		else if(it==EItemType.God)
		{
			if(willAddSpeed)
			{
				UIScene.INSTANCE.starChangeSpeed(transform.position.z,2*UIScene.INSTANCE.baseStarChangeSpeed);
			}
			else
			{
				UIScene.INSTANCE.starChangeSpeed(transform.position.z,0);
			}
			SoundManager_JW.getInstance().playConcurrent("shield");
			
			PlayItemContainer.INSTANCE.eatAnItem(EItemType.God,item);
		}
		else if(it==EItemType.BackJump)
		{
			if(willAddSpeed)
			{
				UIScene.INSTANCE.starChangeSpeed(transform.position.z,2*UIScene.INSTANCE.baseStarChangeSpeed);
			}
			else
			{
				UIScene.INSTANCE.starChangeSpeed(transform.position.z,0);
			}
			SoundManager_JW.getInstance().playConcurrent("shield");
			
			PlayItemContainer.INSTANCE.eatAnItem(EItemType.BackJump,item);
		}
		else if(it==EItemType.StarIncrease)
		{
			if(willAddSpeed)
			{
				UIScene.INSTANCE.starChangeSpeed(transform.position.z,2*UIScene.INSTANCE.baseStarChangeSpeed);
			}
			else
			{
				UIScene.INSTANCE.starChangeSpeed(transform.position.z,0);
			}
			SoundManager_JW.getInstance().playConcurrent("stardouble");
			
			PlayItemContainer.INSTANCE.eatAnItem(EItemType.StarIncrease,item);
		}
		else if(it==EItemType.Door)
		{
			SoundManager_JW.getInstance().playConcurrent("itemdoor");
			
			// The door particle is stopped 5 s later by stopDoorEffect; the timer runs on
			// runActionNode, so stopPlayerEffect can cancel it.
			runActionNode.runAction(CCActions.cs(CCDelayTime.actionWithDuration(5),CCCallFunc.act(this,"stopDoorEffect")));
		}
		else if(it==EItemType.StarDecrease)
		{
			UIScene.INSTANCE.starChangeSpeed(transform.position.z,0);
			
			SoundManager_JW.getInstance().playConcurrent("starblack");
			if(UIScene.INSTANCE.speed>2.5)
			{
				UIScene.INSTANCE.speed=2.5f;
			}
			
			UIPlaying.INSTANCE.addStarNum(getBadItemStarPerEaten(),true);
			
			SoundManager_JW.getInstance().playConcurrent("starblackcharacter");
		
			PlayItemContainer.INSTANCE.eatAnItem(EItemType.StarDecrease,item);
		}
		else if(it==EItemType.ChangeNormalStarToBigStar)
		{
			SoundManager_JW.getInstance().playConcurrent("portal");
			
			UIScene.INSTANCE.starChangeSpeed(transform.position.z,0);
			
			changeFewStarToBigStar();
		}
		else if(it==EItemType.SkipLevel)
		{
			// gameLevelParams.x holds the chapter index; skipping does nothing in chapter 6 or
			// while a skip is already running.
			int currentChaptIndex=(int)(UIScene.INSTANCE.inScene.gameLevelParams.x);
			if(currentChaptIndex==6)
			{
				return;
			}
			
			if(isSkippingLevel)
			{
				return;
			}
			
			isSkippingLevel=true;
			
			UIScene.INSTANCE.jumpLevelCharIndex=currentChaptIndex;
			
			float skpWaitT=1.5f;
			
			SoundManager_JW.getInstance().stopAllLoopedSounds();
			// loadNextlevel runs on UIScene after 1.5 s, and the white fade is given 1.4 s so that
			// it completes first.
			UIScene.INSTANCE.runAction(CCActions.cs(CCDelayTime.actionWithDuration(skpWaitT),CCCallFunc.act(this,"loadNextlevel")));
			UIPlaying.INSTANCE.whiteLightComeIn(skpWaitT-0.1f);
			
			SoundManager_JW.getInstance().playConcurrent("nextlevel");
			
			// Both colliders stay off until skipLevelFinished, so nothing is collected during the
			// transition; any boss in the scene is removed as well.
			blockColiGo.SetActive(false);
			starColiGo.SetActive(false);
			if(BadBoss.badBossInScene!=null)
			{
				GameObject.Destroy(BadBoss.badBossInScene.gameObject);
			}
			BadBoss.badBossInScene=null;
		}
		else if(it==EItemType.SuckDistanceDecrease 
			|| it==EItemType.Die
				|| it==EItemType.DecreaseBackJump)
		{
			UIScene.INSTANCE.starChangeSpeed(transform.position.z,0);

			SoundManager_JW.getInstance().playConcurrent("starblack");
			if(UIScene.INSTANCE.speed>2.5)
			{
				UIScene.INSTANCE.speed=2.5f;
			}

			UIPlaying.INSTANCE.addStarNum(getBadItemStarPerEaten(),true);
			
			SoundManager_JW.getInstance().playConcurrent("starblackcharacter");
		
			PlayItemContainer.INSTANCE.eatAnItem(it,item);
		}
	}
	
	public void stopDoorEffect()
	{
		ParticleSystem pa=particles[(int)EItemType.Door].GetComponent<ParticleSystem>();
		
		if(pa!=null)
		{
			pa.Stop();
		}
	}
	
	private int getBadItemStarPerEaten()
	{
		// Scales with the star-increase count; for example, at starItemIncreaseNumber 2 the amount
		// is three times Macros.blackStarNum.
		return (UIScene.INSTANCE.starItemIncreaseNumber+1)*Macros.blackStarNum;
	}
	
	public void loadNextlevel()
	{
		// Clears the skip flag, sets speed to 2 and pauses play before moving on; play resumes 1 s
		// later in skipLevelFinished.
		isSkippingLevel=false;
		
		UIScene.INSTANCE.speed=2f;
		UIScene.INSTANCE.isGameBegin=false;
		
		UIScene.INSTANCE.gotoNextLevel();
		
		runAction(CCActions.cs(CCDelayTime.act(1f),CCCallFunc.act(this,"skipLevelFinished")));
	}
	
	public void skipLevelFinished()
	{
		blockColiGo.SetActive(true);
		starColiGo.SetActive(true);
		
		UIScene.INSTANCE.iniGameBeginParams();
		
		UIPlaying.INSTANCE.whiteLightComeOut(0.5f);
		UIScene.INSTANCE.isGameBegin=true;
	}
	
	private void changeFewStarToBigStar()
	{
		// Finds the scene container nearest ahead on z of the current one. It then converts up to
		// 15 stars lying more than 0.3 units ahead of the character, current scene first, then
		// that next one. Conversions are staggered: the first fires at 0.1 s and each later one
		// 0.05 s after the previous, so the fifteenth fires at 0.8 s.
		float z1=UIScene.INSTANCE.inScene.transform.position.z;
		float minDif=9999999999999;
		GameObject nextLevel=null;
		
		float dif;
		foreach(Transform child in UIScene.INSTANCE.allSceneContainer_GO.transform)
		{
			dif=child.position.z-z1;
			if(dif>0 && dif<minDif)
			{
				nextLevel=child.gameObject;
				minDif=dif;
			}
		}
		
		Stars[] allStars1=UIScene.INSTANCE.inScene.GetComponentsInChildren<Stars>();
		float baseT=0.1f;
		
		int count=0;
		int maxCount=15;
		foreach(Stars s1 in allStars1)
		{
			if(s1.transform.position.z>(this.transform.position.z+0.3f)&& count<maxCount)
			{
				s1.runAction(new CCActions[]{CCDelayTime.act(baseT),CCCallFunc.act(s1,"changeToBigStar")});
				baseT+=0.05f;
				count++;
			}
		}
		
		// With no container ahead, only the current scene's stars are converted.
		if(nextLevel==null)
		{
			return;
		}
		Stars[] allStars2=nextLevel.GetComponentsInChildren<Stars>();
		
		foreach(Stars s2 in allStars2)
		{
			if(s2.transform.position.z>(this.transform.position.z+0.3f)&& count<maxCount)
			{
				s2.runAction(new CCActions[]{CCDelayTime.act(baseT),CCCallFunc.act(s2,"changeToBigStar")});
				baseT+=0.05f;
				count++;
			}
		}
	}
	
	public void playCharacterDieEff()
	{
		// Clears all effects, plays the death burst and hides the figure and its trail.
		stopPlayerEffect();
		
		ZENNEMEXUtils.particleReplay(particles[(int)EItemType.Die].GetComponent<ParticleSystem>());
		
		characterFigContainer.SetActive(false);
		normalPar.SetActive(false);
	}
	
	public void playCharacterReviveEff()
	{
		stopPlayerEffect();
		
		ZENNEMEXUtils.particleReplay(particles[(int)EItemType.CharacterRevive].GetComponent<ParticleSystem>());
		
		// The figure reappears 0.65 s into the revive effect.
		ZENNEMEXUtils.nodeIt(gameObject).runAction(CCActions.cs(CCDelayTime.act(0.65f),CCCallFunc.act(this,"showCharacter")));
	}
	
	public void showCharacter()
	{
		characterFigContainer.SetActive(true);
		
		SoundManager_JW.getInstance().playConcurrent("characteralive");
		normalPar.SetActive(true);
		ZENNEMEXUtils.particleReplay(normalPar.GetComponent<ParticleSystem>());
	}
	
	void changeHairColor(Color cc)
	{
	}
	
	void changeNodtColor(Color cc)
	{
		// Tints the bow's material only when the current figure has a bow.
		if(butterFlyNot!=null)
		{
			butterFlyNot.GetComponent<SkinnedMeshRenderer>().material.SetColor(Macros.ColorPropertyName,cc);
		}
	}
	
	void hideDragPar()
	{
		dragParRed.SetActive(false);
		dragParYellow.SetActive(false);
		dragParBlue.SetActive(false);
		dragParGrey.SetActive(false);
		dragParBlink.SetActive(false);
	}
	
	public void stopPlayerEffect()
	{
		// Cancels pending runActionNode actions such as the door timer, and stops and hides every
		// drag trail and item particle. It also resets the suck distance and the skip flag, and
		// destroys everything under itemContainer.
		runActionNode.stopAllActions();
		
		dragParRed.GetComponent<ParticleSystem>().Stop();
		dragParYellow.GetComponent<ParticleSystem>().Stop();
		dragParBlue.GetComponent<ParticleSystem>().Stop();
		dragParGrey.GetComponent<ParticleSystem>().Stop();
		dragParBlink.GetComponent<ParticleSystem>().Stop();
		hideDragPar();
		
		foreach(GameObject pa in particles)
		{
			ParticleSystem p1=pa.GetComponent<ParticleSystem>();
			if(p1!=null)
			{
				p1.Stop();
				p1.gameObject.SetActive(false);
			}
		}
		
		
		disalbleAllSkill();
		
		foreach(Transform child in itemContainer.transform)
		{
			GameObject.Destroy(child.gameObject);
		}
		
		changeHairColor(yellowNot);
	}
	
	
	private void disalbleAllSkill()
	{
		UIScene.INSTANCE.suckStarDistance=0;
		isSkippingLevel=false;
			
	}
	
	public void playDragEffectWithColor(int type)
	{
		// Types 0 to 4 select red, yellow, blue, grey or blink, and any other value falls back to
		// red. All trails are hidden first, so only the chosen one shows.
		hideDragPar();
		
		GameObject dragPar=dragParRed;
		if(type==0)
		{
			dragPar=dragParRed;
		}
		else if(type==1)
		{
			dragPar=dragParYellow;
		}
		else if(type==2)
		{
			dragPar=dragParBlue;
		}
		else if(type==3)
		{
			dragPar=dragParGrey;
		}
		else if(type==4)
		{
			dragPar=dragParBlink;
		}
		
		dragPar.SetActive(true);
		ParticleSystem pSys=dragPar.GetComponent<ParticleSystem>();
		ZENNEMEXUtils.particleReplay(pSys);
	}
}
