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
	public class SeasonTests : IDisposable
	{
		public void Dispose()
		{
			SeasonSupport.Stop();
		}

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
		/// A runner takes an extra base only when it is free: with runners on third and second
		/// (a single, then a double), every runner who tries makes it; the one on second who tries
		/// while the one on third holds stays on second, so each runner left the bases only by
		/// scoring.
		/// </summary>
		[Fact]
		public void ARunnerTakesAnExtraBaseOnlyWhenItIsFree()
		{
			SeasonSupport.Start();
			NewFranchise(eTeam.Boston);
			SimDataContext sim = GlobalData.Instance.SimDataContext;
			sim.UseDebugStats = true;
			sim.BatterSpeedStat = 100;
			sim.AdvanceAttemptPercent = 0.5f;
			sim.AdvanceSuccessPercent = 10f;
			sim.CanBatterAdvance = true;
			SimScoreboard board = NewScoreboard(eTeam.Atlanta, eTeam.Arizona);
			for (int play = 0; play < 20; play++)
			{
				board.ClearBases();
				board.ProcessHit(1, false);
				board.AdvanceToNextBatter();
				board.ProcessHit(2, false);
				Assert.Equal(2, board.NumRunnersOnBase());
				int runs = board.AwayScore;

				board.RunnerAdvanceCheck();

				Assert.Equal(2, board.NumRunnersOnBase() + board.AwayScore - runs);
				board.AdvanceToNextBatter();
			}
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
		/// the pitchers rest between games, and the franchise's record counts the all-star game as
		/// won by the user's league or lost.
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

			SeasonSupport.CheckStandings(season);
			PlayerStats[] pitchers = Enumerable.Range(0, GlobalData.kTeamCount).SelectMany(t => season.GetTeamPlayerStatsForTeam((eTeam)t).PlayerStatRecords)
				.Where(p => p.Id != -1 && p.MaxStamina > 0f).ToArray();
			Assert.True(pitchers.Sum(p => p.SavedStamina) > 0.8f * pitchers.Sum(p => p.MaxStamina));   // rested between games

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

		/// <summary>
		/// A standalone postseason whose user game was played (its winning, losing and saving
		/// pitchers recorded) and then set up again: no series of the new bracket keeps more
		/// decisions than the games it has played, so the first postseason's decisions do not count
		/// in the pitchers' series records.
		/// </summary>
		[Fact]
		public void ANewPostseasonKeepsNoPitcherDecisionsOfTheLastOne()
		{
			SeasonSupport.Start();
			GlobalData.Instance.GameSetup.GameMode = eGameMode.Postseason;
			Postseason postseason = SeasonSupport.Progress.StandalonePostseason;
			SeasonSupport.Run(postseason.Setup(eTeam.Seattle, GlobalData.kClassicRosterSize, eRosterType.Original));
			postseason.ApplyUserGameResult(new GameResult(true, 3, 2), 1, 2, 3);

			SeasonSupport.Run(postseason.Setup(eTeam.Seattle, GlobalData.kClassicRosterSize, eRosterType.Original));
			var bracket = new List<PostseasonSeries> { postseason.GetSeries(eLeague.None, ePostseasonLevel.WorldSeries, 0) };
			for (int i = 0; i < bracket.Count; i++)
				bracket.AddRange(new[] { bracket[i].ChildSeries1, bracket[i].ChildSeries2 }.Where(c => c != null));
			foreach (PostseasonSeries series in bracket)
			{
				Assert.True(series.WinPitcherIds.Count <= series.GamesPlayed);
				Assert.True(series.LossPitcherIds.Count <= series.GamesPlayed);
				Assert.True(series.SavePitcherIds.Count <= series.GamesPlayed);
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

		/// <summary>
		/// The league leaders screen of a franchise's regular season, for the whole league (as it
		/// opens): it lists the players of the league's teams, ranked from 1.
		/// </summary>
		[Fact]
		public void LeagueLeadersOfTheWholeLeagueListItsPlayers()
		{
			SeasonSupport.Start();
			NewFranchise(eTeam.Boston);
			Engine.SimulateAiGame(eTeam.Atlanta, eTeam.Arizona, eRosterType.Original);
			foreach (string root in new[] { "AudioScripts", "DebugMenu", "BootManager" })        // sounds, the UI root and its prompts
				SeasonSupport.SceneRoot(Path.Combine("Scenes", "Bootstrap", root + ".json"));
			UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Persistent/UITextureManager"));
			TeamAssets.CreateTeamAssets(TeamAssets.kFrontEndTeamAssetFile);
			EngineLoop.Step(0.02f);
			UIScreenViewMgr.Instance.CreateScreen(UIScreenID.eLeagueLeaders, "UIMenuLayer0");
			LeagueLeadersView view = UIScreenFactory.LeagueLeadersViewInstance;
			view.PrimaryDevice = GameFramework.Device.UnityInputDevice1;

			view.FillScrollList();

			LeagueLeadersRenderer[] rows = view.uiObject.GetComponent<LeagueLeadersVariables>().ScrollView.GetComponentsInChildren<LeagueLeadersRenderer>(true);
			Assert.NotEmpty(rows);
			Assert.Equal(Enumerable.Range(1, rows.Length), rows.Select(r => r.Data.RankNumber));
			Assert.All(rows, r => Assert.True(r.Data.PlayerTeam < eTeam.NormalTeamCount));
		}

		/// <summary>
		/// Options saved by a user to the options file and loaded back by a new user of the same
		/// profile keep every value the option screens set.
		/// </summary>
		[Fact]
		public void OptionsSavedAndLoadedKeepTheirValues()
		{
			string folder = SeasonSupport.Start();
			SeasonSupport.Make(kAudioScripts);
			IProfile profile = new BaseProfile("Player", GameFramework.Device.UnityInputDevice1, false, true);
			User user = new User(profile, false, SaveFileFor<Options>(profile, Session.SaveSlot.Options), null, null);
			Options options = user.Options;
			options.FieldingControlScheme = eFielderControlScheme.Modern;
			options.FieldingControlType = eFielderControlType.Assisted;
			options.BaseRunningType = eBaseRunningType.Classic;
			options.BallHeightIndicator = eBallHeightIndicator.Static;
			options.CpuDifficulty = eAiDifficulty.Hard;
			options.FavoriteTeam = eTeam.Texas;
			options.RosterType = eRosterType.Custom;
			options.MusicVolumeValue = 0.25f;
			options.SfxVolumeValue = 0.5f;
			options.VoiceVolumeValue = 0.75f;
			options.IsDay = false;
			options.MobileControlType = eMobileControlType.Hardcore;
			options.HasChoosenMobileInputType = true;
			options.RateMyAppStatus = RateMyAppPopup.RateMyAppStatus.Delayed;
			options.RateMyAppTimerBinary = 1234567890123L;
			options.HasChoosenScreenSize = true;
			options.ScreenSizeSelection = 3;

			user.SaveOptionsData();
			Pump(() => user.SaveFileOptions.HasPendingOperations, user.Execute);
			Assert.True(File.Exists(Path.Combine(folder, Filenames.GetFilename<Options>())));

			User next = new User(profile, false, SaveFileFor<Options>(profile, Session.SaveSlot.Options), null, null);
			next.SaveFileOptions.Load();
			Pump(() => next.SaveFileOptions.HasPendingOperations, next.Execute);
			Options loaded = next.Options;
			Assert.NotSame(options, loaded);
			Assert.Equal(
				new object[] { options.FieldingControlScheme, options.FieldingControlType, options.BaseRunningType, options.BallHeightIndicator, options.CpuDifficulty, options.FavoriteTeam, options.RosterType,
					options.MusicVolumeValue, options.SfxVolumeValue, options.VoiceVolumeValue, options.IsDay, options.MobileControlType, options.HasChoosenMobileInputType, options.RateMyAppStatus,
					options.RateMyAppTimerBinary, options.HasChoosenScreenSize, options.ScreenSizeSelection },
				new object[] { loaded.FieldingControlScheme, loaded.FieldingControlType, loaded.BaseRunningType, loaded.BallHeightIndicator, loaded.CpuDifficulty, loaded.FavoriteTeam, loaded.RosterType,
					loaded.MusicVolumeValue, loaded.SfxVolumeValue, loaded.VoiceVolumeValue, loaded.IsDay, loaded.MobileControlType, loaded.HasChoosenMobileInputType, loaded.RateMyAppStatus,
					loaded.RateMyAppTimerBinary, loaded.HasChoosenScreenSize, loaded.ScreenSizeSelection });
		}

		/// <summary>
		/// A roster the user saves from the current team list goes to the rosters file; a new user
		/// of the same profile loads it back by name with the same teams, and its save date is
		/// the day it was saved.
		/// </summary>
		[Fact]
		public void RosterSavedToAFileAndLoadedBackIsTheSame()
		{
			SeasonSupport.Start();
			IProfile profile = new BaseProfile("Player", GameFramework.Device.UnityInputDevice1, false, true);
			SaveObject<RosterCollection, Game.Version> file = SaveFileFor<RosterCollection>(profile, Session.SaveSlot.Rosters);
			file.Save(new RosterCollection());              // the rosters file of a first start
			Pump(() => file.HasPendingOperations, file.Execute);

			User user = new User(profile, true, null, null, file);
			bool saved = false;
			user.SaveCurrentTeamListAsRoster("My league", eRosterType.Original, () => saved = true);
			Pump(() => !saved || user.SaveFileRosters.HasPendingOperations, user.Execute);

			User next = new User(profile, true, null, null, SaveFileFor<RosterCollection>(profile, Session.SaveSlot.Rosters));
			bool loaded = false;
			next.LoadRoster("My league", () => loaded = true);
			Pump(() => !loaded, next.Execute);

			RBIRoster roster = next.LoadedRoster;
			Assert.NotNull(roster);
			Assert.Equal("My league", roster.Name);
			Assert.Equal(DateTime.Now.Date, roster.SaveDate.Date);
			List<RBITeam> teams = SimulationDataManager.Instance.RBITeamList.RBITeams;
			Assert.Equal(teams.Count, roster.TeamList.Count);
			for (int i = 0; i < teams.Count; i++)
				Assert.Equal(Bytes(teams[i]), Bytes(roster.TeamList[i]));
		}

		/// <summary>
		/// The game progress saved and loaded back keeps the franchise under way and the
		/// achievement counters.
		/// </summary>
		[Fact]
		public void GameProgressSavedAndLoadedKeepsFranchiseAndAchievements()
		{
			SeasonSupport.Start();
			Franchise franchise = NewFranchise(eTeam.Boston);
			Engine.SimulateAiGame(eTeam.Atlanta, eTeam.Arizona, eRosterType.Original);
			franchise.GamesWon = 3;
			User user = GlobalData.Instance.Session.MainUser;
			user.GameProgress.ConsoleAchievement.Achievements[4] = 2;
			IProfile profile = user.Profile;
			SaveObject<GameProgress, Game.Version> file = SaveFileFor<GameProgress>(profile, Session.SaveSlot.GameProgress);
			GameProgress loaded = null;
			file.OnLoadDone += (progress, result, data) => loaded = progress;

			file.Save(user.GameProgress);
			Pump(() => file.HasPendingOperations, file.Execute);
			file.Load();
			Pump(() => file.HasPendingOperations, file.Execute);

			Assert.NotNull(loaded);
			Assert.NotSame(user.GameProgress, loaded);
			Assert.Equal(eTeam.Boston, loaded.Franchise.UserTeam);
			Assert.Equal(3, loaded.Franchise.GamesWon);
			Assert.Equal(Sum(franchise.CurrentSeason.GetTeamPlayerStatsForTeam(eTeam.Atlanta), Stat.AtBats),
				Sum(loaded.Franchise.CurrentSeason.GetTeamPlayerStatsForTeam(eTeam.Atlanta), Stat.AtBats));
			Assert.NotNull(loaded.ConsoleAchievement);
			Assert.Equal(user.GameProgress.ConsoleAchievement.Achievements, loaded.ConsoleAchievement.Achievements);
		}

		/// <summary>
		/// The roster check at start-up with a damaged local roster (offline): it reports that no
		/// update can be fetched, whether the roster file's header is damaged or its one file,
		/// whose length leaves out its 4-byte hash, is 4 bytes short.
		/// </summary>
		[Fact]
		public void RosterCheckWithADamagedLocalRosterReportsTheOfflineError()
		{
			string folder = SeasonSupport.Start();
			byte[] damagedHeader = new byte[Archive.GetHeaderSize(1)];         // one file, hash not matching
			BitConverter.GetBytes(1).CopyTo(damagedHeader, Archive.kFileCountOffset);
			byte[] fileToTheEnd = new byte[damagedHeader.Length + 8];                   // one 8-byte file at the end
			damagedHeader.CopyTo(fileToTheEnd, 0);
			BitConverter.GetBytes(damagedHeader.Length).CopyTo(fileToTheEnd, Archive.GetHeaderSize(0));
			BitConverter.GetBytes(8).CopyTo(fileToTheEnd, Archive.GetHeaderSize(0) + 4);
			BitConverter.GetBytes(GameFramework.Hash.Jenkins96.ComputeHash(fileToTheEnd, 4, damagedHeader.Length - 4)).CopyTo(fileToTheEnd, 0);

			var results = new List<(eRosterUpdateResult, eRosterUpdateError)>();
			RosterUpdateTask.OnRosterResultHandler record = (result, error, valid, device, version, forced) => results.Add((result, error));
			RosterUpdateTask.OnResult += record;
			try
			{
				foreach (byte[] roster in new[] { damagedHeader, fileToTheEnd })
				{
					results.Clear();
					File.WriteAllBytes(Path.Combine(folder, RosterUpdateTask.kRosterFileName), roster);
					RosterUpdateTask task = new RosterUpdateTask(null, false);
					for (int frame = 0; frame < 1000 && task.Execute(0.02f) == GameFramework.Task.Status.Running; frame++)
						EngineLoop.Step(0.02f);
					Assert.Equal(new[] { (eRosterUpdateResult.Error, eRosterUpdateError.NoInternetConnection) }, results);
				}
			}
			finally
			{
				RosterUpdateTask.OnResult -= record;
			}
		}

		private const string kAudioScripts = @"{""name"":""AudioScripts"",""components"":[{""type"":""UnityEngine.NetworkView""},{""type"":""Game.AudioScripts""}],
			""children"":[{""name"":""AudioController"",""components"":[{""type"":""AudioController"",""fields"":{""AudioCategories"":[{""Name"":""Music"",""Volume"":1.0},{""Name"":""Gameplay"",""Volume"":1.0},{""Name"":""VO"",""Volume"":1.0}]}}]}]}";

		/// <summary>A save file of the profile, made as the session makes it.</summary>
		private static SaveObject<T, Game.Version> SaveFileFor<T>(IProfile profile, Session.SaveSlot slot) where T : new()
		{
			return new SaveObject<T, Game.Version>(GlobalData.Instance.SaveVersion, Filenames.GetFilename<T>(), (int)slot, "RBIBaseball",
				UILocalization.kSaveDataTitle, UILocalization.kSaveDataProgressSubTitle, profile, true, new byte[Session.kFileMaxSize], Session.kFileMaxSize);
		}

		/// <summary>Runs frames, with the save code's execute, while the condition holds.</summary>
		private static void Pump(Func<bool> pending, Action execute)
		{
			for (int frame = 0; frame < 1000 && pending(); frame++)
			{
				execute();
				EngineLoop.Step(0.02f);
			}
			Assert.False(pending());
		}

		private static byte[] Bytes(RBITeam team)
		{
			byte[] buffer = new byte[RBITeam.GetObjectSize()];
			int length = team.SerializeToBuffer(ref buffer, 0);
			return buffer.Take(length).ToArray();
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
