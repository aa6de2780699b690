using UnityEngine;
using GameFramework;

namespace Game
{
	[RequireComponent( typeof(RunnerStateMachine) )]
	public class RunnerStateIdle : RunnerState
	{
		public override bool In()
		{
			Runner.MovingSpeed = 0.0f;
			Runner.SetRunningAnimationSpeed(0.0f);
			
			Runner.StatusFlags.SetFlag( 0 );
			Runner.StatusFlags.ClearFlag( 10 );

			return true;
		}
		
		public override bool Execute()
		{
			// A single | is used so both transition checks run, even when the first one succeeds.
			if ( GetSM().ExecuteTransitions( (uint)RunnerStateMachine.eTransitions.Run ) |
				 GetSM().ExecuteTransitions( (uint)RunnerStateMachine.eTransitions.ReturnToDugout ) )
			{
				return true;
			}
			
			if ( Runner.IsWaitingForCatch )
			{
				// turn to face the ball; important if you've rounded first base and have to wait in midair for it, so you're not looking at the first base
				// asset when the ball comes in past you
				Runner.FaceTarget( ManagerSingleton<BallGameModel>.Instance.Baseball );
			}
			
			return base.Execute();
		}
		
		public override void Out()
		{
			Runner.StatusFlags.ClearFlag( 0 );
		}
	}	
}
