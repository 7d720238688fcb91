/*
 * At Start picks one random index into all, activates that entry and deactivates every other
 * index.
 */
using UnityEngine;
using System.Collections.Generic;

public class ChooseOneToShowHideOther : MonoBehaviour {
    public List<GameObject> all = new List<GameObject>();

	// Use this for initialization
	void Start () {
	    int indexNum = JWExtensions.arc4random(this) % this.all.Count;

        for (int i = 0; i<this.all.Count; i++) {
            if (i == indexNum) {
                this.all[i].SetActive(true);
            } else {
                this.all[i].SetActive(false);
            }
        }
	}
}
