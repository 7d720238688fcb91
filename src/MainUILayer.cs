/*
 * Sets one model value to 10 when the health-notice flag is set, then activates every direct child
 * and has each buttonConfig below this object re-check its state.
 */
using UnityEngine;

public class MainUILayer : MonoBehaviour {
	
	void Awake ()
	{
        if (JWGameShell.INSTANCE.isCleanProjectWithHealthNotice)
        {
            ZENNEMEXGameModel.getInstance().changeData_intValue("UJ(*GD>@#SHsiog3", 10);

        }
        
		// Children are activated first because GetComponentsInChildren skips inactive objects by
		// default.
		foreach (Transform t in transform)
		{
			t.gameObject.SetActive(true);
		}
        refreshConfigs();
	}
    private void refreshConfigs()
    {
        buttonConfig[] bcs = GetComponentsInChildren<buttonConfig>();

        foreach (buttonConfig bc in bcs)
        {
            bc.checkState();
        }
    }
}
