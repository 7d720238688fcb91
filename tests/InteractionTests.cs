using System;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using Xunit;

public static class TapRig
{
	public static readonly Vector2 centre = new Vector2(375, 667);

	public class Tapped : UIEvents
	{
		public int times;
		public override void triggerEvent() { this.times++; }
	}

	// The Shell scene, plus what UserInteractionHandler reads of UIScene. The UIScene sits on an object that is
	// never activated, so its Awake/Start (which need the whole scene) never run; INSTANCE, mainNavCamera.realCamera
	// and uiCamera are set by hand, as its Awake and the scene would. Both cameras look down +z from the origin.
	public static JWGameShell Boot()
	{
		TestHost.Fresh();
		JWGameShell shell = TestHost.BootShell();
		GameObject holder = new GameObject("UIScene");
		holder.SetActive(false);
		UIScene ui = holder.AddComponent<UIScene>();
		ui.mainNavCamera = holder.AddComponent<ZENNEMEXNavigatingCamera>();
		ui.mainNavCamera.realCamera = holder.AddComponent<Camera>();
		ui.uiCamera = new GameObject("UICamera").AddComponent<Camera>();
		UIScene.INSTANCE = ui;
		EngineHost.RunFrames(2);
		return shell;
	}

	// A Button3D with its collider in front of the cameras, on the UI layer unless told otherwise.
	public static T Button<T>(int priority, Action<T> setup = null, int layer = 5) where T : UIEvents
	{
		GameObject go = new GameObject("Button" + priority);
		go.SetActive(false);
		go.layer = layer;
		go.transform.localPosition = new Vector3(0, 0, 10);
		go.AddComponent<BoxCollider>();
		go.AddComponent<Button3D>().priority = priority;
		T ev = go.AddComponent<T>();
		if (setup != null) setup(ev);
		go.SetActive(true);
		return ev;
	}

	public static void Tap(Vector2 at)
	{
		if (EngineHost.platform == RuntimePlatform.Android)
		{
			EngineHost.SetTouches(new Touch { phase = TouchPhase.Began, position = at });
			EngineHost.Step();
			EngineHost.SetTouches(new Touch { phase = TouchPhase.Ended, position = at });
			EngineHost.Step();
			EngineHost.SetTouches();
		}
		else
		{
			EngineHost.SetMouse(at, true);
			EngineHost.Step();
			EngineHost.SetMouse(at, false);
			EngineHost.Step();
		}
	}

	public static void Tap() { Tap(centre); }

	// The message layer of UIScene: UIMessage with one box per EUIMessageWindowType, each with its text and background.
	public static UIMessage Messages()
	{
		GameObject go = new GameObject("UIMessage");
		go.SetActive(false);
		UIMessage messages = go.AddComponent<UIMessage>();
		messages.mesContainer = new GameObject("Container");
		messages.typePrefabs = new System.Collections.Generic.List<GameObject>();
		for (int i = 0; i < 5; i++)
		{
			GameObject box = new GameObject("Box" + i);
			new GameObject("MesText").AddComponent<Text>().transform.SetParent(box.transform, false);
			new GameObject("MesBgImage").AddComponent<Image>().transform.SetParent(box.transform, false);
			messages.typePrefabs.Add(box);
		}
		go.SetActive(true);
		return messages;
	}

	public static string Shown(UIMessage messages)
	{
		return messages.mesContainer.transform.GetChild(messages.mesContainer.transform.childCount - 1).Find("MesText").GetComponent<Text>().text;
	}
}

public class InteractionTests
{
	// Where two buttons overlap, a tap (mouse or touch) triggers the higher priority one only.
	[Theory]
	[InlineData(RuntimePlatform.LinuxPlayer)]
	[InlineData(RuntimePlatform.Android)]
	public void TapTriggersTheHigherPriorityButton(RuntimePlatform platform)
	{
		TapRig.Boot();
		EngineHost.platform = platform;
		TapRig.Tapped low = TapRig.Button<TapRig.Tapped>(1);
		TapRig.Tapped high = TapRig.Button<TapRig.Tapped>(5);
		TapRig.Tap();
		Assert.Equal(1, high.times);
		Assert.Equal(0, low.times);
		Assert.Empty(EngineHost.exceptions);
	}

	// An unfunctional button passes the tap on (here to a button in the game world); a miss, a drag, a disabled interface or no UIScene trigger nothing.
	[Fact]
	public void TapIsPassedOverOrIgnored()
	{
		TapRig.Boot();
		TapRig.Tapped low = TapRig.Button<TapRig.Tapped>(1, null, 0);
		TapRig.Tapped high = TapRig.Button<TapRig.Tapped>(5);
		high.GetComponent<Button3D>().isFunctional = false;
		TapRig.Tap();
		Assert.Equal(0, high.times);
		Assert.Equal(1, low.times);

		TapRig.Tap(new Vector2(5, 5));
		EngineHost.SetMouse(TapRig.centre, true);
		EngineHost.Step();
		UserInteractionHandler.getInstance().touchDeclaredByDrag();
		EngineHost.SetMouse(TapRig.centre, false);
		EngineHost.Step();
		UserInteractionHandler.getInstance().isUserInterfaceEnabled = false;
		TapRig.Tap();
		UserInteractionHandler.getInstance().isUserInterfaceEnabled = true;
		UIScene.INSTANCE = null;
		TapRig.Tap();
		Assert.Equal(1, low.times);
		Assert.Empty(EngineHost.exceptions);
	}

	static AudioSource[] Sources()
	{
		return SoundManager_JW.getInstance().GetComponents<AudioSource>();
	}

	// Button sounds and one-shots reach the one-shot source, a loop gets its own looping source once and stops; an unknown name is skipped.
	[Fact]
	public void OneShotsAndLoopsReachTheirSources()
	{
		TapRig.Boot();
		SoundManager_JW sound = SoundManager_JW.getInstance();
		TapRig.Button<TapRig.Tapped>(1);
		TapRig.Tap();
		sound.playConcurrent("starbig");
		sound.playConcurrent("no such sound");
		sound.playLoopedSound("no such sound");
		Assert.Equal(3, Sources()[1].oneShots.Count);
		sound.playLoopedSound("timer");
		sound.playLoopedSound("timer");
		Assert.Equal(3, Sources().Length);
		Assert.True(Sources()[2].loop);
		Assert.Equal(1f, Sources()[2].volume);
		sound.stopLoopedSound("timer");
		EngineHost.Step();
		Assert.Equal(2, Sources().Length);
		Assert.Empty(EngineHost.exceptions);
	}

	// A new background song fades the old one out and itself in; asking for the playing one changes nothing.
	[Fact]
	public void BackgroundMusicChangeFadesOutThenIn()
	{
		TapRig.Boot();
		SoundManager_JW sound = SoundManager_JW.getInstance();
		AudioSource music = Sources()[0];
		sound.setMusicVolumn(0.3f);
		sound.playBgMusic("bg1", true);
		Assert.Equal(0.3f, music.volume, 3);
		sound.setMusicVolumn(0.6f);
		Assert.Equal(0.6f, music.volume, 3);
		Assert.True(music.loop);
		sound.changeBgMusic("bg1");
		EngineHost.RunFrames(30);
		Assert.Equal(0.6f, music.volume, 3);
		sound.changeBgMusic("bg2");
		EngineHost.RunFrames(300);
		Assert.InRange(music.volume, 0.25f, 0.35f);
		EngineHost.RunFrames(320);
		Assert.InRange(music.volume, 0f, 0.05f);
		EngineHost.RunFrames(700);
		Assert.Equal(0.6f, music.volume, 2);
	}

	// Pausing the app mutes everything and stops time, resuming restores; not before the game has been entered.
	[Fact]
	public void PauseMutesAndResumeRestores()
	{
		JWGameShell shell = TapRig.Boot();
		SoundManager_JW sound = SoundManager_JW.getInstance();
		sound.playBgMusic("bg1", true);
		sound.playLoopedSound("timer");
		EngineHost.PauseApplication(true);
		Assert.False(Sources()[0].mute);
		Assert.Equal(1f, Time.timeScale);

		shell.isEnterGameFinished = true;
		EngineHost.PauseApplication(true);
		EngineHost.Step();
		Assert.True(Sources()[0].mute);
		Assert.True(Sources()[1].mute);
		Assert.False(Sources()[0].enabled);
		Assert.Equal(2, Sources().Length);
		Assert.Equal(0f, Time.timeScale);
		EngineHost.PauseApplication(false);
		Assert.False(Sources()[0].mute);
		Assert.False(Sources()[1].mute);
		Assert.True(Sources()[0].enabled);
		Assert.Equal(0.6f, Sources()[0].volume, 3);
		Assert.Equal(1f, Time.timeScale);
	}

	// The sound and music switches silence what they govern; mixer effects and pitch reach the mixer.
	[Fact]
	public void SwitchesSilenceAndMixerTakesEffects()
	{
		TapRig.Boot();
		SoundManager_JW sound = SoundManager_JW.getInstance();
		sound.playLoopedSound("timer");
		sound.setIsSoundOn(false);
		sound.playConcurrent("starbig");
		sound.playLoopedSound("wings");
		EngineHost.Step();
		Assert.Empty(Sources()[1].oneShots);
		Assert.Equal(2, Sources().Length);
		sound.setIsMusicOn(false);
		sound.playBgMusic("bg1", true);
		Assert.False(Sources()[0].loop);

		AudioMixer mixer = sound.musicMixer;
		sound.applyMusicAudioMixer("ui", 1f);
		Assert.Same(mixer.FindMatchingGroups("ui")[0], Sources()[0].outputAudioMixerGroup);
		Assert.Equal("end", mixer.currentSnapshot.name);
		sound.disableMusicMixer(1f);
		Assert.Equal("start", mixer.currentSnapshot.name);
		sound.changeSoundSpeed(2f);
		Assert.Equal(2f, mixer.parameters["MasterPitch"]);
		Assert.Equal(0.5f, mixer.parameters["PitchShift"]);
		sound.resetSoundSpeed();
		Assert.Equal(1f, mixer.parameters["PitchShift"]);
	}
}
