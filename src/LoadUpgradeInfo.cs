/*
 * Fills one upgrade entry from saved progress. Skill types below 6 are one-time unlocks, and
 * higher types are levels capped at 5. refreshData reads the saved level, then sets the name and
 * lock icon. It also writes the description, the appendix and the button state into panel objects
 * taken from UIUpgrade.INSTANCE. Every entry shares those panel objects, so the latest refresh
 * decides what the panel shows. The button is enabled only when the saved star balance covers
 * UIUpgrade's cost for the current level.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoadUpgradeInfo : CC3Node
{
	public ESkillType eType;
	public GameObject uName;
	public GameObject uLevel;
	public GameObject itemCost;
	public GameObject lockIcon;

	public string nameKey;
	public string desKey;

	GameObject uBtn;
	GameObject btnStr;
	GameObject uDes;

	GameObject appendixTx;

	void Start()
	{
		refreshData();
	}

	public void refreshData()
	{
		uBtn = UIUpgrade.INSTANCE.uBtn;
		btnStr = UIUpgrade.INSTANCE.btnStr;
		uDes = UIUpgrade.INSTANCE.uDes;
		appendixTx = UIUpgrade.INSTANCE.appendixTx;

		int typeT = (int)eType;
		uName.GetComponent<Text> ().text = Config.getLanFoStr (nameKey);
		uDes.GetComponent<Text> ().text = Config.getLanFoStr (desKey);

		if (typeT < 6) {
			appendixTx.GetComponent<Text> ().text = Config.getLanFoStr ("appdix1");
		} else {
			appendixTx.GetComponent<Text> ().text = Config.getLanFoStr ("appdix2");
		}

		// Saved level for this skill type; for unlock types, any value above 0 means unlocked.
		int lvT = ZENNEMEXGameModel.getInstance ().getIntData ("jf9e89jj834fj^&Y87f9oi_" + typeT);

		if (typeT < 6) {
			uLevel.GetComponent<Text>().text=Config.getLanFoStr("locked");
		} else {
			uLevel.GetComponent<Text>().text="Lv "+lvT;
		}

		lockIcon.SetActive (false);
		if (typeT < 6 && lvT <= 0) {
			lockIcon.SetActive (true);
		}

		Color cC1=new Color(173/255.0f,104/255.0f,104/255.0f,1);
		itemCost.SetActive(false);
		// A finished unlock or a maxed level disables the button and returns early, which leaves
		// the cost text hidden.
		if(typeT<6 && lvT>0)
		{
			uBtn.GetComponent<Button3D>().isFunctional=false;
			btnStr.GetComponent<Text>().color=cC1;
			btnStr.GetComponent<Text>().text=Config.getLanFoStr("unlocked");
			
			uLevel.GetComponent<Text>().text=Config.getLanFoStr("unlocked");
			return;
		}

		if(typeT>=6 && lvT>=5)
		{
			uBtn.GetComponent<Button3D>().isFunctional=false;
			btnStr.GetComponent<Text>().color=cC1;
			btnStr.GetComponent<Text>().text=Config.getLanFoStr("max level");
			uLevel.GetComponent<Text>().text="Lv 5";
			return;
		}
		itemCost.SetActive(true);
		int needBaseCost=UIUpgrade.INSTANCE.getCost(typeT,lvT);
		long hasCost=ZENNEMEXGameModel.getInstance().getLongData("U(F*jjj3josfe3j(&*Y&F");
		cC1=new Color(0.5f,0.5f,0.5f,1);
		// Example: with a cost of 100 and a balance of 80, the button is disabled and grey, and
		// its label reads the action plus [100 stars]. With a balance of 120, the button is
		// enabled, tinted yellow, and shows the action alone.
		if(hasCost>=needBaseCost)
		{
			uBtn.GetComponent<Button3D>().isFunctional=true;
			cC1=new Color(1,1,156/255.0f,1);
		}
		else
		{
			uBtn.GetComponent<Button3D>().isFunctional=false;
		}
		btnStr.GetComponent<Text>().color=cC1;

		itemCost.GetComponent<Text>().color=cC1;
		itemCost.GetComponent<Text>().text=" ["+needBaseCost+" "+Config.getLanFoStr("stars")+"]";

		string upgradeKey="upgrade";
		if(typeT<6)
		{
			upgradeKey="unlock";
		}
		if(hasCost>=needBaseCost)
		{
			btnStr.GetComponent<Text>().text=Config.getLanFoStr(upgradeKey);
		}
		else
		{
			btnStr.GetComponent<Text>().text=Config.getLanFoStr(upgradeKey)+" ["+needBaseCost+" "+Config.getLanFoStr("stars")+"]";
		}
	}
	
}
