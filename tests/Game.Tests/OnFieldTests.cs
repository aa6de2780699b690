using System;
using System.Collections.Generic;
using GameFramework;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// The on-field game: the count rules, the game-over rules, the flight of a batted or dropped
	/// ball over the field, the aim, fielding and running choices, the official scorer and the
	/// ball game states, through the game's own classes on the smallest model state they read
	/// (OnFieldSupport builds it).
	/// </summary>
	[Collection("Engine")]
	public class OnFieldTests : IDisposable
	{
		public OnFieldTests()
		{
			PlayerRun.Forget();
		}

		public void Dispose()
		{
			PlayerRun.Forget();
		}

		/// <summary>
		/// The umpire's calls as the model applies them (OnReadyToCallPitch on a caught pitch):
		/// four balls walk the batter, a third strike strikes him out while a foul with two strikes
		/// leaves the count; a pitch that hits the batter ends the at bat.
		/// </summary>
		[Fact]
		public void CountRules()
		{
			BallGameModel model = OnField.Model();
			OnField.Bases(model);
			Runner batter = OnField.RunnerOn(model, eBaseType.ke_HomePlate);
			List<string> events = new List<string>();
			model.OnOffenseEvent += (offenseEvent, runner, bases) => events.Add(offenseEvent + " " + (runner == batter));
			model.OnOut += (runner, outType, playOuts) => events.Add(outType + " " + (runner == batter));
			Reflect.Set(model, "WasPitchCaught", true);
			Reflect.Set(model, "HitType", eHitType.FlyBall);

			Reflect.Set(model, "CurrentAtBat", new AtBat(null, null));
			for (int i = 0; i < 3; ++i)
			{
				model.OnReadyToCallPitch();
			}
			Assert.False(model.CurrentAtBat.IsAtBatComplete());
			model.OnReadyToCallPitch();
			Assert.Equal(AtBat.AtBatResult.Walk, model.CurrentAtBat.Result);

			Reflect.Set(model, "CurrentAtBat", new AtBat(null, null));
			Reflect.Set(model.Baseball, "EnteredStrikeZone", true);
			model.OnReadyToCallPitch();
			model.OnReadyToCallPitch();
			model.DispatchFoulBall();
			Assert.Equal(2u, model.CurrentAtBat.Strikes);
			Assert.False(model.CurrentAtBat.IsAtBatComplete());
			model.OnReadyToCallPitch();
			Assert.Equal(AtBat.AtBatResult.StrikeOut, model.CurrentAtBat.Result);
			Assert.Equal(1, model.Outs);
			Assert.Equal(new[] { "Walk True", "StrikeOut True" }, events);

			AtBat hitByPitch = new AtBat(null, null);
			hitByPitch.ApplyPlayResult(PlayResult.Ball);
			hitByPitch.ApplyPlayResult(PlayResult.HitByPitch);
			Assert.Equal(AtBat.AtBatResult.HitByPitch, hitByPitch.Result);
		}

		/// <summary>
		/// A foul the model records: with one strike it is shown as a strike and the count goes to
		/// two; with two strikes it is shown as a foul only and the count stays.
		/// </summary>
		[Fact]
		public void FoulBallShowsStrikeUnlessTwoStrikes()
		{
			BallGameModel model = OnField.Model();
			List<string> shown = new List<string>();
			model.AddStrikeCountDelegate((change, foul, pitchData) => shown.Add(change + (foul ? " foul" : "") + " " + model.CurrentAtBat.Strikes));
			Reflect.Set(model, "HitType", eHitType.FlyBall);
			AtBat atBat = new AtBat(null, null);
			atBat.ApplyPlayResult(PlayResult.Strike);
			Reflect.Set(model, "CurrentAtBat", atBat);

			model.DispatchFoulBall();
			model.DispatchFoulBall();

			Assert.Equal(new[] { "Strike foul 2", "None foul 2" }, shown);
		}

		/// <summary>
		/// The mercy margin, the walk-off, extra innings after a tie, and the home team leading
		/// after the top half of the last inning, as GetGameOverType decides them (nine innings,
		/// mercy rule on).
		/// </summary>
		[Fact]
		public void GameOverRules()
		{
			BallGameModel model = OnField.Model();
			BallGameModel.eGameOverType notOver = BallGameModel.eGameOverType.GameIsNotOver;

			// Mercy: home ahead by ten during its half; away ahead by ten once home has batted.
			OnField.Situation(model, 4, InningSide.Bottom, 1, 2, 12);
			Assert.Equal(BallGameModel.eGameOverType.MercyEnding, model.GetGameOverType());
			OnField.Situation(model, 4, InningSide.Bottom, 1, 2, 11);
			Assert.Equal(notOver, model.GetGameOverType());
			OnField.Situation(model, 4, InningSide.Top, 3, 12, 2);
			Assert.Equal(notOver, model.GetGameOverType());
			OnField.Situation(model, 4, InningSide.Bottom, 3, 12, 2);
			Assert.Equal(BallGameModel.eGameOverType.MercyEnding, model.GetGameOverType());

			// Walk-off: home goes ahead in the bottom of the ninth, not of the eighth.
			OnField.Situation(model, 8, InningSide.Bottom, 1, 3, 4);
			Assert.Equal(BallGameModel.eGameOverType.NormalEnding, model.GetGameOverType());
			OnField.Situation(model, 7, InningSide.Bottom, 1, 3, 4);
			Assert.Equal(notOver, model.GetGameOverType());

			// Home leads after the top of the ninth: no bottom half.
			OnField.Situation(model, 8, InningSide.Top, 3, 2, 5);
			Assert.Equal(BallGameModel.eGameOverType.NormalEnding, model.GetGameOverType());
			OnField.Situation(model, 8, InningSide.Top, 2, 2, 5);
			Assert.Equal(notOver, model.GetGameOverType());

			// Tied after nine: extra innings, until a half ends with a side ahead.
			OnField.Situation(model, 8, InningSide.Bottom, 3, 4, 4);
			Assert.Equal(notOver, model.GetGameOverType());
			OnField.Situation(model, 9, InningSide.Top, 3, 5, 4);
			Assert.Equal(notOver, model.GetGameOverType());
			OnField.Situation(model, 9, InningSide.Bottom, 3, 5, 4);
			Assert.Equal(BallGameModel.eGameOverType.NormalEnding, model.GetGameOverType());
		}

		/// <summary>
		/// A batted ball as Baseball.Hit builds it: where it first lands, whether it clears the wall
		/// or strikes it and comes back, and the foul decision on it.
		/// </summary>
		[Fact]
		public void BattedBallLandingFenceAndFoul()
		{
			BallGameModel model = OnField.Model();
			OnField.Field(model);
			Reflect.Set(model.Baseball, "CurrentState", Baseball.BallState.Hit);

			// A fly ball to left-centre lands where its parabola meets the ground, in fair territory.
			BaseballTrajectory fly = OnField.Hit(new Vector3(0f, 1f, 0f), new Vector3(20f, 15f, 20f));
			float landing = (15f + Mathf.Sqrt(15f * 15f + 2f * 9.81f)) / 9.81f;
			Assert.Equal(landing, fly.FirstBounceTime, 3);
			Assert.Equal(20f * landing, fly.GetPosition(fly.FirstBounceTime).x, 2);
			Assert.Equal(20f * landing, fly.GetPosition(fly.FirstBounceTime).z, 2);
			Assert.Equal(eFoulTrigger.None, OnField.Foul(fly));

			// Higher and harder: it clears the wall in the air and ends outside the park.
			BaseballTrajectory homeRun = OnField.Hit(new Vector3(0f, 1f, 0f), new Vector3(30f, 20f, 30f));
			Assert.False(homeRun.FirstFenceEvent.Collide);
			Assert.True(homeRun.TerminateOutside);
			Assert.True(homeRun.GetEndPosition().ToVector2XZ().magnitude > OnField.kWallDistance);

			// A line drive reaches the wall below its top: it strikes it and stays in the park.
			BaseballTrajectory offTheWall = OnField.Hit(new Vector3(0f, 1f, 0f), new Vector3(28.28f, 12.5f, 28.28f));
			Assert.True(offTheWall.FirstFenceEvent.Collide);
			Assert.InRange(offTheWall.FirstFenceEvent.BallPosition.y, 0f, OnField.kWallHeight);
			Assert.False(offTheWall.TerminateOutside);
			Assert.True(offTheWall.GetEndPosition().ToVector2XZ().magnitude < OnField.kWallDistance);

			// Landing beyond the third base line is foul; landing fair and rolling over the line
			// before the base is foul too.
			Assert.Equal(eFoulTrigger.TouchGroundFenceOrOutOfPlay, OnField.Foul(OnField.Hit(new Vector3(0f, 1f, 0f), new Vector3(25f, 10f, -6f))));
			Assert.Equal(eFoulTrigger.CrossFirstBaseLine, OnField.Foul(OnField.Hit(new Vector3(0.5f, 1f, 1f), new Vector3(8f, 1f, -0.8f))));
		}

		/// <summary>
		/// A batted ball's bounce, capped to rise the jumping catch height from the ground, peaks
		/// above it by the ball's radius: the catch solver's jump stretches of it are two, up to
		/// the top of the band and down from it, not one over the top, where no catch height band
		/// holds the ball (the solver logged "Couldn't find a CatchHeigh").
		/// </summary>
		[Fact]
		public void ABounceAboveTheJumpHeightIsNotCatchableAtItsTop()
		{
			BallGameModel model = OnField.Model();
			OnField.Field(model);
			Reflect.Set(model.FielderConstants, "_maxReachingCatchHeight", 2.3f);
			Reflect.Set(model.FielderConstants, "_maxJumpingCatchHeight", 2.9f);
			BaseballSubTrajectory bounce = OnField.Hit(new Vector3(0f, 1f, 0f), new Vector3(5f, 30f, 5f)).SubTrajectory[1];
			float minHeight, maxHeight;
			CatchSolver.GetCatchHeightRange(eCatchType.Jumping, false, false, out minHeight, out maxHeight);
			List<TimeRange> jump = CatchSolver.GetTimeRangesLimitedWithHeight(minHeight, maxHeight, bounce,
			                                                                  new List<TimeRange> { new TimeRange(0f, bounce.duration) });
			Assert.Equal(2, jump.Count);
		}

		/// <summary>
		/// A ball a fielder drops at the top of the wall, popping out toward the stands: the
		/// trajectory Baseball.OnDropped builds is constrained to the field, so it comes down inside
		/// (not over the wall, where Baseball.IsHomeRun would count it).
		/// </summary>
		[Fact]
		public void DroppedBallStaysInThePark()
		{
			BallGameModel model = OnField.Model();
			OnField.Field(model);
			BallConstants constants = OnField.Constants(model.Baseball);
			Vector3 outward = new Vector3(1f, 0f, 1f).normalized;

			BaseballTrajectory dropped = new BaseballTrajectory(outward * 99f + Vector3.up * 3.4f, (outward + Vector3.up * 0.1f).normalized * 5f, 0f,
			                                                    Physics.gravity.y, constants, true, true, null, float.PositiveInfinity, true, Vector3.zero, false);

			Assert.True(dropped.BounceInside);
			Assert.True(dropped.GetEndPosition().ToVector2XZ().magnitude < OnField.kWallDistance);
		}

		/// <summary>
		/// The AI pitcher's aim: GetBestRubberRatioForTarget is the inverse of GetTargetForRubberRatio,
		/// for a strike zone facing the mound down the field's diagonal, its box raised and set back
		/// from its pivot at home plate.
		/// </summary>
		[Fact]
		public void RubberRatioForTargetInvertsTargetForRatio()
		{
			BallGameModel model = OnField.Model();
			Reflect.Set(OnField.Manager<PitchCalculator>(), "_pitchConstants", ScriptableObject.CreateInstance<PitchConstants>());
			BoxCollider zone = new GameObject("StrikeZone").AddComponent<BoxCollider>();
			zone.transform.rotation = Quaternion.LookRotation(new Vector3(1f, 0f, 1f));
			zone.center = new Vector3(0f, 0.75f, 0.2f);
			zone.size = new Vector3(0.43f, 0.6f, 0.43f);
			Reflect.Set(model, "_strikeZoneCollider", zone);

			foreach (float ratio in new[] { -0.5f, 0f, 0.8f })
			{
				Assert.Equal(ratio, BallController.GetBestRubberRatioForTarget(BallController.GetTargetForRubberRatio(ratio)), 3);
			}
		}

		/// <summary>
		/// The official scorer on two runs scored by the batter himself in the top of the first:
		/// a home run (a four-base hit, a run, an earned run and an RBI), then a drive the left
		/// fielder misplays that the batter circles the bases on (an error, a three-base hit, an
		/// unearned run and no RBI).
		/// </summary>
		[Fact]
		public void OfficialScorerCreditsHitErrorAndRun()
		{
			BallGameModel model = OnField.Model();
			GameSetup setup = ManagerSingleton<GlobalData>.Instance.GameSetup;
			OnField.Teams(setup);
			OnField.Situation(model, 0, InningSide.Top, 0, 0, 0);
			OfficialScorer scorer = new OfficialScorer(model, model.Score);
			LineupCard away = setup.GetLineupCard(TeamSide.Away);
			LineupCard home = setup.GetLineupCard(TeamSide.Home);
			LineupCard.BatterEntry batter = model.GetCurrentBatterEntry();
			LineupCard.PitcherEntry pitcher = model.GetCurrentPitcherEntry();

			scorer.ScoreRuns(new List<RunInfo> { new RunInfo(batter, batter, pitcher, true) });

			LineupCard.PlayerEntry leftFielder = home.GetCurrentFielderEntry(eDefensePosition.ke_LeftField);
			scorer.RecordError(leftFielder);
			scorer.ScoreRuns(new List<RunInfo> { new RunInfo(batter, batter, pitcher, false) });

			Assert.Equal(2, model.Score.GetTotalTeamRuns(TeamSide.Away));
			Assert.Equal(2u, model.Score.GetTotalHits(TeamSide.Away));
			Assert.Equal(1u, model.Score.GetTotalErrors(TeamSide.Home));
			Assert.Equal(0u, model.Score.GetTotalErrors(TeamSide.Away));
			Assert.Equal(2, batter.BattingResults.Hits);
			Assert.Equal(1, batter.BattingResults.Homeruns);
			Assert.Equal(1, batter.BattingResults.Triples);
			Assert.Equal(2, batter.BattingResults.Runs);
			Assert.Equal(1, batter.BattingResults.RunsBattedIn);
			Assert.Equal(2, pitcher.PitchingResults.Runs);
			Assert.Equal(1, pitcher.PitchingResults.EarnedRuns);
			Assert.Equal(1, leftFielder.FieldingResults.Errors);
			Assert.Equal(away.GetCurrentPitcherEntry().PlayerData.Id, model.WinPitcherId);
		}

		/// <summary>
		/// The computer's fielder protects home plate in the last innings the difficulty gives
		/// (three by default): in a tie game, with the lead runner heading home from third, from
		/// the seventh inning of nine on.
		/// </summary>
		[Fact]
		public void FielderProtectsHomePlateInTheLastInnings()
		{
			BallGameModel model = OnField.Model();
			OnField.Teams(ManagerSingleton<GlobalData>.Instance.GameSetup);
			OnField.Difficulty(model);
			OnField.Bases(model);
			Reflect.Set(model, "_officialScorer", new OfficialScorer(model, model.Score));
			Reflect.Set(model, "RunnerDispatcher", new RunnerDispatcher(ManagerSingleton<SimulationManager>.Instance, model.RunnerCollection, null));
			Runner runner = OnField.RunnerOn(model, eBaseType.ke_ThirdBase);
			FindOutOpportunities task = new FindOutOpportunities();
			Reflect.Set(task, "ListOutOpportunities", new List<OutOpportunity> { new OutOpportunity(runner, null) });

			OnField.Situation(model, 6, InningSide.Top, 0, 3, 3);
			Assert.True((bool)Reflect.Call(task, "ProtectHomePlate"));
			OnField.Situation(model, 5, InningSide.Top, 0, 3, 3);
			Assert.False((bool)Reflect.Call(task, "ProtectHomePlate"));
		}

		/// <summary>
		/// The user sends a runner home: with runners on first and third, "advance to home" sends
		/// the runner on third (and only him).
		/// </summary>
		[Fact]
		public void UserAdvanceToHomeSendsTheRunnerOnThird()
		{
			BallGameModel model = OnField.Model();
			OnField.Bases(model);
			// Built as on an observer, so that no play handler of its own runs the runners.
			Reflect.Set(model, "IsNetworkObserver", true);
			RunnerDispatcher dispatcher = new RunnerDispatcher(ManagerSingleton<SimulationManager>.Instance, model.RunnerCollection, null);
			Reflect.Set(model, "IsNetworkObserver", false);
			Reflect.Set(model, "RunnerDispatcher", dispatcher);
			Runner onFirst = OnField.RunnerOn(model, eBaseType.ke_FirstBase);
			Runner onThird = OnField.RunnerOn(model, eBaseType.ke_ThirdBase);
			List<Runner> sent = new List<Runner>();
			model.OnRunToNextBase += (runner, inputDriven, steal, veer) => sent.Add(runner);

			dispatcher.AdvanceToBase(eBaseType.ke_HomePlate);

			Assert.Equal(new[] { onThird }, sent);
			Assert.True(onThird.RunnerController.HasAdvanceBaseCommand);
			Assert.False(onFirst.RunnerController.HasAdvanceBaseCommand);
		}

		/// <summary>
		/// A right-handed batter stands where the stadium's marker puts him (the ball game model's
		/// RightHandedBatter, through Runner.SetBattingPosition): halfway through his swing the bat
		/// lies across the plate, square to the line from the plate to the pitcher, so that a ball
		/// met there goes back up the middle (a bat along that line sends every ball foul).
		/// </summary>
		[Fact]
		public void MidSwingBatLiesSquareToThePitch()
		{
			Resources.AssetsRoot = SeasonSupport.AssetsPath;
			Transform field = Resources.Load<GameObject>("Persistent/BallGameModel").transform.Find("Field");
			BallGameModel model = OnField.Model();
			Reflect.Set(model, "_rightHandedBatterPosition", field.Find("RightHandedBatter"));
			Reflect.Set(model, "_swingContext", Resources.Load<SwingContext>("GameConstants/OnField/SwingContext"));
			Reflect.Set(model, "_batConstants", Resources.Load<BatConstants>("GameConstants/OnField/BatConstants"));
			Runner batter = OnField.Inactive<Runner>("Batter");
			GameObject batStart = new GameObject("BatStart");
			batStart.transform.parent = batter.transform;
			Reflect.Set(batter, "_baseballBatStart", batStart);
			Reflect.Set(batter, "__transform", batter.transform);
			Reflect.Call(batter, "SetBattingPosition", true);
			Reflect.Set(model.Baseball, "__transform", model.Baseball.transform);

			BattingSimulation swing = new BattingSimulation(model.Baseball, batter, BatConstants.SwingType.Swing, default(BattingDifficulty));
			swing.InitializeSwing();
			float middle = (model.SwingContext.SwingAnimEndDelay - model.SwingContext.SwingAnimStartDelay) * 0.5f;
			Reflect.Set(swing, "_swingStartTime", ManagerSingleton<SimulationManager>.Instance.CurrentPlayTime - middle);
			swing.UpdateSwingTime(0f);

			Vector2 bat = (batter.SwingInfo.CurrentBatSegEnd - batter.SwingInfo.CurrentBatSegBegin).normalized;
			Vector3 pitch = field.Find("DefenseDefault/Pitcher").position - field.Find("FielderBases/HomePlate").position;
			Assert.Equal(0f, Vector2.Dot(bat, new Vector2(pitch.x, pitch.z).normalized), 1);
		}

		/// <summary>
		/// The outro shows the final scoreboard after its own delay when the game ended normally,
		/// and after the time the forfeit message is shown when a side forfeited for the pause limit.
		/// </summary>
		[Fact]
		public void OutroWaitsForAForfeitMessageOnlyAfterAForfeit()
		{
			BallGameModel model = OnField.Model();
			OnField.Teams(ManagerSingleton<GlobalData>.Instance.GameSetup);
			OnField.Cameras();
			Reflect.Set(model, "_rankModeConstants", ScriptableObject.CreateInstance<RankModeConstants>());
			OnField.Situation(model, 8, InningSide.Top, 3, 2, 5);
			Reflect.Set(model, "GameOverType", model.GetGameOverType());
			BallGameStateOutro normal = OnField.Inactive<BallGameStateOutro>("BallGame");
			Reflect.Set(normal, "_scoreboardCameraTransitionDelay", 2f);

			normal.In();

			Assert.Equal(2f, OnField.Delay(normal, "_scoreboardCameraTransitionCallback"));

			OnField.Situation(model, 4, InningSide.Top, 1, 2, 1);
			Reflect.Set(model, "_forfeitType", BallGameModel.eForfeitType.ExceedPauseTimerLimit);
			Reflect.Set(model, "GameOverType", model.GetGameOverType());
			Reflect.Set(model, "alreadyFilled", false);
			BallGameStateOutro forfeit = OnField.Inactive<BallGameStateOutro>("BallGame");
			Reflect.Set(forfeit, "_scoreboardCameraTransitionDelay", 2f);

			forfeit.In();

			Assert.Equal(model.RankConstants.ForfeitMessageDisplayTime, OnField.Delay(forfeit, "_scoreboardCameraTransitionCallback"));
		}

		/// <summary>
		/// The game is left during the break between half innings, before the screen wipe closed:
		/// the state machine takes the break state out (BallGameStateMachine.OnDestroy, Reset) and
		/// its pending scoreboard callback is dropped.
		/// </summary>
		[Fact]
		public void LeavingDuringTheHalfInningBreak()
		{
			BallGameModel model = OnField.Model();
			OnField.Cameras();
			BallGameStateBetweenHalfInning halfInningBreak = OnField.Inactive<BallGameStateBetweenHalfInning>("BallGame");
			halfInningBreak.In();

			Assert.Null(Record.Exception(() => halfInningBreak.Out()));
		}
	}
}
