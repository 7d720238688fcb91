/*
 * Wraps Unity's Social API in a single lazily created instance. It authenticates the local user,
 * tells an IProtocolOfGameKit delegate whether that worked, and shows leaderboards or reports
 * scores only once authenticated. When not authenticated, showLeaderboard and score reports start
 * authentication again with the stored delegate instead, and the requested action is not retried
 * afterwards.
 */
using UnityEngine;
using System;

public class GameCenterUtilies {
    static private GameCenterUtilies INSTANCE = null;
    static public GameCenterUtilies getInstance() {
        if (INSTANCE == null) {
            INSTANCE = new GameCenterUtilies();
            INSTANCE.isAuthed = false;
        }
        return INSTANCE;
    }

    public bool isAuthed { get; set; }

    
    void authenticateLocalPlayer()
    {
        // The result arrives later through ProcessAuthentication.
        UnityEngine.Social.localUser.Authenticate (ProcessAuthentication);
    }

    void ProcessAuthentication (bool success) {
        if (success) {
            authenticatedSuceess();
        } else {
            disableGameCenter();
        }
    }

    public IProtocolOfGameKit @delegate;
    public void iniInCTLAndAuthentiacte_withDelegate(IProtocolOfGameKit del) {
        @delegate = del;
        this.authenticateLocalPlayer();
    }

    void authenticatedSuceess() {
        // A later failed attempt goes through disableGameCenter, which leaves isAuthed as it was.
        isAuthed = true;
        if (@delegate != null) {
            @delegate.enabelGameKit();
        }
    }

    void disableGameCenter() {
        if (@delegate != null) {
            @delegate.disableGameKit();
        }
    }

    public void showLeaderboard() {
        if (isAuthed) {
            Social.ShowLeaderboardUI();
        }
        else {
            iniInCTLAndAuthentiacte_withDelegate(@delegate);
        }
    }

    public NSMutableArray leaderBoards;

    public void updateValueToLeaderBoards_withIdentifier(Int64 score, string leaderboardID) {
        if (isAuthed) {
            // The result is reported asynchronously, and scoreReported runs only on success.
            Social.ReportScore (score, leaderboardID, (bool success) => {
                Debug.Log(success?"Reported score successfully":"Failed to report score");
                if (success) {
                    scoreReported();
                }
            });
        }
        else {
            iniInCTLAndAuthentiacte_withDelegate(@delegate);
        }
    }

    void scoreReported() {

    }

}
