/*
 * fadeAway tints and fades every child over 0.5 seconds, then after 1.45 seconds destr, called by
 * name, shows guide 1 and destroys the object.
 */
using UnityEngine;

public class SkyWheel : MonoBehaviour {
	
	public static SkyWheel INSTANCE;
	
	void Awake(){
		INSTANCE=this;
	}
	
	public void fadeAway(){
		UIScene.INSTANCE.beginAniState=555;
		foreach(Transform item in transform){
			ZENNEMEXUtils.nodeIt(item.gameObject).runAction(CCTintTo.act(0.5f,new Color(1,1,1,-1)),CCFadeOut.act(0.5f));
		}
		ZENNEMEXUtils.nodeIt(gameObject).runAction(CCDelayTime.act(1.45f),CCCallFunc.act(this,"destr"));
	}
	
	public void destr(){
		UIGuide.INSTANCE.showGuide(1);
		UnityEngine.Object.Destroy(gameObject);
	}
}
