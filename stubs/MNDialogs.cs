// Stands in for the native pop-up plugin: the dialog answer MNDialogResult and the rate dialog
// that WHRateManager shows. There is no screen: the dialog logs that it was shown and answers with
// MNRatePopUp.answer, which a test may set ("later" unless set).
using System;
using UnityEngine;

public enum MNDialogResult
{
    POSITIVE_CLICKED,
    NEGATIVE_CLICKED,
    NEUTRAL_CLICKED
}

public class MNRatePopUp
{
    // The button the player presses, as WHRateManager treats it: POSITIVE rate, NEGATIVE later (asked again), NEUTRAL no.
    public static MNDialogResult answer = MNDialogResult.NEGATIVE_CLICKED;
    public static int timesShown;

    public string title;
    public string message;
    public string rateUrl;

    public event Action<MNDialogResult> OnComplete = delegate { };

    public static MNRatePopUp Create(string title, string message, string rateUrl)
    {
        MNRatePopUp popUp = new MNRatePopUp();
        popUp.title = title;
        popUp.message = message;
        popUp.rateUrl = rateUrl;
        return popUp;
    }

    public void Show()
    {
        timesShown++;
        MNDialogResult result = MNRatePopUp.answer;
        Debug.Log("Rate dialog shown: " + this.title + " / " + this.message + " -> " + result);
        if (result == MNDialogResult.POSITIVE_CLICKED)
        {
            Application.OpenURL(this.rateUrl);
        }
        this.OnComplete(result);
    }
}
