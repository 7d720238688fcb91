/*
 * Builds a 2D move-to in anchored-position units, which CCActions converts into a local position
 * through the RectTransform.
 */
using UnityEngine;

public class CCMoveTo : CCActions
{
	public static CCMoveTo actionWithDuration_position(float dur,Vector2 amount2)
	{
		CCMoveTo moveTo = new CCMoveTo();
		
		moveTo.actionType = CCActionType_MoveTo2D;
		
		moveTo.amount = new Vector3(amount2.x ,amount2.y,0 ) ;
		
		moveTo.dur = dur;
		
		return moveTo;
	}
}
