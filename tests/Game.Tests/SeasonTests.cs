using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Game;
using Game.SaveGame;
using GameFramework.Profile;
using GameFramework.SaveGame;
using UnityEngine;
using Xunit;
using HitResult = Game.SimEngine.HitResultType;
using Stat = Game.PlayerStats.eStats;

namespace Game.Tests
{
	/// <summary>
	/// The season, simulation, roster and save jobs, through the first commit's code on the shipped
	/// data (SeasonSupport brings the managers up); where a rule needs one outcome, the simulation's
	/// own tables (SimDataContext) are set to give it.
	/// </summary>
	[Collection("Engine")]
	public class SeasonTests
	{
		private static SimEngine Engine { get { return GlobalData.Instance.GameSetup.SimGameEngine; } }

		private static Franchise NewFranchise(eTeam userTeam, eSeasonType seasonType = eSeasonType.Short)
		{
			GlobalData.Instance.GameSetup.GameMode = eGameMode.Franchise;
			Franchise franchise = SeasonSupport.Progress.Franchise;
			franchise.Setup(seasonType, userTeam, eRosterType.Original, GlobalData.kDefaultRosterSize);
			franchise.InitStats(GlobalData.kDefaultRosterSize);
			return franchise;
		}

		private static int Sum(TeamPlayerStats stats, Stat stat)
		{
			return stats.PlayerStatRecords.Where(r => r != null && r.Id != -1).Sum(r => r.GetTotalStat(stat));
		}

		/// <summary>Every result row of the hit tables gives the results with these weights, and
		/// no batter's power or speed changes them.</summary>
		private static void SetOutcomes(SimDataContext sim, params (HitResult result, int weight)[] weights)
		{
			int[] row = new int[(int)HitResult.Count];
			foreach (var w in weights)
				row[(int)w.result] = w.weight;
			sim.BatterWithRunnersPoorResults = sim.BatterWithRunnersOkResults = sim.BatterWithRunnersGoodResults = row;
			sim.BatterNoRunnersPoorResults = sim.BatterNoRunnersOkResults = sim.BatterNoRunnersGoodResults = row;
			sim.PitcherWithRunnersPoorResults = sim.PitcherWithRunnersOkResults = sim.PitcherWithRunnersGoodResults = row;
			sim.PitcherNoRunnersPoorResults = sim.PitcherNoRunnersOkResults = sim.PitcherNoRunnersGoodResults = row;
			sim.BatterPowerThreshold1 = sim.BatterPowerThreshold2 = sim.BatterPowerThreshold3 = 1000f;
			sim.BatterSpeedThreshold1 = sim.BatterSpeedThreshold2 = sim.BatterSpeedThreshold3 = 1000f;
		}

		/// <summary>
		/// SimulateAiGame: each side's runs are the runs its batters scored and the runs its
		/// opponents' pitchers gave up, and the winner has more; over the games played, home runs
		/// happen, so a home run's own run is counted.
		/// </summary>
		[Fact]
		public void SimulatedGameBoxScoreAddsUp()
		{
			SeasonSupport.Start();
			Season season = NewFranchise(eTeam.Boston).CurrentSeason;
			int homeRuns = 0;
			for (int game = 0; game < 12; game++)
			{
				eTeam home = (eTeam)game, away = (eTeam)(29 - game);
				TeamPlayerStats homeStats = season.GetTeamPlayerStatsForTeam(home), awayStats = season.GetTeamPlayerStatsForTeam(away);
				int[] before = { Sum(homeStats, Stat.Runs), Sum(awayStats, Stat.Runs), Sum(homeStats, Stat.RunsAgainst), Sum(awayStats, Stat.RunsAgainst), Sum(homeStats, Stat.HomeRuns) + Sum(awayStats, Stat.HomeRuns) };

				LWGameScore score = Engine.SimulateAiGame(home, away, eRosterType.Original);

				int homeScore = score.GetTeamRuns(TeamSide.Home), awayScore = score.GetTeamRuns(TeamSide.Away);
				Assert.Equal(homeScore, Sum(homeStats, Stat.Runs) - before[0]);
				Assert.Equal(awayScore, Sum(awayStats, Stat.Runs) - before[1]);
				Assert.Equal(awayScore, Sum(homeStats, Stat.RunsAgainst) - before[2]);
				Assert.Equal(homeScore, Sum(awayStats, Stat.RunsAgainst) - before[3]);
				Assert.True(score.GetTeamRuns(score.WinningSide) > score.GetTeamRuns(score.WinningSide.OtherSide()));
				homeRuns += Sum(homeStats, Stat.HomeRuns) + Sum(awayStats, Stat.HomeRuns) - before[4];
			}
			Assert.True(homeRuns > 0);
		}

		/// <summary>
		/// A walk moves only the forced runners and is no hit: with walks and strikeouts only and
		/// every runner on first stealing second, a side steals at most once an inning (second
		/// base then stays taken), and every out is a strikeout or a runner caught stealing (the
		/// inning's hit cap never turns an at-bat into an out).
		/// </summary>
		[Fact]
		public void WalksMoveOnlyForcedRunnersAndAreNoHits()
		{
			SeasonSupport.Start();
			Season season = NewFranchise(eTeam.Boston).CurrentSeason;
			SimDataContext sim = GlobalData.Instance.SimDataContext;
			SetOutcomes(sim, (HitResult.Walk, 75), (HitResult.StrikeOut, 25));
			sim.StealAttributeThreshold1 = sim.StealAttributeThreshold2 = sim.StealAttributeThreshold3 = 0;
			sim.StealAttemptPercent1 = 1000f;
			sim.StealSuccessPercent = 100000f;

			Engine.SimulateAiGame(eTeam.Atlanta, eTeam.Arizona, eRosterType.Original);

			foreach (var (batting, fielding) in new[] { (eTeam.Atlanta, eTeam.Arizona), (eTeam.Arizona, eTeam.Atlanta) })
			{
				TeamPlayerStats offense = season.GetTeamPlayerStatsForTeam(batting), defense = season.GetTeamPlayerStatsForTeam(fielding);
				int outs = Sum(offense, Stat.StrikeOuts) + Sum(offense, Stat.CaughtStealing);
				Assert.Equal(outs, Sum(defense, Stat.OutsRecorded));
				Assert.True(Sum(offense, Stat.Walks) > sim.MaxHitsPerInning);
				Assert.True(Sum(offense, Stat.StolenBases) <= outs / 3 + 1 + Sum(offense, Stat.CaughtStealing));
			}
		}

		/// <summary>
		/// A double or triple on an error moves every runner, the batter included, once: no
		/// batter scores more runs than the times he reached base.
		/// </summary>
		[Fact]
		public void ErrorOnADoubleOrTriplePutsTheBatterOnOneBase()
		{
			SeasonSupport.Start(3);
			Season season = NewFranchise(eTeam.Boston).CurrentSeason;
			SimDataContext sim = GlobalData.Instance.SimDataContext;
			SetOutcomes(sim, (HitResult.Double, 40), (HitResult.Triple, 20), (HitResult.StrikeOut, 40));
			sim.ErrorChancePercent = 100f;

			LWGameScore score = Engine.SimulateAiGame(eTeam.Atlanta, eTeam.Arizona, eRosterType.Original);

			foreach (eTeam team in new[] { eTeam.Atlanta, eTeam.Arizona })
			{
				foreach (PlayerStats batter in season.GetTeamPlayerStatsForTeam(team).PlayerStatRecords.Where(r => r != null && r.Id != -1))
					Assert.True(batter.GetTotalStat(Stat.Runs) <= batter.GetTotalStat(Stat.Hits) + batter.GetTotalStat(Stat.Walks));
			}
			Assert.Equal(score.GetTeamRuns(TeamSide.Home), Sum(season.GetTeamPlayerStatsForTeam(eTeam.Atlanta), Stat.Runs));
		}

		/// <summary>
		/// The save goes by the lead a reliever takes over: one who comes in 10 runs up (as the
		/// closer, or for a tired starter) and gets one out earns none; a closer who comes in 2 up
		/// and finishes the inning earns it.
		/// </summary>
		[Fact]
		public void SaveDependsOnTheLeadAtTheRelieversEntry()
		{
			SeasonSupport.Start();
			NewFranchise(eTeam.Boston);
			foreach (var (lead, closerOuts, saves, closerComesIn) in new[] { (10, 1, 0, true), (10, 1, 0, false), (2, 3, 1, true) })
			{
				SimScoreboard board = NewScoreboard(eTeam.Atlanta, eTeam.Arizona);
				board.Outs = 3;
				board.ChangeSides();                        // bottom of the first: the home side bats
				board.UpdateScore(lead);
				board.Outs = 3;
				board.ChangeSides();                        // top of the second: the home side fields
				PlayerStats starter = board.GetCurrentPitcher()._stats;
				starter.UpdatePlayerStat(Stat.OutsRecorded, PlayerStats.eStatUpdateMode.eSimulated, 15);
				if (closerComesIn)
					board.SubInCloser();
				else
				{
					starter.SavedStamina = 0f;
					Assert.True(board.PitcherStaminaSubCheck());
				}
				PlayerStats closer = board.GetCurrentPitcher()._stats;
				Assert.NotSame(starter, closer);
				closer.UpdatePlayerStat(Stat.OutsRecorded, PlayerStats.eStatUpdateMode.eSimulated, closerOuts);

				board.SetPostGameStats();

				Assert.Equal(1, starter.GetTotalStat(Stat.Wins));
				Assert.Equal(saves, closer.GetTotalStat(Stat.Saves));
			}
		}

		/// <summary>
		/// A franchise season simulated from its first user game through the all-star day: in the
		/// standings, every team's wins plus losses are the games it was scheduled to have played
		/// (the AI games up to the user's next game included), the league's wins equal its losses,
		/// and the franchise's record counts the all-star game as won by the user's league or lost.
		/// </summary>
		[Fact]
		public void SeasonSimulatedToADayUpdatesTheStandings()
		{
			SeasonSupport.Start();
			eTeam user = eTeam.Houston;
			Franchise franchise = NewFranchise(user);
			Season season = franchise.CurrentSeason;
			GameSchedule allStar = season.UserSchedule.First(g => g.IsAllStarGame);

			SeasonSupport.Run(season.SimToFirstUserGame());
			SeasonSupport.Run(season.SimToSeasonDay(allStar.Date.DayOfYear));

			GameSchedule next = season.NextGame;
			List<GameSchedule> league = SimulationDataManager.Instance.CYVERASchedule.GetLeagueSchedule(eSeasonType.Short);
			int wins = 0, losses = 0;
			foreach (eLeague l in new[] { eLeague.American, eLeague.National })
			{
				foreach (StandingsEntry entry in season.GenerateStandings(l).SelectMany(division => division))
				{
					int scheduled = league.Count(g => !g.IsAllStarGame && (g.HomeTeam == entry.Team || g.AwayTeam == entry.Team)
						&& (g.HomeTeam == user || g.AwayTeam == user ? g.Date < next.Date : g.Date.DayOfYear <= next.Date.DayOfYear));
					Assert.Equal(scheduled, entry.Record.Wins + entry.Record.Losses);
					wins += entry.Record.Wins;
					losses += entry.Record.Losses;
				}
			}
			Assert.Equal(wins, losses);

			WinLossRecord userRecord = season.GetWinLossRecord(user);
			bool allStarWon = season.AllStarGameWinner == user.GetLeague();
			Assert.Equal(userRecord.Wins + (allStarWon ? 1 : 0), franchise.GamesWon);
			Assert.Equal(userRecord.Losses + (allStarWon ? 0 : 1), franchise.GamesLost);
		}

		/// <summary>
		/// In a franchise's postseason a simulated game starts from the players' playoff records:
		/// with every pitcher worn out at the end of the regular season, the playoff pitchers who
		/// never pitched are still fully rested (their playoff records start full).
		/// </summary>
		[Fact]
		public void FranchisePostseasonGamesStartFromThePlayoffRecords()
		{
			SeasonSupport.Start();
			Season season = NewFranchise(eTeam.Boston).CurrentSeason;
			for (eTeam team = eTeam.Arizona; team < eTeam.NormalTeamCount; team++)
			{
				WinLossRecord record = season.GetWinLossRecord(team);
				record.Wins = team == eTeam.Boston ? 40 : 14 + (int)team;
				record.Losses = SeasonTypeExt.GetLength(eSeasonType.Short) - record.Wins;
				foreach (PlayerStats player in season.GetTeamPlayerStatsForTeam(team).PlayerStatRecords)
					player.SavedStamina = 0f;
			}
			SeasonSupport.Run(season.SetupPostseason());
			Assert.True(season.Completed);
			SeasonSupport.Run(season.SimCurrentUserGame());

			int rested = 0;
			foreach (eTeam team in season.Postseason.GetPlayoffTeams().Where(t => season.Postseason.GetTotalGamesPlayed(t) > 0))
			{
				foreach (PlayerStats pitcher in season.Postseason.GetPlayoffTeamPlayerStatsForTeam(team).PlayerStatRecords
					.Where(p => p.Id != -1 && p.MaxStamina > 0f && p.GetTotalStat(Stat.PitcherGames) == 0))
				{
					Assert.Equal(pitcher.MaxStamina, pitcher.SavedStamina);
					rested++;
				}
			}
			Assert.True(rested > 0);
		}

		/// <summary>
		/// A simulated game plays the roster type it is given, whatever roster the user's options
		/// name: with the options on the downloaded rosters, where Atlanta's team is another one,
		/// Atlanta's game still fields Atlanta's original players.
		/// </summary>
		[Fact]
		public void SimulatedGamePlaysTheRosterTypeItIsGiven()
		{
			SeasonSupport.Start();
			Season season = NewFranchise(eTeam.Boston).CurrentSeason;
			SimulationDataManager data = SimulationDataManager.Instance;
			data.SetRBITeam(eTeam.Atlanta, eRosterType.Current, data.GetRBITeam(eTeam.Boston, eRosterType.Current));
			GlobalData.Instance.Session.MainUser.Options.RosterType = eRosterType.Current;

			Engine.SimulateAiGame(eTeam.Atlanta, eTeam.Arizona, eRosterType.Original);

			Assert.True(Sum(season.GetTeamPlayerStatsForTeam(eTeam.Atlanta), Stat.AtBats) > 0);
			Assert.Equal(0, Sum(season.GetTeamPlayerStatsForTeam(eTeam.Boston), Stat.AtBats));
		}

		/// <summary>
		/// Standalone postseasons, a short-roster one and then a full-roster one, played to the
		/// end: every series ends as soon as a side has the wins its round needs, its winner goes
		/// on to the next round, and the user's games are prepared as nine-inning games.
		/// </summary>
		[Fact]
		public void PostseasonSeriesEndWhenASideHasTheWinsItNeeds()
		{
			SeasonSupport.Start();
			GlobalData.Instance.GameSetup.GameMode = eGameMode.Postseason;
			Postseason postseason = SeasonSupport.Progress.StandalonePostseason;
			foreach (int rosterSize in new[] { GlobalData.kClassicRosterSize, GlobalData.kFullRosterSize })
			{
				SeasonSupport.Run(postseason.Setup(eTeam.Seattle, rosterSize, eRosterType.Original));
				postseason.PrepareGame(false);
				Assert.Equal(9, GlobalData.Instance.GameSetup.NbInnings);
				while (!postseason.EntireSeasonComplete)
					SeasonSupport.Run(postseason.SimCurrentUserGame());

				PostseasonSeries worldSeries = postseason.GetSeries(eLeague.None, ePostseasonLevel.WorldSeries, 0);
				int played = CheckSeries(worldSeries);
				Assert.Equal(played, Enumerable.Range(0, GlobalData.kTeamCount).Sum(t => postseason.GetTotalGamesPlayed((eTeam)t)) / 2);
			}
		}

		/// <summary>Checks a finished series and the rounds below it; returns their games.</summary>
		private static int CheckSeries(PostseasonSeries series)
		{
			int needed = series.Level.WinsNeeded();
			int winnerWins = series.GetWins(series.Winner);
			eTeam loser = series.Winner == series.HomeFieldAdvantageTeam ? series.OtherTeam : series.HomeFieldAdvantageTeam;
			Assert.True(series.IsComplete);
			Assert.Equal(needed, winnerWins);
			Assert.True(series.GetWins(loser) < needed);
			Assert.Equal(series.GamesPlayed, winnerWins + series.GetWins(loser));
			int games = series.GamesPlayed;
			foreach (PostseasonSeries child in new[] { series.ChildSeries1, series.ChildSeries2 }.Where(c => c != null))
			{
				games += CheckSeries(child);
				Assert.True(child.Winner == series.HomeFieldAdvantageTeam || child.Winner == series.OtherTeam);
			}
			return games;
		}

		/// <summary>A scoreboard ready to play, its lineups set up as SimEngine.InitLineups sets them.</summary>
		private static SimScoreboard NewScoreboard(eTeam home, eTeam away)
		{
			SimScoreboard board = new SimScoreboard(GlobalData.Instance.SimDataContext);
			board.PrepareForGame(home, away);
			board.PreparePitchers(eRosterType.Original, TeamSide.Home);
			board.PreparePitchers(eRosterType.Original, TeamSide.Away);
			bool dh = SimulationDataManager.Instance.GetCYVERATeamInfo(home).UsesDH;
			foreach (TeamSide side in new[] { TeamSide.Home, TeamSide.Away })
			{
				eTeam team = board.GetTeam(side);
				PlayerData starter = (side == TeamSide.Home ? board.HomePitcherList : board.AwayPitcherList)[0];
				RBITeam.RosterData roster = SimulationDataManager.Instance.GetRBITeam(team, eRosterType.Original).GetRosterData(dh, starter.ThrowSide, GlobalData.kDefaultRosterSize);
				board.LineupCards[(int)side] = new LineupCard(dh, eRosterType.Original, roster, side);
				board.LineupCards[(int)side].ReplacePitcher(starter, team);
				board.TeamPlayerGameStats[(int)side] = new TeamPlayerStats(GlobalData.kDefaultMaxPlayersPerTeam);
				board.TeamPlayerGameStats[(int)side].InitLineupStats(team, roster, eRosterType.Original, dh);
			}
			return board;
		}
	}
}
