/*
 * Stretches the width once to match the screen aspect, then rescales with the camera's
 * uniformScale each frame.
 */
using UnityEngine;

public class sacletoScreenSize : MonoBehaviour
{
	private Vector3 oriScale;

	private void Start ()
	{
		float rcy = base.GetComponent<RectTransform> ().localScale.y;
		// For a screen height of 1920, width of 1080 and y of 1: 1 / 1920 * 1080 * 0.75 gives x
		// 0.421875.
		float rcx = rcy / (float)Screen.height * (float)Screen.width * 0.75f;
		base.GetComponent<RectTransform> ().localScale = new Vector3 (rcx, rcy, base.GetComponent<RectTransform> ().localScale.z);
		this.oriScale = base.GetComponent<RectTransform> ().localScale;
	}

	private void Update ()
	{
		base.GetComponent<RectTransform> ().localScale = this.oriScale * UIScene.INSTANCE.mainNavCamera.uniformScale / 3.6f;
	}
}
