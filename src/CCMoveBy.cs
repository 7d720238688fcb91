/*
 * Builds a 2D move-by in anchored-position units, which CCActions converts into a local offset
 * through the RectTransform.
 */
using UnityEngine;

public class CCMoveBy : CCActions
{
	public static CCMoveBy actionWithDuration_position(float dur,Vector2 amount2)
	{
		CCMoveBy moveTo = new CCMoveBy();
		
		moveTo.actionType = CCActionType_MoveBy2D;
		
		moveTo.amount = new Vector3(amount2.x ,amount2.y,0 ) ;
		
		moveTo.dur = dur;
		
		return moveTo;
	}
}
