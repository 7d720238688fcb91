/*
 * Wraps a Unity GameObject as a scene-graph node with a name, tag, parent/child lookup, removal
 * and a list of running actions. Creation goes through node() or nodeWithName, which build a fresh
 * GameObject carrying this component, and addChild, removeChild and the child lookups all work on
 * the Transform hierarchy. Child lookups such as getChildGameObjectNamed attach a CC3Node to a
 * bare child on demand, so any child GameObject can be treated as a node. runAction starts an
 * action against this node and records it in allRunningActions, which the pause, resume, tag
 * lookup and stop methods then use.
 */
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

	/// <summary>
	/// Holds actions in the order runAction started them; getActionByTag returns the earliest
	/// match.
	/// </summary>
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
			// A root object, or one whose parent lacks this component, yields null, and
			// removeFromParent then does nothing.
			if (go.transform.parent == null)
			{
				return null;
			}
			return go.transform.parent.gameObject.GetComponent<CC3Node>();
		}
	}

	/// <summary>
	/// Returns this node's own Transform, whose enumeration walks the direct children.
	/// </summary>
	public Transform children
	{
		get
		{
			return go.transform;
		}
	}

	public static CC3Node node()
	{
		GameObject nodeGo = new GameObject();
		return nodeGo.AddComponent<CC3Node>();
	}

	public static CC3Node nodeWithName(string name)
	{
		CC3Node newNode = node();
		newNode.name = name;
		return newNode;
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
		foreach (CCActions action in allRunningActions)
		{
			action.pause();
		}
	}

	public void resumeAllActions()
	{
		foreach (CCActions action in allRunningActions)
		{
			action.resume();
		}
	}

	/// <summary>
	/// Recurses only into children that lacked the component, so the subtree under a child that
	/// already has one is not visited.
	/// </summary>
	public void addCC3NodeComponenetToChildren()
	{
		foreach (Transform child in base.gameObject.transform)
		{
			CC3Node childNode = child.gameObject.GetComponent<CC3Node>();
			if (childNode == null)
			{
				childNode = child.gameObject.AddComponent<CC3Node>();
				childNode.addCC3NodeComponenetToChildren();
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
		Animation ani = go.GetComponent<Animation>();
		if (ani == null)
		{
			return -1f;
		}
		AnimationClip clip = ani.GetClip(aniName);
		if (clip == null)
		{
			return -1f;
		}
		return clip.length;
	}

	public void removeAllChildrenWithCleanup(bool isc)
	{
		// Walks from the last index down, so each removal leaves the indices still to be visited
		// unchanged.
		for (int i = go.transform.childCount - 1; i >= 0; i--)
		{
			GameObject childGo = go.transform.GetChild(i).gameObject;
			// Adds the component on demand so bare GameObjects can be recursed into and removed
			// like nodes.
			CC3Node childNode = childGo.GetComponent<CC3Node>();
			if (childNode == null)
			{
				childNode = childGo.AddComponent<CC3Node>();
			}
			// Descendants are cleared first, so wasRemoved runs bottom-up through the subtree.
			childNode.removeAllChildrenWithCleanup(isc);
			removeChild(childNode);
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
		// The hook runs before the GameObject is destroyed or detached, while its parent link
		// still exists.
		no.wasRemoved();
		if (willClean)
		{
			UnityEngine.Object.DestroyObject(no.go);
		}
		else
		{
			// When not cleaning, the child is only detached to the scene root and stays alive.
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

	/// <summary>
	/// Checks only direct children and returns the first whose tag matches.
	/// </summary>
	public CC3Node getNodeTagged(int tag)
	{
		foreach (Transform child in go.transform)
		{
			CC3Node childNode = child.gameObject.GetComponent<CC3Node>();
			if (childNode != null && childNode.tag == tag)
			{
				return childNode;
			}
		}
		return null;
	}

	public CC3Node getNodeNamed(string name)
	{
		foreach (Transform child in go.transform)
		{
			CC3Node childNode = child.gameObject.GetComponent<CC3Node>();
			if (childNode != null && JWExtensions.isEqualToString(childNode.name, name))
			{
				return childNode;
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
		// Transform.Find accepts a slash-separated path, so deeper descendants can be reached too.
		Transform childTransform = go.transform.Find(name);
		if (childTransform == null)
		{
			return null;
		}
		GameObject childGo = childTransform.gameObject;
		CC3Node childNode = childGo.GetComponent<CC3Node>();
		if (childNode == null)
		{
			childNode = childGo.AddComponent<CC3Node>();
			childNode.go = childGo;
		}
		return childNode;
	}

	public void runAction(params CCActions[] paras)
	{
		runAction(false, paras);
	}

	public void runAction(bool isUnityTime, params CCActions[] paras)
	{
		// Several actions are wrapped in one sequence and so run one after another; a single
		// action runs as is.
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
		Animation ani = go.GetComponent<Animation>();
		if (ani != null)
		{
			ani.Stop();
		}
		// Empties the list without calling anything on the actions; tweens, the Animation
		// component and any MaterialTintTo are stopped directly above and below.
		allRunningActions.RemoveRange(0, allRunningActions.Count);
		MaterialTintTo tint = GetComponent<MaterialTintTo>();
		if (tint != null)
		{
			UnityEngine.Object.Destroy(tint);
		}
	}

	public void removeOneAction(CCActions act)
	{
		allRunningActions.Remove(act);
	}

	public CCActions getActionByTag(string tag)
	{
		foreach (CCActions action in allRunningActions)
		{
			if (action.tag != null && JWExtensions.isEqualToString(action.tag, tag))
			{
				return action;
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
			// Animate actions also stop their named clip on the Animation component; only the
			// first action with this tag is removed.
			if (actionByTag.actionType == CCActions.CCActionType_Animate)
			{
				CC3Animate animateAction = (CC3Animate)actionByTag;
				Animation ani = go.GetComponent<Animation>();
				if (ani != null)
				{
					ani.Stop(animateAction.aniName);
				}
			}
			allRunningActions.Remove(actionByTag);
		}
	}
}
