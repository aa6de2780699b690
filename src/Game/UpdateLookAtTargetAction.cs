using BehaviorDesigner.Runtime.Tasks;
using Game;

namespace Game
{
	/// <summary>
	/// Each frame, update the target the fielder should look at.
	/// </summary>
	[TaskCategory("Fielder/Actions")]
	[TaskDescription("Updates the look at target")]
	public class UpdateLookAtTargetAction : AbstractFielderAction
	{
		/// <summary>
		/// Executed by the BehaviorTree update.
		/// </summary>
		/// <returns>[<see cref="TaskStatus.Failure"/>] is always returned.</returns>
		public override TaskStatus OnUpdate()
		{
			// Failure is returned in every case, so this task never ends a sequence as a success.
			// It only updates the target as a side effect.
			base.OnUpdate();

			if (_fielder.HasBall)
			{
				OutOpportunity oppty = _fielder.FielderBT.OutOpportunity;
				if(oppty != null)
				{
					// An out opportunity takes priority. Without one, the fielder looks at the
					// first active runner.
					_fielder.LookAtTarget = oppty.TargetBase;
				}
				else
				{
					_fielder.LookAtTarget = ManagerSingleton<BallGameModel>.Instance.RunnerCollection.ActiveRunners.First();
				}
			}

			return TaskStatus.Failure;
		}
	}
}
