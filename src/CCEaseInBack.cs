/*
 * Sets "easeInBack" on the given action and returns that same instance.
 */
using UnityEngine;

public class CCEaseInBack : CCActions
{
	
	public static CCActions act(CCActions ac)
	{
		return actionWithAction(ac);
	}
	
	public static CCActions actionWithAction(CCActions ac)
	{
		ac.easeType = "easeInBack";
		
		return ac;
	}
}
