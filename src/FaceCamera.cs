using UnityEngine;

public class FaceCamera : MonoBehaviour
{

	// Use this for initialization
	void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
        this.transform.eulerAngles = UIScene.INSTANCE.mainNavCamera.transform.eulerAngles;
	}
}
