/*
 * A runner action that sends the runner to a halfway point, paced to arrive a set margin before
 * the best catcher's expected catch. The constructor computes that pace, raises the halfway-run
 * flag and points the target base at the next base. Each frame the base class moves the runner.
 * Once he is within 0.4 units, this class snaps him onto the target and hands off to waiting for
 * the catch.
 */
using GameFramework;
using UnityEngine;

namespace Game
{
    public class GoToHalfwayTarget : RunnerAction
    {
		private const float LEADOFF_DIST = 3.48f;

        private bool _isTargetReached;

        public GoToHalfwayTarget(Runner runner) : base(runner, ManagerSingleton<BallGameModel>.Instance.PlayLocation, runner.RunnerController)
        {
			this.Runner.RunnerController.Reset();
			this.ActionTarget = this.Runner.HalfwayRunTarget;
			// Time left to reach the target is the catch time minus the current play time minus
			// the required arrival margin, e.g. 3.0 - 1.0 - 0.5 gives 1.5 seconds.
			float timeToHit = ManagerSingleton<BallGameModel>.Instance.BestCatcher.BestCatchTime - ManagerSingleton<SimulationManager>.Instance.CurrentPlayTime - ManagerSingleton<BallGameModel>.Instance.RunningConstants.HalfwayRunner.TimeOfArrivalBeforeCatch;
			float distanceToHalfwayTarget = this.ActionTarget.DistanceTo(this.Runner.GetXZPosition());;

            if(timeToHit <= 0)
            {
                Debug.LogError("Negative halfway allowed time: this should never happen. Forcing MaxMovingSpeed to BaseRunningSpeed.");
				this.Agent.SetMaxMovingSpeed(this.Runner.BaserunningSpeed);
            }
			else
			{
				// Speed is distance over time, clamped between the configured minimum and the
				// runner's own running speed. For example, 6 units in 1.5 s gives 4, which is kept
				// if it lies within those bounds.
				this.Agent.SetMaxMovingSpeed(Mathf.Clamp(distanceToHalfwayTarget / timeToHit, ManagerSingleton<BallGameModel>.Instance.RunningConstants.HalfwayRunner.MinimumSpeed, this.Runner.BaserunningSpeed));
			}

			this.Runner.SetRunningAnimationSpeed(this.Runner.MaxMovingSpeed);
            this._isTargetReached = false;

			this.Runner.StatusFlags.SetFlag(FrameworkStatusFlags.FrameworkStatus.HalfwayRun);
			this.Runner.IsLeadoffComplete = false;
			this.Runner.TargetBase = this.Runner.NextBase;

        }

		public override eActionType ActionType
		{
			get
			{
				return eActionType.GoToHalfwayTarget;
			}
		}

        protected override void ExecuteUser_Impl(float deltaTime)
        {
            this.ExecuteAI_Impl(deltaTime);
        }

        protected override void ExecuteAI_Impl(float deltaTime)
        {
			base.ExecuteAI_Impl(deltaTime);

            if (!this._isTargetReached)
            {
                float minDistance = 0.4f;
                float distanceToTarget = this.Runner.GetXZPosition().DistanceTo(this.ActionTarget);

                if (distanceToTarget <= minDistance)
                {
                    this._isTargetReached = true;
                    this.Runner.MovingSpeed = 0f;

					if ( !this.Runner.IsAnimStatePlaying(OffAnimHelper.LocomotionStateHash ) )
					{
						this.Runner.PlayAnim(OffAnimHelper.AnimType.LocomotionState);
					}

					this.Runner.SetPosition_XZ(this.ActionTarget);
					this.Runner.OnTargetReached();
					this.Runner.WaitForCatch();
                }
            }
        }
    }
}
