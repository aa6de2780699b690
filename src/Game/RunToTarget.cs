/*
 * Moves a runner toward a fixed XZ target at a given speed, with no defensive position attached.
 * The constructor subscribes the runner's OnTargetReached to this action's event and Stop
 * unsubscribes it, so the two must stay paired.
 */
using Game;
using GameFramework;
using System;
using UnityEngine;

namespace Game
{

	public class RunToTarget : RunnerAction 
    {
        #region Construction

        public RunToTarget(Runner runner, float runSpeed, Vector2 target, RunnerController runnerController, Action onFinishedCallback)
            : base(runner, eDefensePosition.ke_None, runnerController, onFinishedCallback)
        {
            ActionTarget = target;

            // Actively move
            Agent.SetMaxMovingSpeed(runSpeed);

            OnTargetReached += this.Runner.OnTargetReached;
        }

        #endregion

        #region Public Interface

        public override eActionType ActionType
        {
            get { return eActionType.RunToTarget; }
        }

        public override void Stop()
        {
            base.Stop();

            OnTargetReached -= this.Runner.OnTargetReached;
        }

        #endregion

        #region RunnerAction overrides

        /// <summary>
        /// Only the user path is overridden here; ExecuteAI_Impl keeps RunnerAction's behaviour.
        /// </summary>
        protected override void ExecuteUser_Impl(float deltaTime)
        {
            // move towards target until we reach it
            UpdateMovement(deltaTime);
        }


        #endregion
	}
}
