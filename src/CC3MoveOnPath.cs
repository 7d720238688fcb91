/*
 * Builds an action that CCActions runs as ObdaVaniTween.MoveTo along the given points, turning to
 * face the path only when orientToPath is true.
 */
using UnityEngine;

public class CC3MoveOnPath : CCActions
{
	public Vector3[] path;
	
	public bool willOrientToPath = false;
	
	public static CC3MoveOnPath act(float dur,Vector3[] path_L ,bool orientToPath )
	{
		CC3MoveOnPath moveTo = new CC3MoveOnPath();
		
		moveTo.actionType = CCActionType_MoveOnPath;
		moveTo.path = path_L;
		
		moveTo.dur = dur;

		moveTo.willOrientToPath = orientToPath;
		return moveTo;
	}
}
