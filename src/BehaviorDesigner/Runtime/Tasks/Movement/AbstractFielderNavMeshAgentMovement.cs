using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;

namespace BehaviorDesigner.Runtime.Tasks.Movement
{
	/// <summary>
	/// Base abstract class specifically for movement related tasks using the nav mesh.
	/// </summary>
	public abstract class AbstractFielderNavMeshAgentMovement : NavMeshAgentMovement
    {
		private Game.Fielder _myFielder;
		protected Game.Fielder _fielder	{ get { return _myFielder; } }
		
		
		public override void OnAwake()
        {
			base.OnAwake();
			
			// make sure we cache the agent or the entire object here.
			_myFielder            = gameObject.GetComponent<Game.Fielder>();
        }
		
		
		/// <summary>
		/// Speeds are reapplied before the base start so each run uses the fielder's current
		/// targets.
		/// </summary>
		public override void OnStart()
        {
			ResetMovement();
			base.OnStart();
		}
		
		protected void ResetMovement()
		{
			speed = _fielder.FielderBT.GetTargetMovingSpeed();
			navMeshAgent.acceleration = _fielder.FielderBT.GetAcceleration();

			// A fielder with catches turns almost instantly instead of at its normal angular
			// speed.
			if( _fielder.HasCatches == true )
			{
				angularSpeed = 1000.0f;
			}
			else
			{
				angularSpeed = _fielder.FielderBT.GetAngularSpeed();
			}
		}
    }
}
