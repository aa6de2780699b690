/*
 * Runner state for being hit by a pitch: it shows the bat, adds a replay record when a
 * ReplayManager exists, and once play time reaches HitByPitchTime it dispatches the hit-by-pitch
 * event to the game model.
 */
using UnityEngine;
using GameFramework;
using Game.debug;

namespace Game
{
	[RequireComponent( typeof(RunnerStateMachine) )]
	public class RunnerStateHitByPitch : RunnerState
	{
		private bool _hitByPitchDone;
		
		public override bool In()
		{
			base.In();
			_hitByPitchDone = false;
			Runner.EnableBat( true );
			
			if (ManagerSingleton<ReplayManager>.Instance != null)
			{
				ManagerSingleton<ReplayManager>.Instance.AddRunnerRecord( Runner, ReplayManager.PlayerActionType.HitByPitch );
			}
			
			return false;
		}

		public override bool Execute()
		{
			if ( GetSM().ExecuteTransitions() )
			{
				return true;
			}

			float time = ManagerSingleton<SimulationManager>.Instance.CurrentPlayTime;

			// The flag limits the dispatch to once per entry, even though the time check stays
			// true on later frames.
			if ( !_hitByPitchDone && time >= Runner.HitByPitchTime )
			{
				ManagerSingleton<BallGameModel>.Instance.DispatchHitByPitch();
				_hitByPitchDone = true;
			}

			return base.Execute();
		}
		
		public override void Out()
		{
			Runner.ClearHitByPitch();
		}
	}	
}
