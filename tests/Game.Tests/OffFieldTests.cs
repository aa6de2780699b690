using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using GameFramework;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// A throw or a fielder far off the field: a ball to right field was taken for the left side
	/// (the strike zone's right, the pitcher's right, lay toward first base), so no playbook play
	/// was found, no infielder covered a base, and a throw to an uncovered base ran off the field.
	/// </summary>
	[Collection("Engine")]
	public class OffFieldTests : IDisposable
	{
		public OffFieldTests()
		{
			PlayerRun.Forget();
		}

		public void Dispose()
		{
			PlayerRun.Forget();
		}

		/// <summary>
		/// From the start to the stadium: the strike zone's right points to the third base side, so
		/// a ball landing toward first base is on the Right side (as BallGameModel reckons it on the
		/// hit) and the right fielder's playbook play with the bases empty is found.
		/// </summary>
		[Fact]
		public void ABallToRightFieldFindsTheRightSidePlay()
		{
			using (PlayerRun run = new PlayerRun())
			{
				BallGameModel model = null;
				Func<string> waitForGame = () =>
				{
					if (model == null && run.Screen.GameFlowContext == "eInGameContext") model = ManagerSingleton<BallGameModel>.Instance;
					return model != null ? "wait 1" : "wait 30";
				};
				List<object> lines = new List<object> { "Return", "wait 100", "Return", "tap Play", "tap Exhibition", "tap Next", "Return", "wait 30", "Return" };
				lines.AddRange(Enumerable.Repeat<object>(waitForGame, 60));
				run.Run(lines.ToArray());

				Assert.True(model != null, run.GameLog);
				Vector2 right = model.StrikeZoneCollider.transform.right.ToVector2XZ();
				Vector2 towardFirst = model.Bases[(int)eBaseType.ke_FirstBase].transform.position.ToVector2XZ();
				FieldSide side = Vector2.Dot(right.normalized, towardFirst.normalized) > 0 ? FieldSide.Left : FieldSide.Right;
				Assert.Equal(FieldSide.Right, side);
				Assert.NotNull(model.DefensivePlaybookContext.PlaybookCollection.Get(PlayLocation.RightField, RunnersOnBase.None, side));
			}
		}
	}
}
