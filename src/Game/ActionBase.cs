/*
 * Runs a timed action for an agent: the constructor marks it started, ExecuteAI each frame steers
 * the agent toward ActionTarget through UpdateMovement, and once the agent is within 0.3 units
 * DispatchTargetReached fires OnTargetReached once and, by default, stops the action. Stop clears
 * Started, fires OnFinished and detaches the stored callbacks, and Dispose or OnDestroy stops an
 * action that is still running. Interruptable compares the simulation's play time with
 * ReactionTime, so derived actions can hold off interruption.
 */
using System;
using GameFramework;
using UnityEngine;

namespace Game
{
	public abstract class ActionBase : IDisposable
	{
		/// <summary>
		/// Each event starts with a no-op delegate, so invoking it never meets null until
		/// OnTargetReached is cleared after its first dispatch.
		/// </summary>
		protected event Action OnStarted = delegate { };
		protected event Action OnTargetReached = delegate { };
		protected event Action OnFinished = delegate { };

		public ActionBase(RBIAgent agent, Action onFinishedCallback = null, eDefensePosition playLocation = eDefensePosition.ke_None, Action onStartCallback = null)
		{
			// Started is set before the callbacks are attached, so the setter's OnStarted call
			// runs only the empty delegate and the start callback passed in is not run here.
			Started = true;
			Agent = agent;
			this.PlayLocation = playLocation;

			// Negative infinity keeps InterruptableTime equal to the current play time, so
			// Interruptable holds until a real ReactionTime is set.
			ReactionTime = float.NegativeInfinity;

			if (onStartCallback != null)
			{
				_onStartCallback = onStartCallback;
				OnStarted += onStartCallback;
			}

			if (onFinishedCallback != null)
			{
				_onFinishedCallback = onFinishedCallback;
				OnFinished += onFinishedCallback;
			}
		}


#region Virtual Properties
		public virtual eActionType ActionType
		{
			get
			{
				return eActionType.Undefined;
			}
		}
#endregion


#region properties
		public Vector2 ActionTarget
		{
			get
			{
				return _actionTarget;
			}
			set
			{
				_actionTarget = value;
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
#endregion

		protected bool IsInStopZone
		{
			get;
			set;
		}

		// Allows for dynamically setting the finished callback
		public void SetOnFinishedCallback(Action onFinishedCallback)
		{
			// Only one stored finished callback is subscribed at a time; passing null just
			// detaches the previous one.
			if (_onFinishedCallback != null)
			{
				OnFinished -= _onFinishedCallback;
				_onFinishedCallback = null;
			}

			if (onFinishedCallback != null)
			{
				_onFinishedCallback = onFinishedCallback;
				OnFinished += onFinishedCallback;
			}
		}

		public void OnDestroy()
		{
			if (Started)
			{
				Stop();
			}
		}

		public virtual float InterruptableTime
		{
			get
			{
				// Example: ReactionTime 7 at play time 5 gives 7, so Interruptable stays false
				// until play time reaches 7; ReactionTime 3 gives 5 and Interruptable is true.
				return UnityEngine.Mathf.Max(ReactionTime, ManagerSingleton<SimulationManager>.Instance.CurrentPlayTime);
			}
		}

		public bool Interruptable
		{
			get
			{
				return ManagerSingleton<SimulationManager>.Instance.CurrentPlayTime >= InterruptableTime;
			}
		}

		public void Dispose()
		{
			if (Started)
			{
				Stop();
			}
		}

		public virtual void FailSafeCheck(float deltaTime) { }

		protected virtual void ExecuteAI_Impl(float deltaTime)
		{
			UpdateMovement(deltaTime);
		}

		protected virtual void ExecuteUser_Impl(float deltaTime) { }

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

		// Called by derived Actions when the action target is reached.
		protected virtual void DispatchTargetReached()
		{
			// The null test only fails after a first dispatch, so targets reached on later frames
			// do nothing; CheckActionFinished then stops the action unless a derived class
			// overrides it.
			if (Started && OnTargetReached != null)
			{
				OnTargetReached();
				OnTargetReached = null; // don't call twice, ever
				CheckActionFinished();
			}
		}

		protected void CheckIsInStopZone()
		{
			float distRemaining = GameFramework.Vector2Ext.DistanceTo(Agent.GetXZPosition(), ActionTarget);

			const float kInStopZoneThreshold = .3f;
			// Distance is measured on the XZ plane; an agent at (0,0) with target (0.2,0.2) is
			// about 0.283 away, inside the zone.
			IsInStopZone = distRemaining <= kInStopZoneThreshold;
		}

		protected void UpdateMovement(float deltaTime)
		{
			CheckIsInStopZone();

			// The else branch also runs when the action is not started, where
			// DispatchTargetReached does nothing.
			if (!IsInStopZone && Started)
			{
				Vector2 dirToTarget = (ActionTarget - Agent.GetXZPosition());
				dirToTarget.Normalize();

				Agent.MoveDirection = dirToTarget.ToVector3XZ();
				Agent.MoveDirection.Normalize();
				Agent.MovementManager.Target = ActionTarget;
				Agent.MovingSpeed = Agent.MaxMovingSpeed;
			}
			else
			{
				// We're in the StopZone, 'Target Reached'
				DispatchTargetReached();
			}

		}

		protected virtual void CheckActionFinished()
		{
			if (Started)
			{
				Stop();
			}
		}

		private void ActionFinished()
		{
			if (OnFinished != null)
			{
				OnFinished();
			}
		}

		// Stops an action and fires the callback.
		public virtual void Stop()
		{
			if (!Started)
			{
				return;
			}

			// Started is cleared before OnFinished fires, so a Stop called again from a finished
			// handler returns at the check above.
			Started = false;
			ActionFinished();

			// Callbacks are detached only after OnFinished has fired, so each stored callback runs
			// once per stop.
			if (_onStartCallback != null)
			{
				OnStarted -= _onStartCallback;
			}

			if (_onFinishedCallback != null)
			{
				OnFinished -= _onFinishedCallback;
			}
		}

		private Vector2 _actionTarget;
		private eDefensePosition _playLocation;

		private Action _onStartCallback;
		private Action _onFinishedCallback;

		private bool _started;
		public string Name
		{
			get { return GetType().Name; }
		}

		public bool Started
		{
			get
			{
				return _started;
			}
			protected set
			{
				// OnStarted fires only on a change from false to true; setting the same value
				// again does nothing.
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

		public float ReactionTime
		{
			get;
			set;
		}


		public RBIAgent Agent
		{
			get;
			private set;
		}
	}
}
