/*
 * Builds a 3D rotate-by action that CCActions sends to ObdaVaniTween.RotateBy.
 */
using UnityEngine;

public class CC3RotateBy : CCActions
{
	

	public CC3RotateBy(float durF,Vector3 amount3)
	{
		actionType = CCActionType_RotateBy;
		
		// Each angle is divided by 360 before storing, so (90,0,0) becomes (0.25,0,0).
		amount = new Vector3(amount3.x/360,amount3.y/360,amount3.z/360);
		
		dur = durF;
	}
	
	public static CC3RotateBy act(float dur,Vector3 amount3)
	{
		CC3RotateBy a = new CC3RotateBy(dur,amount3);
		return a;
	}
}
