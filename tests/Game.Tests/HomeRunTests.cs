using System.Collections.Generic;
using Player;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// A home run of the user's side in an exhibition from the start program's own start: once the
	/// user's first batter is up, his two runs (a runner's, then his own) are dispatched as the run
	/// validator does, and the home-run sequence is asked for as the model does once the play ends;
	/// the popup shows the score before and after the home run and ends by its animation events.
	/// </summary>
	[Collection("Engine")]
	public class HomeRunTests
	{
		[Fact]
		public void TheRunsCountAndThePopupShowsTheScoresAndEnds()
		{
			using (PlayerRun run = new PlayerRun())
			{
				int awayRuns = 0, homeRunTotal = 0, homeRuns = 0;
				bool popupShown = false;
				string[] scores = null;
				string log = run.Run(PlayerRun.ToTheFirstPitch,
					(System.Action)(() =>
					{
						BallGameModel model = ManagerSingleton<BallGameModel>.Instance;
						LineupCard.BatterEntry batter = model.GetCurrentBatterEntry();
						LineupCard.BatterEntry runner = model.AwayLineupCard.GetCurrentBatterEntry((model.GetTeamBatterIndex(TeamSide.Away) + 1) % 9);
						model.DispatchRunScored(new List<RunInfo> { new RunInfo(runner, batter, model.GetCurrentPitcherEntry(), true) });
						model.DispatchRunScored(new List<RunInfo> { new RunInfo(batter, batter, model.GetCurrentPitcherEntry(), true) });
						awayRuns = model.Score.GetTotalTeamRuns(TeamSide.Away);
						homeRunTotal = model.CurrentHomeRunTotal;
						homeRuns = batter.BattingResults.Homeruns;
						model.DispatchPlayHomeRunSequence();
					}),
					"wait 20",
					(System.Action)(() =>
					{
						popupShown = new GameScreen().PopupShows;
						UILabel[] labels = UIScreenFactory.HomeRunSequenceViewInstance.uiObject.GetComponent<HomeRunSequenceVariables>().TeamScores;
						scores = System.Array.ConvertAll(labels, label => label.text);
					}),
					"wait 200");

				Assert.True(awayRuns == 2 && homeRunTotal == 2 && homeRuns == 1, run.GameLog);
				Assert.DoesNotContain("BaseConsoleAchievement", run.GameLog);
				// Previous away, previous home, new away, new home (none for the side that did not score).
				Assert.True(popupShown, log);
				Assert.Equal(new[] { "0", "0", "2", "" }, scores);
				Assert.False(run.Screen.PopupShows, log);
			}
		}
	}
}
