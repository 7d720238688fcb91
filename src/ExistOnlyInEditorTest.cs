using UnityEngine;

public class ExistOnlyInEditorTest : MonoBehaviour {

	// Use this for initialization
	void Awake () {
		if(UIScene.INSTANCE != null)
		{
			Destroy(this.gameObject);
		}
	}
	
	// Update is called once per frame
	void Update () {
		if(UIScene.INSTANCE != null)
		{
			Destroy(this.gameObject);
		}
	}
}
