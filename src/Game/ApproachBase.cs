/*
 * A runner action that moves toward a base, reports the first frame either foot comes within reach
 * of the base centre, and ends once the runner's approach animation status allows a change of
 * action and has finished. The constructor resets that animation status, turns the runner toward
 * the base unless this is a pick-off, and sets the target to the base's runner position. The user
 * and AI paths share the same per-frame check.
 */
using GameFramework;
using UnityEngine;

namespace Game
{
	public class ApproachBase : RunnerAction
	{
		private bool _baseTouched;
		private Base _approachingBase;

		public ApproachBase(Runner runner, Base approachingBase, bool pickOff = false) : base(runner, ManagerSingleton<BallGameModel>.Instance.PlayLocation, runner.RunnerController)
		{
			this._approachingBase = approachingBase;
			this.Runner.StateApproachBaseStatus.Reset();

			// On a pick-off the runner keeps his current facing instead of turning toward the
			// base.
			if (!pickOff)
			{
				this.UpdateDirection();
			}

			this._baseTouched = false;
			this.ActionTarget = this._approachingBase.RunnerPosition.ToVector2XZ();
		}

		public override eActionType ActionType
		{
			get
			{
				return eActionType.ApproachBase;
			}
		}

		public override void Stop()
		{
			base.Stop();
		}

		private void UpdateDirection()
		{
			Vector3 approachVector = this._approachingBase.RunnerPosition - this.Runner.GetPosition();

			this.Runner.FaceDirection_XZ(approachVector.normalized);
		}

		protected override void ExecuteUser_Impl(float deltaTime)
		{
			this.ExecuteAI_Impl(deltaTime);
		}

		protected override void ExecuteAI_Impl(float deltaTime)
		{
			if (!this._baseTouched)
			{
				// A foot within 0.4 units of the base centre on the XZ plane counts as a touch.
				// The flag and the break make the touch event fire only once per action.
				float touchRadius = 0.4f;

				for (int feetIter = 0; feetIter < 2; ++feetIter)
				{
					Transform footTransform = this.Runner.ApproachBaseTransforms[feetIter];
					Vector2 basePos = this._approachingBase.GetCenterOfBase().ToVector2XZ();

					if (ManagerSingleton<GlobalData>.Instance.CheckConfigDebugFlag())
					{
						DebugTools.DrawDebugMarkerAtPosition(footTransform.position, Color.red);
						DebugTools.DrawDebugMarkerAtPosition(basePos.ToVector3XZ().WithY(0.5f), Color.blue);
					}

					float distToBase = footTransform.position.ToVector2XZ().DistanceTo(basePos);

					if (distToBase <= touchRadius)
					{
						this._baseTouched = true;
						this.Runner.DispatchBaseTouched(this._approachingBase);
						break;
					}
				}

			}

			this.CheckActionFinished();
		}

		protected override void CheckActionFinished()
		{
			if(this.Runner.StateApproachBaseStatus.CanChangeAction && this.Started)
			{
				if(this.Runner.StateApproachBaseStatus.CurrentAnimationStatus == eAnimationStatus.Finished)
				{
					this.Runner.MovingSpeed = 0f;
					this.Runner.OnTargetReached();
				}
			}
		}
	}
}
