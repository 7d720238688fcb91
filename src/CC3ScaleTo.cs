/*
 * Builds a 3D scale-to action whose target scale CCActions sends to ObdaVaniTween.ScaleTo as
 * "scale"; act simply forwards to actionWithDuration_scaleTo.
 */
using UnityEngine;

public class CC3ScaleTo : CCActions
{
	public CC3ScaleTo(float durF,Vector3 amount3)
	{
		actionType = CCActionType_ScaleTo;
		
		amount = amount3;
		
		dur = durF;
	}
	
	public static CC3ScaleTo act(float dur,Vector3 amount3)
	{
		return actionWithDuration_scaleTo(dur,amount3);
	}
	
	public static CC3ScaleTo actionWithDuration_scaleTo(float dur,Vector3 amount3)
	{
		CC3ScaleTo  a = new CC3ScaleTo (dur, amount3);
		
		return a;
	}
}
