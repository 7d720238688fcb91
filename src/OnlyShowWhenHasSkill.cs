/*
 * Shows the first N entries of items and hides the rest, where N is the stored int for the
 * GiftAtBegin skill. Other code can call refreshData through the static INSTANCE set in Awake.
 */
using UnityEngine;
using System.Collections.Generic;

public class OnlyShowWhenHasSkill : MonoBehaviour
{
    public List<GameObject> items;
    private int lastState = -100;
	void Start()
    {
        refreshData();
    }

    public static OnlyShowWhenHasSkill INSTANCE;
    void Awake()
    {
        INSTANCE = this;
    }

    public void refreshData()
    {
        int curState = ZENNEMEXGameModel.getInstance().getIntData("jf9e89jj834fj^&Y87f9oi_" + (int)ESkillType.GiftAtBegin);

        // lastState starts at -100, so the first call always applies the state and later calls do
        // nothing while the value is unchanged.
        if (curState != lastState)
        {
            lastState = curState;
            for (int i = 0; i < items.Count; i ++ )
            {
                // With curState 2 and four items, items 0 and 1 show and items 2 and 3 hide.
                if (curState > i)
                {
                    items[i].SetActive(true);
                }
                else
                {
                    items[i].SetActive(false);
                }
            }
        }
    }
}
