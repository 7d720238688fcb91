/*
 * Runs the startup chain after the splash. Awake hides the logo, and Start schedules the logo
 * animation at 0.1 s and loading of the loading-layer scene at 2 s. Once that scene is loaded,
 * this object passes itself to LoadingLayer as its delegate. The IBeginToLoadAnimationFinished
 * callback additively loads the Shell scene, and ILoadingProgressCompleted marks JWGameShell as
 * entered when it exists. finishHideSplash tears down the splash container and the temporary
 * camera, and does so only once.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LoadShell : CC3Node,ILoadingLayerDele{

	public GameObject tempCamera;
	public GameObject Logo;

	public GameObject splashContainer;
	private bool isShowed;

	public static LoadShell INSTANCE;

	void Awake()
	{
		INSTANCE = this;
		Logo.SetActive(false);
	}
	void Start ()
	{
		runAction(CCActions.cs(CCDelayTime.act(0.1f),CCCallFunc.act(this,"showLogo")));
		
		runAction(CCActions.cs(CCDelayTime.act(2f),CCCallFunc.act(this,"beginLoadLoadingLayer")));
	}
	
	public void showLogo()
	{
		Logo.SetActive(true);
		
		// The logo starts almost transparent at a tenth of its scale and grows back to full size
		// over 1.5 s. It fades in from 0.5 s, holds for 1.7 s and fades out, finishing 3.7 s after
		// this call.
		UnityEngine.Color c1=Logo.GetComponent<UnityEngine.UI.Image>().color;
		c1.a=0.01f;
		Logo.GetComponent<UnityEngine.UI.Image>().color=c1;
		//make it 0
		Vector3 sclae_oriT=Logo.transform.localScale;
		Logo.transform.localScale=Vector3.Scale(sclae_oriT, new Vector3(0.1f,0.1f,0.1f));
		
		ZENNEMEXUtils.nodeIt(Logo).runAction(CCEaseOutBack.act(CC3ScaleTo.act(1.5f,sclae_oriT)));
		ZENNEMEXUtils.nodeIt(Logo).runAction(CCActions.cs(CCDelayTime.act(0.5f),
			CCFadeIn.act(1f),
			CCDelayTime.act(1.7f),
			CCFadeOut.act(0.5f)));
		
		// Removes the splash-loader object, so LoadSplashScene.INSTANCE must already be set when
		// this runs.
		GameObject.Destroy(LoadSplashScene.INSTANCE.gameObject);
	}
	
	public void beginLoadLoadingLayer()
	{
		StartCoroutine(loadLoadingLayerUILevel());
	}

	IEnumerator loadLoadingLayerUILevel()
	{
		AsyncOperation async = SceneManager.LoadSceneAsync("LoadingLayerScene", LoadSceneMode.Additive);
		yield return async;
	
		// LoadingLayer.INSTANCE is read only 0.1 s after the additive load has completed.
		runAction(CCActions.cs(CCDelayTime.act(0.1f),CCCallFunc.act(this,"ShowLoadingLayer")));
	}
	
	public void ShowLoadingLayer()
	{
		LoadingLayer.INSTANCE.scheduleLoadingAni(this);
	}
	
	public void IBeginToLoadAnimationFinished()
	{
		loadShell();
	}
	
	public void ILoadingProgressCompleted()
	{
		if(JWGameShell.INSTANCE!=null)
		{
			JWGameShell.INSTANCE.isEnterGameFinished=true;
		}
	}
	
	public void loadShell()
	{
		StartCoroutine(loadUILevel());
	}
	
	IEnumerator loadUILevel()
	{
		AsyncOperation async = SceneManager.LoadSceneAsync("Shell", LoadSceneMode.Additive);
		yield return async;
	}
	
	public void finishHideSplash()
	{
		// Guarded so that repeated calls do nothing after the first teardown.
		if(!isShowed)
		{
			isShowed=true;
			splashContainer.SetActive(false);
			Logo.SetActive(false);
			GameObject.Destroy(splashContainer);
			GameObject.Destroy(tempCamera);
		}
	}
}
