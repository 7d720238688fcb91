/*
 * Picks the TGSDK app and placement IDs for the current platform, initializes the SDK, and shows
 * rewarded and interstitial video ads, then hands each result back to the caller that asked for
 * it. A show call stores the caller's IProtocolOfAdsManger and the AdsType being shown, mutes
 * sound and starts the ad. The SDK's close and reward callbacks all go through adsHandleResult,
 * which restores sound, notifies and clears the stored caller, and logs the outcome to
 * Analytics_JW. Awake must run before Start, because iniAds uses the app ID that Awake picks.
 */
using System;
using UnityEngine;
public class IntegratedAdsNetWork : CC3Node
{
    private IProtocolOfAdsManger rewardAdsDele;
    public static IntegratedAdsNetWork INSTANCE;

    const string AppID_IOS = "YOUR_TGSDK_APP_ID_IOS";
    const string Reward_IOS = "YOUR_TGSDK_REWARD_AD_ID_IOS";
    const string Inter_IOS = "YOUR_TGSDK_INTERSTITIAL_AD_ID_IOS";

    const string AppID_Google = "YOUR_TGSDK_APP_ID_GOOGLE";
    const string Reward_Google = "YOUR_TGSDK_REWARD_AD_ID_GOOGLE";
    const string Inter_Google = "YOUR_TGSDK_INTERSTITIAL_AD_ID_GOOGLE";

    const string AppID_China = "YOUR_TGSDK_APP_ID_CHINA";
    const string Reward_China = "YOUR_TGSDK_REWARD_AD_ID_CHINA";
    const string Inter_China = "YOUR_TGSDK_INTERSTITIAL_AD_ID_CHINA";

    string TGSDKAppID;
    string rewardAdsID;
    string interAdsID;

    /// <summary>
    /// 广告是否是开启的，如果已经买断了去广告，这里将会是关闭状态
    /// </summary>
    public Boolean isAdsEnabled = true;

    private IProtocolOfAdsManger interstitialDele;
    /// <summary>
    /// Time of the most recent ad start, taken from timeIntervalSince1970. Both kinds of ad set it,
    /// so the interstitial gap counts from any ad.
    /// </summary>
    private double lastAdsPlayTime;
    /// <summary>
    /// Kind of ad last requested. It starts as Energy, so a failed request made before any ad has
    /// been shown is reported under that name.
    /// </summary>
    private AdsType showedAdsType = AdsType.Energy;

    void Awake()
    {
        // Exactly one set of IDs is chosen here, and it must be in place before Start calls
        // iniAds.
        if (JWGameShell.INSTANCE.platForm == EPlatform.IOS)
        {
            TGSDKAppID = AppID_IOS;
            rewardAdsID = Reward_IOS;
            interAdsID = Inter_IOS;
        }
        else if (JWGameShell.INSTANCE.platForm == EPlatform.Google)
        {
            TGSDKAppID = AppID_Google;
            rewardAdsID = Reward_Google;
            interAdsID = Inter_Google;
        }
        else if (JWGameShell.INSTANCE.platForm == EPlatform.MainlandChina)
        {
            TGSDKAppID = AppID_China;
            rewardAdsID = Reward_China;
            interAdsID = Inter_China;
        }
        // The singleton is set only after the IDs, so getInstance returns null until this Awake
        // has run.
        INSTANCE = this;

        // An integer stored in ZENNEMEXGameModel under this key turns interstitials off when it is
        // above zero; zero or less leaves them on. Reward ads do not check isAdsEnabled.
        int adsBaned = ZENNEMEXGameModel.getInstance().getIntData("fajw9084jioadjflg");
        if (adsBaned > 0)
        {
            isAdsEnabled = false;
        }
        else
        {
            isAdsEnabled = true;
        }

        lastAdsPlayTime = 0;
    }


    void Start()
    {
        iniAds();
    }

    public void iniAds()
    {
        Debug.Log("IntegratedAdsNetWork initializing...");

        Together.TGSDK.SetDebugModel(false);
        Together.TGSDK.SDKInitFinishedCallback = (msg) =>
        {
            Debug.Log("TGSDK SDKInitFinishedCallback finished : " + msg);
        };
        Together.TGSDK.Initialize(TGSDKAppID);
        Together.TGSDK.PreloadAd();

        Together.TGSDK.PreloadAdSuccessCallback = (ret) =>
        {
            Debug.Log("TGSDK.PreloadAdOK:" + ret);
        };

        Together.TGSDK.PreloadAdFailedCallback = (error) =>
        {
            Debug.Log("TGSDK.PreloadAdFailed:" + error);
        };

        Together.TGSDK.CPAdLoadedCallback = (ret) =>
        {
            Debug.Log("TGSDK CP 类型广告资源加载完成:" + ret);
        };

        Together.TGSDK.VideoAdLoadedCallback = (ret) =>
        {
            Debug.Log("TGSDK Video 类型广告资源加载完成:" + ret);
        };


        // Every ad ends here or in one of the two reward callbacks below. All three go to
        // adsHandleResult, with true only on reward success.
        Together.TGSDK.AdCloseCallback = (ret) =>
        {
            Debug.Log("!!!!!!!!!!!AdCloseCallback:" + ret);
            adsHandleResult(false);
        };

        Together.TGSDK.AdRewardSuccessCallback = (ret) =>
        {
            Debug.Log("!!!!!!!!!!!AdRewardSuccessCallback:" + ret);
            adsHandleResult(true);
        };

        Together.TGSDK.AdRewardFailedCallback = (ret) =>
        {
            Debug.Log("!!!!!!!!!!!AdRewardFailedCallback:" + ret);
            adsHandleResult(false);
        };
    }

    public static IntegratedAdsNetWork getInstance()
    {
        return INSTANCE;
    }

    /// <summary>
    /// Returns false while isCleanProjectWithHealthNotice is set; otherwise returns whatever TGSDK
    /// reports for the reward placement.
    /// </summary>
    public Boolean hasRewardAds()
    {
        if (JWGameShell.INSTANCE.isCleanProjectWithHealthNotice)
        {
            return false;
        }
        return Together.TGSDK.CouldShowAd(rewardAdsID);
    }

    public Boolean hasInterstitialAds()
    {
        if (JWGameShell.INSTANCE.isCleanProjectWithHealthNotice)
        {
            return false;
        }
        return Together.TGSDK.CouldShowAd(interAdsID);
    }

    /// <summary>
    /// Same as the overload below with chance fixed at 100.
    /// </summary>
    public Boolean showInterstitial(IProtocolOfAdsManger dele, Boolean willForceToShow)
    {
        return showInterstitial(dele, 100, willForceToShow);
    }
    public Boolean showInterstitial(IProtocolOfAdsManger dele, int chance, Boolean willForceToShow)
    {
        Debug.Log("try to showInterstitial isAdsEnabled:" + isAdsEnabled);
        if (!isAdsEnabled)
        {
            Debug.Log("Ads enabled:" + isAdsEnabled);
            return false;
        }

        double sysTime = this.timeIntervalSince1970();
        if (willForceToShow)
        {
        }
        else
        {

            // Unless the show is forced, an interstitial is refused while 240 or fewer
            // timeIntervalSince1970 units have passed since the last ad start. With the last ad at
            // 1000, a call at 1240 returns false and a call at 1241 goes on.
            if ((sysTime - lastAdsPlayTime) <= 240)
            {
                return false;
            }
        }

        if (!hasInterstitialAds())
        {
            Analytics_JW.INSTANTCE.showInterstitialAds(AdsType.Interstitial.ToString(), false);
            Debug.Log("no interstitial to show!");
            return false;
        }
        Debug.Log("has interstitial to show!");
        // The caller and the type must be stored before ShowAd, because adsHandleResult reads them
        // when the SDK reports the end of the ad.
        interstitialDele = dele;
        showedAdsType = AdsType.Interstitial;

        // Sound is muted here and restored only in adsHandleResult.
        SoundManager_JW.getInstance().disableSoundComp();
        Together.TGSDK.ShowAd(interAdsID);
        // The gap is counted from when the ad is requested, not from when it closes.
        lastAdsPlayTime = sysTime;

        return true;
    }

    public Boolean showRewardAdsWithDelegate(AdsType type, IProtocolOfAdsManger dele)
    {
        // When no reward ad is ready, the player sees a fetching message and a failure is logged.
        // When isCleanProjectWithHealthNotice is set, it returns false with no message and no
        // analytics.
        if (!hasRewardAds())
        {
            //提示
            if (JWGameShell.INSTANCE.isCleanProjectWithHealthNotice)
            {
                return false;
            }
            UIMessage.INSTANCE.showMessageWithLanguge(Config.getLanFoStr("Fetching Ads."));
            Analytics_JW.INSTANTCE.showRewardAds(type.ToString(), false);
            return false;
        }

        rewardAdsDele = dele;
        showedAdsType = type;

        SoundManager_JW.getInstance().disableSoundComp();
        Together.TGSDK.ShowAd(rewardAdsID);
        // A reward ad also restarts the interstitial gap.
        this.lastAdsPlayTime = this.timeIntervalSince1970();
        return true;
    }

    /// <summary>
    /// Called from every SDK ad-end callback. isOk is true only from the reward-success callback.
    /// </summary>
    private void adsHandleResult(Boolean isOk)
    {
        SoundManager_JW.getInstance().tryToRestoreSound();

        // Routes by the type stored at show time: Interstitial goes to interstitialDele, and every
        // other AdsType goes to rewardAdsDele.
        if (showedAdsType == AdsType.Interstitial)
        {
            if (interstitialDele != null)
            {
                interstitialDele.adsFinished(isOk, showedAdsType);
            }
            // Clearing the caller stops a later callback for the same ad from notifying it again.
            interstitialDele = null;
            Analytics_JW.INSTANTCE.showInterstitialAds(showedAdsType.ToString(), isOk);
        }
        else
        {
            if (rewardAdsDele != null)
            {
                rewardAdsDele.adsFinished(isOk, showedAdsType);
            }
            rewardAdsDele = null;

            // Removes the fetching message, along with any other UIMessage shown while waiting.
            UIMessage.INSTANCE.hideAllMessage();

            Analytics_JW.INSTANTCE.showRewardAds(showedAdsType.ToString(), isOk);
        }
    }
}
