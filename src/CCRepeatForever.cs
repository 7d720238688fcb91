/*
 * Wraps one action so that each of its completions reruns it, either without end or for a fixed
 * number of runs.
 */
using UnityEngine;

public class CCRepeatForever : CCActions
{
	public CCActions repeatedOne;
	
	
	/// <summary>
	/// -100 marks an endless repeat; with a count n the action runs n times, and leftTime is reset
	/// from leftTimeOriPara when the runs are done.
	/// </summary>
	public int leftTimeOriPara  = -100;
	public int leftTime = -100;
	
	public static CCRepeatForever  actionWithAction(CCActions ac)
	{
		CCRepeatForever fr = new CCRepeatForever();
		
		fr.actionType = CCActionType_Repeat;
		
		fr.repeatedOne = ac;
		
		
		return fr;
	}
	
	
	public static CCRepeatForever  actionWithAction_times(CCActions ac,int repTime)
	{
		CCRepeatForever fr = new CCRepeatForever();
		
		fr.actionType = CCActionType_Repeat;
		
		fr.repeatedOne = ac;
		
		fr.leftTime = repTime;
		
		fr.leftTimeOriPara = repTime;
		
		return fr;
	}
}
