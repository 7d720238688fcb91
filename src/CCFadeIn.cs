/*
 * Builds a tint whose amount.x of 1 is the target alpha, keeping the object's color channels;
 * matPara optionally names the material property.
 */
using UnityEngine;

public class CCFadeIn : CCActions
{
	public static CCFadeIn act(float dur)
	{
		return act(dur,null);
	}
	
	public static CCFadeIn act(float dur,string matPara)
	{
		CCFadeIn fadeTo = new CCFadeIn();
		
		fadeTo.actionType = CCActionType_TintTo;
		
		fadeTo.amount = new Vector3(1,0,0) ;
		
		fadeTo.dur = dur;
		
		fadeTo.matPara = matPara;
		
		return fadeTo;
	}
}
