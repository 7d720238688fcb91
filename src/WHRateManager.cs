/*
 * Decides when to show a rate-the-app dialog, using times and an answer flag saved through the
 * game model. Start records the first-entry time once and loads the last time the dialog was
 * asked. tryToShowRate shows the dialog only when no answer is stored and both the first entry and
 * the last ask lie more than 64800 units of timeIntervalSince1970 in the past. The close handler
 * stores an answer for positive and neutral choices, so only a negative choice lets the dialog
 * return later.
 */
using UnityEngine;

public class WHRateManager : MonoBehaviour
{
	private double enterGameTime;

	private double firstEnterGameTime;

	public static WHRateManager INSTANCE;

	private double lastAskRateTime;

	private void Start()
	{
		INSTANCE = this;
		enterGameTime = this.timeIntervalSince1970();
		firstEnterGameTime = ZENNEMEXGameModel.getInstance().getDoubleData("F)I()mkfJKL>l-0-aaf3");
		lastAskRateTime = ZENNEMEXGameModel.getInstance().getDoubleData("JDP(*SRSfb#AFASDaskfpo");
		// A stored value of zero or less counts as never entered, so the current time is saved as
		// the first entry.
		if (firstEnterGameTime <= 0.0)
		{
			firstEnterGameTime = enterGameTime;
			ZENNEMEXGameModel.getInstance().changeData_doubleValue("F)I()mkfJKL>l-0-aaf3", firstEnterGameTime);
		}
	}

	public void tryToShowRate()
	{
		try
		{
			int rateAnswer = ZENNEMEXGameModel.getInstance().getIntData("JKIOF'JH%$%VCBVM");
			if (rateAnswer > 0)
			{
				return;
			}
			double now = this.timeIntervalSince1970();
			if (now - firstEnterGameTime > 64800.0 && now - lastAskRateTime > 64800.0)
			{
				// The ask time is saved before showing, so the interval restarts whatever the user
				// then picks.
				lastAskRateTime = now;
				ZENNEMEXGameModel.getInstance().changeData_doubleValue("JDP(*SRSfb#AFASDaskfpo", lastAskRateTime);
				MNRatePopUp popUp = MNRatePopUp.Create(Config.getLanFoStr("rate us"), Config.getLanFoStr("rate message"), shareButton.androdUrl);
				popUp.OnComplete += OnRatePopUpClose;
				popUp.Show();
			}
		}
		catch
		{
		}
	}

	private void OnRatePopUpClose(MNDialogResult result)
	{
		try
		{
			switch (result)
			{
			case MNDialogResult.POSITIVE_CLICKED:
				ZENNEMEXGameModel.getInstance().changeData_intValue("JKIOF'JH%$%VCBVM", 10);
				break;
			case MNDialogResult.NEGATIVE_CLICKED:
				break;
			case MNDialogResult.NEUTRAL_CLICKED:
				ZENNEMEXGameModel.getInstance().changeData_intValue("JKIOF'JH%$%VCBVM", 10);
				break;
			}
		}
		catch
		{
		}
	}
}
