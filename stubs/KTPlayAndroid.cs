// Stands in for the Android side of the community SDK that KTPlayCommon, KTAnalyticsAndroid and
// KTLeaderboardAndroid forward to. There is no Android here: it keeps what it is given and logs.
using System.Collections.Generic;
using UnityEngine;

public static class KTPlayAndroid
{
    // The Java adapter; the engine stand-in only logs calls made on it.
    public static AndroidJavaClass joKTPlayAdapter = new AndroidJavaClass("KTPlayAdapter");

    public static string appKey;
    public static bool isStarted;
    public static bool isPaused;
    public static bool isShowing;
    public static bool notificationEnabled = true;
    public static string preferredLanguage;
    public static string alternateLanguage;
    // Callbacks by the name of their setter, without "Set" and "Callback".
    public static Dictionary<string, KTPlayCommon.Callback> callbacks = new Dictionary<string, KTPlayCommon.Callback>();
    public static List<string> requestedNotifications = new List<string>();

    static void log(string what)
    {
        Debug.Log("Community SDK: " + what);
    }

    public static void Init()
    {
        log("Init");
    }

    /// <summary>
    /// Only the key is kept and the secret is dropped, and nothing reaches the Java adapter, unlike
    /// the real Android SDK, which starts its Java side here.
    /// </summary>
    public static void startWithAppKey(string key, string secret)
    {
        appKey = key;
        isStarted = true;
        log("started with " + key);
    }

    public static void HanldeApplicationPause(bool pauseStatus)
    {
        isPaused = pauseStatus;
    }

    /// <summary>
    /// Each setter in this stub keeps just the callback under its short name and ignores obj, and
    /// the stub itself never calls any stored callback, whereas the real SDK calls them back when
    /// its Java side reports the event.
    /// </summary>
    public static void SetViewDidAppearCallback(MonoBehaviour obj, KTPlayCommon.Callback callbackMethod)
    {
        callbacks["ViewDidAppear"] = callbackMethod;
    }

    public static void SetViewDidDisappearCallback(MonoBehaviour obj, KTPlayCommon.Callback callbackMethod)
    {
        callbacks["ViewDidDisappear"] = callbackMethod;
    }

    public static void SetOnSoundStartCallback(MonoBehaviour obj, KTPlayCommon.Callback callbackMethod)
    {
        callbacks["OnSoundStart"] = callbackMethod;
    }

    public static void SetOnSoundStopCallback(MonoBehaviour obj, KTPlayCommon.Callback callbackMethod)
    {
        callbacks["OnSoundStop"] = callbackMethod;
    }

    public static void SetDidDispatchRewardsCallback(MonoBehaviour obj, KTPlayCommon.Callback callbackMethod)
    {
        callbacks["DidDispatchRewards"] = callbackMethod;
    }

    public static void SetActivityStatusChangedCallback(MonoBehaviour obj, KTPlayCommon.Callback callbackMethod)
    {
        callbacks["ActivityStatusChanged"] = callbackMethod;
    }

    public static void SetAvailabilityChangedCallback(MonoBehaviour obj, KTPlayCommon.Callback callbackMethod)
    {
        callbacks["AvailabilityChanged"] = callbackMethod;
    }

    public static void SetDeepLinkCallback(MonoBehaviour obj, KTPlayCommon.Callback callbackMethod)
    {
        callbacks["DeepLink"] = callbackMethod;
    }

    public static void Show()
    {
        isShowing = true;
        log("community view shown");
    }

    public static void Dismiss()
    {
        isShowing = false;
        log("community view dismissed");
    }

    public static bool IsEnabled()
    {
        return isStarted;
    }

    public static bool IsShowing()
    {
        return isShowing;
    }

    public static void requestInterstitialNotification(string identifier)
    {
        requestedNotifications.Add(identifier);
    }

    public static bool hasInterstitialNotification(string identifier)
    {
        return requestedNotifications.Contains(identifier);
    }

    public static void showInterstitialNotification(MonoBehaviour obj, KTPlayCommon.Callback callbackMethod, string identifier)
    {
        requestedNotifications.Remove(identifier);
        log("interstitial notification " + identifier + " shown");
    }

    public static void ShareImageToKT(string imagePath, string title, string description)
    {
        log("image shared: " + imagePath + " " + title);
    }

    public static void ShareVideoToKT(string videoPath, string title, string description)
    {
        log("video shared: " + videoPath + " " + title);
    }

    public static void SetNotificationEnabled(bool enabled)
    {
        notificationEnabled = enabled;
    }

    public static bool SetLanguage(string preferred, string alternate)
    {
        preferredLanguage = preferred;
        alternateLanguage = alternate;
        return true;
    }

    public static void OpenDeepLink(string deepLinkId)
    {
        log("deep link " + deepLinkId + " opened");
    }
}
