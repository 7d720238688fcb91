/*
 * Sets "easeInOutSine" on the given action and returns that same instance, unwrapped.
 */
using UnityEngine;

public class CCEaseInOutSine : CCActions
{
	
	public static CCActions act(CCActions ac)
	{
		return actionWithAction(ac);
	}
	
	public static CCActions actionWithAction(CCActions ac)
	{
		ac.easeType = "easeInOutSine";
		
		return ac;
	}
}
