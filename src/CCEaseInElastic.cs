/*
 * Sets "easeInElastic" on the given action and returns that same instance, unwrapped.
 */
using UnityEngine;

public class CCEaseInElastic : CCActions
{
	
	public static CCActions act(CCActions ac)
	{
		return actionWithAction(ac);
	}
	
	public static CCActions actionWithAction(CCActions ac)
	{
		ac.easeType = "easeInElastic";
		
		return ac;
	}
}
