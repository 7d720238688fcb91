/*
 * Flies a guide owl along one of two fixed local-space paths and acts as yes/no delegate for the
 * message it opens. showOwlGuideAni runs the short entry path at a quarter of the path per second
 * and ends by showing a character or upgrade alert. showOwlADSGuide runs the longer wave path
 * slowly with a swinging gift box; pressing the box sends the owl away and offers a reward ad.
 * Each show call sets the path data first and then calls reset, so progress restarts at zero
 * before Update begins advancing it.
 */
using UnityEngine;
using System.Collections.Generic;

public class GuideOwl : CC3Node, IUImessage {

    public GameObject aniContainer;
    public static GuideOwl INSTANCE;
    private Animator owlAnitor;
    public GameObject shinePar;

    public GameObject giftBox;

	// Use this for initialization
	void Awake () {
        // Sets the singleton so buttons can reach giftBoxPressed; both alerts start hidden.
        GuideOwl.INSTANCE = this;
        this.owlAnitor = this.GetComponentInChildren<Animator>();

        hideAlert();
        // The first entry point equals the position reset uses, so the entry animation starts
        // where the owl is placed.
        var p = new List<Vector3>();

        p.Add(new Vector3(1.081f, -0.082f, 1.206f));  
        p.Add(new Vector3(0.781f, -0.082f, 1.206f));
        p.Add(new Vector3(0.339f, -0.111f, 1.206f));
        p.Add(new Vector3(0.210f, -0.187f, 1.206f));
        p.Add(new Vector3(0.115f,-0.285f, 1.206f));
        p.Add(new Vector3(0.058f,-0.467f, 1.206f));
        p.Add(new Vector3(-0.010f,-0.721f, 1.206f));
        p.Add(new Vector3(-0.122f, -0.805f, 1.206f));

        pathArray = p.ToArray();

        // yG shifts every wave point down by 0.2; all points share z 1.206.
        float yG = -0.2f;

        p = new List<Vector3>();

        p.Add(new Vector3(1.045f, 0.785f + yG, 1.206f));  
        p.Add(new Vector3(0.526f, 0.434f + yG, 1.206f));
        p.Add(new Vector3(0.424f, -0.254f + yG, 1.206f));
        p.Add(new Vector3(0.000f, 0.534f + yG, 1.206f));
        p.Add(new Vector3(-0.424f,-0.254f + yG, 1.206f));
        p.Add(new Vector3(-0.526f,0.434f + yG, 1.206f));
        p.Add(new Vector3(-1.045f,0.785f + yG, 1.206f));

        guidePathArray = p.ToArray();

        reset();
	}

    private Vector3[] pathArray;
    private Vector3[] guidePathArray;

    private bool isCharacterOrUpgrade;

    /// <summary>
    /// Progress along the active path, from 0 to 1; pathVelocity is the path length per second
    /// implied by percentsPerSecond.
    /// </summary>
    private float currentPathPercent = 0f;
    private float pathVelocity;
    private float pathLength;
    public void reset() {
        this.transform.localPosition = new Vector3(1.081f, -0.082f, 1.206f); 
        this.isAni = false; 
        this.currentPathPercent = 0f;
        this.owlAnitor.SetBool("stay", false);
    }

    private float percentsPerSecond = 0.25f;
    private bool isAdsGuide;

    public void showOwlADSGuide() {
        this.percentsPerSecond = 0.04f;
        this.isAdsGuide = true;
        this.giftBox.SetActive(true);

        ZENNEMEXUtils.nodeIt(this.giftBox).stopAllActions();
        this.giftBox.transform.localEulerAngles = new Vector3(0, 0, 15);
        ZENNEMEXUtils.nodeIt(this.giftBox).runAction(
            CCSequence.actions(
                CCEaseInOut.act(CC3RotateTo.act(0.5f, new Vector3(0, 0, -15))),
                CCEaseInOut.act(CC3RotateTo.act(0.5f, new Vector3(0, 0, 15)))
            ).repeatForever());

        this.pathLength = ObdaVaniTween.PathLength(this.guidePathArray);
        this.pathVelocity = pathLength * percentsPerSecond;

        // The facing is chosen at random here, while the entry path takes it from the caller.
        changeDirction(JWExtensions.arc4random(this) % 100 > 50);
        this.reset(); 
        this.isAni = true;
    }

    public void showOwlGuideAni (bool isComefromRight) {
        this.percentsPerSecond = 0.25f;
        this.isAdsGuide = false;
        this.pathLength = ObdaVaniTween.PathLength(this.pathArray);
        this.pathVelocity = pathLength * percentsPerSecond;
        this.giftBox.SetActive(false);
        this.isCharacterOrUpgrade = isComefromRight; 
        this.changeDirction(isComefromRight);
        this.reset(); 
        this.isAni = true;
    }

    /// <summary>
    /// Mirrors only aniContainer on x, so the owl's facing flips while the path positions stay
    /// unchanged.
    /// </summary>
    private void changeDirction(bool isComefromRight) {
        if (isComefromRight) {
            this.aniContainer.transform.localScale = new Vector3(1, 1, 1);
        } else {
            this.aniContainer.transform.localScale = new Vector3(-1, 1, 1);
        }
    }

    /// <summary>
    /// Ignored once the game has begun. The stored integer, capped at 20, is turned into a star
    /// amount by getRstar and shown in a yes/no message with this object as delegate; the chapter
    /// selection UI is then hidden.
    /// </summary>
    public void giftBoxPressed() {
        if (UIScene.INSTANCE.isGameBegin) return;

        this.guideOwlFlyAway();

        int times = ZENNEMEXGameModel.getInstance().getIntData("FOJIIE(*U#BNmHM<><:R");
        times = Mathf.Min(20, times);
        int rstar = UIBuyStarWithAds.INSTANCE.getRstar(times);
        UIMessage.INSTANCE.chooseBoxDelegate = this;
        UIMessage.INSTANCE.showMessageWithLanguge((string.Empty + rstar), 0.3f, EUIMessageWindowType.yesOrNo, new Vector2(1f, 1f));

        UISelectChapter.INSTANCE.gameObject.SetActive(false);
    }

    public void yesPressed() {
        // Requests a reward ad with UIScene as the ad delegate; this object itself only closes the
        // message.
        IntegratedAdsNetWork.INSTANCE.showRewardAdsWithDelegate(AdsType.Gem, UIScene.INSTANCE);
        UIMessage.INSTANCE.hideAllMessageWithAni(0.2f);
    }

    public void noPressed() {
        UIMessage.INSTANCE.hideAllMessageWithAni(0.2f);
    }

    void Update() {
        // Skips frames with a near-zero deltaTime, because the speed correction below divides by
        // it.
        if (this.isAni && Time.deltaTime >= 0.0001f) {
            var dePath = this.pathArray;
            
            if (isAdsGuide) {
                dePath = this.guidePathArray;
            }

            // Percent along a curve is not proportional to distance, so the step is scaled by how
            // fast a plain step would move; e.g. if pathVelocity is 1 unit/s but the plain step
            // moves at 2 units/s, velocity is 0.5 and the step is halved.
            float ppPpf = percentsPerSecond * Time.deltaTime;
            Vector3 prePoint = ObdaVaniTween.PointOnPath(dePath, currentPathPercent + (ppPpf));

            float difLength = Vector3.Magnitude(prePoint - this.transform.localPosition);
            float preVelocity = difLength / Time.deltaTime;
            float velocity = this.pathVelocity / preVelocity;

            this.currentPathPercent += (ppPpf) * velocity;
            // Clamped so the owl never passes the path's end; reaching 1 ends the animation.
            this.currentPathPercent = Mathf.Min(1.0f, this.currentPathPercent);
            
            
            ObdaVaniTween.PutOnPathLocal(this.gameObject, dePath, currentPathPercent);

            if (currentPathPercent >= 1f) {
                aniFinised();
            }
        }
    }

    /// <summary>
    /// Both paths stop and set the animator's stay flag; only the entry path replays the shine
    /// particles and shows an alert.
    /// </summary>
    public void aniFinised() {
        this.isAni = false;
        this.owlAnitor.SetBool("stay", true);

        if (this.isAdsGuide) {
            
            
        } else {
            ZENNEMEXUtils.particleReplay(this.shinePar.GetComponent<ParticleSystem>());
            showAlert(isCharacterOrUpgrade);
        }
    }

    private bool isAni;

    public GameObject characterAlert;
    public GameObject upgradeAlert;

    /// <summary>
    /// The alert chosen depends on isCharacterOrUpgrade, set by showOwlGuideAni.
    /// </summary>
    private void showAlert(bool isCharacter) {
        hideAlert();

        if (isCharacterOrUpgrade) {
            characterAlert.SetActive(true);
        } else {
            upgradeAlert.SetActive(true);
        }
    }

    private void hideAlert() {
        characterAlert.SetActive(false);
        upgradeAlert.SetActive(false);
    }

    /// <summary>
    /// Stops this node's actions and the path animation, then eases the owl to a fixed point over
    /// 0.5 seconds.
    /// </summary>
    public void guideOwlFlyAway() {
        this.stopAllActions();
        this.isAni = false;
        this.owlAnitor.SetBool("stay", false);
        this.runAction(CCEaseIn.act(CC3MoveTo.act(0.5f, new Vector3(-1.405f, -0.264f, 1.476f))));
    }
}
