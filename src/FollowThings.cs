/*
 * Each frame places this object at followThing's position plus baseDif; with isStayInitial,
 * baseDif comes from the starting offset.
 */
using UnityEngine;

public class FollowThings : MonoBehaviour {
    public GameObject followThing;
    public Vector3 baseDif;
    public bool isStayInitial = false;

    void Awake() {
        if (this.isStayInitial) {
            this.baseDif = this.transform.position - this.followThing.transform.position;
        }
    }

	// Update is called once per frame
	void Update () {
        this.transform.position = this.followThing.transform.position + baseDif;
	}
}
