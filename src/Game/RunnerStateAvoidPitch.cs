/*
 * Runner state for dodging a pitch: the bat is shown while it runs, it switches to batting once
 * play time reaches AvoidPitchEndTime, and it clears the avoid data on exit.
 */
using UnityEngine;
using GameFramework;

namespace Game
{
	[RequireComponent( typeof(RunnerStateMachine) )]
	public class RunnerStateAvoidPitch : RunnerState
	{
		public override bool In()
		{
			base.In();
			Runner.EnableBat( true );
			return false;
		}

		public override bool Execute()
		{
			if ( ManagerSingleton<SimulationManager>.Instance.CurrentPlayTime >= Runner.AvoidPitchEndTime )
			{
				GetSM().ChangeState<RunnerStateBatting>();
			}
			return base.Execute();
		}
		
		public override void Out()
		{
			Runner.ClearAvoidPitch();
			Runner.EnableBat( false );
		}
	}	
}
