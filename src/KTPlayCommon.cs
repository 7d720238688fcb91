/*
 * Platform-neutral facade for the KTPlay SDK: each method forwards its arguments unchanged to the
 * matching KTPlayAndroid method and returns its result where there is one. Callback setters take a
 * MonoBehaviour and a Callback that receives a string. Interstitial notifications are addressed by
 * one identifier string shared by the request, has and show calls.
 */
using UnityEngine;

public class KTPlayCommon : MonoBehaviour
{
	/// <summary>
	/// Separate from KTLeaderboardCommon.Callback; although both take a string, the two delegate
	/// types are not interchangeable.
	/// </summary>
	public delegate void Callback(string s);
	
	public static void InitKTPlay()
	{
		KTPlayAndroid.Init();
	}
	
	public static void startWithAppKey(string appKey, string appSecret)
	{
		KTPlayAndroid.startWithAppKey(appKey, appSecret);
		// The log runs after the forward returns, so it appears only when startWithAppKey did not
		// throw.
		Debug.Log ("[KTPLAY.CS] startWithAppKey ");
	}
	
	/// <summary>
	/// Forwards the app's pause flag to the wrapper; callers must use the name
	/// HanldeApplicationPause as spelled.
	/// </summary>
	public static void HanldeApplicationPause(bool pauseStatus)
	{
		KTPlayAndroid.HanldeApplicationPause(pauseStatus);
	}
	
	public static void SetViewDidAppearCallback(MonoBehaviour obj, Callback callbackMethod)
	{	
		KTPlayAndroid.SetViewDidAppearCallback(obj, callbackMethod);
	}
	
	public static void SetViewDidDisappearCallback(MonoBehaviour obj, Callback callbackMethod)
	{		
		KTPlayAndroid.SetViewDidDisappearCallback(obj, callbackMethod);
	}
	
	public static void SetOnSoundStartCallback(MonoBehaviour obj, Callback callbackMethod)
	{		
		KTPlayAndroid.SetOnSoundStartCallback(obj, callbackMethod);
	}
	
	public static void SetOnSoundStopCallback(MonoBehaviour obj, Callback callbackMethod)
	{		
		KTPlayAndroid.SetOnSoundStopCallback(obj, callbackMethod);
	}
	
	public static void SetDidDispatchRewardsCallback(MonoBehaviour obj, Callback callbackMethod)
	{		
		KTPlayAndroid.SetDidDispatchRewardsCallback(obj, callbackMethod);
	}
	
	public static void SetActivityStatusChangedCallback(MonoBehaviour obj, Callback callbackMethod)
	{		
		KTPlayAndroid.SetActivityStatusChangedCallback(obj, callbackMethod);
	}
	
	public static void SetAvailabilityChangedCallback(MonoBehaviour obj, Callback callbackMethod)
	{		
		KTPlayAndroid.SetAvailabilityChangedCallback(obj, callbackMethod);
	}
	
	public static void SetDeepLinkCallback(MonoBehaviour obj, Callback callbackMethod)
	{		
		KTPlayAndroid.SetDeepLinkCallback(obj, callbackMethod);
	}
	
	public static void Show()
	{
		KTPlayAndroid.Show();
	}
	
	/// <summary>
	/// The identifier comes last here and is passed as the third argument to
	/// showInterstitialNotification.
	/// </summary>
	public static void ShowInterstitialNotification(MonoBehaviour obj, Callback callbackMethod,string identifier)
	{
		KTPlayAndroid.showInterstitialNotification(obj, callbackMethod, identifier);
	}
	
	public static bool HasInterstitialNotification(string identifier)
	{
		return KTPlayAndroid.hasInterstitialNotification(identifier);
	}
	
	public static void RequestInterstitialNotification(string identifier)
	{
		KTPlayAndroid.requestInterstitialNotification(identifier);
	}
	
	public static void Dismiss()
	{
		KTPlayAndroid.Dismiss();
	}
	
	public static bool IsEnabled()
	{
		return KTPlayAndroid.IsEnabled();
	}
	
	public static bool IsShowing()
	{
		return KTPlayAndroid.IsShowing();
	}
	
	public static void ShareImageToKT(string imagePath, string title, string description)
	{
		KTPlayAndroid.ShareImageToKT(imagePath, title, description);
	}
	
	public static void ShareVideoToKT(string videoPath, string title, string description)
	{
		KTPlayAndroid.ShareVideoToKT(videoPath, title, description);
	}
	
	public static void SetNotificationEnabled(bool enabled)
	{
		KTPlayAndroid.SetNotificationEnabled(enabled);
	}
	
	/// <summary>
	/// Returns the wrapper's bool result for the given preferred and alternate language strings.
	/// </summary>
	public static bool SetLanguage(string preferredLanguage, string alternateLanguage)
	{
		return KTPlayAndroid.SetLanguage(preferredLanguage, alternateLanguage);
	}
	
	public static void OpenDeepLink(string deepLinkId)
	{
		KTPlayAndroid.OpenDeepLink(deepLinkId);
	}	
}
