// What the game's "UIScene" engine scene holds, built from the real classes: UIScene with its cameras,
// main character, item prefabs and screens, plus the LoadingLayer scene and the level segments the
// code loads by name (a SceneContainer, empty unless a test fills it through segmentContents).
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds what Create built, so tests reach the UIScene, its character, the navigating camera on
/// MainCamera (not a Camera component), the canvas of screens and the item prefab parent without
/// searching for them.
/// </summary>
public class SceneObjects
{
	public GameObject root;
	public UIScene ui;
	public MainCharacter character;
	public ZENNEMEXNavigatingCamera camera;
	public GameObject canvas;
	public GameObject itemPrefabs;
}

public static class SceneFixture
{
	/// <summary>
	/// Set by Create and cleared by Hook; the sceneLoaded handler only builds segments while it is
	/// non-null, so segment loads before any UIScene exists are ignored.
	/// </summary>
	public static SceneObjects current;
	// Called with the scene name and the segment's inactive GameObject, before it wakes.
	public static Action<string, GameObject> segmentContents;
	/// <summary>
	/// Every SceneContainer made by Segment since the last Hook, in load order, added before each
	/// one wakes.
	/// </summary>
	public static readonly List<SceneContainer> segments = new List<SceneContainer>();
	/// <summary>
	/// Names the sceneLoaded handler never treats as segments; any other loaded name becomes a
	/// segment once a UIScene exists.
	/// </summary>
	static readonly string[] notSegments = { "UIScene", "Shell", "SplashLoader", "LoadingLayerScene" };

	// Builds the UIScene objects now (after TestHost.BootShell; its first frame runs first, as the
	// shell's Start loads the tables and sounds before the UIScene wakes) and answers later segment loads.
	public static SceneObjects Build(bool withLoadingLayer = true)
	{
		// Hook(false) resets the fields and answers only segment loads, because Create below
		// builds the UIScene and its loading layer directly.
		Hook(false);
		// Time.frameCount is 0 only before any frame has run; a caller that has already stepped
		// gets no extra frame here.
		if (Time.frameCount == 0) EngineHost.Step();
		return Create(withLoadingLayer);
	}

	// Builds nothing yet: the LoadingLayer scene and the UIScene appear when the code's loads of them complete.
	public static void Hook(bool scenesToo = true)
	{
		segmentContents = null;
		segments.Clear();
		current = null;
		EngineHost.sceneLoaded += name =>
		{
			// A standalone LoadingLayer scene is built with no parent, and a later UIScene gets a
			// loading layer of its own only while LoadingLayer.INSTANCE is still null.
			if (scenesToo && name == "LoadingLayerScene") BuildLoadingLayer(null);
			else if (scenesToo && name == "UIScene") Create(LoadingLayer.INSTANCE == null);
			else if (Array.IndexOf(notSegments, name) < 0 && current != null) Segment(name);
		};
	}

	/// <summary>
	/// worldPositionStays is false, so the child keeps its zero local position under the parent; a
	/// null parent leaves it at the scene root. Components are added after parenting, in the order
	/// given, and under an inactive parent they stay asleep until that parent is activated.
	/// </summary>
	public static GameObject Child(GameObject parent, string name, params Type[] components)
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.SetParent(parent.transform, false);
		foreach (Type t in components) go.AddComponent(t);
		return go;
	}

	static T Add<T>(GameObject parent, string name) where T : Component
	{
		return Child(parent, name).AddComponent<T>();
	}

	static GameObject Txt(GameObject parent, string name) { return Child(parent, name, typeof(Text)); }

	static GameObject Par(GameObject parent, string name) { return Child(parent, name, typeof(ParticleSystem)); }

	/// <summary>
	/// MeshRenderer plus an Animation holding a one-second clip named "timer".
	/// </summary>
	static GameObject Timer(GameObject parent, string name)
	{
		GameObject go = Child(parent, name, typeof(MeshRenderer));
		go.AddComponent<Animation>().AddClip(new AnimationClip { length = 1f }, "timer");
		return go;
	}

	/// <summary>
	/// Layer 5 is the engine's built-in UI layer; the collider is added before Button3D, so it is
	/// already there when Button3D is added.
	/// </summary>
	static GameObject Button(GameObject parent, string name)
	{
		GameObject go = Child(parent, name, typeof(BoxCollider));
		go.layer = 5;
		go.AddComponent<Button3D>();
		return go;
	}

	/// <summary>
	/// Children are numbered from zero: Many(go, "guide", 5, ...) gives guide0 to guide4.
	/// </summary>
	static List<GameObject> Many(GameObject parent, string name, int n, params Type[] components)
	{
		List<GameObject> list = new List<GameObject>();
		for (int i = 0; i < n; i++) list.Add(Child(parent, name + i, components));
		return list;
	}

	// A loaded segment wakes and registers with UIScene at once; UIScene's loader places it before it starts.
	public static SceneContainer Segment(string name)
	{
		// Kept inactive while its fields are set and segmentContents fills it, so the
		// SceneContainer wakes only on the SetActive(true) below.
		GameObject go = new GameObject(name);
		go.SetActive(false);
		SceneContainer sc = go.AddComponent<SceneContainer>();
		// Only the exact names "UIMain" and "OP" count as main scenes; any name containing "Tuto"
		// (case-sensitive) is a tutorial.
		sc.isMainScene = name == "UIMain" || name == "OP";
		sc.isTutorialScene = name.Contains("Tuto");
		if (sc.isMainScene)
		{
			// Main scenes start at z = -2 with a constant speed of 5; other segments stay at the
			// origin with the component's default speed.
			go.transform.position = new Vector3(0, 0, -2);
			sc.constantSpeed = 5;
		}
		if (segmentContents != null) segmentContents(name, go);
		// Added to the list before activation, so the list already holds the segment when it
		// wakes.
		segments.Add(sc);
		go.SetActive(true);
		return sc;
	}

	/// <summary>
	/// Built inactive so every curtain, block and title field is assigned before LoadingLayer
	/// wakes; the parent is null for the standalone scene and the UIScene root otherwise.
	/// </summary>
	public static LoadingLayer BuildLoadingLayer(GameObject parent)
	{
		GameObject go = Child(parent, "LoadingLayer");
		go.SetActive(false);
		LoadingLayer l = go.AddComponent<LoadingLayer>();
		l.curtainLeft = Curtain(go, "CurtainLeft");
		l.curtainRight = Curtain(go, "CurtainRight");
		l.curtainUps = Child(go, "CurtainUps", typeof(RectTransform), typeof(Image));
		l.downBlock = Child(go, "DownBlock", typeof(MeshRenderer));
		l.cutainBlackBG = Child(go, "BlackBG", typeof(Image));
		l.title = Child(go, "Title", typeof(Image));
		go.SetActive(true);
		return l;
	}

	/// <summary>
	/// Each curtain gets a RectTransform, an Image and a SpritesAnimation with two lists of two
	/// sprites each.
	/// </summary>
	static GameObject Curtain(GameObject parent, string name)
	{
		GameObject go = Child(parent, name, typeof(RectTransform), typeof(Image));
		SpritesAnimation sa = go.AddComponent<SpritesAnimation>();
		sa.sprites1 = new List<Sprite> { new Sprite(), new Sprite() };
		sa.sprites2 = new List<Sprite> { new Sprite(), new Sprite() };
		return go;
	}

	static SceneObjects Create(bool withLoadingLayer)
	{
		SceneObjects s = new SceneObjects();
		// current is set before anything wakes, so segment loads made while the root activates
		// below are already answered by the sceneLoaded handler.
		current = s;
		GameObject root = s.root = new GameObject("UIScene");
		// Everything built under the inactive root stays asleep until the root is activated near
		// the end, so UIScene and every screen wake with their fields filled.
		root.SetActive(false);
		UIScene ui = s.ui = root.AddComponent<UIScene>();
		ui.allSceneContainer_GO = Child(root, "AllSceneContainer");
		ui.thingsInCamera = Child(root, "ThingsInCamera");
		ui.flyingThingContainer = Child(root, "FlyingThings");
		ui.eatingStarContainer = Child(root, "EatingStars");
		ui.backDarkDrop = Child(root, "BackDarkDrop", typeof(MeshRenderer));
		// Seven entries in each list, the same count as the star materials, the chapters in
		// SelectChapter and the backdrops in LevelBackDrop.
		ui.levelBGNames = new List<string> { "bg1", "bg2", "bg3", "bg4", "bg5", "bg6", "bg7" };
		ui.baseDistanceChanger = new List<float> { 1f, 1.1f, 1.2f, 1.3f, 1.4f, 1.5f, 1.6f };
		ui.baseMaxMoveSpeed = new List<float> { 10f, 11f, 12f, 13f, 14f, 15f, 16f };
		ui.starMat = new List<Material>();
		for (int i = 0; i < 7; i++) ui.starMat.Add(new Material { name = "star" + i });
		ui.baseMovingSpeed = 3f;
		ui.eatingSpeed = 0.02f;

		GameObject uiCam = ui.uiCameraGo = Child(root, "UICamera", typeof(Camera));
		uiCam.GetComponent<Camera>().orthographic = true;
		// An orthographic size is half the visible height in world units, so screenHeight / 2
		// makes one unit one pixel.
		uiCam.GetComponent<Camera>().orthographicSize = EngineHost.screenHeight / 2f;
		uiCam.transform.localPosition = new Vector3(0, 0, -1000);

		GameObject camGo = Child(root, "MainCamera");
		s.camera = camGo.AddComponent<ZENNEMEXNavigatingCamera>();
		camGo.AddComponent<SetMainCamera>();
		GameObject real = Child(camGo, "RealCamera", typeof(Camera), typeof(BlurOptimized), typeof(BloomOptimized));
		// The MainCamera tag is what Camera.main looks for; the real camera sits at z = -2 under
		// the navigating camera.
		real.tag = "MainCamera";
		real.transform.localPosition = new Vector3(0, 0, -2);

		s.character = BuildCharacter(root);
		ui.mainCharacter = s.character.gameObject;

		GameObject prefabs = s.itemPrefabs = Child(root, "ItemPrefabs");
		// One prefab per EItemType value from 0 through UpgradeItem inclusive, named from the
		// enum, for example "itemUpgradeItem".
		for (int i = 0; i <= (int)EItemType.UpgradeItem; i++)
		{
			GameObject p = Child(prefabs, "item" + (EItemType)i, typeof(BoxCollider));
			p.GetComponent<BoxCollider>().size = new Vector3(0.2f, 0.2f, 0.2f);
			Items it = p.AddComponent<Items>();
			it.itemType = (EItemType)i;
			it.par = Par(p, "par");
			it.appearence = Child(p, "appearence", typeof(MeshRenderer));
			ui.items.Add(p);
		}

		GameObject canvas = s.canvas = Child(root, "Canvas");
		BuildScreens(canvas);
		if (withLoadingLayer) BuildLoadingLayer(root);
		// Activating the root wakes everything once, the prefab Items included; only then is the
		// prefab parent hidden, so the templates themselves take no part in play.
		root.SetActive(true);
		prefabs.SetActive(false);
		return s;
	}

	static MainCharacter BuildCharacter(GameObject root)
	{
		GameObject go = Child(root, "MainCharacter");
		MainCharacter mc = go.AddComponent<MainCharacter>();
		mc.starColiGo = Child(go, "StarCollider", typeof(BoxCollider));
		mc.starColiGo.GetComponent<BoxCollider>().size = new Vector3(0.4f, 0.4f, 0.2f);
		mc.blockColiGo = Child(go, "BlockCollider", typeof(BoxCollider));
		mc.blockColiGo.GetComponent<BoxCollider>().size = new Vector3(0.2f, 0.2f, 0.2f);
		// One particle object per item type, the same UpgradeItem + 1 count as the prefab loop
		// above.
		mc.particles = Many(go, "effect", (int)EItemType.UpgradeItem + 1, typeof(ParticleSystem));
		mc.dragParRed = Par(go, "dragRed");
		mc.dragParYellow = Par(go, "dragYellow");
		mc.dragParBlue = Par(go, "dragBlue");
		mc.dragParGrey = Par(go, "dragGrey");
		mc.dragParBlink = Par(go, "dragBlink");
		mc.runActionNodeGo = Child(go, "RunActionNode");
		mc.characterMovementContainer = Child(go, "Movement", typeof(AutoAnimate));
		mc.characterFigContainer = Child(mc.characterMovementContainer, "Figures");
		// Fifteen figures, matching the fifteen shop items built under UICharacter.
		mc.allCharacterFigures = Many(mc.characterFigContainer, "character", 15, typeof(Animator));
		mc.itemContainer = Child(go, "ItemContainer");
		mc.flyingPar = Par(go, "flyingPar");
		mc.suckEffect = Par(go, "suck");
		mc.normalPar = Par(go, "normalPar");
		return mc;
	}

	static void BuildScreens(GameObject c)
	{
		GameObject go = Child(c, "UIFistScene");
		go.AddComponent<UIFistScene>().btnConfig = Child(go, "btnConfig");

		go = Child(c, "UIGuide");
		// Five guide images, guide0 to guide4.
		go.AddComponent<UIGuide>().guides = Many(go, "guide", 5, typeof(Image));

		go = Child(c, "UIMessage");
		UIMessage m = go.AddComponent<UIMessage>();
		m.mesContainer = Child(go, "MesContainer");
		m.typePrefabs = new List<GameObject>();
		// Five message box prefabs, each with a MesBgImage image and a MesText text child.
		for (int i = 0; i < 5; i++)
		{
			GameObject p = Child(go, "messageType" + i);
			Child(p, "MesBgImage", typeof(Image));
			Txt(p, "MesText");
			m.typePrefabs.Add(p);
		}

		go = Child(c, "UIPlaying");
		UIPlaying up = go.AddComponent<UIPlaying>();
		up.allStarTxt = Txt(go, "allStar");
		up.addStarTxtRes = Txt(go, "addStar");
		up.speedBar = Child(go, "speedBar");
		up.skillContainer = Child(go, "skills");
		up.skillName = Txt(go, "skillName");
		up.skillLeftTimeBar = Child(go, "skillLeft");
		up.countDownWord = Txt(go, "countDown");
		up.darkOverlay = Child(go, "darkOverlay", typeof(MeshRenderer));
		up.whiteLight = Child(go, "whiteLight", typeof(Image));

		go = Child(c, "PlayItemContainer");
		PlayItemContainer pic = go.AddComponent<PlayItemContainer>();
		pic.items = Many(go, "slot", 4, typeof(Image));
		// Four slots, each with a "num" text, and four sprites and four target positions, so the
		// three lists stay the same length.
		foreach (GameObject slot in pic.items) Txt(slot, "num");
		pic.sprites = new List<Sprite> { new Sprite(), new Sprite(), new Sprite(), new Sprite() };
		pic.itemAniDesP = new List<Vector3> { Vector3.zero, Vector3.zero, Vector3.zero, Vector3.zero };

		go = Child(c, "UIShowBigStarScore");
		UIShowBigStarScore bs = go.AddComponent<UIShowBigStarScore>();
		bs.sample = Txt(go, "sample");
		bs.numContainer = Child(go, "nums");

		go = Child(c, "UIContinue");
		UIContinue uc = go.AddComponent<UIContinue>();
		uc.allStatNumber = Txt(go, "allStars");
		uc.aniContainer = Child(go, "ani");
		// A timer object made clickable by hand with the same parts Button adds (layer 5,
		// BoxCollider, Button3D), on top of its timer animation.
		uc.watchAdsBtn = Timer(go, "watchAds");
		uc.watchAdsBtn.layer = 5;
		uc.watchAdsBtn.AddComponent<BoxCollider>();
		uc.watchAdsBtn.AddComponent<Button3D>();
		uc.starBtn = Timer(go, "starBtn");
		uc.fastTpaBtn = Button(go, "fastTap");
		uc.starBtnMesh = Child(go, "starBtnMesh", typeof(MeshRenderer));
		uc.watchAdsBtnMesh = Child(go, "watchAdsMesh", typeof(MeshRenderer));
		uc.buyStarBtn = Button(go, "buyStar");
		uc.costStarTxt = Txt(go, "cost");

		go = Child(c, "UIScore");
		UIScore sc = go.AddComponent<UIScore>();
		sc.starAllTextGo = Txt(go, "starAll");
		sc.starNowTextGo = Txt(go, "starNow");
		sc.starBestTextGo = Txt(go, "starBest");
		sc.starHaveTextGo = Txt(go, "starHave");
		sc.doubleStarBtn = Button(go, "doubleStar");
		sc.countDownAniGo = Timer(go, "countDown");
		sc.aniContainer = Child(go, "ani");
		sc.starNumberStar = Child(go, "starNumberStar");
		sc.starRightCorner = Child(go, "starCorner");
		sc.starFlyParGo = Par(go, "starFly");
		sc.showPar1 = Par(go, "showPar1");
		sc.showPar2 = Par(go, "showPar2");
		sc.bestScore = Txt(go, "best");
		sc.quickCoundDownBtn = Button(go, "quick");

		go = Child(c, "UIResult");
		UIResult ur = go.AddComponent<UIResult>();
		ur.allStarTxt = Txt(go, "allStar");
		ur.bestScore = Txt(go, "best");
		ur.endlessBestScore = Txt(go, "endlessBest");
		ur.endlessScoreBg = Child(go, "endlessBg");
		ur.showReplayBtn = Child(go, "replay");

		go = Child(c, "SelectChapter");
		SelectChapter sch = go.AddComponent<SelectChapter>();
		// Seven chapter objects, chapter0 to chapter6.
		sch.charps = Many(go, "chapter", 7);
		sch.levelTitleNeedToHide = Child(go, "levelTitle");

		go = Child(c, "UISelectChapter");
		UISelectChapter usc = go.AddComponent<UISelectChapter>();
		usc.nextBtn = Button(go, "next");
		// The next and last buttons each carry an "img" Image child.
		Child(usc.nextBtn, "img", typeof(Image));
		usc.lastBtn = Button(go, "last");
		Child(usc.lastBtn, "img", typeof(Image));
		usc.playBtn = Button(go, "play");
		usc.nextBtnStr = Txt(go, "nextStr");
		usc.lastBtnStr = Txt(go, "lastStr");
		usc.noPlayIcon = Child(go, "noPlay");
		usc.starDes = Txt(go, "starDes");
		usc.unlockDes = Txt(go, "unlockDes");
		usc.starIcon = Child(go, "starIcon");

		go = Child(c, "UICharacter");
		UICharacter uch = go.AddComponent<UICharacter>();
		uch.UIElements = Child(go, "elements");
		uch.charactersContainer = Child(go, "characters");
		// go now points at the shop flow nested inside the characters container, not at
		// UICharacter.
		go = Child(uch.charactersContainer, "ShopFlow");
		ZENNEMEXItemFlowShopScene shop = go.AddComponent<ZENNEMEXItemFlowShopScene>();
		shop.scrollContainer = Child(go, "scroll");
		for (int i = 0; i < 15; i++)
		{
			GameObject item = Child(shop.scrollContainer, "shopItem" + i);
			// Items are spaced by the component's own itemWidth along x: item i sits at i *
			// itemWidth.
			item.transform.localPosition = new Vector3(i * shop.itemWidth, 0, 0);
			ShopDetail d = item.AddComponent<ShopDetail>();
			d.index = i;
			d.itemname = "character" + i;
			d.des = "character" + i;
			// The first character is free and item i costs 1000 * i, so item 1 costs 1000 and item
			// 14 costs 14000.
			d.cost = i == 0 ? 0 : 1000 * i;
			GameObject fig = Child(item, "figure", typeof(Animator));
			Par(fig, "SelectEffect");
			Par(fig, "UseEffect");
			shop.allItems.Add(item);
		}
		shop.selectCharacterBtnContainer = Child(go, "selectBtns");
		shop.buyWithStarBtn = Button(go, "buyWithStar");
		shop.buyWithMoneyContainer = Child(go, "buyWithMoney");
		shop.selectBtnWord = Txt(go, "selectWord");
		shop.charName = Txt(go, "charName");
		shop.characterDes = Txt(go, "charDes");
		shop.starCostTx = Txt(go, "starCost");

		go = Child(c, "UIUpgrade");
		UIUpgrade uu = go.AddComponent<UIUpgrade>();
		uu.uBtn = Button(go, "uBtn");
		uu.btnStr = Txt(go, "btnStr");
		uu.uDes = Txt(go, "uDes");
		uu.appendixTx = Txt(go, "appendix");
		// go now points at the upgrade flow nested under UIUpgrade.
		go = Child(go, "UpgradeFlow");
		ZENNEMEXItemFlowUpgradeScene flow = go.AddComponent<ZENNEMEXItemFlowUpgradeScene>();
		flow.scrollContainer = Child(go, "scroll");
		for (int i = 0; i < 12; i++)
		{
			GameObject item = Child(flow.scrollContainer, "upgrade" + i);
			item.transform.localPosition = new Vector3(i * flow.itemWidth, 0, 0);
			LoadUpgradeInfo info = item.AddComponent<LoadUpgradeInfo>();
			// Twelve items take ESkillType values 0 to 11 by cast.
			info.eType = (ESkillType)i;
			info.uName = Txt(item, "name");
			info.uLevel = Txt(item, "level");
			info.itemCost = Txt(item, "cost");
			info.lockIcon = Child(item, "lock");
			// Both keys are set to "upgrade" by one chained assignment.
			info.nameKey = info.desKey = "upgrade";
			flow.allItems.Add(item);
		}
		flow.title = Txt(go, "title");
		flow.itemBtn = Button(go, "itemBtn");
		// Both tab buttons are marked as switch buttons.
		flow.itemBtn.GetComponent<Button3D>().isSwitchButton = true;
		flow.perkBtn = Button(go, "perkBtn");
		flow.perkBtn.GetComponent<Button3D>().isSwitchButton = true;

		go = Child(c, "UIBuyStar");
		go.AddComponent<UIBuyStar>().starText = Txt(go, "stars");

		// This screen is itself a button: collider, layer 5 and Button3D sit on the same object as
		// UIBuyStarWithAds.
		go = Button(c, "UIBuyStarWithAds");
		UIBuyStarWithAds bsa = go.AddComponent<UIBuyStarWithAds>();
		bsa.starNow = Txt(go, "now");
		bsa.starNext = Txt(go, "next");
		bsa.cdText = Txt(go, "cd");

		go = Child(c, "UISettings");
		UISettings us = go.AddComponent<UISettings>();
		us.noAdsBtn = Child(go, "noAds");
		us.restorePurchaseBtn = Child(go, "restore");
		us.teamBtn = Child(go, "team");
		us.startRecordBtn = Child(go, "startRec");
		us.stopRecordBtn = Child(go, "stopRec");
		us.previewRecondBtn = Child(go, "previewRec");
		us.slider = Child(go, "slider", typeof(Slider));
		us.saveBatteryBtn = Button(go, "saveBattery");
		// The battery switch gets a buttonConfig of type SaveBattery and an "img" Image child.
		us.saveBatteryBtn.AddComponent<buttonConfig>().type = eConfigButtonType.SaveBattery;
		Child(us.saveBatteryBtn, "img", typeof(Image));

		go = Child(c, "GuideOwl");
		GuideOwl owl = go.AddComponent<GuideOwl>();
		owl.aniContainer = Child(go, "ani", typeof(Animator));
		owl.shinePar = Par(go, "shine");
		owl.giftBox = Child(go, "gift");
		owl.characterAlert = Child(go, "characterAlert");
		owl.upgradeAlert = Child(go, "upgradeAlert");

		go = Child(c, "buttonmain");
		// Two result animation buttons, btn0 and btn1.
		go.AddComponent<buttonmain>().allResultUIAniBtns = Many(go, "btn", 2);

		go = Child(c, "LevelBackDrop");
		LevelBackDrop lb = go.AddComponent<LevelBackDrop>();
		lb.mainUiBackDrop = Child(go, "main");
		// Seven backdrops, one for each entry of levelBGNames.
		lb.allBackDrops = Many(go, "backdrop", 7);
	}
}
