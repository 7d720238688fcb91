/*
 * Sets "easeOutQuad" on the given action and returns that same instance.
 */
using UnityEngine;

public class CCEaseOut : CCActions
{
	
	public static CCActions act(CCActions ac)
	{
		return actionWithAction(ac);
	}
	
	public static CCActions actionWithAction(CCActions ac)
	{
		ac.easeType = "easeOutQuad";
		
		return ac;
	}
}
