/*
 * Controls one loaded level segment as the main character runs through it along z. On Awake it may
 * mirror itself, registers with UIScene and stretches its depth by the current chapter's distance
 * factor. Each frame it compares its z with the character's: once the character is inside, it
 * takes over as UIScene.inScene, switches ambient sound, may award bonus stars and advances
 * tutorial hints. Once the character is more than 30.01 units past, it destroys itself and unloads
 * its scene. The static showGuideState makes each tutorial hint show only once, in order.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneContainer : CC3Node {

	[HideInInspector]
	public bool isGameLevel;

	public bool isMainScene;
	bool alreadyAddedStar;

	public bool isTutorialScene;
	/// <summary>
	/// Progresses 0 to 1 on entering "-1Tuto3" and 1 to 2 on leaving "-1Tuto4". It is static, so
	/// the progress is shared across segments.
	/// </summary>
	public static int showGuideState = 0;

	[HideInInspector]
	public GameObject thingInCamera;

	public float levelLength = 14f;

	public bool willRandomFilpX;
	[HideInInspector]
	public Vector4 gameLevelParams;

	public float speedChanger = 1f;
	public Vector2 speedChangeDis = new Vector2(-1.5f, 0f);

	[HideInInspector]
	public List<IRefreshData> dataDeles = new List<IRefreshData>();

	[HideInInspector]
	public string fileName;//file name of the scene

	public float constantSpeed = -1f;

	private float iniSp = -1000;

	[HideInInspector]
	public int charpId;

	private void Awake() {

		// A random value mod 1000 above 500 is true for 499 of the 1000 outcomes, so mirroring
		// happens about half the time.
		if (this.willRandomFilpX && JWExtensions.arc4random(this) % 1000 > 500) {
			base.transform.localScale = Vector3.Scale(base.transform.localScale, new Vector3(-1f, 1f, 1f));
		}

		if (!JWExtensions.isNull(UIScene.INSTANCE)) {
			UIScene.INSTANCE.allSceneContainer.addChild(this);
		}

		if (!JWExtensions.isNull(UIScene.INSTANCE)) {
			UIScene.INSTANCE.justLoadedScene = this;
		}

		this.iniScene(true, false);

		//set the base distance
		if (!JWExtensions.isNull(UIScene.INSTANCE) && JWExtensions.isNull(UIScene.INSTANCE.currentLevel)) {
			charpId = 0;
		} else if (!JWExtensions.isNull(UIScene.INSTANCE)) {
			charpId = UIScene.INSTANCE.currentLevel.chapter;
		}
		// The main scene keeps its size. Other segments get a z scale equal to the chapter's
		// factor, and levelLength is scaled to match; for example, the default 14 with a factor of
		// 1.5 becomes 21.
		if (!this.isMainScene) {
			if (!JWExtensions.isNull(UIScene.INSTANCE)) {
				base.transform.localScale = new Vector3(base.transform.localScale.x, base.transform.localScale.y, UIScene.INSTANCE.baseDistanceChanger[charpId]);
			}
			if (!JWExtensions.isNull(UIScene.INSTANCE)) {
				this.levelLength *= UIScene.INSTANCE.baseDistanceChanger[charpId];
			}
		}

	}

	public void iniScene(bool willIniBGAndLight, bool isAppendixUI) {
		this.refreshAllData();
	}

	public void refreshAllData() {
		foreach (IRefreshData dataDele_l in this.dataDeles) {
			dataDele_l.refreshData();
		}
	}

	public string bgName = string.Empty;
	private string[] bgmnames;
	public int bgType = 20;

	private void Update() {

		if (JWExtensions.isNull(UIScene.INSTANCE)) {
			return;
		}

		// Negative once the character has moved past this segment's origin. The character counts
		// as inside while the value is between 0 and -levelLength.
		float distance_l = base.transform.position.z - UIScene.INSTANCE.mainCharacter.transform.position.z;
		if (distance_l < JWConst.CDestroyLevelDistanceBack) {
			GameObject.Destroy(this.gameObject);
			SceneManager.UnloadSceneAsync(this.name);

			Resources.UnloadUnusedAssets();
		} else if (distance_l < 0 && distance_l > -levelLength) {
			//charactor is in the scene
			if (!JWExtensions.isEqual(UIScene.INSTANCE.inScene, this)) {

				// Must run before checkAndPlaySceneBG, which picks a random name from bgmnames.
				this.bgmnames = this.bgName.Split(';');

				if (JWExtensions.isNull(UIScene.INSTANCE.inScene)) {
					this.checkAndPlaySceneBG();
				} else if (!JWExtensions.isEqualToString(UIScene.INSTANCE.inScene.bgName, this.bgName)) {
					this.checkAndPlaySceneBG();
					UIScene.INSTANCE.inScene.stopBgm();
				}

				this.checkSkillAddStar();

				//if enter new scene, make the hideing speed normal
				if (!JWExtensions.isNull(UIScene.INSTANCE.inScene) && UIScene.INSTANCE.inScene.constantSpeed > 0f) {
					UIScene.INSTANCE.inScene.constantSpeed = -1f;
				}

				// Guide 2 requires entering "-1Tuto3" first. Guide 3 fires when entering any
				// segment right after "-1Tuto4", and also sets the speed to 3.
				if (JWExtensions.isEqualToString(name, "-1Tuto3") && SceneContainer.showGuideState == 0) {
					UIGuide.INSTANCE.showGuide(2);
					SceneContainer.showGuideState = 1;
				} else if (!JWExtensions.isNull(UIScene.INSTANCE.inScene) && JWExtensions.isEqualToString(UIScene.INSTANCE.inScene.name, "-1Tuto4") && SceneContainer.showGuideState == 1) {
					SceneContainer.showGuideState = 2;
					UIGuide.INSTANCE.showGuide(3);
					UIScene.INSTANCE.speed = 3;
				}

				if (JWExtensions.isEqualToString(name, "6leveltitle")) {
					// The stored value is set to 10 after the first showing, so guide 4 appears
					// only once as long as that value persists.
					if (ZENNEMEXGameModel.getInstance().getIntData("F09k  kopk(jdsfAFASDF") <= 0) {
						ZENNEMEXGameModel.getInstance().changeData_intValue("F09k  kopk(jdsfAFASDF", 10);
						UIGuide.INSTANCE.showGuide(4);
					}
				}

			}

			// Assigned every frame while the character is inside, so the block above runs only on
			// the first frame of entry.
			UIScene.INSTANCE.inScene = this;
		}
	}

	private void checkSkillAddStar() {
		// Runs at most once per segment, and only for level title segments after the game has
		// begun.
		if (name.Contains("leveltitle") && !this.alreadyAddedStar && UIScene.INSTANCE.isGameBegin) {
			int skill7Lv = ZENNEMEXGameModel.getInstance().getIntData("jf9e89jj834fj^&Y87f9oi_" + (int)ESkillType.DoubleStarWhenFinishLevel);
			if (skill7Lv > 0 && UIScene.INSTANCE.starHaveThisTime > 10) {
				this.alreadyAddedStar = true;
				SoundManager_JW.getInstance().playConcurrent("stardouble");
				// The bonus is the stars collected so far times a quarter per skill level,
				// truncated. For example, 40 stars at level 2 give 40 × 0.5 = 20.
				int starAdd = (int)(UIScene.INSTANCE.starHaveThisTime * (skill7Lv * 0.25f));
				UIPlaying.INSTANCE.addStarNum(starAdd, true);
				UIMessage.INSTANCE.showMessageWithLanguge(Config.getLanFoStr("完成关卡奖励") + starAdd + Config.getLanFoStr("stars"));
			}
		}
	}

	public void checkAndPlaySceneBG() {
		if (JWExtensions.isEqualToString(bgName, string.Empty)) {
			return;
		}

		// Positive bgType gives random one-shot sounds. Each 2-second tick plays a randomly chosen
		// name with a chance of bgType percent; for example, 20 plays on 20 of the 100 outcomes.
		if (this.bgType > 0) {
			string playName = this.bgmnames[JWExtensions.arc4random(this) % this.bgmnames.Length];
			if (JWExtensions.arc4random(this) % 100 < bgType) {
				SoundManager_JW.getInstance().playConcurrent(playName);
			}
			// Reschedules itself, so the loop runs until stopBgm's stopAllActions cancels it.
			runAction(CCDelayTime.act(2), CCCallFunc.act(this, "checkAndPlaySceneBG"));
		} else {
			// With bgType of 0 or less, the whole bgName is played as a single looped sound that
			// fades in.
			SoundManager_JW.getInstance().playLoopedSound(bgName);
			SoundManager_JW.getInstance().fadeInLoopedSound(bgName);
		}
	}

	public void stopBgm() {
		if (JWExtensions.isEqualToString(bgName, string.Empty)) {
			return;
		}

		if (this.bgType > 0) {
			// Cancels every action on this node, including the 2-second sound loop.
			stopAllActions();
		} else {
			// Called from Update while inScene is still this segment, so the loop being faded is
			// this segment's own.
			SoundManager_JW.getInstance().fadeOutLoopedSound(UIScene.INSTANCE.inScene.bgName);
		}
	}

}
