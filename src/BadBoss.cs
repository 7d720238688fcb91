/*
 * A single chasing enemy that waits ahead of the player and lunges at them. Start registers it as
 * the only instance, parents it to the flying-thing container and records its base cloth
 * acceleration. Update tilts it and blows its cloth hair using its x position plus a sine gust,
 * and steps the catchState machine: idle, chasing once the player is within triggerDis, and
 * leaving after the chapter changes. While chasing it closes in on the player in the x-y plane,
 * and collision kills the player on contact. Sideways animation triggers follow the direction the
 * boss moved since the last frame.
 */
using UnityEngine;
using System;

public class BadBoss : CC3Node,ICollisionWithPlayer {

    public GameObject hairGo;

    private Cloth hair;

    private Vector3 oriAcc;

    public GameObject animatorGo;

    private Animator aniTor;

    public float catchSpeed = 1;

    private Vector3 oriLoc;

    /// <summary>
    /// Only one boss exists at a time: a later copy destroys itself in Start, and this field is
    /// cleared when the boss leaves the scene.
    /// </summary>
    public static BadBoss badBossInScene;

    private int inCharpId;

    private MainCharacter mainC;

    private float actionTriggerDis;

    public float triggerDis = 1;

    /// <summary>
    /// Stays negative until the chapter changes, then is set once to the z position of the newly
    /// loaded scene.
    /// </summary>
    private float goAwayZdis = -1;

    // Use this for initialization
    void Start() {
        if (badBossInScene != null){
            Destroy(this.gameObject);
            return;
        }
        else{
            badBossInScene = this;
        }
        // The chapter at spawn is compared every frame to detect that the player has moved on.
        inCharpId = UIScene.INSTANCE.currentLevel.chapter;
        transform.SetParent(UIScene.INSTANCE.flyingThingContainer.transform, true);

        hair = hairGo.GetComponent<Cloth>();
        // The original acceleration is the base that Update adds to each frame.
        oriAcc = hair.externalAcceleration;

        aniTor = animatorGo.GetComponent<Animator>();

        lastLoc = transform.localPosition;

        mainC = UIScene.INSTANCE.mainCS;

        oriLoc = transform.localPosition;
        
        float ampCatch = UnityEngine.Random.Range(0.2f, 0.3f);
        float tsCatch = UnityEngine.Random.Range(0f, 10f);
        float tfCatch = UnityEngine.Random.Range(0.5f, 1.5f);

        float ampCatch2 = UnityEngine.Random.Range(0.04f, 0.08f);
        float tsCatch2 = UnityEngine.Random.Range(0f, 10f);
        float tfCatch2 = UnityEngine.Random.Range(0.5f, 1.5f);
    }

    /// <summary>
    /// Returns the boss to idle at the position recorded in Start.
    /// </summary>
    public void iniBadBoss() {
        catchState = 0;
        transform.localPosition = oriLoc;
    }

    public bool collision(GameObject go, EColiNodeType type)
    {
        // Only while chasing does contact with anything other than a skill node kill the player.
        // The boss then resets to idle and can be triggered again. Every call returns true.
        if (catchState == 1 && type != EColiNodeType.eColiNodeSkill){
            catchState = 2;
            UIScene.INSTANCE.playerIsDeadType(EDeadType.badBoss);
            iniBadBoss();
            return true;
        }
        
        return true;
    }

    private float Pa;
    private float Pb;
    private float Pc;
    private float Pd;
    private float Pe;
    private float Pf;

    private float timePassed = 0f;

    private Vector3 te;

    private float func1() {
        timePassed += UIScene.gamePlayDeltaTime;
        float a = Mathf.Sin(Pa * timePassed + Pb) * Pc  + Mathf.Cos(Pd * timePassed + Pe) * Pf;
        return Mathf.Clamp(a * 0.65f,-0.5f,0.5f);
    }

    private float runningTime = 0;
    public float hairspeed = 1;
    private float Amp = 3;
    public float hairxScale = 1;

    /// <summary>
    /// 0 idle, 1 chasing, 2 set on a catch just before iniBadBoss resets it to 0, 3 leaving.
    /// </summary>
    int catchState = 0;

    private int sideWayRightHash = Animator.StringToHash("sidewayright");
    private int sideWayLeftHash = Animator.StringToHash("sidewayleft");

    private int flyHash = Animator.StringToHash("fly");

    private Vector3 lastLoc;
    private int lastChangeFrame;

    void Update () {

        // The x position as a fraction of the character limit. For example, x = 1 with a limit of
        // 2 gives 0.5, a yaw of -10 degrees and a sideways hair push of 5.
        float ratioX = transform.position.x / UIScene.INSTANCE.charcterPosLimit.x;
        transform.eulerAngles = new Vector3(transform.eulerAngles.x, -ratioX * 20, transform.eulerAngles.z);

        hair.externalAcceleration = new Vector3(ratioX * 10, oriAcc.y, oriAcc.z + 0.5f * oriAcc.z * UIScene.INSTANCE.mainNavCamera.constantSpeed.z / 4);
        // The gust uses the same sine phase on x and y, while its z part is always negative.
        hair.externalAcceleration += new Vector3(
            Mathf.Sin(runningTime * hairspeed) * Amp * hairxScale,
            Mathf.Sin(runningTime * hairspeed) * Amp,
            -Mathf.Abs((Mathf.Sin(runningTime * hairspeed)*Amp)));
        runningTime += UIScene.gamePlayDeltaTime;

        if (catchState == 1){
            te = transform.position;
            // The boss is held at the player's z, so l measures only the x-y gap.
            te.z = mainC.transform.position.z;

            float l = UnityEngine.Vector3.Magnitude(mainC.transform.position - te);
            if (l > 1f) {
                l /= 2f;
            }

            // Beyond a distance of 1, l is halved, so the direction has length 2. For example, a
            // gap of 3 gives l = 1.5, and the 0.3 cap makes the step 0.6 per frame before time
            // scaling.
            te += UIScene.INSTANCE.gamePlayTimeScale * (((mainC.transform.position - te) / l) * Mathf.Min(catchSpeed, Mathf.Min(l + 0.1f,0.3f)));

            transform.position = te;
        }
        else if (transform.position.z - mainC.transform.position.z < triggerDis && catchState == 0 && UIScene.INSTANCE.isGameBegin){
            // The chase starts only from idle, only after the game has begun, and once the boss is
            // less than triggerDis ahead of the player in z.
            catchState = 1;
        }

        // The movement direction since the last frame, normalized to 0–360 degrees. The bands
        // 30–150 and 210–330 pick the two sideways turns, and other angles leave the animation
        // unchanged.
        float angle = ZENNEMEXUtils.caculateAngleFromVector(transform.localPosition - lastLoc);
        angle = (angle + 360f) % 360;
        if (angle > 30 && angle < 150) {
            triggerSideWayAni(true);
        } else if (angle > 210 && angle < 330) {
            triggerSideWayAni(false);
        }

        if(UIScene.INSTANCE.currentLevel.chapter != inCharpId && goAwayZdis < 0){
            goAwayZdis = UIScene.INSTANCE.justLoadedScene.transform.position.z;
        }

        // Leaving only happens when the stored scene z is positive. State 3 stops both chasing and
        // re-triggering, and the boss sinks 0.02 per frame at the player's z until it drops below
        // -10.
        if (transform.position.z > goAwayZdis && goAwayZdis > 0) {
            catchState = 3;

            te = transform.position;
            te.z = mainC.transform.position.z;
            te += new Vector3(0,-0.02f,0);
            transform.position =  te;

            if(transform.position.y < -10){
                badBossInScene = null;
                Destroy(this.gameObject);
                return;
            }
        }

        // Recorded last, so the next frame's angle covers this frame's full move.
        lastLoc = transform.localPosition;
    }

    public void triggerSideWayAni(bool isRight) {
        // Allows at most one animation change per 60 frames. Only a call that actually sets a
        // trigger restarts the count.
        if (Time.frameCount - lastChangeFrame < 60) {
            return;
        }

        AnimatorStateInfo aniInfo = aniTor.GetCurrentAnimatorStateInfo(0);
        int aniHash = aniInfo.shortNameHash;
        // A turn fires only from the opposite sideways state or from fly. If the boss is already
        // facing that way, nothing happens.
        if (isRight) {
            if (aniHash == sideWayLeftHash) {
                aniTor.SetTrigger("l_r");
                lastChangeFrame = Time.frameCount;
            } else if (aniHash == flyHash) {
                aniTor.SetTrigger("f_r");
                lastChangeFrame = Time.frameCount;
            }
        } else {
            if (aniHash == sideWayRightHash) {
                aniTor.SetTrigger("r_l");
                lastChangeFrame = Time.frameCount;
            } else if (aniHash == flyHash) {
                aniTor.SetTrigger("f_l");
                lastChangeFrame = Time.frameCount;
            }
        }
    }

}
