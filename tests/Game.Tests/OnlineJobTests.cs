using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// Online play and the debug menu from the start, as a user drives them: with the debug menu
	/// switched on by the game's settings file, a tap on the debug corner opens the menu, its Network
	/// page lists the online manager's invokers, Host starts a friendly match on the offline
	/// network (the program becomes the server) and the RPC switch turns RPCs off.
	/// </summary>
	[Collection("Engine")]
	public class OnlineJobTests
	{
		[Fact]
		public void TheDebugMenuOpensFromTheStartAndItsNetworkPageHostsAFriendlyMatch()
		{
			PlayerRun.WithDebugMenu(() =>
			{
				using (PlayerRun run = new PlayerRun("--frames", "9000"))
				{
					string log = run.Run("Return\nReturn\ntap Play\ntap DebugMenuCollision\ntap Network\nshow\ntap Host\ntap Toggle enable RPCs\n");

					Assert.Contains("  Host  (IMGUI button)\n", log);
					Assert.Contains("  IMGUI Box: Network\n", log);
					Assert.Equal("eMainMenuContextPlay", run.Screen.GameFlowContext);
					DebugMenuContextMgr debugMenu = run.Screen.ContextSystem.GetContextMgr<DebugMenuContextMgr>();
					Assert.Equal((uint)DebugMenuContextMgr.ContextUid.eVisibleContext, debugMenu.CurrentContextUid);
					Assert.True(MultiplayerManager.IsHost, log);
					Assert.True(MultiplayerManager.IsOnlineGame);
					Assert.False(MultiplayerManager.IsConnected);
					// Its RPC switch turns off the RPC manager that the boot scene holds beside the online manager.
					Assert.True(ManagerSingleton<RPCManager>.IsValid() && !ManagerSingleton<RPCManager>.Instance.Enabled, log);
					Assert.DoesNotContain("TargetInvocationException", run.GameLog);
				}
			});
		}
	}
}
