/*
 * Share button that sends the localized ShareWords text and a store link, with inGameScreen.png
 * from the persistent data folder attached. It hides itself afterwards when willClickClose is set.
 */
using System.IO;
using UnityEngine;

public class buttonSharevideo : UIEvents
{
	public bool willClickClose;
	public int showType = 1;
	/// <summary>
	/// Returns null when the file is missing; otherwise LoadImage resizes the 2x2 placeholder
	/// texture to the PNG's own size.
	/// </summary>
	public static Texture2D LoadPNG (string filePath)
	{
		Texture2D tex = null;
		if (File.Exists (filePath)) {
			var fileData = File.ReadAllBytes (filePath);
			tex = new Texture2D (2, 2);
			tex.LoadImage (fileData);
		} else
			Debug.Log ("No file.");
		return tex;
	}

	public override void triggerEvent ()
	{
		if (this.showType == 0) {
			NativeShare.Share (Config.getLanFoStr ("ShareWords") + " http://play.google.com/store/apps/details?id=com.example.lostmaze", 
			                   Path.Combine(UnityEngine.Application.persistentDataPath  ,  "inGameScreen.png") 
			                  , string.Empty,
			                   string.Empty);
			} else {
			NativeShare.Share (Config.getLanFoStr ("ShareWords") + " http://play.google.com/store/apps/details?id=com.example.lostmaze", 
			                   Path.Combine(UnityEngine.Application.persistentDataPath  ,  "inGameScreen.png") 
			                   , string.Empty,
			                   string.Empty);
			
			}
		
		if(willClickClose)
		{
			this.gameObject.SetActive(false);
		}
		}
}
