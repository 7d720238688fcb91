using UnityEngine;

/// <summary>
/// Marks the character's movement container; OpAni switches its enabled off for the opening and on again for the run.
/// </summary>
public class AutoAnimate : MonoBehaviour {
}
