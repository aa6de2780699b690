using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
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
		/// <summary>Typed lines from the start to a new 52-game Classic Roster franchise of ORCAS, on its season hub.</summary>
		private static readonly string ToOrcasHub = "Return\ntap OK\ntap Play\ntap Season\ntap Classic Roster\ntap Select\n"
			+ string.Concat(Enumerable.Repeat("tap DownArrow\n", 7)) + "tap Next\ntap 52 Games\n";

		/// <summary>Typed lines from the hub: the calendar's July 1 (the month after June), its popup shown, then confirmed.</summary>
		private const string JulyFirst = "tap CalendarSection\nswipe 15 right\ntap 1\nshow\ntap Confirm\n";

		[Fact]
		public void TypedInputStartsAFranchiseAndSimulatesItsDays()
		{
			using (PlayerRun run = new PlayerRun("--frames", "9000"))
			{
				string log = run.Run("Return\ntap OK\ntap Play\ntap Season\ntap Classic Roster\ntap Select\ntap Next\ntap 52 Games\n"
					+ "tap Simulate Game\ntap Confirm\nshow\ntap CalendarSection\ntap 20\ntap Confirm\ntap Back\n");

				Assert.Contains("[GameFlow] eNewFranchiseContext\n[GameFlow] eSeasonHubContext\n", log);
				Assert.Contains("[GameFlow] eFranchiseCalendarContext\n[GameFlow] eSeasonHubContext\n", log);
				Assert.Equal("eSeasonHubContext", run.Screen.GameFlowContext);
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
				Assert.True(season.NextGame.Date.Date >= day);

				SeasonSupport.CheckStandings(season);
				WinLossRecord record = season.GetWinLossRecord(season.CurrentUserTeam);
				Assert.Contains("M_SeasonHubPrefab(Clone)/LabelsToLocalize6: " + record.Wins + "-" + record.Losses, run.Screen.Describe());
			}
		}

		/// <summary>
		/// An off day before the first game of its month (ORCAS' July 1, between their games of June
		/// 30 and July 2) is offered as its own date and simulates every game before it.
		/// </summary>
		[Fact]
		public void AnOffDayBeforeItsMonthsFirstGameSimulatesUpToIt()
		{
			using (PlayerRun run = new PlayerRun("--frames", "9000"))
			{
				string log = run.Run(ToOrcasHub + JulyFirst);

				Assert.Contains("PopupDescription: Simulate all games up to July 1?\n", log);
				Season season = GlobalData.Instance.Session.MainUser.GameProgress.Franchise.CurrentSeason;
				Assert.Equal(season.UserSchedule.Count(g => g.Date.Month < 7), season.GamesPlayed);
				Assert.Equal(new DateTime(2017, 7, 2), season.NextGame.Date.Date);
			}
		}

		/// <summary>
		/// Each game day of the calendar shows the logo of the user's opponent, at home and away.
		/// </summary>
		[Fact]
		public void TheCalendarShowsTheOpponentsLogoOnItsGameDays()
		{
			using (PlayerRun run = new PlayerRun("--frames", "9000"))
			{
				run.Run(ToOrcasHub + "tap CalendarSection\n");

				eTeam user = GlobalData.Instance.Session.MainUser.GameProgress.Franchise.CurrentSeason.ChosenUserTeam;
				Dictionary<GameObject, GameSchedule> days = Reflect.Get<Dictionary<GameObject, GameSchedule>>(UIScreenFactory.CalendarViewInstance, "_gameObjectToGameScheduleMapping");
				Assert.Contains(days.Values, g => g.HomeTeam == user);
				Assert.Contains(days.Values, g => g.AwayTeam == user);
				foreach (KeyValuePair<GameObject, GameSchedule> day in days)
				{
					eTeam opponent = day.Value.HomeTeam == user ? day.Value.AwayTeam : day.Value.HomeTeam;
					Assert.Same(UITextureManager.Instance.TeamLogoTextures[(int)opponent], day.Key.GetComponent<CalendarDayVariable>().TeamIcon.mainTexture);
				}
			}
		}

		/// <summary>
		/// In the leap-year season 2020, the fourth, after three are played out from the calendar and
		/// the hub (September 30, the postseason, the next season), the popup names the day tapped,
		/// ORCAS' off day July 1, and simulates every game before it.
		/// </summary>
		[Fact]
		public void ALeapYearSeasonsCalendarNamesTheDayTapped()
		{
			string playOut = "tap CalendarSection\n" + string.Concat(Enumerable.Repeat("swipe 15 right\n", 3)) + "tap 30\ntap Confirm\ntap Back\n"
				+ "tap Advance to Postseason\ntap Continue Franchise\n" + string.Concat(Enumerable.Repeat("tap Simulate Game\ntap Confirm\n", 20))
				+ "tap Advance to Next Season\n";
			using (PlayerRun run = new PlayerRun("--frames", "9000"))
			{
				string log = run.Run(ToOrcasHub + string.Concat(Enumerable.Repeat(playOut, 3)) + JulyFirst);

				Assert.Contains("PopupDescription: Simulate all games up to July 1?\n", log);
				Season season = GlobalData.Instance.Session.MainUser.GameProgress.Franchise.CurrentSeason;
				Assert.Equal(2020, season.CurrentYear);
				Assert.Equal(new DateTime(2020, 7, 2), season.NextGame.Date.Date);
			}
		}
	}
}
