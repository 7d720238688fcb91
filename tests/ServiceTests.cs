/*
 * Drives the game's service code through the test rig: leaderboards and sign-in, achievements,
 * sharing, the rate prompt, ads, analytics, and the message box with its Android quit flow. Every
 * test starts from a freshly booted engine world, either through the rig's boot or through the
 * Fresh and BootShell helpers. Static recorders are cleared before they are checked. Each test
 * then acts through a tap, a scheduled action or a direct call, advances frames, and asserts on
 * those recorders, the save data and the captured logs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class ServiceTests
{
	/// <summary>
	/// The leading space separates the link from the translated share words, because the tests
	/// build the expected text as translation plus this constant.
	/// </summary>
	const string ShareUrl = " http://play.google.com/store/apps/details?id=com.example.lostmaze";

	public class AdsCaller : IProtocolOfAdsManger
	{
		/// <summary>
		/// Each entry is the ad result followed by its type, so a successful revive ad records
		/// "True Revive".
		/// </summary>
		public List<string> results = new List<string>();
		public void adsFinished(bool isOk, AdsType type) { this.results.Add(isOk + " " + type); }
	}

	public class GameKit : IProtocolOfGameKit
	{
		/// <summary>
		/// Counts sign-in requests; disabling is ignored because no test checks it.
		/// </summary>
		public int enabled;
		public void enabelGameKit() { this.enabled++; }
		public void disableGameKit() { }
	}

	/// <summary>
	/// The tests treat this value as seconds, subtracting hours as multiples of 3600.
	/// </summary>
	static double Now() { return new object().timeIntervalSince1970(); }

	/// <summary>
	/// Counts every captured log line that contains part, so an expected 1 means exactly one
	/// matching line since the engine was last reset.
	/// </summary>
	static int Logged(string part) { return EngineHost.logs.FindAll(l => l.Contains(part)).Count; }

	// The rank button (ButtonEvents Openrank or openLeaderBoard) asks for the leaderboards and, when signed out, signs in a second later.
	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void RankButtonShowsLeaderboardsAndReconnects(bool viaButtonEvents)
	{
		TapRig.Boot();
		// Starting signed out is what makes the rank button schedule a sign-in.
		UM_GameServiceManager.Instance.ConnectionSate = UM_ConnectionState.DISCONNECTED;
		if (viaButtonEvents) TapRig.Button<ButtonEvents>(0, b => b.eType = ButtonEventType.Openrank);
		else TapRig.Button<openLeaderBoard>(0);
		TapRig.Tap();
		Assert.Equal(1, Logged("leaderboards UI asked for (DISCONNECTED)"));
		// Still disconnected right after the tap, which shows the sign-in is delayed rather than
		// immediate.
		Assert.Equal(UM_ConnectionState.DISCONNECTED, UM_GameServiceManager.Instance.ConnectionSate);
		// Enough frames for the delayed sign-in to run.
		EngineHost.RunFrames(70);
		Assert.Equal(UM_ConnectionState.CONNECTED, UM_GameServiceManager.Instance.ConnectionSate);
		Assert.Empty(EngineHost.exceptions);
	}

	// A chapter title's description unlocks that chapter's achievement (the last one endless mode) and marks it passed; the first chapter unlocks none.
	[Theory]
	[InlineData(0, null, null)]
	[InlineData(2, "FinishChapter2", "F)I(KimomF9IHQ7G8R_2")]
	[InlineData(6, "UnlockEndlessMode", "af98ujwefU*(FEniif23n4@#F")]
	public void ChapterTitleUnlocksItsAchievement(int chapter, string achievement, string savedKey)
	{
		TapRig.Boot();
		UIMessage messages = TapRig.Messages();
		GameObject go = new GameObject("LevelTitle");
		// The object is left inactive so Unity runs none of the component's own callbacks, and
		// only the scheduled showLevelDes call drives it.
		go.SetActive(false);
		LevelTitle title = go.AddComponent<LevelTitle>();
		title.chapterIndex = chapter;
		title.levelDes = "chapter2des";
		// Cleared so the list comparison sees only this test's unlocks; for chapter 0 it must stay
		// empty.
		UM_GameServiceManager.Instance.unlockedAchievements.Clear();
		// Calls showLevelDes after a 0.1 second delay, and the ten frames that follow let the
		// delay expire.
		CC3Node.nodeWithName("caller").runAction(CCDelayTime.act(0.1f), CCCallFunc.act(title, "showLevelDes"));
		EngineHost.RunFrames(10);
		Assert.Equal(achievement == null ? new List<string>() : new List<string> { achievement }, UM_GameServiceManager.Instance.unlockedAchievements);
		if (savedKey != null) Assert.Equal(1, ZENNEMEXGameModel.getInstance().getIntData(savedKey));
		// The message shows the translated description, not the raw key.
		Assert.Equal(Config.getLanFoStr("chapter2des"), TapRig.Shown(messages));
		Assert.Empty(EngineHost.exceptions);
	}

	public void ScoreCallback(string s) { }

	// Scores reach the platform board only once signed in (the first try signs in), and the community board only with a callback.
	[Fact]
	public void ScoresReachTheBoards()
	{
		JWGameShell shell = TapRig.Boot();
		GameCenterUtilies center = GameCenterUtilies.getInstance();
		GameKit kit = new GameKit();
		center.isAuthed = false;
		center.@delegate = kit;
		// The score table is static, so a stale entry from another test would defeat the first
		// ContainsKey check.
		Social.reportedScores.Remove("TopBest");
		// Signed out, so this call only asks the delegate to enable sign-in and reports nothing.
		center.updateValueToLeaderBoards_withIdentifier(120, "TopBest");
		Assert.Equal(1, kit.enabled);
		Assert.False(Social.reportedScores.ContainsKey("TopBest"));
		// The test never sets isAuthed itself, so this report succeeding shows that the first
		// call's sign-in left the centre authorised.
		center.updateValueToLeaderBoards_withIdentifier(120, "TopBest");
		Assert.Equal(120, Social.reportedScores["TopBest"]);
		center.showLeaderboard();
		Assert.Equal(1, Logged("Social.ShowLeaderboardUI"));

		KTLeaderboardCommon.ReportScore(150, "Endless", "run", shell, this.ScoreCallback);
		// Without a callback no report is made, so no "reportScore(160" line is logged.
		KTLeaderboardCommon.ReportScore(160, "Endless", "run", shell, null);
		Assert.Equal(1, Logged("reportScore(150, Endless, run, Shell, ScoreCallback)"));
		Assert.Equal(0, Logged("reportScore(160"));
	}

	// Each share button type hands the translated words and link to its share path.
	[Theory]
	[InlineData(eShareType.native, null)]
	[InlineData(eShareType.tw, null)]
	[InlineData(eShareType.fb, "https://www.facebook.com/examplestudio/")]
	[InlineData(eShareType.rate, shareButton.androdUrl)]
	public void ShareButtonSharesByItsType(eShareType type, string url)
	{
		TapRig.Boot();
		NativeShare.sharedTexts.Clear();
		UM_ShareUtility.lastTwitterText = null;
		// The two-by-two texture gives the Twitter path an image, which is then checked by
		// reference.
		UIScene.INSTANCE.SharePic = new Texture2D(2, 2);
		TapRig.Button<shareButton>(0, b => b.shareType = type);
		TapRig.Tap();
		string words = Config.getLanFoStr("ShareWords") + ShareUrl;
		// Ensures a translation exists, otherwise the expected words would be the bare key and the
		// comparison would prove little.
		Assert.NotEqual("ShareWords", Config.getLanFoStr("ShareWords"));
		Assert.Equal(type == eShareType.native ? new List<string> { words } : new List<string>(), NativeShare.sharedTexts);
		Assert.Equal(type == eShareType.tw ? words : null, UM_ShareUtility.lastTwitterText);
		if (type == eShareType.native) Assert.Equal(NativeShare.getScreenShotPaht(), NativeShare.lastSharedFile);
		if (type == eShareType.tw) Assert.Same(UIScene.INSTANCE.SharePic, UM_ShareUtility.lastTwitterImage);
		// Only the Facebook and rate types open a link; native and Twitter open none.
		Assert.Equal(url == null ? new List<string>() : new List<string> { url }, EngineHost.openedUrls);
		Assert.Empty(EngineHost.exceptions);
	}

	// The video share button shares the in-game picture and closes itself.
	[Fact]
	public void VideoShareButtonSharesThePictureAndCloses()
	{
		TapRig.Boot();
		NativeShare.sharedTexts.Clear();
		// willClickClose set to true is what makes the tap deactivate the button afterwards.
		buttonSharevideo button = TapRig.Button<buttonSharevideo>(0, b => b.willClickClose = true);
		TapRig.Tap();
		Assert.Equal(new List<string> { Config.getLanFoStr("ShareWords") + ShareUrl }, NativeShare.sharedTexts);
		Assert.EndsWith("inGameScreen.png", NativeShare.lastSharedFile);
		Assert.False(button.gameObject.activeSelf);
	}

	static void SaveDouble(string key, double value) { ZENNEMEXGameModel.getInstance().changeData_doubleValue(key, value); }

	// When due, the ask is recorded and the dialog shown; "rate" and "no" end the asking, "later" does not, and no second ask follows at once.
	[Theory]
	[InlineData(MNDialogResult.POSITIVE_CLICKED, 10)]
	[InlineData(MNDialogResult.NEUTRAL_CLICKED, 10)]
	[InlineData(MNDialogResult.NEGATIVE_CLICKED, 0)]
	public void DueRatePromptRecordsTheAskAndTakesTheAnswer(MNDialogResult answer, int rated)
	{
		TestHost.Fresh();
		// 19 hours is 68,400 seconds, past the 18-hour (64,800-second) threshold, so the prompt is
		// due.
		SaveDouble("F)I()mkfJKL>l-0-aaf3", Now() - 19 * 3600);
		TestHost.BootShell();
		EngineHost.RunFrames(2);
		// The counter is static and survives between tests, so the test compares against its value
		// before the call.
		int shown = MNRatePopUp.timesShown;
		MNRatePopUp.answer = answer;
		try
		{
			WHRateManager.INSTANCE.tryToShowRate();
			// The second call must not show again, because the first one recorded the ask time.
			WHRateManager.INSTANCE.tryToShowRate();
		}
		finally
		{
			// Restored so a later prompt in another test does not reuse this answer.
			MNRatePopUp.answer = MNDialogResult.NEGATIVE_CLICKED;
		}
		Assert.Equal(shown + 1, MNRatePopUp.timesShown);
		// The ask time must fall within the last minute, which proves the first call wrote it.
		Assert.InRange(ZENNEMEXGameModel.getInstance().getDoubleData("JDP(*SRSfb#AFASDaskfpo"), Now() - 60, Now());
		// A positive or neutral answer leaves 10 in this key, and a negative answer leaves 0.
		Assert.Equal(rated, ZENNEMEXGameModel.getInstance().getIntData("JKIOF'JH%$%VCBVM"));
	}

	// No prompt when first played under 18 hours ago, when last asked under 18 hours ago, or once rated.
	[Theory]
	[InlineData(1, 0, 0)]
	[InlineData(19, 1, 0)]
	[InlineData(19, 0, 10)]
	public void RatePromptNotDue(int firstHoursAgo, int lastAskHoursAgo, int rated)
	{
		TestHost.Fresh();
		// In the first row this is 3,600 seconds ago, under the 18-hour threshold.
		SaveDouble("F)I()mkfJKL>l-0-aaf3", Now() - firstHoursAgo * 3600);
		// Written only when asked before; the row with 1 hour puts the last ask inside the 18-hour
		// window.
		if (lastAskHoursAgo > 0) SaveDouble("JDP(*SRSfb#AFASDaskfpo", Now() - lastAskHoursAgo * 3600);
		ZENNEMEXGameModel.getInstance().changeData_intValue("JKIOF'JH%$%VCBVM", rated);
		// Read before booting so the test can confirm the refused call left the ask time
		// unchanged.
		double lastAsk = ZENNEMEXGameModel.getInstance().getDoubleData("JDP(*SRSfb#AFASDaskfpo");
		TestHost.BootShell();
		EngineHost.RunFrames(2);
		int shown = MNRatePopUp.timesShown;
		WHRateManager.INSTANCE.tryToShowRate();
		Assert.Equal(shown, MNRatePopUp.timesShown);
		Assert.Equal(lastAsk, ZENNEMEXGameModel.getInstance().getDoubleData("JDP(*SRSfb#AFASDaskfpo"));
	}

	static IntegratedAdsNetWork Ads(bool noAds, bool cleanProject)
	{
		TestHost.Fresh();
		// Setting this key to 1 puts the world in the no-ads state that the ad tests use.
		if (noAds) ZENNEMEXGameModel.getInstance().changeData_intValue("fajw9084jioadjflg", 1);
		JWGameShell shell = TestHost.BootShell();
		shell.isCleanProjectWithHealthNotice = cleanProject;
		TapRig.Messages();
		EngineHost.RunFrames(2);
		// Cleared after booting so assertions count only ads and events from the test's own calls.
		Together.TGSDK.shownScenes.Clear();
		Umeng.Analytics.events.Clear();
		UnityEngine.Analytics.Analytics.events.Clear();
		return IntegratedAdsNetWork.getInstance();
	}

	// An interstitial is shown and reported to its caller, then refused inside the gap unless forced.
	[Fact]
	public void InterstitialKeepsItsGapUnlessForced()
	{
		IntegratedAdsNetWork ads = Ads(false, false);
		AdsCaller caller = new AdsCaller();
		Assert.True(ads.showInterstitial(caller, false));
		// Refused inside the gap, so nothing is shown and nothing is reported to the caller.
		Assert.False(ads.showInterstitial(caller, false));
		Assert.True(ads.showInterstitial(caller, true));
		Assert.Equal(new List<string> { "YOUR_TGSDK_INTERSTITIAL_AD_ID_IOS", "YOUR_TGSDK_INTERSTITIAL_AD_ID_IOS" }, Together.TGSDK.shownScenes);
		// Each shown interstitial reports false to its caller; the refused one reports nothing.
		Assert.Equal(new List<string> { "False Interstitial", "False Interstitial" }, caller.results);
		Assert.Empty(EngineHost.exceptions);
	}

	// A rewarded ad hands its success to its caller once, restores the sound and reports to both analytics services.
	[Fact]
	public void RewardedAdResultReachesItsCallerAndAnalytics()
	{
		IntegratedAdsNetWork ads = Ads(false, false);
		// Music is started so that muting during the ad, and unmuting after it, can be observed.
		SoundManager_JW.getInstance().playBgMusic("bg1", true);
		AdsCaller caller = new AdsCaller();
		Assert.True(ads.showRewardAdsWithDelegate(AdsType.Revive, caller));
		Assert.Equal(new List<string> { "True Revive" }, caller.results);
		Assert.False(SoundManager_JW.getInstance().GetComponents<AudioSource>()[0].mute);
		Assert.Equal(1, Logged("XQW :disable sound!"));
		Assert.Contains("RewardAdsOK(place=Revive)", UnityEngine.Analytics.Analytics.events);
		Assert.Contains("showRewardAds:Revive", Umeng.Analytics.events);
		Assert.Empty(EngineHost.exceptions);
	}

	// The no-ads purchase stops interstitials but not rewarded ads; the clean build shows neither.
	[Theory]
	[InlineData(true, false)]
	[InlineData(false, true)]
	public void NoAdsAndCleanBuildRefuseAds(bool noAds, bool cleanProject)
	{
		IntegratedAdsNetWork ads = Ads(noAds, cleanProject);
		AdsCaller caller = new AdsCaller();
		// Refused in both rows, even when forced.
		Assert.False(ads.showInterstitial(caller, true));
		// The rewarded ad runs only in the no-ads row; the clean build refuses it.
		Assert.Equal(noAds, ads.showRewardAdsWithDelegate(AdsType.Gem, caller));
		Assert.Equal(noAds ? new List<string> { "True Gem" } : new List<string>(), caller.results);
		Assert.Equal(noAds ? 1 : 0, Together.TGSDK.shownScenes.Count);
	}

	// Game events reach the engine's and the outside analytics; the community analytics take only the value types they support.
	[Fact]
	public void AnalyticsEventsReachTheServices()
	{
		// Used only for a fresh boot with the clean flag and empty recorders.
		Ads(false, true);
		Analytics_JW.INSTANTCE.StartLevel("Begin Chapter 1");
		Analytics_JW.INSTANTCE.GainCoin(5, "shop");
		// The final false makes this a failed payment, which both services record as PayFail.
		Analytics_JW.INSTANTCE.Pay(0.99, Umeng.GA.PaySource.AppStore, "stars", 1, 0.99, false);
		Assert.Equal(new List<string> { "StartLevel(level=Begin Chapter 1)", "GainCoin shop(coin=5, source=shop)", "PayFail(cash=0.99, source=AppStore, itemName=stars, amount=1)" }, UnityEngine.Analytics.Analytics.events);
		Assert.Equal(new List<string> { "StartLevel:Begin Chapter 1", "Bonus:5,Source2", "PayFail:AppStore" }, Umeng.Analytics.events);

		KTAnalyticsCommon.LogEvent("run", new Hashtable { { "score", 5 }, { "speed", 1.5f }, { "who", "owl" } });
		KTAnalyticsCommon.LogEvent("none", null);
		KTAnalyticsCommon.SetUserProperty("chapter", 3);
		KTAnalyticsCommon.SetUserProperty("speed", 1.5f);
		Assert.Equal(1, Logged("logEvent(run"));
		// Three entries give two put calls, one of them the string entry; the passing assertions
		// show one value type is not forwarded.
		Assert.Equal(2, Logged("java.util.HashMap.put"));
		Assert.Equal(1, Logged("put(who, owl)"));
		// A null table logs no event at all.
		Assert.Equal(0, Logged("logEvent(none"));
		Assert.Equal(1, Logged("setUserProperty(chapter, java.lang.Integer(3))"));
		// An integer property is passed on, wrapped as an Integer, but a float is dropped.
		Assert.Equal(0, Logged("setUserProperty(speed"));
	}

	// A toast shows its text and leaves by itself; a yes/no box holds the interface until answered.
	[Fact]
	public void ToastLeavesAndYesNoBoxWaitsForItsAnswer()
	{
		TapRig.Boot();
		UIMessage messages = TapRig.Messages();
		messages.showMessageWithLanguge("hello");
		// A single step is enough for the toast text to appear.
		EngineHost.Step();
		Assert.Equal("hello", TapRig.Shown(messages));
		// After 160 frames the toast has removed itself.
		EngineHost.RunFrames(160);
		Assert.False(messages.isMessegeShowing());

		messages.showMessageWithLanguge("sure?", 1f, EUIMessageWindowType.yesOrNo, new Vector2(1, 1));
		// After 300 frames the yes/no box is still up and input stays disabled until it is
		// answered.
		EngineHost.RunFrames(300);
		Assert.True(messages.isMessegeShowing());
		Assert.False(UserInteractionHandler.getInstance().isUserInterfaceEnabled);
		messages.noPressed();
		// Frames for the box to close and for input to come back.
		EngineHost.RunFrames(30);
		Assert.False(messages.isMessegeShowing());
		Assert.True(UserInteractionHandler.getInstance().isUserInterfaceEnabled);
		Assert.False(EngineHost.quitRequested);
		Assert.Empty(EngineHost.exceptions);
	}

	// On Android, Escape opens the quit box (again closes it, and taps work again); yes shows an interstitial when there is one, then quits.
	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void EscapeAsksToQuitAndYesQuits(bool cleanProject)
	{
		JWGameShell shell = TapRig.Boot();
		shell.isCleanProjectWithHealthNotice = cleanProject;
		UIMessage messages = TapRig.Messages();
		Together.TGSDK.shownScenes.Clear();
		EngineHost.PressKey(KeyCode.Escape);
		// Before the platform is switched to Android, Escape opens nothing.
		EngineHost.Step();
		Assert.False(messages.isMessegeShowing());

		EngineHost.platform = RuntimePlatform.Android;
		EngineHost.PressKey(KeyCode.Escape);
		EngineHost.Step();
		Assert.Equal(Config.getLanFoStr("quitgame"), TapRig.Shown(messages));
		EngineHost.PressKey(KeyCode.Escape);
		EngineHost.Step();
		Assert.False(messages.isMessegeShowing());
		TapRig.Tapped button = TapRig.Button<TapRig.Tapped>(1);
		// Hitting the button shows that taps work again once the box has closed.
		TapRig.Tap(TapRig.centre);
		Assert.Equal(1, button.times);
		EngineHost.PressKey(KeyCode.Escape);
		EngineHost.Step();
		Assert.True(messages.isMessegeShowing());
		Assert.False(EngineHost.quitRequested);

		messages.yesPressed();
		Assert.True(EngineHost.quitRequested);
		// With the clean flag set, saying yes quits without showing an interstitial.
		Assert.Equal(cleanProject ? 0 : 1, Together.TGSDK.shownScenes.Count);
		Assert.Empty(EngineHost.exceptions);
	}
}
