/*
 * Registers this object with BloomOptimized for the grey effect and gives it its own material copy
 * with _basicBright set to bright.
 */
using UnityEngine;

public class GreyEffectForPP : MonoBehaviour {
    public float bright = 1.2f;
	// Use this for initialization
	void Start () {
	    BloomOptimized.INSTANCE.needGreyEffect =  this.gameObject;


        Material newMater = Material.Instantiate(this.gameObject.GetComponent<MeshRenderer>().material);

        newMater.SetFloat("_basicBright", this.bright);
        this.gameObject.GetComponent<MeshRenderer>().material = newMater;
	}
	



}
