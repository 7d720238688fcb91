/*
 * Opens the leaderboard UI. When the game service is not connected, it also schedules tryToConnect
 * one second later through an action sequence on this object.
 */
using System.Timers;
using SA.Common.Pattern;
using UnityEngine;

public class openLeaderBoard : UIEvents
{
	public override void triggerEvent ()
	{
		UM_GameServiceManager.Instance.ShowLeaderBoardsUI ();
		if (UM_GameServiceManager.Instance.ConnectionSate != UM_ConnectionState.CONNECTED) {
			ZENNEMEXUtils.nodeIt (this.gameObject).runAction (new CCActions[]{
				CCDelayTime.actionWithDuration (1f),
				CCCallFunc.act (this, "tryToConnect")
			});
		}
	}

	public void tryToConnect ()
	{
		UM_GameServiceManager.Instance.Connect ();
	}
}
