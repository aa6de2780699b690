using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// An exhibition game played from the start program's own start, with typed keys as a user
	/// gives them: the start menu, the main menu's Play and Exhibition, the team selection's Next,
	/// the pitcher choice, then the loading of the stadium and the game's scenes. The computer
	/// pitches to the user's first batter until his at-bat has a result and the next batter is up;
	/// the pause menu's Save and Quit then leaves the stadium for the menus.
	/// </summary>
	[Collection("Engine")]
	public class ExhibitionTests
	{
		private const string SaveAndQuit = "Tab\ntap Save and Quit\ntap Yes\nwait 40";

		[Fact]
		public void TheFirstAtBatEndsAndSaveAndQuitLeavesTheGameForTheMenus()
		{
			using (PlayerRun run = new PlayerRun())
			{
				int batterIndex = 0, outsAndRunners = 0;
				string log = run.Run("Return", "wait 100", "Return", "tap Play", "tap Exhibition", "PageDown", "Return", "wait 30", "Return", "wait 1800",
					(System.Action)(() =>
					{
						BallGameModel model = ManagerSingleton<BallGameModel>.Instance;
						batterIndex = model.GetTeamBatterIndex(TeamSide.Away);
						outsAndRunners = model.Outs + model.RunnerCollection.ActiveRunnersWithoutBatter.Count;
					}),
					// The pause menu opens only between pitches: Start is pressed again until it has.
					SaveAndQuit, SaveAndQuit, SaveAndQuit, "wait 300");

				int inGame = log.IndexOf("[GameFlow] eInGameContext");
				Assert.True(log.IndexOf("[GameFlow] eExhibitionChoosePitcherContext") > 0 && inGame > 0, log);
				// The away side bats first: its first batter is out or on base and the next one is up.
				Assert.True(batterIndex >= 1 && outsAndRunners > 0, run.GameLog);
				// Save and Quit: the stadium is left (its bundles unloaded) for the menus' scene.
				Assert.True(log.IndexOf("[GameFlow] eLeaderboardContext", inGame) > inGame, log);
				Assert.DoesNotContain("InGameContext (uid 19) failed", run.GameLog);
				Assert.Equal("MainMenus", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
			}
		}
	}
}
