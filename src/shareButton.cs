/*
 * Share button whose shareType selects native sharing, opening a social page, a Twitter share with
 * UIScene's share picture, or the rating page.
 */
using System.Collections;
using SA.Common.Pattern;
using UnityEngine;

public class shareButton : UIEvents
{
	[HideInInspector]
	public const string androdUrl = "http://play.google.com/store/apps/details?id=com.example.lostmaze";
	[HideInInspector]
	public const string iosUrl = "http://appstore.com/lostmaze";
	public eShareType shareType;
	public GameObject controller;
	private void Awake ()
	{
	}

	public override void triggerEvent ()
	{
		base.StartCoroutine (this.beginShare ());
	}

	/// <summary>
	/// Runs as a coroutine started by triggerEvent, so it can yield before sharing.
	/// </summary>
	private IEnumerator beginShare ()
	{
		// Waiting for the end of the frame lets the current frame finish rendering before any
		// share or screenshot path is used.
		yield return new WaitForEndOfFrame ();
		if (this.shareType == eShareType.native) {
			NativeShare.Share (Config.getLanFoStr ("ShareWords") + " http://play.google.com/store/apps/details?id=com.example.lostmaze", 
			                   
				NativeShare.getScreenShotPaht (),
				string.Empty,
				string.Empty);
		} else if (this.shareType == eShareType.fb) {
			Application.OpenURL ("https://www.facebook.com/examplestudio/");
			
		} else if (this.shareType == eShareType.tw) {
			
			UM_ShareUtility.TwitterShare (Config.getLanFoStr ("ShareWords") + " http://play.google.com/store/apps/details?id=com.example.lostmaze", UIScene.INSTANCE.SharePic);
			
		} else if (this.shareType == eShareType.rate) {
			Application.OpenURL (shareButton.androdUrl);
		}
	}

}
