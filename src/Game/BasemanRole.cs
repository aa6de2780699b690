/*
 * Fielder role that keeps the base role's shared event handling and reacts to two more
 * BallGameModel events. A tag-base request sends this fielder to the named base, and a pick-off
 * intent is passed to DoPickOffIntent. The catcher, pitcher, outfielder and shortstop roles derive
 * from it.
 */
using System;

namespace Game
{
	public class BasemanRole : FielderRoleBase
	{
		public BasemanRole(Fielder fielder) : base(fielder)
		{
		}

		protected override void RegisterDelegates()
		{
			base.RegisterDelegates();
			ManagerSingleton<BallGameModel>.Instance.OnFielderTagBase += new Action<Fielder, eThrowLocation>(this.OnFielderTagBase);
			ManagerSingleton<BallGameModel>.Instance.OnPickOffIntent += new Action<eThrowLocation>(this.OnPickOffIntent);
		}

		protected override void UnregisterDelegates()
		{
			base.UnregisterDelegates();
			ManagerSingleton<BallGameModel>.Instance.OnFielderTagBase -= new Action<Fielder, eThrowLocation>(this.OnFielderTagBase);
			ManagerSingleton<BallGameModel>.Instance.OnPickOffIntent -= new Action<eThrowLocation>(this.OnPickOffIntent);
		}

		private void OnFielderTagBase(Fielder fielder, eThrowLocation location)
		{
			// Acts only for the fielder in this position, and only when it is not already touching
			// the base the location maps to, so a repeat request does not restart the move.
			if (fielder.DefensivePosition == this._fielder.DefensivePosition && this._fielder.CurrentTouchingBase != location.GetBase())
			{
				this.CurrentAction = new FielderAction(fielder, location, CurrentAction_OnFinished);
			}
		}

		protected override void BallThrownAttempt(Fielder thrower, Fielder receiver, float catchTime, eThrowType throwType)
		{
			base.BallThrownAttempt(thrower, receiver, catchTime, throwType);
		}

		private void OnPickOffIntent(eThrowLocation loc)
		{
			this.DoPickOffIntent(loc);
		}
	}
}
