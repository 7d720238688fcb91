/*
 * Drives a level obstacle. As the main character approaches in z, the obstacle turns its colliders
 * on, starts a movement or animation pattern chosen by blockType, and removes its colliders and
 * destroys itself once the character has passed. Start randomizes the trigger distance and,
 * optionally, the position and target, and collects the colliders, which start switched off.
 * Update measures the z gap each frame and calls enableCol, beginMoving and beginAniTrigger at
 * their distances. realBeginMoving builds one action sequence per type, and restartAction re-runs
 * the non-returning ones from a stored transform. collision either pops a balloon star or kills
 * the player.
 */
using UnityEngine;
using System.Collections.Generic;

public class Blocks : CC3Node,ICollisionWithPlayer {

    public EblockType blockType;

    /// <summary>
    /// Three durations whose meaning depends on the type. For returning patterns, y is each move, x
    /// the pause after going out and z the pause after coming back. Non-returning ones use x as a
    /// start delay and y as the move. Bone-animation blocks divide the open and stay clip lengths
    /// by x and y, and use z as the idle loop period.
    /// </summary>
    public Vector3 showMoveHideTime;

    public GameObject aniNode;

    public string stayAniName;

    public string openAniName;

    public string closeStayAniName;

    public bool isWitchSpecial;

    public bool willTurnAround;

    public GameObject displayGameObject;

    private Vector3 oriLoc;

    private Vector3 oriAngle;

    public Vector2 beginDelayTimeRange = new Vector2(0f,0f);

    public Vector3 movingByAmount = new Vector3(0f,0f,0f);

    public Vector3 movingToDes = new Vector3(0f, 0f, 0f);

    /// <summary>
    /// A random value within actionTriggerRange, scaled by the chapter's distance factor. For
    /// example, a range of (2,4) with a factor of 1.5 gives a value between 3 and 6.
    /// </summary>
    private float actionTriggerDis;

    public Vector2 actionTriggerRange = new Vector2(0f, 0f);

    public Vector3 witchMoveTo = new Vector3(0f,0f,0f);

    public bool willRepeat = true;

    public string aniTriggerSound = string.Empty;

    private UnityEngine.Material closeMat;

    /// <summary>
    /// When non-zero, Start rotates the block around this point by a random angle within plus or
    /// minus randomPosAngle/2 in the x-y plane.
    /// </summary>
    public Vector3 randomPosAtCenter;

    public float randomPosAngle;

    /// <summary>
    /// When non-zero, Start jitters both the start position and movingToDes inside a box of this
    /// size centred on each.
    /// </summary>
    public Vector3 randomPosAndDesAmount;

    List<Collider> blockCols = new List<Collider>();

    private bool isEnabledCol;

    private bool isMovingBegin;

    private bool isRemovedCollider;

    private bool isAniTriggered;

    private FakePerspectiveScalor fp;

    private bool isSharedMat;
    
    private CCActions runingAc;

    private Vector3 storedPos;

    private Vector3 storedAngle;

    private Vector3 storedScale;

    /// <summary>
    /// Both start large, so nothing counts as near before the first Update.
    /// </summary>
    private float zDisToChara = 9999f;

    private float disToCamera = 999f;

	// Use this for initialization
	void Start () {
        // The witch's animated node is turned to face backwards.
        if(isWitchSpecial){
            aniNode.transform.localEulerAngles = new Vector3(0, 180f, 0);
        }

        fp = GetComponentInParent<FakePerspectiveScalor>();
        SceneContainer container = GetComponentInParent<SceneContainer>();
        actionTriggerDis = UnityEngine.Random.Range(actionTriggerRange.x, actionTriggerRange.y) * UIScene.INSTANCE.baseDistanceChanger[container.charpId];
        
        oriLoc = transform.localPosition;

        oriAngle = transform.localEulerAngles;

        
        // The colliders are gathered once so they can be switched together. They stay off until
        // the character is near.
        ZENNEMEXUtils.findAllCollidersRcrusively(go,blockCols);

        if(aniNode != null)
        {
            // Holds the open clip at its first frame until the trigger plays it.
            ZENNEMEXUtils.freezeAniAtTime(aniNode,0,openAniName);
        }
        disableCol();
        // Only x and y are rotated around the centre; z is kept. For example, an angle of 60
        // allows a turn anywhere from -30 to +30 degrees.
        if(randomPosAtCenter.Equals(Vector3.zero) == false){
            Vector3 a = transform.position - randomPosAtCenter;
            Vector2 rotate = ZENNEMEXUtils.roatatX_Y_byAngle(a.x, a.y, UnityEngine.Random.Range(-randomPosAngle/2f,randomPosAngle/2f));
            a.x = rotate.x; a.y = rotate.y;
            transform.position = a + randomPosAtCenter;
        }
         if(randomPosAndDesAmount.Equals(Vector3.zero) == false){
            movingToDes = new Vector3(UnityEngine.Random.Range(movingToDes.x - randomPosAndDesAmount.x / 2f,movingToDes.x + randomPosAndDesAmount.x/2f),
                UnityEngine.Random.Range(movingToDes.y - randomPosAndDesAmount.y / 2f,movingToDes.y + randomPosAndDesAmount.y/2f),
                UnityEngine.Random.Range(movingToDes.z - randomPosAndDesAmount.z / 2f, movingToDes.z + randomPosAndDesAmount.z / 2f));
            Vector3 a = transform.position;
            transform.position = new Vector3(UnityEngine.Random.Range(a.x - randomPosAndDesAmount.x / 2f, a.x + randomPosAndDesAmount.x / 2f),
                UnityEngine.Random.Range(a.y - randomPosAndDesAmount.y / 2f, a.y + randomPosAndDesAmount.y / 2f),
                UnityEngine.Random.Range(a.z - randomPosAndDesAmount.z / 2f, a.z + randomPosAndDesAmount.z / 2f));

            // Each jittered axis is then pushed 0.15 away from zero and shrunk by 0.15 over half
            // the amount. For example, amount 2 and x = 0.5 give 0.65 × 0.85 = 0.5525; x = 0
            // counts as positive and gives 0.1275.
            Vector3 finalPos = transform.position;
            if(randomPosAndDesAmount.x != 0){
                finalPos.x = (transform.position.x + Mathf.Sign(transform.position.x) * 0.15f) * (1-0.15f/(randomPosAndDesAmount.x/2f));
            }
            if(randomPosAndDesAmount.y != 0){
                finalPos.y = (transform.position.y + Mathf.Sign(transform.position.y) * 0.15f) * (1-0.15f/(randomPosAndDesAmount.y/2f));
            }
            if(randomPosAndDesAmount.z != 0){
                finalPos.z = (transform.position.z + Mathf.Sign(transform.position.z) * 0.15f) * (1-0.15f/(randomPosAndDesAmount.z/2f));
            }
                
            transform.position = finalPos;

            // The block is then rolled to 180 degrees plus the angle of its world position vector.
            transform.localEulerAngles = new Vector3(0, 0, 180 + ZENNEMEXUtils.caculateAngleFromVector(transform.position));
        }
	}

    private void disableCol()
    {
        foreach (Collider c in blockCols)
        {
			// Destroyed colliders still sit in the list and compare equal to null, so they are
			// skipped.
			if (c != null) {
                c.enabled = false;
            }
        }
        isEnabledCol = false;
    }

    private void enableCol()
    {
        foreach (Collider c in blockCols)
        {
			if (c != null) {
                c.enabled = true;
            }
        }
        isEnabledCol = true;
    }
    
    /// <summary>
    /// Only the components are destroyed; the list entries remain and turn null.
    /// </summary>
    private void destroyCol(){
        foreach(Collider c in blockCols){
            Destroy(c);
        }
    }
        
	// Update is called once per frame
	void Update () {

        // Nothing runs while UIScene.INSTANCE is null.
        if (UIScene.INSTANCE == null) {
            return;
        }
        // The 0.82 offset keeps the block active until it is that far behind the character. For
        // example, a block at z 10 with the character at 10.5 gives 0.32.
        zDisToChara = transform.position.z - UIScene.INSTANCE.mainCharacter.transform.position.z + 0.82f;
        
        if(zDisToChara < 0){
            disableCol();
        }
        // Once passed, the block removes its colliders and actions and then destroys itself. The
        // flag stops this from repeating before the destroy takes effect.
        if(zDisToChara < 0 )
        {
            if (isRemovedCollider == false)
            {
                destroyCol();
                stopMoving();
                isRemovedCollider = true;
                ZENNEMEXUtils.nodeIt(this.gameObject).stopAllActions();
                Destroy(this.gameObject);
            }
        }else{
            // Colliders switch on within 1.5. Bone-animation blocks instead wait for
            // aniTriggerFinish.
            if (zDisToChara < 1.5f && isEnabledCol == false && blockType != EblockType.eBoneAnimationTrigger)
            {
                enableCol();
            }
            if (zDisToChara < actionTriggerDis && isMovingBegin == false)
            {
                beginMoving();
            }
            if (blockType == EblockType.eBoneAnimationTrigger && zDisToChara < actionTriggerDis && isAniTriggered == false)
            {
                beginAniTrigger();
            }
        }        
    }

    /// <summary>
    /// The close material is freed only when it is this block's own copy, so a shared material
    /// stays alive.
    /// </summary>
    void OnDestroy() {
        if (closeMat != null && isSharedMat == false) {
            Destroy(closeMat);
        }
    }
    
    /// <summary>
    /// The open clip plays with its length divided by x, then loops the stay clip divided by y if
    /// one is named. Colliders switch on after 30% of the scaled open time. For example, a 2-second
    /// clip with x = 2 enables them after 0.3 seconds.
    /// </summary>
    private void beginAniTrigger()
    {
        isAniTriggered = true;
        float aniTime = ZENNEMEXUtils.getAniLength(aniNode,openAniName);
        float stayAniTime = -1;
        if(JWExtensions.isEqualToString(stayAniName,string.Empty) == false){
            stayAniTime = ZENNEMEXUtils.getAniLength(aniNode,stayAniName);
        }
       
        // Stopping first clears the frozen frame and any idle loop before the open clip starts.
        ZENNEMEXUtils.nodeIt(aniNode).stopAllActions();
        if(JWExtensions.isEqualToString(stayAniName,string.Empty) == false)
        {
            ZENNEMEXUtils.nodeIt(aniNode).runAction(
                CCSequence.actions(CC3Animate.actionWithAnimateName(openAniName, aniTime / showMoveHideTime.x),CC3Animate.actionWithAnimateName(stayAniName, stayAniTime / showMoveHideTime.y).repeatForever())
            );
        }else
        {
            ZENNEMEXUtils.nodeIt(aniNode).runAction(
                CC3Animate.actionWithAnimateName(openAniName, aniTime / showMoveHideTime.x)
             );
        }
        if(JWExtensions.isEqualToString(aniTriggerSound,string.Empty) == false){
            SoundManager_JW.getInstance().playConcurrent(aniTriggerSound);
        }
        ZENNEMEXUtils.nodeIt(aniNode).runAction(CCSequence.actions(CCDelayTime.actionWithDuration(aniTime/showMoveHideTime.x * 0.3f),CCCallFunc.act(this,"aniTriggerFinish")));
        if(isWitchSpecial){
            // Runs alongside the animation, sliding the witch to witchMoveTo over 0.3 seconds.
            ZENNEMEXUtils.nodeIt(aniNode).runAction(CCEaseInOut.act(CC3MoveTo.actionWithDuration_moveTo(0.3f, witchMoveTo)));
        }
    }
    
    public void aniTriggerFinish(){
        enableCol();
    }
    
    private void beginMoving()
    {
        if(isMovingBegin)
            return;
        isMovingBegin = true;
        // Waits a random time within beginDelayTimeRange before the pattern starts.
        runAction(CCSequence.actions(CCDelayTime.actionWithDuration(UnityEngine.Random.Range(beginDelayTimeRange.x, beginDelayTimeRange.y)),CCCallFunc.act(this,"realBeginMoving")));
    }

    /// <summary>
    /// Saves the transform so that restartAction can snap back to this state.
    /// </summary>
    private void storeTran(){
        storedAngle = transform.localEulerAngles;
        storedPos = transform.localPosition;
        storedScale = transform.localScale;
    }

    public void restartAction() 
    {
        // Without willRepeat, the block stays where the last move left it.
        if(willRepeat == false){
            return;
        }
        transform.localEulerAngles = storedAngle;
        transform.localPosition = storedPos;
        transform.localScale = storedScale;
        realBeginMoving();
    }

    public void realBeginMoving()
    {
        storeTran();
        if (blockType == EblockType.eMovingBlock_Return )
        {
			// A zero movingByAmount moves to the absolute target movingToDes. Otherwise its x-y
			// offset is rotated by the block's current z angle and added to the position.
			if(movingByAmount.Equals(Vector3.zero)){
	            runingAc = CCSequence.actions(
	                CCEaseInOutSine.act(CC3MoveTo.actionWithDuration_moveTo(showMoveHideTime.y, movingToDes)),
	                CCCallFunc.act(this, "turnAround"),
	                CCDelayTime.actionWithDuration(showMoveHideTime.x),
	                CCEaseInOutSine.act(CC3MoveTo.actionWithDuration_moveTo(showMoveHideTime.y, oriLoc)),
	                CCCallFunc.act(this, "turnAround"),
	                CCDelayTime.actionWithDuration(showMoveHideTime.z)
	                ).repeatForever();
			}else{
				Vector2 r = ZENNEMEXUtils.roatatX_Y_byAngle(movingByAmount.x,movingByAmount.y,transform.localEulerAngles.z);
				runingAc = CCSequence.actions(
				CCEaseInOutSine.act(CC3MoveTo.actionWithDuration_moveTo(showMoveHideTime.y, transform.localPosition + new Vector3(r.x,r.y,0))),
				CCCallFunc.act(this, "turnAround"),
				CCDelayTime.actionWithDuration(showMoveHideTime.x),
				CCEaseInOutSine.act(CC3MoveTo.actionWithDuration_moveTo(showMoveHideTime.y, oriLoc)),
				CCCallFunc.act(this, "turnAround"),
				CCDelayTime.actionWithDuration(showMoveHideTime.z)
				).repeatForever();
			}
			runAction(runingAc);
        }else if(blockType == EblockType.eMovingBlock_NonReturn || blockType == EblockType.eBalloonStar){
			if(movingByAmount.Equals(Vector3.zero)){
                runingAc = CCSequence.actions(
                  CCDelayTime.actionWithDuration(showMoveHideTime.x), CC3MoveTo.actionWithDuration_moveTo(showMoveHideTime.y, movingToDes), CCCallFunc.act(this, "restartAction")

                );
			}else{
				Vector2 r = ZENNEMEXUtils.roatatX_Y_byAngle(movingByAmount.x,movingByAmount.y,transform.localEulerAngles.z);
				runingAc = CCSequence.actions(
				CCDelayTime.actionWithDuration(showMoveHideTime.x), CC3MoveTo.actionWithDuration_moveTo(showMoveHideTime.y, transform.localPosition + new Vector3(r.x,r.y,0)), CCCallFunc.act(this, "restartAction")
				);
			}
            this.runAction(runingAc);
		}else if(blockType == EblockType.eRotateInCircle){	
			if(movingByAmount.Equals(Vector3.zero)){
				runingAc = CCSequence.actions(
        		CCEaseInOutSine.act(CC3RotateTo.actionWithDuration_rotateTo(showMoveHideTime.y,movingToDes)),
        		CCCallFunc.act(this, "turnAround"),
        		CCDelayTime.actionWithDuration(showMoveHideTime.x),
        		CCEaseInOutSine.act(CC3RotateTo.actionWithDuration_rotateTo(showMoveHideTime.y,oriAngle)),
        		CCCallFunc.act(this, "turnAround"),
        		CCDelayTime.actionWithDuration(showMoveHideTime.z)
        		).repeatForever();
			}else{
				runingAc = CCSequence.actions(
				CCEaseInOutSine.act(CC3RotateBy.act(showMoveHideTime.y,movingByAmount)),
				CCCallFunc.act(this, "turnAround"),
				CCDelayTime.actionWithDuration(showMoveHideTime.x),
				CCEaseInOutSine.act(CC3RotateBy.act(showMoveHideTime.y,-movingByAmount)),
				CCCallFunc.act(this, "turnAround"),
				CCDelayTime.actionWithDuration(showMoveHideTime.z)
				).repeatForever();
			}
        	runAction(runingAc);
		}else if(blockType == EblockType.eRotateInFullCircle){
			// After delay x, rotates by movingByAmount every y seconds forever. For example,
			// (0,0,360) with y = 2 makes one full turn every 2 seconds.
			runingAc = CCSequence.actions(	
			CCDelayTime.actionWithDuration(showMoveHideTime.x),
			CC3RotateBy.act(showMoveHideTime.y,movingByAmount).repeatForever()
			);
        	runAction(runingAc);
		}else if(blockType == EblockType.eRotateBy_NoneReturn){
			runingAc = CCSequence.actions(
			CCDelayTime.actionWithDuration(showMoveHideTime.x),
			CC3RotateBy.act(showMoveHideTime.y,movingByAmount), CCCallFunc.act(this, "restartAction")
			);
			runAction(runingAc);
		}else if(blockType == EblockType.eBoneAnimationTrigger){
			// Only an idle loop is set up before the trigger: the close-stay clip looped over z
			// seconds, or a squash-and-stretch of z/2 per half.
			if(isAniTriggered == false){
				if(closeStayAniName != null && JWExtensions.isEqualToString(closeStayAniName,string.Empty) == false){
					ZENNEMEXUtils.nodeIt(aniNode).runAction(CC3Animate.actionWithAnimateName(closeStayAniName,showMoveHideTime.z).repeatForever());
				}else{
					ZENNEMEXUtils.nodeIt(aniNode).runAction(
						CCSequence.actions(CCEaseInOutSine.act(CC3ScaleTo.actionWithDuration_scaleTo(showMoveHideTime.z/2f,new Vector3(0.8f,1.2f,1f))),
						                   CCEaseInOutSine.act(CC3ScaleTo.actionWithDuration_scaleTo(showMoveHideTime.z/2f,new Vector3(1.2f,0.8f,1f)))).repeatForever()
						);
				}
			}
		}
    }

    /// <summary>
    /// Mirrors the display object by negating its x scale, after waiting z/4, over at least 0.25
    /// seconds. For example, z = 1 waits 0.25 and flips over 0.5.
    /// </summary>
    public void turnAround(){
        if(willTurnAround && displayGameObject != null)
        {
            ZENNEMEXUtils.nodeIt(displayGameObject).runAction(
                CCDelayTime.actionWithDuration(showMoveHideTime.z/4f),
                CCEaseInOutSine.actionWithAction(
                    CC3ScaleTo.actionWithDuration_scaleTo(Mathf.Max(showMoveHideTime.z/2f,0.25f),
                        new Vector3(-displayGameObject.transform.localScale.x, displayGameObject.transform.localScale.y, displayGameObject.transform.localScale.z))
                )
            );
        }
    }
    
    private void stopMoving()
    {
        isMovingBegin = false;
        this.stopAllActions();
        if(aniNode != null)
        {
            ZENNEMEXUtils.nodeIt(aniNode).stopAllActions();
        }
    }

    public bool collision(GameObject go, EColiNodeType type)
    {
        // A balloon star pops on any contact and never kills the player.
        if (blockType == EblockType.eBalloonStar){
            BalloonStar s = GetComponent<BalloonStar>();
            s.breakBalloon();
            return true;
        }
        else if (type != EColiNodeType.eColiNodeSkill){
            hitByCharacter();
            UIScene.INSTANCE.playerIsDeadType(EDeadType.block);
            return true;
        }
        
        return false;
    }
    
    public void hitByCharacter()
    {
        destroyCol();
        stopMoving();
        isRemovedCollider = true;
    }
}
