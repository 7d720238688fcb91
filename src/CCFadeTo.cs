/*
 * Builds a tint whose target alpha is amount.x, keeping the object's color channels; e.g. alpha
 * 0.5 on a white Image tweens to (1,1,1,0.5).
 */
using UnityEngine;

public class CCFadeTo : CCActions
{
	public static CCFadeTo act(float dur,float alpha)
	{
		return act(dur,alpha,null);
	}
	
	public static CCFadeTo act(float dur,float alpha,string matPara)
	{
		CCFadeTo fadeTo = new CCFadeTo();
		
		fadeTo.actionType = CCActionType_TintTo;
		
		fadeTo.amount = new Vector3(alpha,0,0) ;

		fadeTo.dur = dur;
		
		fadeTo.matPara = matPara;
		
		return fadeTo;
	}
}
