using BehaviorDesigner.Runtime.Tasks;
using Game;
using UnityEngine;

namespace Game
{
	/// <summary>
	/// Enter Idle Task to enter an idle state
	/// </summary>
	[TaskDescription("Enter an idle state")]

	[TaskCategory("Fielder/Animations")]
	public class FielderIdleAnimAction : AbstractFielderAction
	{
		public override void OnStart()
		{
			base.OnStart();

			// Set the current player back in idle (timer etc.)
			// Do not call SetIdle when pitching
			if (!_fielder.IsPitching)
			{
				// SetIdle is skipped while pitching, but the idle animation still plays.
				_fielder.SetIdle();
			}

			// Play idle anim
			_fielder.PlayAnim(DefAnimHelper.AnimType.IdleState);
		}

		public override TaskStatus OnUpdate()
		{
			base.OnUpdate();
			// Success is returned at once, and the idle animation continues after the task ends.
			return TaskStatus.Success;
		}
	}
}
