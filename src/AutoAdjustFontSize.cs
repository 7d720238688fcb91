using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// the component which should be put on the same prefab that contains the text component!!
/// </summary>
public class AutoAdjustFontSize : MonoBehaviour {
    Text tex;

    public int minCharacterNumber;//if the character number is lower than this, the font size will be the maxsize.
    public int minFontSize;

    public int maxCharacterNumber;//if the character number is bigger than this, the font size will be the min size.
    public int maxFontSize;

    private int fsLast;
    private int fsNow;
    
    private int charNumDif;
    private int fontSizeDif;

    // Use this for initialization
    void Awake () {
        tex = GetComponent<Text>();
        fsLast = fsNow = tex.fontSize;

        charNumDif = maxCharacterNumber - minCharacterNumber;
        fontSizeDif = maxFontSize - minFontSize;
    }
    
    // Update is called once per frame
    void Update () {
        int charNum = tex.text.Length - minCharacterNumber;
        if (charNum <= 0) {
            fsNow = maxFontSize;
        } else if (charNum > 0 && charNum < charNumDif) {
            fsNow = (int)(minFontSize + (1 - charNum / (float)charNumDif) * fontSizeDif);
        } else {
            fsNow = minFontSize;
        }
        if (fsNow != fsLast) {
            tex.fontSize = fsNow;
        }

        fsLast = fsNow;
    }
}
