/*
 * Adds no behaviour: Start and Update have empty bodies.
 */
using UnityEngine;

public class RotateToMoveDir :  MonoBehaviour {
	
	void Start () {
	
	}
    Vector3 lastPos;
    float angle;
    void Update () {
	
	}
}
