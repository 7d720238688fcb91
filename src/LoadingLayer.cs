/*
 * Runs the curtain transition shown while the game loads. scheduleLoadingAni stores a delegate,
 * blocks input and closes the curtains; after a delay beginProgressing notifies the delegate and
 * lets Update watch realProgress, which other code raises. At 0.95 or above,
 * completeLoadingProgress notifies the delegate again, opens the curtains and, after 1.1 seconds,
 * loadingAniRealFinish gives input back and takes a screenshot the first time only.
 * isFirstEnterGame selects the shorter first-run timings and skips the curtain sprite animation on
 * the first entry.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoadingLayer : CC3Node
{
    public static LoadingLayer INSTANCE;
    public GameObject curtainLeft;
    public GameObject curtainRight;
    public GameObject curtainUps;
    public GameObject downBlock;
    /// <summary>
    /// The positions and scale saved in Awake are the closed-curtain layout; the animations move
    /// toward them and away from them.
    /// </summary>
    Vector3 curtainUpOriLoc;
    Vector3 curtainLeftOriLoc;
    Vector3 curtainRightOriLoc;
    Vector3 downBlockOriScale;
    ILoadingLayerDele dele;
    bool isCurtainAning;
    public GameObject cutainBlackBG;
    public GameObject title;
    Vector3 titleOriLoc;
    bool isFirstEnterGame = true;
    bool isProgressing;
    /// <summary>
    /// Written by outside code; Update reacts once it reaches 0.95.
    /// </summary>
    public float realProgress;
    private bool getScreenShot;

    public static LoadingLayer getInstance()
    {
        return LoadingLayer.INSTANCE;
    }

    void Awake()
    {
        LoadingLayer.INSTANCE = this;
        this.title.SetActive(false);
        gameObject.SetActive(true);
        // The layout is read before aniIni moves the pieces, so the saved values are the designed
        // closed positions.
        this.downBlockOriScale = this.downBlock.transform.localScale;
        this.curtainUpOriLoc = this.curtainUps.transform.localPosition;
        this.curtainLeftOriLoc = this.curtainLeft.transform.localPosition;
        this.curtainRightOriLoc = this.curtainRight.transform.localPosition;

        this.titleOriLoc = this.title.transform.localPosition;

        this.aniIni();
        this.cutainBlackBG.SetActive(false);
    }

    /// <summary>
    /// Resets progress so an earlier run that reached 0.95 does not finish this one at once.
    /// </summary>
    public void scheduleLoadingAni(ILoadingLayerDele deleL)
    {
        this.dele = deleL;
        if (UserInteractionHandler.getInstance() != null)
        {
            
        UserInteractionHandler.getInstance().changeGameControl(false, this);
        }
        gameObject.SetActive(true);
        this.realProgress = 0;
        this.isProgressing = false;
        this.playLoadingBeginAni();
    }

    /// <summary>
    /// Places every piece off-screen: each side curtain is shifted toward negative x by its width
    /// times its x scale, and the top curtain is raised by its height times its y scale. Example:
    /// width 400 at scale 1 starts 400 units left of its closed spot. The bottom block is enlarged
    /// to scale 8.
    /// </summary>
    void aniIni()
    {
        if (!this.isFirstEnterGame)
        {
            // After the first entry the side curtains are reset to the first frame of their
            // alternate sprite set.
            this.curtainLeft.GetComponent<Image>().sprite = this.curtainLeft.GetComponent<SpritesAnimation>().sprites2[0];
            this.curtainRight.GetComponent<Image>().sprite = this.curtainRight.GetComponent<SpritesAnimation>().sprites2[0];
        }
        this.curtainLeft.transform.localPosition = new Vector3(this.curtainLeftOriLoc.x - this.curtainLeft.GetComponent<RectTransform>().sizeDelta.x * this.curtainLeft.GetComponent<RectTransform>().localScale.x, this.curtainLeftOriLoc.y, this.curtainLeftOriLoc.z);
        this.curtainRight.transform.localPosition = new Vector3(this.curtainRightOriLoc.x - this.curtainRight.GetComponent<RectTransform>().sizeDelta.x * this.curtainRight.GetComponent<RectTransform>().localScale.x, this.curtainRightOriLoc.y, this.curtainRightOriLoc.z);
        this.curtainUps.transform.localPosition = new Vector3(this.curtainUpOriLoc.x, this.curtainUpOriLoc.y + this.curtainUps.GetComponent<RectTransform>().sizeDelta.y * this.curtainUps.GetComponent<RectTransform>().localScale.y, this.curtainUpOriLoc.z);

        this.downBlock.transform.localScale = new Vector3(8, 8, 8);
    }

    /// <summary>
    /// The top curtain drops first; the sides follow 0.3 s later, each over 0.5 s with ease-out.
    /// </summary>
    public void showCurtainAni()
    {
        aniIni();

        ZENNEMEXUtils.nodeIt(this.curtainUps).runAction(CCEaseOut.act(CC3MoveTo.act(0.5f, this.curtainUpOriLoc)));
        ZENNEMEXUtils.nodeIt(this.curtainLeft).runAction(CCDelayTime.actionWithDuration(0.3f), CCEaseOut.act(CC3MoveTo.act(0.5f, this.curtainLeftOriLoc)));
        ZENNEMEXUtils.nodeIt(this.curtainRight).runAction(CCDelayTime.actionWithDuration(0.3f), CCEaseOut.act(CC3MoveTo.act(0.5f, this.curtainRightOriLoc)));
    }

    /// <summary>
    /// Sends each piece back to the off-screen spots aniIni uses, with ease-in; this time the top
    /// waits 0.2 s and the sides move at once.
    /// </summary>
    public void hideCurtainAni()
    {
        Vector3 to = new Vector3(this.curtainUpOriLoc.x, this.curtainUpOriLoc.y + this.curtainUps.GetComponent<RectTransform>().sizeDelta.y * this.curtainUps.GetComponent<RectTransform>().localScale.y, this.curtainUpOriLoc.z);
        ZENNEMEXUtils.nodeIt(this.curtainUps).runAction(CCDelayTime.actionWithDuration(0.2f), CCEaseIn.act(CC3MoveTo.act(0.5f, to)));
        to = new Vector3(this.curtainLeftOriLoc.x - this.curtainLeft.GetComponent<RectTransform>().sizeDelta.x * this.curtainLeft.GetComponent<RectTransform>().localScale.x, this.curtainLeftOriLoc.y, this.curtainLeftOriLoc.z);
        ZENNEMEXUtils.nodeIt(this.curtainLeft).runAction(CCEaseIn.act(CC3MoveTo.act(0.5f, to)));
        to = new Vector3(this.curtainRightOriLoc.x - this.curtainRight.GetComponent<RectTransform>().sizeDelta.x * this.curtainRight.GetComponent<RectTransform>().localScale.x, this.curtainRightOriLoc.y, this.curtainRightOriLoc.z);
        ZENNEMEXUtils.nodeIt(this.curtainRight).runAction(CCEaseIn.act(CC3MoveTo.act(0.5f, to)));

        this.hideTitle();
    }

    public void hideTitle()
    {
        // Lifts the title 650 units above its rest spot over 0.5 s.
        ZENNEMEXUtils.nodeIt(this.title).runAction(CCDelayTime.actionWithDuration(0), CCEaseIn.act(CC3MoveTo.act(0.5f, this.titleOriLoc + new Vector3(0, 650, 0))));
    }


    public void playCurtainCloseAni()
    {
        if (!this.isFirstEnterGame)
        {
            this.curtainLeft.GetComponent<SpritesAnimation>().runAni(0, 2, 1, 0.6f);
            this.curtainRight.GetComponent<SpritesAnimation>().runAni(0, 2, 1, 0.6f);
        }

        // Old scale actions are stopped first so they don't fight this one; the block shrinks from
        // 8 back to its saved scale over 1 s.
        ZENNEMEXUtils.nodeIt(this.downBlock).stopAllActions();
        ZENNEMEXUtils.nodeIt(this.downBlock).runAction(CCEaseIn.act(CC3ScaleTo.act(1, this.downBlockOriScale)));
    }

    public void playCurtainOpenAni()
    {
        this.curtainLeft.GetComponent<SpritesAnimation>().runAni(0, 2, 0, 0);
        this.curtainRight.GetComponent<SpritesAnimation>().runAni(0, 2, 0, 0);
        ZENNEMEXUtils.nodeIt(this.downBlock).stopAllActions();
        // Grows the block back to 8 over 2 s, the reverse of the close, and tells the splash
        // loader, if there is one, to finish.
        ZENNEMEXUtils.nodeIt(this.downBlock).runAction(CCEaseOut.act(CC3ScaleTo.act(2, new Vector3(8, 8, 8))));
        if (LoadShell.INSTANCE != null)
        {
            LoadShell.INSTANCE.finishHideSplash();
        }
    }

    public void showBBG(float aniTime)
    {
        this.cutainBlackBG.SetActive(true);
        // Alpha is reset to 0 first so the fade always starts from clear.
        this.cutainBlackBG.GetComponent<Image>().color = new Color(0, 0, 0, 0);
        ZENNEMEXUtils.nodeIt(this.cutainBlackBG).runAction(CCFadeTo.act(aniTime, 0.4509804f));
    }

    public void hideBBG(float aniTime)
    {
        // Fades out, then calls hideNode on the same node so it is hidden only after the fade
        // ends.
        ZENNEMEXUtils.nodeIt(this.cutainBlackBG).runAction(CCFadeOut.act(aniTime), CCCallFunc.act(ZENNEMEXUtils.nodeIt(this.cutainBlackBG), "hideNode"));
    }

    public void playLoadingBeginAni()
    {
        this.showCurtainAni();
        this.playCurtainCloseAni();
        // The delay before beginProgressing is 1.2 s on the first entry and 2 s later. The action
        // runs on the left curtain's node, and the flag is cleared only after showCurtainAni has
        // read it.
        if (!this.isFirstEnterGame)
        {
            ZENNEMEXUtils.nodeIt(this.curtainLeft).runAction(CCDelayTime.actionWithDuration(2), CCCallFunc.act(this, "beginProgressing"));
        }
        else
        {
            ZENNEMEXUtils.nodeIt(this.curtainLeft).runAction(CCDelayTime.actionWithDuration(1.2f), CCCallFunc.act(this, "beginProgressing"));
            this.isFirstEnterGame = false;
        }

        this.showTitileAni();

    }

    public void showTitileAni()
    {
        this.title.SetActive(true);
        ZENNEMEXUtils.nodeIt(this.title).stopAllActions();
        // The title starts 550 units above its rest spot, tilted 20 degrees, then springs down
        // over 1.2 s and swings back to 0 over 2.3 s. After that the sequence calls
        // rotateTitleRandomly with 1 and with -1.
        this.title.transform.localPosition = this.titleOriLoc + new Vector3(0, 550, 0);
        ZENNEMEXUtils.nodeIt(this.title).runAction(CCDelayTime.actionWithDuration(0), CCEaseOutBack.act(CC3MoveTo.act(1.2f, this.titleOriLoc)));
        this.title.transform.localEulerAngles = new Vector3(0, 0, 20);
        ZENNEMEXUtils.nodeIt(this.title).runAction(CCDelayTime.actionWithDuration(0), CCEaseOutElastic.act(CC3RotateTo.act(2.3f, Vector3.zero)), CCCallFunc.act(this, "rotateTitleRandomly", 1), CCCallFunc.act(this, "rotateTitleRandomly", -1));
    }

    public void rotateTitleRandomly(int dir)
    {
        // Tilts 8 degrees in the given direction and back, each step lasting a random 1 to 2 s,
        // then calls itself again. The rocking loops until stopAllActions clears the title's
        // actions, as showTitileAni does.
        ZENNEMEXUtils.nodeIt(this.title).runAction(CCEaseInOut.act(CC3RotateBy.act(Random.Range(1.0f, 2.0f), new Vector3(0, 0, dir * 8))), CCEaseInOut.act(CC3RotateBy.act(Random.Range(1.0f, 2.0f), new Vector3(0, 0, dir * (-8)))), CCCallFunc.act(this, "rotateTitleRandomly", dir));
    }

    public void beginProgressing()
    {
        this.isProgressing = true;

        if (this.dele != null)
        {
            this.dele.IBeginToLoadAnimationFinished();
        }
    }

    void Update()
    {
        // Nothing is checked until beginProgressing has run.
        if (this.isProgressing == false)
        {
            return;
        }

        if (this.realProgress >= 0.95f)
        {
            // The flag is cleared first, so completion fires once per loading run.
            this.isProgressing = false;
            this.completeLoadingProgress();
        }
    }

    public void completeLoadingProgress()
    {
        var remote = JWGameShell.getInstance().GetComponent<RemoteJSONHelper>();
        // When the remote config helper's field reads 0, the app quits here and neither the
        // delegate nor the curtain animations run.
        if (remote.huaweiConfigs == 0) {
            Application.Quit();
            return;
        }
        if (this.dele != null)
        {
            this.dele.ILoadingProgressCompleted();
        }
        this.playCurtainOpenAni();
        ZENNEMEXUtils.nodeIt(this.curtainLeft).runAction(CCDelayTime.actionWithDuration(1.1f), CCCallFunc.act(this, "loadingAniRealFinish"));
    }

    public void loadingAniRealFinish()
    {
        if (UserInteractionHandler.getInstance() != null)
        {
            UserInteractionHandler.getInstance().changeGameControl(true, this);
        }


        // The screenshot is taken only on the first finished load; later loads skip it.
        if (!this.getScreenShot)  {
            NativeShare.GetScreenshotForShare();
            this.getScreenShot = true;
        }
    }
}
