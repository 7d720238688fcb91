/*
 * Runs the end-of-round score panel: showUI pops it in, then either a reward-ad countdown or a
 * short delay leads to beginScoreAni, which Update drains frame by frame from the round's star
 * count into the displayed total. Watching the reward ad through watchAdsDoubleScore and
 * adsFinished doubles the round count and restarts the drain; letting the countdown run out, or
 * tapping the quick button, skips that. scoreAniFinish commits the count to the game model, then
 * LoadingFinished and hideScoreUIAndOpenResultUI close the panel and hand over to UIResult. The
 * flags isCounting, isScoreAniBegin, isProcessing and isInterFinished decide which of these steps
 * Update, button taps and ad callbacks may run.
 */
using UnityEngine;
using System;

using UnityEngine.UI;

public class UIScore : MonoBehaviour,IProtocolOfAdsManger
{
	public GameObject starAllTextGo ;
	public GameObject starNowTextGo ;
	public GameObject starBestTextGo ;
	public GameObject starHaveTextGo ;
	public GameObject doubleStarBtn ;
    public GameObject countDownAniGo;
    public GameObject aniContainer;
    public GameObject starNumberStar;
    public GameObject starRightCorner;
    public GameObject starFlyParGo;
    public GameObject showPar1;
    public GameObject showPar2;
    public GameObject bestScore;
    /// <summary>
    /// Scales captured in Awake so each showing can restore the countdown, the star icon and the
    /// double button after their shrink or pulse actions.
    /// </summary>
    Vector3 oriCountDownBtnScale;
    Vector3 oriStarScale;
    /// <summary>
    /// Set while a reward ad is requested so repeated taps on the double button start only one ad;
    /// cleared on a failed ad and in showUI.
    /// </summary>
    bool isProcessing ;
    public GameObject quickCoundDownBtn;
    public static UIScore INSTANCE;
    float aniDur;
    int oriStarnumber;
    /// <summary>
    /// Per-frame growth of the step StarAniMinusNumberNow, chosen in beginScoreAni so the drain
    /// ends after a set number of frames.
    /// </summary>
    float StarAniD;
    float StarAniNumber;
    Vector3 doubleBtnOriScale;
    /// <summary>
    /// Set by refreshData when the round beats the stored best; LoadingFinished reads it to decide
    /// on the rating prompt.
    /// </summary>
    bool isBreakRecord ;
    bool playScoreSound;
    /// <summary>
    /// Guards hideScoreUIAndOpenResultUI so the interstitial callback and the 3 second fallback
    /// close the panel only once.
    /// </summary>
    bool isInterFinished;
    float StarAniMinusNumberNow = 1;
    /// <summary>
    /// Deactivates the panel at once; the caching below is skipped when countDownAniGo is
    /// unassigned, and the fly particle template stays inactive because only its clones are shown.
    /// </summary>
    void Awake() 
    {
        INSTANCE = this;
        gameObject.SetActive(false);
        if(countDownAniGo == null)
        {
            return;
        }
        starNowTx = starNowTextGo.GetComponent<Text>();
        starHaveTx = starHaveTextGo.GetComponent<Text>();
        oriCountDownBtnScale = countDownAniGo.transform.localScale;
        oriStarScale = starNumberStar.transform.localScale;
        doubleBtnOriScale = doubleStarBtn.transform.localScale;
        starFlyParGo.SetActive(false);
    }

    public void showUI()
    {
        // Records this round's count in the model under the key that scoreAniFinish resets to 0
        // and showDoubleScoreAni overwrites with the doubled value.
        ZENNEMEXGameModel.getInstance().changeData_intValue("(*Ufjlk2.2.si9f82u3",UIScene.INSTANCE.starHaveThisTime);
        SoundManager_JW.getInstance().applyMusicAudioMixer("ui", 1);
        // Input stays off during the pop-in; beginAdsCountDown or beginScoreAni turn it back on.
        UserInteractionHandler.getInstance().isUserInterfaceEnabled = false;
        gameObject.SetActive(true);
        isProcessing = false;
        playScoreSound = false;
        refreshData();
        SoundManager_JW.getInstance().playConcurrent("UIboardpopup");
        ZENNEMEXUtils.fadeInThings_dur(ZENNEMEXUtils.nodeIt(aniContainer),0.4f);
        showPar1.GetComponent<ParticleSystem>().enableEmission = true;
        showPar2.GetComponent<ParticleSystem>().enableEmission = true;
        ZENNEMEXUtils.particleReplay(showPar1.GetComponent<ParticleSystem>());
        ZENNEMEXUtils.particleReplay(showPar2.GetComponent<ParticleSystem>());
        SoundManager_JW.getInstance().playConcurrent("celebration");
        doubleStarBtn.transform.localScale = doubleBtnOriScale;
        // The double button and the countdown are both shown only when a reward ad is available.
        if(IntegratedAdsNetWork.INSTANCE.hasRewardAds()){ 
            doubleStarBtn.SetActive(true);
        }else{ 
            doubleStarBtn.SetActive(false);
        }
        // The container starts at 0.2 scale and eases back to 1 over 0.4 s before the next step is
        // called by name.
        aniContainer.transform.localScale = new Vector3(0.2F, 0.2F, 0.2F);
        if (IntegratedAdsNetWork.getInstance().hasRewardAds())
        {
            countDownAniGo.SetActive(true);
            countDownAniGo.transform.localScale = oriCountDownBtnScale;
            ZENNEMEXUtils.nodeIt(aniContainer).runAction(CCEaseOutBack.act(CC3ScaleTo.actionWithDuration_scaleTo(0.4f, new Vector3(1, 1, 1))), 
                                                    CCCallFunc.act(this, "beginAdsCountDown"));
        }
        else
        {
            countDownAniGo.SetActive(false);
            // Without ads, the score drain starts 0.5 s after the pop-in ends.
            ZENNEMEXUtils.nodeIt(aniContainer).runAction(CCEaseOutBack.act(CC3ScaleTo.actionWithDuration_scaleTo(0.4f, new Vector3(1, 1, 1))), CCDelayTime.act(0.5f), CCCallFunc.act(this, "beginScoreAni"));
        }
    }

    bool isCounting;
    /// <summary>
    /// Starts the countdown that Update advances: the timer clip is frozen at 0 and stepped by
    /// hand, while the double button pulses up 10% and back, playing the timer sound once per 0.6 s
    /// cycle.
    /// </summary>
    public void beginAdsCountDown()
    {
	quickCoundDownBtn.GetComponent<Button3D> ().enableSound = true;
        UserInteractionHandler.getInstance().isUserInterfaceEnabled = true;
        isCounting = true;
        aniTimeNow = 0;
        aniDur = ZENNEMEXUtils.getAniLength(countDownAniGo, "timer");
        ZENNEMEXUtils.freezeAniAtTime(countDownAniGo, 0, "timer");
        ZENNEMEXUtils.nodeIt(doubleStarBtn).runAction(CCSequence.actions(CCEaseIn.act (CC3ScaleTo.act (0.3f, Vector3.Scale (doubleBtnOriScale, new Vector3 (1.1f, 1.1f, 1.1f)))),
                            CCCallFunc.act (this, "playCountDownSound"),
                            CCEaseOut.act (CC3ScaleTo.act (0.3f, doubleBtnOriScale))
                            ).repeatForever () 
        );
        
    }

    public void playCountDownSound(){
        SoundManager_JW.getInstance().playConcurrent("timer");
    }

    /// <summary>
    /// Stops the countdown's running actions, then shrinks it to 0.01 scale rather than
    /// deactivating it.
    /// </summary>
    public void hideCountDown()
    {
        ZENNEMEXUtils.nodeIt(countDownAniGo).stopAllActions();
        ZENNEMEXUtils.nodeIt(countDownAniGo).runAction(CCEaseIn.act (CC3ScaleTo.act (0.25f, new Vector3(0.01f, 0.01f, 0.01f))));
    }

    /// <summary>
    /// Entered from the countdown's end, the no-ads path or showDoubleScoreAni; it hides the double
    /// button, sets up the drain Update performs, pulses the star icon between 0.8 and 1.2 scale,
    /// sends a fly particle every 0.2 s and starts the looping score sound.
    /// </summary>
    public void beginScoreAni()
    {
        UserInteractionHandler.getInstance().isUserInterfaceEnabled = true;
        showPar1.GetComponent<ParticleSystem>().enableEmission = false;
        showPar2.GetComponent<ParticleSystem>().enableEmission = false;
        ZENNEMEXUtils.fadeOutThings_dur(ZENNEMEXUtils.nodeIt(doubleStarBtn), 0.3f);
        ZENNEMEXUtils.nodeIt(doubleStarBtn).runAction(CCEaseInBack.act (CC3ScaleTo.act (0.3f, new Vector3(0.001f, 0.001f, 0.001f))));
        isScoreAniBegin = true;
        // ainum is the target frame count, 0.66 s per unit of log10(count)+1 at 60 frames per
        // second. For a count of 1000: 0.66 × 4 / (1/60) = 158.4, so 158 frames.
        int ainum = (int)(0.66f * (Mathf.Log(oriStarnumber,10) + 1) / 0.016666668f);
        // Makes the steps 1, 1+D, 1+2D, … sum to the count over ainum frames: ainum +
        // D·ainum(ainum−1)/2 = count. For 1000 and 158 frames, D = 2·842/(158·157) ≈ 0.068. A
        // count smaller than ainum gives a negative D.
        StarAniD = 2f * (oriStarnumber - ainum) / (ainum* (ainum- 1f)); 
        StarAniMinusNumberNow = 1;
        StarAniNumber = oriStarnumber;
        starNumberStar.transform.localScale = oriStarScale;
        ZENNEMEXUtils.nodeIt(starNumberStar).stopAllActions();
        ZENNEMEXUtils.nodeIt(starNumberStar).runAction(CCSequence.actions(CC3ScaleTo.act(0.3f, Vector3.Scale(oriStarScale, new Vector3(0.8f, 0.8f, 0.8f))),
                                                                     CC3ScaleTo.act(0.3f,Vector3.Scale(oriStarScale, new Vector3(1.2f, 1.2f, 1.2f)))).repeatForever());
        ZENNEMEXUtils.nodeIt(gameObject).runAction( CCSequence.actions ( 
                                              CCCallFunc.act(this ,"playStarFlyToCorner"),
                                              CCDelayTime.act(0.2f) ).repeatForever ());

        playScoreSound = true;
        playSingleScoreSound();
    }

    /// <summary>
    /// Plays the score sound and schedules itself again every 0.3 s while playScoreSound holds;
    /// scoreAniFinish clears the flag and stops the pending action.
    /// </summary>
    public void playSingleScoreSound()
    {
        SoundManager_JW.getInstance().playConcurrent("score");
        if(playScoreSound)
        {
            ZENNEMEXUtils.nodeIt(gameObject).runAction(CCDelayTime.act(0.3f), CCCallFunc.act(this, "playSingleScoreSound"));
        }

    }

    float aniTimeNow;

    double starHaveNow;
    /// <summary>
    /// Called from Update when the drain reaches 0 or from fastBtnTaped; stops the loops on this
    /// object and the star icon, and blocks input while the main UI loads after 0.4 s and
    /// LoadingFinished runs 1 s later.
    /// </summary>
    void scoreAniFinish()
    {
        playScoreSound = false;
        UserInteractionHandler.getInstance().isUserInterfaceEnabled = false;
        ZENNEMEXUtils.nodeIt(gameObject).stopAllActions();
        isScoreAniBegin = false;
        ZENNEMEXUtils.nodeIt(starNumberStar).stopAllActions();
        ZENNEMEXUtils.nodeIt(gameObject).runAction(CCDelayTime.actionWithDuration(0.4f),
                                             CCCallFunc.act(UIScene.INSTANCE, "beginLoadingMainUI"),
                                              CCDelayTime.act(1f),
                                              CCCallFunc.act(this, "LoadingFinished")
                                             );

        // Adds the full round count to the stored total even when the drain was skipped, then sets
        // the round value to 0.
        ZENNEMEXGameModel.getInstance().changeLongData_ByIntValue("U(F*jjj3josfe3j(&*Y&F", oriStarnumber);
        ZENNEMEXGameModel.getInstance().changeData_intValue("(*Ufjlk2.2.si9f82u3", 0);
        starHaveTx.text =  string.Empty + ZENNEMEXGameModel.getInstance().getLongData("U(F*jjj3josfe3j(&*Y&F");
        ZENNEMEXUtils.nodeIt(starHaveTextGo).runAction(CCEaseIn.act (CC3ScaleTo.act (0.3f, new Vector3(1.4f, 1.4f, 1.4f))), CCEaseOut.act (CC3ScaleTo.act (0.3f, new Vector3(1, 1, 1))));
        UIScene.INSTANCE.refreshAllStarNumberText();
    }

    /// <summary>
    /// The ad result comes back through adsFinished on this object; clearing isCounting freezes the
    /// countdown while the ad plays.
    /// </summary>
    public void watchAdsDoubleScore()
    {
        if(isProcessing)
        {
            return;
        }
        isProcessing = true;
        isCounting = false;
	quickCoundDownBtn.GetComponent<Button3D> ().enableSound = false;
        IntegratedAdsNetWork.getInstance().showRewardAdsWithDelegate(AdsType.DoubleGain,this);
    }

    /// <summary>
    /// An interstitial result closes the panel whatever isOk is; a reward result either removes the
    /// countdown and runs showDoubleScoreAni after 0.3 s or, on failure, resumes the countdown and
    /// lets the double button be pressed again.
    /// </summary>
    public void adsFinished(bool isOk,AdsType type)
    {
        if(type == AdsType.Interstitial )
        {
            hideScoreUIAndOpenResultUI();
        }
        else
        {
            if(isOk)
            {
            ZENNEMEXUtils.nodeIt(countDownAniGo).stopAllActions();
            countDownAniGo.SetActive(false);
                ZENNEMEXUtils.nodeIt(gameObject).runAction(CCDelayTime.act(0.3f), CCCallFunc.act(this, "showDoubleScoreAni"));
            }
            else
            {
                isProcessing = false;
                isCounting = true;
		quickCoundDownBtn.GetComponent<Button3D> ().enableSound = true;
            }
        }
    }

    /// <summary>
    /// Doubles the round count, e.g. 35 to 70, saves it and calls refreshData, which can record a
    /// new best from the doubled value. A copy of the number text grows to twice its size and
    /// fades; after 0.6 s the drain starts with the doubled count and the copy is destroyed.
    /// </summary>
    public void showDoubleScoreAni()
    {
        UIScene.INSTANCE.starHaveThisTime *= 2;
        ZENNEMEXGameModel.getInstance().changeData_intValue("(*Ufjlk2.2.si9f82u3",UIScene.INSTANCE.starHaveThisTime);
        refreshData();
        var anino =  GameObject.Instantiate(starNowTextGo);
        anino.transform.SetParent(starNowTextGo.transform.parent);
        ZENNEMEXUtils.copyTransform(anino.transform, starNowTextGo.transform);
        ZENNEMEXUtils.nodeIt(anino).runAction(CC3ScaleTo.act (0.3f, Vector3.Scale( anino.transform.localScale, new Vector3(2f, 2f, 2f))));
        ZENNEMEXUtils.nodeIt(anino).runAction(CCDelayTime.act(0.1f), CCFadeOut.act(0.2f),
                                         CCDelayTime.act(0.3f),CCCallFunc.act(this, "beginScoreAni"),CCCallFunc.act(this, "destroyPar", anino));
        SoundManager_JW.getInstance().playConcurrent("scoredouble");
    }



    /// <summary>
    /// If an interstitial is shown, closing waits for its adsFinished callback or a 3 second
    /// fallback, whichever comes first; otherwise the rating prompt is tried only after a new best
    /// and the panel closes at once. isInterFinished is cleared so the first close call proceeds.
    /// </summary>
    public void LoadingFinished()
    {
        if(IntegratedAdsNetWork.INSTANCE.showInterstitial(this, false))
        {
            isInterFinished = false;
            UIScene.INSTANCE.runAction(CCDelayTime.act(3), CCCallFunc.act(this, "hideScoreUIAndOpenResultUI"));
        }
        else
        {
            if(isBreakRecord)
            {
                WHRateManager.INSTANCE.tryToShowRate();
            }
            isInterFinished = false;
            hideScoreUIAndOpenResultUI();
        }
    }



    public void hideScoreUIAndOpenResultUI()
    {
        if(isInterFinished)
        {
            return;
        }
        isInterFinished = true;
        SoundManager_JW.getInstance().disableMusicMixer(1f);
        UIScene.INSTANCE.hideBlur();
        ZENNEMEXUtils.nodeIt(aniContainer).runAction(CCEaseInBack.act (CC3ScaleTo.act (0.3f, new Vector3(0.001f, 0.001f, 0.001f))), CCCallFunc.act(this, "showResultUI"));
    }

    /// <summary>
    /// Stops any actions still queued on this object before deactivating it.
    /// </summary>
    public void showResultUI()
    {
        ZENNEMEXUtils.nodeIt(gameObject).stopAllActions();
        gameObject.SetActive(false);

        LoadingLayer.INSTANCE.playCurtainOpenAni();
        UIResult.INSTANCE.showUI();
    }

    Text starNowTx ;
    Text starHaveTx ;
    public void refreshData()
    {
        // The stored total is the starting point that the drain counts up from.
        starHaveNow = ZENNEMEXGameModel.getInstance().getLongData("U(F*jjj3josfe3j(&*Y&F");
        oriStarnumber = UIScene.INSTANCE.starHaveThisTime ;
        int best ;
        // Endless mode and the other modes keep separate best values and leaderboards.
        if(UIScene.INSTANCE.isEndlessMode)
        {
            best = ZENNEMEXGameModel.getInstance().getIntData("UF*(ji4();AP;2FR8U93M;KNH");
        }
        else
        {
            best = ZENNEMEXGameModel.getInstance().getIntData("J*(jf4u38-;l,af");
        }
        isBreakRecord = false;
		// Only a strictly higher count is a record; a tie leaves isBreakRecord false and submits
		// nothing.
		if(best < oriStarnumber)
		{
			best = oriStarnumber;
            isBreakRecord = true;
            if(UIScene.INSTANCE.isEndlessMode)
            {
                ZENNEMEXGameModel.getInstance().changeData_intValue("UF*(ji4();AP;2FR8U93M;KNH", best);
                SA.Common.Pattern.Singleton<UM_GameServiceManager>.Instance.SubmitScore("EndlessTopBest", best);
            }
            else
            {
                ZENNEMEXGameModel.getInstance().changeData_intValue("J*(jf4u38-;l,af", best);
                SA.Common.Pattern.Singleton<UM_GameServiceManager>.Instance.SubmitScore("TopBest", best);
            }
		}
        starNowTx.text = string.Empty + oriStarnumber;
        starHaveTx.text = string.Empty + (long)starHaveNow;
        if(!UIScene.INSTANCE.isEndlessMode)
        {
            bestScore.GetComponent<Text>().text =  string.Empty + best;
        }
        else
        { 
            bestScore.GetComponent<Text>().text =  "∞ " + best  +"   ";
        }
    }




    bool isScoreAniBegin;
    /// <summary>
    /// During the countdown each tap skips 0.5 s of clip time; during the drain it jumps to 0 and
    /// finishes, and the stored total still gains the full count through scoreAniFinish.
    /// </summary>
    public void fastBtnTaped()
    {
        if(isCounting)
        {
            aniTimeNow += 0.5f;
        }
        else if(isScoreAniBegin)
        {
            StarAniNumber = 0;
            starNowTx.text = string.Empty + 0;
            scoreAniFinish();
        }
    }
    void Update () 
    {
        if(isCounting)
        {
            // Advances clip time by aniDur/5 per real second, so the countdown lasts 5 s for any
            // clip length: a 2 s clip moves 0.4 per second.
            aniTimeNow += Time.deltaTime /(5 / aniDur);
            if(aniTimeNow > aniDur)
            {
                isCounting = false;
                quickCoundDownBtn.GetComponent<Button3D> ().enableSound = false;
                hideCountDown();
                beginScoreAni();
                // Returning here skips the drain step for this frame.
                return;
            }
            ZENNEMEXUtils.freezeAniAtTime(countDownAniGo, aniTimeNow, "timer");
        }

        if(isScoreAniBegin)
        {
            // Each frame moves the current step from the round count to the total, then grows the
            // step by StarAniD; the pace is tied to frames, not to deltaTime.
            StarAniNumber -= StarAniMinusNumberNow;
            starHaveNow += StarAniMinusNumberNow;
            if(StarAniNumber <= 0)
            {
                StarAniNumber = 0;
                scoreAniFinish();
                // The count was already committed, so the total is reloaded from the model and
                // float drift from the count-up never shows.
                starHaveNow = ZENNEMEXGameModel.getInstance().getLongData("U(F*jjj3josfe3j(&*Y&F");
            }
            starNowTx.text = string.Empty + (int)StarAniNumber;
            starHaveTx.text = string.Empty + (int)starHaveNow;
            StarAniMinusNumberNow += StarAniD;
        }
    }
    

    /// <summary>
    /// Clones the inactive fly particle template at its place, moves the clone to starRightCorner's
    /// local position over 0.8 s and destroys it on arrival.
    /// </summary>
    public void playStarFlyToCorner()
    {
        var par = GameObject.Instantiate(starFlyParGo);
        par.transform.SetParent(starFlyParGo.transform.parent);
        ZENNEMEXUtils.copyTransform(par.transform, starFlyParGo.transform);
        par.SetActive(true);
        ZENNEMEXUtils.particleReplay(par.GetComponent<ParticleSystem>());
        ZENNEMEXUtils.nodeIt(par).runAction(CCEaseInOut.act (CC3MoveTo.act(0.8f, starRightCorner.transform.localPosition)),
                                       CCCallFunc.act(this, "destroyPar",par)
                                       );
    }

    /// <summary>
    /// Used both for particle clones and for the doubled number copy.
    /// </summary>
    public void destroyPar(GameObject par)
    {
        UnityEngine.Object.Destroy(par);
    }
}
