/*
 * Builds a wait of the given seconds with an all-zero amount; CCActions completes it at once when
 * the wait is not positive.
 */
using UnityEngine;

public class CCDelayTime : CCActions
{
	public CCDelayTime(float delay)
	{
		actionType = CCActionType_DelayTime;
		
		dur = delay;
		
		amount = new Vector3(0,0,0);
	}
	
	public static CCDelayTime act(float delay)
	{
		return actionWithDuration(delay);
	}
	
	public static CCDelayTime actionWithDuration(float delay)
	{
		CCDelayTime a = new CCDelayTime(delay);
		
		return a;
	}
}
