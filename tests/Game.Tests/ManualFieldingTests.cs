using System;
using System.Collections.Generic;
using GameFramework;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// Manual fielding (the Options' default on a new data folder): the user steers his focused
	/// fielder with typed keys, takes the ball and throws it with a base button; and what a
	/// fielder's play leaves behind when the ball or the game moves on without him.
	/// </summary>
	[Collection("Engine")]
	public class ManualFieldingTests : IDisposable
	{
		/// <summary>The exhibition from the start, the user at home: the computer bats first.</summary>
		private static readonly string[] kToTheField = { "Return\nwait 100\nReturn", "tap Play", "tap Exhibition", "PageDown", "Return", "wait 30", "Return", "wait 300" };

		public ManualFieldingTests()
		{
			PlayerRun.Forget();
		}

		public void Dispose()
		{
			PlayerRun.Forget();
		}

		/// <summary>
		/// The user pitches until the computer's batter puts a ball in play; then each typed line
		/// holds W/A/S/D toward where the ball comes down to his focused fielder (on the main
		/// camera's axes, as the keys steer him), he takes the ball and throws it with a base
		/// button, and the play ends.
		/// </summary>
		[Fact]
		public void TheUsersSteeredFielderTakesTheBallAndThrowsItAndThePlayEnds()
		{
			using (PlayerRun run = new PlayerRun())
			{
				Fielder steered = null, taker = null;
				bool pitch = false, thrown = false, ended = false;
				Func<string> next = () =>
				{
					BallGameModel model = ManagerSingleton<BallGameModel>.Instance;
					if (taker != null)
					{
						thrown |= model.Baseball == null || model.Baseball.Owner != taker;
						ended = !model.FieldingMode;
						return ended ? "quit" : "wait 10";
					}
					Fielder focused = model.FieldingMode ? model.FielderDispatcher.FocusedFielder : null;
					if (focused == null || focused.FielderController.UserIsAI)
					{
						pitch = !pitch;
						return pitch ? "hold 12 Space" : "wait 40";
					}
					if (focused.HasBall)
					{
						taker = focused;
						return focused.IsInfielder() ? "Backspace" : "Y";
					}
					if (!model.Baseball.IsHit)
					{
						return "wait 5";
					}
					// Where the ball is within his catch height and he can run to in time.
					float now = ManagerSingleton<SimulationManager>.Instance.CurrentPlayTime;
					Vector3 target = model.Baseball.GetPosition();
					for (float t = 0.1f; t < 5f; t += 0.05f)
					{
						Vector3 at = model.Baseball.Trajectory.GetPosition(now + t);
						if (at.y < 2f && (at - focused.GetPosition()).ToVector2XZ().magnitude < focused.MaxMovingSpeed * t)
						{
							target = at;
							break;
						}
					}
					Camera main = ManagerSingleton<CameraManager>.Instance.GetCamera(CameraManager.CameraInstance.Main);
					Vector3 to = target - focused.GetPosition();
					float ahead = Vector3.Dot(to, InputUtils.InputDirectionToWorldDirection(Vector2.up, main));
					float right = Vector3.Dot(to, InputUtils.InputDirectionToWorldDirection(Vector2.right, main));
					float least = 0.4f * Math.Max(Math.Abs(ahead), Math.Abs(right));
					string keys = (ahead > least ? " W" : ahead < -least ? " S" : "") + (right > least ? " D" : right < -least ? " A" : "");
					float distance = new Vector2(ahead, right).magnitude;
					if (distance < 0.3f)
					{
						return "wait 3";
					}
					steered = focused;
					return "hold " + Math.Max(2, Math.Min(30, (int)(distance / focused.MaxMovingSpeed * 30))) + keys;
				};
				List<object> lines = new List<object>(kToTheField);
				for (int i = 0; i < 150; i++)
				{
					lines.Add(next);
				}
				run.Run(lines.ToArray());

				Assert.True(taker != null && taker == steered, "steered " + steered?.DefensivePosition + ", took the ball " + taker?.DefensivePosition + "\n" + run.GameLog);
				Assert.True(thrown && ended, "thrown " + thrown + ", ended " + ended + "\n" + run.GameLog);
				Assert.DoesNotContain("NullReferenceException", run.GameLog);
			}
		}

		/// <summary>
		/// After his pitch the pitcher's animator takes him from the post-pitch idle back to
		/// Locomotion: with the computer's ball in play on the user's defense the pitcher comes to
		/// where he can move (Fielder.CanMove, which every run of a fielder, steered or not, waits
		/// for).
		/// </summary>
		[Fact]
		public void ThePitcherCanMoveAgainAfterHisPitch()
		{
			using (PlayerRun run = new PlayerRun())
			{
				bool pitch = false, inPlay = false, canMove = false;
				Func<string> next = () =>
				{
					BallGameModel model = ManagerSingleton<BallGameModel>.Instance;
					Fielder pitcher = model.FieldingMode ? model.FielderCollection.Get(eDefensePosition.ke_Pitcher) : null;
					if (pitcher == null || pitcher.FielderController.UserIsAI || !model.WasBallHit)
					{
						pitch = !pitch;
						return pitch ? "hold 12 Space" : "wait 40";
					}
					inPlay = true;
					canMove = pitcher.CanMove;
					return canMove ? "quit" : "wait 5";
				};
				List<object> lines = new List<object>(kToTheField);
				for (int i = 0; i < 150; i++)
				{
					lines.Add(next);
				}
				run.Run(lines.ToArray());

				Assert.True(inPlay && canMove, "a ball in play " + inPlay + ", the pitcher can move " + canMove + "\n" + run.GameLog);
			}
		}

		/// <summary>
		/// A stunned fielder who has taken the ball back himself repopulates no catches (the held
		/// ball has no trajectory), and a fielder disposed during a play, as a game that ends then
		/// disposes them, no longer turns to face after his throw in his last LateUpdate.
		/// </summary>
		[Fact]
		public void AStunnedFielderWithTheBallAndAFielderDisposedAfterHisThrowReadNothingGone()
		{
			using (PlayerRun run = new PlayerRun())
			{
				run.Run(PlayerRun.ToTheFirstPitch,
					(Action)(() =>
					{
						BallGameModel model = ManagerSingleton<BallGameModel>.Instance;
						Fielder fielder = model.FielderCollection.Get(eDefensePosition.ke_Shortstop);
						Reflect.Set(model.Baseball, "Owner", fielder);
						model.Baseball.AttachToOwner(false);
						fielder.WasStunned = true;
						PopulateCatchesForStunnedFielder task = new PopulateCatchesForStunnedFielder();
						Reflect.Set(task, "_myFielder", fielder);

						task.OnUpdate();
						Assert.False(fielder.WasStunned);

						fielder.UpdateFaceTargetAfterThrow = Vector3.forward;
						fielder.Dispose();
						Reflect.Call(fielder, "LateUpdate");
					}));
			}
		}
	}
}
