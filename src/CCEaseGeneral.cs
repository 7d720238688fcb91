/*
 * Sets any ease type string on the given action and returns that same action.
 */
using UnityEngine;

public class CCEaseGeneral : CCActions
{
	
	public static CCActions act(CCActions ac,string easeType)
	{
		return actionWithAction(ac,easeType);
	}
	
	public static CCActions actionWithAction(CCActions ac,string easeType)
	{
		ac.easeType = easeType;
		
		return ac;
	}
}
