/*
 * On start, applies a random z rotation. In fixed mode it adds a whole number of randomSingleAngle
 * steps, centred on zero; otherwise it sets an absolute angle. A randomRange of 0 leaves the
 * rotation unchanged.
 */
using UnityEngine;

public class RandomRotateLevel : MonoBehaviour {

    public bool willExcludeZeroRandom = false;
    public int randomRange = 4;
    public float randomSingleAngle = 90;
    public bool isFixedAngle = true;
	void Start () {
        if (randomRange != 0)
        {
            if (isFixedAngle)
            {
                // Example: with randomRange 4 and randomSingleAngle 90, i values 0 to 3 add -180,
                // -90, 0 and 90 degrees.
                int i = this.arc4random() % randomRange;
                if (willExcludeZeroRandom)
                {
                    i = this.arc4random() % (randomRange - 1) + 1;
                }

                transform.localEulerAngles += new Vector3(0, 0, (i - randomRange / 2f) * randomSingleAngle);
            }
            else
            {
                // The float overload of Random.Range is used here, with randomRange as the lower
                // bound and randomSingleAngle as the upper bound.
                transform.localEulerAngles = new Vector3(0, 0, Random.Range(randomRange, randomSingleAngle));
            }
        }
    }
}
