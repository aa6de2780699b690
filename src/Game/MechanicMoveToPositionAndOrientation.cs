/*
 * Moves a player's position and XZ facing from a start value to a final value over a set time, one
 * Execute step per frame. Each Proccess* call resets all state and stores the targets. It
 * activates the mechanic only when start and final differ. Execute then advances an elapsed timer,
 * lerps the position, slerps the orientation, and deactivates once the timer reaches the duration.
 * Deactivation calls Reset, so finishing or cancelling sets every target back to zero.
 */
using UnityEngine;

namespace Game
{
	public class MechanicMoveToPositionAndOrientation : BaseMechanic
	{
		#region Attributes
		/// <summary>
		/// True whenever no transition is pending; it starts true, so a new mechanic reports
		/// nothing to do.
		/// </summary>
		private bool _transitionDone 			= true;

		private Player _player;
		private bool _updateOrientation;
		private bool _updatePosition;
		private float _interpolationTime;
		private float _currentInterpolationTime;

		private Vector3 _startPosition 			= Vector3.zero;
		private Vector3 _finalPosition 			= Vector3.zero;
		private Vector3 _startOrientation 		= Vector3.zero;
		private Vector3 _finalOrientation 		= Vector3.zero;
		#endregion


		#region Behaviour Functions
		public MechanicMoveToPositionAndOrientation (Player player)
		{
			_player									= player;
			_type									= MechanicsDefinition.MechanicType.eMechanic_MoveToPositionAndOrientation;

			// The status begins as NotCreated, so this changes it to Deactivated and runs
			// OnDeactivated, which runs Reset.
			Activate(false);
		}
		public bool TransitionDone
		{
			get	{ return _transitionDone; }
		}
		#endregion


		#region Activation functions
		/// <summary>
		/// Every switch to Deactivated clears all transition state, including the one at the end of
		/// Execute. Reset's own Activate(false) returns at once here because the status already
		/// matches.
		/// </summary>
		protected override void OnDeactivated()
		{
			Reset ();
		}
		#endregion
		

		#region Execution Functions
		public override void Execute(float deltaTime)
		{
			if (!_transitionDone)
			{
				_currentInterpolationTime += deltaTime;

				if (_updatePosition) {
					UpdateTransitionPosition();
				}

				if (_updateOrientation) {
					UpdateTransitionOrientation();
				}

				// Lerp and Slerp clamp the factor to 1. For example, with a duration of 0.5 and
				// frames of 0.2 seconds, the third frame reaches 0.6 and gives a factor of 1.2.
				// That frame lands exactly on the final values and then ends the transition.
				if (_currentInterpolationTime >= _interpolationTime) {
					_transitionDone = true;
					Activate(false);
				}
			}
		}
		#endregion


		#region Move Functions
		public void ProccessMoveAndOrientationAction (Vector3 startPosition, Vector3 finalPosition, Vector3 startOrientation, Vector3 finalOrientation, float interpolationTime = 1.0f)
		{
			Reset ();


			_interpolationTime 					= interpolationTime;

			_startPosition 						= startPosition;
			_finalPosition 						= finalPosition;

			_startOrientation 					= startOrientation;
			// A zero final orientation means keep the current facing: the orientation target stays
			// zero and no rotation starts.
			if(finalOrientation.magnitude != 0f)
			{
				// Flattened to the XZ plane and normalized, so (3, 5, 4) becomes (0.6, 0, 0.8).
				Vector3 backApproachSnap = finalOrientation;
				backApproachSnap.y = 0;
				backApproachSnap.Normalize();
				_finalOrientation 					= backApproachSnap;
			}
		

			// Equals is exact per-component equality, so any tiny difference starts a move, and
			// identical points leave the mechanic inactive.
			if (!_startPosition.Equals(_finalPosition)) 
			{
				_updatePosition 					= true;
				_transitionDone 					= false;

				Activate(true);
			}


			// Position and orientation can both be active at once; they share one duration and one
			// timer.
			if (finalOrientation.magnitude != 0f && !_startOrientation.Equals(_finalOrientation))
			{
				_updateOrientation 					= true;
				_transitionDone 					= false;

				Activate(true);
			}
		}

		
		public void ProccessMoveAction (Vector3 startPosition, Vector3 finalPosition, float interpolationTime = 1.0f)
		{
			Reset ();

			_interpolationTime 					= interpolationTime;
			_startPosition 						= startPosition;
			_finalPosition 						= finalPosition;

			if (!_startPosition.Equals(_finalPosition)) 
			{
				_updatePosition 					= true;
				_transitionDone 					= false;

				Activate(true);
			}
		}

		/// <summary>
		/// A zero final orientation makes this call do nothing at all, and any running transition
		/// carries on untouched.
		/// </summary>
		public void ProccessOrientationAction(Vector3 startOrientation, Vector3 finalOrientation, float interpolationTime = 0.25f, bool forceFinalOrientation = false)
		{
			if(finalOrientation.magnitude != 0f)
			{
				Reset ();
				
				_interpolationTime					= interpolationTime;
				_startOrientation 					= startOrientation;
				Vector3 backApproachSnap			= finalOrientation;
				backApproachSnap.y					= 0;
				backApproachSnap.Normalize();
				_finalOrientation 					= backApproachSnap;
				
				if(!_startOrientation.Equals(_finalOrientation))
				{
					_updateOrientation 					= true;
					_transitionDone 					= false;
					
					Activate(true);
				}
				
				// Snaps the transform to the final facing at once. If a transition was also
				// started above, Execute still slerps from the start facing on later frames.
				if(forceFinalOrientation)
				{
					GoToFinalOrientation();
				}
			}
		}

		public void UpdateTransitionPosition() 
		{
			Vector3 newPostion = Vector3.Lerp (_startPosition, _finalPosition, _currentInterpolationTime/ _interpolationTime);
			_player.SetPosition (newPostion);
		}

		public void UpdateTransitionOrientation() 
		{
			Vector3 newOrientation = Vector3.Slerp (_startOrientation, _finalOrientation, _currentInterpolationTime/ _interpolationTime);
			_player.FaceDirection_XZ (newOrientation);
		}

		private void GoToFinalPosition() 
		{
			_player.SetPosition (_finalPosition);
		}

		private void GoToFinalOrientation() 
		{
			// Looking at a point one direction vector ahead of the player turns it to face
			// _finalOrientation, with world Y as up.
			Vector3 pos = _player.GetPosition() + _finalOrientation;
			_player.transform.LookAt(pos, Vector3.up);
		}

		/// <summary>
		/// Activate(false) runs first. When Reset is reached from OnDeactivated, the status is
		/// already Deactivated, so this call returns without recursing.
		/// </summary>
		public void Reset() 
		{
			Activate(false);

			_transitionDone 						= true;

			_updateOrientation 						= false;
			_updatePosition 						= false;

			_interpolationTime 						= 0.0f;
			_currentInterpolationTime 				= 0.0f;

			_startPosition 							= Vector3.zero;
			_finalPosition 							= Vector3.zero;
			_startOrientation 						= Vector3.zero;
			_finalOrientation 						= Vector3.zero;
		}
		#endregion
	}
	
}
