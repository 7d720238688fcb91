/*
 * At Start keeps chooseNumber random entries of blocks and destroys the rest; e.g. 5 blocks with
 * chooseNumber 2 destroy 3, each drawn from a shrinking copy so none is picked twice.
 */
using UnityEngine;
using System.Collections.Generic;

public class ChooseOneBlock : MonoBehaviour {
    public List<GameObject> blocks;
    public int chooseNumber = 0;
    private List<GameObject> enableList;

	// Use this for initialization
    void Start() {

        enableList = new List<GameObject>(this.blocks);
        this.chooseNumber = Mathf.Min(this.chooseNumber, this.blocks.Count);

        int needDestroyNum = this.blocks.Count - this.chooseNumber;

        for (int i = needDestroyNum; i>0; i--) {
            int indexNum = JWExtensions.arc4random(this) % this.enableList.Count;
            GameObject g = this.enableList[indexNum];
            this.enableList.RemoveAt(indexNum);
            Object.Destroy(g);
        }
    }
}
