/*
 * Drives the game's screens through their own flows. ScreenKit resets the host, installs a billing
 * client, stores a star balance and a few model entries, boots the shell with
 * isCleanProjectWithHealthNotice cleared, builds the UIScene through SceneFixture and runs half a
 * second of frames. The tests then press ButtonEvents buttons or call screen methods, advance
 * frames and read model entries, screen INSTANCE fields and texts, the shown messages and what the
 * host records (opened links, logs, exceptions). PaidBilling lets a test make one purchase
 * succeed, and Unpaid puts a plain client back.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

static class ScreenKit
{
	/// <summary>
	/// The model key that Balance reads as a long; tests store star amounts under it and compare
	/// the balance after spending or banking.
	/// </summary>
	public const string Stars = "U(F*jjj3josfe3j(&*Y&F";

	public static ZENNEMEXGameModel Model { get { return ZENNEMEXGameModel.getInstance(); } }

	public static long Balance { get { return Model.getLongData(Stars); } }

	// The UIScene scene after its opening was seen once, with the services of a store build (not the clean project).
	public static SceneObjects Scene(int stars = 0, System.Action before = null, System.Action<SceneObjects> built = null, UM_InAppPurchaseManager billing = null)
	{
		TestHost.Fresh();
		UM_InAppPurchaseManager.Client = billing ?? new UM_InAppPurchaseManager();
		// Cleared so each test's Contains checks on shown ad scenes see only its own ads.
		Together.TGSDK.shownScenes.Clear();
		Model.changeData_intValue("39@@bvsh56.65&(83ji2", 1);
		Model.changeLongData_ByIntValue(Stars, stars);
		if (before != null) before();
		// Cleared right after booting and before SceneFixture.Build steps its first frame.
		TestHost.BootShell().isCleanProjectWithHealthNotice = false;
		SceneObjects s = SceneFixture.Build();
		if (built != null) built(s);
		Wait(0.5f);
		return s;
	}

	public static void Wait(float seconds)
	{
		// Seconds become frames at 60 per second plus two, with the fraction truncated: Wait(0.5f)
		// runs 32 frames and Wait(12) runs 722.
		EngineHost.RunFrames((int)(seconds * 60) + 2);
	}

	// A button of the given ButtonEvents type (with the star count text some of them carry), tapped.
	public static void Press(ButtonEventType type, int para = 0, GameObject scene = null)
	{
		// The object stays inactive until eType, para and fromOrToScene are set; the "Text" child
		// is there for events that write a star count. triggerEvent is then called directly, with
		// no tap, and one frame follows.
		GameObject go = new GameObject(type.ToString());
		go.SetActive(false);
		SceneFixture.Child(go, "Text", typeof(Text));
		ButtonEvents be = go.AddComponent<ButtonEvents>();
		be.eType = type;
		be.para = para;
		be.fromOrToScene = scene;
		go.SetActive(true);
		be.triggerEvent();
		EngineHost.Step();
	}

	public static string Text(GameObject go)
	{
		return go.GetComponent<Text>().text;
	}

	public static string Messages()
	{
		// GetComponentsInChildren skips inactive objects by default, so only texts of active
		// messages are joined; Contains checks match anywhere in the joined string.
		return string.Join("|", UIMessage.INSTANCE.mesContainer.GetComponentsInChildren<Text>().Select(t => t.text));
	}

	public static void Unpaid()
	{
		// Swaps in a plain client again.
		UM_InAppPurchaseManager.Client = new UM_InAppPurchaseManager();
	}

	public static void StartRun(SceneObjects s)
	{
		// Starts a level and lets one second (62 frames) pass before the test goes on.
		s.ui.beginGameLevel();
		Wait(1);
	}
}

public class ScreenTests
{
	// The first death opens the continue screen; paying its cost (35% of the run's stars, whole thousands) revives.
	[Fact]
	public void ContinuePaidWithStarsRevives()
	{
		SceneObjects s = ScreenKit.Scene(4000);
		ScreenKit.StartRun(s);
		// With 10000 run stars, 35% is 3500, shown as "3000"; paying takes the balance of 4000
		// down to 1000.
		s.ui.starHaveThisTime = 10000;
		s.ui.playerIsDeadType(EDeadType.block);
		// The continue screen is checked after 1.1 seconds of frames.
		ScreenKit.Wait(1.1f);
		Assert.True(UIContinue.INSTANCE.gameObject.activeSelf);
		Assert.Equal("3000", ScreenKit.Text(UIContinue.INSTANCE.costStarTxt));
		Assert.Equal("4000", ScreenKit.Text(UIContinue.INSTANCE.allStatNumber));

		ScreenKit.Press(ButtonEventType.ContinueCostStarPressed);
		Assert.Equal(1000, ScreenKit.Balance);
		Assert.Equal(1, UIContinue.INSTANCE.continueTime);
		// After 2.5 more seconds the continue screen is gone and the playing screen is back.
		ScreenKit.Wait(2.5f);
		Assert.False(UIContinue.INSTANCE.gameObject.activeSelf);
		Assert.True(UIPlaying.INSTANCE.gameObject.activeSelf);
		Assert.Empty(EngineHost.exceptions);
	}

	// Too few stars spends nothing and keeps the screen; a hurried countdown ends the run in the score screen.
	[Fact]
	public void ContinueWithTooFewStarsThenCountdownEndsRun()
	{
		SceneObjects s = ScreenKit.Scene(999);
		ScreenKit.StartRun(s);
		s.ui.playerIsDeadType(EDeadType.block);
		ScreenKit.Wait(1.1f);
		// No run stars were set here, and the cost shows 1000, one more than the balance of 999.
		Assert.Equal("1000", ScreenKit.Text(UIContinue.INSTANCE.costStarTxt));

		ScreenKit.Press(ButtonEventType.ContinueCostStarPressed);
		// Too few stars: the balance stays 999, continueTime stays 0 and the translated "Not
		// enough Stars!" message is shown.
		Assert.Equal(999, ScreenKit.Balance);
		Assert.Equal(0, UIContinue.INSTANCE.continueTime);
		Assert.Contains(Config.getLanFoStr("Not enough Stars!"), ScreenKit.Messages());

		// Two quick countdown presses, then 2.5 seconds, end on the score screen instead of the
		// playing screen.
		ScreenKit.Press(ButtonEventType.ContinueQuickCountDown);
		ScreenKit.Press(ButtonEventType.ContinueQuickCountDown);
		ScreenKit.Wait(2.5f);
		Assert.False(UIContinue.INSTANCE.gameObject.activeSelf);
		Assert.True(UIScore.INSTANCE.gameObject.activeSelf);
		Assert.Empty(EngineHost.exceptions);
	}

	// Watching the reward ad revives for free.
	[Fact]
	public void ContinueByRewardAdRevives()
	{
		SceneObjects s = ScreenKit.Scene(5000);
		ScreenKit.StartRun(s);
		s.ui.playerIsDeadType(EDeadType.block);
		ScreenKit.Wait(1.1f);
		ScreenKit.Press(ButtonEventType.ContinueWatchAdsPressed);
		// The reward ad's scene name is recorded, continueTime becomes 1 and the balance of 5000
		// is unchanged.
		Assert.Contains("YOUR_TGSDK_REWARD_AD_ID_IOS", Together.TGSDK.shownScenes);
		Assert.Equal(1, UIContinue.INSTANCE.continueTime);
		Assert.Equal(5000, ScreenKit.Balance);
		ScreenKit.Wait(2.5f);
		Assert.False(UIContinue.INSTANCE.gameObject.activeSelf);
		Assert.True(UIPlaying.INSTANCE.gameObject.activeSelf);
		Assert.Empty(EngineHost.exceptions);
	}

	// The score counts up, a new best is saved and submitted, the stars are banked, an interstitial shows, then the result screen.
	[Fact]
	public void ScoreBanksStarsSavesBestAndOpensResult()
	{
		SceneObjects s = ScreenKit.Scene(100);
		// The entry is 50 before showUI; the run's 80 stars beat it, so it becomes 80, 80 is
		// submitted under "TopBest" and the best text reads "80".
		ScreenKit.Model.changeData_intValue("J*(jf4u38-;l,af", 50);
		s.ui.starHaveThisTime = 80;
		UIScore.INSTANCE.showUI();
		Assert.Equal(80, ScreenKit.Model.getIntData("(*Ufjlk2.2.si9f82u3"));
		Assert.Equal(80, ScreenKit.Model.getIntData("J*(jf4u38-;l,af"));
		Assert.Equal(80L, UM_GameServiceManager.Instance.submittedScores["TopBest"]);
		Assert.Equal("80", ScreenKit.Text(UIScore.INSTANCE.bestScore));

		// After 12 seconds (722 frames) the 80 stars are banked: 100 + 80 = 180, and the entry
		// that held 80 drops to 0.
		ScreenKit.Wait(12);
		Assert.Equal(180, ScreenKit.Balance);
		Assert.Equal(0, ScreenKit.Model.getIntData("(*Ufjlk2.2.si9f82u3"));
		Assert.Contains("YOUR_TGSDK_INTERSTITIAL_AD_ID_IOS", Together.TGSDK.shownScenes);
		Assert.False(UIScore.INSTANCE.gameObject.activeSelf);
		Assert.True(UIResult.INSTANCE.gameObject.activeSelf);
		Assert.Equal("180", ScreenKit.Text(UIResult.INSTANCE.allStarTxt));
		Assert.Empty(EngineHost.exceptions);
	}

	// The ad doubles an endless score into a new endless best; the ad just seen keeps the interstitial away, so the rate prompt shows.
	[Fact]
	public void ScoreDoubledByAdBeatsEndlessBestAndAsksForRate()
	{
		// The before callback stores a double entry of 1000 ahead of the shell boot.
		SceneObjects s = ScreenKit.Scene(0, () => ScreenKit.Model.changeData_doubleValue("F)I()mkfJKL>l-0-aaf3", 1000));
		// An endless score of 30 does not beat the stored 40, so nothing is submitted at first;
		// the ad doubles it to 60, which is then stored, submitted under "EndlessTopBest" and
		// banked (0 + 60).
		ScreenKit.Model.changeData_intValue("UF*(ji4();AP;2FR8U93M;KNH", 40);
		// timesShown is a static counter, so the count before the test is kept and one more is
		// expected.
		int rates = MNRatePopUp.timesShown;
		s.ui.isEndlessMode = true;
		s.ui.starHaveThisTime = 30;
		UIScore.INSTANCE.showUI();
		Assert.Equal(40, ScreenKit.Model.getIntData("UF*(ji4();AP;2FR8U93M;KNH"));
		Assert.False(UM_GameServiceManager.Instance.submittedScores.ContainsKey("EndlessTopBest"));

		ScreenKit.Wait(0.5f);
		ScreenKit.Press(ButtonEventType.UIScoreWatchAds);
		ScreenKit.Wait(12);
		Assert.Equal(60, ScreenKit.Model.getIntData("UF*(ji4();AP;2FR8U93M;KNH"));
		Assert.Equal(60L, UM_GameServiceManager.Instance.submittedScores["EndlessTopBest"]);
		Assert.Equal(60, ScreenKit.Balance);
		Assert.DoesNotContain("YOUR_TGSDK_INTERSTITIAL_AD_ID_IOS", Together.TGSDK.shownScenes);
		Assert.Equal(rates + 1, MNRatePopUp.timesShown);
		Assert.True(UIResult.INSTANCE.gameObject.activeSelf);
		Assert.Empty(EngineHost.exceptions);
	}

	// The result screen shows the bests, and the owl points at what the stars can buy: a character first, then an upgrade, else nothing.
	[Theory]
	[InlineData(1200, 1, -1)]
	[InlineData(300, -1, 0)]
	[InlineData(100, -1, -1)]
	public void ResultShowsBestsAndOwlGuide(int stars, int chara, int upgrade)
	{
		SceneObjects s = ScreenKit.Scene(stars);
		ScreenKit.Model.changeData_intValue("J*(jf4u38-;l,af", 77);
		ScreenKit.Model.changeData_intValue("UF*(ji4();AP;2FR8U93M;KNH", 88);
		ScreenKit.Model.changeData_intValue("af98ujwefU*(FEniif23n4@#F", 1);
		UIResult.INSTANCE.showUI();
		ScreenKit.Wait(5);
		Assert.Equal("" + stars, ScreenKit.Text(UIResult.INSTANCE.allStarTxt));
		Assert.Equal("77", ScreenKit.Text(UIResult.INSTANCE.bestScore));
		// The endless best text has exactly this form, including the three trailing spaces.
		Assert.Equal("∞ 88   ", ScreenKit.Text(UIResult.INSTANCE.endlessBestScore));
		Assert.True(UIResult.INSTANCE.endlessBestScore.activeSelf);
		Assert.Equal(chara, UIResult.INSTANCE.charaGuideShowedIndex);
		Assert.Equal(upgrade, UIResult.INSTANCE.upgradeGuideShowedIndex);
		Assert.Equal(chara >= 0, GuideOwl.INSTANCE.characterAlert.activeSelf);
		Assert.Equal(upgrade >= 0, GuideOwl.INSTANCE.upgradeAlert.activeSelf);

		ScreenKit.Press(chara >= 0 ? ButtonEventType.UICharacterOpen : ButtonEventType.UIUpgradeOpen);
		// The entry named by the prefix plus the guided character's index (0 when none) must be 1
		// whenever either guide showed: the 1200 row checks suffix 1, and the 100 row expects 0 at
		// suffix 0.
		Assert.Equal(chara >= 0 || upgrade >= 0 ? 1 : 0, ScreenKit.Model.getIntData("F()IKJO:BNtuj9834gnh" + (chara >= 0 ? chara : 0)));
		Assert.Empty(EngineHost.exceptions);
	}

	// When the owl's gift is due it carries it along its path to rest, with a reward ad whose stars land in the balance.
	[Fact]
	public void ResultOwlGiftAdAddsStars()
	{
		SceneObjects s = ScreenKit.Scene(1200);
		// With lastOwlGuideAdsTime at 0 the gift is due; showUI sets it above zero, and the
		// character guide stays at -1 even with 1200 stars.
		s.ui.lastOwlGuideAdsTime = 0;
		UIResult.INSTANCE.showUI();
		ScreenKit.Wait(1);
		Assert.True(s.ui.lastOwlGuideAdsTime > 0);
		Assert.Equal(-1, UIResult.INSTANCE.charaGuideShowedIndex);
		Assert.True(GuideOwl.INSTANCE.giftBox.activeSelf);
		// After 25 seconds (1502 frames) the owl rests at (-1.045, 0.585) to three decimals.
		ScreenKit.Wait(25);
		Vector3 rest = GuideOwl.INSTANCE.transform.localPosition;
		Assert.Equal(-1.045f, rest.x, 3);
		Assert.Equal(0.585f, rest.y, 3);
		ScreenKit.Press(ButtonEventType.OwlGuideAdsPressed);
		// The message offers 250 stars; confirming it gives 1200 + 250 = 1450.
		Assert.Contains("250", ScreenKit.Messages());
		UIMessage.INSTANCE.yesPressed();
		Assert.Equal(1450, ScreenKit.Balance);
		Assert.Empty(EngineHost.exceptions);
	}

	// Play from the result screen starts a run, or opens the chapter chooser once chapter 1 is unlocked.
	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void ResultPlayStartsRunOrOpensChooser(bool chapter1)
	{
		SceneObjects s = ScreenKit.Scene();
		// The entry ending in _1 is set to 1 for the chapter-1 row.
		if (chapter1) ScreenKit.Model.changeData_intValue("F)I(KimomF9IHQ7G8R_1", 1);
		UIResult.INSTANCE.showUI();
		ScreenKit.Wait(1.2f);
		ScreenKit.Press(ButtonEventType.UIResultPlayBtn);
		ScreenKit.Wait(0.5f);
		// Without chapter 1 the press begins a run; with it the chooser opens and the result
		// screen stays active.
		Assert.Equal(!chapter1, s.ui.isGameBegin);
		Assert.Equal(chapter1, UISelectChapter.INSTANCE.gameObject.activeSelf);
		Assert.Equal(chapter1, UIResult.INSTANCE.gameObject.activeSelf);
		Assert.Empty(EngineHost.exceptions);
	}

	// The chooser (its inspector set to chapter 1) moves within unlocked chapters; a locked one shows how to unlock it and goes no further.
	[Fact]
	public void ChapterChooserMovesWithinUnlockedChapters()
	{
		// The entries for chapters 1 and 2 are stored before the shell boots.
		SceneObjects s = ScreenKit.Scene(0, () => { ScreenKit.Model.changeData_intValue("F)I(KimomF9IHQ7G8R_1", 1); ScreenKit.Model.changeData_intValue("F)I(KimomF9IHQ7G8R_2", 1); });
		ScreenKit.Press(ButtonEventType.HomePlayBtn);
		Assert.True(UISelectChapter.INSTANCE.gameObject.activeSelf);
		// The chooser starts at index 0 with the last button hidden.
		Assert.Equal(0, SelectChapter.INSTANCE.currentLevelIndex);
		Assert.False(UISelectChapter.INSTANCE.lastBtn.activeSelf);

		ScreenKit.Press(ButtonEventType.GotoNextChatper);
		ScreenKit.Wait(1.1f);
		Assert.Equal(1, SelectChapter.INSTANCE.currentLevelIndex);
		Assert.True(UISelectChapter.INSTANCE.lastBtn.activeSelf);
		// At index 1 the next button shows the translation of the following chapter's key.
		Assert.Equal(Config.getLanFoStr("第三章"), ScreenKit.Text(UISelectChapter.INSTANCE.nextBtnStr));
		ScreenKit.Press(ButtonEventType.GotoLastChapter);
		ScreenKit.Wait(1.1f);
		ScreenKit.Press(ButtonEventType.GotoNextChatper);
		ScreenKit.Wait(1.1f);
		Assert.Equal(1, SelectChapter.INSTANCE.currentLevelIndex);
		// Going back and forward again ends at index 1 with the chooser at local (0, 0, -7).
		Assert.Equal(new Vector3(0, 0, -7), SelectChapter.INSTANCE.transform.localPosition);

		ScreenKit.Press(ButtonEventType.GotoNextChatper);
		ScreenKit.Wait(1.1f);
		ScreenKit.Press(ButtonEventType.GotoNextChatper);
		ScreenKit.Wait(1.1f);
		ScreenKit.Press(ButtonEventType.GotoNextChatper);
		ScreenKit.Wait(1.1f);
		// Three more presses stop at index 3: that chapter is shown, play and next are hidden and
		// the no-play icon appears.
		Assert.Equal(3, SelectChapter.INSTANCE.currentLevelIndex);
		Assert.True(SelectChapter.INSTANCE.charps[3].activeSelf);
		Assert.False(SelectChapter.INSTANCE.charps[2].activeSelf);
		Assert.False(UISelectChapter.INSTANCE.playBtn.activeSelf);
		Assert.False(UISelectChapter.INSTANCE.nextBtn.activeSelf);
		Assert.True(UISelectChapter.INSTANCE.noPlayIcon.activeSelf);
		ScreenKit.Press(ButtonEventType.NoPlayBtn);
		// The unlock message has NNN replaced by "3".
		Assert.Contains(Config.getLanFoStr("完成第NNN关可解锁").Replace("NNN", "3"), ScreenKit.Messages());
		Assert.Empty(EngineHost.exceptions);
	}

	// Starting from a chapter pays its price (too few stars: nothing is spent and no run starts).
	[Fact]
	public void ChapterStartPaysItsCost()
	{
		// FromChapter1 runs as the built callback, after the scene exists and before the half
		// second of frames.
		SceneObjects s = ScreenKit.Scene(200, null, FromChapter1);
		ScreenKit.Press(ButtonEventType.HomePlayBtn);
		Assert.Equal("300", ScreenKit.Text(UISelectChapter.INSTANCE.starDes));
		ScreenKit.Press(ButtonEventType.PlayFromCCC);
		// With 200 stars against the shown 300, nothing is spent, no run starts and the "Need more
		// stars" message appears.
		Assert.Equal(200, ScreenKit.Balance);
		Assert.False(s.ui.isGameBegin);
		Assert.Contains(Config.getLanFoStr("Need more stars"), ScreenKit.Messages());

		ScreenKit.Model.changeLongData_ByIntValue(ScreenKit.Stars, 1300);
		ScreenKit.Press(ButtonEventType.PlayFromCCC);
		ScreenKit.Wait(0.5f);
		// From a balance of 1300 the start leaves 1200, and the shell's testCharpter is 1.
		Assert.Equal(1200, ScreenKit.Balance);
		Assert.Equal(1, JWGameShell.INSTANCE.testCharpter);
		Assert.True(s.ui.isGameBegin);
		// The engine's overloaded == also treats a destroyed object as null.
		Assert.True(SelectChapter.INSTANCE.levelTitleNeedToHide == null);
		Assert.False(UISelectChapter.INSTANCE.gameObject.activeSelf);
		Assert.Empty(EngineHost.exceptions);
	}

	// Pause opens the settings (without the shop buttons) and stops play time; back restores the playing screen and time.
	[Fact]
	public void PauseOpensSettingsAndBackResumes()
	{
		SceneObjects s = ScreenKit.Scene();
		ScreenKit.StartRun(s);
		ScreenKit.Press(ButtonEventType.UIPause);
		Assert.True(UISettings.INSTANCE.gameObject.activeSelf);
		Assert.False(UIPlaying.INSTANCE.gameObject.activeSelf);
		Assert.False(UISettings.INSTANCE.noAdsBtn.activeSelf);
		// The pause screen hides the no-ads button and sets the play time scale to 0; going back
		// restores 1.
		Assert.Equal(0f, s.ui.gamePlayTimeScale);

		ScreenKit.Press(ButtonEventType.BackFromConfigBtn);
		ScreenKit.Wait(0.5f);
		Assert.False(UISettings.INSTANCE.gameObject.activeSelf);
		Assert.True(UIPlaying.INSTANCE.gameObject.activeSelf);
		Assert.Equal(1f, s.ui.gamePlayTimeScale);
		Assert.Empty(EngineHost.exceptions);
	}

	// The settings switches turn sound, music and the battery saver off and on, and the links open.
	[Fact]
	public void SettingsSwitchesAndLinks()
	{
		SceneObjects s = ScreenKit.Scene();
		BloomOptimized bloom = s.camera.realCamera.GetComponent<BloomOptimized>();
		// After one frame bloom.needGreyEffect points at this object and its material has the
		// _basicBright property.
		GameObject grey = SceneFixture.Child(s.root, "grey", typeof(MeshRenderer), typeof(GreyEffectForPP));
		EngineHost.Step();
		Assert.Same(grey, bloom.needGreyEffect);
		Assert.True(grey.GetComponent<MeshRenderer>().material.HasProperty("_basicBright"));
		// fromOrToScene is the first screen, which is hidden as the settings open.
		ScreenKit.Press(ButtonEventType.HomeConfigBtn, 0, UIFistScene.INSTANCE.gameObject);
		Assert.True(UISettings.INSTANCE.gameObject.activeSelf);
		Assert.True(UISettings.INSTANCE.teamBtn.activeSelf);
		Assert.False(UIFistScene.INSTANCE.gameObject.activeSelf);
		// Buttons are indexed by casting eConfigButtonType, so each index is its type.
		buttonConfig[] b = ConfigButtons();
		SoundManager_JW sound = SoundManager_JW.getInstance();
		Image soundImage = b[(int)eConfigButtonType.NoSound].GetComponentInChildren<Image>();
		Assert.Equal(Color.white, soundImage.color);

		b[(int)eConfigButtonType.NoSound].triggerEvent();
		b[(int)eConfigButtonType.NoMusic].triggerEvent();
		b[(int)eConfigButtonType.SaveBattery].triggerEvent();
		Assert.False(sound.getIsSoundOn());
		Assert.False(sound.getIsMusicOn());
		// A switched-off icon turns 0.6 grey; on, it is white.
		Assert.Equal(new Color(0.6f, 0.6f, 0.6f, 1), soundImage.color);
		Assert.Equal(1, ScreenKit.Model.getIntData("UJ(*GD>@#SHsiog3"));
		// The battery saver lowers the target frame rate to 30 and turns bloom off; switching it
		// back gives 60 and bloom on.
		Assert.Equal(30, Application.targetFrameRate);
		Assert.False(bloom.enabled);

		b[(int)eConfigButtonType.NoSound].triggerEvent();
		b[(int)eConfigButtonType.NoMusic].triggerEvent();
		b[(int)eConfigButtonType.SaveBattery].triggerEvent();
		Assert.True(sound.getIsSoundOn());
		Assert.True(sound.getIsMusicOn());
		Assert.Equal(0, ScreenKit.Model.getIntData("UJ(*GD>@#SHsiog3"));
		Assert.Equal(60, Application.targetFrameRate);
		Assert.True(bloom.enabled);

		ScreenKit.Press(ButtonEventType.shareFacebook);
		ScreenKit.Press(ButtonEventType.shareTwitter);
		ScreenKit.Press(ButtonEventType.shareWeibo);
		Assert.Equal(3, EngineHost.openedUrls.Count);
		Assert.All(EngineHost.openedUrls, u => Assert.StartsWith("https://", u));
		Assert.Empty(EngineHost.exceptions);
	}

	// The no-ads purchase, unpaid, keeps ads on; restore asks billing and, with nothing owned, unlocks nothing; paid, ads go off and the switch shows it, also on the next start.
	[Fact]
	public void NoAdsPurchaseAndRestore()
	{
		// PaidBilling starts unpaid, so the first purchase goes through the base client: the
		// product id is recorded, the model entry stays 0, ads stay on and the "buyfail" message
		// shows.
		PaidBilling billing = new PaidBilling();
		ScreenKit.Scene(0, null, null, billing);
		buttonConfig noAds = ConfigButtons()[(int)eConfigButtonType.NoAds];
		noAds.triggerEvent();
		EngineHost.Step();
		Assert.Equal(new[] { "removealladsNew" }, UM_InAppPurchaseManager.Client.purchaseRequests);
		Assert.Equal(0, ScreenKit.Model.getIntData("fajw9084jioadjflg"));
		Assert.True(IntegratedAdsNetWork.INSTANCE.isAdsEnabled);
		Assert.Contains(Config.getLanFoStr("buyfail"), ScreenKit.Messages());

		// Log lines starting with the restore prefix are counted before and after, so earlier
		// entries in the log don't matter.
		System.Func<int> restores = () => EngineHost.logs.FindAll(l => l.StartsWith("Billing: restore asked for")).Count;
		int asked = restores();
		ConfigButtons()[(int)eConfigButtonType.RestorePurchase].triggerEvent();
		ScreenKit.Wait(0.5f);
		Assert.Equal(asked + 1, restores());
		Assert.Equal(0, ScreenKit.Model.getIntData("fajw9084jioadjflg"));
		Assert.Equal(0, ScreenKit.Model.getIntData("F*ioj)_JLLUIa;'a39"));
		Assert.True(IntegratedAdsNetWork.INSTANCE.isAdsEnabled);
		Assert.DoesNotContain(Config.getLanFoStr("restore purchase succeeded"), ScreenKit.Messages());

		billing.paid = true;
		// Paid for exactly one trigger; finally puts a plain client back even if the trigger
		// throws.
		try
		{
			noAds.triggerEvent();
		}
		finally
		{
			ScreenKit.Unpaid();
		}
		// A paid purchase sets the entry to 10, turns ads off and greys the switch.
		Assert.Equal(10, ScreenKit.Model.getIntData("fajw9084jioadjflg"));
		Assert.False(IntegratedAdsNetWork.INSTANCE.isAdsEnabled);
		Assert.Equal(new Color(0.6f, 0.6f, 0.6f, 1), noAds.GetComponentInChildren<Image>().color);
		// Ads are re-enabled by hand; a fresh set of switches reads the saved purchase on waking,
		// greys the no-ads icon and turns ads off again.
		IntegratedAdsNetWork.INSTANCE.isAdsEnabled = true;
		Assert.Equal(new Color(0.6f, 0.6f, 0.6f, 1), ConfigButtons()[(int)eConfigButtonType.NoAds].GetComponentInChildren<Image>().color);
		Assert.False(IntegratedAdsNetWork.INSTANCE.isAdsEnabled);
		Assert.Empty(EngineHost.exceptions);
	}

	// The sensitivity slider starts from the saved value (2 when none was saved) and its changes are saved and applied.
	[Theory]
	[InlineData(0, 2)]
	[InlineData(3.5, 3.5)]
	public void SensitivitySavedAndApplied(double saved, float shown)
	{
		// The double is stored before the shell boots: the row that stores 0 shows 2, and 3.5
		// shows 3.5. sensitivityConfig is the slider value minus 1 (2 gives 1, 3.5 gives 2.5, 1.5
		// gives 0.5).
		ScreenKit.Scene(0, () => ScreenKit.Model.changeData_doubleValue("FEIUO*(Y(*&Y&*fn9j8awe", saved));
		Slider slider = UISettings.INSTANCE.slider.GetComponent<Slider>();
		Assert.Equal(shown, slider.value);
		Assert.Equal(shown - 1, UserInteractionHandler.getInstance().sensitivityConfig);
		slider.value = 1.5f;
		UISettings.INSTANCE.changeSen();
		Assert.Equal(1.5, ScreenKit.Model.getDoubleData("FEIUO*(Y(*&Y&*fn9j8awe"));
		Assert.Equal(0.5f, UserInteractionHandler.getInstance().sensitivityConfig);
	}

	// The team screen opens from the settings and goes back to them.
	[Fact]
	public void TeamOpensFromSettingsAndBack()
	{
		SceneObjects s = ScreenKit.Scene();
		GameObject team = SceneFixture.Child(s.canvas, "UITeam");
		// UITeam is added while the object is inactive, then activated, with one frame to let it
		// wake before the settings open.
		team.SetActive(false);
		team.AddComponent<UITeam>();
		team.SetActive(true);
		EngineHost.Step();
		ScreenKit.Press(ButtonEventType.HomeConfigBtn, 0, UIFistScene.INSTANCE.gameObject);
		ScreenKit.Press(ButtonEventType.OpenTheTeam);
		Assert.True(team.activeSelf);
		Assert.False(UISettings.INSTANCE.gameObject.activeSelf);
		ScreenKit.Press(ButtonEventType.BackFromTheTeam);
		Assert.False(team.activeSelf);
		Assert.True(UISettings.INSTANCE.gameObject.activeSelf);
	}

	// The settings board's switches as the main UI layer holds them, one per eConfigButtonType, each checked on waking.
	static buttonConfig[] ConfigButtons()
	{
		// The layer stays inactive while five switches are made (types 0 to 4), each left inactive
		// itself; MainUILayer is added last and the layer is activated once every buttonConfig has
		// its type.
		GameObject layer = new GameObject("MainUILayer");
		layer.SetActive(false);
		buttonConfig[] b = new buttonConfig[5];
		for (int i = 0; i < 5; i++)
		{
			GameObject go = SceneFixture.Child(layer, ((eConfigButtonType)i).ToString());
			SceneFixture.Child(go, "icon", typeof(Image));
			b[i] = go.AddComponent<buttonConfig>();
			b[i].type = (eConfigButtonType)i;
			go.SetActive(false);
		}
		layer.AddComponent<MainUILayer>();
		layer.SetActive(true);
		return b;
	}

	static void FromChapter1(SceneObjects s)
	{
		ScreenKit.Model.changeData_intValue("F)I(KimomF9IHQ7G8R_1", 1);
		// Runs after the scene is built, so the chapter-1 entry is stored and the chooser starts
		// at index 1.
		s.root.GetComponentInChildren<SelectChapter>().currentLevelIndex = 1;
	}
}

// Billing that answers paid while a test says so.
class PaidBilling : UM_InAppPurchaseManager
{
	/// <summary>
	/// Read on every Purchase call, so a test can flip it between calls.
	/// </summary>
	public bool paid;

	/// <summary>
	/// Unpaid, the base client handles the call; paid, the id is recorded and the purchase finishes
	/// with a success result for that same product, without calling the base.
	/// </summary>
	public override void Purchase(string productId)
	{
		if (!this.paid)
		{
			base.Purchase(productId);
			return;
		}
		this.purchaseRequests.Add(productId);
		this.Finish(new UM_PurchaseResult { isSuccess = true, product = new UM_InAppProduct { id = productId } });
	}
}
