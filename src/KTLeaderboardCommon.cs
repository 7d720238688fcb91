/*
 * Declares the string callback delegate for leaderboard results and forwards score reports
 * unchanged to KTLeaderboardAndroid.
 */
using UnityEngine;

public class KTLeaderboardCommon : MonoBehaviour
{
	public delegate void Callback(string s);

	public static void ReportScore(long score, string leaderboardId, string scoreTag, MonoBehaviour obj, Callback callbackMethod)
	{
		KTLeaderboardAndroid.ReportScore(score, leaderboardId, scoreTag, obj, callbackMethod);
	}	
}
