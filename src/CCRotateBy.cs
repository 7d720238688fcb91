/*
 * Builds a 2D rotate-by around z; the angle is negated and divided by 360, so 90 becomes -0.25.
 */
using UnityEngine;
public class CCRotateBy : CCActions
{
	public static CCRotateBy actionWithDuration_angle(float dur,float amount2)
	{
		CCRotateBy a = new CCRotateBy();
		
		a.actionType = CCActionType_RotateBy;
		
		a.amount = new Vector3(0 ,0,-1.0f*amount2/360.0f ) ;
		
		a.dur = dur;
		
		return a;
	}
}
