/*
 * Shows, on this object's Text, the number of frames counted in each stretch of just over one
 * timeIntervalSince1970 unit. It shows 60 until the first count is ready.
 */
using UnityEngine;
using UnityEngine.UI;

public class DisplayFPS : MonoBehaviour {

    double timePassed = 0;
    double sampleTime = 0;
    int framNumber = 0;
	// Use this for initialization
	void Start () {
        Text text = gameObject.GetComponent<Text>();
        text.text = "" + 60f;
        sampleTime = this.timeIntervalSince1970();
	}
	
	// Update is called once per frame
	void Update () {
        framNumber ++;
        double diff = this.timeIntervalSince1970() - sampleTime;
        sampleTime = this.timeIntervalSince1970();
        timePassed += diff;
        // Frame times add up until they pass 1.0; then the count is shown and both values reset.
        // For example, 59 frames adding up to 1.01 shows 59.
        if (timePassed > 1.0) {
            Text text = gameObject.GetComponent<Text>();
            text.text = "" + framNumber;

            timePassed = 0;
            framNumber = 0;
        }
	}
}
