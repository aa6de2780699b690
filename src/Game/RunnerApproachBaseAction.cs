/*
 * Drives the runner's approach to the target base as a behavior tree task. OnStart reads the
 * approach urgency and writes urgency, base and return-to-base into animator parameters. For high
 * urgency it picks a slide or a dive, then starts the approach animation with root motion on.
 * OnUpdate ends the task when the runner may continue or another action has taken over. Otherwise
 * it sets a single MatchTarget once an approach or overrun state is current, and succeeds when the
 * animator heads back to running. OnEnd reverses this setup and removes the handler that reports
 * the base touch from an animation event.
 */
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;

namespace Game
{
    /// <summary>
    /// Runner is approaching the base
    ///
    /// Description: Plays the base approach animation and matches it on the target base.
    /// </summary>
    [TaskCategory("Runner")]
    [TaskDescription("Runner is approaching the base")]
    public class RunnerApproachBaseAction : AbstractRunnerAction
    {
        /// <summary>
        /// Ensures MatchTarget is requested only once per approach; OnStart and OnEnd clear it.
        /// </summary>
        bool _moveTargetSet;
        eApproachUrgency _urgency;
        /// <summary>
        /// Used by OnUpdate to map urgency to an approach type; it is assigned only on the
        /// high-urgency, non-home path.
        /// </summary>
        bool _slideFeetFirst;
        bool _returnToBase;
        /// <summary>
        /// Set when the instant locomotion state is played at start, so the running-state check in
        /// OnUpdate does not mistake it for the end of the approach.
        /// </summary>
        bool _skipLocomotionExitCheckThisFrame;

        public override void OnStart()
        {
            // Subscribed here and removed in OnEnd, so base touches are reported only while this
            // task runs.
            _runner.AnimationEventDispatcher.OnTouchBaseAnimEvent += OnTouchBase;
            _runner.SetIdleBlendValue(2.0f);
            _moveTargetSet = false;
            _skipLocomotionExitCheckThisFrame = false;
            _runner.StateApproachBaseStatus.CurrentStateStatus = eStateStatus.Entering;

            _runner.SetRunningAnimationSpeedDirect(0.8f);

            float distance;
            float timeLeft;
            _urgency = _runner.GetApproachBaseUrgency(out distance, out timeLeft);
            eThrowLocation touchLocation = _runner.TargetBaseLocation;

            _runner.Mecanim.SetInt(OffAnimHelper.BaseUrgencyHash, (int)_urgency);
            // The base value passed to the animator is the eThrowLocation value plus one.
            _runner.Mecanim.SetInt(OffAnimHelper.BaseIntHash, ((int)touchLocation) + 1);

            // The runner is returning when its current base and target base are the same.
            _returnToBase = _runner.CurrentBase == _runner.TargetBase;
            _runner.Mecanim.SetBool(OffAnimHelper.ReturnToBaseHash, _returnToBase);

            // Cases of approaching adjustment animations
            if (_urgency == eApproachUrgency.Medium)
            {
                _runner.SetRandomAnimParam("StretchStepForBase");
            }
            else if (_urgency == eApproachUrgency.High)
            {
                // no slide or dive to home
                if (_returnToBase || touchLocation != eThrowLocation.ke_HomePlate)
                {
                    float slideSlideChance = Random.value;
                    // When the forced base type is the next base, the chance is forced to 1 so the
                    // runner always dives.
                    if (_runner.ForcedBaseType == _runner.NextBase.BaseType)
                    {
                        slideSlideChance = 1;
                    }

                    // Rolls at or below 0.5 slide feet first (SlideTypeHash 0) and rolls above
                    // dive (1), so the forced value of 1 always dives.
                    _slideFeetFirst = slideSlideChance <= 0.5f;
                    
                    _runner.Mecanim.SetInt(OffAnimHelper.SlideTypeHash, _slideFeetFirst ? 0 : 1);
                    // Flag 4 stays set until the running check in OnUpdate or OnEnd clears it.
                    _runner.StatusFlags.SetFlag(4);

                    _runner.ApproachBaseSetTransforms(slideSlideChance <= 0.5f);
                }
            }

            if (_runner.Mecanim.GetNextAnimatorStateInfo(0).tagHash == CommonAnimHelper.RunningStateTagHash)
            {
                // in this particular case we want to play instant to avoid playing running to base
                _runner.PlayAnim(OffAnimHelper.AnimType.LocomotionStateInstant);
                // The next state is already the running state here, so OnUpdate's exit check would
                // fire at once; this flag suppresses that check.
                _skipLocomotionExitCheckThisFrame = true;
            }

            _runner.PlayAnim(OffAnimHelper.AnimType.ApproachBase);
            _runner.Mecanim.applyRootMotion = true;         // root-motion needed for matching
        }

        public override TaskStatus OnUpdate()
        {
            _runner.StateApproachBaseStatus.CurrentStateStatus = eStateStatus.Running;

            // Any of these conditions ends the approach with success. The exception is a runner
            // who is both returning to the dugout and sliding, whose task keeps running.
            if(_runner.OverrunContinueState == Runner.eOverrunContinueState.Right ||
               _runner.CanContinueDuringApproach() ||
               _runner.CurrentAction == null ||
               _runner.CurrentAction != null && _runner.CurrentAction.ActionType != eActionType.ApproachBase
                )
            {
                if( !_runner.ReturnToDugout ||
                     _runner.ReturnToDugout && !_runner.IsSliding)  // we allow getting back into dugout while sliding
                {
                    return TaskStatus.Success;
                }
            }

            if (!_moveTargetSet)
            {
                // MatchTarget is requested only once the animator is actually in an approach or
                // overrun state.
                if (_runner.Mecanim.Animator.GetCurrentAnimatorStateInfo(0).tagHash == OffAnimHelper.ApproachBaseTagHash ||
                    _runner.Mecanim.Animator.GetCurrentAnimatorStateInfo(0).tagHash == OffAnimHelper.OverrunTagHash)
                {
                    eApproachType approachType = _urgency.ToApproachType(_runner.TargetBase.BaseType, _returnToBase, _slideFeetFirst);
                    AnimationConstants.BaseApproachMatchTargetData approachData = (_runner.AnimationConstants as AnimationConstants).GetApproachDataForBase(_runner.TargetBase.BaseType, approachType);
                    if (approachData != null)
                    {
                        // Uses the return or advance target and normalized time from the per-base
                        // constants. A null entry skips matching but still marks it as set.
                        Vector3 targetPosition = _returnToBase ? approachData.TargetPositionReturn : approachData.TargetPositionAdvance;
                        float targetNormalizedTime = _returnToBase ? approachData.TargetNormalizedTimeReturn : approachData.TargetNormalizedTimeAdvance;
                        AvatarTarget avatarTargetj = AvatarTarget.Body; // AvatarTarget.Body as default for Run
                        if(approachType == eApproachType.Slide)
                            avatarTargetj = AvatarTarget.LeftFoot;
                        else if( approachType == eApproachType.Dive)
                            avatarTargetj = AvatarTarget.RightHand;
                        
                        // The weight mask of 1, 0, 1 with rotation weight 0 matches only
                        // horizontal position, leaving height and rotation to the animation.
                        _runner.Mecanim.Animator.MatchTarget(targetPosition, Quaternion.identity, avatarTargetj, new MatchTargetWeightMask(new Vector3(1.0f, 0.0f, 1.0f), 0.0f), targetNormalizedTime);
                    }

                    _moveTargetSet = true;
                }
            }

            // checking state with pending
            if (!_skipLocomotionExitCheckThisFrame)
            {
                // A next animator state tagged as running means the approach is ending, so the
                // flag is cleared and the task succeeds.
                if (_runner.Mecanim.GetNextAnimatorStateInfo(0).tagHash == CommonAnimHelper.RunningStateTagHash)
                {
                    _runner.StatusFlags.ClearFlag(4);

                    _runner.StateApproachBaseStatus.CurrentAnimationStatus = eAnimationStatus.Finished;
                    return TaskStatus.Success;
                }
            }

            return TaskStatus.Running;
        }

        public override void OnEnd()
        {
            _runner.StateApproachBaseStatus.CurrentStateStatus = eStateStatus.Exiting;

            // Root motion is switched off again because it was enabled only for matching.
            _runner.Mecanim.applyRootMotion = false;
            _moveTargetSet = false;

            _runner.StatusFlags.ClearFlag(4);
            _runner.AnimationEventDispatcher.OnTouchBaseAnimEvent -= OnTouchBase;

            // reset trigger if still data in pipe!
            if (_runner.IsVeering)
            {
                _runner.Mecanim.ResetTrigger(OffAnimHelper.IsApproachBaseHash);
            }
        }

        void OnTouchBase(AnimationEvent animEvent)
        {
            _runner.DispatchBaseTouched(_runner.TargetBase, false);
        }
    }
}
