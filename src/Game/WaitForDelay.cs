/*
 * Returns Success while the fielder must keep waiting. A steal attempt or a finished half inning
 * ends the wait. Outside fielding, pick-off and no-doubter plays it always waits; otherwise it
 * waits on a positive reaction delay or an unexpired error time.
 */
using BehaviorDesigner.Runtime.Tasks;
using Game;

namespace Game
{
	/// <summary>
	/// Checks the character's delays, returns <see cref="TaskStatus.Success"/> 
	/// while the fielder still has to wait, else returns <see cref="TaskStatus.Failure"/>.
	/// </summary>
	[TaskCategory("Fielder/Conditional")]
	[TaskDescription("Return success when the delays are over")]
	public class WaitForDelay : AbstractFielderConditional
	{
		public override TaskStatus OnUpdate()
		{
			if (ManagerSingleton<BallGameModel>.Instance.StealAttemptOngoing || ManagerSingleton<BallGameModel>.Instance.IsHalfInningOver())
			{
				return TaskStatus.Failure;
			}

			if (!ManagerSingleton<BallGameModel>.Instance.FieldingMode && !ManagerSingleton<BallGameModel>.Instance.PickOff && !ManagerSingleton<BallGameModel>.Instance.IsNoDoubter)
			{
				return TaskStatus.Success;
			}
			else
			{
				if (_fielder.FielderReactionDelay > 0f)
				{
					return TaskStatus.Success;
				}

				// An ErrorEndTime of zero or less means no error pause.
				if (_fielder.ErrorEndTime > 0f && _fielder.ErrorEndTime > ManagerSingleton<SimulationManager>.Instance.CurrentPlayTime)
				{
					return TaskStatus.Success;
				}
			}

			return TaskStatus.Failure;
		}
	}
}
