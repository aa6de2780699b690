using System;
using GameFramework;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// Fielding plays: a ball in play from the start program, fielded by the computer's fielders,
	/// whose play ends with the next batter up; a runner of the user's side, on a ball in play, left
	/// to the AI; a throw past its base stopped by the fence; a throw to a fielder a foul stopped
	/// mid-run; the base a thrown ball is headed for; and the runners' side of a catch, through
	/// the runner's controller on the smallest model state (OnFieldSupport builds it).
	/// </summary>
	[Collection("Engine")]
	public class FieldingTests : IDisposable
	{
		public FieldingTests()
		{
			PlayerRun.Forget();
		}

		public void Dispose()
		{
			PlayerRun.Forget();
		}

		/// <summary>
		/// From the start, typed keys only: the user bats first and swings at the computer's pitches
		/// until a fair ball is put in play and a fielder takes it; that play ends (the ball game
		/// leaves fielding for the next pitch). A game's load reads no runner's controller before it
		/// is set.
		/// </summary>
		[Fact]
		public void ABallInPlayIsFieldedAndThePlayEnds()
		{
			using (PlayerRun run = new PlayerRun())
			{
				bool fielded = false, ended = false;
				Action check = () =>
				{
					BallGameModel model = ManagerSingleton<BallGameModel>.Instance;
					if (!fielded && model.FieldingMode && model.WasBallHit && !model.IsBallDead && model.Baseball.CatchCount > 0)
					{
						fielded = true;
					}
					else if (fielded && !model.FieldingMode)
					{
						ended = true;
					}
				};
				int steps = 0;
				// The user times his swing to the pitch: Space once it is 0.15 s in front of home plate.
				Func<string> play = () =>
				{
					check();
					if (ended || ++steps > 6000) return "quit";
					return OnField.PitchWithin(ManagerSingleton<BallGameModel>.Instance, 0.15f) ? "hold 12 Space" : "wait 1";
				};
				object[] lines = new object[6 + 6000];
				Array.Copy(new object[] { "Return\nwait 100\nReturn", "tap Play", "tap Exhibition", "tap Next", "Return\nwait 30\nReturn", "wait 1800" }, lines, 6);
				for (int i = 6; i < lines.Length; i++) lines[i] = play;
				run.Run(lines);

				Assert.True(fielded && ended, "fielded " + fielded + ", ended " + ended + "\n" + run.GameLog);
				Assert.DoesNotContain("at Game.Runner.Execute", run.GameLog);
			}
		}

		/// <summary>
		/// From the start, typed keys only, Fielding Control Automatic in Settings (so that the
		/// computer's half innings end, as its batters are put out), the user swinging with no
		/// runner key: a runner of the user's side who reaches a base on a ball in play is still run
		/// by the AI, which decides whether he takes the next base (or tags up); it is overridden
		/// only once the user commands him. It was overridden at his first run order (the one the AI
		/// or the swing gave him), so he stopped at the first base he reached.
		/// </summary>
		[Fact]
		public void AUserRunnerIsTheAisUntilTheUserCommandsHim()
		{
			using (PlayerRun run = new PlayerRun())
			{
				int touches = 0, overridden = 0, commands = 0, steps = 0;
				bool pitched = false;
				BallGameModel subscribed = null;
				Func<string> play = () =>
				{
					BallGameModel model = ManagerSingleton<BallGameModel>.Instance;
					if (model != subscribed)
					{
						subscribed = model;
						model.RunnerDispatcher.OnInputReceived += runner => commands++;
						model.OnRunnerTouchedBase += (runner, touched) =>
						{
							if (!runner.RunnerController.IsUserControllable || !model.WasBallHit) return;
							touches++;
							if (!runner.RunnerController.IsDispatchable) overridden++;
						};
					}
					if (touches > 0 || ++steps > 8000) return "quit";
					// On defense Space pitches; at bat the user times his swing to the pitch: Space
					// once it is 0.15 s in front of home plate.
					if (ManagerSingleton<GlobalData>.Instance.GameSetup.GetUserOffense().Device == Device.Ai) return (pitched = !pitched) ? "hold 12 Space" : "wait 40";
					return OnField.PitchWithin(model, 0.15f) ? "hold 12 Space" : "wait 1";
				};
				object[] lines = new object[8002];
				lines[0] = "Return\nwait 100\nReturn\ntap Settings\nswipe FieldingControlTypeStepper right\nswipe FieldingControlTypeStepper right\nBackspace\ntap Play\ntap Exhibition\ntap Next\nReturn\nwait 30\nReturn\nwait 300";
				for (int i = 1; i < lines.Length; i++) lines[i] = play;
				run.Run(lines);

				Assert.True(touches > 0 && overridden == 0 && commands == 0, "touches " + touches + " (" + overridden + " overridden), runner commands " + commands + "\n" + run.GameLog);
			}
		}

		/// <summary>
		/// A throw nobody catches stops at the fence round the field: in the stadium the game loads
		/// from the start, the path of a throw (as Baseball.Throw makes it) from second base past third
		/// base ends at the fence on the third base side (the segment that closes the fence's outline),
		/// and one from centre field past home plate at the backstop, not beyond them.
		/// </summary>
		[Fact]
		public void AThrowPastItsBaseStopsAtTheFenceOrTheBackstop()
		{
			using (PlayerRun run = new PlayerRun())
			{
				UnityEngine.Vector3 pastThird = UnityEngine.Vector3.zero, pastHome = UnityEngine.Vector3.zero;
				Func<UnityEngine.Vector3, UnityEngine.Vector3, UnityEngine.Vector3> end = (from, to) =>
				{
					BallConstants constants = ManagerSingleton<BallGameModel>.Instance.Baseball.Constants;
					UnityEngine.Vector3 velocity = (to - from).normalized * 32f + UnityEngine.Vector3.up * 4f;
					return new BaseballTrajectory(from, velocity, 0f, UnityEngine.Physics.gravity.y, constants, false, false, null,
					                              constants.GetMaxCatchHeight(eCatchZoneType.Normal), false, UnityEngine.Vector3.zero, true).GetEndPosition();
				};
				string log = run.Run(PlayerRun.ToTheFirstPitch, (Action)(() =>
				{
					pastThird = end(new UnityEngine.Vector3(27.4f, 1.8f, 27.4f), new UnityEngine.Vector3(0f, 1.1f, 27.4f));
					pastHome = end(new UnityEngine.Vector3(65f, 1.8f, 65f), new UnityEngine.Vector3(0f, 1.1f, 0f));
				}));

				// The third base side fence runs 18.3 m off the line, the backstop 18.3 m behind the plate.
				Assert.True(pastThird.x > -19f && pastThird.z > 0f && pastThird.z < 45f, "past third base: " + pastThird + "\n" + log);
				Assert.True(pastHome.x + pastHome.z > -19f * 1.415f && pastHome.magnitude < 25f, "past home plate: " + pastHome + "\n" + log);
			}
		}

		/// <summary>
		/// A fielder a foul ball stops mid-run (FielderDispatcher idles the fielders on a foul)
		/// catches a throw that comes to him at catch height where he stands, on his base. His tree
		/// kept his run speed, so as an AI fielder his standing catch, of another speed, was dropped
		/// every frame and the throw went by him.
		/// </summary>
		[Fact]
		public void AFielderAFoulStopsMidRunCatchesAThrowWhereHeStands()
		{
			using (PlayerRun run = new PlayerRun())
			{
				Fielder receiver = null;
				run.Run(PlayerRun.ToTheFirstPitch, (Action)(() =>
				{
					BallGameModel model = ManagerSingleton<BallGameModel>.Instance;
					receiver = model.FielderCollection.Get(eDefensePosition.ke_SecondBase);
					Fielder thrower = model.FielderCollection.Get(eDefensePosition.ke_Shortstop);
					UnityEngine.Vector3 second = model.Bases[(int)eBaseType.ke_SecondBase].GetCenterOfBase();
					receiver.transform.position = second;
					// Running, as his tree's seek leaves his speed and direction each frame.
					receiver.FielderBT.SetCurrentMoveSpeed(receiver.MaxMovingSpeed);
					receiver.FielderBT.SetCurrentMoveDirection(receiver.transform.forward);
					// The fielders' part of a foul (the ball game's part ends the play).
					Reflect.Call(model.FielderDispatcher, "OnBallDead", eDeadBallType.Foul);

					// The throw as ThrowAnimAction makes it, to the base at reception height.
					UnityEngine.Vector3 from = thrower.GetPosition().WithY(1.8f);
					UnityEngine.Vector3 to = second.WithY(receiver.FielderConstants.ThrowReceptionHeight);
					model.Baseball.Throw(from, BallisticTrajectory.GetLaunchVelocity(from, to, 25f, UnityEngine.Physics.gravity.y, receiver.FielderConstants.MaxThrowingAngle),
					                     to, ManagerSingleton<SimulationManager>.Instance.CurrentPlayTime, eThrowLocation.ke_SecondBase);
					float landing;
					model.Baseball.Trajectory.Solve(from.ToVector2XZ().DistanceTo(to.ToVector2XZ()), out landing);
					model.DispatchBallThrownAttempt(thrower, receiver, eThrowLocation.ke_SecondBase, landing, eThrowType.OutAttempt, eCatchSide.Middle, false, null);
				}), "wait 25", (Action)(() =>
				{
					// The ball comes to him in 0.6 s; he holds it until he throws it back.
					Assert.True(receiver.HasBall, "speed " + receiver.ActualMoveSpeed + ", ball at " + ManagerSingleton<BallGameModel>.Instance.Baseball.GetPosition());
				}));
			}
		}

		/// <summary>
		/// The path the ball game times a throw on (its travel limit the target on the ground)
		/// ends where the ball first lands past the target: a throw 30 m up the first base line
		/// stops at its first bounce. The limit was judged on x and height, so it bounced on.
		/// </summary>
		[Fact]
		public void AThrowsTimedPathEndsWhereItFirstLandsPastItsTarget()
		{
			BallGameModel model = OnField.Model();
			OnField.Field(model);
			BallConstants constants = OnField.Constants(model.Baseball);
			UnityEngine.Vector3 from = new UnityEngine.Vector3(0f, 1.8f, 0f), target = new UnityEngine.Vector3(0f, 1.1f, 30f);
			UnityEngine.Vector3 velocity = BallisticTrajectory.GetLaunchVelocity(from, target, 25f, UnityEngine.Physics.gravity.y, 45f);
			BaseballTrajectory path = new BaseballTrajectory(from, velocity, 0f, UnityEngine.Physics.gravity.y, constants, false, false, target.ToVector2XZ(),
			                                                 constants.GetMaxCatchHeight(eCatchZoneType.Normal), false);

			Assert.True(path.GetPosition(path.FirstBounceTime).z > 30f);
			Assert.Equal(path.GetPosition(path.FirstBounceTime), path.GetEndPosition());
		}

		/// <summary>
		/// A throw to first, as the shortstop's tree computes it (which clears his throw request
		/// once its data is stored) and lets it go: while it flies, the ball game's throw target is
		/// first base. It was the cleared request's ke_None.
		/// </summary>
		[Fact]
		public void AThrownBallsTargetIsTheBaseThrownTo()
		{
			using (PlayerRun run = new PlayerRun())
			{
				run.Run(PlayerRun.ToTheFirstPitch, (Action)(() =>
				{
					BallGameModel model = ManagerSingleton<BallGameModel>.Instance;
					Fielder shortstop = model.FielderCollection.Get(eDefensePosition.ke_Shortstop);
					shortstop.ThrowLocation = eThrowLocation.ke_FirstBase;
					shortstop.ThrowType = eThrowType.OutAttempt;
					shortstop.FielderBT.FindTask<ComputeThrowDataAction>().OnStart();
					Reflect.Call(shortstop.FielderBT.FindTask<ThrowAnimAction>(), "OnThrowballAnimEvent", (UnityEngine.AnimationEvent)null);

					Assert.Equal(eThrowLocation.ke_FirstBase, model.ThrowTargetLocation);
				}));
			}
		}

		/// <summary>
		/// The catch ends a runner's wait for it (the AI takes no decision while he waits), and so
		/// does the ball's landing; on a fly ball's catch, a runner standing on his start base has
		/// tagged it (he is no longer forced back to it, and is safe there), one who has left it
		/// has not.
		/// </summary>
		[Fact]
		public void TheCatchOrTheLandingEndsTheWaitAndATagUpOnTheBaseCounts()
		{
			BallGameModel model = OnField.Model();
			OnField.Bases(model);
			Runner onBase = OnField.RunnerOn(model, eBaseType.ke_FirstBase);
			Runner offBase = OnField.RunnerOn(model, eBaseType.ke_SecondBase);
			// The flags a runner makes when he wakes.
			Reflect.Set(onBase, "StatusFlags", new Flags());
			Reflect.Set(offBase, "StatusFlags", new Flags());
			Reflect.Set(onBase, "IsTouchingCurrentBase", true);
			onBase.WaitForCatch();
			offBase.WaitForCatch();

			onBase.RunnerController.OnBallCaught(null, true);
			offBase.RunnerController.OnBallCaught(null, true);

			Assert.False(onBase.IsWaitingForCatch);
			Assert.True(onBase.TaggedStartBaseAfterCatch);
			Assert.False(offBase.TaggedStartBaseAfterCatch);

			offBase.WaitForCatch();
			offBase.RunnerController.OnBallTouchedGround();
			Assert.False(offBase.IsWaitingForCatch);
		}

		/// <summary>
		/// A fielder speeding up from 2 m/s at 2 m/s^2 toward a ball lying 10 m away covers
		/// 2t + t^2 metres, so he reaches it at -1 + sqrt(11) s and can take it from then on.
		/// </summary>
		[Fact]
		public void AnAcceleratingFielderReachesAStillBallWhenHisRunCoversTheDistance()
		{
			bool runningCatch, belowLimit;
			var ranges = TrajectoryUtil.Get2DCollisionAcceleratedBaseballAcceleratedFielder(0f, 0f, 10f, UnityEngine.Vector2.zero, UnityEngine.Vector2.zero,
				new UnityEngine.Vector2(10f, 0f), 2f, 2f, UnityEngine.Vector2.zero, 0f, 0f, out runningCatch, out belowLimit);

			Assert.Single(ranges);
			Assert.Equal(-1.0 + Math.Sqrt(11.0), ranges[0].MinTime, 2);
			Assert.Equal(10f, ranges[0].MaxTime);
		}
	}
}
