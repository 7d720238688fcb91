/*
 * Hides the menu buttons on start and, only on the first showing per run, reveals them a second
 * later; the static flag outlives instances, so later menus stay hidden until comeOutBtns is
 * called.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class buttonmain : CC3Node
{
	public List<GameObject> allResultUIAniBtns;
	public float showAngle;
	public float hideAngle;

	public static buttonmain INSTANCE;	

    void Awake(){
        INSTANCE = this;
    }

	void Start(){
		hideBtnImmediately();
		if (isFirstShowMainUI) {
			runAction(CCDelayTime.act(1f),CCCallFunc.act(this,"comeOutBtns",true));
			isFirstShowMainUI = false;
		}
	}

	public void comeOutBtns(bool willAni){
		var tmpL = allResultUIAniBtns;
		foreach (var item in tmpL) {
			item.SetActive(true);
			if(willAni){
				item.transform.localEulerAngles = new Vector3(hideAngle,0,0);
				// Rotates by the difference from the angle just set, e.g. hide 90 and show 0 gives
				// -90, ending on showAngle.
				ZENNEMEXUtils.nodeIt(item).runAction(CCEaseOutElastic.act(CC3RotateBy.act(2.5f,new Vector3(showAngle-hideAngle,0,0))));
			}
		}
	}

	public void hideBtnImmediately(){
		foreach (var item in allResultUIAniBtns) {
			item.SetActive(false);		
		}
	}

	[HideInInspector]
	static public bool isFirstShowMainUI = true;
}
