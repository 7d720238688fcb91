/*
 * Boots the game and keeps a static handle to itself for the whole session. Awake fixes the frame
 * rate, seeds the random generator, starts the local config tables and connects game services.
 * Start builds the sprite lookup, locks the screen to portrait and calls beginLoading, which
 * preloads sound, fonts and remote configs before loading the UI scene. Each frame Update smooths
 * a frame-rate estimate, turns the Escape key into a quit prompt and copies debug toggles into the
 * test flags. Quitting runs from the prompt's yesPressed through beginQuitGame to an interstitial
 * ad, and adsFinished ends it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using SA.Common.Pattern;
using SA;
using UnityEngine.SocialPlatforms;
using UnityEngine.SceneManagement;


//! 游戏的启动shell类。在这个类中对游戏运行进行总体控制。
public class JWGameShell : MonoBehaviour, IProtocolOfAdsManger, IUImessage
{
    public EPlatform platForm;
                                /*!< 发布时的平台*/
    public string testSceneName;/*!< 用于测试的场景名称*/
    /// <summary>
    /// -1 is the default; it is a value a test run is expected to override.
    /// </summary>
    public int testItemID = -1; /*!< 用于测试的道具编号*/
    public int testCharpter;    /*!< 用于测试的章节编号*/
    public bool isTestSpecial;  /*!< 是否使用了特殊的技能或模式*/
    public bool isTesterGod;    /*!< 是否是无敌状态*/
    public bool isTestOtherScene; /*!< 是是否使用其他场景进行测试*/
    public bool isTestStopCharacter;    /*!<  是否进入了角色停滞模式*/
    /// <summary>
    /// Filled once in Start from spriteSheets, keyed by each sprite's name.
    /// </summary>
    [HideInInspector]public Dictionary<string, Sprite> spriteSheetsDic = new Dictionary<string, Sprite>();
                                /*!< 存储了游戏中的精灵表的字典*/
    [HideInInspector]public Dictionary<Languge, Font> normalFontDic = new Dictionary<Languge, Font>();
    [HideInInspector]public Dictionary<Languge, Font> titleFontDic = new Dictionary<Languge, Font>();
    [HideInInspector]public bool isEnterGameFinished; /*!<  游戏是否已经完成了载入，并进入第一个界面*/
    public Sprite[] spriteSheets;
    [HideInInspector]public bool willIniAtAwake = true; /*!<  是否在awake中进行初始化*/
    public bool willShowCollier;
    public bool willForceShowBeginAnimation;
    public GameObject shellCamera;
    /// <summary>
    /// Defaults to 8 unless other code writes it.
    /// </summary>
    [HideInInspector]public int maxEnergyNow = 8;
    public static JWGameShell INSTANCE;
    [HideInInspector]public RemoteJSONHelper remoteJSonConfigs;
    public bool isCleanProjectWithHealthNotice = true;
    /// <summary>
    /// -100 is a sentinel meaning "not yet detected"; getLangugeName treats any value below -1 as
    /// unset and replaces it with a real enum value.
    /// </summary>
    static int curentLan  = -100;
    public bool isEnbaleDebugInfo;
    public GameObject debugInfoContainer;
    public GameObject fpsText;
    public GameObject speedText;
    private CC3Node showingDialogWindow;
    private string closeDialogWindowDele;
    double timeNow;
    /// <summary>
    /// Smoothed frames per second, kept between 10 and 65 by Update.
    /// </summary>
    public float averageFrameRate;
    public InputField inpf;
    public GameObject isGodGo;
    public GameObject isTestFlyGo;
    public GameObject isTestStopCharacterGo;
    private float oriTimeScale = 1f;

    /// <summary>
    /// Returns whatever Awake stored, so it is null before this component's Awake has run.
    /// </summary>
    public static JWGameShell getInstance()
    {
        return JWGameShell.INSTANCE;
    }

    void Awake()
    {
        // Set before anything else here so later CC tint actions use this material property name.
        CCActions.fallbackColorPropertyName = "_ColorMultiply";
        Application.logMessageReceived += HandleLog;
        // The value from timeIntervalSince1970() is scaled by 1e10 and reduced modulo int.MaxValue
        // so the cast to int cannot overflow; each launch gets a different seed as that value
        // changes.
        UnityEngine.Random.InitState((int)(this.timeIntervalSince1970() * 1e+10 % int.MaxValue));

        Application.targetFrameRate = 60;
        // With a target of 60 the fixed gameplay step is 1/60, about 0.0167 seconds; the two lines
        // must stay in this order.
        UIScene.gamePlayDeltaTime = 1.0f/Application.targetFrameRate;

        // Published before the config and service calls below, in case they reach back through
        // getInstance.
        JWGameShell.INSTANCE = this;
        this.remoteJSonConfigs = this.GetComponent<RemoteJSONHelper>();

        Config config = Config.getInstance();
        // Starts loading the local tables with no completion callback.
        config.beginIniLocalTable(null);

        this.debugInfoContainer.SetActive(this.isEnbaleDebugInfo);


        #region GP Service Init
        UM_GameServiceManager.OnPlayerConnected += OnPlayerConnected;
        UM_GameServiceManager.OnPlayerDisconnected += OnPlayerDisconnected;
        UM_GameServiceManager.ActionScoreSubmitted += HandleActionScoreSubmitted;

        // If the service already reports a connection, the handler is invoked by hand, because the
        // connected event has already fired and won't fire again; otherwise Connect starts a new
        // attempt.
        if(Singleton<UM_GameServiceManager>.Instance.ConnectionSate == UM_ConnectionState.CONNECTED) {
            OnPlayerConnected();
        } else {
            Singleton<UM_GameServiceManager>.Instance.Connect();
        }

        #endregion
    }

    void Start()
    {
        // Null slots in the inspector array are skipped; Dictionary.Add throws if two sprites
        // share a name.
        foreach (var sprite in this.spriteSheets)
        {
            if (sprite != null)
            {
                this.spriteSheetsDic.Add(sprite.name, sprite);
            }
        }
        // Only upright portrait is allowed, and AutoRotation makes Unity honour these flags.
        Screen.autorotateToPortrait = true;
        Screen.autorotateToLandscapeLeft = false;
        Screen.autorotateToLandscapeRight = false;
        Screen.autorotateToPortraitUpsideDown = false;
        Screen.orientation = ScreenOrientation.AutoRotation;
        this.beginLoading();
    }

    void beginLoading()
    {
        // Sound, fonts and remote config requests start before the UI scene loads, so they are
        // already underway when its scripts run.
        this.iniBasicComponents();
        StartCoroutine(this.loadUILevel());
    }

    /// <summary>
    /// Spanish and French reuse the English fonts; Traditional Chinese, Japanese and Korean reuse
    /// the Chinese ones. A missing resource stores null through the "as Font" cast. Calling this
    /// twice throws, since Add rejects existing keys.
    /// </summary>
    void iniFonts()
    {
        Font normalEn = Resources.Load("Font/Normal_En") as Font;
        normalFontDic.Add(Languge.English, normalEn);
        normalFontDic.Add(Languge.Spanish, normalEn);
        normalFontDic.Add(Languge.French, normalEn);

        Font titleEn = Resources.Load("Font/Title_En") as Font;
        titleFontDic.Add(Languge.English, titleEn);
        titleFontDic.Add(Languge.Spanish, titleEn);
        titleFontDic.Add(Languge.French, titleEn);

        Font normalCh = Resources.Load("Font/Normal_Ch") as Font;
        normalFontDic.Add(Languge.Chinese, normalCh);
        normalFontDic.Add(Languge.TraditionalChinese, normalCh);
        normalFontDic.Add(Languge.Japanese, normalCh);
        normalFontDic.Add(Languge.Korean, normalCh);

        Font titleCh = Resources.Load("Font/Title_Ch") as Font;
        titleFontDic.Add(Languge.Chinese, titleCh);
        titleFontDic.Add(Languge.TraditionalChinese, titleCh);
        titleFontDic.Add(Languge.Japanese, titleCh);
        titleFontDic.Add(Languge.Korean, titleCh);

    }

    void iniBasicComponents()
    {
        SoundManager_JW.getInstance().inifinishDele = null;
        SoundManager_JW.getInstance().preloadResources();
        this.iniFonts();

        //remote json configs
        this.remoteJSonConfigs.getAllConf();
    }

    /// <summary>
    /// Additive mode keeps the shell scene loaded next to UIScene; the coroutine ends when the load
    /// completes.
    /// </summary>
    IEnumerator loadUILevel()
    {
        AsyncOperation async = SceneManager.LoadSceneAsync("UIScene", LoadSceneMode.Additive);
        yield return async;
    }


    /// <summary>
    /// The system language is detected once and cached in a static, so later calls skip the checks.
    /// Unlisted languages fall back to English. Even with a cached value, the result is Chinese
    /// whenever the shell instance exists and isCleanProjectWithHealthNotice is set.
    /// </summary>
    public static Languge getLangugeName()
    {
        if (JWGameShell.curentLan < -1)
        {
            // Both the generic Chinese and the Simplified value map to Chinese.
            if (Application.systemLanguage == SystemLanguage.Chinese || Application.systemLanguage == SystemLanguage.ChineseSimplified)
            {
                JWGameShell.curentLan = (int)Languge.Chinese;
            }
            else if (Application.systemLanguage == SystemLanguage.ChineseTraditional)
            {
                JWGameShell.curentLan = (int)Languge.TraditionalChinese;
            }
            else if (Application.systemLanguage == SystemLanguage.Japanese)
            {
                JWGameShell.curentLan = (int)Languge.Japanese;
            }
            else if (Application.systemLanguage == SystemLanguage.Spanish)
            {
                JWGameShell.curentLan = (int)Languge.Spanish;
            }
            else if (Application.systemLanguage == SystemLanguage.French)
            {
                JWGameShell.curentLan = (int)Languge.French;
            }
            else if (Application.systemLanguage == SystemLanguage.Korean)
            {
                JWGameShell.curentLan = (int)Languge.Korean;
            }
            else
            {
                JWGameShell.curentLan = (int)Languge.English;
            }
        }

        if (JWGameShell.INSTANCE != null && JWGameShell.INSTANCE.isCleanProjectWithHealthNotice)
        {
            return Languge.Chinese;
        }
        return (Languge)JWGameShell.curentLan;
    }

    
    #region Game Services Callbacks
    private void HandleActionScoreSubmitted(UM_LeaderboardResult res) {
        if(res.IsSucceeded)
            Debug.Log("Score submitted, new player high score: ");
        else
            Debug.Log("Score submission failed: " + res.Error.Code + " / " + res.Error.Description);
    }

    void OnPlayerConnected() {
        Debug.Log("OnPlayerConnected");
    }


    void OnPlayerDisconnected() {
        Debug.Log("OnPlayerDisconnected");
    }
    #endregion

    /// <summary>
    /// Stores a node and a method name as a pair; clearDialogWindowDele resets both to null.
    /// </summary>
    public void registerDialogWindowForButtonClosing(CC3Node dele, string func)
    {

        this.showingDialogWindow = dele;
        this.closeDialogWindowDele = func;
    }

    public void clearDialogWindowDele()
    {
        this.showingDialogWindow = null;
        this.closeDialogWindowDele = null;
    }

    /// <summary>
    /// Ignored until the first screen has loaded. On pause, sound is turned off and time is frozen;
    /// on resume, sound is restored and the time scale goes back to exactly 1.
    /// </summary>
    void OnApplicationPause(bool pauseStatus)
    {
        if (!this.isEnterGameFinished)
        {
            return;
        }
        if (pauseStatus)
        {
            SoundManager_JW.getInstance().disableSoundComp();
        }
        else
        {
            SoundManager_JW.getInstance().tryToRestoreSound();
        }

        if (pauseStatus)
        {
            Time.timeScale = 0;
        }
        else
        {
            Time.timeScale = 1;
        }
    }

    void HandleLog(string logString, string stackTrace, LogType type)
    {
        if (type == LogType.Exception)
        {

        }
    }

    /// <summary>
    /// Exponential moving average with weight 0.05 per frame. Example: average 60, one frame of
    /// 0.05 s (20 fps) gives 60*0.95 + 0.05*20 = 58. From the starting 0, a 60 fps frame gives 3,
    /// which the clamp lifts to 10.
    /// </summary>
    void Update()
    {
        // A zero deltaTime, for example while paused, would divide by zero, so that frame is not
        // counted.
        if (Time.deltaTime > 0)
        {
            this.averageFrameRate = this.averageFrameRate * 0.95f + 0.05f * (1.0f/Time.deltaTime);
        }

        this.averageFrameRate = Mathf.Clamp(this.averageFrameRate, 10, 65);

        // Escape, which is the Android back key, toggles the message: if one is showing it is
        // closed and input is enabled again; otherwise a quit prompt opens with this shell as its
        // chooser, so yesPressed or noPressed receive the answer.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.WindowsEditor)
            {
                if (UIMessage.INSTANCE.isMessegeShowing())
                {
                    UIMessage.INSTANCE.hideAllMessage();
                    UserInteractionHandler.getInstance().isUserInterfaceEnabled = true;
                }
                else
                {
                    UIMessage.INSTANCE.chooseBoxDelegate = this;
                    UIMessage.INSTANCE.showMessageWithLanguge(Config.getLanFoStr("quitgame"), 0.1f, EUIMessageWindowType.quitGame, new Vector2(1,1));

                }

            }
        }

        // Each frame the debug toggles overwrite the test flags, so with debug info on, values set
        // in the inspector are replaced. The stop-character toggle is optional.
        if (this.isEnbaleDebugInfo)
        {
            if (UIScene.INSTANCE != null)
            {
                this.speedText.GetComponent<Text>().text = "Speed:" + UIScene.INSTANCE.speed;
            }
            this.isTesterGod = this.isGodGo.GetComponent<Toggle>().isOn;
            this.isTestSpecial = this.isTestFlyGo.GetComponent<Toggle>().isOn;
            if (this.isTestStopCharacterGo != null)
            {
                this.isTestStopCharacter = this.isTestStopCharacterGo.GetComponent<Toggle>().isOn;
            }

        }
    }

    public bool isCaculatingFrameRate = false;

    /// <summary>
    /// Copies the input field's text into testSceneName on every edit.
    /// </summary>
    public void inputChanged()
    {
        this.testSceneName = this.inpf.text;
    }




    public void yesPressed()
    {
        this.beginQuitGame();
    }
    
    /// <summary>
    /// Declining the quit prompt needs no action.
    /// </summary>
    public void noPressed()
    {

    }

    /// <summary>
    /// Game input is turned off first. If no interstitial can be shown the app quits at once;
    /// otherwise quitting waits for adsFinished.
    /// </summary>
    public void beginQuitGame()
    {
        Debug.Log("beginQuitGame!");

        UserInteractionHandler.getInstance().changeGameControl(false, this);
        if (IntegratedAdsNetWork.getInstance().showInterstitial(this, true) == false)
        {
            Application.Quit();
        }
        else
        {
            Debug.Log("beginQuitGame After show Ads!");

        }
    }

    /// <summary>
    /// Gives input back, then quits only when the finished ad is an interstitial, which is the kind
    /// beginQuitGame requests.
    /// </summary>
    public void adsFinished(bool isOk, AdsType type)
    {
        UserInteractionHandler.getInstance().changeGameControl(true, this);
        if (type == AdsType.Interstitial)
        {
            Application.Quit();
        }
    }
}
