using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// Online play and the debug menu from the start, as a user drives them: with the debug menu
	/// switched on by the game's settings file, a tap on the debug corner opens the menu, its Network
	/// page lists the online manager's invokers, and Host starts a friendly match on the offline
	/// network (the program becomes the server).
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
					string log = run.Run("Return\nReturn\ntap Play\ntap DebugMenuCollision\ntap Network\nshow\ntap Host\n");

					Assert.Contains("  Host  (IMGUI button)\n", log);
					Assert.Contains("  IMGUI Box: Network\n", log);
					Assert.Equal("eMainMenuContextPlay", run.Screen.GameFlowContext);
					DebugMenuContextMgr debugMenu = run.Screen.ContextSystem.GetContextMgr<DebugMenuContextMgr>();
					Assert.Equal((uint)DebugMenuContextMgr.ContextUid.eVisibleContext, debugMenu.CurrentContextUid);
					Assert.True(MultiplayerManager.IsHost, log);
					Assert.True(MultiplayerManager.IsOnlineGame);
					Assert.False(MultiplayerManager.IsConnected);
				}
			});
		}
	}
}
