/*
 * Opens gate1 and gate2 with a sound and a mixer change once UIScene.INSTANCE.mainCS comes within
 * 1.5 units of this object along z.
 */
using UnityEngine;

public class TutorGate : MonoBehaviour {
	public GameObject gate1;
	public GameObject gate2;
	private bool isTriggered=false;
	private float triggerDis=1.5f;
	void Start () {
	}
	void Update () {
		// isTriggered lets this fire only once.
		if(transform.position.z-UIScene.INSTANCE.mainCS.transform.position.z<triggerDis&&!isTriggered){
			isTriggered=true;
			ZENNEMEXUtils.nodeIt(gate1).runAction(CC3Animate.actionWithAnimateName("gateopen"));
			ZENNEMEXUtils.nodeIt(gate2).runAction(CC3Animate.actionWithAnimateName("gateopen"));
			SoundManager_JW.getInstance().playConcurrent("justshine");
			SoundManager_JW.getInstance().disableMusicMixer(3);
		}
	}
}
