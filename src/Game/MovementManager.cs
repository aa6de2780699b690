using GameFramework;
using UnityEngine;

namespace Game
{
	/// <summary>
	/// Movement manager.
	/// </summary>
	public class MovementManager
	{
		private RBIAgent _agent;
		private float _moveSpeed;
		private float _targetSpeed;
		private float _actualSpeed;
		private float _maxSpeed;
		private Vector3 _moveDirection;
		private Vector3 _lastMoveDirection;
		/// <summary>
		/// Within this distance of Target the actual speed snaps to zero.
		/// </summary>
		private float _stopDistance	= .3f ;
		
		public TurnManager TurnManager
		{
			get; private set;
		}		

		/// <summary>
		/// Gets or sets the target to move to (or null)
		/// </summary>
		/// <value>The target.</value>
		public Vector2? Target {
			get; set;
		}
		
		/// <summary>
		/// Gets or sets a value indicating whether to disable deceleration (default = false)
		/// </summary>
		/// <value><c>true</c> if disable decel; otherwise, <c>false</c>.</value>
		public bool DisableDecel {
			get; set;
		}

		public float MoveSpeed {
			get {
				return _moveSpeed; 
			}
			set {
				_moveSpeed = value;
			}
		}
		
		public float ActualMoveSpeed {
			get { return _actualSpeed; 
			}
		}
		
		public float MaxMoveSpeed {
			get { return _maxSpeed; 
			}
			set { 
				_maxSpeed = value; 
			}
		}
		
		public Vector3 MoveDirection {
			get { return _moveDirection;
			} set {
				_moveDirection = value;
			}
		}
		
		public bool IsMoving {
			get {
				// Counts as moving if either the requested or the actual speed is above 0.001.
				return _moveSpeed > 0.001f || _actualSpeed > 0.001f;
			}
		}

		public MovementManager () {
			this.TurnManager = new TurnManager (this);
		}
		
		public void SetPlayer(RBIAgent agent) {
			_agent = agent;
		}
		
		/// <summary>
		/// Sets speed and direction directly, bypassing acceleration.
		/// </summary>
		public void UpdateActualValues (Vector3 direction, float speed) {
			_actualSpeed = speed;
			
			MoveDirection = direction;
		}	

		/// <summary>
		/// Updates the movement.
		/// </summary>
		/// <param name="deltaTime">Delta time.</param>
		public void UpdateMovement(float deltaTime)
		{
			// Signed angle from facing to move direction, positive when cross.y is not negative,
			// which means a turn to the right seen from above.
			float angle = 0f;
			if (_moveDirection != Vector3.zero)
			{
				angle = Vector3.Angle(_agent.GetTransform_Forward(), _moveDirection);
				Vector3 cross = Vector3.Cross(_agent.GetTransform_Forward(), _moveDirection);
				int sign = 1;
				if (cross.y < 0f)
				{
					sign = -1;
				}
				angle *= sign;
			}
			// While a turn runs there is no forward motion or animation update; only the last
			// direction is kept.
			bool completingTurn = TurnManager.UpdateTurns(_agent, angle, deltaTime);
			if (completingTurn)
			{
				if (_moveDirection != Vector3.zero)
				{
					_lastMoveDirection = _moveDirection;
				}
			}
			else if (_agent.IsAnimPlaying(CommonAnimHelper.RunningStateTagHash)) {
				UpdateForwardMovement(deltaTime);
				UpdateAnimations();
			}
		}
		
		private void UpdateForwardMovement(float deltaTime)
		{
			if (_moveDirection != Vector3.zero)
			{
				_lastMoveDirection = _moveDirection;
			}
			
			// Any acceleration or deceleration
			if (_actualSpeed > 0.001f || _moveSpeed > 0.001f)
			{
				float decel 	= ManagerSingleton<BallGameModel>.Instance.FielderConstants.FielderRunDeceleration;
				// Stopping distance from the requested speed.
				float distToZero = MovementUtils.AccelerateDistance(-decel, _moveSpeed, 0.0f);
                float distToTarget = Target.HasValue ? _agent.GetXZPosition ().DistanceTo(Target.Value) : distToZero;
								
				// -------------------------------------------------------------------------------------------------
				// Control speed (accelerate as necessary)
				Vector3 moveDir = MoveDirection;
				bool decelerate = false;
				if (_actualSpeed <= _moveSpeed)
				{
					// If we're close enough to start decelerating then decel (unless we're already at zero speed, in which case just keep
					// going at zero)
					if (Target.HasValue && distToTarget <= distToZero && _actualSpeed != 0.0f && !DisableDecel)
					{
						_targetSpeed = 0.0f;
						decelerate = true;
					}
					else
					{
						// Accelerate smoothly up to the target speed (with a constant acceleration)
						_targetSpeed = _moveSpeed;
						// Constant acceleration capped at the requested speed. Example:
						// acceleration 10 and a step of 0.02 add 0.2 per frame.
						_actualSpeed = Mathf.Min(_actualSpeed + ManagerSingleton<BallGameModel>.Instance.FielderConstants.FielderRunAcceleration * deltaTime, _targetSpeed);
					}
				}
				else if (_actualSpeed > _moveSpeed)
				{
					_targetSpeed = 0.0f;
					decelerate = true;
				}
				
				if (decelerate)
				{
					bool canAutoStop = true;

					// A fielder not in AI mode never auto-stops, so he decelerates even with
					// DisableDecel.
					if(_agent.IsFielder && !(_agent as Fielder).FielderController.AiMode)
					{
						canAutoStop = false;
					}

					if (DisableDecel && canAutoStop)
					{
						_actualSpeed = 0.0f;
					}
					else
					{
						if (_targetSpeed == 0.0f)
						{
							// Keeps sliding the last non-zero way, because the current direction
							// may already be zero.
							moveDir = _lastMoveDirection;
						}

						// Decelerate smoothly down to the target speed (with a constant deceleration)
						if (_targetSpeed < _actualSpeed)
						{
							_actualSpeed = Mathf.Max(_actualSpeed - ManagerSingleton<BallGameModel>.Instance.FielderConstants.FielderRunDeceleration * deltaTime, _targetSpeed);
							if (_actualSpeed <= 0.001f)
							{
								// Tiny speeds snap to zero, so IsMoving turns false.
								_actualSpeed = 0.0f;
							}
						}
					}
				}
				
				// -------------------------------------------------------------------------------------------------
				// Move directly in the requested direction
				Vector3 translate = moveDir * _actualSpeed * deltaTime;


				_agent.MoveToward (_agent.GetPosition () + translate, translate.magnitude);

				if (_agent is Fielder) 
				{
					Fielder fielder = (Fielder)_agent;
					Vector3 fielderLookDir = moveDir;
					if (fielder.IsShuffleStep) 
					{
						// In a shuffle step the fielder faces the ball, not his move direction.
						fielderLookDir = ManagerSingleton<BallGameModel>.Instance.Baseball.GetPosition() - _agent.GetPosition();
						fielderLookDir.y = 0;

						Vector2 shuffleStepDirection;
						if (_actualSpeed == 0 || _moveSpeed == 0) 
						{ // No forward velocity, don't normailize it for that direction
							shuffleStepDirection = Vector2.zero;
						}
						else 
						{
							// Move direction in the fielder's local frame, scaled by the speed
							// ratio. Example: half of move speed gives a half-length vector.
							shuffleStepDirection = ((Component)_agent).transform.InverseTransformVector(moveDir).ToVector2XZ();
							shuffleStepDirection *= _actualSpeed / _moveSpeed; // Normalize fwd direction using speed. 
						}
						fielder.UpdateShuffleStepAnimation(shuffleStepDirection);
					}

					//locking this down to only do it when the fielder is running after a ball or moving to a position.
					if(!fielder.IsCatching && !fielder.IsThrowing && !fielder.IsTagging)
					{
						_agent.FaceDirection_XZ(fielderLookDir);
					}
				}

				// Without a Target this does nothing.
				if (distToTarget <= _stopDistance) {
					if(Target.HasValue)
					{
						this._actualSpeed = 0;
					}
				}
			}
		}
		
		/// <summary>
		/// Stops at once with no deceleration. MoveSpeed keeps its value, so the next update
		/// accelerates again unless it is cleared.
		/// </summary>
		public void Stop() {
			if(this.TurnManager != null)
			{
				this.TurnManager.Reset();
			}
			
			_actualSpeed = 0;
		}
		
		public void StopAndUpdateAnimations() {
			Stop ();
			
			UpdateAnimations ();
		}
		
		/// <summary>
		/// Updates the animations.
		/// </summary>
		public void UpdateAnimations() {
			_agent.SetRunningAnimationSpeed(_actualSpeed);
		}
	}
}
