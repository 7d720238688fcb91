/*
 * Spins the object about z by ten times the per-frame change in the angle that
 * caculateAngleFromVector gives for its x-y position.
 */
using UnityEngine;

public class RotatingBall : MonoBehaviour {

    float lastAngle, tempAngle;
    float ballSpeed = 10;
	void Start () 
    {
        lastAngle = ZENNEMEXUtils.caculateAngleFromVector(new Vector2(transform.position.x, transform.position.y));
	}
	void Update () 
    {
        tempAngle = ZENNEMEXUtils.caculateAngleFromVector(new Vector2(transform.position.x, transform.position.y));
        // Example: if that angle changes from 30 to 31 in a frame, the z rotation grows by 10.
        transform.localEulerAngles += new Vector3(0, 0, (tempAngle - lastAngle) * ballSpeed);
        lastAngle = tempAngle;
	}
}
