using UnityEngine;
using System;
using GameFramework;

namespace Game {
	public class RunnerStateApproachBase : RunnerState
	{
		protected override void Awake()
		{
			base.Awake();
		}
		
		public override bool In()
		{
			Runner.AnimationEventDispatcher.OnTouchBaseAnimEvent += OnTouchBase;
			
			// Picks the idle blend used once the approach settles.
			Runner.SetIdleBlendValue( 2.0f );
			_canExit = false;
			_moveTargetSet = false;
			
			Runner.StateApproachBaseStatus.CurrentStateStatus = eStateStatus.Entering;
			Runner.SetRunningAnimationSpeedDirect(0.8f);

			float delta;
			float startAngle;
			// Delta and start angle are returned but not used by this state.
			_urgency = Runner.GetApproachBaseUrgency(out delta, out startAngle );
			eThrowLocation location = Runner.TargetBaseLocation;

			// the urgency determines which approach animation is used as they are in the same place
			Runner.Mecanim.SetInt( OffAnimHelper.BaseUrgencyHash, (int)_urgency );
			
			// update the animator setters to point it towards the correct base & play the desired animation
			Runner.Mecanim.SetInt( OffAnimHelper.BaseIntHash, (int)location + 1 );
			// Approaching the base already stood on means going back to it, which uses the return
			// animations and return match targets.
			_returnToBase = (Runner.CurrentBase == Runner.TargetBase );
			Runner.Mecanim.SetBool( OffAnimHelper.ReturnToBaseHash, _returnToBase );

			if ( _urgency == eApproachUrgency.Medium )
			{
				Runner.SetRandomAnimParam( "StretchStepForBase" );
			}
			else if ( _urgency == eApproachUrgency.High )
			{
				// the machines slide/dive one-direction animations must be explicitly set
				if ( _returnToBase || location != eThrowLocation.ke_HomePlate )
				{
					var slideChance = UnityEngine.Random.value;
				
					// go for a dive if it's the base we're going to
					if ( Runner.ForcedBaseType == Runner.NextBase.BaseType )
					{
						// A forced base always gets a dive: 1 is above 0.5, and slide type 1 is
						// set only above 0.5.
						slideChance = 1.0f;
					}
					
					_slideFeetFirst = slideChance <= 0.5f;
					Runner.Mecanim.SetInt( OffAnimHelper.SlideTypeHash, _slideFeetFirst ? 0 : 1 );
					
					// Flag 4 is set while a slide or dive is under way and cleared on every exit
					// path below.
					Runner.StatusFlags.SetFlag( 4 );
					Runner.ApproachBaseSetTransforms( slideChance <= 0.5f );
				}
			}

			if ( Runner.Mecanim.GetNextAnimatorStateInfo( 0 ).tagHash == CommonAnimHelper.RunningStateTagHash )
			{
				// since there is an exit time on this transition, we need to transition instantly
				Runner.PlayAnim( OffAnimHelper.AnimType.LocomotionStateInstant );
				// The instant switch has already dealt with the running state, so this frame must
				// not treat it as the locomotion exit.
				_skipLocomotionExitCheckThisFrame = true;
			}

			Runner.PlayAnim( OffAnimHelper.AnimType.ApproachBase );
			// Root motion moves the runner onto the base during the approach animation; Out turns
			// it off again.
			Runner.Mecanim.applyRootMotion = true;


			return true;
		}

		private Vector3 GetEdgeOfBaseClosestToRunner(float distanceFromCenter)
		{
			var c = Runner.TargetBase.GetCenterOfBase().ToVector2XZ();
			// Example: with the centre at (0,0) and the runner at (10,0), a distance of 1 gives
			// (1,0), the edge facing the runner.
			var p = c - (c - Runner.GetXZPosition()).normalized * distanceFromCenter;

			return p.ToVector3XZ();
		}
		
		public override bool Execute()
		{
			Runner.StateApproachBaseStatus.CurrentStateStatus = eStateStatus.Running;
		
			if ( Runner.OverrunContinueState == Runner.eOverrunContinueState.Right || 
				 Runner.CanContinueDuringApproach() || 
				 // if you're coming from an overrun, you won't have a next action, so you're fine
				 // if you're not, well then you've got no next step and have stopped, which is a fine place to exit this state from
				 ( Runner.CurrentAction == null ) ||
				 (( Runner.CurrentAction != null ) && ( Runner.CurrentAction.ActionType != eActionType.ApproachBase )) )
			{
				// can't exit this state while we're running back into the dugout
				if ( !Runner.ReturnToDugout || !Runner.IsSliding )
				{
					_canExit = true;
				}
			}
			
			// Until _canExit is set, only the locomotion check below can leave this state.
			if ( _canExit && GetSM().ExecuteTransitions( (uint)( RunnerStateMachine.eTransitions.Idle |
					 											 RunnerStateMachine.eTransitions.Run |
					 											 RunnerStateMachine.eTransitions.ReturnToDugout ) ) )
			{
				return true;
			}

			if ( !_moveTargetSet )
			{
				// The target can only be matched once the animator is really in the approach or
				// overrun clip; until then this is tried again each frame.
				if ( (Runner.Mecanim.Animator.GetCurrentAnimatorStateInfo(0).tagHash == OffAnimHelper.ApproachBaseTagHash ) || ( Runner.Mecanim.Animator.GetCurrentAnimatorStateInfo(0).tagHash == OffAnimHelper.OverrunTagHash ) )
				{
					// update the movement target for the runner
					var type = _urgency.ToApproachType( Runner.TargetBase.BaseType, _returnToBase, _slideFeetFirst );
					var d = Runner.AnimationConstants.GetApproachDataForBase( Runner.TargetBase.BaseType, type );
				
					if ( d != null )
					{
						var target = _returnToBase ? d.TargetPositionReturn : d.TargetPositionAdvance;
						var normalizedT = _returnToBase ? d.TargetNormalizedTimeReturn : d.TargetNormalizedTimeAdvance;
						var avatarTarget = AvatarTarget.Body;
									
						if ( type == eApproachType.Slide )
						{
							avatarTarget = AvatarTarget.LeftFoot;
						}
						else if ( type == eApproachType.Dive )
						{
							avatarTarget = AvatarTarget.RightHand;
						}

						Runner.Mecanim.Animator.MatchTarget( target,
														     Quaternion.identity, 
														     avatarTarget, 
														     new MatchTargetWeightMask( new Vector3(1f, 0f, 1f), 0f ),		// only match X and Z
														     0f,
														     normalizedT );
						
					}
					
					// Set even when no approach data is found, so the lookup is not repeated every
					// frame.
					_moveTargetSet = true;
				}
			}

			if ( !_skipLocomotionExitCheckThisFrame )
			{
				// The animator heading back to running means the approach clip is over, so the
				// state is left for idle.
				if ( Runner.Mecanim.GetNextAnimatorStateInfo(0).tagHash == CommonAnimHelper.RunningStateTagHash )
				{
					Runner.StatusFlags.ClearFlag( 4 );
					Runner.StateApproachBaseStatus.CurrentAnimationStatus = eAnimationStatus.Finished;
					if ( GetSM().ChangeState( typeof(RunnerStateIdle) ) == true )
					{
						return true;
					}
				}
			}
			_skipLocomotionExitCheckThisFrame = false;
			
			return base.Execute();
		}
		
		public override void Out()
		{
			Runner.StateApproachBaseStatus.CurrentStateStatus = eStateStatus.Exiting;
			Runner.Mecanim.applyRootMotion = false;
			// The exit resets flags and unhooks the touch event whatever path left the state, so
			// repeated entries do not stack handlers.
			_canExit = true;
			_moveTargetSet = false;
			Runner.StatusFlags.ClearFlag( 4 );
			Runner.AnimationEventDispatcher.OnTouchBaseAnimEvent -= OnTouchBase;

			if ( Runner.IsVeering )
			{
				Runner.Mecanim.ResetTrigger( OffAnimHelper.IsApproachBaseHash );
			}
		}

		private void OnTouchBase( AnimationEvent animEvent )
		{
			Runner.DispatchBaseTouched( Runner.TargetBase, false );
		}
		
		private bool _canExit;
		private bool _moveTargetSet;
		private eApproachUrgency _urgency;
		private bool _slideFeetFirst;
		private bool _returnToBase;
		private bool _skipLocomotionExitCheckThisFrame;
	}	
}
