/*
 * Drives gameplay scenarios end to end through a simulated engine. Each test resets the host,
 * boots the shell, builds a scene fixture and advances frames with EngineHost.Step or RunFrames,
 * then asserts on the game's singletons and static state. Title and Play are the shared entry
 * points. SceneFixture.segmentContents is called with each loaded segment's name and root, so
 * tests can plant blocks, stars, bosses and other objects in a chosen segment before the run
 * reaches it. Until polls a condition one step at a time within a frame budget, and most tests end
 * by checking that EngineHost.exceptions stayed empty.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GameplayTests
{
	const string Stars = "U(F*jjj3josfe3j(&*Y&F";
	/// <summary>
	/// Prefix for the model key of a skill level: the key is this string followed by the integer
	/// value of an ESkillType, as the BigStarBaseIncrease, DecreaseBadItems and Item_BackSpeedUp
	/// writes below build it.
	/// </summary>
	const string Skill = "jf9e89jj834fj^&Y87f9oi_";

	/// <summary>
	/// Creates a named child with the given component types through SceneFixture.Child and places
	/// it at a position local to the parent; the fixture builders below all go through it.
	/// </summary>
	static GameObject Put(GameObject parent, string name, Vector3 local, params Type[] components)
	{
		GameObject go = SceneFixture.Child(parent, name, components);
		go.transform.localPosition = local;
		return go;
	}

	/// <summary>
	/// Gives a planted object a box collider of the given size, so the character can touch it.
	/// </summary>
	static BoxCollider Box(GameObject go, Vector3 size)
	{
		BoxCollider b = go.AddComponent<BoxCollider>();
		b.size = size;
		return b;
	}

	// The title screen after a normal start (the opening already seen); contents fill loaded segments.
	static SceneObjects Title(Action<string, GameObject> contents = null, bool openingSeen = true)
	{
		// The host is reset first, then the opening flag and the static fields are set, and only
		// then is the shell booted, so the shell starts with these values in place.
		TestHost.Fresh();
		// With openingSeen the model value under this key is 1; OpeningStoryEndsInTutorialRun
		// passes false and later finds the same key at 1, written by the game itself.
		if (openingSeen) ZENNEMEXGameModel.getInstance().changeData_intValue("39@@bvsh56.65&(83ji2", 1);
		SceneContainer.showGuideState = 0;
		BadBoss.badBossInScene = null;
		LevelTitle.currentLevelTitle = null;
		TestHost.BootShell();
		SceneObjects s = SceneFixture.Build();
		// The contents callback is installed after Build, so it is called for segments loaded
		// during the frames that follow.
		SceneFixture.segmentContents = contents;
		EngineHost.RunFrames(3);
		return s;
	}

	// A run started from the title, driven until the character is inside the named segment.
	static SceneObjects Play(Action<string, GameObject> contents, string inside = "0_0_0")
	{
		// Play ignores Until's result, so it can return after 3000 steps without the character
		// reaching the segment; callers assert on state afterwards.
		SceneObjects s = Title(contents);
		UIFistScene.INSTANCE.playGame();
		Until(() => s.ui.inScene != null && s.ui.inScene.name == inside);
		return s;
	}

	static bool Until(Func<bool> done, int max = 3000)
	{
		// The condition is checked before every step and once more after the loop. A condition
		// that first holds after the last allowed step still counts as success, and with max 0
		// only the final check runs.
		for (int i = 0; i < max && !done(); i++) EngineHost.Step();
		return done();
	}

	static Action<string, GameObject> In(string segment, Action<GameObject> fill)
	{
		// The fill action runs only for the segment whose name matches exactly, and it runs again
		// each time that name loads.
		return (name, go) => { if (name == segment) fill(go); };
	}

	static Items Spawn(SceneObjects s, EItemType type, Vector3 at)
	{
		// The prefab is looked up in s.ui.items by the enum's integer value, so that list's order
		// must match EItemType. Tests spawn at (5,5,0) and hand the clone straight to eatAnItem,
		// or they spawn at the character's position to have it touched.
		GameObject go = UnityEngine.Object.Instantiate(s.ui.items[(int)type]);
		go.transform.position = at;
		return go.GetComponent<Items>();
	}

	static string Music()
	{
		// Reads SoundManager_JW's private instance fields by reflection. A queued nextBgMusic is
		// reported in preference to bgMusicName, which is only used when nextBgMusic is null.
		Func<string, object> field = n => typeof(SoundManager_JW).GetField(n, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(SoundManager_JW.getInstance());
		return (string)(field("nextBgMusic") ?? field("bgMusicName"));
	}

	static void Tap(Vector2 at)
	{
		// Press and release fall on separate frames: one step with the button down and one with it
		// up, so input code sees a down frame and then an up frame.
		EngineHost.SetMouse(at, true);
		EngineHost.Step();
		EngineHost.SetMouse(at, false);
		EngineHost.Step();
	}

	static GameObject Block(GameObject parent, Vector3 local)
	{
		// A 1 by 1 static block, 0.2 deep in z. Tests change blockType afterwards when they need
		// another kind, as the moving-block test does.
		GameObject b = Put(parent, "block", local);
		Box(b, new Vector3(1, 1, 0.2f));
		b.AddComponent<Blocks>().blockType = EblockType.eStaticBlock;
		return b;
	}

	static BadBoss Boss(GameObject segment, float catchSpeed = 1)
	{
		// The boss goes at local z 16 in the segment and gets the hair (Cloth) and animator
		// children it references. catchSpeed defaults to 1; the chapter-change test passes 0.
		GameObject boss = Put(segment, "boss", new Vector3(0.6f, 0.5f, 16));
		Box(boss, new Vector3(0.2f, 0.2f, 0.2f));
		BadBoss bb = boss.AddComponent<BadBoss>();
		bb.catchSpeed = catchSpeed;
		bb.hairGo = Put(boss, "hair", Vector3.zero, typeof(Cloth));
		bb.animatorGo = Put(boss, "ani", Vector3.zero, typeof(Animator));
		return bb;
	}

	static GameObject Star(GameObject parent, Vector3 local)
	{
		// A small collidable star with a mesh renderer and an eat-particle child.
		// canChangeToBigStar starts false, so it stays a normal star unless a test turns that on.
		GameObject go = Put(parent, "star", local, typeof(MeshRenderer));
		Box(go, new Vector3(0.1f, 0.1f, 0.1f));
		Stars st = go.AddComponent<Stars>();
		st.canChangeToBigStar = false;
		st.eatPar = Put(go, "eatPar", Vector3.zero, typeof(ParticleSystem));
		return go;
	}

	// Splash, logo, loading layer, shell and UIScene; UIScene's ready ends the loading, or the remote switch quits.
	[Theory]
	[InlineData(1, false)]
	[InlineData(0, true)]
	public void SplashLoadsShellAndEntersGameOrQuitsOnRemoteSwitch(int huawei, bool quits)
	{
		TestHost.Fresh();
		// A unique temp folder holds the remote settings: the repository's lostmaze.json and a
		// second file whose one integer field is the switch under test. The folder is served
		// through TestHost.ServeSettings.
		string folder = Path.Combine(Path.GetTempPath(), "remote-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(folder);
		File.Copy(Path.Combine(TestHost.RepoRoot, "stubs", "remote", "lostmaze.json"), Path.Combine(folder, "lostmaze.json"));
		// Per the InlineData pairs, the value 1 leads into the game and 0 leads to a quit request.
		File.WriteAllText(Path.Combine(folder, "huawei_lostmaze.json"), "{\"huawei\": " + huawei + "}");
		TestHost.ServeSettings(folder);
		SceneFixture.Hook();
		LoadShell loader = null;
		// The scene-loaded handler supplies scene content. Loading Shell boots the shell, and
		// loading SplashLoader builds a LoadShell object. That object is created inactive and
		// activated only after its camera, logo and splash fields are set, so LoadShell's startup
		// callbacks already see them filled.
		EngineHost.sceneLoaded += name =>
		{
			if (name == "Shell") TestHost.BootShell();
			if (name != "SplashLoader") return;
			GameObject go = new GameObject("SplashLoader");
			go.SetActive(false);
			loader = go.AddComponent<LoadShell>();
			loader.tempCamera = SceneFixture.Child(go, "tempCamera", typeof(Camera));
			loader.Logo = SceneFixture.Child(go, "Logo", typeof(Image));
			loader.splashContainer = SceneFixture.Child(go, "splash");
			go.SetActive(true);
		};
		GameObject splash = new GameObject("Splash");
		splash.AddComponent<LoadSplashScene>();
		// LoadSplashScene on a bare object starts the chain; 600 frames cover the whole load.
		EngineHost.RunFrames(600);

		Assert.Empty(EngineHost.exceptions);
		// Unity's overloaded == reports a destroyed object as null, so this asserts the splash
		// object was destroyed.
		Assert.True(splash == null);
		// Only the first four loads are compared; later title-segment loads are not part of this
		// check.
		Assert.Equal(new[] { "SplashLoader", "LoadingLayerScene", "Shell", "UIScene" }, EngineHost.scenesLoaded.Take(4));
		Assert.Equal(quits, EngineHost.quitRequested);
		Assert.Equal(!quits, JWGameShell.INSTANCE.isEnterGameFinished);
		// The splash container is still alive only on the quit path.
		Assert.Equal(quits, loader.splashContainer != null);
		Assert.Equal(1, LoadingLayer.INSTANCE.realProgress);
	}

	// The play button starts a run, or opens the chapter chooser once chapter 1 is unlocked.
	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void HomePlayButtonStartsRunOrOpensChapterChooser(bool chapterOneUnlocked)
	{
		SceneObjects s = Title();
		// Writing this key to 1 is how the test marks chapter 1 unlocked, before the button
		// exists.
		if (chapterOneUnlocked) ZENNEMEXGameModel.getInstance().changeData_intValue("F)I(KimomF9IHQ7G8R_1", 1);
		// The button sits at local x 200 on the title, scaled to 100 and put on layer 5, Unity's
		// built-in UI layer. The tap below aims 200 pixels right of screen centre, the same
		// offset.
		GameObject btn = Put(UIFistScene.INSTANCE.gameObject, "play", new Vector3(200, 0, 0), typeof(BoxCollider));
		btn.layer = 5;
		btn.transform.localScale = new Vector3(100, 100, 1);
		btn.AddComponent<Button3D>();
		btn.AddComponent<ButtonEvents>().eType = ButtonEventType.HomePlayBtn;
		Assert.True(UIFistScene.INSTANCE.gameObject.activeSelf);

		Tap(new Vector2(EngineHost.screenWidth / 2 + 200, EngineHost.screenHeight / 2));
		EngineHost.RunFrames(30);

		Assert.Empty(EngineHost.exceptions);
		// Exactly one outcome holds: either the run begins and the playing screen shows, or the
		// title and the chooser stay visible.
		Assert.Equal(!chapterOneUnlocked, s.ui.isGameBegin);
		Assert.Equal(chapterOneUnlocked, UIFistScene.INSTANCE.gameObject.activeSelf);
		Assert.Equal(chapterOneUnlocked, UISelectChapter.INSTANCE.gameObject.activeSelf);
		Assert.Equal(!chapterOneUnlocked, UIPlaying.INSTANCE.gameObject.activeSelf);
	}

	// Segments stream from Config.levels in order (tutorial, parts and their repeats, next chapter), music follows the chapter.
	[Fact]
	public void RunStreamsTutorialThenPartsThenChaptersWithChapterMusic()
	{
		// Every segment is given constantSpeed 30, so the run crosses the tutorial and two
		// chapters within the 6000-step budget.
		SceneObjects s = Title((name, go) => go.GetComponent<SceneContainer>().constantSpeed = 30);
		// loadTotorial set before realPlayGame makes the run open with the tutorial segments;
		// music is bg1 straight away.
		s.ui.loadTotorial = true;
		UIFistScene.INSTANCE.realPlayGame();
		Assert.Equal("bg1", Music());
		Assert.True(Until(() => EngineHost.scenesLoaded.Contains("2leveltitle"), 6000));
		Assert.Empty(EngineHost.exceptions);

		// Expected order: four tutorial segments, then chapter 0's parts with part 1 played twice
		// (0_1_0, 0_1_1 repeated), then 1leveltitle. Chapter 1 starts at 1_0_1, and its part 1
		// repeats in the same way. SkipWhile drops the loads made before the tutorial.
		string[] expected = { "-1Tuto1", "-1Tuto2", "-1Tuto3", "-1Tuto4", "0_0_0", "0_0_1", "0_1_0", "0_1_1", "0_1_0", "0_1_1",
			"1leveltitle", "1_0_1", "1_1_0", "1_1_1", "1_1_0", "1_1_1", "2leveltitle" };
		Assert.Equal(expected, EngineHost.scenesLoaded.SkipWhile(n => n != "-1Tuto1"));
		// While 2leveltitle is only loaded, the music is still bg2; bg3 is reported one step after
		// the character is inside it.
		Assert.Equal("bg2", Music());
		Assert.True(Until(() => s.ui.inScene.name == "2leveltitle"));
		EngineHost.Step();
		Assert.Equal("bg3", Music());
		// Passed segments are removed as the run goes on, leaving at most five under the segment
		// container.
		Assert.True(s.ui.allSceneContainer_GO.transform.childCount <= 5);
	}

	// A star raises the speed by one, to at least 2.5, capped by the chapter's maximum before any extra.
	[Fact]
	public void StarSpeedRisesWithFloorAndChapterCap()
	{
		SceneObjects s = Play(null);
		// Rows are start speed, extra, expected. Worked: 1 + 1 = 2 is raised to the floor 2.5; 5 +
		// 1 = 6; 9.5 + 1 = 10.5 is cut to this chapter's cap of 10; 10 with extra 2 becomes 12,
		// because the extra is added after the cap.
		float[,] cases = { { 1, 0, 2.5f }, { 5, 0, 6 }, { 9.5f, 0, 10 }, { 10, 2, 12 } };
		for (int i = 0; i < cases.GetLength(0); i++)
		{
			s.ui.speed = cases[i, 0];
			// The first argument is the character's current z.
			s.ui.starChangeSpeed(s.character.transform.position.z, cases[i, 1]);
			Assert.Equal(cases[i, 2], s.ui.speed, 3);
		}
		s.ui.speed = 5;
		// After gameQuit, a star leaves the speed untouched.
		s.ui.gameQuit();
		s.ui.starChangeSpeed(0, 0);
		Assert.Equal(5, s.ui.speed);
	}

	// Without stars the speed decays, turns back, darkens the screen and the pushed-back player dies.
	[Fact]
	public void SpeedDecaysUntilPushedBackAndDead()
	{
		SceneObjects s = Play(null);
		float before = s.ui.speed;
		// Decay is checked after 60 frames without stars.
		EngineHost.RunFrames(60);
		Assert.True(s.ui.speed < before);
		bool darkened = false;
		// darkened is latched on any step where backDarkDrop is active, because the overlay may be
		// off again by the time the run ends.
		Assert.True(Until(() => { darkened |= s.ui.backDarkDrop.activeSelf; return !s.ui.isGameBegin; }));

		Assert.Empty(EngineHost.exceptions);
		Assert.True(darkened);
		Assert.Equal(0, s.ui.speed);
		Assert.True(UIContinue.INSTANCE.gameObject.activeSelf);
		Assert.Contains("GameOver", UM_GameServiceManager.Instance.unlockedAchievements);
	}

	// A drag steers the character within its limits; off the run, a vertical swipe on the title opens the chapter chooser.
	[Fact]
	public void DragSteersWithinLimitsAndSwipeOnTitleOpensChooser()
	{
		SceneObjects s = Title();
		// A drag from (375,300) with y falling 12 pixels a step, 240 pixels in all, released on
		// the last frame. On the title this opens the chooser without starting a run.
		Vector2 p = new Vector2(375, 300);
		EngineHost.SetMouse(p, true);
		EngineHost.Step();
		for (int i = 1; i <= 20; i++)
		{
			EngineHost.SetMouse(p - new Vector2(0, 12 * i), true);
			EngineHost.Step();
		}
		EngineHost.SetMouse(p - new Vector2(0, 240), false);
		EngineHost.Step();
		Assert.True(UISelectChapter.INSTANCE.gameObject.activeSelf);
		Assert.False(s.ui.isGameBegin);

		UISelectChapter.INSTANCE.gameObject.SetActive(false);
		// Closing the chooser and starting directly puts the game into a run for the steering
		// half.
		UIFistScene.INSTANCE.realPlayGame();
		EngineHost.RunFrames(5);
		EngineHost.SetMouse(p, true);
		EngineHost.Step();
		float maxX = 0;
		// A 240-pixel drag to the right in 6-pixel steps. maxX keeps the furthest x reached, which
		// must stay within charcterPosLimit.x apart from a small float tolerance.
		for (int i = 1; i <= 40; i++)
		{
			EngineHost.SetMouse(p + new Vector2(6 * i, 0), true);
			EngineHost.Step();
			maxX = Mathf.Max(maxX, s.character.transform.localPosition.x);
		}
		EngineHost.SetMouse(p + new Vector2(240, 0), false);
		EngineHost.Step();

		Assert.Empty(EngineHost.exceptions);
		Assert.True(s.character.transform.localPosition.x > 0.5f);
		Assert.True(maxX <= s.ui.charcterPosLimit.x + 0.0001f);
		Assert.False(UISelectChapter.INSTANCE.gameObject.activeSelf);
	}

	// A star touched is pulled in and eaten; each star pays one plus the StarIncrease items held.
	[Theory]
	[InlineData(0, 1)]
	[InlineData(2, 3)]
	public void StarIsPulledInAndEaten(int starItems, int paid)
	{
		GameObject star = null;
		// The star is planted at local (0, -0.75, 3) in the first segment, the same offset the
		// blocks below use.
		SceneObjects s = Play(In("0_0_0", seg => star = Star(seg, new Vector3(0, -0.75f, 3))));
		// Each StarIncrease eaten directly adds one to the payout per star: 0 held pays 1, and 2
		// held pay 3.
		for (int i = 0; i < starItems; i++) PlayItemContainer.INSTANCE.eatAnItem(EItemType.StarIncrease, Spawn(s, EItemType.StarIncrease, new Vector3(5, 5, 0)));
		Assert.True(Until(() => s.ui.starHaveThisTime > 0, 600));
		Assert.Equal(paid, s.ui.starHaveThisTime);
		Assert.Equal("" + paid, UIPlaying.INSTANCE.allStarTxt.GetComponent<Text>().text);
		// On payment the star is reparented under eatingStarContainer, and within 100 more frames
		// it is destroyed.
		Assert.Equal(s.ui.eatingStarContainer.transform, star.transform.parent);
		EngineHost.RunFrames(100);
		Assert.True(star == null);
		Assert.Empty(EngineHost.exceptions);
	}

	// A star forced big becomes a BigStar item paying 10 per (1 + BigStarBaseIncrease level).
	[Theory]
	[InlineData(0, 10)]
	[InlineData(2, 30)]
	public void BigStarPaysMoreWithSkill(int level, int paid)
	{
		SceneObjects s = Play(In("0_0_0", seg =>
		{
			Stars st = Star(seg, new Vector3(0, -0.75f, 3)).GetComponent<Stars>();
			st.canChangeToBigStar = true;
			// Forcing the change makes this star turn big. The payout is 10 × (1 + level): level 0
			// gives 10, and level 2 gives 30.
			st.willForceToChangeToBigStar = true;
		}));
		// The skill level is written after the run has started but before the star is reached.
		ZENNEMEXGameModel.getInstance().changeData_intValue(Skill + (int)ESkillType.BigStarBaseIncrease, level);
		Assert.True(Until(() => s.ui.starHaveThisTime > 0, 600));
		Assert.Equal(paid, s.ui.starHaveThisTime);
		// The big-star popup shows the payout with a leading plus sign.
		Assert.Equal("+" + paid, UIShowBigStarScore.INSTANCE.numContainer.GetComponentInChildren<Text>().text);
		Assert.Empty(EngineHost.exceptions);
	}

	// Touching a balloon breaks it, it tints away and hides, its star is eaten and the balloon star goes.
	[Fact]
	public void BalloonBreaksAndItsStarIsEaten()
	{
		GameObject holder = null;
		BalloonStar bs = null;
		SceneObjects s = Play(In("0_0_0", seg =>
		{
			// The holder is the eBalloonStar block and carries the collider; the inner star's own
			// collider is destroyed below, so only the holder can be touched.
			holder = Put(seg, "balloonStar", new Vector3(0, -0.75f, 3));
			Box(holder, new Vector3(0.3f, 0.3f, 0.2f));
			holder.AddComponent<Blocks>().blockType = EblockType.eBalloonStar;
			bs = holder.AddComponent<BalloonStar>();
			bs.balloon = Put(holder, "balloon", Vector3.zero, typeof(MeshFilter), typeof(MeshRenderer));
			bs.boomPar = Put(holder, "boom", Vector3.zero, typeof(ParticleSystem));
			bs.breakBalloonMesh = new Mesh();
			bs.star = Star(holder, Vector3.zero);
			bs.star.GetComponent<Stars>().isBalloonStar = true;
			UnityEngine.Object.Destroy(bs.star.GetComponent<BoxCollider>());
		}));
		GameObject balloon = bs.balloon;
		// The material is captured before the break, so its colour can still be read after the
		// balloon is hidden.
		Material paint = balloon.GetComponent<MeshRenderer>().material;
		Assert.True(Until(() => s.ui.starHaveThisTime > 0, 600));
		Assert.Equal(1, s.ui.starHaveThisTime);
		// Breaking swaps the balloon's mesh to breakBalloonMesh.
		Assert.Same(bs.breakBalloonMesh, balloon.GetComponent<MeshFilter>().mesh);
		EngineHost.RunFrames(20);
		// Within 20 frames the _ColorMultiply tint reaches white with alpha 0, and the particles
		// and balloon are hidden.
		Assert.Equal(new Color(1, 1, 1, 0), paint.GetColor("_ColorMultiply"));
		Assert.False(bs.boomPar.activeSelf);
		Assert.False(balloon.activeSelf);
		EngineHost.RunFrames(100);
		Assert.True(holder == null);
		// Breaking a balloon does not end the run.
		Assert.True(s.ui.isGameBegin);
		Assert.Empty(EngineHost.exceptions);
	}

	// A moving block runs its out-and-back pattern; a block in the way kills on contact.
	[Fact]
	public void BlocksMoveByPatternAndKillOnContact()
	{
		GameObject mover = null;
		SceneObjects s = Play(In("0_0_0", seg =>
		{
			// The mover starts at local x -2 and travels to -1 and back. The timing vector (0.5,
			// 1, 0.5) and the 5 by 5 trigger range are passed as given.
			mover = Block(seg, new Vector3(-2, 0, 6));
			Blocks b = mover.GetComponent<Blocks>();
			b.blockType = EblockType.eMovingBlock_Return;
			b.movingToDes = new Vector3(-1, 0, 6);
			b.showMoveHideTime = new Vector3(0.5f, 1, 0.5f);
			b.actionTriggerRange = new Vector2(5, 5);
			// A second, static block at the usual offset is the one that kills the character.
			Block(seg, new Vector3(0, -0.75f, 7));
		}));
		float maxX = -2;
		bool backHome = false;
		Assert.True(Until(() =>
		{
			maxX = Mathf.Max(maxX, mover.transform.localPosition.x);
			// backHome is set only once x has reached about -1 and later falls below -1.99, so it
			// proves the return leg happened.
			backHome |= maxX > -1.01f && mover.transform.localPosition.x < -1.99f;
			return !s.ui.isGameBegin;
		}, 1200));
		Assert.Equal(-1, maxX, 2);
		Assert.True(backHome);
		Assert.True(UIContinue.INSTANCE.gameObject.activeSelf);
		// After death the character's figure container is hidden.
		Assert.False(s.character.characterFigContainer.activeSelf);
		Assert.Empty(EngineHost.exceptions);
	}

	// The boss waits, then chases the character and catches it.
	[Fact]
	public void BadBossChasesAndCatches()
	{
		SceneObjects s = Play(In("0_0_0", seg => Boss(seg)));
		Vector3 start = BadBoss.badBossInScene.transform.position;
		// Once its segment loads, the boss is reparented from the segment to flyingThingContainer.
		Assert.Same(s.ui.flyingThingContainer.transform, BadBoss.badBossInScene.transform.parent);
		Assert.True(Until(() => !s.ui.isGameBegin, 1200));
		Assert.True(UIContinue.INSTANCE.gameObject.activeSelf);
		Assert.Equal(start, BadBoss.badBossInScene.transform.localPosition);
		Assert.Empty(EngineHost.exceptions);
	}

	// A boss that follows the character past a chapter change falls away and goes; the next chapter's boss appears.
	[Fact]
	public void BadBossFallsAwayAfterChapterChange()
	{
		List<BadBoss> bosses = new List<BadBoss>();
		SceneObjects s = Title((name, go) =>
		{
			go.GetComponent<SceneContainer>().constantSpeed = 30;
			// Because && binds tighter than ||, the first clause plants a boss in 0_1_1 while none
			// exists. The second clause plants one in any segment that loads after the first boss
			// has been destroyed (Unity's == null), whatever its name.
			if (name == "0_1_1" && bosses.Count == 0 || bosses.Count == 1 && bosses[0] == null) bosses.Add(Boss(go, 0));
		});
		UIFistScene.INSTANCE.playGame();
		// The chapter has changed once currentLevel reports chapter 1.
		Assert.True(Until(() => s.ui.currentLevel != null && s.ui.currentLevel.chapter == 1, 6000));
		BadBoss first = bosses[0];
		Assert.Same(first, BadBoss.badBossInScene);
		Assert.True(Until(() => first == null, 3000));
		Assert.True(Until(() => BadBoss.badBossInScene != null, 3000));
		Assert.Same(bosses[1], BadBoss.badBossInScene);
		Assert.Empty(EngineHost.exceptions);
	}

	// The flying owl keeps ahead by its pattern until caught; birds fly off and go.
	[Fact]
	public void FlyThingAndBirdsMoveByPattern()
	{
		GameObject fly = null, bird = null;
		SceneObjects s = Play(In("0_0_0", seg =>
		{
			fly = Put(seg, "fly", new Vector3(0, -0.75f, 16));
			Box(fly, new Vector3(0.2f, 0.2f, 0.2f));
			FlyThing ft = fly.AddComponent<FlyThing>();
			ft.flyThing = Put(fly, "owl", Vector3.zero, typeof(Animation));
			ft.flyThing.GetComponent<Animation>().AddClip(new AnimationClip { length = 1 }, "owlstay");
			ft.flyThing.GetComponent<Animation>().AddClip(new AnimationClip { length = 1 }, "owlfly");
			// The three lists are parallel, one entry per pattern; only the first pattern has a
			// nonzero chance.
			ft.flyPatternsChance = new List<int> { 1, 0, 0 };
			ft.flyPatternsTime = new List<float> { 1, 1, 1 };
			ft.flyPatternsAmount = new List<float> { 90, 90, 0 };
			ft.WaitSlowDis = new Vector2(3, 1);
			ft.sprintTime = 1;
			bird = Put(seg, "bird", new Vector3(1, 1, 3), typeof(Animator));
			bird.AddComponent<BirdFlyAni>().moveDistance = new Vector3(0, 3, 0);
		}));
		// The owl registers itself as s.ui.flyingThing when its segment loads.
		Assert.Same(fly, s.ui.flyingThing);
		bool turned = false, ahead = false, birdFlew = false;
		Assert.True(Until(() =>
		{
			// Flags latch across steps: turned for a z rotation above 1 degree, ahead for world z
			// past 16.5, and birdFlew for the bird rising above local y 1.5. The loop ends when
			// the bird is destroyed.
			turned |= fly.transform.localEulerAngles.z > 1;
			ahead |= fly.transform.position.z > 16.5f;
			birdFlew |= bird != null && bird.transform.localPosition.y > 1.5f;
			return bird == null;
		}, 1500));
		Assert.True(turned && ahead && birdFlew);
		// Raising the segment's speed to 10 lets the character catch the owl; it is then destroyed
		// and flyingThing is cleared.
		s.ui.inScene.constantSpeed = 10;
		Assert.True(Until(() => fly == null, 900));
		Assert.Null(s.ui.flyingThing);
		Assert.True(s.ui.isGameBegin);
		Assert.Empty(EngineHost.exceptions);
	}

	// The first death offers the continue screen; once continued, a death goes to the score; both end on the score screen.
	[Theory]
	[InlineData(0)]
	[InlineData(1)]
	public void DeathOffersContinueOnceThenScore(int continued)
	{
		SceneObjects s = Play(In("0_0_0", seg => Block(seg, new Vector3(0, -0.75f, 3))));
		// continueTime 0 leads to the continue screen, and 1 skips it; the score screen follows
		// either way within 900 steps.
		UIContinue.INSTANCE.continueTime = continued;
		Assert.True(Until(() => !s.ui.isGameBegin, 600));
		// One extra step gives the continue screen its frame to appear after the run ends.
		EngineHost.Step();
		Assert.Equal(continued == 0, UIContinue.INSTANCE.gameObject.activeSelf);
		Assert.True(Until(() => UIScore.INSTANCE.gameObject.activeSelf, 900));
		Assert.False(UIPlaying.INSTANCE.gameObject.activeSelf);
		Assert.Empty(EngineHost.exceptions);
	}

	// A held God item is spent on a block death and the run resumes after the countdown.
	[Fact]
	public void GodItemIsSpentAndRunRevives()
	{
		SceneObjects s = Play(In("0_0_0", seg => Block(seg, new Vector3(0, -0.75f, 3))));
		PlayItemContainer.INSTANCE.eatAnItem(EItemType.God, Spawn(s, EItemType.God, new Vector3(5, 5, 0)));
		// addedTypes holds each slot's item type as an int, with -1 for an empty slot.
		Assert.Equal((int)EItemType.God, PlayItemContainer.INSTANCE.addedTypes[0]);
		Assert.True(Until(() => !s.ui.isGameBegin, 600));
		// The God item is spent at the moment of death, emptying slot 0.
		Assert.Equal(-1, PlayItemContainer.INSTANCE.addedTypes[0]);
		Assert.True(Until(() => s.ui.isGameBegin, 600));
		Assert.False(UIContinue.INSTANCE.gameObject.activeSelf);
		Assert.True(s.character.characterFigContainer.activeSelf);
		// The revived character is back at x 0.
		Assert.Equal(0, s.character.transform.position.x, 3);
		Assert.Empty(EngineHost.exceptions);
	}

	// A held BackJump is spent on a push-back and the run goes on at speed 8, with no continue screen.
	[Fact]
	public void BackJumpIsSpentOnPushBack()
	{
		SceneObjects s = Play(null);
		PlayItemContainer.INSTANCE.eatAnItem(EItemType.BackJump, Spawn(s, EItemType.BackJump, new Vector3(5, 5, 0)));
		// With no stars the run is pushed back, and the held BackJump is spent then, leaving slot
		// 0 at -1.
		Assert.True(Until(() => PlayItemContainer.INSTANCE.addedTypes[0] == -1));
		Assert.Equal(8, s.ui.speed, 1);
		EngineHost.RunFrames(60);
		Assert.True(s.ui.isGameBegin);
		Assert.False(UIContinue.INSTANCE.gameObject.activeSelf);
		Assert.Empty(EngineHost.exceptions);
	}

	// The item a container adds is weighted by skill levels (bad items thinned by the DecreaseBadItems skill) and filtered by kind.
	[Fact]
	public void ItemChoiceIsWeightedBySkillsAndFilteredByKind()
	{
		SceneObjects s = Title();
		Func<int, int, Dictionary<EItemType, int>> draw = (kind, n) =>
		{
			// Each call builds a new segment named after the kind and the current frame, so
			// repeated draws get distinct names.
			GameObject seg = SceneFixture.Segment("items" + kind + "_" + Time.frameCount).gameObject;
			List<GameObject> holders = new List<GameObject>();
			for (int i = 0; i < n; i++)
			{
				GameObject h = Put(seg, "holder", Vector3.zero);
				ItemContainer ic = h.AddComponent<ItemContainer>();
				// Ignoring the item chance makes every holder add exactly one item, so each holder
				// yields one count.
				ic.isMustAddItemIgnoreItemChance = true;
				ic.goodItem2_BadItem1_allItem0_NoDoorOrSkip3 = kind;
				holders.Add(h);
			}
			// One step lets each ItemContainer add its item before the types are counted.
			EngineHost.Step();
			return holders.Select(h => h.GetComponentInChildren<Items>().itemType).GroupBy(t => t).ToDictionary(g => g.Key, g => g.Count());
		};
		Dictionary<EItemType, int> plain = draw(0, 300);
		// With no skills, kind 0 yields only God and Die, with Die between a third and two thirds
		// of 300.
		Assert.Equal(new[] { EItemType.God, EItemType.Die }, plain.Keys.OrderBy(k => k));
		Assert.InRange(plain[EItemType.Die], 100, 200);

		ZENNEMEXGameModel.getInstance().changeData_intValue(Skill + (int)ESkillType.DecreaseBadItems, 5);
		// DecreaseBadItems at level 5 cuts Die to between 2 and 40 of 300.
		Assert.InRange(draw(0, 300)[EItemType.Die], 2, 40);

		ZENNEMEXGameModel.getInstance().changeData_intValue(Skill + (int)ESkillType.Item_BackSpeedUp, 1);
		Dictionary<EItemType, int> good = draw(2, 200);
		// With Item_BackSpeedUp at level 1, kind 2 gives God and BackJump, about half each. Kind 1
		// gives Die and DecreaseBackJump.
		Assert.Equal(new[] { EItemType.God, EItemType.BackJump }, good.Keys.OrderBy(k => k));
		Assert.InRange(good[EItemType.BackJump], 60, 140);
		Assert.Equal(new[] { EItemType.Die, EItemType.DecreaseBackJump }, draw(1, 100).Keys.OrderBy(k => k));
		Assert.Empty(EngineHost.exceptions);
	}

	// Each item type touched has its effect on slots, stars, speed, suction and level.
	[Fact]
	public void ItemEffectsPerType()
	{
		SceneObjects s = Play(null);
		PlayItemContainer slots = PlayItemContainer.INSTANCE;
		Action<EItemType> eat = t =>
		{
			// An item spawned at the character's position is touched and eaten on the next step.
			Spawn(s, t, s.character.transform.position);
			EngineHost.Step();
		};
		eat(EItemType.StarIncrease);
		eat(EItemType.StarIncrease);
		Assert.Equal(2, s.ui.starItemIncreaseNumber);
		s.ui.starHaveThisTime = 100;
		s.ui.speed = 6;
		eat(EItemType.StarDecrease);
		Assert.Equal(1, s.ui.starItemIncreaseNumber);
		// With 100 stars and speed 6, StarDecrease adds 3 × Macros.blackStarNum to the stars,
		// removes one StarIncrease level and drops the speed to 2.5 or less.
		Assert.Equal(100 + 3 * Macros.blackStarNum, s.ui.starHaveThisTime);
		Assert.True(s.ui.speed <= 2.5f);
		eat(EItemType.SuckDistanceIncrease);
		Assert.Equal(0.22f, s.ui.suckStarDistance, 3);
		eat(EItemType.God);
		// Slots fill in eating order; the second StarIncrease shares the first slot, and
		// StarDecrease takes none.
		Assert.Equal(new[] { (int)EItemType.StarIncrease, (int)EItemType.SuckDistanceIncrease, (int)EItemType.God, -1 }, slots.addedTypes);
		eat(EItemType.Die);
		eat(EItemType.SuckDistanceDecrease);
		// After Die and SuckDistanceDecrease, only the StarIncrease slot remains and suction is
		// back to 0.
		Assert.Equal(new[] { (int)EItemType.StarIncrease, -1, -1, -1 }, slots.addedTypes);
		Assert.Equal(0, s.ui.suckStarDistance);

		eat(EItemType.SkipLevel);
		Assert.True(s.character.isSkippingLevel);
		// SkipLevel carries the run on to chapter 1's title segment.
		Assert.True(Until(() => EngineHost.scenesLoaded.Contains("1leveltitle"), 200));
		Assert.True(Until(() => s.ui.inScene != null && s.ui.inScene.name == "1leveltitle" && s.ui.isGameBegin, 600));
		Assert.Empty(EngineHost.exceptions);
	}

	// The "stars turn big" item eaten before the next segment loads turns the stars ahead big and fades.
	[Fact]
	public void StarsTurnBigBeforeNextSegmentLoads()
	{
		List<GameObject> stars = new List<GameObject>();
		SceneObjects s = Play(In("0_0_0", seg => stars.Add(Star(seg, new Vector3(1, 0, 6)))));
		// At the moment the item is eaten, no segment is yet placed ahead of the current one.
		Assert.Null(s.ui.allSceneContainer_GO.transform.Cast<Transform>().FirstOrDefault(t => t.position.z > s.ui.inScene.transform.position.z));
		Items item = Spawn(s, EItemType.ChangeNormalStarToBigStar, s.character.transform.position);
		EngineHost.RunFrames(60);
		// The eaten item's appearance fades to alpha 0, and the star ahead gains an ItemContainer.
		Assert.Equal(0, item.appearence.GetComponent<MeshRenderer>().material.color.a);
		Assert.NotNull(stars[0].GetComponent<ItemContainer>());
		Assert.Empty(EngineHost.exceptions);
	}

	// A door stops game time, zooms, inserts a good random scene for the first doors, then gives back full time, speed and the playing screen.
	[Fact]
	public void DoorChainInsertsRandomSceneAndRestores()
	{
		SceneObjects s = Play(null);
		Spawn(s, EItemType.Door, s.character.transform.position);
		EngineHost.Step();
		Assert.False(UIPlaying.INSTANCE.gameObject.activeSelf);
		// The door hides the playing screen and sets the time-scale target to 0 at once;
		// gamePlayTimeScale reaches 0 later.
		Assert.Equal(0, s.ui.desGameTimeScale);
		Assert.True(Until(() => EngineHost.scenesLoaded.Any(n => n.StartsWith("ran_")), 400));
		Assert.Equal(0, s.ui.gamePlayTimeScale);
		string inserted = EngineHost.scenesLoaded.First(n => n.StartsWith("ran_"));
		// The inserted ran_ scene name contains neither "bad" nor "worst".
		Assert.DoesNotContain("bad", inserted);
		Assert.DoesNotContain("worst", inserted);
		// After this single door, the model value under this key is 1.
		Assert.Equal(1, ZENNEMEXGameModel.getInstance().getIntData("SF89ufj43(*U.,m<><k;l"));
		Assert.True(Until(() => UIPlaying.INSTANCE.gameObject.activeSelf, 300));
		// The target returns to 1 when the playing screen comes back, and gamePlayTimeScale
		// follows within 10 frames.
		Assert.Equal(1, s.ui.desGameTimeScale);
		EngineHost.RunFrames(10);
		Assert.Equal(1, s.ui.gamePlayTimeScale);
		Assert.True(s.ui.isGameBegin);
		Assert.Empty(EngineHost.exceptions);
	}

	// Slots hold up to nine of a kind in four places; using one shifts the rest; an item not held is not used.
	[Fact]
	public void HeldItemSlotsCountCapAndShift()
	{
		SceneObjects s = Play(null);
		PlayItemContainer slots = PlayItemContainer.INSTANCE;
		// Eleven God items leave a count of 9 in slot 0; the BackJump goes to the next slot.
		for (int i = 0; i < 11; i++) slots.eatAnItem(EItemType.God, Spawn(s, EItemType.God, new Vector3(5, 5, 0)));
		slots.eatAnItem(EItemType.BackJump, Spawn(s, EItemType.BackJump, new Vector3(5, 5, 0)));
		Assert.Equal(9, slots.addedNum[0]);
		Assert.Equal("9", slots.items[0].GetComponentInChildren<Text>().text);
		// Using a type that is not held returns false and changes nothing.
		Assert.False(slots.checkAndUseOneItem(EItemType.StarIncrease));
		// Nine uses empty the God slot, and BackJump shifts into slot 0 with its own count of 1.
		for (int i = 0; i < 9; i++) Assert.True(slots.checkAndUseOneItem(EItemType.God));
		Assert.False(slots.checkAndUseOneItem(EItemType.God));
		Assert.Equal(new[] { (int)EItemType.BackJump, -1, -1, -1 }, slots.addedTypes);
		Assert.Equal("1", slots.items[0].GetComponentInChildren<Text>().text);
		// The first item use unlocks this achievement.
		Assert.Contains("FirstItemUse", UM_GameServiceManager.Instance.unlockedAchievements);
		EngineHost.RunFrames(5);
		Assert.Empty(EngineHost.exceptions);
	}

	// On a phone, a press harder than 6 held for 15 frames spends a BackJump and throws the run forward; a light press does not.
	[Fact]
	public void HardPressSpendsBackJump()
	{
		SceneObjects s = Play(null);
		// Pressure is only read on a phone platform, so the platform is switched after the run has
		// started.
		EngineHost.platform = RuntimePlatform.Android;
		PlayItemContainer.INSTANCE.eatAnItem(EItemType.BackJump, Spawn(s, EItemType.BackJump, new Vector3(5, 5, 0)));
		// Pressure 5 held for 20 frames does not spend the item.
		Touch t = new Touch { phase = TouchPhase.Stationary, position = new Vector2(375, 300), pressure = 5 };
		EngineHost.SetTouches(t);
		EngineHost.RunFrames(20);
		Assert.Equal(1, PlayItemContainer.INSTANCE.addedNum[0]);
		t.pressure = 7;
		EngineHost.SetTouches(t);
		// At pressure 7, fourteen frames still leave the item held, and the fifteenth step spends
		// it; afterwards the speed is above 7.
		EngineHost.RunFrames(14);
		Assert.Equal(1, PlayItemContainer.INSTANCE.addedNum[0]);
		EngineHost.Step();
		Assert.Equal(-1, PlayItemContainer.INSTANCE.addedTypes[0]);
		Assert.True(s.ui.speed > 7);
		Assert.Empty(EngineHost.exceptions);
	}

	// Tutorial segments show guide 2 on entering -1Tuto3, guide 3 after -1Tuto4 (slowing to 3), gates open on approach.
	[Fact]
	public void TutorialGuidesShowInOrderAndGatesOpen()
	{
		List<GameObject> gates = new List<GameObject>();
		SceneObjects s = Title((name, go) =>
		{
			// Speed 20 on every segment; only -1Tuto1 gets the gate, at local z 5, with two
			// animated halves.
			go.GetComponent<SceneContainer>().constantSpeed = 20;
			if (name != "-1Tuto1") return;
			TutorGate g = Put(go, "gate", new Vector3(0, 0, 5)).AddComponent<TutorGate>();
			g.gate1 = Put(go, "gate1", Vector3.zero, typeof(Animation));
			g.gate2 = Put(go, "gate2", Vector3.zero, typeof(Animation));
			foreach (GameObject a in new[] { g.gate1, g.gate2 }) a.GetComponent<Animation>().AddClip(new AnimationClip { length = 1 }, "gateopen");
			gates.Add(g.gate1);
			gates.Add(g.gate2);
		});
		s.ui.loadTotorial = true;
		UIFistScene.INSTANCE.realPlayGame();
		List<GameObject> guides = UIGuide.INSTANCE.guides;
		Assert.True(Until(() => s.ui.inScene != null && s.ui.inScene.name == "-1Tuto2"));
		// By the time -1Tuto2 is entered, both halves are playing gateopen.
		Assert.All(gates, g => Assert.Equal("gateopen", g.GetComponent<Animation>().playing));
		Assert.False(guides[2].activeSelf);
		Assert.True(Until(() => s.ui.inScene.name == "-1Tuto3"));
		Assert.True(guides[2].activeSelf);
		// Entering -1Tuto3 shows guide 2, sets showGuideState to 1 and sets the time target to 0.
		Assert.Equal(1, SceneContainer.showGuideState);
		Assert.Equal(0, s.ui.desGameTimeScale);
		Assert.True(Until(() => s.ui.inScene.name == "0_0_0"));
		Assert.True(guides[3].activeSelf);
		// Entering 0_0_0 shows guide 3 with state 2; within 400 steps it hides and the time target
		// is back at 1.
		Assert.Equal(2, SceneContainer.showGuideState);
		Assert.True(Until(() => !guides[3].activeSelf, 400));
		Assert.Equal(1, s.ui.desGameTimeScale);
		Assert.Empty(EngineHost.exceptions);
	}

	// In a tutorial segment, being pushed back shows guide 1 instead of dying; a block revives and shows guide 2.
	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void TutorialDeathsTeachInsteadOfEnding(bool byBlock)
	{
		SceneObjects s = Title((name, go) =>
		{
			// With byBlock, a block at local z 4 in -1Tuto1 is the death; otherwise the character
			// is pushed back.
			if (name == "-1Tuto1" && byBlock) Block(go, new Vector3(0, -0.75f, 4));
		});
		s.ui.loadTotorial = true;
		UIFistScene.INSTANCE.realPlayGame();
		Assert.True(Until(() => s.ui.inScene != null && s.ui.inScene.name == "-1Tuto1"));
		// A block death shows guide 2 and a push-back shows guide 1; the 2500 steps give the speed
		// time to decay.
		int guide = byBlock ? 2 : 1;
		Assert.True(Until(() => UIGuide.INSTANCE.guides[guide].activeSelf, 2500));
		// The run resumes without the continue screen.
		Assert.True(Until(() => s.ui.isGameBegin, 600));
		Assert.False(UIContinue.INSTANCE.gameObject.activeSelf);
		Assert.Empty(EngineHost.exceptions);
	}

	// The owl flies its path in and points at the character or upgrade screen.
	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void GuideOwlFliesInAndShowsAlert(bool character)
	{
		Title();
		GuideOwl.INSTANCE.showOwlGuideAni(character);
		// Either alert ends the wait; the flag then decides which one is shown.
		Assert.True(Until(() => GuideOwl.INSTANCE.characterAlert.activeSelf || GuideOwl.INSTANCE.upgradeAlert.activeSelf, 600));
		Assert.Equal(character, GuideOwl.INSTANCE.characterAlert.activeSelf);
		// The owl comes to rest at this fixed local position with its Animator's stay bool set.
		Assert.Equal(new Vector3(-0.122f, -0.805f, 1.206f), GuideOwl.INSTANCE.transform.localPosition);
		Assert.True(GuideOwl.INSTANCE.aniContainer.GetComponent<Animator>().bools["stay"]);
		Assert.Empty(EngineHost.exceptions);
	}

	// A first launch plays the opening story, which ends by flying into a tutorial run.
	[Fact]
	public void OpeningStoryEndsInTutorialRun()
	{
		OpAni op = null;
		SceneObjects s = Title(In("OP", go =>
		{
			op = Put(go, "opening", Vector3.zero).AddComponent<OpAni>();
			op.scenes = new List<GameObject> { Put(go, "summer", Vector3.zero, typeof(Image)), Put(go, "winter", Vector3.zero, typeof(Image)), Put(go, "night", Vector3.zero, typeof(Image)) };
			op.owl = Put(go, "owl", Vector3.zero, typeof(FixLoc));
			op.owl.GetComponent<FixLoc>().enabled = false;
			Put(op.owl, "owlFigure", Vector3.zero, typeof(Animator));
			op.window = Put(go, "window", Vector3.zero, typeof(MeshRenderer));
			op.snowPar = Put(go, "snow", Vector3.zero, typeof(ParticleSystem));
			op.singalPar = Put(go, "signal", Vector3.zero, typeof(ParticleSystem));
			op.chair = Put(go, "chair", Vector3.zero);
			op.wheel = Put(go, "wheel", Vector3.zero);
		}), false);
		Assert.Contains("OP", EngineHost.scenesLoaded);
		Assert.DoesNotContain("UIMain", EngineHost.scenesLoaded);
		Assert.Equal(1, ZENNEMEXGameModel.getInstance().getIntData("39@@bvsh56.65&(83ji2"));
		EngineHost.RunFrames(60);
		// After 60 frames the intro is in state 1, the title is hidden and the character has the
		// sitstay trigger.
		Assert.Equal(1, s.ui.beginAniState);
		Assert.False(UIFistScene.INSTANCE.gameObject.activeSelf);
		Assert.Contains("sitstay", s.character.allCharacterFigures[0].GetComponent<Animator>().triggers);
		// State 3 has the third scene showing.
		Assert.True(Until(() => s.ui.beginAniState == 3, 900));
		Assert.True(op.scenes[2].activeSelf);
		Assert.True(Until(() => s.ui.isGameBegin, 1200));
		Assert.False(op.scenes[0].activeSelf || op.scenes[1].activeSelf);
		// When the run begins, the state is 1000 and the first two scenes are hidden.
		Assert.Equal(1000, s.ui.beginAniState);
		// The owl either has FixLoc enabled again or is parented to the character.
		Assert.True(op.owl.GetComponent<FixLoc>().enabled || op.owl.transform.parent == s.character.transform);
		Assert.True(Until(() => EngineHost.scenesLoaded.Contains("-1Tuto1"), 600));
		Assert.Empty(EngineHost.exceptions);
	}

	// A segment's stretched scale keeps its random mirror; only z becomes the chapter's distance factor.
	[Fact]
	public void SegmentStretchKeepsMirror()
	{
		SceneObjects s = Title((name, go) =>
		{
			// Every segment is scaled (2,1,1) with the random mirror on.
			go.transform.localScale = new Vector3(2, 1, 1);
			go.GetComponent<SceneContainer>().willRandomFilpX = true;
		});
		// currentLevel is set to chapter 3's first part before the segments are built.
		s.ui.currentLevel = Config.getInstance().levels[3][0][0];
		// Forty segments are built so that both mirror signs appear.
		List<SceneContainer> made = Enumerable.Range(0, 40).Select(i => SceneFixture.Segment("3_0_" + i)).ToList();
		// Each segment keeps x at ±2 and y at 1 while z becomes 1.3, and levelLength becomes 14 ×
		// 1.3 = 18.2.
		Assert.All(made, sc => Assert.Equal(new Vector3(2, 1, 1.3f), new Vector3(Mathf.Abs(sc.transform.localScale.x), sc.transform.localScale.y, sc.transform.localScale.z)));
		Assert.Contains(made, sc => sc.transform.localScale.x < 0);
		Assert.Contains(made, sc => sc.transform.localScale.x > 0);
		Assert.All(made, sc => Assert.Equal(14 * 1.3f, sc.levelLength, 3));
		// UIMain is stretched neither way: length 14 and z scale 1.
		SceneContainer main = SceneFixture.Segment("UIMain");
		Assert.Equal(14, main.levelLength);
		Assert.Equal(1, main.transform.localScale.z);
	}

	// The camera turns the short way to its angle and settles there, past 0 and to a negative angle alike.
	[Fact]
	public void CameraTurnsTheShortWayAndSettles()
	{
		SceneObjects s = Title();
		// Target -10: after 30 frames the angle lies between 350 and 360, having passed through 0
		// rather than the long way, and it settles at 350, which is -10 as a Euler angle.
		s.camera.desCameraDirection = new Vector3(0, 0, -10);
		EngineHost.RunFrames(30);
		Assert.InRange(s.camera.transform.localEulerAngles.z, 350f, 360f);
		EngineHost.RunFrames(600);
		Assert.Equal(350f, s.camera.transform.localEulerAngles.z, 0);
		// Target 10 turns back through 0 and settles at 10.
		s.camera.desCameraDirection = new Vector3(0, 0, 10);
		EngineHost.RunFrames(600);
		Assert.Equal(10f, s.camera.transform.localEulerAngles.z, 0);
		Assert.Empty(EngineHost.exceptions);
	}
}
