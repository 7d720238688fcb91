/*
 * Sets "easeInOutQuart" on the given action and returns that same instance, unwrapped.
 */
using UnityEngine;

public class CCEaseInOutQuart : CCActions
{
	
	public static CCActions act(CCActions ac)
	{
		return actionWithAction(ac);
	}
	
	public static CCActions actionWithAction(CCActions ac)
	{
		ac.easeType = "easeInOutQuart";
		
		return ac;
	}
}
