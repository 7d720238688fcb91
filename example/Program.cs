// The start: does the host's part of the game's Shell scene on the engine stand-in. It creates the
// scene's objects with the game's own classes, sets the inspector fields their Awake, Start and Update
// use, then runs frames. Usage: Example [frames] (default 300, five seconds at 60 frames a second).
using System;
using UnityEngine;
using UnityEngine.Audio;

public static class Program
{
	static T AddService<T>(GameObject shell, string name) where T : Component
	{
		GameObject go = new GameObject(name);
		go.transform.SetParent(shell.transform, false);
		return go.AddComponent<T>();
	}

	// The Shell scene's objects, inactive while they are put together (as a scene is before it wakes), then woken.
	public static JWGameShell BuildShell()
	{
		GameObject shell = new GameObject("Shell");
		shell.SetActive(false);
		JWGameShell gameShell = shell.AddComponent<JWGameShell>();
		shell.AddComponent<RemoteJSONHelper>();
		gameShell.debugInfoContainer = new GameObject("DebugInfo");
		gameShell.spriteSheets = new Sprite[0];

		AddService<SoundManager_JW>(shell, "SoundManager").musicMixer = new AudioMixer();
		AddService<UserInteractionHandler>(shell, "UserInteraction");
		AddService<IntegratedAdsNetWork>(shell, "Ads");
		AddService<Analytics_JW>(shell, "Analytics");
		AddService<IAPUtils_JW>(shell, "IAP");
		AddService<WHRateManager>(shell, "Rate");

		shell.SetActive(true);
		return gameShell;
	}

	public static int Main(string[] args)
	{
		int frames = args.Length > 0 ? int.Parse(args[0]) : 300;
		BuildShell();
		int ran = EngineHost.RunFrames(frames);
		Console.WriteLine("Ran " + ran + " frames" + (EngineHost.quitRequested ? "; the game quit." : "."));
		return EngineHost.exceptions.Count == 0 ? 0 : 1;
	}
}
