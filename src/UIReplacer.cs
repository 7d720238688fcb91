/*
 * Widens UI for screens wider than the 9:16 base ratio when Awake runs, by moving x positions or
 * stretching x scale. It acts on this object alone, or on each direct child without its own
 * UIReplacer, and sets any CanvasScaler here to match height.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIReplacer : MonoBehaviour 
{
	public eUIAttachType  attachType;
	public bool isSelfUse;

	private float curentWHRatio;
	private float baseRatio = 0.5625f;

	void Awake()
	{
		curentWHRatio = (float)Screen.width / (float)Screen.height;

		if (isSelfUse) {
			replaceUI (gameObject);
		} else {
			foreach (Transform tr in gameObject.transform)
			{
				if (tr.gameObject.GetComponent<UIReplacer> () != null) {
					continue;
				}
				replaceUI (tr.gameObject);
			}
		}
		if (GetComponent<CanvasScaler> () != null) {
			GetComponent<CanvasScaler> ().matchWidthOrHeight = 1;
		}
	}

	void replaceUI(GameObject go)
	{
		if (attachType == eUIAttachType.AttachToBorder)
		{
			// A 1440x1920 screen gives 0.75/0.5625 = 1.333; at exactly 9:16 nothing changes.
			float ratio_ = curentWHRatio / baseRatio;

			go.transform.localPosition = new Vector3 (go.transform.localPosition.x * ratio_ , go.transform.localPosition.y , go.transform.localPosition.z);
		}
		else if (attachType == eUIAttachType.ScaleWidth) {
			float ratio_ = curentWHRatio / baseRatio;
			go.transform.localScale = new Vector3 (go.transform.localScale.x * ratio_, go.transform.localScale.y, go.transform.localScale.z);
		}
	}
}
