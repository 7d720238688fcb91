/*
 * Sets "easeInQuad" on the given action and returns that same instance.
 */
using UnityEngine;

public class CCEaseIn : CCActions
{
	
	public static CCActions act(CCActions ac)
	{
		return actionWithAction(ac);
	}
	
	public static CCActions actionWithAction(CCActions ac)
	{
		ac.easeType = "easeInQuad";
		
		return ac;
	}
}
