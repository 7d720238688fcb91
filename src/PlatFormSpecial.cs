/*
 * On wake, acts only when the game's platform equals targetPlatForm. In that case it disables the
 * Text, Image, Collider, Button3D, UIEvents and NoneComsumerbaleCheck components on this object
 * when disableOrEnable is true, and enables them when it is false. It then sets the object
 * inactive or active in the same way. On any other platform nothing changes.
 */
using UnityEngine;
using UnityEngine.UI;
public class PlatFormSpecial : MonoBehaviour
{
    public EPlatform targetPlatForm = EPlatform.MainlandChina;
    public bool disableOrEnable = true;
	void Awake () 
    {
        if(JWGameShell.INSTANCE.platForm == targetPlatForm)
        {
            // Each component is optional; any that is missing is skipped.
            Text t  = GetComponent<Text>();
            if(t != null)
            {
                t.enabled = !disableOrEnable;
            }

            Image i = GetComponent<Image>();
            if (i != null)
            {
                i.enabled = !disableOrEnable;
            }

            Collider c = GetComponent<Collider>();
            if(c != null )
            {
                c.enabled = !disableOrEnable;
            }

            Button3D b3 = GetComponent<Button3D>();
            if (b3 != null)
            {
                b3.enabled = !disableOrEnable;
            }

            UIEvents uie = GetComponent<UIEvents>();
            if (uie != null)
            {
                uie.enabled = !disableOrEnable;
            }

            NoneComsumerbaleCheck cc = GetComponent<NoneComsumerbaleCheck>();
            if (cc != null)
            {
                cc.enabled = !disableOrEnable;
            }

            // With disableOrEnable true the object ends inactive; with false it stays active and
            // the listed components end enabled.
            gameObject.SetActive(!disableOrEnable);
        }
	}
}
