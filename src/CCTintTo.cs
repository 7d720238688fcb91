/*
 * Builds a tint whose color channels override the object's current color in CCActions.
 */
using UnityEngine;


public class CCTintTo : CCActions
{
	public static CCTintTo act(float dur,Color color)
	{
		CCTintTo tintTo = new CCTintTo();
		
		tintTo.actionType = CCActionType_TintTo;
		
		tintTo.colorChange = color;
		
		tintTo.dur = dur;
		
		return tintTo;
	}
}
