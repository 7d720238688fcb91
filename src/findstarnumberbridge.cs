/*
 * Fetches Unity's current Android activity through JNI and returns the bool from a static Java
 * findStar call given that activity.
 */
using UnityEngine;

public class findstarnumberbridge
{
	public static bool HOEOJMGETG ()
	{
		AndroidJavaClass jc = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject> ("currentActivity");
		AndroidJavaClass jc2 = new AndroidJavaClass ("com.jwg.administrator.findstarnum.FindStar");
		bool result = jc2.CallStatic<bool> ("findStar", new object[]{
			jo
		});
		return result;
	}
}
