/*
 * Reports a score to the KTPlay adapter, passing the callback as the receiving GameObject's name
 * and the delegate's method name.
 */
using UnityEngine;

public class KTLeaderboardAndroid : MonoBehaviour
{
	public static void ReportScore(long score, string leaderboardId, string scoreTag, MonoBehaviour obj, KTLeaderboardCommon.Callback callbackMethod)
	{       
		// If obj or callbackMethod is null, nothing is sent, so no score is reported without a
		// callback.
		if (null != obj && null != callbackMethod)
		{
			GameObject gameObject = obj.gameObject;
			if (null != gameObject && null != callbackMethod)
			{
				var methodName = callbackMethod.Method.Name;
				if (null != methodName)
				{
					KTPlayAndroid.joKTPlayAdapter.CallStatic("reportScore", score, leaderboardId, scoreTag, gameObject.name, methodName);
				}
			}
		}
	}   
}
