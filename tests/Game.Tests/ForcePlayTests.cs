using System;
using GameFramework;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// Plays at home with the bases loaded that never ended: the runner from third stood on the
	/// plate untouched, the catcher never stepped on it, a runner held short of third was never
	/// tagged. In a game from the start, at its first pitch.
	/// </summary>
	[Collection("Engine")]
	public class ForcePlayTests
	{
		/// <summary>
		/// A runner stealing home who reaches the plate with his run (his approach held back, as
		/// while a fly out is possible) touches it and scores; he stood on the plate untouched.
		/// </summary>
		[Fact]
		public void AStealReachingHomeTouchesIt()
		{
			using (PlayerRun run = new PlayerRun())
			{
				run.Run(PlayerRun.ToTheFirstPitch,
					(Action)(() =>
					{
						BallGameModel model = ManagerSingleton<BallGameModel>.Instance;
						Runner runner = BatterOn(model, eBaseType.ke_ThirdBase);
						runner.StealNextBase();
						runner.SetPosition(model.Bases[(int)eBaseType.ke_HomePlate].GetCenterOfBase());
						Reflect.Set(runner.CurrentAction, "_timeRemainingToStart", 0f);

						runner.CurrentAction.ExecuteAI(0.03f);

						Assert.Equal(eBaseType.ke_HomePlate, runner.CurrentBase.BaseType);
						Assert.Equal(Runner.eActiveState.BattedIn, runner.ActiveState);
					}));
			}
		}

		/// <summary>
		/// A runner held short of his base (another runner stands on it) is where the fielder
		/// beside him would tag him, not a stride further on: the catcher chasing the runner from
		/// third back to the base the runner from first had taken never tagged him.
		/// </summary>
		[Fact]
		public void ABlockedRunnerIsTaggedWhereHeStands()
		{
			using (PlayerRun run = new PlayerRun())
			{
				run.Run(PlayerRun.ToTheFirstPitch,
					(Action)(() =>
					{
						Runner runner = BlockedShortOfThird(ManagerSingleton<BallGameModel>.Instance);

						Assert.True(runner.IsBlocked);
						Assert.Equal(runner.GetXZPosition(), runner.GetFuturePosition(0.25f));
					}));
			}
		}

		/// <summary>
		/// A fielder with the ball far from a runner held short of his base has an out at that base
		/// (a throw there, or a run to it): the runner never reaches it. The catcher holding the ball at home while the
		/// runner from second stood short of the base the runner from first had taken saw no out,
		/// and the play never ended.
		/// </summary>
		[Fact]
		public void AFarFielderHasAnOutOnABlockedRunner()
		{
			using (PlayerRun run = new PlayerRun())
			{
				run.Run(PlayerRun.ToTheFirstPitch,
					(Action)(() =>
					{
						BallGameModel model = ManagerSingleton<BallGameModel>.Instance;
						OutOpportunity opportunity = new OutOpportunity(BlockedShortOfThird(model), model.FielderCollection.Get(eDefensePosition.ke_Catcher));

						opportunity.ComputeOutNow();

						Assert.NotEqual(OutOpportunity.eOutType.None, opportunity.OutType);
					}));
			}
		}

		/// <summary>The current batter as the runner from second, running to third and 1.5 m short of it, where another runner stands.</summary>
		private static Runner BlockedShortOfThird(BallGameModel model)
		{
			Runner runner = BatterOn(model, eBaseType.ke_SecondBase);
			runner.RunToNextBase();
			Runner onThird = OnField.RunnerOn(model, eBaseType.ke_ThirdBase);
			Reflect.Set(onThird, "_isTouchingCurrentBase", true);
			Vector3 third = model.Bases[(int)eBaseType.ke_ThirdBase].RunnerPosition;
			runner.SetPosition(third + (model.Bases[(int)eBaseType.ke_SecondBase].RunnerPosition - third).normalized * 1.5f);
			return runner;
		}

		/// <summary>The game's current batter, no longer batting, standing on a base as its runner.</summary>
		private static Runner BatterOn(BallGameModel model, eBaseType baseType)
		{
			Runner runner = model.CurrentBatter;
			runner.IsBatting = false;
			runner.CurrentBase = model.Bases[(int)baseType];
			runner.StartBase = runner.CurrentBase;
			return runner;
		}

		/// <summary>
		/// The catcher told to step on home plate (the force out he runs to make) runs to it.
		/// </summary>
		[Fact]
		public void TheCatcherRunsToHomePlateToTagIt()
		{
			using (PlayerRun run = new PlayerRun())
			{
				run.Run(PlayerRun.ToTheFirstPitch,
					(Action)(() =>
					{
						BallGameModel model = ManagerSingleton<BallGameModel>.Instance;
						Fielder catcher = model.FielderCollection.Get(eDefensePosition.ke_Catcher);

						model.DispatchFielderTagBase(catcher, eThrowLocation.ke_HomePlate);

						Assert.Equal(eBaseType.ke_HomePlate, catcher.AssignedBase);
						Assert.Equal(model.Bases[(int)eBaseType.ke_HomePlate].GetPosition().WithY(0f), catcher.FielderBT.GetMovementTargetPos());
					}));
			}
		}
	}
}
