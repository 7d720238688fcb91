/*
 * Sets this object's UI Image sprite once at Start: chinesePic when the shell language is Chinese,
 * englishPic for every other language.
 */
using UnityEngine;

public class ImageLocalization : MonoBehaviour {
    public Sprite englishPic;
    public Sprite chinesePic;

	// Use this for initialization
	void Start () {
	
        if (JWGameShell.getLangugeName() == Languge.Chinese) {
            this.GetComponent<UnityEngine.UI.Image>().sprite = this.chinesePic;
        } else {
            this.GetComponent<UnityEngine.UI.Image>().sprite = this.englishPic;
        }
	}

}
