/*
 * Drives the settings panel: showUI hides whichever panel opened it, sets which buttons show for
 * that caller and slides the panel in, while closeUI slides and fades it out and hideAtLast
 * restores the caller. The sensitivity slider is loaded by iniSen and written back by changeSen,
 * and Update keeps the three record buttons hidden while the panel is active.
 */
using UnityEngine;

using UnityEngine.UI;

public class UISettings : CC3Node {
    public static UISettings INSTANCE;
    public GameObject noAdsBtn;
    public GameObject restorePurchaseBtn;
    public GameObject teamBtn;
    public GameObject startRecordBtn;
    public GameObject stopRecordBtn;
    public GameObject previewRecondBtn;
    public GameObject slider;
    public GameObject saveBatteryBtn;
    void Awake()
    {
        INSTANCE = this;
    }

    /// <summary>
    /// The panel that opened settings; hidden in showUI and reactivated in hideAtLast, so closeUI
    /// must follow a showUI.
    /// </summary>
    GameObject from;

    void Start () 
    {
        gameObject.SetActive(false);
        UIGuide.INSTANCE.hideAll();
    }

    /// <summary>
    /// Starts the slider at 2 and uses the saved value only when it is above 1, so an unset or zero
    /// value falls back to 2; changeSen then applies and saves it.
    /// </summary>
    public void iniSen()
    {
        slider.GetComponent<Slider>().value = 2;
        double savedSensitivity = ZENNEMEXGameModel.getInstance().getDoubleData("FEIUO*(Y(*&Y&*fn9j8awe");
        if(savedSensitivity> 1)
        {
            slider.GetComponent<Slider>().value = (float)savedSensitivity;
        }
        changeSen();
    }

    public void changeSen()
    {
        // The handler receives the slider value minus 1, so the default of 2 gives a sensitivity
        // of 1.
        UserInteractionHandler.getInstance().sensitivityConfig = slider.GetComponent<Slider>().value - 1;
        ZENNEMEXGameModel.getInstance().changeData_doubleValue("FEIUO*(Y(*&Y&*fn9j8awe", slider.GetComponent<Slider>().value);
    }

    public void showUI(GameObject from_L)
    { 
        // When opened during a game, any shown message is removed first.
        if(UIScene.INSTANCE.isGameBegin)
        {
            UIMessage.INSTANCE.forceHideMessage();
        }

        refreshShowStyle(from_L);
        UISelectChapter.INSTANCE.gameObject.SetActive(false);
        from = from_L;
        from.SetActive(false);
        stopAllActions();
        gameObject.SetActive(true);
        ZENNEMEXUtils.fadeInThings_dur(this, 0.3f);
        UIScene.INSTANCE.showBlur();
        SoundManager_JW.getInstance().playConcurrent("UIboardpopup");
        // Starts 150 units below and eases up to y = 0 over 0.3 s; closeUI moves it back down.
        transform.localPosition = new Vector3(0, -150, transform.localPosition.z);
        runAction(true,CCEaseOut.act(CC3MoveTo.act(0.3f, new Vector3(0, 0, transform.localPosition.z))));
        SoundManager_JW.getInstance().applyMusicAudioMixer("ui", 1);
    }

    void Update()
    {
        checkRecState();
    }

    /// <summary>
    /// Opened from the playing screen, the team, no-ads and restore buttons are hidden and the
    /// battery button moves to (0, 727); from elsewhere they show, and the battery button's place
    /// depends on platform and on a stored int above 0.
    /// </summary>
    void refreshShowStyle(GameObject from_L)
    {
        if(from_L == UIPlaying.INSTANCE.gameObject)
        {
            teamBtn.SetActive(false);
            noAdsBtn.SetActive(false);
            restorePurchaseBtn.SetActive(false);
            saveBatteryBtn.transform.localPosition = new Vector3(0, 727);
        }
        else
        {
            teamBtn.SetActive(true);
            noAdsBtn.SetActive(true);
            restorePurchaseBtn.SetActive(true);
            if(JWGameShell.INSTANCE.platForm == EPlatform.MainlandChina)
            {
                saveBatteryBtn.transform.localPosition = new Vector3(0, 727);
                saveBatteryBtn.SetActive(true);
            }
            else
            {
                int now = ZENNEMEXGameModel.getInstance().getIntData("fajw9084jioadjflg");
                if(now >0 )
                {
                    saveBatteryBtn.transform.localPosition = new Vector3(188, -13);
                }
                else
                {
                    saveBatteryBtn.transform.localPosition = new Vector3(0, 727);
                }
            }
        }
    }

    /// <summary>
    /// hideAtLast runs after a 0.3 s delay matching the fade, while the slide down runs as a
    /// separate action.
    /// </summary>
    public void closeUI()
    {
        stopAllActions();
        ZENNEMEXUtils.fadeOutThings_dur(this, 0.3f);
        var delay = CCDelayTime.act(0.3f);
        delay.isUnityTime = true;
        runAction(true,delay,
                            CCCallFunc.act(this, "hideAtLast"));
        UIScene.INSTANCE.hideBlur();
        SoundManager_JW.getInstance().disableMusicMixer(1f);
        runAction(CCEaseOut.act(CC3MoveTo.act(0.3f, new Vector3(0, -150, transform.localPosition.z))));
    }

    bool checkReplayApi()
    {
        return false;
    }

    public void startRecPressed()
    {
        
    }

    public void stopRecPressed()
    {

    }

    public void reviewRecPressed()
    {

    }
       
    void checkRecState()
    {
        startRecordBtn.SetActive(false);
        previewRecondBtn.SetActive(false);
        stopRecordBtn.SetActive(false);
    }

    /// <summary>
    /// Returning to the playing screen sets both game time scales back to 1; the position is reset
    /// because closeUI left the panel 150 units down.
    /// </summary>
    public void hideAtLast()
    {
        gameObject.SetActive(false);
        from.SetActive(true);
        if(from == UIPlaying.INSTANCE.gameObject)
        {
            UIScene.INSTANCE.gamePlayTimeScale = 1;
            UIScene.INSTANCE.desGameTimeScale = 1;
        }
        transform.localPosition = new Vector3(0, 0, transform.localPosition.z);
    }

    public void shareWeibo()
    {
        Application.OpenURL("https://weibo.com/u/0000000000");
    }

    public void sharefacebook()
    {
        Application.OpenURL("https://www.facebook.com/ExampleStudio/");
    }

    public void sharetwitter()
    {
        Application.OpenURL("https://twitter.com/ExampleStudio");
    }
}
