using System;
using System.Collections.Generic;
using GameFramework;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// A ball put in play that is called foul after all gives the batter his at bat back: he stays
	/// at bat, not as a runner left standing by home plate beside the next batter.
	/// </summary>
	[Collection("Engine")]
	public class BaseTouchTests : IDisposable
	{
		public BaseTouchTests()
		{
			PlayerRun.Forget();
		}

		public void Dispose()
		{
			PlayerRun.Forget();
		}

		/// <summary>
		/// The ball in play at contact, then a foul (and a bunted foul, a strike): the at bat goes
		/// on with the count raised, its one pitch counted once.
		/// </summary>
		[Fact]
		public void FoulAfterBallInPlayLeavesAtBatOpen()
		{
			BallGameModel model = OnField.Model();
			Reflect.Set(model, "HitType", eHitType.FlyBall);
			AtBat atBat = new AtBat(null, null);
			Reflect.Set(model, "CurrentAtBat", atBat);

			atBat.ApplyPlayResult(PlayResult.BallInPlay);
			model.DispatchFoulBall();
			Assert.False(atBat.IsAtBatComplete());
			Assert.Equal(1u, atBat.Strikes);
			Assert.Equal(1u, atBat.PitchCount);

			atBat.ApplyPlayResult(PlayResult.BallInPlay);
			atBat.ApplyPlayResult(PlayResult.Strike);
			Assert.False(atBat.IsAtBatComplete());
			Assert.Equal(2u, atBat.Strikes);
			Assert.Equal(2u, atBat.PitchCount);
		}
	}
}
