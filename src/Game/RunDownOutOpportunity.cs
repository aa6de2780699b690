/*
 * An out opportunity for a runner caught between two bases, in which the runner is timed to a
 * point on the base path rather than to the base itself. The constructor sets the direction of the
 * path and that point, and ComputeOutNow uses the overridden GetRunnerToBaseTime for the runner's
 * time.
 */
using UnityEngine;

namespace Game
{
	public class RunDownOutOpportunity : OutOpportunity
	{
		private float distToTarget;
		private eBaseType previousBase;
		private eBaseType nextBase;

		public RunDownOutOpportunity(Runner runner, Fielder fielder, eBaseType targetBase, float percentDistanceToBase) : base (runner, fielder, targetBase, OutOpportunity.eOutType.ThrowToBase)
		{
			// When the runner's next base is his target he is heading forward from his current
			// base; otherwise he is heading back, so the two ends swap.
			if (runner.NextBase.BaseType == runner.TargetBase.BaseType)
			{
				nextBase = runner.NextBase.BaseType;
				previousBase = runner.CurrentBase.BaseType;
			}
			else
			{
				nextBase = runner.CurrentBase.BaseType;
				previousBase = runner.NextBase.BaseType;
			}
			TargetPosition = GetRunnerTargetByPercent(previousBase, nextBase, percentDistanceToBase);
		}
		
		public Vector2 TargetPosition { get; private set; }
		
		private Vector2 GetRunnerTargetByPercent(eBaseType startBase, eBaseType nextBase, float percentage)
		{
			Vector2 prevBase = ManagerSingleton<BallGameModel>.Instance.Bases[(int)startBase].GetXZPosition();
			Vector2 currBase = ManagerSingleton<BallGameModel>.Instance.Bases[(int)nextBase].GetXZPosition();
			
			Vector2 baseToBaseDir = currBase - prevBase;
			float distBetweenBases = baseToBaseDir.magnitude;
			
			// percentage is measured back from the far base, so with bases 27 units apart and 0.25
			// the point lies 20.25 units from the previous base. distToTarget is kept for the
			// override below.
			distToTarget = distBetweenBases * (1 - percentage);

			return (baseToBaseDir.normalized * distToTarget) + prevBase;
		}

		protected override float GetRunnerToBaseTime (Vector2 runnerPosition)
		{
			float baserunningSpeed = TargetRunner.BaserunningSpeed;
			
			float currDistToPrevBase = (runnerPosition - ManagerSingleton<BallGameModel>.Instance.Bases[(int)previousBase].GetXZPosition()).magnitude;
			
			// If the runner already passed the position from the previous base based on the distance percentage, send him to the target
			if (currDistToPrevBase < distToTarget)
			{
				return (distToTarget - currDistToPrevBase) / baserunningSpeed;
			}
			else
			{
				// -1 marks a runner who is already past the point. ComputeOutNow then sees a
				// runner time that is not above zero, so the play is never marked close.
				return -1.0f;
			}
		}
	}
}
