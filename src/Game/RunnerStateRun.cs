/*
 * Moves a runner between bases as one state of the runner's state machine, mixing root-motion
 * animation with code-driven movement. In() resets every mode flag and picks an entry case: the
 * batter leaving home plate, an overrun continuing, a walking runner, a return after a foul,
 * leaving a leadoff, or facing the current action's target. Each Execute() runs transitions, then
 * lets root motion carry the runner until a running-tagged animation plays, walks it toward
 * _casualLocomotionTarget, or moves it along MoveDirection while handling change-direction
 * animations and base approach. Out() clears what this state set and faces the next base when
 * nothing else controls orientation.
 */
using Game.debug;
using GameFramework;
using UnityEngine;

namespace Game
{
    public class RunnerStateRun : RunnerState
    {
        /// <summary>
        /// Normalized clip time at which a change of direction counts as done. For a 1.25 s clip
        /// that is 0.8 s.
        /// </summary>
        private const float _animChangingDirectionProgressionDone = 0.64f;

        private bool _playingChangeDirectionAnim;

        private bool _noDoubterHRAnim;

        private bool _hitByPitchAnim;

        private bool _overrunContinue;

        private bool _casualLocomotion;

        private Vector3 _casualLocomotionTarget;
        
        private bool _casualLocomotionSpeedSet;
        
        /// <summary>
        /// In() never resets this field, so it persists across visits. It is set once the batter
        /// leaves home plate and cleared only by the foul branch, which keeps the home-plate branch
        /// from running twice in one play.
        /// </summary>
        private bool _hasCompletedBattingToRunningTransition;

        public RunnerStateRun()
        {
        }

        protected override void Awake()
        {
            base.Awake();
        }

        public override bool In()
        {
            // Every per-visit mode flag is reset here; each entry branch below turns on only the
            // ones it needs.
            _playingChangeDirectionAnim = false;
            _noDoubterHRAnim = false;
            _hitByPitchAnim = false;
            _overrunContinue = false;
            _casualLocomotion = false;
            _casualLocomotionTarget = Vector3.zero;
            _casualLocomotionSpeedSet = false;
            Runner.SetIdleBlendValue(Runner.GetRandomNormalIdleBlend());
            // Default playback speed for this visit; several branches below replace it with a
            // direct value.
            Runner.SetRunningAnimationSpeed(Runner.MaxMovingSpeed);
            // The batter-from-home-plate branch applies to any ball but a foul: a walk, a hit by
            // pitch, a home run or a ball in play.
            if (Runner.IsBatter && !_hasCompletedBattingToRunningTransition && Runner.CurrentBase.BaseType == eBaseType.ke_HomePlate && ManagerSingleton<BallGameModel>.Instance.DeadBallType != eDeadBallType.Foul)
            {
                if (ManagerSingleton<BallGameModel>.Instance.CurrentAtBat.Result == AtBat.AtBatResult.HitByPitch)
                {
                    _hitByPitchAnim = true;
                    // While _hitByPitchAnim is set, IsRootMotionControlled is true and the clip
                    // drives movement at 0.4 playback speed until a running-tagged animation
                    // starts.
                    _casualLocomotionTarget = Runner.NextBase.transform.position;
                    Runner.SetRunningAnimationSpeedDirect(0.4f);
                    Runner.PlayAnim(OffAnimHelper.AnimType.HitByPitchWalk);
                }
                else if (ManagerSingleton<BallGameModel>.Instance.CurrentAtBat.Result == AtBat.AtBatResult.Walk)
                {
                    // Sets status flag 2, which Out() clears.
                    Runner.StatusFlags.SetFlag(2);
                    _casualLocomotionTarget = Runner.NextBase.transform.position;
                    Runner.PlayAnim(OffAnimHelper.AnimType.Walk);
                    Runner.SetRunningAnimationSpeedDirect(0.4f);
                    if (ManagerSingleton<BallGameModel>.Instance.CurrentAtBat.BattingRightHanded)
                    {
                        Runner.SetRandomAnimParam("Walks.TakeWalk_Right");
                    }
                    else
                    {
                        Runner.SetRandomAnimParam("Walks.TakeWalk_Left");
                    }
                }
                else if (ManagerSingleton<BallGameModel>.Instance.IsNoDoubter)
                {
                    // Setting _noDoubterHRAnim makes the home-run clip root-motion driven. Later
                    // it also selects the 0.5 casual walk speed in UpdateCasualLocomotion.
                    _noDoubterHRAnim = true;
                    _casualLocomotionTarget = Runner.NextBase.transform.position;
                    Runner.PlayAnim(OffAnimHelper.AnimType.NoDoubterHR);
                    if (ManagerSingleton<BallGameModel>.Instance.CurrentAtBat.BattingRightHanded)
                    {
                        Runner.SetRandomAnimParam("SwingNoDoubterHRs.SwingToHR_Right");
                    }
                    else
                    {
                        Runner.SetRandomAnimParam("SwingNoDoubterHRs.SwingToHR_Left");
                    }
                }
                else if (Runner.IsBunting)
                {
                    // For a bunt only the flag and the playback speed are set; no animation is
                    // started here.
                    Runner.StatusFlags.SetFlag(11);
                    Runner.SetRunningAnimationSpeedDirect(1f);
                }
                else if (!Runner.IsSwingToRun)
                {
                    // OnEnableRootMotion removes itself when the animation event sends 0, so each
                    // subscription made here is dropped by that event.
                    Runner.AnimationEventDispatcher.OnEnableRootMotionAnimEvent += OnEnableRootMotion;
                    if (ManagerSingleton<BallGameModel>.Instance.CurrentAtBat.BattingRightHanded)
                    {
                        Runner.SetRandomAnimParam("SwingToRuns.SwingToRun_Right");
                    }
                    else
                    {
                        Runner.SetRandomAnimParam("SwingToRuns.SwingToRun_Left");
                    }
                    Runner.SetRunningAnimationSpeedDirect(1f);
                    Runner.StatusFlags.SetFlag(11);
                    Runner.PlayAnim(OffAnimHelper.AnimType.SwingToRun);
                }
                // Set even when none of the inner cases matched, such as when IsSwingToRun is
                // already true.
                _hasCompletedBattingToRunningTransition = true;
            }
            else if (Runner.Mecanim.GetCurrentAnimatorStateInfo(0).fullPathHash == OffAnimHelper.OverrunStateHash)
            {
                Runner.Mecanim.applyRootMotion = true;
                _overrunContinue = true;
                if (Runner.OverrunContinueState == Runner.eOverrunContinueState.Left)
                {
                    Runner.PlayAnim(OffAnimHelper.AnimType.OverrunContinueL);
                }
                else
                {
                    Runner.PlayAnim(OffAnimHelper.AnimType.OverrunContinueR);
                }
            }
            else if (Runner.IsWalking)
            {
                _casualLocomotionTarget = Runner.NextBase.transform.position;
                _casualLocomotion = true;
                Runner.Mecanim.applyRootMotion = true;
                float randomCasualWalkSpeed = Runner.GetRandomCasualWalkSpeed(0.1f, 0.6f);
                // A walk to home plate uses a fixed 0.5 instead of the random casual speed.
                if (Runner.NextBase.BaseType == eBaseType.ke_HomePlate)
                {
                    randomCasualWalkSpeed = 0.5f;
                }
                Runner.SetRunningAnimationSpeedDirect(randomCasualWalkSpeed);
                Runner.PlayAnim(OffAnimHelper.AnimType.CasualLocomotionState);
            }
            else if (ManagerSingleton<BallGameModel>.Instance.DeadBallType == eDeadBallType.Foul)
            {
                // A runner who is not swinging to run starts casual locomotion at once. A
                // swing-to-run runner keeps root motion at 0.6 speed, and
                // UpdateRootMotionControlled switches it to casual locomotion once a running
                // animation plays, because the dead ball is a foul.
                if (!Runner.IsSwingToRun)
                {
                    _casualLocomotion = true;
                }
                else
                {
                    Runner.SetRunningAnimationSpeedDirect(0.6f);
                }
                Runner.Mecanim.applyRootMotion = true;
                if (Runner.IsBatter)
                {
                    // Clearing this lets the batter take the home-plate branch again on the next
                    // pitch.
                    _hasCompletedBattingToRunningTransition = false;
                }
                // && binds tighter than ||, so the first test is a non-batter not moving. Any
                // single true term sends the runner walking back to StartBase; otherwise it keeps
                // heading forward.
                if (!Runner.IsBatter && Runner.MovementManager.ActualMoveSpeed <= 0f || Runner.IsTouchingCurrentBase || Runner.IsApprochingBase || Runner.IsAnimPlaying(OffAnimHelper.OverrunTagHash) || Runner.IsAnimPlaying(OffAnimHelper.ApproachBaseTagHash))
                {
                    _casualLocomotionTarget = Runner.StartBase.transform.position;
                    Runner.PlayAnim(OffAnimHelper.AnimType.CasualLocomotionState);
                }
                else
                {
                    if (Runner.TargetBase == null)
                    {
                        _casualLocomotionTarget = Runner.NextBase.transform.position;
                    }
                    else
                    {
                        // A point 100 units ahead along the direction from the current base's
                        // center to the target base's center. This keeps the distance far above
                        // the 0.1 arrival check in UpdateCasualLocomotion.
                        _casualLocomotionTarget = Runner.GetPosition() + (Runner.TargetBase.GetCenterOfBase() - Runner.CurrentBase.GetCenterOfBase()).normalized * 100f;
                    }
                    Runner.PlayAnim(OffAnimHelper.AnimType.StrikeOut);
                }
                Runner.MovingSpeed = Runner.WalkSpeed;
            }
            else if (Runner.IsAnimStatePlaying(OffAnimHelper.ToLeadoffStateHash))
            {
                // If the animator is mid-transition out of the leadoff state, the instant
                // locomotion variant is played.
                if (Runner.Mecanim.Animator.IsInTransition(0))
                {
                    Runner.PlayAnim(OffAnimHelper.AnimType.LocomotionStateInstant);
                }
                else
                {
                    Runner.PlayAnim(OffAnimHelper.AnimType.LocomotionState);
                }
            }
            else if (!Runner.IsChangingDirection && !Runner.IsVeering && !Runner.IsApprochingBase && Runner.CurrentAction != null)
            {
                // ActionTarget is two-dimensional; its x and y become world X and Z at height 0.
                Vector3 actionTarget = new Vector3(Runner.CurrentAction.ActionTarget.x, 0f, Runner.CurrentAction.ActionTarget.y);
                UpdateDirection(actionTarget);
            }
            // A replay record is added only when the debug config flag is on and a ReplayManager
            // exists.
            if (ManagerSingleton<GlobalData>.Instance.CheckConfigDebugFlag() && ManagerSingleton<ReplayManager>.Instance != null)
            {
                ManagerSingleton<ReplayManager>.Instance.AddRunnerRecord(Runner, ReplayManager.PlayerActionType.Run);
            }
            // In() returns false on every path.
            return false;
        }

        public override bool Execute()
        {
            // A true result ends this frame's update early, before base.Execute().
            if (GetSM().ExecuteTransitions(816))
            {
                return true;
            }
            // Direction changes are allowed again only when none is pending, this state is not
            // playing one, and the animator shows no change-direction tag.
            if (!Runner.IsChangingDirection && !Runner.CanChangeDirection && !_playingChangeDirectionAnim && !Runner.IsAnimPlaying(OffAnimHelper.ChangeDirectionTagHash))
            {
                Runner.RemainingTimeToChangeDirection = 0f;
                Runner.CanChangeDirection = true;
            }
            // The root-motion update runs first because it can turn on _casualLocomotion, which
            // lets the casual update below run in the same frame.
            if (IsRootMotionControlled())
            {
                UpdateRootMotionControlled();
            }
            if (_casualLocomotion)
            {
                UpdateCasualLocomotion(_casualLocomotionTarget);
            }
            // Code-driven running happens only when neither root motion nor casual locomotion is
            // in charge.
            if (!IsRootMotionControlled() && !_casualLocomotion)
            {
                if (!Runner.IsBlocked)
                {
                    if (!_playingChangeDirectionAnim && Runner.IsChangingDirection && Runner.IsAnimPlaying(OffAnimHelper.RunningStateTagHash))
                    {
                        PlayChangingDirectionAnimation();
                    }
                    if (_playingChangeDirectionAnim)
                    {
                        UpdateChangingDirectionAnimation();
                    }
                    if (!_playingChangeDirectionAnim)
                    {
                        // If the animator is blending from running into approach-base or overrun,
                        // or from overrun back into running, ApproachBaseInterrupt is played.
                        // Otherwise, any non-running animation is replaced with locomotion.
                        if (Runner.Mecanim.GetCurrentAnimatorStateInfo(0).tagHash == OffAnimHelper.RunningStateTagHash && Runner.Mecanim.GetNextAnimatorStateInfo(0).tagHash == OffAnimHelper.ApproachBaseTagHash || Runner.Mecanim.GetCurrentAnimatorStateInfo(0).tagHash == OffAnimHelper.RunningStateTagHash && Runner.Mecanim.GetNextAnimatorStateInfo(0).tagHash == OffAnimHelper.OverrunTagHash || Runner.Mecanim.GetCurrentAnimatorStateInfo(0).tagHash == OffAnimHelper.OverrunTagHash && Runner.Mecanim.GetNextAnimatorStateInfo(0).tagHash == OffAnimHelper.RunningStateTagHash)
                        {
                            Runner.PlayAnim(OffAnimHelper.AnimType.ApproachBaseInterrupt);
                        }
                        else if (!Runner.IsAnimPlaying(OffAnimHelper.RunningStateTagHash))
                        {
                            Runner.PlayAnim(OffAnimHelper.AnimType.LocomotionState);
                        }
                        // Example: with a MoveDirection of (1,0,0), MovingSpeed 6 and DeltaTime
                        // 0.02, the step is (0.12,0,0), and MoveToward moves the runner 0.12
                        // toward that point.
                        Vector3 moveDirection = Runner.MoveDirection * Runner.MovingSpeed * GetSM().DeltaTime;
                        Runner.MoveToward(Runner.GetPosition() + moveDirection, moveDirection.magnitude);
                        Runner.SetRunningAnimationSpeed(Runner.MovingSpeed);
                        Runner.FaceDirection_XZ(Runner.MoveDirection);
                        // Debug-only marker, drawn ApproachBaseMedDistance along negative X from
                        // the action target, when the runner is heading for home plate.
                        if (ManagerSingleton<GlobalData>.Instance.CheckConfigDebugFlag() && Runner.TargetBaseLocation == eThrowLocation.ke_HomePlate)
                        {
                            DebugTools.DrawDebugMarkerAtPosition(Runner.ActionTarget3().ToVector2XZ() - new Vector2(ManagerSingleton<BallGameModel>.Instance.AnimationConstants.ApproachBaseMedDistance, 0f), Color.blue);
                        }
                        // The approach is checked after this frame's move, so it starts from the
                        // updated position.
                        if (Runner.ShouldTriggerApproachBase())
                        {
                            Runner.ApproachBase(false, Runner.TargetBase, true);
                        }
                    }
                }
                else
                {
                    // A blocked runner is not moved: any change-direction animation is stopped,
                    // flag 10 is cleared and animation speed goes to 0.
                    if (_playingChangeDirectionAnim)
                    {
                        StopDirectionChange();
                    }
                    Runner.StatusFlags.ClearFlag(10);
                    Runner.SetRunningAnimationSpeed(0f);
                }
            }
            return base.Execute();
        }

        public override void Out()
        {
            // Clears status flag 2, set by the walk branch in In().
            Runner.StatusFlags.ClearFlag(2);
            _playingChangeDirectionAnim = false;
            Runner.CanChangeDirection = true;
            Runner.SetRunningAnimationSpeed(0f);
            Runner.Mecanim.ResetTrigger(OffAnimHelper.IsHitByPitchWalkHash);
            // The runner faces the next base only when no direction change, slide, approach-base
            // mode, batting or swing-to-run controls its orientation.
            if (!Runner.IsChangingDirection && !Runner.IsSliding && Runner.RunningMode != Runner.eRunningMode.ApproachBase && !Runner.IsBatting && !Runner.IsSwingToRun)
            {
                UpdateDirection(Runner.NextBase.transform.position);
            }
        }

        private void OnEnableRootMotion(AnimationEvent animEvent)
        {
            // Any value other than 0 is ignored, and the handler stays subscribed.
            if (animEvent.intParameter == 0)
            {
                Runner.AnimationEventDispatcher.OnEnableRootMotionAnimEvent -= OnEnableRootMotion;
                Runner.Mecanim.applyRootMotion = false;
                Runner.StatusFlags.ClearFlag(11);
            }
        }

        private void UpdateCasualLocomotion(Vector3 target)
        {
            // The speed is chosen once per visit, on the first frame the casual locomotion state
            // plays. A foul gives GetRandomCasualWalkSpeed(0.1f, 0.2f), a no-doubter gives 0.5,
            // and any other case keeps the speed set earlier.
            if (!_casualLocomotionSpeedSet && Runner.IsAnimStatePlaying(OffAnimHelper.CasualLocoStateHash))
            {
                _casualLocomotionSpeedSet = true;
                if (ManagerSingleton<BallGameModel>.Instance.DeadBallType == eDeadBallType.Foul)
                {
                    float walkSpeed = Runner.GetRandomCasualWalkSpeed(0.1f, 0.2f);
                    Runner.SetRunningAnimationSpeedDirect(walkSpeed);
                }
                else if (_noDoubterHRAnim)
                {
                    Runner.SetRunningAnimationSpeedDirect(0.5f);
                }
            }
            float distanceToTarget = Runner.GetPosition().DistanceTo(target);
            // Within 0.1 units of the target the runner is forced idle and FaceDirection_XZ gets a
            // zero vector; otherwise it keeps turning toward the target.
            if (distanceToTarget < 0.1f)
            {
                Runner.ForceIdle();
                Runner.FaceDirection_XZ(Vector3.zero);
            }
            else
            {
                UpdateDirection(target);
            }
        }

        private bool IsRootMotionControlled()
        {
            // The result is true when the runner is a walking batter, is swinging to run, or has
            // the no-doubter, hit-by-pitch or overrun flag set.
            if ((!Runner.IsWalking || !Runner.IsBatter) && !Runner.IsSwingToRun && !_noDoubterHRAnim && !_hitByPitchAnim)
            {
                return _overrunContinue;
            }
            return true;
        }

        private void UpdateRootMotionControlled()
        {
            if (!_overrunContinue)
            {
                // Outside an overrun, rotation is set each frame to a fixed 45° world yaw.
                Runner.SetRotation(Quaternion.Euler(new Vector3(0f, 45f, 0f)));
            }
            // A running-tagged animation ends the root-motion phase.
            if (Runner.IsAnimPlaying(OffAnimHelper.RunningStateTagHash))
            {
                StopRootMotionControlled();
                // StopRootMotionControlled has just cleared _casualLocomotion. For a walk, a
                // no-doubter or a foul it is turned back on with root motion, so the runner walks
                // toward _casualLocomotionTarget.
                if (Runner.IsWalking || _noDoubterHRAnim || ManagerSingleton<BallGameModel>.Instance.DeadBallType == eDeadBallType.Foul)
                {
                    _casualLocomotion = true;
                    Runner.Mecanim.applyRootMotion = true;
                }
            }
        }

        /// <summary>
        /// _noDoubterHRAnim is left set, and UpdateCasualLocomotion reads it to choose the 0.5
        /// speed.
        /// </summary>
        private void StopRootMotionControlled()
        {
            Runner.StatusFlags.ClearFlag(11);
            _hitByPitchAnim = false;
            _overrunContinue = false;
            _casualLocomotion = false;
            FacialAnimHelper.UpdateFacialMood(FacialAnimHelper.AnimType.Default, Runner);
            Runner.Mecanim.applyRootMotion = false;
            Runner.ClearCurrentAnim();
        }

        private void UpdateDirection(Vector3 target)
        {
            // Turning directly to a target also stops tracking any change-direction animation.
            _playingChangeDirectionAnim = false;
            Runner.FaceDirection_XZ(target - Runner.GetPosition());
        }

        private void PlayChangingDirectionAnimation()
        {
            // Execute re-enables CanChangeDirection only after this animation is no longer tracked
            // or playing. The counter and start position are recorded per turn.
            _playingChangeDirectionAnim = true;
            Runner.Mecanim.applyRootMotion = true;
            Runner.CanChangeDirection = false;
            Runner.PlayAnim(OffAnimHelper.AnimType.ChangeDirection);
            Runner.Mecanim.ResetTrigger(OffAnimHelper.IsApproachBaseHash);
            Runner.ChangeDirectionCounter++;
            Runner.ChangeDirectionStartPos = Runner.GetXZPosition();
        }

        private void UpdateChangingDirectionAnimation()
        {
            AnimatorStateInfo currentAnimatorStateInfo = Runner.Mecanim.Animator.GetCurrentAnimatorStateInfo(0);
            if (currentAnimatorStateInfo.tagHash == OffAnimHelper.ChangeDirectionTagHash)
            {
                if (currentAnimatorStateInfo.normalizedTime >= _animChangingDirectionProgressionDone)
                {
                    StopDirectionChange();
                }
                else
                {
                    // Example: a 1.5 s clip at a normalized time of 0.4 gives 0.96 - 0.6 = 0.36 s
                    // remaining.
                    float changeDirectionDoneTime = _animChangingDirectionProgressionDone * currentAnimatorStateInfo.length;
                    float elapsedTime = currentAnimatorStateInfo.normalizedTime * currentAnimatorStateInfo.length;
                    Runner.RemainingTimeToChangeDirection = changeDirectionDoneTime - elapsedTime;
                }
            }
        }

        private void StopDirectionChange()
        {
            // Clears status flag 10 and returns movement to code, ending the change of direction.
            Runner.StatusFlags.ClearFlag(10);
            _playingChangeDirectionAnim = false;
            Runner.RemainingTimeToChangeDirection = 0f;
            Runner.Mecanim.applyRootMotion = false;
            Runner.ClearCurrentAnim();
        }
    }
}
