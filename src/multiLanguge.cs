/*
 * On Awake, sets the Text's font from a language-keyed table and turns off raycasting. It then
 * replaces the authored text with its localized string, using the authored text as the lookup key.
 */
using UnityEngine;
using UnityEngine.UI;

public class multiLanguge : MonoBehaviour
{
	public EFontType fontType;
	private Text textField;
	private void Awake ()
	{
		if (this.fontType == EFontType.Normal) {
			base.GetComponent<Text> ().font = JWGameShell.getInstance ().normalFontDic [JWGameShell.getLangugeName ()];
		} else if (this.fontType == EFontType.Title) {
			
			base.GetComponent<Text> ().font = JWGameShell.getInstance ().titleFontDic [JWGameShell.getLangugeName ()];
		}
		base.GetComponent<Text> ().raycastTarget = false;
		this.textField = base.GetComponent<Text> ();
		this.textField.text = Config.getLanFoStr (this.textField.text);
	}
}
