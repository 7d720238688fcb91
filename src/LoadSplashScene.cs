/*
 * Stores itself as the static instance and, 0.3 s after Start, additively loads the SplashLoader
 * scene; LoadShell later destroys this object.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class LoadSplashScene : CC3Node {

	public static LoadSplashScene INSTANCE;
	
	void Start ()
	{
		INSTANCE=this;
		runAction(CCActions.cs(CCDelayTime.act(0.3f),CCCallFunc.act(this,"loadSplash")));
	}
	
	public void loadSplash()
	{
		StartCoroutine(loadUISplashLoader());
	}

	IEnumerator loadUISplashLoader()
	{
	
		AsyncOperation async = SceneManager.LoadSceneAsync("SplashLoader", LoadSceneMode.Additive);
		yield return async;
	}

}
