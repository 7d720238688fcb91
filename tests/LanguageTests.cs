/*
 * Checks that the language picked at start follows the engine's system language and drives
 * translated text, title fonts and localized sprites. Each test resets the host and config, writes
 * -100 into the shell's private static curentLan field by reflection, clears JWGameShell.INSTANCE
 * and only then sets the system language, so the lookups that follow start from that language.
 * Translations are read through Config.getLanFoStr, and labels are built with multiLanguge and
 * ImageLocalization components that apply when they wake.
 */
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LanguageTests
{
	static void FreshLanguage(SystemLanguage system)
	{
		TestHost.Fresh();
		ConfigTests.FreshConfig();
		// The field is private and static, so it needs NonPublic | Static and a null target; if it
		// is renamed, GetField returns null and SetValue throws a NullReferenceException.
		typeof(JWGameShell).GetField("curentLan", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, -100);
		JWGameShell.INSTANCE = null;
		EngineHost.systemLanguage = system;
	}

	// The system language picks the language and its column of lan.txt.
	[Theory]
	[InlineData(SystemLanguage.Chinese, Languge.Chinese, "未解锁")]
	[InlineData(SystemLanguage.ChineseTraditional, Languge.TraditionalChinese, "未解鎖")]
	[InlineData(SystemLanguage.Japanese, Languge.Japanese, "ロック中")]
	[InlineData(SystemLanguage.Spanish, Languge.Spanish, "Bloqueado")]
	[InlineData(SystemLanguage.French, Languge.French, "Verrouillé")]
	[InlineData(SystemLanguage.Korean, Languge.Korean, "잠김")]
	[InlineData(SystemLanguage.English, Languge.English, "Locked")]
	public void SystemLanguagePicksTranslation(SystemLanguage system, Languge expected, string locked)
	{
		FreshLanguage(system);
		Assert.Equal(expected, JWGameShell.getLangugeName());
		Assert.Equal(locked, Config.getLanFoStr("locked"));
		// EngineHost.systemLanguage is static, so it is put back to English for whatever runs
		// next; this line is never reached if an assertion above fails.
		EngineHost.systemLanguage = SystemLanguage.English;
	}

	// A missing translation key shows the key itself, with \n turned into a line break.
	[Fact]
	public void MissingKeyShowsItselfWithLineBreaks()
	{
		FreshLanguage(SystemLanguage.English);
		Assert.Equal("no such key", Config.getLanFoStr("no such key"));
		// The key holds a literal backslash followed by n (C# "\\n"), and that pair comes back as
		// Environment.NewLine.
		Assert.Equal("first" + Environment.NewLine + "second", Config.getLanFoStr("first\\nsecond"));
	}

	/// <summary>
	/// The object stays inactive until Text, multiLanguge, Image and ImageLocalization are all in
	/// place, so none of them wakes half set up; the Step then runs one frame before the label is
	/// read.
	/// </summary>
	static GameObject Localized(string text, Sprite english, Sprite chinese)
	{
		GameObject go = new GameObject("Label");
		go.SetActive(false);
		go.AddComponent<Text>().text = text;
		go.AddComponent<multiLanguge>().fontType = EFontType.Title;
		go.AddComponent<Image>();
		ImageLocalization pic = go.AddComponent<ImageLocalization>();
		pic.englishPic = english;
		pic.chinesePic = chinese;
		go.SetActive(true);
		EngineHost.Step();
		return go;
	}

	// Labels and pictures show the language's text, title font and picture; the health-notice build forces Chinese.
	[Fact]
	public void LabelsAndPicturesFollowTheLanguage()
	{
		FreshLanguage(SystemLanguage.English);
		JWGameShell shell = TestHost.BootShell();
		EngineHost.Step();
		Font chineseFont = new Font();
		Font englishFont = new Font();
		shell.titleFontDic[Languge.Chinese] = chineseFont;
		shell.titleFontDic[Languge.English] = englishFont;
		Sprite en = new Sprite(), ch = new Sprite();

		// Built while the shell keeps its default isCleanProjectWithHealthNotice: even with an
		// English system language, the "locked" key shows Chinese text, the Chinese title font and
		// the Chinese sprite.
		GameObject forced = Localized("locked", en, ch);
		Assert.Equal("未解锁", forced.GetComponent<Text>().text);
		Assert.Same(chineseFont, forced.GetComponent<Text>().font);
		Assert.Same(ch, forced.GetComponent<Image>().sprite);

		shell.isCleanProjectWithHealthNotice = false;
		// The same key and sprites after the flag is cleared now give the English text, font and
		// sprite.
		GameObject english = Localized("locked", en, ch);
		Assert.Equal("Locked", english.GetComponent<Text>().text);
		Assert.Same(englishFont, english.GetComponent<Text>().font);
		Assert.Same(en, english.GetComponent<Image>().sprite);
		Assert.False(english.GetComponent<Text>().raycastTarget);
		Assert.Empty(EngineHost.exceptions);
	}
}
