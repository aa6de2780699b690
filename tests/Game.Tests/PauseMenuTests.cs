using System;
using System.Collections.Generic;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// The pause menu's jobs in an exhibition started from the start program, with typed input:
	/// Save and Quit, its leaderboard and a restart that continues the saved game; the quick
	/// substitution screen and the Full Substitutions opened from it.
	/// </summary>
	[Collection("Engine")]
	public class PauseMenuTests
	{
		private const string StartExhibition = "Return\nwait 100\nReturn\ntap Play\ntap Exhibition\nPageDown\nReturn\nwait 30\nReturn";

		private static GFContextLib.GFContextMgr PauseFlow
		{
			get { return ManagerSingleton<BootManager>.Instance.GameContextSystem.GetContextMgr<PauseMenuFlowContextMgr>(); }
		}

		private static GFContextLib.GFContext InGame
		{
			get { return ManagerSingleton<BootManager>.Instance.GameContextSystem.GetContextMgr<GameFlowContextMgr>().Get((uint)GameFlowContextMgr.ContextUid.eInGameContext); }
		}

		/// <summary>
		/// The lines given, where a condition (Func&lt;bool&gt;) stands, frames run until it holds
		/// (at most 1000); for Pause, Start is pressed once the game takes a pause (between pitches).
		/// </summary>
		private static object[] Lines(params object[] lines)
		{
			List<object> all = new List<object>();
			foreach (object line in lines)
			{
				Func<bool> until = line as Func<bool>;
				for (int i = 0; until != null && i < 100; ++i)
				{
					all.Add((Func<string>)(() => until() ? "wait 1" : line == Pause && InGame != null && InGame.EnterStatus == GFContextLib.GFContextEnterStatus.eEntered
						&& ManagerSingleton<BallGameModel>.Instance.IsValidPauseTiming ? "Tab" : "wait 10"));
				}
				if (until == null) all.Add(line);
			}
			return all.ToArray();
		}

		private static readonly Func<bool> Pause = () => PauseFlow.CurrentContextUid == (uint)PauseMenuFlowContextMgr.ContextUid.ePauseMenuContext;

		/// <summary>Inning, half, outs, both scores, the count and the away side's batter.</summary>
		private static string GameState()
		{
			BallGameModel model = ManagerSingleton<BallGameModel>.Instance;
			return string.Format("inning {0} {1}, {2} out, {3}-{4}, count {5}-{6}, batter {7}", model.Inning, model.InningSide, model.Outs,
				model.Score.GetTotalTeamRuns(TeamSide.Away), model.Score.GetTotalTeamRuns(TeamSide.Home),
				model.CurrentAtBat.Balls, model.CurrentAtBat.Strikes, model.GetTeamBatterIndex(TeamSide.Away));
		}

		[Fact]
		public void SaveAndQuitShowsTheLeaderboardWhoseBackReachesThePlayMenuAndARestartContinuesTheGame()
		{
			using (PlayerRun run = new PlayerRun())
			{
				string saved = null;
				object sortedBefore = null, sortedAfter = null;
				Func<object> sortingColumn = () => Reflect.Get<object>(Reflect.Get<object>(
					run.Screen.GameFlow.Get((uint)GameFlowContextMgr.ContextUid.eLeaderboardContext), "_leaderboardComponent"), "SortingColumn");
				// Saved once the first batter's at-bat is over.
				Func<bool> secondBatter = () => InGame != null && ManagerSingleton<BallGameModel>.Instance.GetTeamBatterIndex(TeamSide.Away) > 0;
				string log = run.Run(Lines(StartExhibition, secondBatter, Pause, (Action)(() => saved = GameState()), "tap Save and Quit\ntap Yes\nwait 40",
					(Action)(() =>
					{
						// The rows that the leaderboard tasks return are listed.
						Assert.Equal("eLeaderboardContext", run.Screen.GameFlowContext);
						Assert.Contains("LeaderboardRow/GamerTag: PlaceHolder", run.Screen.Describe());
						sortedBefore = sortingColumn();
					}),
					"RightArrow", (Action)(() => sortedAfter = sortingColumn()), "Backspace"));

				Assert.True(saved != null && !saved.EndsWith("batter 0"), saved);
				Assert.Equal(LeaderboardView.eSortingStats.StatWins, sortedBefore);
				Assert.Equal(LeaderboardView.eSortingStats.StatWinPer, sortedAfter);
				// Back leads to the Play menu, not into the game that was left.
				int leaderboard = log.IndexOf("[GameFlow] eLeaderboardContext");
				Assert.True(leaderboard > 0 && log.IndexOf("[GameFlow] eInGameContext", leaderboard) < 0, log);
				Assert.Equal("eMainMenuContextPlay", run.Screen.GameFlowContext);
				Assert.DoesNotContain("LeaderboardComponent", run.GameLog);

				// A new start offers the saved game; it goes on where it was saved, and play goes on.
				string continued = null, playBefore = null, playAfter = null;
				Func<string> play = () => GameState() + ", pitch " + ManagerSingleton<BallGameModel>.Instance.CurrentAtBat.PitchCount;
				Action onRestored = () => { continued = GameState(); playBefore = play(); };
				log = run.Run((Action)(() => ManagerSingleton<BallGameModel>.Instance.OnRestoreInProgressGame += onRestored),
					"tap Continue Game", "tap OK", "wait 300", (Action)(() => playAfter = play()));
				Assert.Equal("eInGameContext", run.Screen.GameFlowContext);
				Assert.Equal(saved, continued);
				Assert.NotEqual(playBefore, playAfter);
			}
		}

		[Fact]
		public void APinchHitterChosenOnTheQuickSubstitutionScreenBatsAndFullSubstitutionsBackReturnsToTheGame()
		{
			using (PlayerRun run = new PlayerRun("--settle-frames", "100"))
			{
				string chosen = null, screen = null, flowAfterBack = null, screenAfterBack = null;
				run.Run(Lines(StartExhibition, Pause, "tap Substitutions",
					(Action)(() => chosen = run.Screen.FindTouchTarget("PlayerSubstitutionRow").Label),
					"tap PlayerSubstitutionRow\ntap Select", (Action)(() => screen = run.Screen.Describe()),
					Pause, "tap Substitutions\ntap Full Substitutions\ntap Back",
					(Action)(() => { flowAfterBack = run.Screen.GameFlowContext + ", pause flow " + PauseFlow.CurrentContextUid; screenAfterBack = run.Screen.Describe(); })));

				// The bench player chosen bats now, in the game.
				Assert.True(chosen != null && screen.IndexOf("BatterInfosName: " + chosen, StringComparison.OrdinalIgnoreCase) > 0, chosen + "\n" + screen);
				// The stadium's scoreboard shows the pinch hitter.
				Assert.DoesNotContain("scoreboard is null", run.GameLog);
				Assert.Equal("eInGameContext, pause flow 0", flowAfterBack);
				// Back to play, the prompts bar lists none of Full Substitutions' prompts.
				Assert.DoesNotContain("Prompts/MobileBar", screenAfterBack);
				Assert.DoesNotContain("InvalidCastException", run.GameLog);
			}
		}
	}
}
