/*
 * Shared static helpers for a star-collecting level game. They cover level and chapter numbering,
 * mapping upgrade skills to item types, recursive walks over a Transform hierarchy that hide,
 * destroy, fade or stop objects, per-object material cloning, 2D angle math, and weighted random
 * picks. The fade helpers work as a group: they walk children first, attach a CC3Node to any child
 * that lacks one, and cache each node's first-seen alpha in tempFloatStored. Both fades run their
 * action under the tag "FT_HA", so a new fade replaces an older one.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using UnityEngine.UI;

public class ZENNEMEXUtils
{

    /// <summary>
    /// Scratch fields that showOrHideRender reuses; every call overwrites them, including the
    /// recursive calls.
    /// </summary>
    static Texture2D newText;
    static Image testE;
    static Text testT;
    static SpriteRenderer testSP;

    /// <summary>
    /// Compares world z, not local z. If a node is beyond zPos, the whole node is destroyed along
    /// with its subtree, and its children are not visited. Otherwise the check moves down to each
    /// child.
    /// </summary>
    public static void destroyAllBeforeZpos(Transform tran, float zPos)
    {
        if (tran.position.z> zPos)
        {
            GameObject.Destroy(tran.gameObject);
            return;
        }
        else
        {
            foreach (Transform child in tran)
            {
                destroyAllBeforeZpos(child, zPos);
            }
        }
    }

    /// <summary>
    /// Copies local values only, so dst matches src relative to its own parent, not in world space.
    /// </summary>
    public static void copyTransform(Transform dst, Transform src)
    {
        dst.localPosition = src.localPosition;
        dst.localRotation = src.localRotation;
        dst.localScale = src.localScale;
    }


    /// <summary>
    /// Reads the stored upgrade level under a fixed key prefix plus the BigStarBaseShowChance skill and scales it by 5; for
    /// example, level 3 gives a weight of 15.
    /// </summary>
    public static int getBigStarIncreaseWeight()
    {
        int bigStarUpgradeLevel = ZENNEMEXGameModel.INSTANCE.getIntData("jf9e89jj834fj^&Y87f9oi_" + (int)ESkillType.BigStarBaseShowChance);
        return bigStarUpgradeLevel * 5;
    }

    /// <summary>
    /// Skill types with no branch here fall through to BigStar.
    /// </summary>
    public static EItemType changeUpgradeTypeToItemType(ESkillType st)
    {
        if (st == ESkillType.Item_BackSpeedUp)
        {
            return EItemType.BackJump;
        }
        else if (st == ESkillType.Item_SkipLevel)
        {
            return EItemType.SkipLevel;
        }
        else if (st == ESkillType.Item_Door)
        {
            return EItemType.Door;
        }
        else if (st == ESkillType.Item_StarIncrease)
        {
            return EItemType.StarIncrease;
        }
        else if (st == ESkillType.Item_SuckStar)
        {
            return EItemType.SuckDistanceIncrease;
        }else if (st == ESkillType.Item_ChangeToBigStar)
        {
            return EItemType.ChangeNormalStarToBigStar;
        }
        return EItemType.BigStar;
        
    }

    /// <summary>
    /// Only three skills have a harmful counterpart; every other skill maps to NoSuchItem.
    /// </summary>
    public static EItemType changeUpgradeTypeToBadItemType(ESkillType st)
    {
        if (st == ESkillType.Item_BackSpeedUp)
        {
            return EItemType.DecreaseBackJump;
        }
        else if (st == ESkillType.Item_StarIncrease)
        {
            return EItemType.StarDecrease;
        }
        else if (st == ESkillType.Item_SuckStar)
        {
            return EItemType.SuckDistanceDecrease;
        }
        return EItemType.NoSuchItem;

    }

    /// <summary>
    /// Reactivates the object first so that Play takes effect on a particle system that was
    /// switched off.
    /// </summary>
    public static void particleReplay(ParticleSystem par)
    {
        if (par != null)
        {
            par.gameObject.SetActive(true);
            par.GetComponent<ParticleSystem>().Play();
            par.GetComponent<ParticleSystem>().startLifetime = par.GetComponent<ParticleSystem>().startLifetime;
        }
    }

    /// <summary>
    /// textureRect is the sprite's region inside its texture, so only that region is copied. The
    /// source texture must be readable for GetPixels to work.
    /// </summary>
    public static Texture2D getTextureFromSprite(Sprite sprite)
    {
        Texture2D newText = new Texture2D((int)sprite.rect.width, (int)sprite.rect.height) ;
        Color[] pixels = sprite.texture.GetPixels((int)sprite.textureRect.x,
                                                (int)sprite.textureRect.y,
                                                (int)sprite.textureRect.width,
                                                (int)sprite.textureRect.height);
        newText.SetPixels(pixels);
        // Apply commits the SetPixels result so the texture can be drawn.
        newText.Apply();
        return newText;
    }


    /// <summary>
    /// Chapters hold 15 levels each, counting from 0. For example, chapter 2, level 3 gives 33, and
    /// the two functions below turn 33 back into 33/15 = 2 and 33%15 = 3.
    /// </summary>
    public static int getLevelFullIDfrom(int charpter, int levelinChapter)
    {
        return charpter * 15 + levelinChapter;
    }
    public static int getCharpterIndexFromFullLevelID(int levelID)
    {
        return levelID / 15;
    }
    public static int getLevelInChapterFromFullLevelID(int levelID)
    {
         return levelID % 15;
    }

    /// <summary>
    /// Toggles only the enabled flag of Image, Text and SpriteRenderer on this node and every
    /// descendant. GameObjects stay active, so their scripts keep running.
    /// </summary>
    public static void showOrHideRender(Transform parent,bool isShow)
    {
        testE = parent.GetComponent<UnityEngine.UI.Image>();
        if (testE != null)
        {
            testE.enabled = isShow;
        }
        testT = parent.GetComponent<Text>();
        if (testT != null)
        {
            testT.enabled = isShow;
        }
        testSP = parent.GetComponent<SpriteRenderer>();
        if(testSP != null)
        {
            testSP.enabled = isShow;
        }
        foreach (Transform child in parent)
        {
            showOrHideRender(child, isShow);
        }
    }

    /// <summary>
    /// Gets or adds a component, so each object carries at most one CC3Node added through this
    /// path.
    /// </summary>
    public static CC3Node nodeIt(GameObject go)
    {
        
        CC3Node node = go.GetComponent<CC3Node>();
        if (node == null)
        {
            node = go.AddComponent<CC3Node>();
        }
        return node;
    }

    /// <summary>
    /// Looks for a SceneContainer on the object itself, then on its ancestors, and adds the
    /// component to that container's refresh list.
    /// </summary>
    public static void registerDataRefresh(IRefreshData comp,GameObject go)
    {
        SceneContainer sc = go.GetComponent<SceneContainer>();
        if (sc == null)
        {
            sc = go.GetComponentInParent<SceneContainer>();
        }
        sc.dataDeles.Add(comp);
    }

    /// <summary>
    /// Levels 1 to 4 give 4 + 4×level (8, 12, 16, 20). Any other level, including 0 or negative
    /// values, gets the level-1 value of 8.
    /// </summary>
    public static int getEnergyNumFromLevel(int level)
    {
        switch (level)
        {
            case 1:
                {
                    return 8;
                }
            case 2:
                {
                    return 12;
                }
            case 3:
                {
                    return 16;
                }
            case 4:
                {
                    return 20;
                }
            default:
                {
                    return 8;
                }
        }
    }

    /// <summary>
    /// Converts degrees to radians, then rotates clockwise for a positive angle. For example, (1,0)
    /// rotated by 90 gives (cos90, −sin90) = (0,−1).
    /// </summary>
    public static Vector2 roatatX_Y_byAngle(float x,float y,float angle)
    {
        angle = angle / 360 * 2 * Mathf.PI;
        return new Vector2( x * Mathf.Cos(angle) + y*Mathf.Sin(angle),
        y * Mathf.Cos(angle) - x * Mathf.Sin(angle));
    }

    /// <summary>
    /// Searches depth first and appends to the caller's list without clearing it, so calling again
    /// with the same list adds the entries again.
    /// </summary>
    public static void findAllCollidersRcrusively(GameObject go,List<Collider> allColiders)
    {
        Collider[] collider = go.GetComponents<Collider>();
        if (collider != null)
        {
            foreach (Collider col in collider)
            {
                allColiders.Add(col);
            }
        }
        foreach (Transform child in go.transform)
        {
            findAllCollidersRcrusively(child.gameObject, allColiders);
        }
    }

    /// <summary>
    /// A MeshRenderer takes precedence. Reading .material gives the renderer its own material
    /// instance, so other objects that share the asset keep their color.
    /// </summary>
    public static void changeMateiralPropertyColor(string name, GameObject go,Color cc)
    {
        MeshRenderer mr = go.GetComponent<MeshRenderer>();
        if (mr == null)
        {
            SkinnedMeshRenderer smr = go.GetComponent<SkinnedMeshRenderer>();
            if (smr != null)
            {
                smr.material.SetColor(name, cc);
            }
            return;
        }
        mr.material.SetColor(name, cc);
    }

    /// <summary>
    /// Searches in order: MeshRenderer on the object, MeshRenderer in its children,
    /// SkinnedMeshRenderer on the object, SkinnedMeshRenderer in its children. The first match gets
    /// a fresh copy of its shared material, and that copy is returned. Returns null if no renderer
    /// is found.
    /// </summary>
    public static Material generateSingleMartieral(GameObject go)
    {
        Material temp = null;
        MeshRenderer mr = go.GetComponent<MeshRenderer>();
        if (mr == null)
        {
            mr = go.GetComponentInChildren<MeshRenderer>();
            
        }
        if (mr == null)
        {
            SkinnedMeshRenderer smr = go.GetComponent<SkinnedMeshRenderer>();
            if (smr == null)
            {
                smr = go.GetComponentInChildren<SkinnedMeshRenderer>();
            }
            if (smr != null)
            {
                smr.material = GameObject.Instantiate(smr.sharedMaterial);
                temp = smr.material;
            }
            return temp;
        }
        mr.material = GameObject.Instantiate(mr.sharedMaterial);
        temp = mr.material;
        return temp;
    }
    
    /// <summary>
    /// Measures the angle in degrees clockwise from +y toward +x, with 999 marking a zero vector.
    /// For example, (1,0) gives 90; (0,−1) takes the y&lt;0 branch and gives 180 − 0 = 180; (−1,−1)
    /// gives 180 − (−45) = 225; (−1,1) gives −45. Results therefore lie between −90 and 270.
    /// </summary>
    public static float caculateAngleFromVector(Vector2 moveVector)
    {
        float magnitude = Vector2.Distance(new Vector2(0, 0), moveVector);

        if (magnitude == 0)
        {
            return 999;
        }

        float result = 0;
        if (moveVector.y >= 0)
        {
            result = CC_RADIANS_TO_DEGREES(Mathf.Asin(moveVector.x / magnitude));
        }
        else
        {
            result = 180 - CC_RADIANS_TO_DEGREES(Mathf.Asin(moveVector.x / magnitude));

        }
        return result;
    }

    /// <summary>
    /// 6.283 approximates 2π, so both conversions are close to exact rather than exact.
    /// </summary>
    public static float CC_RADIANS_TO_DEGREES(float rad)
    {
        return ((rad) / 6.283f) * 360;
    }
    public static float CC_DEGREES_TO_RADIANS(float rad)
    {
        return ((rad) * 6.283f) / 360;
    }
   

    public static CC3Node getParticleNode(int effectID)
    {
        BeanEffect effect = (BeanEffect)Config.getInstance().effectDicTable.objectForKey(string.Empty + effectID);
        CC3Node node = CC3Node.node();
        return node;
    }



    /// <summary>
    /// Removes only the last dot-separated part. "a.b.png" splits into a, b, png; these are rebuilt
    /// as "a.b." and the trailing dot is trimmed to give "a.b". A name with no dot is returned
    /// unchanged, and ".png" becomes an empty string.
    /// </summary>
    public static string removeFileType(string name)
    {
        
        string[] divided = name.Split('.');
        if (divided.Length < 2)
        {
            return name;
        }
        name = string.Empty;
        for(int i = 0; i < divided.Length -1; i++)
        {
            name += divided[i] + ".";
        }
        return name.Substring(0,name.Length - 1);
    }

    /// <summary>
    /// By default, stops every action on each node before fading.
    /// </summary>
    public static void fadeInThings_dur(CC3Node container, float dur)
    {
        fadeInThings_dur(container, dur, true);
    }

    public static void fadeInThings_dur(CC3Node container, float dur, bool willStopAction)
    {
        fadeInThings_dur(container, dur, willStopAction, false);
    }
    /// <summary>
    /// if willForceToOpacity == true, the things in container will fade to 1 directly(even it's origin alpha is 0)
    /// </summary>
    /// <param name="container"></param>
    /// <param name="dur"></param>
    /// <param name="willStopAction"></param>
    /// <param name="willForceToOpacity"></param>
    public static void fadeInThings_dur(CC3Node container, float dur, bool willStopAction,bool willForceToOpacity)
    {
		// Children are handled before their parent. A CC3Node is added to any child that lacks
		// one, so the fade reaches the whole subtree.
		foreach(Transform child in container.children)
		{
			CC3Node childCC = child.gameObject.GetComponent<CC3Node> ();
            if(childCC == null)
            {
                childCC = child.gameObject.AddComponent<CC3Node>();
            }
			fadeInThings_dur (childCC, dur,willStopAction,willForceToOpacity);

		}
        if (willStopAction)
        {
            container.stopAllActions();
        }
        // When the alpha is forced, the target is 1 and no alpha is read from the components. A
        // node with no fadeable component is then not skipped, and setAlphaTo leaves it unchanged.
        float originAlpha = 1;
        if (!willForceToOpacity)
        {
            originAlpha = getOriAlpharForAnimation(container);
        }
       
		// −9999 means no Text, Image or colorable Renderer was found, so this node has nothing to
		// fade.
		if (originAlpha == -9999) {

			Debug.Log ("Ingore: " + container.name);
			return;
		}
		// Sets the node to fully transparent first, so the fade always runs from 0 up to the
		// cached original alpha.
		setAlphaTo(container, 0);
		CCFadeTo action = CCFadeTo.act (dur, originAlpha);
        action.tag = "FT_HA";
        action.isUnityTime = true;
        // Stopping the earlier "FT_HA" action keeps a half-finished fade from competing with this
        // one when willStopAction is false.
        container.stopActionByTag("FT_HA");
		container.runAction (true, action);
    }

    /// <summary>
    /// Checks components in the order Text, Image, Renderer and changes only the first one found.
    /// For a Renderer it uses "_Color" if the material has it, otherwise the fallback property from
    /// CCActions.
    /// </summary>
    public static void setAlphaTo(CC3Node container, float des)
    {
        Text te = container.GetComponent<Text>();
        if (te != null)
        {
            Color c = te.color;
            c.a = des;
            te.color = c;
            return;
        }
        Image im = container.GetComponent<Image>();
        if (im != null)
        {
            Color c = im.color;
            c.a = des;
            im.color = c;
            return;
        }
        Renderer mr = container.GetComponent<Renderer>();
        if (mr != null)
        {
            if (mr.material.HasProperty("_Color"))
            {
                Color c = mr.material.color;
                c.a = des;
                mr.material.color = c;
                return;
            }
            else if (mr.material.HasProperty(CCActions.fallbackColorPropertyName))
            {
                Color c = mr.material.GetColor(CCActions.fallbackColorPropertyName);
                c.a = des;
                mr.material.SetColor(CCActions.fallbackColorPropertyName, c);
                return;
            }
        }

    }

    /// <summary>
    /// Caches the first alpha it sees in tempFloatStored and returns that cached value on later
    /// calls. This way a fade that starts halfway through another fade still returns to the
    /// original alpha, not the current in-between one. −9999 serves as both the empty-cache value
    /// and the nothing-found result.
    /// </summary>
    public static float getOriAlpharForAnimation(CC3Node container)
    {
        if (container.tempFloatStored != -9999)
        {
            return container.tempFloatStored;
        }
        Text te = container.GetComponent<Text>();
        if (te != null)
        {
            container.tempFloatStored = te.color.a;
            return te.color.a;
        }
        Image im = container.GetComponent<Image>();
        if (im != null)
        {
            container.tempFloatStored = im.color.a;
            return im.color.a;
        }
        Renderer mr = container.GetComponent<Renderer>();
        if (mr != null)
        {
            if (mr.material.HasProperty("_Color"))
            {
                container.tempFloatStored = mr.material.color.a;
                return mr.material.color.a;
            }
            else if (mr.material.HasProperty(CCActions.fallbackColorPropertyName))
            {
                Color c = mr.material.GetColor(CCActions.fallbackColorPropertyName);
                container.tempFloatStored = c.a;
                return c.a;
            }
        }

        return -9999;
    }

	/// <summary>
	/// By default, stops every action on each node before fading.
	/// </summary>
	public static void fadeOutThings_dur(CC3Node container,float dur)
	{
        fadeOutThings_dur(container, dur, true);
	}

    public static void fadeOutThings_dur(CC3Node container, float dur,bool willStopActions)
    {
        foreach (Transform child in container.children)
        {
            CC3Node childCC = child.gameObject.GetComponent<CC3Node>();
            if (childCC == null)
            {
                childCC = child.gameObject.AddComponent<CC3Node>();
            }
            fadeOutThings_dur(childCC, dur, willStopActions);

        }
        if (willStopActions)
        {
            container.stopAllActions();
        }
        // Read so that nodes without a fadeable component are skipped. The read also caches the
        // original alpha for a later fade in.
        float originAlpha = getOriAlpharForAnimation(container);

        if (originAlpha == -9999)
        {
            Debug.Log("Ingore: " + container.name);
            return;
        }

        CCFadeOut action = CCFadeOut.act(dur);
        action.tag = "FT_HA";
        action.isUnityTime = true;
        container.stopActionByTag("FT_HA");
        container.runAction(true, action);
    }


    /// <summary>
    /// Unlike the fade helpers, this leaves nodes without a CC3Node as they are and does not add
    /// one.
    /// </summary>
    public static void stopAllActionsInHirachy(Transform tran)
    {
        CC3Node node = tran.gameObject.GetComponent<CC3Node>();
        if (node != null)
        {
            node.stopAllActions();

        }
        foreach (Transform child in tran)
        {
            stopAllActionsInHirachy(child);
        }
    }

    /// <summary>
    /// Returns the clip length in seconds for the named state of the object's Animation component.
    /// </summary>
    public static float getAniLength(GameObject go, string aniName) {
        Animation ani = go.GetComponent<Animation>();
        AnimationState aniS = ani[aniName];
        return aniS.length;
    }

    //freeze ani at time
    public static void freezeAniAtTime(GameObject go,float time,string aniName)
    {
        // Stopping, setting the time, setting the speed to 0 and then playing makes the clip
        // sample once at the given time and hold that pose.
        Animation ani = go.GetComponent<Animation>();
        ani.Stop();
        AnimationState aniS = ani[aniName];
        aniS.time = time;
        aniS.speed = 0;
        ani.Play(aniName);
    }

    /// <summary>
    /// Each dictionary is expected to hold one number key, its weight, mapped to a result. Only the
    /// first key is used because of the break. The draw is a number from 1 to sum, and weights are
    /// subtracted in order. For example, with weights 3, 5, 2 and a draw of 6: 6−3 = 3 is still
    /// above 0, then 3−5 = −2, so the second entry's value is returned.
    /// </summary>
    public static System.Object caculateWeight_ArrayOfWeightDataSingleDicPairs_withSum(NSMutableArray weights, int sum)
    {
        if (sum <= 0)
        {
            return null;
        }
    	int weightRandom = JWExtensions.arc4random() % sum + 1;
        foreach (NSMutableDictionary m in weights)
        {
            foreach (NSNumber n in m)
            {
                weightRandom -= n.intValue();
                if (weightRandom <= 0)
                {
                    return m.objectForKey(n);
                }
                break;
            }
        }
        return null;
    }

    /// <summary>
    /// Totals every key in every dictionary and passes the total as sum.
    /// </summary>
    public static System.Object caculateWeight_ArrayOfWeightDataSingleDicPairs(NSMutableArray weights)
    {
        int sumOfWeight = 0;
        foreach (NSMutableDictionary m in weights)
        {
            foreach (NSNumber n in m)
            {
                sumOfWeight += n.intValue();
            }
        }
        return caculateWeight_ArrayOfWeightDataSingleDicPairs_withSum(weights, sumOfWeight);

    }

    /// <summary>
    /// Uses the same subtract-until-zero pick and returns an index. For example, with weights 3, 5,
    /// 2 and a draw of 9: 9 becomes 6, then 1, then −1, so the result is index 2. A sum of 0 or
    /// less returns index 0.
    /// </summary>
    public static int caculateWeight_ListOfWeight_withSum(List<int> weights, int sum)
    {
        if (sum <= 0)
        {
            return 0;
        }
        int weightRandom = JWExtensions.arc4random() % sum + 1;
        for (int index = 0; index < weights.Count;index++)
        {
            weightRandom -= weights[index];
            if (weightRandom <= 0)
            {
                return index;
            }
        }
        return 0;
    }

    /// <summary>
    /// Returns the chosen index as a boxed int.
    /// </summary>
    public static System.Object caculateWeight_ListOfWeight(List<int> weights)
    {
        int sumOfWeight = 0;
        for (int index = 0; index < weights.Count; index++)
        {
            sumOfWeight += weights[index];
        }
        return caculateWeight_ListOfWeight_withSum(weights, sumOfWeight);

    }

    /// <summary>
    /// Divides each part by the vector's length so the result has length 1 and the same direction.
    /// </summary>
    public static Vector2 normalizePoint(Vector2 point)
    {
        float dx = Mathf.Sqrt(point.x * point.x + point.y * point.y);
        return new Vector2 (point.x / dx, point.y / dx);
    }
}
