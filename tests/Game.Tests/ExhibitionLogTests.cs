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

		/// <summary>
		/// A half inning that ends while the pitcher's tree still runs its pitch (a third strike):
		/// the fielders are disposed, letting their animators go, then destroyed, and the pitch's
		/// cleanup threw a NullReferenceException at PitchAnimAction.CleanupAction.
		/// </summary>
		[Fact]
		public void APitcherDestroyedDuringHisPitchLogsNoException()
		{
			using (PlayerRun run = new PlayerRun())
			{
				run.Run(PlayerRun.ToTheFirstPitch,
					(System.Action)(() =>
					{
						Fielder pitcher = ManagerSingleton<BallGameModel>.Instance.FielderCollection.Get(eDefensePosition.ke_Pitcher);
						pitcher.Dispose();
						UnityEngine.Object.DestroyImmediate(pitcher.gameObject);
					}),
					"quit");

				Assert.DoesNotContain("PitchAnimAction.CleanupAction", run.GameLog);
			}
		}
	}
}
