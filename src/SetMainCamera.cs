/*
 * Registers this object's ZENNEMEXNavigatingCamera with UIScene on Awake, which requires
 * UIScene.INSTANCE to exist already.
 */
using UnityEngine;

public class SetMainCamera : MonoBehaviour {

	void Awake () {
		UIScene.INSTANCE.mainNavCamera = base.gameObject.GetComponent<ZENNEMEXNavigatingCamera>();
	}
}
