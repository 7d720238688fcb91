/*
 * Shows and hides the chapter selection panel with a short slide and fade; on play it checks the
 * stored star total against SelectChapter's cost, then charges it and starts the chosen level.
 */
using UnityEngine;

public class UISelectChapter : MonoBehaviour {
    public GameObject nextBtn;
    public GameObject lastBtn;
    public GameObject playBtn;

    public GameObject nextBtnStr;
    public GameObject lastBtnStr;
    public GameObject noPlayIcon ;
    public GameObject starDes ;
    public GameObject unlockDes ;
    public GameObject starIcon ;
    public static UISelectChapter INSTANCE;
    void Awake()
    {
        INSTANCE = this;
    }

	void Start () {
	    gameObject.SetActive(false);
	}

    /// <summary>
    /// Rejects the press with a message when the stored total is below the cost; otherwise the cost
    /// is subtracted before the level starts, the first scene and any open result panel are hidden
    /// and this panel slides away.
    /// </summary>
    public void playBtnPressedFromCCC()
    {
        int starNumber = (int)ZENNEMEXGameModel.getInstance().getLongData("U(F*jjj3josfe3j(&*Y&F");
        int cost = SelectChapter.INSTANCE.getCosts();
        if(starNumber < cost)
        {
            UIMessage.INSTANCE.showMessageWithLanguge(Config.getLanFoStr("Need more stars"));
            return;
        }
        JWGameShell.INSTANCE.testCharpter = SelectChapter.INSTANCE.currentLevelIndex ;
        ZENNEMEXGameModel.getInstance().changeLongData_ByIntValue("U(F*jjj3josfe3j(&*Y&F", -cost);
        LoadingLayer.INSTANCE.hideCurtainAni();


        UIScene.INSTANCE.beginGameLevel();
        UIFistScene.INSTANCE.hideUI();
        if(UIResult.INSTANCE.gameObject.activeSelf)
        {
            UIResult.INSTANCE.hideUI();
        }
        hideChooseCC();
        // Level index 6 switches UIScene into endless mode; every index other than 0 destroys
        // SelectChapter's level title object.
        if(SelectChapter.INSTANCE.currentLevelIndex == 6 )
        {
            UIScene.INSTANCE.isEndlessMode = true;
        }
        if(SelectChapter.INSTANCE.currentLevelIndex != 0)
        {
            Destroy(SelectChapter.INSTANCE.levelTitleNeedToHide.gameObject);
        }
        SelectChapter.INSTANCE.showOnlyCurrent();
    }

    /// <summary>
    /// Ignored once a game has begun; otherwise fades in over 0.2 s while rising 60 units to y = 0.
    /// </summary>
    public void showChooseCC()
    {
        if(UIScene.INSTANCE.isGameBegin)
        {
            return;
        }
        SelectChapter.INSTANCE.isGoing = false;
        gameObject.SetActive(true);
        ZENNEMEXUtils.fadeInThings_dur(ZENNEMEXUtils.nodeIt(gameObject), 0.2f);
		gameObject.transform.localPosition = new Vector3(0, -60, transform.localPosition.z);
		ZENNEMEXUtils.nodeIt(gameObject).runAction(CCEaseOut.act(CC3MoveTo.act(0.2f, new Vector3(0, 0,transform.localPosition.z))));
    }

	/// <summary>
	/// The fade takes 0.2 s but the slide down 0.35 s, so realHideCCC deactivates the panel only
	/// after the move ends.
	/// </summary>
	public void hideChooseCC()
	{
        SelectChapter.INSTANCE.isGoing = false;
		ZENNEMEXUtils.fadeOutThings_dur(ZENNEMEXUtils.nodeIt(gameObject), 0.2f);
		gameObject.transform.localPosition = new Vector3(0, 0,transform.localPosition.z);
        ZENNEMEXUtils.nodeIt(gameObject).runAction(CCEaseIn.act(CC3MoveTo.act(0.35f, new Vector3(0, -60,transform.localPosition.z))),
                                              CCCallFunc.act(this, "realHideCCC"));
	}

    public void realHideCCC()
    {
        gameObject.SetActive(false);
    }
}
