/*
 * A runner action that runs to a given point at a given speed and forwards target arrival to the
 * runner. Each frame after the base movement, it raises two events at most once each: the rundown
 * throw point event, and the halfway event, fired when the runner is closer to the next base than
 * to the current one.
 */
using System;
using GameFramework;
using UnityEngine;

namespace Game
{
    public class RunToBase : RunnerAction
    {
		private bool _hasFiredHalfWayEvent;
		private bool _hasFiredRundownThrowPoint;

		public RunToBase(Runner runner, float runSpeed, UnityEngine.Vector2 target, eDefensePosition playLocation, RunnerController runnerController, Action onFinishedCallback) : base(runner, playLocation, runnerController, onFinishedCallback)
        {
			// A walking runner starts with the halfway event already counted as fired, so the
			// action never raises it for him.
			this._hasFiredHalfWayEvent = runner.IsWalking;
			this._hasFiredRundownThrowPoint = false;

			this.ActionTarget = target;
			this.Agent.SetMaxMovingSpeed(runSpeed);

			this.OnTargetReached += this.Runner.OnTargetReached;
        }

		public override eActionType ActionType
		{
			get
			{
				return eActionType.RunToBase;
			}
		}

		public override void Stop()
		{
			this._hasFiredHalfWayEvent = false;
			this._hasFiredRundownThrowPoint = false;
			base.Stop();
			// Removes the handler added in the constructor so a stopped action no longer forwards
			// arrival to the runner.
			this.OnTargetReached -= this.Runner.OnTargetReached;
		}

		protected override void ExecuteUser_Impl(float deltaTime)
        {
            this.ExecuteAI_Impl(deltaTime);
        }

        protected override void ExecuteAI_Impl(float deltaTime)
        {
            base.ExecuteAI_Impl(deltaTime);

			Base n;
			Base n2;

			if (!this._hasFiredRundownThrowPoint && this.Runner.IsRundownThrowPoint(out n, out n2))
			{
				ManagerSingleton<BallGameModel>.Instance.DispatchRunDownThrowPointReached(n.BaseType, n2.BaseType);
				this._hasFiredRundownThrowPoint = true;
			}
       
			if(!this._hasFiredHalfWayEvent)
			{
				Vector2 fromBase = this.Runner.CurrentBase.GetXZPosition();
				Vector2 runnerPosition = this.Runner.GetXZPosition();
				Vector2 toBase = this.Runner.NextBase.GetXZPosition();

				if(UnityEngine.Vector2.Distance(toBase, runnerPosition) < UnityEngine.Vector2.Distance(fromBase, runnerPosition))
				{
					this.RunnerController.OnRunnerReachedHalfwayToBase();
					this._hasFiredHalfWayEvent = true;
				}
			}
        }
    }
}
