/*
 * Builds an action that plays a named clip on the node's Animation component. CCActions runs it by
 * starting the clip together with a CCDelayTime sized to the clip, and that delay's completion
 * finishes this action.
 */
using UnityEngine;

public class CC3Animate : CCActions
{
	public string aniName;
	
	public float speed;
	/// <summary>
	/// A negative value leaves the clip's current time alone; zero or more is written to the
	/// state's time before playing.
	/// </summary>
	public float fromTime = -1;
	
	public CC3Animate()
	{
		
	}
	
	public CC3Animate(string aniNameL)
	{
		aniName = aniNameL;
		actionType = CCActionType_Animate;
		speed = 1;
		fromTime = -1;
	}
	
	public void copyTo(CC3Animate newAc)
	{
	}
	
	public static CC3Animate actionWithAnimateName(string aniName)
	{
		return actionWithAnimateName(aniName,1,-1,-1);
	}
	
	public static CC3Animate actionWithAnimateName(string aniName,float speed)
	{
		return actionWithAnimateName(aniName,speed,-1,-1);
	}
	
	/// <summary>
	/// Duration comes first so this overload differs from the (name, speed) one; speed stays 1.
	/// </summary>
	public static CC3Animate actionWithAnimateName(float dur ,  string aniName)
	{
		return actionWithAnimateName(aniName,1,-1,dur);
	}
	
	public static CC3Animate actionWithAnimateName(string aniName,float speed,float fromTime,float AniDur)
	{
		CC3Animate copy = new CC3Animate();
		
		copy.aniName = aniName;
		
		copy.actionType = CCActionType_Animate;
		
		copy.speed = speed;
		
		copy.boneAniDur = AniDur;
		
		copy.fromTime = fromTime;
		
		return copy;
	}
	
	/// <summary>
	/// Does nothing unless the object has an Animation with a state of that name; otherwise runs
	/// the clip at speed -2, so the wait is half the clip length.
	/// </summary>
	public static void restoreAnimtaionFor(GameObject go,string aniName)
	{
		Animation ani = go.GetComponent<Animation>();
		
		if(ani == null)
		{
			return ;
		}
		
		AnimationState aniS = ani[aniName];
		
		if(aniS == null)
		{
			return ;
		}
		
		ZENNEMEXUtils.nodeIt(go).runAction(CC3Animate.actionWithAnimateName(aniName,-2));
	}
}
