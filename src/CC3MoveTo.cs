/*
 * Builds a 3D move-to action whose target goes to ObdaVaniTween.MoveTo as "position"; act simply
 * forwards to actionWithDuration_moveTo.
 */
using UnityEngine;

public class CC3MoveTo : CCActions
{
	public static CC3MoveTo actionWithDuration_moveTo(float dur,Vector3 amount3)
	{
		CC3MoveTo moveTo = new CC3MoveTo();
		
		moveTo.actionType = CCActionType_MoveTo3D;
		moveTo.amount = amount3;
		
		moveTo.dur = dur;
		
		return moveTo;
	}
	
	public static CC3MoveTo act(float dur,Vector3 amount3)
	{
		return actionWithDuration_moveTo(dur,amount3);
	}
}
