/*
 * Sets "easeInOutQuad" on the given action and returns that same instance, unwrapped.
 */
using UnityEngine;

public class CCEaseInOut : CCActions
{
	
	public static CCActions act(CCActions ac)
	{
		return actionWithAction(ac);
	}
	
	public static CCActions actionWithAction(CCActions ac)
	{
		ac.easeType = "easeInOutQuad";
		
		return ac;
	}
}
