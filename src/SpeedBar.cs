/*
 * Scales the bar's x to speed^1.4 over the current character's max speed^1.4, clamped to 0–1; at
 * half max speed that is about 0.38. Bar and frame hide while constantSpeed exceeds 1.
 */
using UnityEngine;

public class SpeedBar : MonoBehaviour {

	public GameObject bar;
	public GameObject barFrame;
	
	void Start () {
	
	}
	
	float barScale;
	
	float pw=1.4f;
	
	void Update () {
		if(UIScene.INSTANCE.inScene==null){
			return;
		}
		if(UIScene.INSTANCE.inScene.constantSpeed>1){
			bar.SetActive(false);
			barFrame.SetActive(false);
			return;
		}else{
			bar.SetActive(true);
			barFrame.SetActive(true);
		}
		
		barScale=Mathf.Pow(Mathf.Max(0,UIScene.INSTANCE.speed),pw)/Mathf.Pow(UIScene.INSTANCE.baseMaxMoveSpeed[UIScene.INSTANCE.inScene.charpId],pw);
		barScale=Mathf.Clamp01(barScale);
		
		bar.transform.localScale=new Vector3(barScale,1,1);
	}
}
