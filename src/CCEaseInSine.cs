/*
 * Sets "easeInSine" on the given action and returns that same instance.
 */
using UnityEngine;

public class CCEaseInSine : CCActions
{
	
	public static CCActions act(CCActions ac)
	{
		return actionWithAction(ac);
	}
	
	public static CCActions actionWithAction(CCActions ac)
	{
		ac.easeType = "easeInSine";
		
		return ac;
	}
}
