using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Player;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// The season job from the start program, as a user runs it: typed input takes the start menu
	/// to a new franchise's season hub, simulates the user's next game from the hub, then from the
	/// calendar every game up to a later day, and comes back to the hub.
	/// </summary>
	[Collection("Engine")]
	public class SeasonJobTests
	{
		[Fact]
		public void TypedInputStartsAFranchiseAndSimulatesItsDays()
		{
			Forget();
			string dataPath = Path.Combine(Path.GetTempPath(), "player-season-test-" + Guid.NewGuid().ToString("N"));
			StringWriter output = new StringWriter();
			try
			{
				StringReader input = new StringReader("Return\ntap OK\ntap Play\ntap Season\ntap Classic Roster\ntap Select\ntap Next\ntap 52 Games\n"
					+ "tap Simulate Game\ntap Confirm\nshow\ntap CalendarSection\ntap 20\ntap Confirm\ntap Back\n");
				int code = Program.Run(new[] { "--data-path", dataPath, "--frames", "9000" }, input, output);

				string log = output.ToString().Replace("\r\n", "\n");
				Assert.Equal(0, code);
				Assert.Contains("[GameFlow] eNewFranchiseContext\n[GameFlow] eSeasonHubContext\n", log);
				Assert.Contains("[GameFlow] eFranchiseCalendarContext\n[GameFlow] eSeasonHubContext\n", log);
				GameScreen screen = new GameScreen();
				Assert.Equal("eSeasonHubContext", screen.GameFlowContext);
				// After the hub's own sim the user's record shows one game.
				string afterHubSim = log.Substring(0, log.IndexOf("[GameFlow] eFranchiseCalendarContext"));
				Assert.Matches("M_SeasonHubPrefab\\(Clone\\)/LabelsToLocalize6: (1-0|0-1)\n", afterHubSim);

				// The hub's game and the calendar's days up to the 20th (of the first game's month)
				// are played; the user's next game is the first one from that day on.
				Season season = GlobalData.Instance.Session.MainUser.GameProgress.Franchise.CurrentSeason;
				DateTime first = season.UserSchedule[0].Date;
				DateTime day = new DateTime(first.Year, first.Month, 20);
				int userGames = season.UserSchedule.Count(g => g.Date.Date < day);
				Assert.True(userGames > 1, log);
				Assert.Equal(userGames, season.GamesPlayed);
				GameSchedule next = season.NextGame;
				Assert.True(next.Date.Date >= day);

				// Standings: every team has played its games up to the user's next game's day (the
				// user's own next game left), and the league's wins equal its losses.
				eTeam user = season.CurrentUserTeam;
				List<GameSchedule> league = SimulationDataManager.Instance.CYVERASchedule.GetLeagueSchedule(season.SeasonType);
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
				WinLossRecord record = season.GetWinLossRecord(user);
				Assert.Contains("M_SeasonHubPrefab(Clone)/LabelsToLocalize6: " + record.Wins + "-" + record.Losses, screen.Describe());
			}
			finally
			{
				Forget();
				if (Directory.Exists(dataPath)) Directory.Delete(dataPath, true);
			}
		}

		/// <summary>
		/// What a new process of the player starts with: no engine objects, no instance of the game's
		/// singletons and none of the statics a process makes once (the screen manager, the
		/// automation manager, the input tables whose first build makes the input feeder).
		/// </summary>
		private static void Forget()
		{
			EngineLoop.Reset();
			SceneManager.Reset();
			Resources.AssetsRoot = null;
			foreach (Type type in typeof(BootManager).Assembly.GetTypes())
			{
				for (Type b = type.BaseType; b != null; b = b.BaseType)
				{
					if (!b.IsGenericType || b.ContainsGenericParameters) continue;
					Type definition = b.GetGenericTypeDefinition();
					if (definition != typeof(ManagerSingleton<>) && definition != typeof(UnityService<>) && definition != typeof(Singleton<>)) continue;
					b.GetField("_instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
					break;
				}
			}
			const BindingFlags kStatic = BindingFlags.Static | BindingFlags.NonPublic;
			typeof(UIScreenViewMgr).GetField("instance", kStatic).SetValue(null, null);
			typeof(AutomationManager).GetField("s_instance", kStatic).SetValue(null, null);
			typeof(InputUtils).GetField("_inputs", kStatic).SetValue(null, null);
		}
	}
}
