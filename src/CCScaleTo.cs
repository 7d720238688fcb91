/*
 * Builds 2D scale-to actions with z set to 0, from a vector, from separate x and y values, or from
 * one uniform factor.
 */
using UnityEngine;

public class CCScaleTo : CCActions
{
	public static CCScaleTo actionWithDuration_scale(float dur,Vector2 amount2)
	{
		CCScaleTo a = new CCScaleTo();

		a.actionType = CCActionType_ScaleTo;

		a.amount = new Vector3(amount2.x ,amount2.y,0 ) ;
		
		a.dur = dur;
		
		return a;
	}

	public static CCScaleTo actionWithDuration_scaleX_scaleY(float dur,float x,float y)
	{
		CCScaleTo a = new CCScaleTo();
		
		a.actionType = CCActionType_ScaleTo;
		
		a.amount = new Vector3(x,y,0);
		
		a.dur = dur;
		
		return a;
	}

	/// <summary>
	/// A single factor scales x and y alike, so 2 becomes (2,2,0).
	/// </summary>
	public static CCScaleTo actionWithDuration_scale(float dur,float amount2)
	{
		return actionWithDuration_scale(dur,new Vector2(amount2,amount2));

	}
}
