/*
 * Builds a 3D rotate-to action whose angles are stored unchanged and sent to
 * ObdaVaniTween.RotateTo as "rotation"; act and actionWithDuration_rotateTo both just call the
 * constructor.
 */
using UnityEngine;

public class CC3RotateTo : CCActions
{

	public CC3RotateTo(float durF,Vector3 amount3)
	{
		actionType = CCActionType_RotateTo;
		
		amount = amount3;
		
		dur = durF;
	}
	
	public static CC3RotateTo actionWithDuration_rotateTo(float dur,Vector3 amount3)
	{
		CC3RotateTo a = new CC3RotateTo(dur,amount3);
		return a;
	}
	
	public static CC3RotateTo act(float dur,Vector3 amount3)
	{
		return actionWithDuration_rotateTo(dur,amount3);
	}
}
