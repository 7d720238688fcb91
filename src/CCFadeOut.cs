/*
 * Builds a tint whose amount.x of 0 is the target alpha, keeping the object's color channels;
 * matPara optionally names the material property.
 */
using UnityEngine;

public class CCFadeOut : CCActions
{
	public static CCFadeOut act(float dur)
	{
		return act(dur,null);
	}
	
	public static CCFadeOut act(float dur,string matPara)
	{
		CCFadeOut fadeTo = new CCFadeOut();
		
		fadeTo.actionType = CCActionType_TintTo;
		
		fadeTo.amount = new Vector3(0,0,0) ;
		
		fadeTo.dur = dur;
		
		fadeTo.matPara = matPara;
		
		return fadeTo;
	}
}
