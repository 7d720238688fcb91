/*
 * Each frame while a UIScene exists, destroys any other navigation camera it holds and installs
 * this object's ZENNEMEXNavigatingCamera instead.
 */
using UnityEngine;

public class TestSceneCamera : MonoBehaviour {
	void Start () {
	
	}
	
	void Update () {
		if(UIScene.INSTANCE!=null){
			if(UIScene.INSTANCE.mainNavCamera.gameObject != this.gameObject){
				Destroy(UIScene.INSTANCE.mainNavCamera.gameObject);
				UIScene.INSTANCE.mainNavCamera = this.gameObject.GetComponent<ZENNEMEXNavigatingCamera>();
			}
		}
	}
}
