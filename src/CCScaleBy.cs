/*
 * Builds a 2D scale-by action; the x and y factors go to ScaleBy with z set to 0.
 */
using UnityEngine;

public class CCScaleBy : CCActions
{
	public static CCScaleBy act(float dur,Vector2 amount2)
	{
		CCScaleBy a = new CCScaleBy();
		
		a.actionType = CCActionType_ScaleBy;
		
		a.amount = new Vector3(amount2.x ,amount2.y,0 ) ;
		
		a.dur = dur;
		
		return a;
	}
}
