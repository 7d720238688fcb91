/*
 * Spawns one item prefab under this object at Start, choosing its type by weighted chance from
 * skill levels stored in the game model and filtered by the container's mode. The chosen type
 * indexes UIScene.items, so enum order and prefab order must agree. A forced type, a level rule
 * for SkipLevel and a test ID can override the pick. During play, the first spawned non-BigStar
 * item that comes within 2 units ahead of the player shows the item guide once, through a static
 * flag shared by all containers.
 */
using UnityEngine;
using System.Collections.Generic;

public class ItemContainer : MonoBehaviour {

    public GameObject replaceStar;
    public bool willForceItem;

    public EItemType forceItemType = EItemType.BigStar;
    public bool withChangeToBigStarItem = true;
    /// <summary>
    /// Mode for checkCanAdd: 2 allows only the listed good types, 1 only the listed bad types, 3
    /// anything but Door and SkipLevel, and any other value allows everything.
    /// </summary>
    public int goodItem2_BadItem1_allItem0_NoDoorOrSkip3 = 0;

    public bool willItemAddSpeed = true;

    /// <summary>
    /// Skips the first chance roll, so the pick always comes from the weighted list.
    /// </summary>
    public bool isMustAddItemIgnoreItemChance;

    private GameObject item;

    public bool willDisablePar;

	// Use this for initialization
	void Start () {
        tryToAddItem();
	}

    private bool checkCanAdd(EItemType it) {
        if (this.goodItem2_BadItem1_allItem0_NoDoorOrSkip3 == 2) {
            if (it == EItemType.BackJump || it == EItemType.BigStar || it == EItemType.ChangeNormalStarToBigStar || 
                it == EItemType.God || it == EItemType.StarIncrease || it == EItemType.UpgradeItem) {
                return true;
            }else {
                return false;
            }
        } else if (this.goodItem2_BadItem1_allItem0_NoDoorOrSkip3 == 1) {
            if (it == EItemType.DecreaseBackJump || it == EItemType.Die || it == EItemType.StarDecrease || it == EItemType.SuckDistanceDecrease) {
                return true;
            }else {
                return false;
            }
        } else if (this.goodItem2_BadItem1_allItem0_NoDoorOrSkip3 == 3) {
            if (it == EItemType.Door || it == EItemType.SkipLevel) {
                return false;
            } else {
                return true;
            }
        }

        return true;
    }

    private EItemType getItemChanceFromSkillAndChooseAnItem() {
        int itemChanceLevel = ZENNEMEXGameModel.getInstance().getIntData("jf9e89jj834fj^&Y87f9oi_" + (int)ESkillType.IncreaseItemChance);

        // With stored item-chance level L the threshold is 40 + 15L; e.g. at level 2 it is 70, so
        // a remainder of 71 to 99 gives a plain BigStar.
        if (!this.isMustAddItemIgnoreItemChance && JWExtensions.arc4random(this) % 100 > 40 + itemChanceLevel * 15) {
             return EItemType.BigStar;
        }

        var weights = new List<int>();
        var eItemtypes = new List<EItemType>();

        int decreaseBadItemsLevel = ZENNEMEXGameModel.getInstance().getIntData("jf9e89jj834fj^&Y87f9oi_" + (int)ESkillType.DecreaseBadItems);
        int sum = 0;
        // Skill indices 0 to 5 are cast straight to ESkillType; each skill with a stored level
        // above zero adds its good item at weight 100 and, when one exists, its bad counterpart.
        for (int i=0; i<6; i++) {
            int skillLevel = ZENNEMEXGameModel.INSTANCE.getIntData("jf9e89jj834fj^&Y87f9oi_" + i);

            if (skillLevel > 0) {
                var type = ZENNEMEXUtils.changeUpgradeTypeToItemType((ESkillType)i);

                if (type == EItemType.ChangeNormalStarToBigStar && !this.withChangeToBigStarItem) {
                    continue;
                }

                if (checkCanAdd(type)) {
                    eItemtypes.Add(type);
                    weights.Add(100);
                    sum += 100;
                }

                var bad = ZENNEMEXUtils.changeUpgradeTypeToBadItemType((ESkillType)i);

                if (bad != EItemType.NoSuchItem) {
                    if (checkCanAdd(bad)) {
                        eItemtypes.Add(bad);
                        // Bad weight drops by 19 per level of the bad-item skill and rises by 1
                        // per loaded level; e.g. skill level 2 at level 10 gives 100 - 38 + 10 =
                        // 72.
                        int badItemWeight = (100 - 19 * decreaseBadItemsLevel + UIScene.INSTANCE.loadedLevelNum);
                        weights.Add(badItemWeight);
                        sum += badItemWeight;
                    }
                }
            }
        }

        // God and Die are offered whatever the skill levels, subject only to the mode filter.
        if (checkCanAdd(EItemType.God)) {
            eItemtypes.Add(EItemType.God);
            weights.Add(100);
            sum += 100;
        }

        if (checkCanAdd(EItemType.Die)) {
            eItemtypes.Add(EItemType.Die);
            int badItemWeight = (100 - 19 * decreaseBadItemsLevel + UIScene.INSTANCE.loadedLevelNum);
            weights.Add(badItemWeight);
            sum += badItemWeight;
        }

        if (eItemtypes.Count <= 0) {
            return EItemType.NoSuchItem;
        }

        // The index is valid for eItemtypes because every addition above appends to both lists
        // together.
        int chosenIndex = ZENNEMEXUtils.caculateWeight_ListOfWeight_withSum(weights, sum);

        if (eItemtypes[chosenIndex] == EItemType.Door) {
            Debug.Log("ha");
        }

        return (eItemtypes[chosenIndex]);
    }

    private EItemType it = EItemType.BigStar;                                            
    private void tryToAddItem() {
        if (UIScene.INSTANCE == null) {
            return;
        }

        this.it = this.getItemChanceFromSkillAndChooseAnItem();

        // Order of overrides: the forced type replaces the pick, then the level rule, then the
        // test ID, which forced containers ignore.
        if (this.willForceItem) {
            this.it = this.forceItemType;
        }

        if (this.it == EItemType.NoSuchItem) {
            return;
        }

        // From gameLevelParams.x of 6 upward SkipLevel becomes BigStar, forced picks included; a
        // SceneContainer is required in a parent.
        if (this.GetComponentInParent<SceneContainer>().gameLevelParams.x >= 6 && this.it == EItemType.SkipLevel) {
            this.it = EItemType.BigStar;
        }

        // A testItemID of 0 or more replaces the pick unless the type is forced.
        if (JWGameShell.getInstance().testItemID >= 0 && !this.willForceItem) {
            this.it = (EItemType)JWGameShell.getInstance().testItemID;
        }

        this.item = GameObject.Instantiate(UIScene.INSTANCE.items[(int)this.it]);
        this.item.GetComponent<Items>().willAddSpeed = this.willItemAddSpeed;
        this.item.transform.SetParent(this.transform, false);
        // World rotation is reset after parenting, so the item stays unrotated whatever the
        // container's orientation.
        item.transform.eulerAngles = Vector3.zero;

        item.transform.localPosition = Vector3.zero;

        if (willDisablePar) {
            // Only direct children are checked; those whose name contains bigstarshine are hidden.
            foreach (Transform tra in item.transform) {
                if (tra.gameObject.name.Contains("bigstarshine")) {
                    tra.gameObject.SetActive(false);
                }
            }
        }

        // The placeholder star is removed only once an item is spawned; the early returns leave it
        // in place.
        if (this.replaceStar != null) {
            GameObject.Destroy(this.replaceStar);
        }
    }

    /// <summary>
    /// Static, so after any container shows the guide, no other container shows it again in this
    /// run.
    /// </summary>
    public static bool isItemGuideShowed = false;

    void Update() {
        // A container that returned before choosing keeps the BigStar default and never triggers
        // the guide.
        if (!isItemGuideShowed && it != EItemType.BigStar && UIScene.INSTANCE.isGameBegin) {
            if (this.transform.position.z - UIScene.INSTANCE.mainCharacter.transform.position.z < 2.0f) {
                isItemGuideShowed = true;
                // Writes the stored value as well as setting the static flag, then shows guide 0.
                ZENNEMEXGameModel.getInstance().changeData_intValue("K)(Fj98t3nioNJMKL:_items", 1);
                UIGuide.INSTANCE.showGuide(0);
            }
        }
    }

}
