/*
 * Base component with an empty virtual triggerEvent that button subclasses override.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIEvents : MonoBehaviour
{
	public virtual void triggerEvent ()
	{
	}
}
