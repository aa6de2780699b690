using UnityEngine;
using GameFramework;
using Game;

namespace Game {
	/// <summary>
	/// Walks a runner or batter back to his dugout, using a strike-out, runner-out or casual-walk
	/// animation chosen at start, and succeeds near the dugout or when the close-play safe call
	/// timer runs out.
	/// </summary>
	public class RunnerReturnToBenchAction : AbstractRunnerAction {

        /// <summary>
        /// Runner casual walking speed
        /// </summary>
        float _casualWalkSpeed = 0.4f;

        /// <summary>
        /// Dugout Position
        /// </summary>
        Vector3 _dugOutPosition;

        /// <summary>
        /// Strike Out animation
        /// </summary>
        bool _strikeOutAnim;

        /// <summary>
        /// Casual walk animation for location (3rd)
        /// </summary>
        bool _casualWalkAnim;

        /// <summary>
        /// Used when close play is in effect and the ball must be thrown after a
        /// runner has slid into home.
        /// </summary>
        bool _isTickingSafeCall;

        /// <summary>
        /// Used when close play is in effect and the ball must be thrown after a
        /// runner has slid into home.
        /// </summary>
        float _timeForSafeAtHomeCounter;

        /// <summary>
        /// Run these since we're jogging towards the base.
        /// </summary>
        public override void OnStart() {

            _strikeOutAnim = false;
            _casualWalkAnim = false;

            // The dugout is looked up by team side and held for the whole task, so it does not
            // change mid-walk.
            _dugOutPosition = ManagerSingleton<BallGameModel>.Instance.Dugouts[ _runner.TeamSide ];

            if( _runner.IsBatter &&
               ManagerSingleton<BallGameModel>.Instance.CurrentAtBat.Result == AtBat.AtBatResult.StrikeOut ) {

                int dugoutSide = 0;
                Vector3 offsetPos = new Vector3( 1f , 0f , 1f );
                // The sign of the cross product's y decides the dugout side (0 or 1) that picks
                // the strike-out clip; the offset keeps the cross product from being zero when the
                // runner stands at the origin.
                Vector3 crossProduct = Vector3.Cross( _runner.GetPosition() + offsetPos, _dugOutPosition );
                if( crossProduct.y > 0f ) {
                    dugoutSide = 1;
                }
                // The side is flipped for a left-handed batter, so the same clip set serves both
                // stances.
                if( !ManagerSingleton<BallGameModel>.Instance.CurrentAtBat.BattingRightHanded ) {
                    // if the batter is left handed then we need to compensate.
                    dugoutSide = ( dugoutSide == 0 ? 1 : 0 );
                }
                _runner.Mecanim.SetInt( OffAnimHelper.OutCountHash , ManagerSingleton<BallGameModel>.Instance.Outs );
                _runner.Mecanim.SetInt( OffAnimHelper.DugOutSideHash , dugoutSide );

                // Builds names such as "StrikeOut.Batter_SwingingStrikeOut_3rd_Dugout1"; each part
                // is appended only when its condition holds.
                string strikeOutStateName = "StrikeOut.Batter_";
                if( _runner.IsAnimStatePlaying( OffAnimHelper.SwingStateHash ) ) {
                    strikeOutStateName += "Swinging";
                }

                strikeOutStateName += "StrikeOut";

                // strike out, @3rd,
                if( ManagerSingleton<BallGameModel>.Instance.IsHalfInningOver() ) {
                    strikeOutStateName += "_3rd";
                }

                strikeOutStateName += "_Dugout" + dugoutSide.ToString();
                _runner.SetRandomAnimParam( strikeOutStateName );
                _runner.PlayAnim( OffAnimHelper.AnimType.StrikeOut );
                // The strike-out clip moves the batter itself until it hands over to the running
                // state, where UpdateStrikeOutAnim turns root motion off.
                _runner.Mecanim.applyRootMotion = true;

                _strikeOutAnim = true;
                _runner.MovingSpeed = _runner.WalkSpeed;
                _runner.SetRunningAnimationSpeed( _runner.MovingSpeed );
                
            } else if( _runner.ReturnToDugoutReason == Character.eReturnToDugoutReason.Out ) {
                                
                _runner.PlayAnim( OffAnimHelper.AnimType.RunnerOut );
                
                // A runner who was standing still keeps a playback speed of 0 instead of getting a
                // random walk speed.
                if( _runner.MovingSpeed != 0f ) {
                    _casualWalkSpeed = _runner.GetRandomCasualWalkSpeed(0.1f, 0.6f);
                    _runner.SetRunningAnimationSpeedDirect( _casualWalkSpeed );
                } else {
                    _runner.SetRunningAnimationSpeedDirect( 0f );
                }
                _runner.Mecanim.applyRootMotion = true;
                _casualWalkAnim = true;
                
            } else {

                if( !_runner.IsAnimStatePlaying( OffAnimHelper.CasualLocoStateHash ) ) {
                    _runner.PlayAnim( OffAnimHelper.AnimType.CasualLocomotionState );
                }
                
                _casualWalkSpeed = _runner.GetRandomCasualWalkSpeed(0.1f, 0.6f);
                _runner.SetRunningAnimationSpeedDirect( _casualWalkSpeed );
                _runner.Mecanim.applyRootMotion = true;
                _casualWalkAnim = true;
                UpdateDirection();
                
                // A close-play score starts a timer; when it expires, the task ends even if the
                // runner is still far from the dugout.
                if( ManagerSingleton<BallGameModel>.Instance.ClosePlayRunHasScored ) {
                    _timeForSafeAtHomeCounter = 0f;
                    _isTickingSafeCall = true;
                }
            }
        }

        /// <summary>
        /// If the runner is supposed to go back to the dugout, then move him towards the closes dugout.  
        /// When he gets close enough, then stop running 
        /// </summary>
        public override BehaviorDesigner.Runtime.Tasks.TaskStatus OnUpdate() {

            if( _strikeOutAnim ) {
                UpdateStrikeOutAnim();
            } else if( _casualWalkAnim ) {
                UpdateCasualWalkAnim();
            }
            
            // The timer is checked before the distance test, so the close-play flag is always
            // cleared when it fires.
            if( _isTickingSafeCall ) {
                _timeForSafeAtHomeCounter += Time.deltaTime;
                if( _timeForSafeAtHomeCounter >= ManagerSingleton<BallGameModel>.Instance.RunningConstants.SafeAtHomeCallTimeAllowed ) {

                    ManagerSingleton<BallGameModel>.Instance.ClosePlayRunHasScored = false;
                    
                    _isTickingSafeCall = false;
                    _timeForSafeAtHomeCounter = 0f;

                    return BehaviorDesigner.Runtime.Tasks.TaskStatus.Success;
                }
            }
            
            // Distance is measured on the XZ plane only, so height does not delay arrival.
            float distFromDugout = Vector2.Distance( _dugOutPosition.ToVector2XZ() , _runner.GetPosition().ToVector2XZ() );

            // Manual movement happens only after both root motion animations have finished; until
            // then the clips move the runner.
            if( !IsRootMotionControlled() ) {
                if( _runner.IsAnimPlaying( OffAnimHelper.RunningStateTagHash ) ) {
                    UpdateDirection();
                    // The 0.001 check avoids stepping toward a target the runner is already on.
                    if( _runner.gameObject.activeInHierarchy && distFromDugout > 0.001f ) {
                        _runner.MoveToward( _dugOutPosition , _runner.WalkSpeed * Time.deltaTime );
                    }
                }
            }
            
            // Within 0.5 units of the dugout counts as reaching the bench.
            if( distFromDugout <= 0.5f ) {

                _runner.IsOnBench = true;
                return BehaviorDesigner.Runtime.Tasks.TaskStatus.Success;
            }
            
            return BehaviorDesigner.Runtime.Tasks.TaskStatus.Running;
        }

        public override void OnEnd() {
            _timeForSafeAtHomeCounter = 0f;
            _isTickingSafeCall = false;

            _runner.SetRunningAnimationSpeed( 0f );
            _runner.Mecanim.applyRootMotion = false;
        }

        /// <summary>
        /// Determine if current action movement behavior, is being controlled by root motion anim data
        /// </summary>
        bool IsRootMotionControlled() {

            // The casual walk flag is never cleared here, so once set, movement stays with root
            // motion for the rest of the task.
            return _strikeOutAnim ||
                _casualWalkAnim;
        }
        
        /// <summary>
        /// Update casual walk action
        /// </summary>
        void UpdateCasualWalkAnim() {
            
            // Speed and facing are pushed again every frame the casual locomotion state plays, so
            // the walk keeps its speed and heads for the dugout.
            if( _runner.IsAnimStatePlaying( OffAnimHelper.CasualLocoStateHash ) ) {
                
                // prevent foot sliding:
                _runner.SetRunningAnimationSpeedDirect( _casualWalkSpeed );
                
                UpdateDirection();
            }
        }

        /// <summary>
        /// Update strike out anim action
        /// </summary>
        void UpdateStrikeOutAnim() {
            
            // Reaching a running-tagged state means the strike-out clip has ended, and the script
            // takes over movement.
            if( _runner.IsAnimPlaying( OffAnimHelper.RunningStateTagHash ) ) {
                StopRootMotionControlled();
            }
        }

        /// <summary>
        /// Stop the currently playing root motion controlled action
        /// </summary>
        void StopRootMotionControlled() {
            
            _strikeOutAnim = false;
            _runner.Mecanim.applyRootMotion = false;

            // The current anim marker is cleared so the next PlayAnim is not taken as already
            // playing.
            _runner.ClearCurrentAnim();
        }

        /// <summary>
        /// Update direction towards target
        /// </summary>
        void UpdateDirection() {
            _runner.FaceDirection_XZ( _dugOutPosition - _runner.GetPosition() );
        }
	}
}
