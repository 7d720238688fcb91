/*
 * Makes pickup items react once to player contact. Stars and skip-level items trigger the
 * character effect, fade out and then destroy themselves. A door runs a chain of steps instead:
 * collision calls doorOpened, whose zoom ends by calling insertDoorScene, whose fade ends by
 * calling sceneChangefinished to restore speed, time scale and the playing UI. isEaten and
 * isRuined together make any later contact a no-op.
 */
using UnityEngine;

public class Items : CC3Node, ICollisionWithPlayer {
	public GameObject par;
	public GameObject appearence;
	public EItemType itemType = EItemType.BigStar;
	public float destroyTime = 0.5f;
	public bool willAddSpeed = true;
	private bool isEaten = false;
	/// <summary>
	/// Duplicates act as weights: of the 14 entries, ran_bad and ran_better appear 3 times each
	/// (3/14 chance) and the other four names appear 2 times each.
	/// </summary>
	private string[] randomSceneNames = {
		"ran_bad","ran_bad","ran_bad","ran_worst","ran_worst",
		"ran_good","ran_good",
		"ran_good2","ran_good2",
		"ran_best","ran_best",
		"ran_better","ran_better","ran_better"
	};

	/// <summary>
	/// The same weighting without the bad and worst names: 9 entries, so ran_better is drawn 3
	/// times in 9.
	/// </summary>
	private string[] onlyGoodSceneNames = {
		"ran_good","ran_good",
		"ran_good2","ran_good2",
		"ran_best","ran_best",
		"ran_better","ran_better","ran_better"

	};

	void Awake() {
		gameObject.SetActive (true);
	}
	// Use this for initialization
	void Start () {
	}

	/// <summary>
	/// Set by Update once a door is more than 0.2 units behind the player on z; after that,
	/// collision ignores contact.
	/// </summary>
	private bool isRuined = false;
	
	public bool collision(GameObject go,EColiNodeType type) {
		// Still returns true when ignored, so every contact reports as handled; isEaten makes the
		// effect fire at most once.
		if (isEaten||isRuined) return true;
		isEaten = true;
		UIScene.INSTANCE.mainCS.playCharacterEffect(itemType,willAddSpeed,this);
		ZENNEMEXUtils.particleReplay (par.GetComponent<ParticleSystem> ());
		if (itemType == EItemType.Door) {
			doorOpened();
			UIScene.INSTANCE.speed = 3;
			if (LevelTitle.currentLevelTitle!=null) {
				LevelTitle t = LevelTitle.currentLevelTitle;
				LevelTitle.currentLevelTitle = null;
				Destroy(t.gameObject);
			}
		}
		else if (itemType == EItemType.SkipLevel || itemType == EItemType.BigStar || itemType == EItemType.ChangeNormalStarToBigStar) {
			// Waits destroyTime (0.5 by default) before aniFinish destroys the object, while the
			// fade-out itself lasts 0.14.
			runAction (CCDelayTime.actionWithDuration (destroyTime), CCCallFunc.act (this, "aniFinish"));
			ZENNEMEXUtils.fadeOutThings_dur (this, 0.14f);
		}
		return true;
	}

	public void aniFinish() {
		Destroy (gameObject);
	}
	private Vector3 oriScale;
	public void doorOpened() {
		UIPlaying.INSTANCE.gameObject.SetActive (false);
		SoundManager_JW.getInstance ().applyMusicAudioMixer ("bg", 6);
		UIScene.INSTANCE.speed = 3;
		UIScene.INSTANCE.desGameTimeScale = 0;
		oriScale = appearence.transform.localScale;
		// Scales x and y by 20 and keeps z, so (1,1,1) becomes (20,20,1) over 2.5 with ease-in.
		CCActions seq = CCEaseIn.act (CC3ScaleTo.actionWithDuration_scaleTo (2.5f, Vector3.Scale (oriScale, new Vector3 (20, 20, 1))));
		seq.isUnityTime = true;
		ZENNEMEXUtils.nodeIt (appearence).runAction (true, seq,CCCallFunc.act(this,"insertDoorScene"));
		SoundManager_JW.getInstance ().stopAllLoopedSounds ();
	}
	public void insertDoorScene() {
		gameObject.transform.SetParent (UIScene.INSTANCE.transform,true);

		string[] goodOrBad = randomSceneNames;
		int badconuter = ZENNEMEXGameModel.getInstance ().getIntData ("SF89ufj43(*U.,m<><k;l");
		// The counter rises only on this branch, so starting from 0 the first three doors read 0,
		// 1 and 2 and draw from onlyGoodSceneNames; from the fourth door on, the full list is
		// used.
		if (badconuter < 3) { //小于三个坏场景，直接insert好场景
			goodOrBad = onlyGoodSceneNames;
			ZENNEMEXGameModel.getInstance().changeIntData_ByIntValue("SF89ufj43(*U.,m<><k;l",1);
		}
		UIScene.INSTANCE.insertLevel (goodOrBad[JWExtensions.arc4random(this) % goodOrBad.Length]);
		CCActions seq = CCFadeOut.act (2, "_ColorMultiply");
		seq.isUnityTime = true;
		ZENNEMEXUtils.nodeIt (appearence).runAction (true, seq,CCCallFunc.act(this,"sceneChangefinished"));
	}
	public void sceneChangefinished() {
		UIScene.INSTANCE.speed = 5;
		UIScene.INSTANCE.desGameTimeScale = 1;
		UIPlaying.INSTANCE.gameObject.SetActive (true);
	}
	void Update() {
		if (itemType == EItemType.Door) {
			if (transform.position.z < UIScene.INSTANCE.mainCharacter.transform.position.z - 0.2f)
				isRuined = true;
		}
	}
}
