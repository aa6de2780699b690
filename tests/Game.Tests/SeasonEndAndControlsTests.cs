using System;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// Menu jobs played from the start program: the season hub once the regular season ends in it,
	/// the controls screen's pages.
	/// </summary>
	[Collection("Engine")]
	public class SeasonEndAndControlsTests
	{
		/// <summary>
		/// The user's last regular-season game simulated from the hub finishes the season in place:
		/// the hub shows the final record without the last game's teams and records, and a tap on
		/// a menu button (a select the button takes) opens its screen without also advancing the
		/// franchise to its postseason.
		/// </summary>
		[Fact]
		public void TheSeasonFinishedInTheHubShowsItsRecordAndItsMenuOpensOnlyTheScreen()
		{
			using (PlayerRun run = new PlayerRun())
			{
				string finished = null;
				run.Run("Return\ntap OK\ntap Play\ntap Season\ntap Classic Roster\ntap Select\ntap Next\ntap 52 Games\n"
					+ "tap CalendarSection\nswipe 15 right\nswipe 15 right\nswipe 15 right\ntap 28\ntap Confirm\ntap Back\n"
					+ "tap Simulate Game\ntap Confirm\n",
					(Action)(() => finished = run.Screen.Describe()),
					"tap STANDINGS\n");

				Season season = GlobalData.Instance.Session.MainUser.GameProgress.Franchise.CurrentSeason;
				WinLossRecord record = season.GetWinLossRecord(season.CurrentUserTeam);
				Assert.Contains("/LabelsToLocalize0: Season Finished\n", finished);
				Assert.Contains("/LabelsToLocalize1: KNIGHTS (" + record.Wins + "-" + record.Losses + ")\n", finished);
				Assert.DoesNotContain("/LabelsToLocalize6: ", finished);

				Assert.Equal("eFranchiseSeasonStandingContext", run.Screen.GameFlowContext);
				Assert.False(season.Postseason.Initialized);
			}
		}

		/// <summary>
		/// The controls screen (Extras -> Controls) shows the tips of its category only: the panels
		/// it fills and copies into each category's pages stay out of sight.
		/// </summary>
		[Fact]
		public void TheControlsScreenShowsOnlyTheTipsOfItsCategory()
		{
			using (PlayerRun run = new PlayerRun())
			{
				run.Run("Return\ntap OK\ntap Extras\ntap Controls\n");

				string[] titles = Regex.Matches(run.Screen.Describe(), "/ControlsOnboardingPanel\\(Clone\\)/Title: (.*)\n")
					.Select(m => m.Groups[1].Value).ToArray();
				Assert.Equal(new[] { "Pitching", "Pickoff", "Tired Pitcher" }, titles);
			}
		}
	}
}
