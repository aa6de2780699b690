/*
 * Steers a runner around one or more bases along a VeerCurve, ending at a final base. Each tick it
 * aims at the curve point 0.2 s ahead of the current play time. Within 0.6 of the current base
 * target it does one of two things. At an intermediate base it snaps onto it, dispatches the
 * touch, and builds a fresh curve to the final base. At the final base it stops on the action
 * target and dispatches target reached. Along the way it raises a rundown throw point event once
 * per leg and a halfway event after each intermediate touch. IncrementBaseTargets pushes the final
 * target one base further, and Stop clears the runner's veer state.
 */
using UnityEngine;
using System;
using GameFramework;

namespace Game
{
	public class VeerAroundBase : RunnerAction 
    {
        #region Construction

        public VeerAroundBase(Runner runner, float runSpeed, Base nextBase, Base finalBase, eDefensePosition playLocation, RunnerController runnerController)
            : base(runner, playLocation, runnerController)
        {
            // This takes the max speed as it stands before SetMaxMovingSpeed below changes it.
            Agent.MovingSpeed = Agent.MaxMovingSpeed;

            _finalBaseTarget = finalBase;
            CurrentBaseTarget = nextBase;
            runner.VeerTargetBase = finalBase;

            ActionTarget = finalBase.RunnerPosition.ToVector2XZ();

            // Actively move
            Agent.SetMaxMovingSpeed(runSpeed);

            // Create the veer curve using the next base
            _veerCurve = new VeerCurve(true, runner.GetPosition().ToVector2XZ(), CurrentBaseTarget, runner.MaxMovingSpeed, ManagerSingleton<SimulationManager>.Instance.CurrentPlayTime);

            // Cleared again by Stop and by the end state in ExecuteAI_Impl.
            runner.IsVeering = true;
            _canFireHalfWayEvent = false;
            _hasFiredRundownThrowPoint = false;
            OnTargetReached += this.Runner.OnTargetReached;
        }

        #endregion

        #region Public Interface

        public override eActionType ActionType
        {
            get { return eActionType.VeerAroundBase; }
        }

        public eBaseType FinalBaseTargetType
        {
            get { return _finalBaseTarget != null ? _finalBaseTarget.BaseType : eBaseType.ke_None; }
        }

        public Base CurrentBaseTarget
        {
            get { return _currentBaseTarget; }
            set { _currentBaseTarget = value; }
        }

        public override void Stop()
        {
            base.Stop();

            OnTargetReached -= this.Runner.OnTargetReached;
            Runner.IsVeering = false;
            Runner.VeerTargetBase = null;
            _canFireHalfWayEvent = false;
            _hasFiredRundownThrowPoint = false;
        }

        /// <summary>
        /// Finds the base after the runner's current base, taking first after home plate. If the
        /// final target is at or before that base, the old final becomes the current target and the
        /// final moves one base on; ActionTarget, TargetBase and VeerTargetBase follow. For
        /// example, a runner on first with final second gives next = second, so the current target
        /// becomes second and the final becomes third. The curve is not rebuilt here; that happens
        /// when the current target is reached.
        /// </summary>
        public void IncrementBaseTargets()
        {
            // Special Case for Home Plate - it's not next base, it's first
            eBaseType nextBaseType = Runner.CurrentBase.BaseType.NextBaseLimitToHomePlate();
            if (Runner.CurrentBase.BaseType == eBaseType.ke_HomePlate)
                nextBaseType = eBaseType.ke_FirstBase;

            // The comparison relies on the numeric order of eBaseType.
            if (_finalBaseTarget.BaseType <= nextBaseType)
            {
                eBaseType targetBaseType = _finalBaseTarget.BaseType.NextBaseLimitToHomePlate();

                CurrentBaseTarget = _finalBaseTarget;
                _finalBaseTarget = Runner.Bases[(int)targetBaseType];
                ActionTarget = _finalBaseTarget.RunnerPosition.ToVector2XZ();
                Runner.TargetBase = Runner.Bases[(int)nextBaseType];
                Runner.VeerTargetBase = _finalBaseTarget;
            }
        }

        #endregion

        #region RunnerAction overrides

        protected override void ExecuteUser_Impl(float deltaTime)
        {
            ExecuteAI_Impl(deltaTime);
        }

        protected override void ExecuteAI_Impl(float deltaTime)
        {
            // Exact equality holds once the end state snaps the agent onto ActionTarget, after
            // which ticks do nothing.
            if (Agent.GetPosition().ToVector2XZ() != ActionTarget)
            {
                Base currentBase;
                Base nextBase;
                // Fires at most once per leg; the flag is reset when an intermediate base is
                // touched.
                if(!_hasFiredRundownThrowPoint && Runner.IsRundownThrowPoint(out currentBase, out nextBase))
                {
                    ManagerSingleton<BallGameModel>.Instance.DispatchRunDownThrowPointReached(currentBase.BaseType, nextBase.BaseType);
                    _hasFiredRundownThrowPoint = true;
                }

                // update our position along veer curve
                Vector2 target = _veerCurve.GetPosition(ManagerSingleton<SimulationManager>.Instance.CurrentPlayTime + .2f);

                // The agent only gets a direction here; if the look-ahead point equals its
                // position, Normalize leaves a zero vector.
                Vector2 forward = target - Agent.GetXZPosition();
                forward.Normalize();

                Agent.MoveDirection = forward.ToVector3XZ();

                // close enough to the next base target, so consider target reached
                float distance = (Agent.GetPosition().ToVector2XZ() - CurrentBaseTarget.RunnerPosition.ToVector2XZ()).magnitude;
                // A base counts as reached within 0.6 units.
                if (distance < 0.6f)
                {
                    // If we haven't rounded all the bases, continue
                    if (_currentBaseTarget.BaseType != _finalBaseTarget.BaseType)
                    {
                        // Reset Our Helpers
                        _hasFiredRundownThrowPoint = false;
                        // The halfway event is armed only after an intermediate base has been
                        // touched.
                        _canFireHalfWayEvent = true;

                        // place on the target now and increment to the next target
                        Agent.SetPosition_XZ(CurrentBaseTarget.RunnerPosition.ToVector2XZ());
                        Runner.DispatchBaseTouched(CurrentBaseTarget, true);
                        CurrentBaseTarget = _finalBaseTarget;
                        // The new curve starts from the snapped position at the base and passes
                        // false where the constructor passed true.
                        _veerCurve = new VeerCurve(false, Runner.GetPosition().ToVector2XZ(), _finalBaseTarget, Runner.MaxMovingSpeed, ManagerSingleton<SimulationManager>.Instance.CurrentPlayTime);
                    }
                    else
                    {
                        // This is our End State.  Runner is at Target
                        Agent.MovingSpeed = 0.0f;
                        // Snapping onto ActionTarget makes the check at the top fail on every
                        // later tick.
                        Agent.SetPosition_XZ(ActionTarget);
                        Runner.IsVeering = false;

                        DispatchTargetReached();
                    }
                }
                else
                {
                    // Added to give the AI anticipation until the runner has actually reached the base.
                    if (_canFireHalfWayEvent)
                    {
                        // Fires on the first tick the runner is nearer NextBase than CurrentBase,
                        // then disarms until the next intermediate touch.
                        Vector2 currentBaseVector = Runner.CurrentBase.GetXZPosition();
                        Vector2 runnerVector = Runner.GetXZPosition();
                        Vector3 nextBaseVector = Runner.NextBase.GetXZPosition();

                        if (Vector2.Distance(nextBaseVector, runnerVector) < Vector2.Distance(currentBaseVector, runnerVector))
                        {
                            RunnerController.OnRunnerReachedHalfwayToBase();
                            _canFireHalfWayEvent = false;
                        }
                    }

                }
            }
        }

        #endregion

        #region Private Fields

        private VeerCurve _veerCurve;
        private VeerCurve _nextCurve;
        private bool _canFireHalfWayEvent;
        private bool _hasFiredRundownThrowPoint;
        private Base _finalBaseTarget;
        private Base _currentBaseTarget;
        #endregion
	}
}
