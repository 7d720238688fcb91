/*
 * Loads the game's tab-separated tables from Resources into a single shared Config object, and
 * provides lookups for settings, effects, characters, sounds, translations, level groups and
 * costs. getElements reads one text asset, skips its header lines and splits each remaining line
 * into a row of tab-separated cells. Each ini method turns those rows into beans or dictionaries
 * held in public fields. iniLocalTables always runs the loaders in a fixed order and then, only if
 * a listener was given, reports completion. Callers reach the data through getInstance, and
 * translated strings through the static getLanFoStr.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

internal class Config : NSObject {

	// ---------BasicTable-----------
	public NSMutableDictionary setupTable;
	public NSMutableDictionary effectDicTable;

	public NSMutableDictionary shopNameDic;

	// ---------ShopTable------------
	public NSMutableDictionary shopPurchaseIdentifierAndShopDic;
	public NSMutableArray shopItems;
	public List<BeanCosts> costs;

	// ---------CharaTable-----------
	public NSMutableArray shopCharacters;

	// ---------FieldTable-----------
	public NSMutableArray shopScenes;
	public NSMutableDictionary sceneTable;

	// ---------SoundTable-----------
	public NSMutableArray sounds;
	public NSMutableDictionary soundsNameDic;

	// -----CharacterInformations----
	public List<BeanCharaDetail> charaInfos;

	// ------------Levels------------
	public List<List<List<BeanLevels>>> levels = new List<List<List<BeanLevels>>>();

	// -----------Languages----------
	public Dictionary<Languge, Dictionary<string, string>> multiLan;

	/// <summary>
	/// Lazily created by getInstance and kept for the life of the process.
	/// </summary>
	private static Config INSTANCE = null;

	// -----------Delegate-----------

	private InitialTablesFinishMessageDelegate @delegate;

	/// <summary>
	/// Runs every loader again without notifying any listener.
	/// </summary>
	public void reloadLocalConfigs() {
		this.iniLocalTables(false);
	}

	/// <summary>
	/// The delegate is stored before loading starts. With a null delegate the tables still load,
	/// but no completion call is made.
	/// </summary>
	public void beginIniLocalTable(InitialTablesFinishMessageDelegate delegate_L) {
		this.@delegate = delegate_L;
		this.iniLocalTables(!JWExtensions.isNull(delegate_L));
	}

	/// <summary>
	/// Every table is loaded synchronously before the delegate fires, so the listener sees all
	/// fields already filled.
	/// </summary>
	private void iniLocalTables(bool willCallDelegate) {
		this.iniSetupTable();
		this.iniEffectTable();
		this.iniCharTable();
		this.iniSoundTable();
		this.iniLanguageTable();
		this.iniLevelTable();
		this.iniCostsTable();
		if (willCallDelegate) {
			this.@delegate.tableInitialFinish(this);
		}
	}

	/// <summary>
	/// Groups the rows of levels.txt into levels[chapter][part]. For example, rows with (chapter,
	/// part) = (0,0), (0,0), (0,1), (1,0) give two parts in chapter 0 (holding 2 and 1 levels) and
	/// one part in chapter 1.
	/// </summary>
	private void iniLevelTable() {
		NSMutableArray arr = this.getElements("levels.txt", 2);
		this.levels.Clear();
		for (int i = 0; i < JWExtensions.count(arr); i++) {
			BeanLevels beanLevels = new BeanLevels();
			NSMutableArray singleArray_l = (NSMutableArray)arr.objectAtIndex(i);
			beanLevels.ids = int.Parse((string)singleArray_l.objectAtIndex(0));
			beanLevels.file = (string)singleArray_l.objectAtIndex(1);
			beanLevels.chapter = int.Parse((string)singleArray_l.objectAtIndex(2));
			beanLevels.part = int.Parse((string)singleArray_l.objectAtIndex(3));
			beanLevels.difficulty = int.Parse((string)singleArray_l.objectAtIndex(4));
			beanLevels.chance = int.Parse((string)singleArray_l.objectAtIndex(5));
			beanLevels.partLevelNum = int.Parse((string)singleArray_l.objectAtIndex(6));

			// Only one new list is appended per row. Chapters must therefore appear in order
			// starting at 0, and a row may name at most the next unused chapter; a jump such as 0
			// to 2 makes the index on the next line go out of range. Parts within a chapter follow
			// the same rule.
			if (beanLevels.chapter >= this.levels.Count) {
				this.levels.Add(new List<List<BeanLevels>>());
			}
			List<List<BeanLevels>> chapterLevels = this.levels[beanLevels.chapter];
			if (beanLevels.part >= chapterLevels.Count) {
				chapterLevels.Add(new List<BeanLevels>());
			}
			List<BeanLevels> partLevels = chapterLevels[beanLevels.part];
			partLevels.Add(beanLevels);
		}
	}

	/// <summary>
	/// Rebuilds the list on each load. Columns 1 to 5 fill the five preallocated slots of
	/// BeanCosts.cost.
	/// </summary>
	private void iniCostsTable() {
		NSMutableArray arr = this.getElements("costs.txt", 2);
		this.costs = new List<BeanCosts>();
		for (int i = 0; i < JWExtensions.count(arr); i++) {
			BeanCosts beanCosts = new BeanCosts();
			NSMutableArray singleArray_l = (NSMutableArray)arr.objectAtIndex(i);
			beanCosts.type = int.Parse((string)singleArray_l.objectAtIndex(0));
			beanCosts.cost[0] = int.Parse((string)singleArray_l.objectAtIndex(1));
			beanCosts.cost[1] = int.Parse((string)singleArray_l.objectAtIndex(2));
			beanCosts.cost[2] = int.Parse((string)singleArray_l.objectAtIndex(3));
			beanCosts.cost[3] = int.Parse((string)singleArray_l.objectAtIndex(4));
			beanCosts.cost[4] = int.Parse((string)singleArray_l.objectAtIndex(5));
			this.costs.Add(beanCosts);
		}
	}

	/// <summary>
	/// Builds a dictionary of key to text for each of seven languages. After the single skipped
	/// line, the first row acts as the column header, and each later row gives a key in column 0
	/// and its translations in the following columns.
	/// </summary>
	private void iniLanguageTable() {
		NSMutableArray arr = this.getElements("lan.txt", 1);
		this.multiLan = new Dictionary<Languge, Dictionary<string, string>>();
		this.multiLan.Add(Languge.Chinese, new Dictionary<string, string>());
		this.multiLan.Add(Languge.English, new Dictionary<string, string>());
		this.multiLan.Add(Languge.Japanese, new Dictionary<string, string>());
		this.multiLan.Add(Languge.Spanish, new Dictionary<string, string>());
		this.multiLan.Add(Languge.French, new Dictionary<string, string>());
		this.multiLan.Add(Languge.TraditionalChinese, new Dictionary<string, string>());
		this.multiLan.Add(Languge.Korean, new Dictionary<string, string>());
		// The header row sets how many columns are read from every data row, so each data row
		// needs at least that many cells.
		NSMutableArray headerRow = (NSMutableArray)arr.objectAtIndex(0);
		for (int i = 1; i < JWExtensions.count(arr); i++) {
			NSMutableArray singleArray_l = (NSMutableArray)arr.objectAtIndex(i);
			string key = (string)singleArray_l.objectAtIndex(0);
			// Column 1 and any column past 7 fall through to English. Columns 2 to 7 map to
			// Chinese, Japanese, Spanish, French, TraditionalChinese and Korean.
			for (int s = 1; s < JWExtensions.count(headerRow); s++) {
				Languge language = Languge.English;
				if (s == 2) {
					language = Languge.Chinese;
				} else if (s == 3) {
					language = Languge.Japanese;
				} else if (s == 4) {
					language = Languge.Spanish;
				} else if (s == 5) {
					language = Languge.French;
				} else if (s == 6) {
					language = Languge.TraditionalChinese;
				} else if (s == 7) {
					language = Languge.Korean;
				}
				Dictionary<string, string> dic = this.multiLan[language];
				// Dictionary.Add throws if a key appears twice. Column 1 and any column past 7 all
				// write to the English dictionary, so the same key can collide even within one
				// row.
				dic.Add(key, (string)singleArray_l.objectAtIndex(s));
			}
		}
	}

	/// <summary>
	/// Maps column 0 to the raw string in column 1. Callers parse the value themselves, for example
	/// with getDicFromConfig or getWeightPairArray.
	/// </summary>
	private void iniSetupTable() {
		NSMutableArray array_l = this.getElements("setup.txt", 2);
		this.setupTable = NSMutableDictionary.alloc().init();
		for (int i = 0; i <= JWExtensions.count(array_l) - 1; i++) {
			NSMutableArray singleArray_l = (NSMutableArray)array_l.objectAtIndex(i);
			string keyString_l = (string)singleArray_l.objectAtIndex(0);
			this.setupTable.setObject_forKey(singleArray_l.objectAtIndex(1), keyString_l);
		}
	}

	// -----Character-----
	private void iniCharTable() {
		// Reads columns 1, 2, 4 and 5 only. Columns 0 and 3 are ignored, and the list order
		// follows the file.
		NSMutableArray array_l = this.getElements("character.txt", 2);
		this.charaInfos = new List<BeanCharaDetail>();
		for (int i = 0; i <= JWExtensions.count(array_l) - 1; i++) {
			NSMutableArray singleArray_l = (NSMutableArray)array_l.objectAtIndex(i);
			BeanCharaDetail beanChara = new BeanCharaDetail();
			beanChara.fileName = (string)singleArray_l.objectAtIndex(1);
			beanChara.charaName = (string)singleArray_l.objectAtIndex(2);
			beanChara.colstLevel = int.Parse((string)singleArray_l.objectAtIndex(4));
			beanChara.discount = float.Parse((string)singleArray_l.objectAtIndex(5));
			this.charaInfos.Add(beanChara);
		}
	}

	// -----Effects-----
	private void iniEffectTable() {
		// Keys each effect by its id as text, not as the parsed int, so lookups must use the
		// string form.
		NSMutableArray array_l = this.getElements("effects.txt", 2);
		this.effectDicTable = NSMutableDictionary.alloc().init();
		for (int i = 0; i <= JWExtensions.count(array_l) - 1; i++) {
			NSMutableArray singleArray_l = (NSMutableArray)array_l.objectAtIndex(i);
			BeanEffect effect_l = BeanEffect.alloc().init();
			string idString_l = (string)singleArray_l.objectAtIndex(0);
			effect_l.id_ = JWExtensions.intValue(idString_l);
			effect_l.plists = (string)singleArray_l.objectAtIndex(1);
			effect_l.scales = (string)singleArray_l.objectAtIndex(2);
			effect_l.xShifts = (string)singleArray_l.objectAtIndex(3);
			effect_l.yShifts = (string)singleArray_l.objectAtIndex(4);
			this.effectDicTable.setValue_forKey(effect_l, idString_l);
		}
	}

	/// <summary>
	/// Parses "key:value" pairs separated by commas into an NSNumber-to-NSNumber dictionary. For
	/// example, "3:10,5:20" becomes {3:10, 5:20}. A pair without a colon has no element 1 to read.
	/// </summary>
	public NSMutableDictionary getDicFromConfig(object configO) {
		string paraString_l = (string)configO;
		NSMutableDictionary returnDic_l = NSMutableDictionary.alloc().init();
		NSMutableArray pairPara_l = JWExtensions.componentsSeparatedByString(paraString_l, ",");
		foreach (string singlePara in pairPara_l) {
			NSMutableArray singleArray_l = JWExtensions.componentsSeparatedByString(singlePara, ":");
			returnDic_l.setObject_forKey(NSNumber.numberWithInt(JWExtensions.intValue(singleArray_l.objectAtIndex(1))), NSNumber.numberWithInt(JWExtensions.intValue(singleArray_l.objectAtIndex(0))));
		}
		return returnDic_l;
	}

	/// <summary>
	/// Parses "value:weight" pairs into an array of one-entry dictionaries keyed by value. For
	/// example, "1:30,2:70" becomes [{1:30}, {2:70}], preserving order.
	/// </summary>
	public NSMutableArray getWeightPairArray(object paraO) {
		string paraString_l = (string)paraO;
		NSMutableArray returnArray_l = NSMutableArray.alloc().init();
		NSMutableArray pairPara_l = JWExtensions.componentsSeparatedByString(paraString_l, ",");
		foreach (string singlePara in pairPara_l) {
			NSMutableArray singleArray_l = JWExtensions.componentsSeparatedByString(singlePara, ":");
			// A single malformed pair discards the whole result rather than returning a partial
			// list.
			if (singleArray_l.count < 2) {
				return null;
			}
			int value_l = JWExtensions.intValue(singleArray_l.objectAtIndex(0));
			int weight_l = JWExtensions.intValue(singleArray_l.objectAtIndex(1));
			NSMutableDictionary pair_l = NSMutableDictionary.alloc().init();
			pair_l.setObject_forKey(NSNumber.numberWithInt(weight_l), NSNumber.numberWithInt(value_l));
			returnArray_l.addObject(pair_l);
		}
		return returnArray_l;
	}

	// -----Sound-----
	private void iniSoundTable() {
		NSMutableArray array_l = this.getElements("sound.txt", 2);
		this.sounds = NSMutableArray.alloc().init();
		this.soundsNameDic = NSMutableDictionary.alloc().init();
		for (int i = 0; i <= JWExtensions.count(array_l) - 1; i++) {
			NSMutableArray singleArray_l = (NSMutableArray)array_l.objectAtIndex(i);
			BeanSound sound_l = BeanSound.alloc().init();
			string idString_l = (string)singleArray_l.objectAtIndex(0);
			sound_l.id_ = JWExtensions.intValue(idString_l);
			sound_l.name = (string)singleArray_l.objectAtIndex(1);
			sound_l.type = JWExtensions.intValue(singleArray_l.objectAtIndex(2));
			sound_l.file = (string)singleArray_l.objectAtIndex(3);
			sound_l.volumn = JWExtensions.floatValue(singleArray_l.objectAtIndex(4));
			sound_l.loop = JWExtensions.intValue(singleArray_l.objectAtIndex(5));
			sound_l.cacheSize = JWExtensions.intValue(singleArray_l.objectAtIndex(6));
			this.sounds.addObject(sound_l);
			this.soundsNameDic.setObject_forKey(sound_l, sound_l.name);
		}
	}

	/// <summary>
	/// Treats the text "0" as meaning no name and returns null for it. Any other string is returned
	/// unchanged.
	/// </summary>
	private string getRightAniName(string str) {
		if (JWExtensions.isEqualToString(str, "0")) {
			return null;
		}
		return str;
	}

	/// <summary>
	/// Loads "config/&lt;name without extension&gt;" as a TextAsset. The first beingLineNumber
	/// lines are dropped, and every remaining line, blank ones included, becomes an array of
	/// tab-separated cells.
	/// </summary>
	private NSMutableArray getElements(string fileName_L, int beingLineNumber) {
		TextAsset txtFile_l = Resources.Load<TextAsset>("config/" + ZENNEMEXUtils.removeFileType(fileName_L));
		// Tries CRLF first and then LF and CR, moving on whenever a split yields at most one line,
		// so files saved with any of the three line endings are split correctly.
		NSMutableArray components_l = JWExtensions.componentsSeparatedByString(txtFile_l.text, "\r\n");
		if (JWExtensions.count(components_l) <= 1) {
			components_l = JWExtensions.componentsSeparatedByString(txtFile_l.text, "\n");
		}
		if (JWExtensions.count(components_l) <= 1) {
			components_l = JWExtensions.componentsSeparatedByString(txtFile_l.text, "\r");
		}
		int lineNumber_l = 0;
		NSMutableArray returnArray_l = NSMutableArray.alloc().init();
		foreach (string singleLine_l in components_l) {
			lineNumber_l++;
			// lineNumber_l is 1-based here, so with beingLineNumber 2 the first two lines are
			// skipped.
			if (lineNumber_l <= beingLineNumber) {
				continue;
			}
			NSMutableArray singleLineElements_l = JWExtensions.componentsSeparatedByString(singleLine_l, "\t");
			returnArray_l.addObject(singleLineElements_l);
		}
		return returnArray_l;
	}

	/// <summary>
	/// Looks the key up in the current language's table and falls back to the key itself when it is
	/// missing, so untranslated text still shows.
	/// </summary>
	public static string getLanFoStr(string str) {
		string stringOfReturn;
		if (Config.getInstance().multiLan[JWGameShell.getLangugeName()].ContainsKey(str)) {
			stringOfReturn = Config.getInstance().multiLan[JWGameShell.getLangugeName()][str];
		} else {
			stringOfReturn = str;
		}
		// Turns a literal backslash followed by n, as stored in the table, into a real line break.
		// For example, "a\nb" written in the file shows as two lines.
		stringOfReturn = stringOfReturn.Replace("\\n", Environment.NewLine);
		return stringOfReturn;
	}

	/// <summary>
	/// Not guarded against concurrent first calls; it creates the instance on first use.
	/// </summary>
	public static Config getInstance() {
		if (JWExtensions.isNull(Config.INSTANCE)) {
			Config.INSTANCE = Config.alloc().init();
		}
		return Config.INSTANCE;
	}

	public static Config alloc() {
		return new Config();
	}

	private Config init() {
		return this;
	}
}
