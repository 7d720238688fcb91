using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class CC3Node : MonoBehaviour
{
	public object userData;

	[HideInInspector]
	public float tempFloatStored = -9999f;

	public int tag;

	public List<CCActions> allRunningActions = new List<CCActions>();

	public NSMutableDictionary vertexParas = new NSMutableDictionary();

	public virtual GameObject go
	{
		get
		{
			return base.gameObject;
		}
		set
		{
			value = null;
		}
	}

	public CC3Node parent
	{
		get
		{
			if (go.transform.parent == null)
			{
				return null;
			}
			return go.transform.parent.gameObject.GetComponent<CC3Node>();
		}
	}

	public Transform children
	{
		get
		{
			return go.transform;
		}
	}

	public static CC3Node node()
	{
		GameObject obj = new GameObject();
		CC3Node result = obj.AddComponent<CC3Node>();
		return result;
	}

	public static CC3Node nodeWithName(string name)
	{
		CC3Node cC3Node = node();
		cC3Node.name = name;
		return cC3Node;
	}

	public string name
	{
		get
		{
			return go.name;
		}
		set
		{
			go.name = value;
		}
	}

	public void pauseAllActions()
	{
		foreach (CCActions allRunningAction in allRunningActions)
		{
			allRunningAction.pause();
		}
	}

	public void resumeAllActions()
	{
		foreach (CCActions allRunningAction in allRunningActions)
		{
			allRunningAction.resume();
		}
	}

	public void addCC3NodeComponenetToChildren()
	{
		foreach (Transform item in base.gameObject.transform)
		{
			CC3Node cC3Node = item.gameObject.GetComponent<CC3Node>();
			if (cC3Node == null)
			{
				cC3Node = item.gameObject.AddComponent<CC3Node>();
				cC3Node.addCC3NodeComponenetToChildren();
			}
		}
	}

	public void hideNode()
	{
		base.gameObject.SetActive(false);
	}

	public float getAnimationDuration(string aniName)
	{
		if (aniName == null)
		{
			return -1f;
		}
		Animation component = go.GetComponent<Animation>();
		if (component == null)
		{
			return -1f;
		}
		AnimationClip clip = component.GetClip(aniName);
		if (clip == null)
		{
			return -1f;
		}
		return clip.length;
	}

	public void removeAllChildrenWithCleanup(bool isc)
	{
		int num = go.transform.childCount - 1;
		for (int num2 = num; num2 >= 0; num2--)
		{
			GameObject gameObject = go.transform.GetChild(num2).gameObject;
			CC3Node cC3Node = gameObject.GetComponent<CC3Node>();
			if (cC3Node == null)
			{
				cC3Node = gameObject.AddComponent<CC3Node>();
			}
			cC3Node.removeAllChildrenWithCleanup(isc);
			removeChild(cC3Node);
		}
	}

	public void addChild(CC3Node no)
	{
		no.go.transform.SetParent(go.transform, false);
	}

	public void removeChild(CC3Node no)
	{
		removeChild(no, true);
	}

	public void removeChild(CC3Node no, bool willClean)
	{
		no.wasRemoved();
		if (willClean)
		{
			UnityEngine.Object.DestroyObject(no.go);
		}
		else
		{
			no.go.transform.SetParent(null);
		}
	}

	public void removeAllChildren()
	{
		removeAllChildrenWithCleanup(true);
	}

	public void remove()
	{
		removeFromParent(true);
	}

	public virtual void wasRemoved()
	{
	}

	public void removeFromParent(bool willClean)
	{
		if (parent == null)
		{
			return;
		}
		parent.removeChild(this, willClean);
	}

	public CC3Node getNodeTagged(int tag)
	{
		foreach (Transform item in go.transform)
		{
			CC3Node cC3Node = item.gameObject.GetComponent<CC3Node>();
			if (cC3Node != null && cC3Node.tag == tag)
			{
				return cC3Node;
			}
		}
		return null;
	}

	public CC3Node getNodeNamed(string name)
	{
		foreach (Transform item in go.transform)
		{
			CC3Node cC3Node = item.gameObject.GetComponent<CC3Node>();
			if (cC3Node != null && JWExtensions.isEqualToString(cC3Node.name, name))
			{
				return cC3Node;
			}
		}
		return null;
	}

	public Collider boundingVolume
	{
		get
		{
			return go.GetComponent<Collider>();
		}
	}

	public CC3Node getChildGameObjectNamed(string name)
	{
		Transform transform = go.transform.Find(name);
		if (transform == null)
		{
			return null;
		}
		GameObject gameObject = transform.gameObject;
		CC3Node cC3Node = gameObject.GetComponent<CC3Node>();
		if (cC3Node == null)
		{
			cC3Node = gameObject.AddComponent<CC3Node>();
			cC3Node.go = gameObject;
		}
		return cC3Node;
	}

	public void runAction(params CCActions[] paras)
	{
		runAction(false, paras);
	}

	public void runAction(bool isUnityTime, params CCActions[] paras)
	{
		if (paras.Length > 1)
		{
			runAction(CCSequence.actions(paras), isUnityTime);
		}
		else
		{
			runAction(paras[0], isUnityTime);
		}
	}

	private void runAction(CCActions ac, bool isUnityTime)
	{
		ac.runActionWith(this, isUnityTime);
		allRunningActions.Add(ac);
	}

	public void stopAllActions()
	{
		ObdaVaniTween.StopOneGameobject(go);
		Animation component = go.GetComponent<Animation>();
		if (component != null)
		{
			component.Stop();
		}
		allRunningActions.RemoveRange(0, allRunningActions.Count);
		MaterialTintTo component2 = GetComponent<MaterialTintTo>();
		if (component2 != null)
		{
			UnityEngine.Object.Destroy(component2);
		}
	}

	public void removeOneAction(CCActions act)
	{
		allRunningActions.Remove(act);
	}

	public CCActions getActionByTag(string tag)
	{
		foreach (CCActions allRunningAction in allRunningActions)
		{
			if (allRunningAction.tag != null && JWExtensions.isEqualToString(allRunningAction.tag, tag))
			{
				return allRunningAction;
			}
		}
		return null;
	}

	public void stopActionByTag(string tag)
	{
		ObdaVaniTween.StopOneGameObjectByName(base.gameObject, tag);
		CCActions actionByTag = getActionByTag(tag);
		if (actionByTag != null)
		{
			if (actionByTag.actionType == 9)
			{
				CC3Animate cC3Animate = (CC3Animate)actionByTag;
				Animation component = go.GetComponent<Animation>();
				if (component != null)
				{
					component.Stop(cC3Animate.aniName);
				}
			}
			allRunningActions.Remove(actionByTag);
		}
	}
}
