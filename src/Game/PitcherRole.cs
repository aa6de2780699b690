/*
 * Pitcher role built on the baseman role. When the ball-pitched notification arrives, it launches
 * the baseball using the fielder's position on the pitching rubber.
 */
using System;

namespace Game
{
	public class PitcherRole : BasemanRole
	{
		public PitcherRole(Fielder fielder) : base(fielder)
		{
		}

		protected override void RegisterDelegates()
		{
			base.RegisterDelegates();
			ManagerSingleton<BallGameModel>.Instance.OnPitch += new Action<PitchData>(this.OnPitch);
			ManagerSingleton<BallGameModel>.Instance.AddOnBallPitched(new BallGameModel.OnBallPitched(this.OnBallPitched));
		}

		protected override void UnregisterDelegates()
		{
			base.UnregisterDelegates();
			ManagerSingleton<BallGameModel>.Instance.OnPitch -= new Action<PitchData>(this.OnPitch);
			ManagerSingleton<BallGameModel>.Instance.RemoveOnBallPitched(new BallGameModel.OnBallPitched(this.OnBallPitched));
		}

		private void OnPitch(PitchData pitch)
		{
		}

		private void OnBallPitched()
		{
			// The ratio from GetPitchingRubberPositionRatio is passed to Baseball.Pitch, so where
			// the pitcher stands on the rubber feeds into the pitch.
			ManagerSingleton<BallGameModel>.Instance.Baseball.Pitch(this._fielder.GetPitchingRubberPositionRatio());
		}
	}
}
