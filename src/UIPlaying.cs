/*
 * Runs the in-game HUD: the star counter, floating "+n" pop-ups, a 3-2-1 countdown and a white
 * full-screen light that fades in and out. addStarNum reads and writes the shared counter
 * UIScene.INSTANCE.starHaveThisTime. showCountDown reschedules itself through CCCallFunc until the
 * count reaches zero, then reports to UIScene. Awake hides the panel and its templates, so showUI
 * must be called to display it.
 */
using UnityEngine;

using UnityEngine.UI;

using System.IO.Compression;
using System.Net.Security;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;


public class UIPlaying : MonoBehaviour {

	public static UIPlaying INSTANCE;
	public GameObject allStarTxt;
	
	public GameObject addStarTxtRes;
	
	public GameObject speedBar;
	
	public GameObject skillContainer;
	
	public GameObject skillName;

	public GameObject  skillLeftTimeBar;

	public GameObject countDownWord;

	/// <summary>
	/// Overwritten with 3 by beginCountDown before any use shown here.
	/// </summary>
	public int countDown = 5;

	void Awake(){
		INSTANCE = this;

		this.gameObject.SetActive(false);

		addStarTxtRes.SetActive(false);

		countDownWord.SetActive(false);

		skillContainer.SetActive(false);
		
		darkOriColor =darkOverlay.GetComponent<MeshRenderer>().material.GetColor("_Color");
		
		whiteLight.SetActive(false);
	}
	
	public void showUI(bool willRefreshData){
		
		
		
		whiteLight.SetActive(false);
		
		this.gameObject.SetActive(true);

		if(willRefreshData){
			refeshData();					
		}
		
	}
	public void beginCountDown(){
		countDown = 3;
		countDownWord.SetActive(true);
		showCountDown();
	}
	public void showCountDown(){
		// At zero it stops the animations, resets the count and hides the word before notifying
		// the scene.
		if(countDown<=0){
			ZENNEMEXUtils.nodeIt(countDownWord).stopAllActions();
			countDown = 3;
			countDownWord.SetActive(false);
			UIScene.INSTANCE.reiveCountDownFinished();
		}else{
			countDownWord.GetComponent<Text>().text = ""+countDown;
			SoundManager_JW.getInstance().playConcurrent("timer");

			countDownWord.transform.localScale = new Vector3(0.3f,0.3f,0.3f);
			// Each number takes 0.35 s to grow, 0.45 s to shrink and waits 0.2 s, so a count of 3
			// shows 3, 2 and 1 and finishes about 3 s after it starts.
			ZENNEMEXUtils.nodeIt(countDownWord).runAction(CCEaseOut.act(CCScaleTo.actionWithDuration_scale(0.35f,new Vector3(1,1,1))),CCEaseIn.act(CCScaleTo.actionWithDuration_scale(0.45f,new Vector3(0.3f,0.3f,0.3f))),CCDelayTime.act(0.2f),CCCallFunc.act(this,"showCountDown"));
			// This fade runs alongside the scale sequence on the same node.
			ZENNEMEXUtils.nodeIt(countDownWord).runAction(CCFadeIn.act(0.35f),CCFadeOut.act(0.45f));
			// Decremented after scheduling, so the next callback shows the lower number.
			countDown--;
		}
	}

	void refeshData(){
		
		
		
		allStarTxt.GetComponent<Text>().text = "0";
		
		
	}

	public void hideUI(){
		
		this.gameObject.SetActive(false);
	}
	/// <summary>
	/// Time of the last star gain in seconds since 1970, used to chain the pickup sounds.
	/// </summary>
	double lastEatStarTime= 0;
	int starSoundIndex = 1;

	public void addStarNum(int changeNum,bool isBig){

		if(changeNum>0){
			double thisFrameExact = this.timeIntervalSince1970();

			// Gains less than 1 s apart step through starlittle1 to starlittle6 and stay at 6; a
			// gap of 1 s or more goes back to starlittle1.
			if(thisFrameExact-lastEatStarTime>=1.0){
				starSoundIndex=1;
			}else {
				starSoundIndex++;
				if(starSoundIndex>6){
					starSoundIndex= 6;
				}
			}
			lastEatStarTime = thisFrameExact;

			SoundManager_JW.getInstance().playConcurrent("starlittle"+starSoundIndex);

		}
		

		int starHaveThisTime = UIScene.INSTANCE.starHaveThisTime;
		
		starHaveThisTime+=changeNum;
		// The total cannot go below zero. With 3 stars and changeNum -5, the total becomes 0,
		// realChangeNum is -3, and the pop-up shows "-3".
		if(starHaveThisTime<0){
			starHaveThisTime = 0;
		}
		int realChangeNum = starHaveThisTime-UIScene.INSTANCE.starHaveThisTime;

		UIScene.INSTANCE.starHaveThisTime = starHaveThisTime;

		allStarTxt.GetComponent<Text>().text = ""+UIScene.INSTANCE.starHaveThisTime;
		
		
		GameObject resObj = GameObject.Instantiate(addStarTxtRes);
		resObj.SetActive(true);
		// Placed beside the hidden template, with its transform copied from it.
		resObj.transform.SetParent(addStarTxtRes.transform.parent);
		
		ZENNEMEXUtils.copyTransform(resObj.transform,addStarTxtRes.transform);
		// Zero and positive changes show the requested number with a plus sign.
		if(changeNum>=0){
			resObj.GetComponent<Text>().text = "+"+changeNum;
		}else{
			resObj.GetComponent<Text>().text = ""+realChangeNum;
		}
		resObj.transform.localScale = new Vector3(0.1f,0.1f,0.1f);
		ZENNEMEXUtils.nodeIt(resObj).runAction(CCFadeIn.act(0.2f));
		Vector3 scale = new Vector3(2,2,2);
		if(isBig){
			scale = new Vector3(4,4,4);
		}
		// Grows from 0.1 to 2 (or 4 when isBig) in 0.3 s with an overshoot, then shrinks to 0.4.
		// It rises 80 units after 0.3 s and fades from 0.4 s, and it is destroyed at about 0.6 s.
		ZENNEMEXUtils.nodeIt(resObj).runAction(CCEaseOutBack.act(CCScaleTo.actionWithDuration_scale(0.3f,scale)),CCScaleTo.actionWithDuration_scale(0.2f,new Vector3(0.4f,0.4f,0.4f)));
		ZENNEMEXUtils.nodeIt(resObj).runAction(CCDelayTime.act(0.3f),CC3MoveTo.act(0.3f,resObj.transform.localPosition+new Vector3(0,80,0)));
		ZENNEMEXUtils.nodeIt(resObj).runAction(CCDelayTime.act(0.4f),CCFadeOut.act(0.2f),CCCallFunc.act(this,"destroyTex",resObj));
	}
	public void destroyTex(GameObject go){
		Destroy(go);
	}


	public GameObject darkOverlay;

	Color darkOriColor;

	public GameObject whiteLight;
	public void whiteLightComeIn(float dur){
		
		whiteLight.SetActive(true);
		
		CC3Node node = ZENNEMEXUtils.nodeIt(whiteLight);
		
		// Stopping first keeps a running come-out from deactivating the light when it finishes.
		node.stopAllActions();
		ZENNEMEXUtils.setAlphaTo(node,0);
		
		node.runAction(CCFadeTo.act(dur,1));
	}
	
	public void whiteLightComeOut(float dur){
		
		CC3Node node = ZENNEMEXUtils.nodeIt(whiteLight);
		
		node.stopAllActions();
		
		ZENNEMEXUtils.setAlphaTo(node,1);
		
		// The light is deactivated only after the fade to zero ends.
		node.runAction(CCFadeTo.act(dur,0),CCCallFunc.act(this,"hideWhiteLight"));
	}
	public void hideWhiteLight(){
	
		whiteLight.SetActive(false);
	}
}
