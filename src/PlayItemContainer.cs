/*
 * Manages the item slots shown during play. Each slot holds one item type with a count capped at
 * 9, displayed through its Text and Image. eatAnItem sends a picked-up item either into a slot or,
 * for harmful types, against the matching good type; checkAndUseOneItem spends one item on
 * request. Both then let refreshSkillState push the suck distance and star bonus into UIScene.
 * Slots stay packed from the front: when a count reaches zero, the later slots shift down and the
 * last slot is cleared.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class PlayItemContainer : MonoBehaviour {

    /// <summary>
    /// One GameObject per slot. Its length becomes maxSkillType; each entry needs an Image on
    /// itself and a Text below it.
    /// </summary>
    public List<GameObject> items;
    /// <summary>
    /// Icons by index: 0 God, 1 BackJump, 2 SuckDistanceIncrease, 3 StarIncrease. Any other type
    /// falls back to index 0.
    /// </summary>
    public List<Sprite> sprites;
    List<Text> itemNumTexts = new List<Text>();
    List<Image> itemIcons = new List<Image>();

    /// <summary>
    /// Per-slot type as an int (-1 means empty) and per-slot count, both aligned by index with
    /// items.
    /// </summary>
    public List<int> addedTypes = new List<int>();
    public List<int> addedNum = new List<int>();
    /// <summary>
    /// Per-slot point that flying items move to; animateItem forces its z to -3, and every slot
    /// needs an entry.
    /// </summary>
    public List<Vector3> itemAniDesP = new List<Vector3>();
    /// <summary>
    /// Overwritten in Awake with items.Count.
    /// </summary>
    int maxSkillType = 4;

    public static PlayItemContainer INSTANCE;

	void Awake () {
        INSTANCE = this;
        maxSkillType = items.Count;
        // Builds the per-slot lists in slot order, so index i in each list refers to items[i].
        foreach (GameObject g in items)
        {
            itemNumTexts.Add(g.GetComponentInChildren<Text>());
            itemIcons.Add(g.GetComponent<Image>());
            addedNum.Add(0);
            addedTypes.Add(-1);
        }
        iniSkillItems();
	}
	
    void Start () {
	
	}

    /// <summary>
    /// Empties every slot and then recomputes both skill values, which leaves them at zero.
    /// </summary>
    public void iniSkillItems()
    {
        for (int i = 0; i < maxSkillType; i++)
        {
            clearOneItem(i);
        }
        refreshSkillState();
    }

    void clearOneItem(int x)
    {
        itemNumTexts[x].text = string.Empty ;
        itemIcons[x].sprite = null;
        itemIcons[x].color = new Color(0, 0, 0, 0);
        addedTypes[x] = -1;
        addedNum[x] = 0;
    }


    /// <summary>
    /// A negative type is rejected. Each successful use refreshes the skill values and unlocks the
    /// FirstItemUse achievement.
    /// </summary>
    public bool checkAndUseOneItem(EItemType it)
    {
        if (it < 0) return false;
        // With a null item no fly animation runs; minusOneItem plays the red icon pop instead.
        bool isSuccess = minusOneItem(it, null);
        if (isSuccess)
        {
            refreshSkillState();
            UM_GameServiceManager.Instance.UnlockAchievement("FirstItemUse");
        }
        return isSuccess;
    }


    /// <summary>
    /// Die, DecreaseBackJump, SuckDistanceDecrease and StarDecrease each remove one of God,
    /// BackJump, SuckDistanceIncrease and StarIncrease respectively. Any other type is added to a
    /// slot. refreshSkillState runs in every case.
    /// </summary>
    public void eatAnItem(EItemType itOri,Items item)
    {
        if (itOri == EItemType.Die)
        {
            minusOneItem(EItemType.God, item);

        }
        else if (itOri == EItemType.DecreaseBackJump)
        {
            minusOneItem(EItemType.BackJump, item);


        }
        else if (itOri == EItemType.SuckDistanceDecrease)
        {
            minusOneItem(EItemType.SuckDistanceIncrease, item);
        }
        else if (itOri == EItemType.StarDecrease)
        {
            minusOneItem(EItemType.StarIncrease, item);
        }
        else
        {
            addOneItem(itOri, item);
        }
            refreshSkillState();
        

        
    }

    /// <summary>
    /// Uses the slot already holding this type, or else the first empty slot. A new type therefore
    /// needs at least one free slot.
    /// </summary>
    void addOneItem(EItemType it, Items item)
    {
        int itemIndex = -1;
		int temp = -1;
        // Example: with addedTypes [2, -1, 3, -1], type 3 gives index 2, and type 5 gives the
        // first empty slot, index 1.
        for (int i = 0; i < maxSkillType; i ++ )
        {
            if (addedTypes[i] == (int)it)
            {
                itemIndex = i;
            }
			if(addedTypes[i] == -1 && temp == -1)
			{
				temp = i;
			}
        }
		
		if(itemIndex == -1)
		{
			itemIndex = temp;
		}
		
        addedTypes[itemIndex] = (int)it;

        addedNum[itemIndex]++;
        // The count caps at 9, so a tenth pickup of a type still animates but the count stays at
        // 9.
        addedNum[itemIndex] = Mathf.Min(9, addedNum[itemIndex]);
        itemNumTexts[itemIndex].text = string.Empty + addedNum[itemIndex];
        itemIcons[itemIndex].sprite = getSpriteFromItemType(it);
        itemIcons[itemIndex].color = new Color(1, 1, 1, 1);
        animateItem(item, itemIndex, 1);
        
       
    }


    /// <summary>
    /// Used when a harmful item finds no counterpart: there is no flight, only the particle burst,
    /// the 2 s destroy timer and a 0.2 s fade. The index passed in is not used, because type 0
    /// skips the icon effect.
    /// </summary>
    void animateItemWithOutIcons(Items item, int index)
    {
        item.stopAllActions();
        itemFlyFinish(item, index, 0);
        ZENNEMEXUtils.fadeOutThings_dur(item, 0.2f, false);
    }

    /// <summary>
    /// Reparents the item under the camera's container while keeping its world pose. Over 0.6 s it
    /// moves to the slot point, spins its appearance 360 degrees about x and scales to 0.6. Fading
    /// starts at 0.35 s, and itemFlyFinish runs on arrival with iconAniType.
    /// </summary>
    void animateItem(Items item, int index, int iconAniType)
    {
        item.stopAllActions();
        item.transform.SetParent(UIScene.INSTANCE.thingsInCamera.transform,true);
        Vector3 toLocatin = itemAniDesP[index];
        toLocatin.z = -3;
        float tim = 0.6f;
        item.runAction(new CCActions[] { CCEaseInOut.act(CC3MoveTo.act(tim, toLocatin)) , 
                                        CCCallFunc.act(this,"itemFlyFinish",item,index,iconAniType)});

        ZENNEMEXUtils.nodeIt(item.appearence).runAction(new CCActions[] { 
                    CC3RotateBy.act(tim,new Vector3(360,0,0))});

        item.runAction(new CCActions[] { CCDelayTime.act(tim - 0.25f), 
            CCCallFunc.act(this,"fadeOutItem",item)});

       

        item.runAction(new CCActions[] { CC3ScaleTo.act(tim,new Vector3(0.6f,0.6f,0.6f)) });
    }


    public void fadeOutItem(Items item)
    {
        ZENNEMEXUtils.fadeOutThings_dur(item, 0.5f,false);
    }
    /// <summary>
    /// Clones the slot object and removes the clone's children, including the count Text. The clone
    /// grows to 3x with an overshoot over 1 s and is destroyed 0.5 s later, while it fades over 1.5
    /// s. A removal tints it red.
    /// </summary>
    void animateIcon(int index,bool isAddOrMinus)
    {
        GameObject iconCopy = Instantiate(itemIcons[index].gameObject);
        iconCopy.transform.SetParent(transform, false);

        foreach (Transform t in iconCopy.transform)
        {
            Destroy(t.gameObject);
        }

        ZENNEMEXUtils.nodeIt(iconCopy).runAction(new CCActions[] { 
            
            CCEaseOutBack.act(CC3ScaleTo.act(1,new Vector3(3,3,3))),
            CCDelayTime.act(0.5f),
            CCCallFunc.act(this,"destroyGo",iconCopy),
            
        });
        ZENNEMEXUtils.fadeOutThings_dur(ZENNEMEXUtils.nodeIt(iconCopy),1.5f,false);
        if (!isAddOrMinus)
        {
            iconCopy.GetComponent<Image>().color = new Color(1, 0, 0);
        }

    }

    /// <summary>
    /// The last argument selects the icon effect: 0 none, 1 the normal pop, 2 the red pop. The item
    /// itself is destroyed 2 s after its particles replay.
    /// </summary>
    public void itemFlyFinish(Items item,int index,int noAni0_GoodAni1_badAni2)
    {
        ZENNEMEXUtils.particleReplay(item.par.GetComponent<ParticleSystem>());
        item.runAction(new CCActions[] { CCDelayTime.act(2f), 
            CCCallFunc.act(this,"destroyGo",item.gameObject)});
        if (noAni0_GoodAni1_badAni2 == 1) 
        {
            animateIcon(index,true);
        }
        else if (noAni0_GoodAni1_badAni2 == 2) 
        {
            animateIcon(index, false);
        }
    }

    public void destroyGo(GameObject item)
    {
        Destroy(item);
    }
    
    /// <summary>
    /// Finds the slot holding the type. If there is none, it returns false and leaves the counts
    /// unchanged. Otherwise it animates, decrements the count and returns true.
    /// </summary>
    bool minusOneItem(EItemType it,Items item)
    {
        int itemIndex = -1;

        for (int i = 0; i < maxSkillType; i++)
        {
            if (addedTypes[i] == (int)it)
            {
                itemIndex = i;
            }
        }

        if (itemIndex == -1)
        {
            if (item != null)
            {
                animateItemWithOutIcons(item, itemIndex);
            }
            return false;
        }
        else
        {
            if (item != null)
            {
                animateItem(item, itemIndex, 2);
            }
            else
            {
                animateIcon(itemIndex, false);
            }
        }

        
       
        addedNum[itemIndex]--;
        // When the last item of a type is removed, the slots pack down. For example, [God 1,
        // BackJump 2, empty, empty] minus God gives [BackJump 2, empty, empty, empty].
        if (addedNum[itemIndex] <= 0)
        {
            // Stops the suck particles once that item runs out; refreshSkillState replays them
            // only while the type is still held.
            if (addedTypes[itemIndex] == (int)EItemType.SuckDistanceIncrease)
            {
                UIScene.INSTANCE.mainCS.suckEffect.GetComponent<ParticleSystem>().Stop();
            }
            for (int j = itemIndex; j < maxSkillType; j++)
            {
                if (j < maxSkillType - 1)
                {
                    addedTypes[j] = addedTypes[j + 1];
                    addedNum[j] = addedNum[j + 1];
                    itemNumTexts[j].text = itemNumTexts[j + 1].text;
                    itemIcons[j].sprite = itemIcons[j + 1].sprite;
                    itemIcons[j].color = itemIcons[j + 1].color;
                }
                else
                {
                    clearOneItem(j);
                }
            }
        }
        else
        {
            itemNumTexts[itemIndex].text = string.Empty + addedNum[itemIndex];
            
        }
        return true;
    }

    /// <summary>
    /// Resets both bonuses to 0 and then sets them from the slots. The suck distance is the count
    /// times 0.22, so 3 items give 0.66. The particle start size becomes that value plus 1 (1.66),
    /// and the particles replay only when the size has changed. The star bonus equals the
    /// StarIncrease count.
    /// </summary>
    void refreshSkillState()
    {

        UIScene.INSTANCE.suckStarDistance = 0;
        UIScene.INSTANCE.starItemIncreaseNumber = 0;
        for (int i = 0; i < maxSkillType; i++)
        {
            
            if (addedTypes[i] == (int)(EItemType.SuckDistanceIncrease))
            {
                UIScene.INSTANCE.suckStarDistance = addedNum[i] * 0.22f;

                float son = UIScene.INSTANCE.mainCS.suckEffect.GetComponent<ParticleSystem>().startSize;
                if (son != (addedNum[i] * 0.22f + 1f))
                {
                    UIScene.INSTANCE.mainCS.suckEffect.GetComponent<ParticleSystem>().startSize = addedNum[i] * 0.22f + 1;
                    ZENNEMEXUtils.particleReplay(UIScene.INSTANCE.mainCS.suckEffect.GetComponent<ParticleSystem>());
                }

                
            }
            else if (addedTypes[i] == (int)(EItemType.StarIncrease))
            {
                UIScene.INSTANCE.starItemIncreaseNumber = addedNum[i];
            }
        }
    }

    Sprite getSpriteFromItemType(EItemType it)
    {
        if (it == EItemType.God)
        {
            return sprites[0];
        }
        else if(it == EItemType.BackJump)
        {
            return sprites[1];
        }
        else if(it == EItemType.SuckDistanceIncrease)
        {
            return sprites[2];
        }
        else if( it == EItemType.StarIncrease)
        {
            return sprites[3];
        }
        else
        {
            return sprites[0];
        }
    }

	void Update () {
	
	}
}
