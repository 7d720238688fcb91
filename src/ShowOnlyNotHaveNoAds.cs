/*
 * Each frame deactivates this object when a stored int flag is above 0; once inactive, Unity stops
 * calling Update on it.
 */
using UnityEngine;

public class ShowOnlyNotHaveNoAds : MonoBehaviour {

	void Start () {
		check();
	}
	
	void check(){
		int isUnlock=ZENNEMEXGameModel.getInstance().getIntData("fajw9084jioadjflg");
		if(isUnlock>0){
			gameObject.SetActive(false);
		}else{
			gameObject.SetActive(true);
		}
		
	}

	void Update () {
		check();
	}
}
