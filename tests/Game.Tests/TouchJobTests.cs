/*
 * Drives the game with scripted taps through a PlayerRun and checks the flow log, roster order,
 * visible screen or game setup that results. Each test opens its own run in a using block, feeds
 * newline-separated commands to Run, then asserts on the returned log or on state read afterward.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// Jobs of the touch menus as the start program runs them with taps only: the season hub's menu
	/// buttons open their screens, a roster row swap through the prompts bar, the controls
	/// screen's category tabs, and the game options' steppers.
	/// </summary>
	[Collection("Engine")]
	public class TouchJobTests
	{
		[Fact]
		public void TheSeasonHubsMenuButtonsOpenTheirScreens()
		{
			using (PlayerRun run = new PlayerRun())
			{
				string log = run.Run("Return\ntap OK\ntap Play\ntap Season\ntap Classic Roster\ntap Select\ntap Next\ntap 52 Games\n"
					+ "tap TEAM STATS\ntap Back\ntap LEAGUE LEADERS\ntap Back\ntap STANDINGS\n");

				// The hub context must reappear between screens, so each Back tap has to return to
				// the hub before the next menu button is tapped.
				Assert.Contains("[GameFlow] eFranchisePlayerStatsContext\n[GameFlow] eSeasonHubContext\n"
					+ "[GameFlow] eFranchiseLeagueLeadersContext\n[GameFlow] eSeasonHubContext\n"
					+ "[GameFlow] eFranchiseSeasonStandingContext\n", log);
			}
		}

		[Fact]
		public void SwapPlayerSwapsTheTappedRosterRows()
		{
			using (PlayerRun run = new PlayerRun())
			{
				List<string> before = RosterJobTests.LineupNames(run.Run("Return\ntap OK\ntap Manage Rosters\nshow\n"));
				List<string> after = RosterJobTests.LineupNames(run.Run("Return\ntap OK\ntap Manage Rosters\ntap 1.\ntap Swap Player\ntap 3.\ntap Swap Player\nshow\n"));

				Assert.Equal(9, before.Count);
				// Tapping row 1, then Swap Player, then row 3, then Swap Player exchanges those
				// two rows, giving before[2], before[1], before[0] while row 2 stays put.
				Assert.Equal(new[] { before[2], before[1], before[0] }, after.Take(3));
				// Rows after the third must keep their order.
				Assert.Equal(before.Skip(3), after.Skip(3));
			}
		}

		[Fact]
		public void TheControlsTabsShowTheirCategory()
		{
			using (PlayerRun run = new PlayerRun())
			{
				run.Run("Return\ntap OK\ntap Extras\ntap Controls\ntap Running\n");

				string screen = run.Screen.Describe();
				Assert.Contains("/ScrollObjs3/ControlsOnboardingPanel(Clone)/Title: Base Running\n", screen);
				// The first category's container must be absent once the Running tab is chosen.
				Assert.DoesNotContain("/ScrollObjs0/", screen);
			}
		}

		[Fact]
		public void TheGameOptionsSteppersSetTheGamesLengthAndMercyRule()
		{
			using (PlayerRun run = new PlayerRun())
			{
				run.Run("Return\ntap OK\ntap Play\ntap Exhibition\nJoystickButton2\ntap MercyRuleStepper/NextIndicator\n"
					+ "tap GameLengthStepper/PrevIndicator\ntap GameLengthStepper/PrevIndicator\ntap Back\n");

				GameSetup setup = ManagerSingleton<GlobalData>.Instance.GameSetup;
				// The Back tap comes after the steppers, so both values are read after the options
				// screen is left.
				Assert.Equal(7, setup.NbInnings);
				Assert.False(setup.GetMercyRule());
			}
		}
	}
}
