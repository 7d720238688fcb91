/*
 * Plays a frame-by-frame sprite sequence on this object's Image, with an optional second Image
 * lagging half a step behind. runAni sets the start frame, step and list, then schedules
 * delayBeginAni after the delay through an action runner. Update then advances one counter per
 * rendered frame until every sprite has shown once, and hides the second object while idle.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class SpritesAnimation : MonoBehaviour
{
	public List<Sprite> sprites1;
	public List<Sprite> sprites2;

	private List<Sprite> runningList;

	private Image im;
	private Image fadeIm;

	public GameObject fadeImGo;

	private bool isRunning;
	private int startFrameNum = 0;

	private int frameNumPassed = 0;

	private int frameNow = 0;

	private int fadeFrameNow = 0;


	private int updateInEveryFrameNumber = 2;

	void Awake()
	{
		im = GetComponent<Image> ();
		if (fadeImGo != null)
		{
			fadeIm = fadeImGo.GetComponent<Image> ();
		}
	}

	public void runAni(int startFrame,int updateInEveryFrameNumber_,int listIndex,float delayTime)
	{
		startFrameNum = startFrame;
		updateInEveryFrameNumber = updateInEveryFrameNumber_;
		// Halves the step at low target frame rates, e.g. 4 becomes 2; a step of 1 becomes 0, then
		// 1 again.
		if (Application.targetFrameRate < 40) {
			updateInEveryFrameNumber /= 2;
		}
		if (updateInEveryFrameNumber < 1) {
			updateInEveryFrameNumber = 1;
		}

		frameNumPassed = 0;
		if (listIndex == 0) {
			runningList = sprites1;
		} 
		else if (listIndex == 1) {
			runningList = sprites2;
		}
		ZENNEMEXUtils.nodeIt (gameObject).runAction ( new CCActions[] { 
			CCDelayTime.actionWithDuration(delayTime),
			CCCallFunc.act(this,"delayBeginAni")
			});
	}

	public void delayBeginAni()
	{
		isRunning = true;
	}

	void Update()
	{
		if (isRunning) {

			if (fadeImGo != null) {
				fadeImGo.SetActive (true);
			}

			// With start 3 and step 2, counter 4 gives frame 5 but fade frame 4, a half-step lag.
			frameNow = frameNumPassed / updateInEveryFrameNumber + startFrameNum;
			fadeFrameNow = (frameNumPassed - updateInEveryFrameNumber/2) / updateInEveryFrameNumber + startFrameNum;
			// Stops after Count times step frames; the modulo below wraps a mid-list start.
			if (frameNow - startFrameNum >= runningList.Count) {
				isRunning = false;
				return;
			}

			im.sprite = runningList [frameNow % runningList.Count];
			if (fadeImGo != null) {
				fadeIm.sprite = runningList [Mathf.Max(fadeFrameNow,0) % runningList.Count];
			}

			frameNumPassed++;
		} else {
			if (fadeImGo != null) {
				fadeImGo.SetActive (false);
			}
		}
	}
}
