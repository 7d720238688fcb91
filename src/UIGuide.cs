/*
 * Shows one guide panel at a time and pauses game time through desGameTimeScale. After 4 s,
 * hideGuide restores time and fades the panel out, and realHideGuide deactivates it 0.5 s later.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System.Xml.Serialization;

public class UIGuide : MonoBehaviour {
	public static UIGuide INSTANCE;
	public List<GameObject> guides;
	void Awake(){
		INSTANCE=this;
		hideAll();
	}
	public void hideAll(){
		foreach (var item in guides) {
			// Stopping each guide's actions cancels any pending hide left from a previously shown
			// guide.
			ZENNEMEXUtils.nodeIt(item).stopAllActions();
			item.SetActive(false);
		}
	}
	public void showGuide(int index){
		hideAll();
		guides[index].SetActive(true);
		CC3Node cg=ZENNEMEXUtils.nodeIt(guides[index]);
		ZENNEMEXUtils.fadeInThings_dur(cg,0.5f,true);
		cg.runAction(true,
			CCDelayTime.act(4f),
			CCCallFunc.act(this,"hideGuide",cg),
			CCDelayTime.act(0.5f),
			CCCallFunc.act(this,"realHideGuide",cg)
		);
		UIScene.INSTANCE.desGameTimeScale=0f;
	}
	public void hideGuide(CC3Node gn){
		UIScene.INSTANCE.desGameTimeScale=1f;
		ZENNEMEXUtils.fadeOutThings_dur(gn,0.5f,true);
	}
	public void realHideGuide(CC3Node gn){
		gn.gameObject.SetActive(false);
	}
}
