using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using GameFramework;
using UnityEngine;

namespace Game
{
	/// <summary>
	/// The pitching BT state for moving the pitcher.
	/// </summary>
	[TaskCategory("Pitcher/Actions")]
	[TaskDescription("Move the pitcher sideways on the mound")]
	public class PitcherStrafe : AbstractFielderAction
	{
		private SharedVector3 _moveTarget;

		/// <summary>
		/// Method run only one time when the state is executed.
		/// </summary>
		public override void OnStart()
		{
			// The target is read once when the task starts, so moving it mid-strafe has no effect
			// until the task restarts.
			_moveTarget = (SharedVector3)_fielder.PitcherBT.GetMovementTargetPos();
		}

		/// <summary>
		/// Method executed by <see cref="BehaviorTree"/> at each frame.
		/// </summary>
		/// <returns>Returns the state of the task once passed (Success, Failure, Running).</returns>
		public override TaskStatus OnUpdate()
		{
			float deltaTime = Time.deltaTime;

			// Only X and Z are used, so any height difference between the target and the pitcher
			// is ignored.
			Vector2 targetPos = _moveTarget.Value.ToVector2XZ();
			Vector2 fielderPos = _fielder.GetPosition().ToVector2XZ();

			// If this is zero, normalized gives zero and the check below returns Success at once.
			Vector2 motion = targetPos - fielderPos;

			// Calculate movement for this frame
			Vector2 frameMotion = motion.normalized * _fielder.PitcherMovementSpeed * deltaTime;

			//Prevent over shooting it's target.
			if ((frameMotion.sqrMagnitude - motion.sqrMagnitude) >= -1e-3f)
			{
				// Success comes when this frame's step would reach or pass the target, and that
				// last step is not applied. The pitcher can stop short by up to one step. With
				// speed 3 and deltaTime 0.02 the step is 0.06; at 0.05 remaining, 0.0036 - 0.0025
				// is at least -0.001, so it stops.
				return TaskStatus.Success;
			}

			Move(frameMotion);

			return TaskStatus.Running;
		}

		/// <summary>
		/// Perform the movement on the fielder's position.
		/// </summary>
		private void Move(Vector2 displacement)
		{
			var result = _fielder.GetXZPosition() + displacement;
			
			_fielder.SetPosition_XZ(result.ToVector3XZ());
		}
	}
}
