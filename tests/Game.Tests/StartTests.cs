using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// The start program's own start: the game boots from the entry scene through the logos, the
	/// legal screen and the initial loading to the start menu, where it waits for a key; typed
	/// keys and taps then reach the main menu and open its entries' screens.
	/// </summary>
	[Collection("Engine")]
	public class StartTests
	{
		[Fact]
		public void TheStartMenuWaitsAndTypedInputOpensTheMainMenuAndTheExhibitionTeamSelection()
		{
			using (PlayerRun run = new PlayerRun("--frames", "9000"))
			{
				string log = run.Run("Return\nReturn\ntap Play\ntap Exhibition\n");

				Assert.Contains("[GameFlow] eLogosContext\n[GameFlow] eLegalScreenContext\n[GameFlow] eInitialLoadingContext\n[GameFlow] eStartMenuContext", log);
				// Printed once the start menu takes its start key (GameScreen.StartMenuWaits).
				Assert.Contains("[player] the start menu waits for a key", log);
				Assert.Contains("[GameFlow] eXblaMainMenuContext\n[GameFlow] eMainMenuContextPlay\n[GameFlow] eExhibitionModeContext", log);
				Assert.Equal("eExhibitionModeContext", run.Screen.GameFlowContext);
				Assert.True(run.Screen.IsSettled, log);
				Assert.Contains("M_TeamSelectionPrefab(Clone)/Title: Select Team", run.Screen.Describe());
			}
		}
	}
}
