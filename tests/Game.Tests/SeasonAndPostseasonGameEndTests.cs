using System;
using System.Linq;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// A season game and a postseason game played from the start program: the game's end, its
	/// scoreboard and the way back to the season hub.
	/// </summary>
	[Collection("Engine")]
	public class SeasonAndPostseasonGameEndTests
	{
		/// <summary>
		/// A new franchise's first game played from the hub, taken to the bottom of the ninth by the
		/// debug menu (the user's KNIGHTS bat first; the computer's batter hits the forced foul-pole
		/// home run off the user's pitch): the walk-off ends the game, whose scoreboard shows innings
		/// one to nine with the run in the ninth; the post-game stats lead back to the hub, which
		/// enters without running before its view is made and shows the loss in the records.
		/// </summary>
		[Fact]
		public void ASeasonGamePlayedFromTheHubEndsOnItsScoreboardAndTheHubRecordsIt()
		{
			PlayerRun.WithDebugMenu(() =>
			{
				using (PlayerRun run = new PlayerRun())
				{
					string scoreboard = null;
					run.Run("Return\ntap OK\ntap Play\ntap Season\ntap Classic Roster\ntap Select\ntap Next\ntap 52 Games\n"
						+ "tap CurrentGameSection\ntap Next\ntap Select\ntap Start Game\nwait 300\ntap DebugMenuCollision\ntap Ball game\n"
						+ string.Concat(Enumerable.Repeat("tap IncrementInning\n", 8))
						+ "tap End half inning\ntap Toggle Hit Left NYM Foul Pole\ntap Always throw strikes\ntap X\nwait 140\n"
						+ string.Concat(Enumerable.Repeat("Space\nwait 10\n", 8)) + "wait 300\n",
						(Action)(() => scoreboard = run.Screen.Describe()),
						"tap Continue\ntap Continue\n");

					Assert.Contains("/ScoreBoard/ScoreBoardInnings0: 1\n", scoreboard);
					Assert.Contains("/ScoreBoard/ScoreBoardInnings8: 9\n", scoreboard);
					Assert.Contains("/ScoreBoard/ScoreBoardDataHomeInnings/Inning8: 1\n", scoreboard);
					Assert.Equal("eSeasonHubContext", run.Screen.GameFlowContext);
					Assert.DoesNotContain("SeasonHubComponent.Run", run.GameLog);
					string hub = run.Screen.Describe();
					Assert.Contains("/LabelsToLocalize6: 0-1\n", hub);
					Assert.Contains("/LabelsToLocalize7: 1-0\n", hub);
					// The achievement for a game played (the first of Achievements.xml) is recorded.
					Assert.Equal(1, GlobalData.Instance.Session.MainUser.GameProgress.ConsoleAchievement.Achievements[0]);
				}
			});
		}

		/// <summary>
		/// A new postseason's wild card game played from its hub and ended by the debug menu's "Home
		/// team wins": the hub is entered again without an exception and the bracket shows the score;
		/// when the user's KNIGHTS were at home (as the postseason's random seeding has it), the hub
		/// offers the division series' first game.
		/// </summary>
		[Fact]
		public void APostseasonGamePlayedFromTheHubLeadsToTheNextSeries()
		{
			PlayerRun.WithDebugMenu(() =>
			{
				using (PlayerRun run = new PlayerRun())
				{
					string hub = null;
					bool userHome = false;
					run.Run("Return\ntap OK\ntap Play\ntap Postseason\ntap Classic Roster\ntap Select\ntap Next\n"
						+ "tap CurrentGameSection\ntap Next\ntap Select\ntap Start Game\nwait 300\n",
						(Action)(() => userHome = ManagerSingleton<GlobalData>.Instance.GameSetup.GetTeam(TeamSide.Home) == eTeam.NewYork_Y),
						"tap DebugMenuCollision\ntap Ball game\ntap Home team wins\ntap X\nwait 300\ntap Continue\ntap Continue\n",
						(Action)(() => hub = run.Screen.Describe()),
						"tap CalendarSection\n");

					Assert.DoesNotContain("SeasonHubComponent.Run", run.GameLog);
					string bracket = run.Screen.Describe();
					int userSlot = bracket.Contains("/AWCTeam1/TeamName: CRH\n") ? 1 : 2;
					Assert.Contains("/AWCTeam" + userSlot + "/TeamScore: " + (userHome ? 1 : 0) + "\n", bracket);
					Assert.Contains("/AWCTeam" + (3 - userSlot) + "/TeamScore: " + (userHome ? 0 : 1) + "\n", bracket);
					if (userHome) Assert.Contains("/LabelsToLocalize1: ALDS GAME 1", hub);
				}
			});
		}
	}
}
