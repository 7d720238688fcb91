/*
 * Builds a 3D scale-by action whose amount CCActions sends to ObdaVaniTween.ScaleBy as "amount".
 */
using UnityEngine;

public class CC3ScaleBy : CCActions
{
	

	
	public CC3ScaleBy(float durF,Vector3 amount3)
	{
		actionType = CCActionType_ScaleBy;
		
		amount = amount3;
		
		dur = durF;
	}
	
	public static CC3ScaleBy actionWithDuration_scaleBy(float dur,Vector3 amount3)
	{
		CC3ScaleBy  a = new CC3ScaleBy (dur, amount3);
		
		return a;
	}
}
