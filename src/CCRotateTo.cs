/*
 * Builds a 2D rotate-to around z; the angle is negated but not divided, so 90 becomes -90.
 */
using UnityEngine;

public class CCRotateTo : CCActions
{
	public static CCRotateTo actionWithDuration_moveTo(float dur,float amount2)
	{
		CCRotateTo a = new CCRotateTo();
		
		a.actionType = CCActionType_RotateTo;
		
		
		a.amount = new Vector3(0 ,0,-1.0f*amount2 ) ;

		a.dur = dur;
		
		return a;
	}
}
