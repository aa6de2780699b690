/*
 * Catcher role built on the baseman role: a caught pitch ends its current action, and a pick-off
 * intent sends it to home plate.
 */
using System;

namespace Game
{
	public class CatcherRole : BasemanRole
	{
		public CatcherRole(Fielder fielder) : base(fielder)
		{
		}

		protected override void RegisterDelegates()
		{
			base.RegisterDelegates();
			ManagerSingleton<BallGameModel>.Instance.AddOnBallPitched(new BallGameModel.OnBallPitched(this.OnBallPitched));
			ManagerSingleton<BallGameModel>.Instance.OnPitchCaught += new Action(this.OnPitchCaught);
			// This handler is separate from the baseman role's private handler of the same name,
			// which base.RegisterDelegates already attached, so a pick-off intent reaches both.
			ManagerSingleton<BallGameModel>.Instance.OnPickOffIntent += new Action<eThrowLocation>(this.OnPickOffIntent);
		}

		protected override void UnregisterDelegates()
		{
			base.UnregisterDelegates();
			ManagerSingleton<BallGameModel>.Instance.RemoveOnBallPitched(new BallGameModel.OnBallPitched(this.OnBallPitched));
			ManagerSingleton<BallGameModel>.Instance.OnPitchCaught -= new Action(this.OnPitchCaught);
			ManagerSingleton<BallGameModel>.Instance.OnPickOffIntent -= new Action<eThrowLocation>(this.OnPickOffIntent);
		}

		private void OnBallPitched()
		{
		}

		private void OnPitchCaught()
		{
			// Ending the action here leaves the catcher free for the next event.
			this.CurrentAction_OnFinished();
		}

		protected override void BallThrownAttempt(Fielder thrower, Fielder receiver, float catchTime, eThrowType throwType)
		{
			base.BallThrownAttempt(thrower, receiver, catchTime, throwType);
		}

		private void OnPickOffIntent(eThrowLocation loc)
		{
			// The requested location is not used: the catcher always heads to home plate.
			this.CurrentAction = new FielderAction(this._fielder, eThrowLocation.ke_HomePlate, CurrentAction_OnFinished);
		}
	}
}
