/*
 * Turns raw touch or mouse input into begin, move and end events and hands them to registered tap
 * and pan listeners ranked by priority. Update picks touch on phones and mouse elsewhere and skips
 * everything while the scene camera is missing or interaction is turned off. On begin, the touch
 * point is raycast into both the world and the UI camera and the combined hits are kept for the
 * whole gesture. A tap listener that claims the begin or end sets a minimum priority that pan
 * listeners must reach, and the first pan listener that returns true stops the rest. Separate
 * block tables let callers switch game input and the UI EventSystem off and back on by key.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class UserInteractionHandler : MonoBehaviour
{
	private static UserInteractionHandler INSTANCE;

	/// <summary>
	/// Each key is one blocker; control counts as enabled only while its table is empty, and adding
	/// the same key twice still needs just one removal.
	/// </summary>
	private Dictionary<object, int> blockGameControlLayers = new Dictionary<object, int>();

	private Dictionary<object, int> blockUIControlLayers = new Dictionary<object, int>();

	private float actualSensitivity = 0.3f;

	public bool isUserInterfaceEnabled = true;

	public float sensitivityConfig = 1f;

	public List<IProtocolOfUserInteraction> tapDelagetes = new List<IProtocolOfUserInteraction>();

	public List<IProtocolOfUserInteraction> panDelagetes = new List<IProtocolOfUserInteraction>();

	public List<IProtocolOfUserInteraction> threeDTouchDelegates = new List<IProtocolOfUserInteraction>();

	public List<CC3Node> fullScreenDoubleTapDelagetes = new List<CC3Node>();

	private EventSystem oriEvs;

	private Vector2 startTouchPosition;

	private Vector2 lastTouchPosition;

	public const int kTouchType_Tap = 0;

	public const int kTouchType_Pan = 1;

	private int mouseState;

	private RaycastHit[] tempHits;

	private bool isBeganed;

	private int hardPressureFrameNum;

	private bool isInteractionDeclared;

	private double lastTapTime;

	private float frameRateAdjust;

	private void Awake()
	{
		INSTANCE = this;
		// Replaces the field's initial value, so 0.055 is the factor actually applied to pan
		// velocity.
		actualSensitivity = 0.055f;
	}

	public bool isGameControl()
	{
		return blockGameControlLayers.Count <= 0;
	}

	public void changeGameControl(bool isEnable, object block)
	{
		if (!isEnable)
		{
			if (!blockGameControlLayers.ContainsKey(block))
			{
				blockGameControlLayers.Add(block, 1);
			}
			// Clearing the flag makes the next touch move start a new gesture rather than continue
			// one begun before the change.
			isBeganed = false;
		}
		else
		{
			if (blockGameControlLayers.ContainsKey(block))
			{
				blockGameControlLayers.Remove(block);
			}
			isBeganed = false;
		}
	}

	public bool isUIControl()
	{
		return blockUIControlLayers.Count <= 0;
	}

	public void changeUIControl(bool isEnable, object block)
	{
		if (!isEnable)
		{
			// Only the first blocker stores and disables the current EventSystem; only removing
			// the last one re-enables it.
			if (blockUIControlLayers.Count == 0)
			{
				oriEvs = EventSystem.current;
				oriEvs.enabled = false;
			}
			if (!blockUIControlLayers.ContainsKey(block))
			{
				blockUIControlLayers.Add(block, 1);
			}
			return;
		}
		if (blockUIControlLayers.ContainsKey(block))
		{
			blockUIControlLayers.Remove(block);
		}
		if (blockUIControlLayers.Count == 0)
		{
			oriEvs.enabled = true;
		}
	}

	public static UserInteractionHandler getInstance()
	{
		return INSTANCE;
	}

	public void addFullScreenDoubleTapDele(CC3Node node)
	{
		if (fullScreenDoubleTapDelagetes.Contains(node))
		{
			fullScreenDoubleTapDelagetes.Remove(node);
		}
		fullScreenDoubleTapDelagetes.Add(node);
	}

	public void add3DtouchDelegate(IProtocolOfUserInteraction del)
	{
		if (!threeDTouchDelegates.Contains(del))
		{
			threeDTouchDelegates.Add(del);
		}
	}

	public void remove3DtouchDelegate(IProtocolOfUserInteraction del)
	{
		if (threeDTouchDelegates.Contains(del))
		{
			threeDTouchDelegates.Remove(del);
		}
	}

	public void addGestureDelegate(IProtocolOfUserInteraction del, int touchType)
	{
		// Keeps each list in descending priority; a newcomer goes before the first entry of equal
		// or lower priority, e.g. adding 5 to [10, 5, 1] gives [10, 5 new, 5, 1].
		if (touchType == kTouchType_Tap && !tapDelagetes.Contains(del))
		{
			int insertIndex = 0;
			bool inserted = false;
			foreach (IProtocolOfUserInteraction tapDelaget in tapDelagetes)
			{
				if (del.delegateGetPriority() >= tapDelaget.delegateGetPriority())
				{
					tapDelagetes.Insert(insertIndex, del);
					inserted = true;
					break;
				}
				insertIndex++;
			}
			if (!inserted)
			{
				tapDelagetes.Add(del);
			}
		}
		if (touchType == kTouchType_Pan && !panDelagetes.Contains(del))
		{
			int insertIndex = 0;
			bool inserted = false;
			foreach (IProtocolOfUserInteraction panDelaget in panDelagetes)
			{
				if (del.delegateGetPriority() >= panDelaget.delegateGetPriority())
				{
					panDelagetes.Insert(insertIndex, del);
					inserted = true;
					break;
				}
				insertIndex++;
			}
			if (!inserted)
			{
				panDelagetes.Add(del);
			}
		}
	}

	public void removeDele(IProtocolOfUserInteraction dele)
	{
		if (tapDelagetes.Contains(dele))
		{
			tapDelagetes.Remove(dele);
		}
		if (panDelagetes.Contains(dele))
		{
			panDelagetes.Remove(dele);
		}
	}

	public void removeFullScreenDoubleTap(CC3Node node)
	{
		if (fullScreenDoubleTapDelagetes.Contains(node))
		{
			fullScreenDoubleTapDelagetes.Remove(node);
		}
	}

	private void Update()
	{
		if (UIScene.INSTANCE == null || UIScene.INSTANCE.mainNavCamera == null || !isUserInterfaceEnabled)
		{
			isBeganed = false;
			return;
		}
		if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
		{
			handleTouch();
		}
		else
		{
			handleMouse();
		}
	}

	private void handleTouch()
	{
		if (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began)
		{
			isBeganed = true;
			touchBegain(Input.GetTouch(0).position);
		}
		else if (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Moved)
		{
			// A move with no recorded begin is treated as a begin first, so listeners always see
			// Began before Moved.
			if (!isBeganed)
			{
				isBeganed = true;
				touchBegain(Input.GetTouch(0).position);
			}
			touchMoved(Input.GetTouch(0).position);
		}
		else if (Input.touchCount > 0 && (Input.GetTouch(0).phase == TouchPhase.Ended || Input.GetTouch(0).phase == TouchPhase.Canceled))
		{
			touchEned(Input.GetTouch(0).position);
			isBeganed = false;
		}
		if (Input.touchCount > 0 && Input.touchPressureSupported)
		{
			// The counter rises each frame of hard pressure, so listeners fire once, on the
			// fifteenth straight frame, and not again until pressure drops.
			if (Input.GetTouch(0).pressure > 6f)
			{
				hardPressureFrameNum++;
			}
			else
			{
				hardPressureFrameNum = 0;
			}
			if (hardPressureFrameNum == 15)
			{
				foreach (IProtocolOfUserInteraction threeDTouchDelegate in threeDTouchDelegates)
				{
					threeDTouchDelegate.delegate3dTouchTriggered();
				}
			}
		}
	}

	private void handleMouse()
	{
		// Movement is sent before this frame's button-up, so the final move reaches listeners
		// ahead of the end event.
		if (mouseState == 1 && isBeganed)
		{
			touchMoved(Input.mousePosition);
		}
		if (Input.GetMouseButtonDown(0) && !isBeganed)
		{
			mouseState = 1;
			isBeganed = true;
			touchBegain(Input.mousePosition);
		}
		else if (Input.GetMouseButtonUp(0))
		{
			mouseState = 0;
			if (isBeganed)
			{
				touchEned(Input.mousePosition);
			}
			isBeganed = false;
		}
	}

	private void touchBegain(Vector2 position)
	{
		isInteractionDeclared = false;
		double now = this.timeIntervalSince1970();
		// Resetting to zero means a third quick tap begins a new pair instead of firing again;
		// e.g. taps at 10.0 and 10.2 fire, a tap at 10.4 does not.
		if (now - lastTapTime < 0.3f)
		{
			lastTapTime = 0.0;
			Debug.Log("Double Tap Detect");
			// Iterates a copy so listeners may register or unregister during the callback.
			foreach (CC3Node item in new List<CC3Node>(fullScreenDoubleTapDelagetes))
			{
				item.runAction(CCCallFunc.act(item, "IDoubleTappedDeteted"));
			}
		}
		else
		{
			lastTapTime = now;
		}
		startTouchPosition = position;
		lastTouchPosition = startTouchPosition;
		Ray ray = UIScene.INSTANCE.mainNavCamera.realCamera.ScreenPointToRay(position);
		// The world ray skips layer 5 and the UI ray hits only layer 5, and world hits come first
		// in the combined array.
		int layerMask = ~(1 << 5);
		RaycastHit[] worldHits = Physics.RaycastAll(ray, 99999f, layerMask);
		Ray uiRay = UIScene.INSTANCE.uiCamera.ScreenPointToRay(position);
		layerMask = 1 << 5;
		RaycastHit[] uiHits = Physics.RaycastAll(uiRay, 9999f, layerMask);
		tempHits = new RaycastHit[worldHits.Length + uiHits.Length];
		Array.Copy(worldHits, tempHits, worldHits.Length);
		Array.Copy(uiHits, 0, tempHits, worldHits.Length, uiHits.Length);
		List<IProtocolOfUserInteraction> tapDelegatesCopy = new List<IProtocolOfUserInteraction>(tapDelagetes);
		List<IProtocolOfUserInteraction> panDelegatesCopy = new List<IProtocolOfUserInteraction>(panDelagetes);
		// Stays at this floor when no tap listener claims the touch, so every pan listener is
		// eligible.
		int minPanPriority = -999999;
		foreach (IProtocolOfUserInteraction tapDelegate in tapDelegatesCopy)
		{
			if (tapDelegate != null && tapDelegate.delegateTappedDownWithHits(tempHits))
			{
				minPanPriority = tapDelegate.delegateGetPriority();
				break;
			}
		}
		foreach (IProtocolOfUserInteraction panDelegate in panDelegatesCopy)
		{
			if (panDelegate != null && panDelegate.delegateGetPriority() >= minPanPriority && panDelegate.delegatePaned(startTouchPosition, new Vector2(0f, 0f), new Vector2(0f, 0f), TouchPhase.Began, tempHits))
			{
				break;
			}
		}
	}

	private void touchMoved(Vector2 position)
	{
		Vector2 translation = position - lastTouchPosition;
		if (translation.x == 0f && translation.y == 0f)
		{
			return;
		}
		if (Time.deltaTime == 0f)
		{
			return;
		}
		Vector2 velocity = translation / Time.deltaTime;
		// Never raised here, so all pan listeners are tried in order until one returns true.
		int minPanPriority = -999999;
		// Scales velocity by average frame rate over 60; e.g. a 10-pixel move in 0.02 s is 500 per
		// second, and at 60 fps with config 1 listeners get 500 × 1 × 0.055 = 27.5.
		frameRateAdjust = JWGameShell.INSTANCE.averageFrameRate / 60f;
		foreach (IProtocolOfUserInteraction panDelegate in panDelagetes)
		{
			if (panDelegate != null && panDelegate.delegateGetPriority() >= minPanPriority && panDelegate.delegatePaned(position, translation, frameRateAdjust * velocity * actualSensitivity * sensitivityConfig, TouchPhase.Moved, tempHits))
			{
				break;
			}
		}
		// Skipped on a zero movement, so the next translation is measured from the last position
		// that actually changed.
		lastTouchPosition = position;
	}

	public void touchDeclaredByDrag()
	{
		// When set, the next end cancels taps instead of delivering tap-up.
		isInteractionDeclared = true;
	}

	private void touchEned(Vector2 position)
	{
		Vector2 translation = position - lastTouchPosition;
		if (Time.deltaTime == 0f)
		{
			return;
		}
		Vector2 velocity = translation / Time.deltaTime;
		List<IProtocolOfUserInteraction> tapDelegatesCopy = new List<IProtocolOfUserInteraction>(tapDelagetes);
		List<IProtocolOfUserInteraction> panDelegatesCopy = new List<IProtocolOfUserInteraction>(panDelagetes);
		int minPanPriority = -999999;
		if (isInteractionDeclared)
		{
			isInteractionDeclared = false;
			foreach (IProtocolOfUserInteraction tapDelegate in tapDelegatesCopy)
			{
				if (tapDelegate != null)
				{
					tapDelegate.delegateTapCanceled();
				}
			}
		}
		else
		{
			foreach (IProtocolOfUserInteraction tapDelegate in tapDelegatesCopy)
			{
				if (tapDelegate != null && tapDelegate.delegateTappedUpWithHits(tempHits))
				{
					minPanPriority = tapDelegate.delegateGetPriority();
					break;
				}
			}
		}
		frameRateAdjust = JWGameShell.INSTANCE.averageFrameRate / 60f;
		foreach (IProtocolOfUserInteraction panDelegate in panDelegatesCopy)
		{
			if (panDelegate != null && panDelegate.delegateGetPriority() >= minPanPriority && panDelegate.delegatePaned(position, translation, frameRateAdjust * velocity * actualSensitivity * sensitivityConfig, TouchPhase.Ended, tempHits))
			{
				// A claiming pan listener ends the method early, so lastTouchPosition is not
				// updated in that case.
				return;
			}
		}
		lastTouchPosition = position;
	}
}
