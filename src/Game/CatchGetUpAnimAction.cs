using BehaviorDesigner.Runtime.Tasks;
using Game;
using UnityEngine;

namespace Game
{
	/// <summary>
	/// This will grab the ball and put it back in the hand and get up
	/// Then switch back to the locomotion state
	/// </summary>
	[TaskCategory("Catcher/Animations")]
	[TaskDescription("Make the catcher stand up")]
	public class CatchGetUpAnimAction : AbstractFielderAction
	{
		// Called when the task is enabled. Useful for tasks that operate in the standard
		// Update method and also need to do some initialization when enabled (i.e Conditional Evaluator).
		// It is only called once, so it is useful to setup animations
		public override void OnStart()
		{
			// Grab the ball back to the hand
			if (_fielder.HasBall)
			{
				// The ball is put back in the hand only when this fielder holds it.
				ManagerSingleton<BallGameModel>.Instance.Baseball.AttachToOwner(true);
				_fielder.Mecanim.SetBool(DefAnimHelper.bHasBallHash, true);
			}

			//Get up if needed
			if (ManagerSingleton<BallGameModel>.Instance.WasBallHit || ManagerSingleton<BallGameModel>.Instance.PickOff || (ManagerSingleton<BallGameModel>.Instance.StealAttemptOngoing
				&& ManagerSingleton<BallGameModel>.Instance.CurrentAtBat.Result != AtBat.AtBatResult.Walk 
				&& ManagerSingleton<BallGameModel>.Instance.CurrentAtBat.Result != AtBat.AtBatResult.HitByPitch))
			{
				// The catcher gets up after a hit or a pick-off, or during a steal attempt. Walks
				// and hit-by-pitch results skip the get-up.
				_fielder.PlayAnim(DefAnimHelper.AnimType.CatcherGetUp);
			}

			// Thus, the catcher is free the throw the ball to a base.
			// Since nothing was done, this will transition quickly
			_fielder.FielderBT.SetIsThrowTransitionReady(true);
			// The throw is released at once and movement is held. The task always succeeds on its
			// first update.
			_fielder.FielderBT.SetIsReadyToMove(false);
		}

		public override TaskStatus OnUpdate()
		{
			base.OnUpdate();

			return TaskStatus.Success;
		}
	}
}
