/*
 * At Start, optionally rotates the object about z by a random amount and mirrors it on x, and
 * zeroes its local x and y. Each frame it compares its depth with the main navigation camera,
 * stopping actions once it falls behind and destroying itself further back.
 */
using UnityEngine;

public class FakePerspectiveScalor : MonoBehaviour {

    public bool willRandomAngle = false;
    public bool willRandomByFixedAngle = false;
    public bool willRandomFlip = false;
    public Vector2 randomShiftRange;
    public bool willAddItem = false;
    private bool isStopaction = false;

    private Vector3 flipVec = new Vector3(1, 1, 1); 

	// Use this for initialization
    void Start() {
        flipVec = new Vector3(Mathf.Sign(transform.localScale.x), Mathf.Sign(transform.localScale.y), Mathf.Sign(transform.localScale.z));

        if (this.willRandomAngle) {
            // Here randomShiftRange is a min and max angle; in the fixed-angle branch x is the
            // number of steps and y the step size, e.g. x 4 and y 90 give 0, 90, 180 or 270.
            this.transform.localEulerAngles += new Vector3(0, 0, Random.Range(randomShiftRange.x, randomShiftRange.y));
        } else if (this.willRandomByFixedAngle) {
            int section = (int)this.randomShiftRange.x;
            int mulBase = (int)this.randomShiftRange.y;

            if (section != 0) {
                this.transform.localEulerAngles += new Vector3(0, 0, (JWExtensions.arc4random(this) % section) * mulBase);
            }
        }

        this.transform.localPosition = new Vector3(0, 0, transform.localPosition.z);

        if (this.willRandomFlip && JWExtensions.arc4random(this) % 100 > 50) {
            this.flipVec = new Vector3(-this.flipVec.x, this.flipVec.y, this.flipVec.z);
            this.transform.localScale = Vector3.Scale(this.transform.localScale, new Vector3(-1, 1, 1));
        }
    }
	
	// Update is called once per frame
	void Update () {
        if (UIScene.INSTANCE == null) return;

        // s falls as the camera passes the object; actions stop once below -2 and the object is
        // destroyed below -5.
        float s = transform.position.z - UIScene.INSTANCE.mainNavCamera.realCamera.transform.position.z + 0.82f;

        if (s < -2.0f && !this.isStopaction) {
            this.isStopaction = true;
            ZENNEMEXUtils.stopAllActionsInHirachy(this.gameObject.transform);
        }

        if (s < -5f) {
            Destroy(this.gameObject);
        }
	}
}
