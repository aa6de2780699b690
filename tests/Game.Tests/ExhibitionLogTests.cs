using System.Linq;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// A fault that logged exceptions in exhibitions played from the start with automatic fielding,
	/// set up in the user's first at-bat of an exhibition from the start program.
	/// </summary>
	[Collection("Engine")]
	public class ExhibitionLogTests
	{
		/// <summary>
		/// A runner who touches home plate after the third out (in the frame of the out, before the
		/// ball game leaves the play) scores no run: his run was held while the ball was in play and,
		/// once the half inning changed, counted for the other side (and its stats, which have no
		/// record of him, threw a NullReferenceException at GameSetup.IncreaseGameStat).
		/// </summary>
		[Fact]
		public void ARunnerTouchingHomeAfterTheThirdOutScoresNoRun()
		{
			using (PlayerRun run = new PlayerRun())
			{
				int homeRuns = -1, awayRuns = -1;
				run.Run(PlayerRun.ToTheFirstPitch,
					(System.Action)(() =>
					{
						BallGameModel model = ManagerSingleton<BallGameModel>.Instance;
						object validator = Reflect.Get<object>(model.RunnerDispatcher, "_runValidator");
						// A ball in play (runs held), the third out made, then the batter-runner touches home.
						Reflect.Set(validator, "_allRunsAreOfficial", false);
						Reflect.Set(model, "Outs", 3);
						Reflect.Call(model.RunnerDispatcher, "ScoreRunner", model.RunnerCollection.ActiveRunners.First());
						model.ChangeHalfInning();
						Reflect.Call(validator, "Execute");
						homeRuns = model.Score.GetTotalTeamRuns(TeamSide.Home);
						awayRuns = model.Score.GetTotalTeamRuns(TeamSide.Away);
					}),
					"quit");

				Assert.True(homeRuns == 0 && awayRuns == 0, "home " + homeRuns + ", away " + awayRuns + "\n" + run.GameLog);
			}
		}
	}
}
