/*
 * Boots the shell against the test settings server and checks that three frames finish startup:
 * seven chapters load, the game service connects, both remote settings arrive, UIScene is
 * requested and an app id is set.
 */
using UnityEngine;
using Xunit;

public class BootTests
{
	[Fact]
	public void ShellBootLoadsTablesReadsSettingsConnectsAndRequestsUIScene()
	{
		TestHost.Fresh();
		TestHost.ServeSettings();
		JWGameShell shell = TestHost.BootShell();
		EngineHost.RunFrames(3);

		Assert.Empty(EngineHost.exceptions);
		Assert.Equal(7, Config.getInstance().levels.Count);
		Assert.Equal(UM_ConnectionState.CONNECTED, UM_GameServiceManager.Instance.ConnectionSate);
		Assert.NotNull(shell.remoteJSonConfigs.adsConf);
		Assert.Equal(1, shell.remoteJSonConfigs.huaweiConfigs);
		Assert.Contains("UIScene", EngineHost.scenesLoaded);
		Assert.NotNull(Together.TGSDK.appId);
	}
}
