/*
 * Maps each button's ButtonEventType to a single call on a singleton UI controller when the
 * inherited triggerEvent fires, so one component class serves every button and only eType and
 * fromOrToScene differ per instance. Buttons of type BuyStarWithMoney also add their GameObject to
 * UIScene's star refresh list at Awake. The rank button opens the leaderboard UI and, when the
 * game service is not connected, schedules tryToConnect one second later through an action run on
 * this button's own node.
 */
using UnityEngine;
using SA.Common.Pattern;
using SA.Common.Models;

public class ButtonEvents : UIEvents {

    /// <summary>
    /// Chooses the branch taken in triggerEvent, and at Awake decides whether this button joins
    /// UIScene's star refresh list.
    /// </summary>
    public ButtonEventType eType;

    public int para;

    /// <summary>
    /// Only HomeConfigBtn reads this, passing it to UISettings.showUI; every other type ignores it.
    /// </summary>
    public GameObject fromOrToScene;

    /// <summary>
    /// Awake runs before Start, so UIScene.INSTANCE must already be set when a BuyStarWithMoney
    /// button wakes; the list receives the GameObject, not this component.
    /// </summary>
    void Awake() {
        if (this.eType == ButtonEventType.BuyStarWithMoney) {
            UIScene.INSTANCE.allStarNeedsRefresh.Add(this.gameObject);
        }
    }
    
    /// <summary>
    /// Tests eType against each case in turn and performs at most one action; a type with no
    /// matching case does nothing. Some types share a target, e.g. UIShowRec and
    /// showReplayAtResultUI both call reviewRecPressed.
    /// </summary>
    public override void triggerEvent() {
        if (eType == ButtonEventType.HomeConfigBtn) {
            UISettings.INSTANCE.showUI(fromOrToScene);
        } else if (eType == ButtonEventType.BackFromConfigBtn) {
            UISettings.INSTANCE.closeUI();
        } else if (eType == ButtonEventType.HomePlayBtn) {
            UIFistScene.INSTANCE.playGame();
        } else if (eType == ButtonEventType.ContinueQuickCountDown) {
            UIContinue.INSTANCE.fastBtnTaped();
        } else if (eType == ButtonEventType.ContinueWatchAdsPressed) {
            UIContinue.INSTANCE.watchAds();
        } else if (eType == ButtonEventType.ContinueCostStarPressed) {
            UIContinue.INSTANCE.costStar();
        } else if (eType == ButtonEventType.UIScoreQuickCountDown) {
            UIScore.INSTANCE.fastBtnTaped();
        } else if (eType == ButtonEventType.UIScoreWatchAds) {
            UIScore.INSTANCE.watchAdsDoubleScore();
        } else if (eType == ButtonEventType.UIResultPlayBtn) {
            UIResult.INSTANCE.playGame();
        } else if (eType == ButtonEventType.OpenTheTeam) {
            UITeam.INSTANCE.showUI();
        } else if (eType == ButtonEventType.BackFromTheTeam) {
            UITeam.INSTANCE.closeUI();
        } else if (eType == ButtonEventType.UICharacterOpen) {
            UICharacter.INSTANCE.showUI();
        } else if (eType == ButtonEventType.BackFromCharacter) {
            UICharacter.INSTANCE.closeUI();
        } else if (eType == ButtonEventType.Opencommunity) {
            KTPlayCommon.Show();
        } else if (eType == ButtonEventType.Openrank) {
            UM_GameServiceManager.Instance.ShowLeaderBoardsUI();
            
            // The leaderboard UI is shown first. If the service is not yet connected, a one-second
            // delay followed by a CCCallFunc that invokes tryToConnect by its name runs on this
            // button's node, so renaming tryToConnect would silently stop this retry.
            if (UM_GameServiceManager.Instance.ConnectionSate != UM_ConnectionState.CONNECTED) {
                ZENNEMEXUtils.nodeIt(this.gameObject).runAction(
                    CCDelayTime.actionWithDuration(1.0f), 
                    CCCallFunc.act(this, "tryToConnect")
                );
            }
        } else if (eType == ButtonEventType.UICharacter_UseCharacter) {
            ZENNEMEXItemFlowShopScene.INSTANCE.useCharacter();
        } else if(eType == ButtonEventType.UICharacter_BuyWithMoney) {
            ZENNEMEXItemFlowShopScene.INSTANCE.buyWithMoneyButtonPressed();
        } else if (eType == ButtonEventType.UICharacter_BuyWithAds) {
            ZENNEMEXItemFlowShopScene.INSTANCE.buyWithAdsButtonPressed();
        } else if (eType == ButtonEventType.UIUpgradeClose) {
            UIUpgrade.INSTANCE.closeUI();
        } else if (eType == ButtonEventType.UIUpgradeOpen) {
            UIUpgrade.INSTANCE.showUI();
        } else if (eType == ButtonEventType.BuyStarWithMoney) {
            UIBuyStar.INSTANCE.showUI();
        } else if (eType == ButtonEventType.UIBuyStarClose) {
            UIBuyStar.INSTANCE.closeUI();
        } else if (eType == ButtonEventType.BtnBuyStar) {
            // Passes this component itself, so the receiver can read the pressing button's fields.
            UIBuyStar.INSTANCE.buyStarPressed(this);
        } else if (eType == ButtonEventType.UIPause) {
            // Opens settings with the playing UI as the scene to come back to, then sets both the
            // current and the target gameplay time scale to zero.
            UISettings.INSTANCE.showUI(UIPlaying.INSTANCE.gameObject);
            UIScene.INSTANCE.gamePlayTimeScale = 0.0f;
            UIScene.INSTANCE.desGameTimeScale = 0.0f;
        } else if (eType == ButtonEventType.UIUpgradeBtn) {
            UIUpgrade.INSTANCE.upgradePressed();
        } else if (eType == ButtonEventType.BtnWatchAdsBuyStar) {
            UIBuyStarWithAds.INSTANCE.watchAdsPressed();
        } else if (eType == ButtonEventType.UIShowRec) {
            UISettings.INSTANCE.reviewRecPressed();
        } else if (eType == ButtonEventType.UIStartRec) {
            UISettings.INSTANCE.startRecPressed();
        } else if (eType == ButtonEventType.UIStopRec) {
            UISettings.INSTANCE.stopRecPressed();
        } else if (eType == ButtonEventType.GotoLastChapter) {
            SelectChapter.INSTANCE.gotoLastChapter();
        } else if (eType == ButtonEventType.GotoNextChatper) {
            SelectChapter.INSTANCE.gotoNextChapter();
        } else if (eType == ButtonEventType.NoPlayBtn) {
            SelectChapter.INSTANCE.showNoPlayMes();
        } else if (eType == ButtonEventType.CloseChooseChapterBtn) {
            UISelectChapter.INSTANCE.hideChooseCC();
        } else if (eType == ButtonEventType.PlayFromCCC) {
            UISelectChapter.INSTANCE.playBtnPressedFromCCC();
        } else if (eType == ButtonEventType.OwlGuideAdsPressed) {
            GuideOwl.INSTANCE.giftBoxPressed();
        } else if (eType == ButtonEventType.ToItemsBtn) {
            ZENNEMEXItemFlowUpgradeScene.INSTANCE.scrollToItems();
        } else if (eType == ButtonEventType.ToSkillsBtn) {
            ZENNEMEXItemFlowUpgradeScene.INSTANCE.scrollToSkills();
        } else if (eType == ButtonEventType.shareFacebook) {
            UISettings.INSTANCE.sharefacebook();
        } else if (eType == ButtonEventType.shareTwitter) {
            UISettings.INSTANCE.sharetwitter();
        } else if (eType == ButtonEventType.shareWeibo) {
            UISettings.INSTANCE.shareWeibo();
        } else if (eType == ButtonEventType.showReplayAtResultUI) {
            UISettings.INSTANCE.reviewRecPressed();
        }

    }
    
    /// <summary>
    /// Public and parameterless because CCCallFunc looks it up by name after the one-second delay
    /// scheduled for the rank button.
    /// </summary>
    public void tryToConnect() {
        UM_GameServiceManager.Instance.Connect();
    }
}
