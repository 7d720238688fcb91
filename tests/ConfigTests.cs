/*
 * Checks that Config parses the bundled tables into its lookups, and that RemoteJSONHelper fills
 * or clears the remote settings. FreshConfig reloads the singleton after TestHost.Fresh, so each
 * test reads freshly parsed data. Fetch puts a helper on a new GameObject and calls getAllConf.
 * Its results appear only as EngineHost frames run, so the remote tests step frames before
 * asserting. The theory serves a temporary folder with missing or malformed files.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class ConfigTests
{
	internal static Config FreshConfig()
	{
		// The first test's asserts show that a null argument still loads the shipped tables.
		Config.getInstance().beginIniLocalTable(null);
		return Config.getInstance();
	}

	// The shipped tables load into levels[chapter][part], costs, sounds, effects, characters and setup.
	[Fact]
	public void TablesLoadAndLevelsGroupByChapterAndPart()
	{
		TestHost.Fresh();
		Config config = FreshConfig();

		Assert.Equal(7, config.levels.Count);
		foreach (var chapter in config.levels) Assert.Equal(2, chapter.Count);
		// levels is indexed [chapter][part][level]. Chapter 0 holds ids 1 and 2 in part 0 and 3
		// and 4 in part 1, so ids continue across parts.
		Assert.Equal(new[] { 1, 2 }, config.levels[0][0].ConvertAll(l => l.ids));
		Assert.Equal(new[] { 3, 4 }, config.levels[0][1].ConvertAll(l => l.ids));
		BeanLevels last = config.levels[6][1][1];
		Assert.Equal("6_1_1", last.file);
		Assert.Equal(9999, last.partLevelNum);
		Assert.Equal("1leveltitle", config.levels[1][0][0].file);

		Assert.Equal(12, config.costs.Count);
		// The same five prices are charged level by level when a skill is upgraded in
		// EconomyTests: 150 then 400, with 1000 shown next.
		Assert.Equal(new[] { 150, 400, 1000, 2500, 6000 }, config.costs[6].cost);
		Assert.Equal(11, config.costs[11].type);

		BeanSound press = (BeanSound)config.soundsNameDic.objectForKey("3dbuttonpress");
		Assert.Equal("3dbuttonpress.mp3", press.file);
		// Each sound is also indexed by name, so the two counts match, and an unknown name returns
		// null.
		Assert.Equal(config.sounds.count, config.soundsNameDic.count);
		Assert.Null(config.soundsNameDic.objectForKey("no such sound"));

		Assert.Equal("star.plist", ((BeanEffect)config.effectDicTable.objectForKey("1")).plists);
		Assert.Equal("Starlight", config.charaInfos[14].charaName);
		Assert.Equal(4, config.charaInfos[14].colstLevel);

		// Reloading must rebuild the lists rather than append to them, or the chapter count would
		// grow past 7.
		config.reloadLocalConfigs();
		Assert.Equal(7, config.levels.Count);
		Assert.Equal(new[] { 1, 2 }, config.levels[0][0].ConvertAll(l => l.ids));
	}

	// Setup values parse as key:value pairs and value:weight pairs; a pair without a colon spoils the weights.
	[Fact]
	public void SetupValuesParseIntoPairs()
	{
		TestHost.Fresh();
		Config config = FreshConfig();

		// Keys come back as NSNumber. Lookups work with a new NSNumber.numberWithInt because
		// numbers compare by value.
		NSMutableDictionary costs = config.getDicFromConfig(config.setupTable.objectForKey("chapterCosts"));
		Assert.Equal(7, costs.count);
		Assert.Equal(300, JWExtensions.intValue(costs.objectForKey(NSNumber.numberWithInt(1))));
		Assert.Equal(40000, JWExtensions.intValue(costs.objectForKey(NSNumber.numberWithInt(5))));

		// Each value:weight pair becomes its own one-entry dictionary, in list order. Index 1 of
		// "1:30,2:70" maps 2 to 70.
		NSMutableArray weights = config.getWeightPairArray("1:30,2:70");
		Assert.Equal(2, weights.count);
		NSMutableDictionary second = (NSMutableDictionary)weights.objectAtIndex(1);
		Assert.Equal(70, JWExtensions.intValue(second.objectForKey(NSNumber.numberWithInt(2))));
		// A single pair without a colon makes the whole result null, not a shorter list.
		Assert.Null(config.getWeightPairArray("1:30,2"));
	}

	static RemoteJSONHelper Fetch(bool presetValues)
	{
		GameObject go = new GameObject("Remote");
		RemoteJSONHelper helper = go.AddComponent<RemoteJSONHelper>();
		// Preset values let the error cases show that a failed fetch resets them to null and -1,
		// not just leaves them unset.
		if (presetValues)
		{
			helper.adsConf = new AdsRemoteController();
			helper.huaweiConfigs = 5;
		}
		helper.getAllConf();
		return helper;
	}

	// The ads settings arrive first, then the huawei flag, both from the settings server.
	[Fact]
	public void RemoteSettingsArriveAdsThenHuawei()
	{
		TestHost.Fresh();
		TestHost.ServeSettings();
		RemoteJSONHelper helper = Fetch(false);
		EngineHost.RunFrames(2);
		int ads = EngineHost.logs.FindIndex(s => s.StartsWith("WWW http://config.example/lostmaze.json?p="));
		int huawei = EngineHost.logs.FindIndex(s => s.StartsWith("WWW http://config.example/huawei_lostmaze.json?p="));
		// FindIndex gives -1 for a missing request, so this range also fails if either request was
		// never logged. It passes only when the ads request comes first.
		Assert.InRange(ads, 0, huawei - 1);
		Assert.Equal(1, helper.huaweiConfigs);
		Assert.Equal(1, helper.adsConf.VID_P);
		Assert.Equal(1, helper.adsConf.STAR3_JUMP);
		Assert.Empty(EngineHost.exceptions);
	}

	// Error paths: missing files, a missing key or a wrong type leave null / -1.
	[Theory]
	[InlineData(null, null)]
	[InlineData("{\"VID_P\": 1, \"PR\": 1}", "{\"huawei\": \"yes\"}")]
	public void BadRemoteAnswersLeaveNoSettings(string ads, string huawei)
	{
		TestHost.Fresh();
		string folder = Path.Combine(Path.GetTempPath(), "remote-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(folder);
		// A null argument leaves that file out. The second row serves JSON missing the keys that
		// are read, and a string where a number is expected.
		if (ads != null) File.WriteAllText(Path.Combine(folder, "lostmaze.json"), ads);
		if (huawei != null) File.WriteAllText(Path.Combine(folder, "huawei_lostmaze.json"), huawei);
		TestHost.ServeSettings(folder);
		RemoteJSONHelper helper = Fetch(true);
		// Three frames give both requests time to answer.
		EngineHost.RunFrames(3);

		Assert.Null(helper.adsConf);
		Assert.Equal(-1, helper.huaweiConfigs);
		Assert.Empty(EngineHost.exceptions);
	}
}
