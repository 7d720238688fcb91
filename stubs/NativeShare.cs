// Stands in for the native share-sheet plugin (shareButton, buttonSharevideo, LoadingLayer). There
// is no share sheet and nothing is drawn: shares are kept and logged.
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public static class NativeShare
{
    // The text of every share, in order, and the file of the last one.
    public static List<string> sharedTexts = new List<string>();
    public static string lastSharedFile;
    public static int screenshotRequests;

    public static void Share(string body, string filePath, string url, string subject)
    {
        sharedTexts.Add(body);
        lastSharedFile = filePath;
        Debug.Log("Share sheet: " + body + " [" + filePath + "]");
    }

    public static string getScreenShotPaht()
    {
        return Path.Combine(Application.persistentDataPath, "screenshot.png");
    }

    // Nothing is drawn here, so no picture is written to getScreenShotPaht().
    public static void GetScreenshotForShare()
    {
        screenshotRequests++;
        Debug.Log("Share sheet: screenshot asked for " + getScreenShotPaht());
    }
}
