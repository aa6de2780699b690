/*
 * Places a runner on a base and leads off toward the next one. In compares the current base with
 * the one remembered from the previous entry, sets position and facing, and picks the animation.
 * Execute runs the Run and ReturnToDugout transitions, gates root motion, marks the lead-off
 * complete once the animator reaches the lead-off idle state, and fires a delayed lead-off
 * parameter change.
 */
using UnityEngine;
using System.Linq;
using GameFramework;
using Game.debug;

namespace Game
{
	public class RunnerStateLeadOff : RunnerState
	{
		[SerializeField]
		private float _leadOffDist = 3.48f;
        private eBaseType _onBase = eBaseType.ke_None;
		private float _leadoffAnimCountdown;
		private bool _forceRootMotionOffUntilInLeadoffIdle;

		public override bool In()
		{
			Runner.SetRunningAnimationSpeed( 0.0f );
			Runner.StatusFlags.SetFlag( 5 );

			// _onBase survives between entries and starts at ke_None, so a first entry or a change
			// of base counts as new; re-entering on the same base starts already led off.
			var newBase = (_onBase != Runner.CurrentBase.BaseType);

			_onBase = Runner.CurrentBase.BaseType;
			
			var basePos = Runner.CurrentBase.GetCenterOfBase();
			var nextBasePos = Runner.NextBase.GetCenterOfBase();
			var dirToNextBase = nextBasePos - basePos;
			var newPos = basePos;

			if ( newBase )
			{
				// New base: the runner stays on the base centre, and the lead-off parameters are
				// set after a random delay of 0 to 1 second counted in Execute.
				_leadoffAnimCountdown = UnityEngine.Random.Range(0f, 1f);
				Runner.PlayAnim( OffAnimHelper.AnimType.AtBaseIdleState );
			}
			else
			{
				Runner.SetLeadoffParams(1, 0);
				_leadoffAnimCountdown = -1f;
				// Same base: the runner is placed _leadOffDist (3.48 by default) from the base
				// centre toward the next base, with root motion held off until the animator is in
				// the lead-off idle state.
				newPos += (dirToNextBase.normalized * _leadOffDist);
				Runner.PlayAnim( OffAnimHelper.AnimType.LeadoffIdleState );
				_forceRootMotionOffUntilInLeadoffIdle = true;
				Runner.Mecanim.applyRootMotion = false;
			}

			Runner.SetPosition( newPos );

			var backBase = Runner.Bases.First( x => x.BaseType == Runner.CurrentBase.BaseType.PreviousBase() );
			var dirToBackBase = backBase.GetPosition() - basePos;
			// Faces back toward the previous base, measured from the current base centre.
			Runner.FaceDirection( dirToBackBase );

			if (ManagerSingleton<ReplayManager>.Instance != null)
			{
				ManagerSingleton<ReplayManager>.Instance.AddRunnerRecord( Runner, ReplayManager.PlayerActionType.LeadOff );
			}
			return true;
		}
		
		public override bool Execute()
		{
			if ( GetSM().ExecuteTransitions( (uint)RunnerStateMachine.eTransitions.Run |
					 						 (uint)RunnerStateMachine.eTransitions.ReturnToDugout ) )
			{
				return true;
			}
			
			// Root motion is on only while an animation with the lead-off root-motion tag plays
			// and the forced-off hold has ended.
			Runner.Mecanim.applyRootMotion = !_forceRootMotionOffUntilInLeadoffIdle && Runner.IsAnimPlaying( OffAnimHelper.LeadoffRootMotionTagHash );

			if ( _forceRootMotionOffUntilInLeadoffIdle )
			{
				_forceRootMotionOffUntilInLeadoffIdle = (Runner.Mecanim.GetCurrentAnimatorStateInfo( 0 ).fullPathHash != OffAnimHelper.LeadoffIdleStateHash);
			}

			if ( Runner.Mecanim.GetCurrentAnimatorStateInfo(0).fullPathHash == OffAnimHelper.LeadoffIdleStateHash )
			{
				Runner.IsLeadoffComplete = true;
			}
			else if ( ManagerSingleton<BallGameModel>.Instance.FieldingMode )
			{
				// go back down to idle if your head fires a throw out the second you trigger this animation ( which can happen )
				if ( Runner.Mecanim.GetCurrentAnimatorStateInfo( 0 ).fullPathHash == OffAnimHelper.AtBaseIdleStateHash )
				{
					Runner.StateApproachBaseStatus.CurrentAnimationStatus = eAnimationStatus.Finished;
					Runner.StateApproachBaseStatus.CurrentStateStatus = eStateStatus.Exiting;
					Runner.StatusFlags.ClearFlag( 4 );
				}
			}

			// A value of -1 disables the countdown. It ticks by Unity's frame delta rather than
			// the state machine's, and it calls SetLeadoffParams once on crossing the threshold;
			// for example, 0.3 at 60 frames per second fires after about 18 frames.
			if ( _leadoffAnimCountdown > 0.001f )
			{
				_leadoffAnimCountdown -= UnityEngine.Time.deltaTime;

				if ( _leadoffAnimCountdown <= 0.001f )
				{
					Runner.SetLeadoffParams(1, 0);
				}
			}

			return base.Execute();
		}
		
		public override void Out()
		{
			Runner.Mecanim.applyRootMotion = false;
		}
	}	
}
