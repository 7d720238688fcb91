/*
 * Each frame pins the chosen position axes, in world or local space; an axis whose fixLoc value is
 * -99999 or lower stays free.
 */
using UnityEngine;

public class FixLoc : MonoBehaviour {
	public Vector3 fixLoc;
    public bool willFixLocAtStart = true;
    public bool isWorldSpace = true;
	
    private Vector3 temp;
	// Use this for initialization
    void Start() {
        if (this.willFixLocAtStart) {
            if (this.isWorldSpace) {
                temp = this.transform.position;
            } else {
                temp = this.transform.localPosition;
            }

            // At Start each pinned axis takes the object's current coordinate, so the inspector
            // value only marks which axes are pinned; e.g. fixLoc (0, -99999, 0) pins x and z at
            // their starting values.
            if (fixLoc.x > -99999) {
                fixLoc.x = this.temp.x;
            }

            if (fixLoc.y > -99999) {
                fixLoc.y = this.temp.y;
            }

            if (fixLoc.z > -99999) {
                fixLoc.z = this.temp.z;
            }
        }
    }

    /// <summary>
    /// The ContextMenu attribute exposes Update as FixNow in the inspector.
    /// </summary>
    [ContextMenu("FixNow")]
    void Update() {
        if (this.isWorldSpace) {
            temp = this.transform.position;
        } else {
            temp = this.transform.localPosition;
        }

        if (fixLoc.x > -99999) {
            temp.x = this.fixLoc.x;
        }

        if (fixLoc.y > -99999) {
            temp.y = this.fixLoc.y;
        }

        if (fixLoc.z > -99999) {
            temp.z = this.fixLoc.z;
        }

        if (this.isWorldSpace) {
            this.transform.position = temp;
        } else {
            this.transform.localPosition = temp;
        }
    }
}
