/*
 * Component whose Start method is empty, so it performs no work.
 */
using UnityEngine;

public class chengeRenderOrder : MonoBehaviour
{
	private void Start ()
	{
	}
}
