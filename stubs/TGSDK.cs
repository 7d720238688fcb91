// Stands in for the ads SDK in namespace Together that IntegratedAdsNetWork drives. Once initialised, an ad
// is ready for any named placement; showing a rewarded placement reports the reward and then the close, an interstitial only
// the close. Nothing is drawn and no network is used.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Together
{
    public static class TGSDK
    {
        public static Action<string> SDKInitFinishedCallback;
        public static Action<string> PreloadAdSuccessCallback;
        public static Action<string> PreloadAdFailedCallback;
        public static Action<string> CPAdLoadedCallback;
        public static Action<string> VideoAdLoadedCallback;
        public static Action<string> AdCloseCallback;
        public static Action<string> AdRewardSuccessCallback;
        public static Action<string> AdRewardFailedCallback;

        public static bool debugModel;
        public static string appId;
        // The placements set up as rewarded: the game's reward scene ids. Any other is an interstitial.
        public static HashSet<string> rewardedScenes = new HashSet<string> {
            "YOUR_TGSDK_REWARD_AD_ID_IOS", "YOUR_TGSDK_REWARD_AD_ID_GOOGLE", "YOUR_TGSDK_REWARD_AD_ID_CHINA"
        };
        // Every scene id shown, in order.
        public static List<string> shownScenes = new List<string>();

        public static void SetDebugModel(bool debug)
        {
            debugModel = debug;
        }

        public static void Initialize(string id)
        {
            appId = id;
            Debug.Log("Ads SDK initialised with " + id);
            if (SDKInitFinishedCallback != null)
            {
                SDKInitFinishedCallback(id);
            }
        }

        // The preload finishes on the next frame, as a download would, so the callbacks set just
        // after this call hear of it.
        public static void PreloadAd()
        {
            new GameObject("TGSDKPreload").AddComponent<TGSDKPreload>();
        }

        // An ad can show once the SDK is initialised and a placement is named.
        public static bool CouldShowAd(string scene)
        {
            return appId != null && !string.IsNullOrEmpty(scene);
        }

        public static void ShowAd(string scene)
        {
            shownScenes.Add(scene);
            bool rewarded = scene != null && rewardedScenes.Contains(scene);
            Debug.Log("Ads SDK shows " + (rewarded ? "rewarded" : "interstitial") + " ad " + scene);
            if (rewarded && AdRewardSuccessCallback != null)
            {
                AdRewardSuccessCallback(scene);
            }
            if (AdCloseCallback != null)
            {
                AdCloseCallback(scene);
            }
        }
    }

    public class TGSDKPreload : MonoBehaviour
    {
        void Update()
        {
            Destroy(this.gameObject);
            if (TGSDK.PreloadAdSuccessCallback != null)
            {
                TGSDK.PreloadAdSuccessCallback(TGSDK.appId);
            }
        }
    }
}
