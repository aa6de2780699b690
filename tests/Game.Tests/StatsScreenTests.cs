using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// The season's stats screens and the roster screen's info panel as the start program shows
	/// them: Team Stats and League Leaders switch team, league, position and sort column by their
	/// swipe areas and buttons, the standings switch league by a swipe; a pitcher's panel shows his
	/// pitching line, a batter's his batting line.
	/// </summary>
	[Collection("Engine")]
	public class StatsScreenTests
	{
		[Fact]
		public void TheStatsScreensSwitchTeamLeaguePositionAndColumn()
		{
			using (PlayerRun run = new PlayerRun())
			{
				string teamStats = null, leaders = null, pitchers = null;
				run.Run("Return\ntap OK\ntap Play\ntap Season\ntap Full Roster\ntap Select\ntap Next\ntap 52 Games\n"
					+ "tap CalendarSection\ntap 20\ntap Confirm\ntap Back\ntap TEAM STATS\nswipe C right\ntap HR\n",
					(Action)(() => teamStats = run.Screen.Describe()),
					"tap Back\ntap LEAGUE LEADERS\nswipe 1 right\ntap HR\n",
					(Action)(() => leaders = run.Screen.Describe()),
					"tap RbPrompt\ntap OPS\n",
					(Action)(() => pitchers = run.Screen.Describe()),
					"tap Back\ntap STANDINGS\nswipe LeagueSwipeMonitor right\n");

				// Team Stats: the team after the user's in name order (the swipe on the row of a catcher on the
				// screen, not on the other catcher's row below it), its hitters by home runs.
				Season season = GlobalData.Instance.Session.MainUser.GameProgress.Franchise.CurrentSeason;
				List<CYVERATeamInfo> teams = eTeamExtension.GetAllTeamsExceptAllStars()
					.Select(t => SimulationDataManager.Instance.GetCYVERATeamInfo(t)).OrderBy(t => t.Name).ToList();
				CYVERATeamInfo next = teams[(teams.FindIndex(t => t.Id == season.ChosenUserTeam) + 1) % teams.Count];
				Assert.Contains("/CurrentTeamTitle: " + next.Name.ToUpper() + "\n", teamStats);
				Assert.Equal(HomeRuns(season, new[] { next.Id }), Column(teamStats, "PlayerStatRow", 6));

				// League Leaders: the American league's fifty best by home runs, then its pitchers.
				Assert.Contains("/CurrentLeagueTitle: " + UILocalization.kSeasonStandingAmerican + "\n", leaders);
				List<string> best = HomeRuns(season, eLeague.American.GetLeagueTeams()).Take(50).ToList();
				Assert.True(best[0] != "0", leaders);
				Assert.Equal(best, Column(leaders, "LeagueLeadersRow", 6));
				Assert.Contains("/CurrentPositionTitle: P\n", pitchers);
				Assert.DoesNotMatch(@"at Game\.(PlayerStats|LeagueLeaders|SeasonStanding)", run.GameLog);

				Assert.Contains("/LeagueName: " + UILocalization.kSeasonStandingNational + "\n", run.Screen.Describe());
			}
		}

		[Fact]
		public void LeagueLeadersStepsForwardFromDesignatedHitterToAllThenWraps()
		{
			using (PlayerRun run = new PlayerRun())
			{
				string all = null;
				run.Run("Return\ntap OK\ntap Play\ntap Season\ntap Full Roster\ntap Select\ntap Next\ntap 52 Games\ntap LEAGUE LEADERS\n"
					+ string.Concat(Enumerable.Repeat("swipe PositionSwipeMonitor right\n", 11)),
					(Action)(() => all = run.Screen.Describe()), "swipe PositionSwipeMonitor right\n");

				Assert.Contains("/CurrentPositionTitle: All\n", all);
				Assert.Contains("/CurrentPositionTitle: P\n", run.Screen.Describe());
			}
		}

		/// <summary>
		/// Team Stats with a lower row selected (the centre fielder's, below the pitchers), then
		/// switched to the pitchers (X), a shorter list: its first pitcher is selected and the panel
		/// shows his pitching ratings.
		/// </summary>
		[Fact]
		public void TeamStatsSwitchedToItsPitchersFromALowerRowSelectsTheFirstPitcher()
		{
			using (PlayerRun run = new PlayerRun())
			{
				run.Run("Return\ntap OK\ntap Play\ntap Season\ntap Full Roster\ntap Select\ntap Next\ntap 52 Games\ntap TEAM STATS\ntap CF\nX\n");

				string pitchers = run.Screen.Describe();
				Assert.Contains("/Stat2Title: GS\n", pitchers);
				Assert.Contains("/BarStatLabel1: " + UILocalization.kAttributeMaxStamina.ToUpper() + "\n", pitchers);
				Assert.DoesNotMatch(@"at Game\.PlayerStats", run.GameLog);
			}
		}

		/// <summary>
		/// League Leaders of the American league with a lower row selected (the fortieth of All),
		/// then stepped back to the designated hitters, a shorter list: its first is selected and
		/// the panel shows him.
		/// </summary>
		[Fact]
		public void LeagueLeadersSteppedToAShorterListFromALowerRowSelectsItsFirst()
		{
			using (PlayerRun run = new PlayerRun())
			{
				run.Run("Return\ntap OK\ntap Play\ntap Season\ntap Full Roster\ntap Select\ntap Next\ntap 52 Games\ntap LEAGUE LEADERS\n"
					+ "swipe 1 right\ntap 40\nswipe PositionSwipeMonitor left\n");

				string leaders = run.Screen.Describe();
				Assert.Contains("/CurrentPositionTitle: DH\n", leaders);
				Assert.Contains("/PlayerPosition: DH\n", leaders);
				Assert.DoesNotMatch(@"at Game\.LeagueLeaders", run.GameLog);
			}
		}

		[Fact]
		public void TheRosterPanelShowsAPitchersPitchingLine()
		{
			using (PlayerRun run = new PlayerRun())
			{
				string batter = null;
				run.Run("Return\ntap OK\ntap Manage Rosters\n", (Action)(() => batter = run.Screen.Describe()), "tap NavRosterTypeButtons1\n");
				string pitcher = run.Screen.Describe();

				Assert.Contains("/LeftPanel/PlayerInfo/PlayerPosition: P\n", pitcher);
				Assert.Matches(@"/LeftPanel/PlayerInfo/PitcherStats/EarnedRunAverageValue: \d+\.\d\d\n", pitcher);
				Assert.Matches(@"/JustifiedPitcher/PitcherHandednessValue: [LR]/[LR]\n", pitcher);
				Assert.DoesNotContain("/LeftPanel/PlayerInfo/PlayerStats/", pitcher);
				Assert.DoesNotContain("/JustifiedPlayer/", pitcher);

				Assert.Matches(@"/LeftPanel/PlayerInfo/PlayerStats/BattingAverageValue: \.\d{3}\n", batter);
				Assert.Matches(@"/JustifiedPlayer/PlayerHandednessValue: [LRS]/[LR]\n", batter);
				Assert.DoesNotContain("/LeftPanel/PlayerInfo/PitcherStats/", batter);
				Assert.DoesNotContain("/JustifiedPitcher/", batter);
			}
		}

		/// <summary>The season's home runs of the teams' players, most first.</summary>
		private static List<string> HomeRuns(Season season, IEnumerable<eTeam> teams)
		{
			return teams.SelectMany(t => season.GetTeamPlayerStatsForTeam(t).PlayerStatRecords).Where(r => r != null && r.Id != -1)
				.Select(r => r.GetTotalStat(PlayerStats.eStats.HomeRuns)).OrderByDescending(n => n).Select(n => n.ToString()).ToList();
		}

		/// <summary>A stat column of the list's rows, top to bottom.</summary>
		private static List<string> Column(string screen, string row, int stat)
		{
			return Regex.Matches(screen, "/ScrollView/" + row + "/Stat" + stat + ": (.*)\n").Select(m => m.Groups[1].Value).ToList();
		}
	}
}
