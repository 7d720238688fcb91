/*
 * Forces the world rotation to zero every frame, which cancels any rotation inherited from
 * parents.
 */
using UnityEngine;

public class NoRotation : MonoBehaviour {

    void Update ()
    {
        transform.eulerAngles = Vector3.zero;
    }
}
