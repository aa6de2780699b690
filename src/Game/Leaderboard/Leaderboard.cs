/*
 * Updates the leaderboard after a game. RecordStats picks the local human side and checks the
 * guest and parental rules. For ranked games it then chains RecordHeroStats and RetrieveStats.
 * RetrieveStats fetches the user's existing Wins board, OnStatsRetrieved adds the last game's
 * totals to it and recomputes the rates, and RecordStats(stats, user) uploads the result. All
 * coroutines run on the GlobalData instance.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using static Game.LeaderboardData;
using GameFramework;


namespace Game.Leaderboard
{
	public class Leaderboard
	{
		/// <summary>
		/// This value is passed to Core.IsRestrictedByParentalControl, which as shown always
		/// returns false, so that check never blocks.
		/// </summary>
		public const int kMinimalAgeRequirement = 6;

		/// <summary>
		/// With fewer than this many wins and losses combined, the rate fields are replaced by
		/// infinite sentinel values.
		/// </summary>
		public const int minNumberOfPlayForAvg = 10;
		public const int kInningsNeededToRecordWin = 5;
	
		//suppressing cs0429!
		#pragma warning disable 429
		public static void RecordStats()
		{	
			// Nothing is recorded in trial mode.
			if(!Singleton<GameContentAcessibilityManager>.Instance.IsTrialMode)
			{	
				GameSetup setup = ManagerSingleton<GlobalData>.Instance.GameSetup;
				TeamSide teamSide;
				if(setup.GameMode == eGameMode.Ranked)
				{
					// In a ranked game, Home is recorded when the Away user's device equals
					// Device.LocalUserCount; otherwise Away is recorded.
					teamSide = setup.GetUser(TeamSide.Away).Device == Device.LocalUserCount ?  TeamSide.Home : TeamSide.Away;
				}
				else
				{
					bool hasAi = setup.GetUser(TeamSide.Home).Device == Device.Ai;
					bool otherHasAi = setup.GetUser(TeamSide.Away).Device == Device.Ai;
					// In other modes a game with no AI side records nothing. When Home is AI, Away
					// is recorded; otherwise Home is recorded. If both sides are AI, Away is
					// recorded.
					if(!otherHasAi && !hasAi) return;
					teamSide = hasAi ? TeamSide.Away : TeamSide.Home;
				}
				
				User user = setup.GetUser(teamSide);
				
				// Only the main user with a non-guest profile gets stats recorded. Non-ranked
				// games run only RecordHeroStats, which ends at once.
				if(user.IsMainUser && user.Profile.IsGuest == false )
				{
					//check if the minimal age requirement for this service is allowed
					if(Core.IsRestrictedByParentalControl(kMinimalAgeRequirement))
					{
						Core.MessageBox(UILocalization.kOnlineDisabledTitle, UILocalization.kOnlineDisabledParentalControls);
						return;
					}
					if(setup.GameMode == eGameMode.Ranked)
						ManagerSingleton<GlobalData>.Instance.StartCoroutine( RecordHeroStatsThenRetrieveStats(teamSide, user) );
					else
						ManagerSingleton<GlobalData>.Instance.StartCoroutine( RecordHeroStats(user, teamSide) );
				}
			}
		}

		/// <summary>
		/// Turns the fetching-leaderboard icon on the tagged menu view on or off, and in the same
		/// step deactivates or reactivates UI focus, so input stays blocked while fetching.
		/// </summary>
		static void DisableInputForLoading(bool disable)
		{
			if(disable)
			{
				//show fetching leaderboards screen... 
				IndependantMenuView leaderboardScreen = GameObject.FindGameObjectWithTag("UIIndependantMenu").GetComponentInChildren<IndependantMenuView>();
				leaderboardScreen.ShowFetchingLeaderboardIcon(true);
				UIScreenViewMgr.Instance.FocusController.Deactivate();
			}
			else
			{
				IndependantMenuView leaderboardScreen = GameObject.FindGameObjectWithTag("UIIndependantMenu").GetComponentInChildren<IndependantMenuView>();
				leaderboardScreen.ShowFetchingLeaderboardIcon(false);
				UIScreenViewMgr.Instance.FocusController.Activate();
			}
		}

		/// <summary>
		/// Yielding on StartCoroutine waits for that coroutine to finish, so the retrieve starts
		/// only after the record step has completed.
		/// </summary>
		public static IEnumerator RecordHeroStatsThenRetrieveStats(TeamSide teamSide, User user)
		{
			yield return ManagerSingleton<GlobalData>.Instance.StartCoroutine( RecordHeroStats(user, teamSide) );
			yield return ManagerSingleton<GlobalData>.Instance.StartCoroutine( RetrieveStats(teamSide, user));
		}

		/// <summary>
		/// Uploads the given stats as they are, without merging in any game results.
		/// </summary>
		public static void RecordInitialStats(LeaderboardData stats, User user)
		{
			ManagerSingleton<GlobalData>.Instance.StartCoroutine(RecordStats(stats, user));
		}

		static IEnumerator RetrieveStats(TeamSide teamSide, User user)
		{
			// When the user is not signed in, this does nothing and shows no message.
			if(Core.IsUserSignedIn((uint)user.Device, true))
			{
				//check if the minimal age requirement for this service is allowed
				if(Core.IsRestrictedByParentalControl(kMinimalAgeRequirement))
				{
					Core.MessageBox(UILocalization.kOnlineDisabledTitle, UILocalization.kOnlineDisabledParentalControls);
					yield break;
				}
				yield return ManagerSingleton<GlobalData>.Instance.StartCoroutine(ContinueRetrieveStats(teamSide, user));
			}
		}

		static IEnumerator ContinueRetrieveStats (TeamSide teamSide, User user)
		{
			LeaderboardData playerStats = new LeaderboardData();
			RetrieveUserStatsTask task = new RetrieveUserStatsTask((uint)user.Device, LeaderboardData.eBoardId.Wins, false);
			// Execute returns 0 while the task is still running. The coroutine polls it once per
			// frame, passing the frame's deltaTime.
			while(task.Execute(Time.deltaTime) == 0)
			{
				yield return 0;
			}
			// On failure, the sign-in state is checked again to choose between a service error and
			// a signed-out message.
			if(task.Status != GameFramework.Task.Status.Succeeded)
			{
				if(Core.IsUserSignedIn((uint)user.Device, true))
				{
					Core.MessageBox(UILocalization.kErrorTitle, UILocalization.kWarningServiceUnavailable);
				}
				else
				{
					Core.MessageBox(UILocalization.kSignedOut_Title, UILocalization.kSignedOut_NoLeaderboards);
				}
			}
			else
			{
				playerStats = task.Stats;
			}
			// The status is copied before Dispose, and the merge goes ahead only if the task
			// succeeded.
			GameFramework.Task.Status status = task.Status;
			task.Dispose();
			task = null;
			if(status == GameFramework.Task.Status.Succeeded)
			{
				OnStatsRetrieved(playerStats, teamSide, user);
			}
		}

		static void OnStatsRetrieved(LeaderboardData stats, TeamSide teamSide, User user)
		{
			// Takes the cumulative board values in stats, fetched from the server, and adds this
			// game's results for the recorded side.
			GameStatistic gameStats = ManagerSingleton<GlobalData>.Instance.LastGameStatistics;
			TeamPlayerStats playerStats = ManagerSingleton<GlobalData>.Instance.GameSetup.GetTeamPlayerStats(teamSide);
		
			PlayerStats totalStats = new PlayerStats();
			// totalStats first holds the sum of every player record on that side for this game.
			totalStats.InitRecord(kInningsNeededToRecordWin, 7f);

			for(int i=0; i<playerStats.PlayerStatRecords.Length; i++)
			{
				totalStats.UpdatePlayerStats(playerStats.PlayerStatRecords[i], PlayerStats.eStatUpdateMode.eNormal, true);
			}
						
			stats.FavTeam = (int)ManagerSingleton<GlobalData>.Instance.Session.MainUser.Options.FavoriteTeam;
			// Games
			
			int gameWins = gameStats.GetPitchingResult(teamSide).Wins;
			int gameLosses = gameStats.GetPitchingResult(teamSide).Losses;
			//Hack... rigged games return 1 and 1, pseudo correct in the player perspective.. ranked games never return bth 1 for wins and losses.
			stats.Wins += Mathf.Min(gameWins,  1);
			stats.Losses += Mathf.Min(gameLosses,  1);
			// For example, 6 wins and 4 losses give 0.6. With no games at all, the value is 0
			// instead of a division by zero.
			stats.WinPer = stats.Wins + stats.Losses != 0 ? ((double)stats.Wins) / (stats.Wins + stats.Losses) : 0; 
			// The streak goes up first and is then reset only if losses exceed wins, so a game
			// with equal counts, such as 0 and 0, still extends the streak.
			stats.WinStreak++;
			if(gameLosses > gameWins)
			{
				stats.WinStreak = 0;
			}
			stats.Runs += totalStats.GetTotalStat(PlayerStats.eStats.Runs);
			// Each counter follows the same pattern: the game total is added to the cumulative
			// value, and that cumulative value is written back into totalStats. This way the
			// derived rates below are computed over the whole record, so these writes must come
			// before those calls.
			totalStats.SetPlayerStat(PlayerStats.eStats.Runs, PlayerStats.eStatUpdateMode.eNormal, (int)stats.Runs);
			
			stats.Hits += totalStats.GetTotalStat(PlayerStats.eStats.Hits);
			totalStats.SetPlayerStat(PlayerStats.eStats.Hits, PlayerStats.eStatUpdateMode.eNormal, (int)stats.Hits);
			
			stats.Doubles += totalStats.GetTotalStat(PlayerStats.eStats.Doubles);
			totalStats.SetPlayerStat(PlayerStats.eStats.Doubles, PlayerStats.eStatUpdateMode.eNormal, (int)stats.Doubles);
			
			stats.Triples += totalStats.GetTotalStat(PlayerStats.eStats.Triples);
			totalStats.SetPlayerStat(PlayerStats.eStats.Triples, PlayerStats.eStatUpdateMode.eNormal, (int)stats.Triples);
			
			stats.HomeRuns += totalStats.GetTotalStat(PlayerStats.eStats.HomeRuns);
			totalStats.SetPlayerStat(PlayerStats.eStats.HomeRuns, PlayerStats.eStatUpdateMode.eNormal, (int)stats.HomeRuns);
			
			stats.Walks += totalStats.GetTotalStat(PlayerStats.eStats.Walks);
			totalStats.SetPlayerStat(PlayerStats.eStats.Walks, PlayerStats.eStatUpdateMode.eNormal, (int)stats.Walks);
			
			stats.StolenBases += totalStats.GetTotalStat(PlayerStats.eStats.StolenBases);
			totalStats.SetPlayerStat(PlayerStats.eStats.StolenBases, PlayerStats.eStatUpdateMode.eNormal, (int)stats.StolenBases);
			
			stats.CaughtStealing += totalStats.GetTotalStat(PlayerStats.eStats.CaughtStealing);
			totalStats.SetPlayerStat(PlayerStats.eStats.CaughtStealing, PlayerStats.eStatUpdateMode.eNormal, (int)stats.CaughtStealing);
			
			stats.AtBats += totalStats.GetTotalStat(PlayerStats.eStats.AtBats);		
			totalStats.SetPlayerStat(PlayerStats.eStats.AtBats, PlayerStats.eStatUpdateMode.eNormal, (int)stats.AtBats);
			
			stats.EarnedRuns += totalStats.GetTotalStat(PlayerStats.eStats.EarnedRuns);
			totalStats.SetPlayerStat(PlayerStats.eStats.EarnedRuns, PlayerStats.eStatUpdateMode.eNormal, (int)stats.EarnedRuns);
			
			// The board field names differ from the stat names here: Strikeouts takes
			// StrikeOutsThrown, Outs takes OutsRecorded, and HitsByPitch takes HitByPitch.
			stats.Strikeouts += totalStats.GetTotalStat(PlayerStats.eStats.StrikeOutsThrown);
			totalStats.SetPlayerStat(PlayerStats.eStats.StrikeOutsThrown, PlayerStats.eStatUpdateMode.eNormal, (int)stats.Strikeouts);
			
			stats.Outs += totalStats.GetTotalStat(PlayerStats.eStats.OutsRecorded);
			totalStats.SetPlayerStat(PlayerStats.eStats.OutsRecorded, PlayerStats.eStatUpdateMode.eNormal, (int)stats.Outs);
			
			stats.HitsAgainst += totalStats.GetTotalStat(PlayerStats.eStats.HitsAgainst);
			totalStats.SetPlayerStat(PlayerStats.eStats.HitsAgainst, PlayerStats.eStatUpdateMode.eNormal, (int)stats.HitsAgainst);
			
			stats.WalksAgainst += totalStats.GetTotalStat(PlayerStats.eStats.WalksAgainst);
			totalStats.SetPlayerStat(PlayerStats.eStats.WalksAgainst, PlayerStats.eStatUpdateMode.eNormal, (int)stats.WalksAgainst);
			
			stats.HitsByPitch += totalStats.GetTotalStat(PlayerStats.eStats.HitByPitch);
			totalStats.SetPlayerStat(PlayerStats.eStats.HitByPitch, PlayerStats.eStatUpdateMode.eNormal, (int)stats.HitsByPitch);
			
			stats.SacFly += totalStats.GetTotalStat(PlayerStats.eStats.SacFly);
			totalStats.SetPlayerStat(PlayerStats.eStats.SacFly, PlayerStats.eStatUpdateMode.eNormal, (int)stats.SacFly);
			
			// totalStats now holds cumulative totals, so innings pitched, AVG, ERA, SLG and WHIP
			// are computed over the whole record and not just this game.
			stats.InningsPitched = totalStats.GetInningsPitched();
			stats.AVG = totalStats.GetAVG();
			stats.ERA = totalStats.GetERA();
			stats.SluggingPer = totalStats.GetSLG();
			stats.Whip = totalStats.GetWHIP();

			// For example, 6 wins and 3 losses make 9, which is below 10. The rates where a larger
			// value is better get negative infinity; ERA and WHIP get positive infinity.
			if(stats.Wins+stats.Losses < minNumberOfPlayForAvg)
			{
				//Invalid value for post seasons
				//Only record avg once the user has drft significant seasons
				stats.WinPer = double.NegativeInfinity;
				stats.AVG = double.NegativeInfinity;
				stats.SluggingPer = double.NegativeInfinity;
				stats.ERA = double.PositiveInfinity;
				stats.Whip = double.PositiveInfinity;
			}


			// Tell the community about our stats
			ManagerSingleton<GlobalData>.Instance.StartCoroutine(RecordStats(stats, user));


		}
		
		
		/// <summary>
		/// Uploads stats by polling the task once per frame, shows a message on failure, and always
		/// disposes the task.
		/// </summary>
		static IEnumerator RecordStats(LeaderboardData stats, User user)
		{
			RecordStatsTask task = new RecordStatsTask((uint)user.Device, stats, false);
			while(task.Execute(Time.deltaTime) == 0)
			{
				yield return 0;
			}
			if(task.Status != GameFramework.Task.Status.Succeeded)
			{
				if(Core.IsUserSignedIn((uint)user.Device, true))
				{
					Core.MessageBox(UILocalization.kErrorTitle, UILocalization.kWarningServiceUnavailable);
				}
				else
				{
					Core.MessageBox(UILocalization.kSignedOut_Title, UILocalization.kSignedOut_NoLeaderboards);
				}
			}
			task.Dispose();
			task = null;
		}

		/// <summary>
		/// This ends at once, so in the ranked chain RetrieveStats starts right away.
		/// </summary>
		static IEnumerator RecordHeroStats(User user, TeamSide teamSide)
		{
			yield break;
		}
	}
}
