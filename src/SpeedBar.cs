using UnityEngine;

public class SpeedBar : MonoBehaviour {

	public GameObject bar;
	public GameObject barFrame;
	
	void Start () {
	
	}
	
	float scc;
	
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
		
		scc=Mathf.Pow(Mathf.Max(0,UIScene.INSTANCE.speed),pw)/Mathf.Pow(UIScene.INSTANCE.baseMaxMoveSpeed[UIScene.INSTANCE.inScene.charpId],pw);
		scc=Mathf.Clamp01(scc);
		
		bar.transform.localScale=new Vector3(scc,1,1);
	}
}
