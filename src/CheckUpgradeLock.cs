/*
 * Shows lockIcon while the stored integer for checkKey is zero or less and hides it otherwise,
 * rechecking every 30 frames at a random per-instance offset.
 */
using UnityEngine;

public class CheckUpgradeLock : MonoBehaviour {
    public GameObject lockIcon;
    public string checkKey;
    private int randomFrame;

    private int state = -1;
	// Use this for initialization
    void Awake() {
        this.chec();
        this.randomFrame = JWExtensions.arc4random(this) % 30;
    }

    void chec() {
        this.state = ZENNEMEXGameModel.getInstance().getIntData("jf9e89jj834fj^&Y87f9oi_" + this.checkKey);

        if (this.state <= 0) {
            this.lockIcon.SetActive(true);
        } else {
            this.lockIcon.SetActive(false); 
        }
    }
	
	// Update is called once per frame
    int frameNum = 0;
	void Update () {
        this.frameNum ++;
        // 600000 is a multiple of 30, so wrapping keeps the 30-frame rhythm unbroken.
        this.frameNum = this.frameNum % 600000;

        if ((this.frameNum + this.randomFrame) % 30 == 0) {
            this.chec();
        }
	}
}
