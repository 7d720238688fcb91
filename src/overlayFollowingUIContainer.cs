/*
 * Copies the main navigation camera's position and rotation every frame, so this container moves
 * with the view.
 */
using UnityEngine;

public class overlayFollowingUIContainer : MonoBehaviour
{
	
	private void Update ()
	{
		base.gameObject.transform.position = UIScene.INSTANCE.mainNavCamera.transform.position;
		base.gameObject.transform.rotation = UIScene.INSTANCE.mainNavCamera.transform.rotation;
	}
}
