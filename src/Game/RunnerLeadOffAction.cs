using UnityEngine;
using System.Linq;
using BehaviorDesigner.Runtime;
using Game;

namespace Game {
    ///<summary>
    /// 
    /// Action for the Runner state machine when he does his lead off.
    /// Order of events this Action supports (lead off from base and start running):
    /// 
    /// * From strike, walk, sacrifice bunt
    /// * Homerun, double or triple, either (runner triggers a mecanim "Leadoff" parameter)
    /// * Runner on first base, base hit, runner to second
    /// * Runner on second or third base, base hit, runner stays on his base
    /// 
    /// </summary>
    public class RunnerLeadOffAction : AbstractRunnerAction {
        #region Public Data
        /// How far the baserunner should be positioned off the base.  
        public SharedFloat _leadOffDist = 3.48f;

        /// <summary>
        /// Counts down a random delay of 0 to 1 second before the lead-off blend params are set; -1
        /// or any value at or below 0.001 means no pending delay.
        /// </summary>
        private float _leadoffAnimCountdown = 0f;

        /// <summary>
        /// Keeps root motion off until the animator reaches the lead-off idle tag, so the runner
        /// placed one step off the base is not moved again by the lead-off clip.
        /// </summary>
        private bool _forceRootMotionOffUntilInLeadoffIdle = false;
        #endregion

        /// <summary>
        /// Remembers the base from the previous start; it begins as ke_None, so the first start
        /// always takes the "standing at base" branch.
        /// </summary>
        eBaseType _onBase = eBaseType.ke_None;
        public override void OnStart() {
            
            _runner.SetRunningAnimationSpeed( 0f );
            _runner.StatusFlags.SetFlag(FrameworkStatusFlags.FrameworkStatus.LeadOff);

            // A new base means the runner is standing on it; the same base means he is already one
            // step off it and should go straight to lead-off idle.
            bool AnimBlendFromBase = _onBase != _runner.CurrentBase.BaseType;

            _onBase = _runner.CurrentBase.BaseType;

            Vector3 basepos = _runner.CurrentBase.GetCenterOfBase();
            Vector3 offdirection = _runner.NextBase.GetCenterOfBase() - basepos;
            Vector3 newPos = basepos;
            
            if( AnimBlendFromBase ) {
                //Coming from standing at base

                _leadoffAnimCountdown = Random.Range( 0f, 1f );

                _runner.PlayAnim( OffAnimHelper.AnimType.AtBaseIdleState );

            } else {
                //Coming from one step off of base

                // setting the blend params this way, instead of setting each individually, to avoid blend restarts
                _runner.SetLeadoffParams( 1, 0);
                _leadoffAnimCountdown = -1;
                // Moves the runner toward the next base by the lead-off distance; with the default
                // 3.48, he ends 3.48 units from the base centre along that line.
                newPos += offdirection.normalized * _leadOffDist.Value;
                
                _runner.PlayAnim( OffAnimHelper.AnimType.LeadoffIdleState );
                _forceRootMotionOffUntilInLeadoffIdle = true;
                _runner.Mecanim.applyRootMotion = false;
            }

            // In the standing branch newPos is still the base centre, so the runner is snapped
            // onto the base.
            _runner.SetPosition( newPos );
            // Turn towards the previous base.
            var prevBase = _runner.Bases.First( x => x.BaseType == _runner.CurrentBase.BaseType.PreviousBase() );
            // First() throws if no base has the previous base type, so Bases must hold every base
            // type.
            var basePosition = prevBase.GetPosition() - basepos;
            _runner.FaceDirection( basePosition );

            // Replay
            if( ManagerSingleton<debug.ReplayManager>.Instance != null ) {
                ManagerSingleton<debug.ReplayManager>.Instance.AddRunnerRecord( _runner , debug.ReplayManager.PlayerActionType.LeadOff );
            }
        }
        
        public override BehaviorDesigner.Runtime.Tasks.TaskStatus OnUpdate() {

            // Root motion runs only while a clip tagged for lead-off root motion plays, and never
            // while the forced-off flag is still set.
            _runner.Mecanim.applyRootMotion = !_forceRootMotionOffUntilInLeadoffIdle && _runner.IsAnimPlaying( OffAnimHelper.LeadoffRootMotionTagHash );

            // The flag is cleared on the first frame the state hash equals the lead-off idle tag
            // hash, and it never sets itself again within this task.
            if( _forceRootMotionOffUntilInLeadoffIdle )
                _forceRootMotionOffUntilInLeadoffIdle = !( _runner.Mecanim.GetCurrentAnimatorStateInfo(0).tagHash == OffAnimHelper.LeadoffIdleTagHash );

            // Success is decided only by the lead-off idle state hash, so the task keeps running
            // until the animator gets there.
            if( _runner.Mecanim.GetCurrentAnimatorStateInfo(0).fullPathHash == OffAnimHelper.LeadoffIdleStateHash ) {
                _runner.IsLeadoffComplete = true;
                return BehaviorDesigner.Runtime.Tasks.TaskStatus.Success;
            }
            
            // In fielding mode, reaching the at-base idle closes any approach-base status, so the
            // runner is not left marked as approaching.
            if( ManagerSingleton<BallGameModel>.Instance.FieldingMode ) {
                if( _runner.Mecanim.GetCurrentAnimatorStateInfo(0).fullPathHash == OffAnimHelper.AtBaseIdleStateHash ) {
                    _runner.StateApproachBaseStatus.CurrentAnimationStatus = eAnimationStatus.Finished;
                    _runner.StateApproachBaseStatus.CurrentStateStatus = eStateStatus.Exiting;
                    _runner.StatusFlags.ClearFlag(FrameworkStatusFlags.FrameworkStatus.ApproachingBase);
                }
            }
            
            // A countdown of 0 or -1 skips this block, so the blend params are set at most once
            // per start.
            if( _leadoffAnimCountdown > 0.001f ) {
                _leadoffAnimCountdown -= Time.deltaTime;
                if( _leadoffAnimCountdown <= 0.001f ) {
                    _runner.SetLeadoffParams( 1, 0);
                }
            }
            
            return BehaviorDesigner.Runtime.Tasks.TaskStatus.Running;
        }

        /// <summary>
        /// Root motion set while this task ran must not carry over into the next task.
        /// </summary>
        public override void OnEnd() {
            _runner.Mecanim.applyRootMotion = false;
        }
    }
}
