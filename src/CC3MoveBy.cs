/*
 * Builds a 3D move-by action whose offset CCActions passes to ObdaVaniTween.MoveBy as "amount".
 */
using UnityEngine;

public class CC3MoveBy : CCActions
{
	public CC3MoveBy(float durK,Vector3 amount3)
	{
		actionType = CCActionType_MoveBy3D;
		
		amount = amount3;
		
		dur = durK;
	}
	
	public static CC3MoveBy actionWithDuration_moveBy(float dur,Vector3 amount3)
	{
		CC3MoveBy m = new CC3MoveBy(dur,amount3);
		
		return m;
	}
}
