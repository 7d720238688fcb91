/*
 * Runs one play session of a forward-flying game. Each frame it smooths the pan gesture into
 * sideways motion for the character, clamps the character to a box scaled to the screen, and feeds
 * the forward speed to the navigating camera. It also loads level scenes additively as the camera
 * nears the end of the loaded track. Star pickups raise speed through starChangeSpeed, and speed
 * decays every frame; drifting more than 2.25 units back past backPos counts as a death. The
 * death, revive, quit and win paths share the isGameBegin, isGameOver, isLoadingNewLevel and
 * isGameControlEnabled flags, and most of their steps are chained as timed callbacks run on
 * runActionNode.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Start registers it as the store delegate, and addGameControl registers it as a pan and 3D-touch
/// delegate with UserInteractionHandler.
/// </summary>
public class UIScene : CC3Node, IProtocolOfUserInteraction, IProtocolOfShopPurchase, IProtocolOfAdsManger, ProtocolOfIAP
{
	/// <summary>
	/// The character's z is set to camera z minus this value in putCharacterInOriplace and
	/// regularCharacterPos, so the gap stays fixed while the camera moves forward.
	/// </summary>
	public float cameraCharacterBaseZdif = 0.7f;

	/// <summary>
	/// Parent of every loaded scene container: loadScene searches its children for a reusable one,
	/// and removeAllLevels unloads and destroys each of them.
	/// </summary>
	public GameObject allSceneContainer_GO;
	[HideInInspector]
	public CC3Node allSceneContainer;

	public List<GameObject> items = new List<GameObject> ();

	[HideInInspector]
	public static UIScene INSTANCE;

	public GameObject thingsInCamera;
	[HideInInspector]
	public string inUIName;

	/// <summary>
	/// Eased toward desGameTimeScale in Update; it scales gamePlayDeltaTime and the per-frame speed
	/// decay.
	/// </summary>
	public float gamePlayTimeScale = 1f;

	public GameObject backDarkDrop;
	/// <summary>
	/// This is the renderer's shared material, so every object that uses the same material also
	/// sees the color changes made to it.
	/// </summary>
	private Material backDarkDropMat;
	/// <summary>
	/// Hosts the delay/callback chains that gameQuit cancels with stopAllActions; chains started
	/// with runAction on this object itself are not cancelled by that call.
	/// </summary>
	private CC3Node runActionNode;
	[HideInInspector]
	public ZENNEMEXNavigatingCamera mainNavCamera;
	public Texture2D SharePic;
	public GameObject mainCharacter;

	public GameObject eatingStarContainer;
	public float eatingSpeed;

	/// <summary>
	/// World z at which the next game level is placed; checkAndLoadLevel starts a load once camera
	/// z passes this value minus JWConst.CAddNewLevelDistance and specialDis.
	/// </summary>
	public float nextLevelLoadDistance;
	/// <summary>
	/// Update overwrites this every frame with Time.deltaTime times gamePlayTimeScale, so the fixed
	/// value set in changeGraphic only holds until the next Update.
	/// </summary>
	public static float gamePlayDeltaTime;
	public GameObject uiCameraGo;
	[HideInInspector]
	public Camera uiCamera;

	/// <summary>
	/// Makes loadLevel call loadingFinishedReadyToGame only after the first load completes.
	/// </summary>
	private bool isFirstLoadMainUI = true;

	/// <summary>
	/// Indexed by inScene.charpId; 1.125 times this value is the distance past the last star within
	/// which speed decays at only 20% of the normal rate.
	/// </summary>
	public List<float> baseDistanceChanger;

	/// <summary>
	/// Per-charpId cap that starChangeSpeed applies before adding any bonus; caculateSndSpeed
	/// switches to fast sound above 95% of it.
	/// </summary>
	public List<float> baseMaxMoveSpeed;

	public int UITouchPriority = -10000;

	public List<Material> starMat;

	/// <summary>
	/// Reset in beginGameLevel and incremented once for each level that checkAndLoadLevel loads.
	/// </summary>
	public int loadedLevelNum = 0;
	[HideInInspector]
	public double lastOwlGuideAdsTime;

	/// <summary>
	/// Counts tutorial scenes loaded so far; file names run -1Tuto1 to -1Tuto4, and loadTotorial is
	/// cleared after the fourth.
	/// </summary>
	private int loadedTutoLevelNum = 0;

	[HideInInspector]
	public bool isFixedFrameRate;

	public float fullScale;

	public Vector3 digtalPart;

	public Vector3 linearPart;

	void Awake ()
	{
		// Created first so that later delay chains always have a node to run on.
		runActionNode = CC3Node.node ();
		addChild (runActionNode);
		uiCamera = uiCameraGo.GetComponent<Camera> ();
		UIScene.INSTANCE = this;
		iniEveryplayDeles ();
		allSceneContainer = ZENNEMEXUtils.nodeIt (allSceneContainer_GO);
		// The limits are authored for 16:9, and only the two horizontal bounds are scaled.
		// Example: on a 1125×2436 screen the factor is 18000/21924 ≈ 0.82, so a 0.85 bound becomes
		// about 0.70. A 1080×1920 screen gives a factor of exactly 1.
		charcterPosLimit.x = charcterPosLimit.x * (Screen.width * 16.0f) / (Screen.height * 9.0f);
		charcterPosLimit.y = charcterPosLimit.y * (Screen.width * 16.0f) / (Screen.height * 9.0f);
		speed = baseMovingSpeed;

		// Sets the static flag from whether a stored int is positive.
		ItemContainer.isItemGuideShowed = ZENNEMEXGameModel.getInstance ().getIntData ("K)(Fj98t3nioNJMKL:_items") > 0;

	}

	void Start ()
	{
		// Negative values are clamped because testCharpter is later used as an index into the
		// levels config and into levelBGNames.
		if (JWGameShell.INSTANCE.testCharpter < 0) {
			JWGameShell.INSTANCE.testCharpter = 0;
		}


		lastOwlGuideAdsTime = JWExtensions.timeIntervalSince1970 (this);
		// Adds 1 to a stored int counter.
		ZENNEMEXGameModel.getInstance ().changeIntData_ByIntValue ("F)I(KimomF9IHQ7G8R_" + 0, 1);

		backDarkDropMat = backDarkDrop.GetComponent<MeshRenderer> ().sharedMaterial;
		// White leaves the scene undarkened; Update darkens this overlay toward black while the
		// camera is behind backPos.
		backDarkDropMat.SetColor ("_Color", Color.white);
		backDarkDrop.SetActive (false);

		// Moves a pending stored int into the long counter that refreshAllStarNumberText displays.
		// The pending value is zeroed before the add, so an interruption between the two calls
		// loses the amount rather than counting it twice.
		int pendingStarNumber = ZENNEMEXGameModel.getInstance ().getIntData ("(*Ufjlk2.2.si9f82u3");
		if (pendingStarNumber > 0) {
			ZENNEMEXGameModel.getInstance ().changeData_intValue ("(*Ufjlk2.2.si9f82u3", 0);
			ZENNEMEXGameModel.getInstance ().changeLongData_ByIntValue ("U(F*jjj3josfe3j(&*Y&F", pendingStarNumber);
		}

		// Captures the scene's authored camera position, replacing the field default, before
		// iniCamera writes it back.
		cameraOriPlace = mainNavCamera.transform.position;

		addGameControl ();
		iniCamera ();
		SoundManager_JW.getInstance ().playBgMusic (levelBGNames [0], true);
		ApplePurchaseUtilis.getInstance ().shopDelegate = this;
		ApplePurchaseUtilis.getInstance ().iniStoreKit ();
		// Blocks checkAndLoadLevel until the first loadLevel completes and clears the flag.
		isLoadingNewLevel = true;

		// First-run path, also taken when forced: playGameBeginScene stores 1 under the same key,
		// so later launches take the else branch.
		if (JWGameShell.INSTANCE.willForceShowBeginAnimation || ZENNEMEXGameModel.getInstance ().getIntData ("39@@bvsh56.65&(83ji2") <= 0) {
			SoundManager_JW.getInstance ().applyMusicAudioMixer ("ui", 0);
			// Switches to the normal music mixer 14 s after the opening begins.
			runAction (CCDelayTime.act (14f), CCCallFunc.act (this, "beginNormalMusic"));
			loadedTutoLevelNum = 0;
			playGameBeginScene ();
			mainCharacter.transform.position = new Vector3 (0, -(charcterPosLimit.z / 2f), mainNavCamera.transform.position.z - cameraCharacterBaseZdif);
			mainCharacter.GetComponent<MainCharacter> ().characterMovementContainer.transform.localPosition = Vector3.zero;
		} else {
			// Test mode skips loading UIMain and goes straight to the ready step.
			if (!JWGameShell.getInstance ().isTestOtherScene) {
				loadScene ("UIMain", false, Vector3.zero);
			} else {
				loadingFinishedReadyToGame ();
			}
			putCharacterInOriplace ();
			SoundManager_JW.getInstance ().iniAudioMixer ("ui");
		}

		UISettings.INSTANCE.iniSen ();
		// changeGraphic therefore runs about 3.3 s after Start (0.3 s plus 3 s), giving
		// averageFrameRate time to settle.
		runAction (CCDelayTime.act (0.3f), CCCallFunc.act (this, "refrshTingsAfterFirstFrame"));
	}


	public void beginNormalMusic ()
	{
		SoundManager_JW.getInstance ().disableMusicMixer (10);
	}

	public void refrshTingsAfterFirstFrame ()
	{
		refreshAllStarNumberText ();
		runAction (CCDelayTime.act (3f), CCCallFunc.act (this, "changeGraphic"));
	}

	public void changeGraphic ()
	{
		// Three frame-rate bands. Below 20 fps, a stored int is set to 10 and the battery button
		// is refreshed. From 20 to 29 fps, the target is locked to 30. At 30 fps and above, it is
		// 60. Example: 25 fps gives a 30 target and a delta of 1/30 ≈ 0.033 s.
		if (JWGameShell.INSTANCE.averageFrameRate < 20) {
			ZENNEMEXGameModel.getInstance ().changeData_intValue ("UJ(*GD>@#SHsiog3", 10);
			buttonConfig.batteryBtn.checkState ();
		} else if (JWGameShell.INSTANCE.averageFrameRate < 30) {
			isFixedFrameRate = true;
			Application.targetFrameRate = 30;
			gamePlayDeltaTime = 1f / (Application.targetFrameRate);
		} else {
			Application.targetFrameRate = 60;
			gamePlayDeltaTime = 1f / (Application.targetFrameRate);
			buttonConfig.batteryBtn.checkState ();
		}
	}

	private void iniEveryplayDeles ()
	{
	}

	public void iniCamera ()
	{
		mainNavCamera.cameraMoveSpeedFactor = new Vector3 (1.24f, 1f, 0.3f);
		mainNavCamera.desCameraLocationMask = new Vector3 (1f, 1f, 0f);
		// Returns the camera to the position captured in Start.
		mainNavCamera.transform.position = cameraOriPlace;
		uiCameraGo.SetActive (false);
		uiCameraGo.SetActive (true);

		hideBlur ();
	}

	bool isLoadingScene;

	[HideInInspector]
	public SceneContainer justLoadedScene;

	public void loadScene (string name, bool isGame, Vector4 gameLevelParams)
	{
		// Only one load may run at a time; loadLevel clears isLoadingScene when the load finishes.
		if (isLoadingScene) {
			return;
		}
		isLoadingScene = true;
		inUIName = name;
		// For UI scenes, a child container named "tempLevelName" is reused as justLoadedScene and
		// no new load starts. Every child is expected to carry a SceneContainer.
		if (!isGame) {
			foreach (Transform child in allSceneContainer_GO.transform) {
				SceneContainer sceneContainer = child.GetComponent<SceneContainer > ();
				if (JWExtensions.isEqualToString (sceneContainer.name, "tempLevelName")) {
					if (!isGame) {
						justLoadedScene = sceneContainer;
						return;
					}
				}
			}
		}

		StartCoroutine (loadLevel (name, isGame, gameLevelParams));
	}

	public IEnumerator loadLevel (string levlename, bool isGameLevel, Vector4 gameLevelParams)
	{
		AsyncOperation async = null;
		// If LoadSceneAsync throws, async becomes null, and yielding null only waits one frame
		// before continuing.
		try {
			async = SceneManager.LoadSceneAsync (levlename, LoadSceneMode.Additive);
		} catch {
			async = null;
		}

		yield return async;

		Debug.Log ("Loaded:" + levlename);
		// Expects justLoadedScene to point at the newly loaded scene's container by now; this
		// method only fills in its fields and never assigns it.
		justLoadedScene.isGameLevel = isGameLevel;
		justLoadedScene.fileName = levlename;
		justLoadedScene.gameLevelParams = gameLevelParams;

		justLoadedScene.name = levlename;

		isLoadingScene = false;
		isLoadingNewLevel = false;

		if (isFirstLoadMainUI) {
			isFirstLoadMainUI = false;
			loadingFinishedReadyToGame();
		}

		if (isGameLevel) {
			// The right side is evaluated before assignment, so the old local z is used. Example:
			// next distance 20, local z 0, levelLength 13 places the level at z 20 and moves the
			// next distance to 33.
			justLoadedScene.transform.position = new Vector3 ((0), (0), nextLevelLoadDistance + justLoadedScene.transform.localPosition.z);
			nextLevelLoadDistance += justLoadedScene.levelLength;
		} else {
			// UI scenes stay where they are; the next game level will start right after their end.
			nextLevelLoadDistance = justLoadedScene.levelLength + justLoadedScene.transform.position.z;
		}
		Debug.Log ("nextLevelLoadDistance:" + nextLevelLoadDistance);
	}

	public void beginLoadingMainUI ()
	{
		// Clears every level, restarts streaming at z 0 with the main UI scene, and drops inScene,
		// so code reading inScene must allow for null until it is set again.
		removeAllLevels ();
		nextLevelLoadDistance = 0;
		loadScene ("UIMain", false, Vector3.zero);
		inScene = null;
	}

	void loadingFinishedReadyToGame ()
	{
		if (LoadingLayer.INSTANCE != null) {
			LoadingLayer.INSTANCE.realProgress = (1);
		}
		if (justLoadedScene != null) {
			// Remembered so that gameQuit can restore nextLevelLoadDistance to just past the UI
			// scene for the next run.
			beginLevelLoadDis = justLoadedScene.levelLength + justLoadedScene.transform.position.z;
		}
		UIFistScene.INSTANCE.showUI ();
	}

	public void addGameControl ()
	{
		// Without a handler no gestures are registered, so pan and 3D touch never reach this
		// object.
		if (UserInteractionHandler.getInstance () == null) {
			return;
		}
		UserInteractionHandler.getInstance ().addGestureDelegate (this, UserInteractionHandler.kTouchType_Pan);
		UserInteractionHandler.getInstance ().add3DtouchDelegate (this);
	}

	public void takeThumbNalRepeatly ()
	{
		if (!isGameBegin) {
			return;
		}
	}

	public void playGameBeginScene ()
	{
		// Pulls the load trigger 9 units earlier while the scene named "OP" is current;
		// checkAndLoadLevel zeroes it once any other scene is current.
		specialDis = 9;
		if (!JWGameShell.getInstance ().isTestOtherScene) {
			loadScene ("OP", false, Vector3.zero);
		}

		ZENNEMEXGameModel.getInstance ().changeData_intValue ("39@@bvsh56.65&(83ji2", 1);
	}


	private Vector2 moveChara1 ()
	{
		//通过手势方向move人物:
		changeAmount = Vector2.Distance (tempDragAmount, Vector2.zero);
		Vector2 newMove = Vector3.Normalize (charPosDif) * changeAmount;
		float angle = ZENNEMEXUtils.caculateAngleFromVector (mainCharacter.transform.localPosition);
		if (angle < 0) {
			angle += 360;
		}
		angle = angle / 360f * 2 * Mathf.PI;
		float vX = Mathf.Abs ((Mathf.Cos (angle) * tempDragAmount.x));
		float vY = Mathf.Abs ((Mathf.Sin (angle) * tempDragAmount.y));

		if (vX > vY) {
			if (Mathf.Sign (tempDragAmount.x) != Mathf.Sign (charPosDif.x)) {
				newMove = -newMove;
			}
		} else {
			if (Mathf.Sign (tempDragAmount.y) != Mathf.Sign (charPosDif.y)) {
				newMove = -newMove;
			}
		}
		return newMove;
	}

	private Vector2 moveChara2 ()
	{
		// Returns the smoothed drag unchanged, so both branches in moveThings add the same offset.
		return tempDragAmount;
	}

	private void moveThings ()
	{
		// Velocity decays by 0.8 each frame. dragChanggedVelocityDir pre-divides by 0.8, so the
		// first frame sees exactly the gesture velocity: 100 is stored as 125, then gives 100,
		// then 80.
		velocityDir = velocityDir * 0.8f;
		if (isGameBegin) {
			testAndTriggerSideWayAni (velocityDir);
		}

		lastVelo = velocityDir;
		// Blends the previous offset with the new velocity: pads keep 70% of the old offset, other
		// devices 30%. Example on a phone: old 0, velocity 100, dt 1/60 gives 100/60 × 0.1 × 0.7 ≈
		// 0.117 units this frame.
		if (JWGameShell.INSTANCE.platForm == EPlatform.Pad) {
			tempDragAmount = tempDragAmount * 0.7f + lastVelo * gamePlayDeltaTime * 0.1f * 0.3f;
		} else {
			tempDragAmount = tempDragAmount * 0.3f + lastVelo * gamePlayDeltaTime * 0.1f * 0.7f;
		}

		// Only x is checked; a NaN or infinite offset skips the move for this frame.
		if (!(float.IsNaN (tempDragAmount.x)) && !(float.IsInfinity (tempDragAmount.x))) {
			if (Mathf.Abs (charPosDif.x) < 0.001f && Mathf.Abs (charPosDif.y) < 0.001f) {
				mainCharacter.transform.localPosition = mainCharacter.transform.localPosition + new Vector3 (tempDragAmount.x, tempDragAmount.y, 0);
			} else {
				Vector2 addVeloDir = moveChara2 ();
				mainCharacter.transform.localPosition = mainCharacter.transform.localPosition  + new Vector3 (addVeloDir.x, addVeloDir.y, 0);
			}
		}

		// The order matters: clamp the character, update speed and camera, aim the camera at the
		// character, limit the sideways gap, check for loads, and finally record this frame's
		// movement for the next frame's side-animation test.
		regularCharacterPos ();
		refreshCameraSpeed ();
		tempCamLoc = mainNavCamera.transform.localPosition;
		mainNavCamera.desCameraLocation = mainCharacter.transform.position;


		// Keeps the character within 3.5 units on either side of the camera's x, comparing the
		// character's world x with the camera's local x.
		if (mainCharacter.transform.position.x - (mainNavCamera.transform.localPosition.x) > 3.5f) {
			mainCharacter.transform.position = new Vector3 (mainNavCamera.transform.localPosition.x + 3.5f, mainCharacter.transform.position.y, mainCharacter.transform.position.z);
		}
		if (mainCharacter.transform.position.x - (mainNavCamera.transform.localPosition.x) < -3.5f) {
			mainCharacter.transform.position = new Vector3 (mainNavCamera.transform.localPosition.x - 3.5f, mainCharacter.transform.position.y, mainCharacter.transform.position.z);
		}

		checkAndLoadLevel (false);

		charPosDif = new Vector2 (mainCharacter.transform.localPosition.x - lastCharPos.x, mainCharacter.transform.localPosition.y - lastCharPos.y);
		lastCharPos = mainCharacter.transform.localPosition;
	}

	private Vector2 mainCLocP;

	void regularCharacterPos ()
	{
		// Stored as a Vector2, so z is dropped, and z is then pinned to camera z minus
		// cameraCharacterBaseZdif. Limits: x between charcterPosLimit.y and .x, y between .w and
		// .z.
		mainCLocP = mainCharacter.transform.localPosition;
		if (willFollowCamera) {
			mainCharacter.transform.localPosition = new Vector3 (Mathf.Clamp (mainCLocP.x, charcterPosLimit.y, charcterPosLimit.x), Mathf.Clamp (mainCLocP.y, charcterPosLimit.w, charcterPosLimit.z), mainNavCamera.transform.position.z - cameraCharacterBaseZdif);
		}
	}

	public float baseMovingSpeed;
	private Vector3 tempCamLoc;
	public float speed;
	public float baseStarChangeSpeed = 1f;
	private float changeAmount;
	[HideInInspector]
	public float maxFlyDisWithOutStar = 3.375f;

	[HideInInspector]
	public GameObject flyingThing;
	public GameObject flyingThingContainer;

	private float lastStarZpos;

	[HideInInspector]
	public float suckStarDistance;

	[HideInInspector]
	public MainCharacter mainCS;
	[HideInInspector]
	public int starItemIncreaseNumber;

	/// <summary>
	/// The scene the character is currently in; it is read by decay, level insertion, death
	/// handling and music, and is null after beginLoadingMainUI.
	/// </summary>
	public  SceneContainer inScene;

	[HideInInspector]
	public bool willFollowCamera = true;

	public void starChangeSpeed (float zPos, float additionSpeed)
	{
		if (!isGameBegin) {
			return;
		}
		// Restarts the reduced-decay window in applySpeedDecrease at this z.
		lastStarZpos = zPos;
		// Example with cap 6: speed 1 plus base 1 gives 2, which is floored to 2.5, kept below 6,
		// and then has additionSpeed added. The bonus is added after the cap, so it can push speed
		// above the cap.
		speed = speed + baseStarChangeSpeed;
		if (speed < 2.5f) {
			speed = 2.5f;
		}
		speed = Mathf.Min (baseMaxMoveSpeed [inScene.charpId], speed);

		speed += additionSpeed;
	}

	private float backPos = -100f;

	public float baseDecreaseSpeed = 0.01f;

	private void applySpeedDecrease ()
	{
		if (inScene == null) {
			return;
		}
		// No decay during the first 0.6 units after the current scene's start.
		if (mainCharacter.transform.position.z - inScene.transform.position.z < 0.6f) {
			return;
		}
		float decreaseSpeed = baseDecreaseSpeed;
		if (mainCharacter.transform.position.z - lastStarZpos < 1.125f * baseDistanceChanger [inScene.charpId]) {
			decreaseSpeed *= 0.2f;
		}

		// The frame factor 60/targetFrameRate keeps decay per second similar at 30 and 60 fps.
		// Example at 60 fps: speed 6 and rate 0.01 give max(5 × 0.01, 0.0133)/2 = 0.025 per frame.
		// Decay does not stop at 0, so speed can go negative and the camera then moves backward.
		speed = speed - (60f / Application.targetFrameRate + 0.0001f) * gamePlayTimeScale * (Mathf.Max (Mathf.Abs (speed - 1) * decreaseSpeed, 1.33f * baseDecreaseSpeed) / 2);
	}

	public void decreaseSpeedEveryFrame ()
	{
		float oldSpeed = speed;
		applySpeedDecrease ();

		// The override order sets the final speed: decay first, then a fixed 30 while skipping,
		// then the debug overrides, then any non-negative scene constantSpeed.
		if (mainCS.isSkippingLevel) {
			speed = 30;
		}

		if (JWGameShell.getInstance ().isEnbaleDebugInfo) {
			if (JWGameShell.getInstance ().isTestSpecial) {
				speed = oldSpeed;
			} else if (JWGameShell.getInstance ().isTestStopCharacter) {
				speed = 0;
			}
		}

		if (inScene != null && inScene.constantSpeed >= 0) {
			speed = inScene.constantSpeed;
			// Keeps the reduced-decay window following the character while the speed is fixed.
			lastStarZpos = mainCharacter.transform.position.z;
		}

		// Marks the point where speed first turns negative; Update measures how far the camera
		// falls back behind it.
		if (speed < 0 && oldSpeed >= 0) {
			backPos = mainNavCamera.transform.position.z;
		}
	}

	/// <summary>
	/// Set for 3 s after the back-jump item is used by 3D touch; while set, 3D touch does nothing
	/// more.
	/// </summary>
	bool isUsingBackSpeedItem;
	public int jumpLevelCharIndex;

	/// <summary>
	/// Index of the next group to load within the current part; addedgroupNum counts how many times
	/// the part has been played.
	/// </summary>
	private int groupIndex = 0;
	private int addedgroupNum = 0;

	[HideInInspector]
	public bool loadTotorial;

	public float specialDis;

	public int startFromChapterID;

	public void refreshCameraSpeed ()
	{
		if (isGameBegin) {
			decreaseSpeedEveryFrame ();
			mainNavCamera.constantSpeed = new Vector3 (0, 0, speed);
		}
	}

	public void finishUsingBackJump ()
	{
		isUsingBackSpeedItem = false;
	}

	[HideInInspector]
	public bool isAdsShowed;
	private float an;

	bool isLoadingNewLevel;

	public BeanLevels currentLevel;
	public int starHaveThisTime = 0;

	public void insertLevel (string fileName)
	{ 
		isLoadingNewLevel = true;
		removeAllLevels ();
		// gameLevelParams packs (chapter, part, group, repeat count), matching the Vector4s built
		// in checkAndLoadLevel. Destroy is deferred to the end of the frame, so inScene is still
		// readable after removeAllLevels.
		currentLevel = Config.getInstance ().levels [((int)inScene.gameLevelParams.x)] [((int)inScene.gameLevelParams.y)] [((int)inScene.gameLevelParams.z)];
		groupIndex = ((int)inScene.gameLevelParams.z) + 1;
		addedgroupNum = ((int)inScene.gameLevelParams.w);
		// Places the reloaded scene just behind the character.
		nextLevelLoadDistance = mainCharacter.transform.position.z - 0.1f;
		loadScene (fileName, true, inScene.gameLevelParams);
		mainCharacter.transform.position = new Vector3 (0, -(charcterPosLimit.z / 3f), mainCharacter.transform.localPosition.z);
		mainCS.characterMovementContainer.transform.localPosition = Vector3.zero;
	}

	public void gotoNextLevel ()
	{   
		isLoadingNewLevel = true;
		removeAllLevels ();
		// Next chapter after jumpLevelCharIndex, capped at 6, starting from its first group; the
		// new level is placed 13.1 units ahead of the character.
		currentLevel = Config.getInstance ().levels [Mathf.Min (6, jumpLevelCharIndex + 1)] [0] [0];
		groupIndex = 1;
		addedgroupNum = 1;
		nextLevelLoadDistance = mainCharacter.transform.position.z + 13.1f;
		loadScene (currentLevel.file, true, new Vector4 (currentLevel.chapter, 0, groupIndex, addedgroupNum));
		mainCharacter.transform.position = new Vector3 (0, -(charcterPosLimit.z / 3f), mainCharacter.transform.localPosition.z);
		mainCS.characterMovementContainer.transform.localPosition = Vector3.zero;
		Debug.Log ("loadNextlevel: loadNextlevel :" + nextLevelLoadDistance);
	}

	private void checkAndLoadLevel (bool isForceToCheck)
	{
		// Runs only during play unless forced.
		if ((!isGameBegin) && (!isForceToCheck)) {
			return;
		}
		Vector4 levelParam = Vector3.zero;
		// specialDis is only nonzero while the opening scene runs; this expects inScene to be set
		// whenever it is nonzero.
		if (specialDis != 0 && !JWExtensions.isEqualToString (inScene.name, "OP")) {
			specialDis = 0;
		}
		if (mainNavCamera.transform.position.z > ((nextLevelLoadDistance - JWConst.CAddNewLevelDistance) - specialDis)) {
			// isLoadingNewLevel stays true until loadLevel finishes, so a camera that stays past
			// the trigger starts only one load.
			if (!isLoadingNewLevel) {
				isLoadingNewLevel = true;
				string szFilename;
				if (JWGameShell.getInstance ().testSceneName != null && !JWExtensions.isEqualToString (JWGameShell.getInstance ().testSceneName, string.Empty)) {
					szFilename = JWGameShell.getInstance ().testSceneName;
					// With a test scene name and no level chosen yet, a fixed name is loaded
					// instead.
					if (currentLevel == null) {
						szFilename = "-1_0_0";
					} 
					currentLevel = Config.getInstance ().levels [JWGameShell.getInstance ().testCharpter] [0] [0];
					levelParam = new Vector4 (JWGameShell.getInstance ().testCharpter, 0, 0, addedgroupNum);
				} 
				else if (loadTotorial) {
					szFilename = "-1Tuto" + (loadedTutoLevelNum + 1);
					currentLevel = Config.getInstance ().levels [0] [0] [0];
					levelParam = new Vector4 (0, 0, 0, 0);
					groupIndex = 0;
					addedgroupNum = 1;
					loadedTutoLevelNum += 1;
					// Example: the counter goes 0 → 1 while loading -1Tuto1; on the fourth load it
					// reaches 4, tutorial mode ends and a Tutorial finish is reported.
					if (loadedTutoLevelNum >= 4) {
						loadTotorial = false;
						Analytics_JW.INSTANTCE.FinishLevel ("Tutorial");
					}
				} 
				else {
					// First level of a run: start chapter from testCharpter (negative becomes 0).
					// levelParam records addedgroupNum before the increment, which is 0 after
					// beginGameLevel.
					if (currentLevel == null) {
						int charpIndex = JWGameShell.INSTANCE.testCharpter;
						if (charpIndex < 0) {
							charpIndex = 0;
						}
							
						currentLevel = Config.getInstance ().levels [charpIndex] [0] [0];
						levelParam = new Vector4 (charpIndex, 0, 0, addedgroupNum);
						groupIndex = 1;
						addedgroupNum++;
					} else {

						// A positive test chapter overrides the next level once and is then reset
						// to 0.
						if (JWGameShell.getInstance ().testCharpter > 0) {
							currentLevel = Config.getInstance ().levels [JWGameShell.getInstance ().testCharpter] [0] [0];
							levelParam = new Vector4 (currentLevel.chapter, 0, 0, 0);
							JWGameShell.getInstance ().testCharpter = 0;
						}
						// Groups of a part are walked in order; the part is then replayed from
						// group 0 until addedgroupNum reaches partLevelNum, after which play moves
						// to the next part and then the next chapter. Example with 3 groups and
						// partLevelNum 2: groups 1, 2, then 0, 1, 2, then the next part.
						if (groupIndex >= Config.getInstance ().levels [currentLevel.chapter] [currentLevel.part].Count) {
							if (addedgroupNum >= currentLevel.partLevelNum) {
								addedgroupNum = 1;
								if (currentLevel.part >= Config.getInstance ().levels [currentLevel.chapter].Count - 1) {
									// At the last chapter only a log is written; currentLevel
									// stays as it is and its file is loaded again.
									if (currentLevel.chapter >= Config.getInstance ().levels.Count - 1) {
										Debug.Log ("No more Levles!");
									} else {
										currentLevel = Config.getInstance ().levels [currentLevel.chapter + 1] [0] [0];
										levelParam = new Vector4 (currentLevel.chapter, 0, 0, addedgroupNum);
										groupIndex = 1;
									}
								} else {
									try {
										currentLevel = Config.getInstance ().levels [currentLevel.chapter] [currentLevel.part + 1] [0];
												levelParam = new Vector4 (currentLevel.chapter, currentLevel.part, 0, addedgroupNum);
										groupIndex = 1;
									} catch {
										Debug.Log ("");
									}

								}

							}else {
								addedgroupNum += 1;
								currentLevel = Config.getInstance ().levels [currentLevel.chapter] [currentLevel.part] [0];
								levelParam = new Vector4 (currentLevel.chapter, currentLevel.part, 0, addedgroupNum);
								groupIndex = 1;
							}
						}else {
							currentLevel = Config.getInstance ().levels [currentLevel.chapter] [currentLevel.part] [groupIndex];
							levelParam = new Vector4 (currentLevel.chapter, currentLevel.part, groupIndex, addedgroupNum);
							groupIndex += 1;
						}
					}

					szFilename = currentLevel.file;
				}

				// A level's file entry can list several scenes separated by ';'; one is chosen by
				// arc4random modulo the count. Example: "a;b;c" uses index r % 3.
				string[] allLevelFileNames = szFilename.Split (';');
				string randLevelFile = allLevelFileNames [JWExtensions.arc4random (this) % allLevelFileNames.Length];
				loadScene (randLevelFile, true, levelParam);
				loadedLevelNum ++;

				Debug.LogWarning ("charpter:" + currentLevel.chapter + "part:" + currentLevel.part + " groupIndex:" + groupIndex + " addedgroupNum:" + addedgroupNum);
			}
		}
	}

	/// <summary>
	/// Vector3 values convert implicitly, and z is dropped.
	/// </summary>
	private Vector2 charPosDif = new Vector3 ((0), (0), (0));
	private Vector2 lastCharPos = new Vector3 ((0), (0), (0));

	private Vector3 cameraOriPlace = new Vector3 (0, -2.15f, 0);

	/// <summary>
	/// Packed as (max x, min x, max y, min y) for regularCharacterPos; Awake scales the first two.
	/// With the default z of 1.5, start height is −0.75.
	/// </summary>
	public Vector4 charcterPosLimit = new Vector4 ((0.85f), (-0.85f), (1.5f), (-1.2f));

	public void iniGameBeginParams ()
	{
		iniCharacterStartSpeed ();
		// Resets backPos to the current camera z, so the fall-back distance starts at 0.
		backPos = mainNavCamera.transform.position.z;
	}

	[HideInInspector]
	public List<GameObject> allStarNeedsRefresh = new List<GameObject> ();

	public void refreshAllStarNumberText ()
	{
		long allStarNumber = ZENNEMEXGameModel.getInstance ().getLongData ("U(F*jjj3josfe3j(&*Y&F");
		foreach (GameObject child in allStarNeedsRefresh) {
			// Each registered object must have a Text component somewhere in its children.
			child.GetComponentInChildren<Text>().text = "" + allStarNumber;
		}
	}

	[HideInInspector]
	public int beginAniState = -1;

	public void beginGameLevel ()
	{
		beginGameLevel (false);
	}

	public bool isEndlessMode;
	[HideInInspector]
	public bool isGameBegin;
	[HideInInspector]
	public bool willRecordVideo;
	public void beginGameLevel (bool isEndlessMode_L)
	{
		// Ignored while a run is in progress.
		if (isGameBegin) {
			return;
		}

		isEndlessMode = isEndlessMode_L;

		startFromChapterID = JWGameShell.INSTANCE.testCharpter;
		if (startFromChapterID < 0) {
			startFromChapterID = 0;
		}

		SoundManager_JW.getInstance ().changeBgMusic (levelBGNames [startFromChapterID]);

		if (buttonmain.INSTANCE != null) {
			buttonmain.INSTANCE.hideBtnImmediately ();
		}


		isUsingBackSpeedItem = false;
		SoundManager_JW.getInstance ().stopAllLoopedSounds ();

		starHaveThisTime = 0;

		Analytics_JW.INSTANTCE.StartLevel ("Begin Chapter " + startFromChapterID);
		putCharacterInOriplace ();

		loadedLevelNum = 0;
		UIPlaying.INSTANCE.showUI (true);
		PlayItemContainer.INSTANCE.iniSkillItems ();

		lastCharpID = 0;

		// The camera is moved back to its start before iniGameBeginParams, so backPos is captured
		// at that start position.
		mainNavCamera.transform.position = cameraOriPlace;

		iniGameBeginParams ();
		UIContinue.INSTANCE.continueTime = 0;
		mainCharacter.SetActive (true);
		isGameBegin = true;
		isGameOver = false;

		// Clearing these makes the next checkAndLoadLevel take its first-level branch.
		currentLevel = null;
		groupIndex = 0;
		addedgroupNum = 0;

		foreach (Transform child in flyingThingContainer.transform) {
			// Destroy is deferred, so destroying children while iterating the transform does not
			// disturb the loop.
			Destroy (child.gameObject);
		}

		foreach (Transform child in thingsInCamera.transform) {
			Destroy (child.gameObject);
		}


		// Lets streaming begin; isGameControlEnabled opens pan and 3D-touch handling.
		isLoadingNewLevel = false;
		isGameControlEnabled = true;
		UserInteractionHandler.getInstance ().isUserInterfaceEnabled = true;
	
		if (willRecordVideo) {
			CCActions repeatAction = CCRepeatForever.actionWithAction (CCSequence.actions (CCDelayTime.actionWithDuration (20), CCCallFunc.act (this, "takeThumbNalRepeatly")));
			runActionNode.runAction (true, repeatAction);
		}
	}

	private bool isGameControlEnabled;
	/// <summary>
	/// Makes gameQuit and gameWin act once per run; beginGameLevel clears it.
	/// </summary>
	private bool isGameOver = false;

	public void revive ()
	{
		LoadingLayer.INSTANCE.playCurtainCloseAni ();
		// reviveAndLoadLevel runs after the curtain has had 1.4 s to close.
		runActionNode.runAction (CCDelayTime.act (1.4f), CCCallFunc.act (this, "reviveAndLoadLevel"));
		backPos = mainNavCamera.transform.position.z;
	}

	public void removeAllLevels ()
	{
		foreach (Transform child in allSceneContainer_GO.transform) {
			// Unloads by fileName, which loadLevel sets, then destroys the container.
			SceneManager.UnloadSceneAsync (child.gameObject.GetComponent<SceneContainer > ().fileName);
			Destroy (child.gameObject);
		}
	}

	public void reviveAndLoadLevel ()
	{
		isLoadingNewLevel = true;
		removeAllLevels ();
		currentLevel = Config.getInstance ().levels [((int)inScene.gameLevelParams.x)] [((int)inScene.gameLevelParams.y)] [((int)inScene.gameLevelParams.z)];
		groupIndex = ((int)inScene.gameLevelParams.z) + 1;
		addedgroupNum = ((int)inScene.gameLevelParams.w);
		nextLevelLoadDistance = mainCharacter.transform.position.z - 0.1f;

		// Dying in the main scene restarts at the run's starting chapter (capped at 6); elsewhere
		// the same scene file reloads with its own parameters.
		if (inScene.isMainScene) {
			currentLevel = Config.getInstance ().levels [Mathf.Min (6, startFromChapterID)] [0] [0];
			groupIndex = 1;
			addedgroupNum = 1;
			loadScene (currentLevel.file, true, new Vector4 (currentLevel.chapter, 0, groupIndex, addedgroupNum));
		} else {
			loadScene (inScene.fileName, true, inScene.gameLevelParams);
		}
		// reviveFinished runs 0.5 s later to open the curtain and start the countdown.
		runActionNode.runAction (CCDelayTime.act (0.5f), CCCallFunc.act (this, "reviveFinished"));

		mainCharacter.transform.position = new Vector3 (0, -(charcterPosLimit.z / 3f), mainCharacter.transform.localPosition.z);
		mainCS.characterMovementContainer.transform.localPosition = Vector3.zero;
	}

	public void reviveFinished ()
	{
		LoadingLayer.INSTANCE.playCurtainOpenAni ();
		hideBlur ();
		backDarkDrop.SetActive (false);
		runActionNode.runAction (CCDelayTime.actionWithDuration (1.1f), CCCallFunc.act (mainCS, "playCharacterReviveEff"));
		UIPlaying.INSTANCE.showUI (false);
		UIPlaying.INSTANCE.beginCountDown ();
	}

	public void reiveCountDownFinished ()
	{
		LoadingLayer.INSTANCE.hideCurtainAni ();
		// Restores start speed and backPos before resuming play; playerIsDeadType cleared
		// isGameBegin.
		iniGameBeginParams ();
		isGameBegin = true;
	}

	private void iniCharacterStartSpeed ()
	{
		speed = (5);
		// The camera starts at speed 3, but refreshCameraSpeed replaces it with speed on the next
		// frame of play.
		mainNavCamera.constantSpeed = new Vector3 (0, 0, (3));
		an = speed * (mainNavCamera.cameraMoveSpeedFactor.z * (1f / 60));
		// Starting the star window at the character means decay begins at the reduced rate.
		lastStarZpos = mainCharacter.transform.position.z;
	}

	public void saveProgress ()
	{

	}

	private void putCharacterInOriplace ()
	{
		// With default limits: x 0, y −0.75, z at camera z minus cameraCharacterBaseZdif.
		mainCharacter.transform.position = new Vector3 ((0), (-(charcterPosLimit.z) / 2f), mainNavCamera.transform.position.z - cameraCharacterBaseZdif);
		mainCharacter.GetComponent<MainCharacter> ().characterMovementContainer.transform.localPosition = Vector3.zero;
	}

	void OnReadyForRecording (bool enabled)
	{
		if (enabled) {
		}
		Debug.Log ("EveryPlay enabled:" + enabled);
	}

	public void everyplayRecordingStopped ()
	{
	}

	public void everyplayRecordingStarted ()
	{
	}

	public void everyplayThumbnailReadyAtTextureId_portraitMode (NSNumber textureId, NSNumber portrait)
	{
	}

	public void findAMinusableItemToMinusExcept (EItemType ecpt)
	{
		// Scans the four item slots and uses one item from the first non-negative slot whose type
		// is not the excluded one; at most one item is used.
		for (int i = 0; i < 4; i++) {
			int itemtypeINT = PlayItemContainer.INSTANCE.addedTypes[i];
			if (itemtypeINT >= 0 && itemtypeINT != (int)ecpt) {
				PlayItemContainer.INSTANCE.checkAndUseOneItem ((EItemType)itemtypeINT);
				return;
			}
		}
	}

	public void playerIsDeadType (EDeadType dt)
	{
		// Besides ignoring deaths outside play, this blocks re-entry, since the method ends by
		// clearing isGameBegin.
		if (!isGameBegin) {
			return;
		}

		SoundManager_JW.getInstance ().resetSoundSpeed ();

		if (JWGameShell.getInstance ().isTesterGod) {

			return;
		}

		//-1 item.
		bool isUsedAItem = false;
		// A fall-back death tries the BackJump item; boss and block deaths try the God item. Items
		// never save the character in the main scene.
		if (dt == EDeadType.back) {
			isUsedAItem = PlayItemContainer.INSTANCE.checkAndUseOneItem (EItemType.BackJump);
		} else if (dt == EDeadType.badBoss || dt == EDeadType.block) {
			isUsedAItem = PlayItemContainer.INSTANCE.checkAndUseOneItem (EItemType.God);
		}

		if (inScene.isMainScene) {
			isUsedAItem = false;
		}

		if (isUsedAItem) {
			if (dt == EDeadType.badBoss || dt == EDeadType.block) {
				// A boss or block save still runs the death tail below; beginItemRevive restarts
				// the character 1.6 s later.
				runActionNode.runAction (CCDelayTime.actionWithDuration (1.6f), CCCallFunc.act (this, "beginItemRevive"));
			} else if (dt == EDeadType.back) {
				// A back save pushes the character forward at speed 8 and returns without dying;
				// resetting backPos restarts the fall-back distance.
				speed = 8f;
				SoundManager_JW.getInstance ().playConcurrent ("flashback");
				backPos = mainNavCamera.transform.position.z;
				return;
			}
		} else {
			if (inScene.isTutorialScene) {
				if (dt == EDeadType.back) {
					// In the tutorial, unless guide state 2 is set, a back death is turned into a
					// push forward plus guide 1, and a block death gets a revive and then guide 2.
					if (SceneContainer.showGuideState != 2) {
						speed = 5;

						backPos = mainNavCamera.transform.position.z;
						UIGuide.INSTANCE.showGuide (1);
						return;
					}
				} else if (dt == EDeadType.block) {
					if (SceneContainer.showGuideState != 2) {
						runActionNode.runAction (CCDelayTime.actionWithDuration (1.6f), CCCallFunc.act (this, "beginItemRevive")
								, CCDelayTime.act (3f), CCCallFunc.act (UIGuide.INSTANCE, "showGuide", 2));
					}
				}
			} else {
				// Outside the tutorial, once a continue has been used (continueTime > 0) the run
				// ends after 1.5 s; otherwise the continue screen is shown.
				if (UIContinue.INSTANCE.continueTime > 0) {
					runAction (CCDelayTime.act (1.5f), CCCallFunc.act (this, "realDie"));
				} else {
					UIContinue.INSTANCE.showUI ();
				}
			}

		}

		mainCS.playCharacterDieEff ();

		isGameBegin = false;
		backPos = mainNavCamera.transform.position.z;

		SoundManager_JW.getInstance ().playConcurrent ("characterdie");

		speed = 0f;
		// Stops the camera at once so it does not keep drifting after death.
		mainNavCamera.stopMoveInstantly ();
		if (!inScene.isTutorialScene) {
			SA.Common.Pattern.Singleton<UM_GameServiceManager>.Instance.UnlockAchievement ("GameOver");
		}
	}

	public void realDie ()
	{
		LoadingLayer.INSTANCE.showCurtainAni ();
		UIPlaying.INSTANCE.hideUI ();
		showBlur ();
		noContinueBackToMainScene ();
	}

	public void beginItemRevive ()
	{
		SoundManager_JW.getInstance ().playConcurrent ("justshine");
		runActionNode.runAction (CCDelayTime.actionWithDuration (0.5f), CCCallFunc.act (mainCS, "playCharacterReviveEff"));
		UIPlaying.INSTANCE.beginCountDown ();
		Vector3 pos = mainCharacter.transform.position;
		pos.x = 0;
		pos.y = -0.35f;
		// Revives at the center x with y −0.35, keeping the current z.
		mainCharacter.transform.position = pos;
	}

	public void noContinueBackToMainScene ()
	{
		UIMessage.INSTANCE.hideAllMessage ();

		if (LevelTitle.currentLevelTitle != null) {
			Destroy (LevelTitle.currentLevelTitle.gameObject);
		}
		LevelTitle.currentLevelTitle = null;
		// Disabled so the navigating camera does not fight the move tween.
		mainNavCamera.enabled = false;
		// The camera glides 10 units back over 2.5 s (3 in the main scene), then
		// backToMainSceneFinish runs. The score screen appears about 1.6 s in (0.1 s + 1.5 s).
		float moveMainCameraZLength = -10;
		if (inScene.isMainScene) {
			moveMainCameraZLength = -3;
		}
		ZENNEMEXUtils.nodeIt (mainNavCamera.gameObject).runAction (true, CCEaseInOut.actionWithAction (CC3MoveTo.actionWithDuration_moveTo (2.5f, mainNavCamera.gameObject.transform.position + new Vector3 (0, 0, moveMainCameraZLength))), CCCallFunc.act (this, "backToMainSceneFinish"));
		SoundManager_JW.getInstance ().playConcurrent ("flashback");

		runActionNode.runAction (CCDelayTime.actionWithDuration (0.1f), CCCallFunc.act (this, "showScoreUI"));
	}

	public void showScoreUI ()
	{
		LoadingLayer.INSTANCE.playCurtainCloseAni ();
		runActionNode.runAction (CCDelayTime.actionWithDuration (1.5f), CCCallFunc.act (UIScore.INSTANCE, "showUI"));
	}

	public void backToMainSceneFinish ()
	{
		backDarkDropMat.SetColor ("_Color", Color.white);
		backDarkDrop.SetActive (false);
		mainNavCamera.gameObject.transform.position = cameraOriPlace;
		mainCS.characterMovementContainer.SetActive (true);
		mainCS.characterFigContainer.SetActive (true);
		mainCS.normalPar.SetActive (true);

		ZENNEMEXUtils.particleReplay (mainCS.normalPar.GetComponent<ParticleSystem> ());

		putCharacterInOriplace ();
		// Frees assets the finished run no longer references, then re-enables camera control
		// before quitting the run state.
		Resources.UnloadUnusedAssets ();
		mainNavCamera.enabled = true;

		gameQuit ();
	}

	public void gameQuit ()
	{
		// Sound speed is reset even when the run has already ended.
		SoundManager_JW.getInstance ().resetSoundSpeed ();

		if (isGameOver) {
			return;
		}
		UIShowBigStarScore.INSTANCE.clearAllNum ();
		SoundManager_JW.getInstance ().stopAllLoopedSounds ();

		isGameOver = true;
		isGameBegin = false;
		// Cancels any pending revive, blur or score chains still waiting on runActionNode.
		runActionNode.stopAllActions ();
		// Next run's streaming restarts just after the UI scene recorded in
		// loadingFinishedReadyToGame.
		nextLevelLoadDistance = beginLevelLoadDis;
		isGameControlEnabled = false;
		mainNavCamera.desCameraLocation = mainNavCamera.transform.localPosition;
		mainNavCamera.constantSpeed = Vector3.zero;
		if (BadBoss.badBossInScene != null) {
			Destroy (BadBoss.badBossInScene.gameObject);
		}
		BadBoss.badBossInScene = null;
	}

	public void gameWin ()
	{
		if (isGameOver) {
			return;
		}
		if (inScene != null) {
			Analytics_JW.INSTANTCE.FinishLevel ("Quit at Chapter " + (int)inScene.gameLevelParams.x);
		}
		gameQuit ();
		// Scheduled after gameQuit's stopAllActions so it is not cancelled; after two 0.45 s
		// delays it calls showGameOverUi by name.
		runActionNode.runAction (true, CCDelayTime.actionWithDuration (0.45f), CCCallFunc.act (this, "checkAndShowGift"));
	}

	public void checkAndShowGift ()
	{
		runActionNode.runAction (true, CCSequence.actions (CCDelayTime.actionWithDuration (0.45f), CCCallFunc.act (this, "showGameOverUi")));
	}


	public float desGameTimeScale = 1f;
	private float timeChangeSpeed = 0.16f;

	void Update ()
	{
		// Moves gamePlayTimeScale by 0.16 per frame and snaps once within 0.161. Example from 1 to
		// 0.5: 0.84, 0.68, 0.52, then 0.5.
		if (desGameTimeScale > gamePlayTimeScale+timeChangeSpeed+0.001f) {
			gamePlayTimeScale += timeChangeSpeed;
		} else if (desGameTimeScale < gamePlayTimeScale-timeChangeSpeed-0.001f) {
			gamePlayTimeScale -= timeChangeSpeed;
		} else {
			gamePlayTimeScale = desGameTimeScale;
		}
		gamePlayDeltaTime = Time.deltaTime * gamePlayTimeScale;	
		moveThings ();
		if (isGameBegin) {
			// Positive when the camera is behind backPos. Example: 1.29 back gives grey 0.5; at
			// 2.25 the grey is about 0.13 and the death is triggered.
			float backDis = backPos - mainNavCamera.transform.position.z;
			if (backDis > 0) {
				backDarkDrop.SetActive (true);
				float c = 1 - backDis / 2.58f;
				backDarkDropMat.SetColor ("_Color", new Color (c, c, c));
			} else {
				backDarkDrop.SetActive (false);
			}

			if (backDis > 2.25f) {
				playerIsDeadType (EDeadType.back);
			}

			// Changes the background track when the character enters a scene from another chapter.
			if (inScene != null && lastCharpID != (int)inScene.gameLevelParams.x) {
				lastCharpID = (int)inScene.gameLevelParams.x;
				SoundManager_JW.getInstance ().changeBgMusic (levelBGNames [lastCharpID]);
			}

			// Sound speed stays untouched in the opening and tutorial scenes.
			if (inScene != null && !JWExtensions.isEqualToString (inScene.name, "OP") && !inScene.name.Contains ("-1Tuto")) {
				SoundManager_JW.getInstance ().changeSoundSpeed (caculateSndSpeed ());
			}
		}
	}

	private float beginLevelLoadDis;

	private int lastCharpID = 0;

	private bool isFastSndOn = false;

	public List<string> levelBGNames;

	private float caculateSndSpeed ()
	{
		// Above 95% of the chapter cap, the speed is 1.3 and the flashback sound plays once on
		// entry. Fast sound then holds above 2.9 and turns off at or below it. Example with cap 6:
		// 5.8 gives 1.3 and the sound, 4 keeps 1.3, and 2.5 returns 1.
		if (speed > (baseMaxMoveSpeed [inScene.charpId] * 0.95f)) {
			if (!isFastSndOn) {
				SoundManager_JW.getInstance ().playConcurrent ("flashback");
			}
			isFastSndOn = true;
			return 1.3f;
		}
		float spd = 1f;

		float realSpeed = (speed);
		if (realSpeed <= -0) {
			spd = 0.8f;
			isFastSndOn = false;
		} else if (realSpeed > -0 && realSpeed <= 2.9f) {
			spd = 1f;
			isFastSndOn = false;
		} else if (realSpeed > 2.9f) {
			if (isFastSndOn) {
				spd = 1.3f;
			} else {
				spd = 1f;
			}
		}

		return spd;
	}

	public void purchaseSucces (string productID)
	{
	}

	public void restorePurchaseSuccess ()
	{
	}

	#region implements

	public int delegateGetPriority ()
	{
		return UITouchPriority;
	}

	public void delegateTapCanceled ()
	{
	}

	public bool delegate3dTouchTriggered ()
	{
		// Returns false only when game control is disabled; otherwise it returns true whether or
		// not an item was used.
		if (!isGameControlEnabled) {
			return false;
		}

		if ((!isGameBegin) || isUsingBackSpeedItem) {
			return true;
		}

		// Finds the first of the four slots holding a BackJump item; its count must be positive to
		// use it.
		int indexFound = -999;
		for (int i = 0; i < 4; i++) {
			if (PlayItemContainer.INSTANCE.addedTypes [i] == (int)EItemType.BackJump) {
				indexFound = i;
				break;
			}
		}

		if (indexFound >= 0 && PlayItemContainer.INSTANCE.addedNum [indexFound] > 0) {
			isUsingBackSpeedItem = true;
			// finishUsingBackJump clears the 3 s lockout; the use gives speed 8 and restarts the
			// fall-back distance.
			runAction (CCDelayTime.act (3f), CCCallFunc.act (this, "finishUsingBackJump"));
			PlayItemContainer.INSTANCE.checkAndUseOneItem (EItemType.BackJump);
			speed = 8;
			SoundManager_JW.getInstance ().playConcurrent ("flashback");
			backPos = mainNavCamera.transform.position.z;
		}

		return true;
	}

	public bool delegateTappedUpWithHits (RaycastHit[] o)
	{
		return false;
	}

	public bool delegateTappedDownWithHits (RaycastHit[] o)
	{
		return false;
	}


	public bool delegatePaned (Vector2 pos, Vector2 tran, Vector2 velocity, TouchPhase phase, RaycastHit[] hits)
	{
		// Always returns false. While game control is off, drags are routed to chapter swiping
		// instead of moving the character.
		switch (phase) {
		case TouchPhase.Began:
			{
				if (isGameControlEnabled) {
					dragBegin (pos);
				}
			}
			break;
		case TouchPhase.Moved:
			{
				if (isGameControlEnabled) {
					dragChanggedVelocityDir (velocity);
				}else{
					checkSwipeChapterSelect(velocity);
				}
			}
			break;
		case TouchPhase.Ended:
			{
				if (isGameControlEnabled) {
					dragChanggedVelocityDir (new Vector2 (0, 0));
				} else {
					checkSwipeChapterSelect (Vector2.zero);
				}
			}
			break;
		default:
			break;
		}
		return false;
	}

	private float ymoveDis = 0;
	void checkSwipeChapterSelect (Vector2 velocity)
	{
		// Swiping only applies outside play, while the first scene or the result screen is active.
		if(isGameBegin ){
			ymoveDis = 0;
			return;
		}
		if (!UIFistScene.INSTANCE.gameObject.activeInHierarchy
			&& !UIResult.INSTANCE.gameObject.activeInHierarchy) {
			ymoveDis = 0;
			return;
		}
		// A zero velocity (drag end) resets the total; vertical velocities add up until the sum
		// passes ±100, which opens chapter select and moves one chapter forward or back.
		if (velocity.y == 0) {
			ymoveDis = 0;
		}
		ymoveDis += velocity.y;
		int swipeType = 0;
		if (ymoveDis > 100) {
			swipeType = 1;
		} else if (ymoveDis < -100) {
			swipeType = -1;
		}
		if (swipeType != 0) {
			UserInteractionHandler.getInstance ().touchDeclaredByDrag ();
			if (!UISelectChapter.INSTANCE.gameObject.activeInHierarchy) {
				UISelectChapter.INSTANCE.showChooseCC ();
			}
			if (swipeType == 1) {
				SelectChapter.INSTANCE.gotoNextChapter ();
			} else if (swipeType == -1) {
				SelectChapter.INSTANCE.gotoLastChapter ();
			}
		}
	} 

	#endregion


	private Vector2 tempDragAmount;
	private Vector2 lastVelo;
	private Vector2 velocityDir;

	private void testAndTriggerSideWayAni (Vector2 newVelo)
	{
		// Triggers the side animation when the character moved more than 1/30 unit on either axis
		// last frame; the direction comes from the sign of velocity x.
		if (Mathf.Abs (charPosDif.x) > 1.0 / 30 || Mathf.Abs (charPosDif.y) > 1.0 / 30) {
			mainCS.triggerSideWayAni (newVelo.x > 0);
		}
	}

	[HideInInspector]
	public bool isLowGraphic;

	public void showBlur ()
	{
		mainNavCamera.realCamera.GetComponent<BlurOptimized> ().enabled = true;
		(mainNavCamera.realCamera.GetComponent<BlurOptimized> ()).animateBlurToSize (8, 0);
	}

	public void hideBlur ()
	{
		(mainNavCamera.realCamera.GetComponent<BlurOptimized> ()).animateBlurToSize (0, 8);
		// The blur component is disabled 0.5 s later, once the animation has had time to run;
		// gameQuit's stopAllActions would cancel this pending step.
		runActionNode.runAction (true, CCDelayTime.actionWithDuration (0.5f), CCCallFunc.act (this, "realHideBlur"));
	}

	public void realHideBlur ()
	{
		mainNavCamera.realCamera.GetComponent<BlurOptimized> ().enabled = false;
	}

	public void dragBegin (Vector2 tapPos)
	{
	}

	private void dragChanggedVelocityDir (Vector2 velocityDir_L)
	{
		if (!isGameBegin) {
			return;
		}
		// Divided by 0.8 because moveThings multiplies by 0.8 before first use.
		velocityDir = velocityDir_L / 0.8f;
	}


	public void pauseGame ()
	{    
		// Time.deltaTime becomes 0, so gamePlayDeltaTime and the drag smoothing freeze while
		// Update keeps running.
		Time.timeScale = 0f;
	}

	public void continueGame ()
	{
		Time.timeScale = 1f;
	}

	public void IAP_FinishedWith (bool result, string pname)
	{
	}


	public void adsFinished (bool isOk, AdsType type)
	{
		// Only a successful ad of type Gem pays out: the reward comes from UIBuyStarWithAds for a
		// stored count and is added to the displayed long counter.
		if (isOk && type == AdsType.Gem) {
			int times = ZENNEMEXGameModel.getInstance ().getIntData ("FOJIIE(*U#BNmHM<><:R");
			ZENNEMEXGameModel.getInstance ().changeLongData_ByIntValue ("U(F*jjj3josfe3j(&*Y&F", UIBuyStarWithAds.INSTANCE.getRstar (times));
			refreshAllStarNumberText ();
		}
	}

}
