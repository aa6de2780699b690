/*
 * Wraps a fielder's move as an action whose constructors set the fielder's moving speed and hand a
 * flattened movement target to the fielder's behaviour tree. ActionTarget reads and writes that
 * tree's target instead of a stored value. ExecuteAI runs the overridable step only while Started
 * is true, and Stop or Dispose clears the fielder's run-to-tag flag.
 */
using System;
using UnityEngine;
using GameFramework;

namespace Game
{
	public class FielderAction
	{
		private Vector2 _actionTarget;
		private eDefensePosition _playLocation;

		private System.Action _onFinishedCallback;

		/// <summary>
		/// Chains to the speed constructor, which sets the fielder's MovingSpeed, then drops the
		/// target's height to 0.
		/// </summary>
		public FielderAction(Fielder fielder, Vector3 moveTarget, float movingSpeed, Action onFinishedCallback = null)
			: this(fielder, movingSpeed, onFinishedCallback)
		{
			Fielder = fielder;
			SetMovementTarget(GameFramework.Vector3Ext.WithY(moveTarget, 0.0f));
		}

		/// <summary>
		/// Speed comes from the fielder's own fielding speed with a false argument.
		/// </summary>
		public FielderAction(Fielder fielder, Vector3 moveTarget, Action onFinishedCallback = null) 
			: this(fielder, fielder.GetFieldingSpeed(false), onFinishedCallback)
		{
			Fielder = fielder;
			SetMovementTarget(GameFramework.Vector3Ext.WithY(moveTarget, 0.0f));
		}

		public FielderAction(Fielder fielder, eThrowLocation baseToMove, Action onFinishedCallback = null)
			: this(fielder, fielder.GetFieldingSpeed(false), onFinishedCallback)
		{
			Fielder = fielder;

			// Only the four bases get a target; the cutoff and the pitch out leave the fielder's
			// movement unchanged.
			if (baseToMove <= eThrowLocation.ke_HomePlate)
			{
				// A fielder already holding the ball is marked to run and tag the base; Stop
				// clears this flag.
				if (fielder.HasBall) { fielder.IsRunToTagBase = true; }

				TargetBase = baseToMove.GetBase();
				fielder.AssignedBase = baseToMove.GetBase();
				// The throw location is cast to an index into Bases, so the four base values must
				// match the array's order.
				Vector3 movementPos = (ManagerSingleton<BallGameModel>.Instance.Bases[(int)baseToMove].GetPosition()).WithY(0f);
				SetMovementTarget(movementPos);
			}
		}
		
		protected event Action OnStarted = delegate { };
		protected event Action OnFinished = delegate { };

		/// <summary>
		/// Changes the fielder's MovingSpeed as soon as the action is built, before anything
		/// starts.
		/// </summary>
		public FielderAction(Fielder fielder, float speed, Action onFinishedCallback = null)
		{
			Fielder = fielder;
			fielder.MovingSpeed = speed;
			_onFinishedCallback = onFinishedCallback;
		}

		/// <summary>
		/// Leaves the fielder's speed and movement target unchanged.
		/// </summary>
		public FielderAction(Fielder fielder, Action onFinishedCallback = null)
		{
			Fielder = fielder;
			_onFinishedCallback = onFinishedCallback;
		}


		#region Virtual Properties
		public virtual eActionType ActionType
		{
			get
			{
				return eActionType.FielderAction;
			}
		}
		#endregion


		#region Properties
		public eBaseType TargetBase
		{
			get;
			private set;
		}

		public Vector2 ActionTarget
		{
			get
			{
				// Because this reads the behaviour tree, a target set on the tree elsewhere shows
				// up here too.
				var movTarget = Fielder.FielderBT.GetMovementTargetPos();
				return movTarget.ToVector2XZ();
			}
			set
			{
				SetMovementTarget(value);
			}
		}

		public eDefensePosition PlayLocation
		{
			get
			{
				return _playLocation;
			}
			set
			{
				_playLocation = value;
			}
		}

		public System.Action OnFinishedCallback
		{
			get { return _onFinishedCallback; }
		}


		#endregion

		public void SetMovementTarget(Vector2 target)
		{
			// The 2D target is mapped onto the XZ plane with height 0.
			Fielder.FielderBT.SetMovementToPosition(target.ToVector3XZ().WithY(0.0f));
		}

		public void SetMovementTarget(Vector3 target)
		{
			Fielder.FielderBT.SetMovementToPosition(target);
		}

		public virtual void Stop()
		{
			Fielder.IsRunToTagBase = false;
		}

		public string Name
		{
			get { return GetType().Name; }
		}

		protected Fielder Fielder
		{
			get;
			private set;
		}

		private bool _started;

		/// <summary>
		/// Calls Stop whether or not the action was started.
		/// </summary>
		public void Dispose()
		{
			Stop();
		}

		protected virtual void ExecuteAI_Impl(float deltaTime) { }
		protected virtual void ExecuteUser_Impl(float deltaTime) { }
		public bool Started
		{
			get
			{
				return _started;
			}
			protected set
			{
				// OnStarted fires only when Started changes from false to true.
				if(Started != value)
				{
					_started = value;

					if (_started)
					{
						OnStarted();
					}
				}
			}
			
		}

		public void ExecuteAI(float deltaTime)
		{
			if (Started)
			{
				ExecuteAI_Impl(deltaTime);
			}
		}

		public void ExecuteUser(float deltaTime)
		{
			ExecuteUser_Impl(deltaTime);
		}
		

		// Allows for dynamically setting the finished callback
		public void SetOnFinishedCallback(Action onFinishedCallback)
		{
			// Removing a handler that is not subscribed, such as one stored only by a constructor,
			// leaves OnFinished unchanged.
			if(_onFinishedCallback != null)
			{
				OnFinished -= _onFinishedCallback;
				_onFinishedCallback = null;
			}

			if(onFinishedCallback != null)
			{
				_onFinishedCallback = onFinishedCallback;
				OnFinished += onFinishedCallback;
			}
		}
	}
}
