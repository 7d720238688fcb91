/*
 * Hides this object while the model's int value under key is above zero, and shows it otherwise.
 */
using UnityEngine;

public class NoneComsumerbaleCheck : MonoBehaviour {

    public string key;
	void Start () 
    {
        check();
	}
    private void check()
    {
        int isHad = ZENNEMEXGameModel.getInstance().getIntData(key);

        if (isHad > 0)
        {
            // Once the object is inactive its Update stops running, so this component cannot show
            // the object again by itself.
            gameObject.SetActive(false);
        }
        else
        {
            gameObject.SetActive(true);
        }
    }

	void Update () {
        check();
	}
}
