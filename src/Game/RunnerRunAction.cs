using UnityEngine;
using System;
using BehaviorDesigner.Runtime;
using Game;
using Rand = UnityEngine.Random;
using GameFramework;
namespace Game {
    /// <summary>
    /// Moves a runner between bases: walks, hit by pitch, no-doubter home runs, swing to run,
    /// overrun continues, casual locomotion and scripted running with direction changes. Each
    /// update returns Success, so the tree must re-run the task to keep the runner moving.
    /// </summary>
    public class RunnerRunAction : AbstractRunnerAction {

        /// <summary>
        /// Normalized time at which the direction change clip counts as turned; with 0.64 on a 1.5
        /// second clip, the turn ends at 0.96 seconds.
        /// </summary>
        public SharedFloat _animChangingDirectionProgressionDone = 0.64f;

        /// <summary>
        /// When we play animation between direction change.
        /// </summary>
        bool _playingChangeDirectionAnim;

        /// <summary>
        /// When we play no doubter HR animation
        /// </summary>
        bool _noDoubterHRAnim;

        /// <summary>
        /// When we play hit by pitch animation
        /// </summary>
        bool _hitByPitchAnim;

        /// <summary>
        /// Overrun Continue Left
        /// </summary>
        bool _overrunContinue;

        /// <summary>
        /// Casual locomotion
        /// </summary>
        bool _casualLocomotion;

        /// <summary>
        /// What is the target of the casual locomotion
        /// </summary>
        Vector3 _casualLocomotionTarget;

        /// <summary>
        /// If casual locomotion speed is already set
        /// </summary>
        bool _casualLocomotionSpeedSet;

        /// <summary>
        /// If the first step to running has start
        /// </summary>
        bool _hasCompletedBattingToRunningTransition;

        /// <summary>
        /// All per-run flags are reset here, but the batting-to-running flag is kept between
        /// starts, so the batter's first-step branch runs only once until a dead ball clears it.
        /// </summary>
        public override void OnStart() {
            
            _playingChangeDirectionAnim = false;
            _noDoubterHRAnim = false;
            _hitByPitchAnim = false;
            _overrunContinue = false;
            _casualLocomotion = false;
            _casualLocomotionTarget = Vector3.zero;
            _casualLocomotionSpeedSet = false;

            _runner.SetIdleBlendValue( _runner.GetRandomNormalIdleBlend() );
            _runner.SetRunningAnimationSpeed( _runner.MaxMovingSpeed );
            
            // The batter's first transition happens only at home plate and only while the dead
            // ball type is non-zero.
            if( _runner.IsBatter &&
               !_hasCompletedBattingToRunningTransition &&
                _runner.CurrentBase.BaseType == eBaseType.ke_HomePlate &&
               (int)ManagerSingleton<BallGameModel>.Instance.DeadBallType != 0 ) {

                if( ManagerSingleton<BallGameModel>.Instance.CurrentAtBat.Result == AtBat.AtBatResult.HitByPitch ) {

                    _hitByPitchAnim = true;
                    _casualLocomotionTarget = _runner.NextBase.transform.position;

                    // Prevent foot sliding
                    _runner.SetRunningAnimationSpeedDirect( 0.4f );

                    _runner.PlayAnim( OffAnimHelper.AnimType.HitByPitchWalk );
                    
                } else if( ManagerSingleton<BallGameModel>.Instance.CurrentAtBat.Result == AtBat.AtBatResult.Walk ) {

                    _runner.StatusFlags.SetFlag( FrameworkStatusFlags.FrameworkStatus.IsWalkingToBase );

                    _casualLocomotionTarget = _runner.NextBase.transform.position;

                    _runner.PlayAnim( OffAnimHelper.AnimType.Walk );

                    // Prevent foot sliding
                    _runner.SetRunningAnimationSpeedDirect( 0.4f );
                    
                    if( ManagerSingleton<BallGameModel>.Instance.CurrentAtBat.BattingRightHanded ) {
                        _runner.SetRandomAnimParam( "Walks.TakeWalk_Right" );
                    } else {
                        _runner.SetRandomAnimParam( "Walks.TakeWalk_Left" );
                    }

                } else if( ManagerSingleton<BallGameModel>.Instance.IsNoDoubter ) {
                    _noDoubterHRAnim = true;

                    // This is a rough approximation of where this run ends up; we just use it to make sure
                    // the runner is facing the second base when he's running the bases, and so we can be sure
                    // we're running towards the third base at the end so the backup animations work properly.
                    _casualLocomotionTarget = _runner.NextBase.transform.position;

                    _runner.PlayAnim( OffAnimHelper.AnimType.NoDoubterHR );
                    
                    if( ManagerSingleton<BallGameModel>.Instance.CurrentAtBat.BattingRightHanded ) {
                        _runner.SetRandomAnimParam( "SwingNoDoubterHRs.SwingToHR_Right" );
                    } else {
                        _runner.SetRandomAnimParam( "SwingNoDoubterHRs.SwingToHR_Left" );
                    }
                } else if( _runner.IsBunting ) {

                    _runner.StatusFlags.SetFlag( FrameworkStatusFlags.FrameworkStatus.IsSwingToRun );
                    _runner.SetRunningAnimationSpeedDirect( 1.0f );

                } else if( !_runner.IsSwingToRun ) {

                    // The handler stays subscribed until the animation event with intParameter 0
                    // arrives; only then does it unsubscribe itself.
                    _runner.AnimationEventDispatcher.OnEnableRootMotionAnimEvent += OnEnableRootMotion;
                    
                    // The random anim param follows the batter's handedness.
                    if( ManagerSingleton<BallGameModel>.Instance.CurrentAtBat.BattingRightHanded ) {
                        _runner.SetRandomAnimParam( "SwingToRuns.SwingToRun_Right" );
                    } else {
                        _runner.SetRandomAnimParam( "SwingToRuns.SwingToRun_Left" );
                    }

                    _runner.SetRunningAnimationSpeedDirect( 1.0f );
                    _runner.StatusFlags.SetFlag( FrameworkStatusFlags.FrameworkStatus.IsSwingToRun );

                    _runner.PlayAnim( OffAnimHelper.AnimType.SwingToRun );
                }

                // Set after any of the branches above, so a later start does not replay the
                // batter's first-step animation.
                _hasCompletedBattingToRunningTransition = true;

            } else if( _runner.Mecanim.GetCurrentAnimatorStateInfo(0).fullPathHash == OffAnimHelper.OverrunStateHash ) {

                _runner.Mecanim.applyRootMotion = true;

                // Overrun continue
                _overrunContinue = true;
				// The continue clip follows the side the runner overran to.
				if ( _runner.OverrunContinueState == Runner.eOverrunContinueState.Left) {
                    _runner.PlayAnim( OffAnimHelper.AnimType.OverrunContinueL );
                } else {
                    _runner.PlayAnim( OffAnimHelper.AnimType.OverrunContinueR );
                }
            } else if( _runner.IsWalking ) {

                _casualLocomotionTarget = _runner.NextBase.transform.position;
                
                _casualLocomotion = true;
                _runner.Mecanim.applyRootMotion = true;

                // If going to home plate, ignore the speed variance, make sure we 
                // arrive at home at the same time regardless of the randomization factor.
                float actualSpeed = _runner.GetRandomCasualWalkSpeed(0.1f, 0.6f);
                // A fixed 0.5 to home plate keeps walking runners arriving together.
                if( _runner.NextBase.BaseType == eBaseType.ke_HomePlate ) {
                    actualSpeed = 0.5f;
                }

                // Prevent foot sliding:
                _runner.SetRunningAnimationSpeedDirect( actualSpeed );
                
                _runner.PlayAnim( OffAnimHelper.AnimType.CasualLocomotionState );
                
            } else if( (int)ManagerSingleton<BallGameModel>.Instance.DeadBallType == 0 ) {

                if( !_runner.IsSwingToRun ) {

                    _casualLocomotion = true;
                    
                } else {

                    // Prevent foot sliding
                    _runner.SetRunningAnimationSpeedDirect( 0.6f );
                }

                _runner.Mecanim.applyRootMotion = true;

                // Clearing the flag lets the batter use the first-step branch again on the next
                // live ball.
                if( _runner.IsBatter ) {
                    _hasCompletedBattingToRunningTransition = false;
                }

                if( _runner.IsBatter || _runner.MovementManager.ActualMoveSpeed > 0f ) {
                    if( !_runner.IsTouchingCurrentBase &&
                        !_runner.IsApprochingBase &&
                        !_runner.IsAnimPlaying( OffAnimHelper.OverrunTagHash ) &&
                        !_runner.IsAnimPlaying( OffAnimHelper.ApproachBaseTagHash ) ) {
                        
                        if( _runner.TargetBase == null ) {
                            _casualLocomotionTarget = _runner.NextBase.transform.position;
                        } else {
                            // Aims 100 units ahead along the base-to-base line, so the target
                            // stays ahead of the runner and is not reached while he walks.
                            _casualLocomotionTarget = _runner.GetPosition() + (_runner.TargetBase.GetCenterOfBase() - _runner.CurrentBase.GetCenterOfBase()).normalized * 100f;
                        }

                        // This branch reuses the strike-out animation type for a runner moving off
                        // the bases.
                        _runner.PlayAnim( OffAnimHelper.AnimType.StrikeOut );
                        
                    } else {
                        _casualLocomotionTarget = _runner.StartBase.transform.position;

                        _runner.PlayAnim( OffAnimHelper.AnimType.CasualLocomotionState );
                    }
                } else {
                    _casualLocomotionTarget = _runner.StartBase.transform.position;
                    _runner.PlayAnim( OffAnimHelper.AnimType.CasualLocomotionState );
                }
                
                // Walk speed is used for any manual movement that follows in this state.
                _runner.MovingSpeed = _runner.WalkSpeed;
                
            } else if( _runner.IsAnimStatePlaying( OffAnimHelper.ToLeadoffStateHash ) ) {
                
                // Tries to prevent a hitch to run after the ready/leadoff state for fielders
                if( _runner.Mecanim.Animator.IsInTransition( 0 ) ) {
                    _runner.PlayAnim( OffAnimHelper.AnimType.LocomotionStateInstant );
                } else {
                    _runner.PlayAnim( OffAnimHelper.AnimType.LocomotionState );
                }
            } else if( !_runner.IsChangingDirection && !_runner.IsVeering && !_runner.IsApprochingBase && _runner.CurrentAction != null ) {
                // The action target is a 2D point whose y holds the world z; it is lifted to the
                // ground plane with y = 0.
                Vector3 actionTarget = new Vector3( _runner.CurrentAction.ActionTarget.x , 0f , _runner.CurrentAction.ActionTarget.y );
                UpdateDirection( actionTarget );
            }

            // Replay
            if( ManagerSingleton<GlobalData>.Instance.CheckConfigDebugFlag() ) {
                if( ManagerSingleton<debug.ReplayManager>.Instance != null ) {
                    ManagerSingleton<debug.ReplayManager>.Instance.AddRunnerRecord( _runner , debug.ReplayManager.PlayerActionType.Run );
                }
            }
        }
		
		public override BehaviorDesigner.Runtime.Tasks.TaskStatus OnUpdate() {
			
			// Direction changes are allowed again once no direction change flag, clip or tag is
			// active, and the remaining turn time is zeroed.
			if( !_runner.IsChangingDirection && !_runner.CanChangeDirection && !_playingChangeDirectionAnim && !_runner.IsAnimPlaying( OffAnimHelper.ChangeDirectionTagHash ) ) {
                _runner.RemainingTimeToChangeDirection = 0.0f;
                _runner.CanChangeDirection = true;
            }

            if( IsRootMotionControlled() ) {
                UpdateRootMotionControlled();
            }

            if( _casualLocomotion ) {
                UpdateCasualLocomotion( _casualLocomotionTarget );
            }
            
            // Scripted running applies only when neither root motion nor casual locomotion moves
            // the runner.
            if( !IsRootMotionControlled() && !_casualLocomotion ) {
                if( !_runner.IsBlocked ) {
                    
                    if( !_playingChangeDirectionAnim && _runner.IsChangingDirection && _runner.IsAnimPlaying( OffAnimHelper.RunningStateTagHash ) ) {
                        PlayChangingDirectionAnimation();
                    }
                    
                    if( _playingChangeDirectionAnim ) {
                        UpdateChangingDirectionAnimation();
                    } 
                    
                    if( !_playingChangeDirectionAnim ) {
                        
                        // make sure we use the ApproachBaseInterrupt state when we are in some kind of transition process from running to another base state, so the intro animation can stop running
                        if( ( _runner.Mecanim.GetCurrentAnimatorStateInfo( 0 ).tagHash  == OffAnimHelper.RunningStateTagHash
                             && _runner.Mecanim.GetNextAnimatorStateInfo( 0 ).tagHash == OffAnimHelper.ApproachBaseTagHash ) ||
                            ( _runner.Mecanim.GetCurrentAnimatorStateInfo( 0 ).tagHash == OffAnimHelper.RunningStateTagHash
                             && _runner.Mecanim.GetNextAnimatorStateInfo( 0 ).tagHash == OffAnimHelper.OverrunTagHash ) ||
                            ( _runner.Mecanim.GetCurrentAnimatorStateInfo( 0 ).tagHash == OffAnimHelper.OverrunTagHash
                             && _runner.Mecanim.GetNextAnimatorStateInfo( 0 ).tagHash == OffAnimHelper.RunningStateTagHash ) ) {
                            _runner.PlayAnim( OffAnimHelper.AnimType.ApproachBaseInterrupt );
                            
                        } else if( !_runner.IsAnimPlaying( OffAnimHelper.RunningStateTagHash ) ) {
                            _runner.PlayAnim( OffAnimHelper.AnimType.LocomotionState );
                        }

                        // Moves one frame's step along MoveDirection; with speed 7 and 1/60 s per
                        // frame, the step is about 0.117 units.
                        Vector3 velocity = _runner.MoveDirection * _runner.MovingSpeed * Time.deltaTime;
                        _runner.MoveToward( _runner.GetPosition() + velocity, velocity.magnitude );
                        _runner.SetRunningAnimationSpeed( _runner.MovingSpeed );
                        _runner.FaceDirection_XZ( _runner.MoveDirection );
                        
                        if( ManagerSingleton<GlobalData>.Instance.CheckConfigDebugFlag() ) {
                            if( _runner.TargetBaseLocation == eThrowLocation.ke_HomePlate ) {
                                DebugTools.DrawDebugMarkerAtPosition( ( _runner.ActionTarget3().ToVector2XZ() - new Vector2( ManagerSingleton<BallGameModel>.Instance.AnimationConstants.ApproachBaseMedDistance , 0f ) ) , Color.blue );
                            }
                        }
                        
                        // check the current position and if the runner is now touching the base, stop
                        if( _runner.ShouldTriggerApproachBase() ) {
                            _runner.ApproachBase( false , _runner.TargetBase , true );
                        }
                    }
                    
                } else {
                    // reset flags and animation params for base running animations
                    if( _playingChangeDirectionAnim ) {
                        StopDirectionChange();
                    }
                    
                    _runner.StatusFlags.ClearFlag( FrameworkStatusFlags.FrameworkStatus.IsRunwayViolation );
                    _runner.SetRunningAnimationSpeed( 0f );
                }
            }

            return BehaviorDesigner.Runtime.Tasks.TaskStatus.Success;
        }
        
        public override void OnEnd() {

            _runner.StatusFlags.ClearFlag( FrameworkStatusFlags.FrameworkStatus.IsWalkingToBase );
            _playingChangeDirectionAnim = false;
            // Direction changes are allowed again when the task ends, whatever state it stopped
            // in.
            _runner.CanChangeDirection = true;

            _runner.SetRunningAnimationSpeed( 0f );

            // Clears the hit-by-pitch walk trigger so a stale trigger cannot fire later.
            _runner.Mecanim.ResetTrigger( OffAnimHelper.IsHitByPitchWalkHash );

            // Turn to face the next base, unless we're sliding, approaching a base, batting or swinging to run.
            if( !_runner.IsChangingDirection && !_runner.IsSliding && _runner.RunningMode != Runner.eRunningMode.ApproachBase && !_runner.IsBatting && !_runner.IsSwingToRun ) {
                
                UpdateDirection( _runner.NextBase.transform.position );
            }
        }

        /// <summary>
        /// Determine if current action movement behavior, is being controlled by root motion anim data
        /// </summary>
        bool IsRootMotionControlled() {

            // AND binds before OR: a walking batter, or any of the other flags alone, counts as
            // root motion.
            return _runner.IsWalking && _runner.IsBatter
                || _runner.IsSwingToRun
                || _noDoubterHRAnim
                || _hitByPitchAnim || _overrunContinue;
        }
        
        /// <summary>
        /// Update Root Motion Controlled states
        /// </summary>
        void UpdateRootMotionControlled() {

            // note: overruns need to be able to change rotation on controller while rounding bases
            if( !_overrunContinue ) {
                // Keeps a fixed 45 degree yaw while the clip drives motion; overrun continues are
                // left free to rotate.
                _runner.SetRotation( Quaternion.Euler( new Vector3( 0f , 45f , 0f ) ) );
            }
            
            // anim finished
            if( _runner.IsAnimPlaying( OffAnimHelper.RunningStateTagHash ) ) {
                StopRootMotionControlled();
                // After the clip hands over to running, walks, no-doubters and dead balls switch
                // to casual locomotion.
                if (_runner.IsWalking || _noDoubterHRAnim || (int)ManagerSingleton<BallGameModel>.Instance.DeadBallType == 0) {
                    _casualLocomotion = true;
                    _runner.Mecanim.applyRootMotion = true;
                }
            }
        }

        private void UpdateCasualLocomotion(Vector3 target)
        {
            // Speed is set once, on the first frame in the casual locomotion state; later frames
            // keep it.
            if (!_casualLocomotionSpeedSet && _runner.IsAnimStatePlaying(OffAnimHelper.CasualLocoStateHash))
            {
                _casualLocomotionSpeedSet = true;
                if ((int)ManagerSingleton<BallGameModel>.Instance.DeadBallType == 0)
                {
                    // Dead balls use a slower random range of 0.1 to 0.2.
                    var actualSpeed = _runner.GetRandomCasualWalkSpeed(0.1f, 0.2f);
                    _runner.SetRunningAnimationSpeedDirect(actualSpeed);
                }
                else if (_noDoubterHRAnim)
                {
                    // These anims always follow one general path and should always play at the same speed,
                    // so the speed is set to a fixed value.
                    _runner.SetRunningAnimationSpeedDirect(0.5f);
                }
            }

            var distLeft = _runner.GetPosition().DistanceTo(target);
            // Within 0.1 units of the target counts as arrived, and the runner is forced to idle.
            var completed = distLeft < 0.1f;
            if (completed)
            {
                _runner.ForceIdle();
                // A zero vector is passed on arrival instead of a heading toward the target.
                _runner.FaceDirection_XZ(Vector3.zero);
            }
            else
            {
                UpdateDirection(target);
            }
        }

        /// <summary>
        /// Stops all root motion controlled actions
        /// </summary>
        void StopRootMotionControlled() {

            _runner.StatusFlags.ClearFlag( FrameworkStatusFlags.FrameworkStatus.IsSwingToRun );
            _hitByPitchAnim = false;
            _overrunContinue = false;
            _casualLocomotion = false;
            
            // every time an action using root motion is stopped, we need to clear the facial states, otherwise it will fail
            FacialAnimHelper.UpdateFacialMood( FacialAnimHelper.AnimType.Default , _runner );
            _runner.Mecanim.applyRootMotion = false;

            // clear current anim flag
            _runner.ClearCurrentAnim();
        }

        /// <summary>
        /// The swing-to-run clip signals the end of its root motion with an int parameter of 0;
        /// other values are ignored.
        /// </summary>
        void OnEnableRootMotion( AnimationEvent animEvent ) {
            
            if( animEvent.intParameter == 0 ) {
                _runner.AnimationEventDispatcher.OnEnableRootMotionAnimEvent -= OnEnableRootMotion;
                _runner.Mecanim.applyRootMotion = false;
                _runner.StatusFlags.ClearFlag( FrameworkStatusFlags.FrameworkStatus.IsSwingToRun );
            }
        }

        /// <summary>
        /// If the runner is not changing direction, face the target and run towards it.  
        /// Don't re-orient if they're already changing direction towards the target
        /// </summary>
        /// <param name="target">target location</param>
        void UpdateDirection( Vector3 target ) {
            
            // Cancels the turn flag, so aiming straight at the target replaces any direction
            // change.
            _playingChangeDirectionAnim = false;
            
            _runner.FaceDirection_XZ( target - _runner.GetPosition() );
        }

        /// <summary>
        /// Update the runner animation to change direction
        /// </summary>
        void PlayChangingDirectionAnimation() {
            
            _playingChangeDirectionAnim = true;
            _runner.Mecanim.applyRootMotion = true;
            _runner.CanChangeDirection = false;
            
            _runner.PlayAnim( OffAnimHelper.AnimType.ChangeDirection );
            // The approach-base trigger is reset so it cannot cut into the turn clip.
            _runner.Mecanim.ResetTrigger( OffAnimHelper.IsApproachBaseHash );

            // Counts each turn and stores its XZ start point for use elsewhere.
            _runner.ChangeDirectionCounter++;
            _runner.ChangeDirectionStartPos = _runner.GetXZPosition();
        }
        
        /// <summary>
        /// Update the direction change animation
        /// </summary>
        void UpdateChangingDirectionAnimation() {
            
            AnimatorStateInfo updateInfo = _runner.Mecanim.Animator.GetCurrentAnimatorStateInfo( 0 );
            
            // Timing is read only while the turn-tagged state is current; during blends into it
            // nothing is updated.
            if( updateInfo.tagHash == OffAnimHelper.ChangeDirectionTagHash ) {
                if( updateInfo.normalizedTime >= _animChangingDirectionProgressionDone.Value ) {
                    StopDirectionChange();
                } else {
                    // calculate the amount of time needed to play the animation up to the turning point
                    float totalTimeInAnim = _animChangingDirectionProgressionDone.Value * updateInfo.length;
                    
                    // normalized time of the current anim state
                    float currentTimeInAnim = updateInfo.normalizedTime * updateInfo.length;
                    
                    // calculate the time left to play the anim before making the turning point
                    _runner.RemainingTimeToChangeDirection = totalTimeInAnim - currentTimeInAnim;
                }
            }
        }

        /// <summary>
        /// Stop the AnimRootMotionChangeDir and toggle anim params and flags accordingly
        /// </summary>
        void StopDirectionChange() {

            _runner.StatusFlags.ClearFlag( FrameworkStatusFlags.FrameworkStatus.IsRunwayViolation );
            _playingChangeDirectionAnim = false;
            _runner.RemainingTimeToChangeDirection = 0f;
            _runner.Mecanim.applyRootMotion = false;
            _runner.ClearCurrentAnim();
        }
    }
}
