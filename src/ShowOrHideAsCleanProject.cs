/*
 * Each frame keeps the object active exactly when JWGameShell's flag equals isShowOrHide.
 */
using UnityEngine;

public class ShowOrHideAsCleanProject : MonoBehaviour {
	
	public bool isShowOrHide=false;
	
	void Update () {
		if(JWGameShell.INSTANCE.isCleanProjectWithHealthNotice){
			gameObject.SetActive(isShowOrHide);
		}else{
			gameObject.SetActive(!isShowOrHide);
		}
	}
}
