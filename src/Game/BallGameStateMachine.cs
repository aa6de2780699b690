/*
 * Drives the overall game flow as a state machine ticked by the simulation's pre-logic event. Each
 * tick it pulls queued events, tries the transitions registered for the current state, then
 * executes that state. Transitions follow events raised by the states plus model flags: Intro to
 * Reset or RestoreInProgressGame, Reset to Play, Play to Reset or BetweenHalfInning,
 * BetweenHalfInning back to Reset, and Intro, BetweenHalfInning, Play or Reset to Outro once the
 * model reports the game over. The machine stays stopped until the model finishes setup, and
 * Destruction only marks the model and pauses the simulation.
 */
using UnityEngine;
using System;

namespace Game
{
	public class BallGameStateMachine : StateMachine, IBallGameStateMachine
	{

		#region Fields
		/// <summary>
		/// Events raised by the states are queued here and read back by the transition checks.
		/// </summary>
		[SerializeField]
		private Sellaria_EventReceiver _eventReceiver;

		private OnBallGameStateChange _onStateChange;
		#endregion


		#region Properties
		/// <summary>
		/// Gets the model.
		/// </summary>
		/// <value>The model.</value>
		public BallGameModel Model
		{
			get { return ManagerSingleton<BallGameModel>.Instance; }
		}
		
		
		/// <summary>
		/// Gets the event receiver.
		/// </summary>
		/// <value>The event receiver.</value>
		public Sellaria_EventReceiver EventReceiver
		{
			get { return _eventReceiver; }
		}

		
		/// <summary>
		/// Gets the state.
		/// </summary>
		/// <value>The state.</value>
		public eBallGameState State
		{
			// Reports Uninitialized when there is no current state or it is not a BallGameState.
			get
			{
				eBallGameState Value = eBallGameState.Uninitialized;
				BallGameState State = GetCurrentState() as BallGameState;
				if (State != null)
				{
					Value = State.Type;
				}
				return Value;
			}
		}


		private bool IsMultiplayer
		{
			get { return ManagerSingleton<GlobalData>.Instance.GameSetup.IsMultiplayer; }
		}

		public IExecute Executer
		{
			get
			{
				// Null when no SimulationManager exists; then no pre-logic hook is installed in
				// Start and the machine never ticks.
				if (ManagerSingleton<SimulationManager>.IsValid())
				{
					return ManagerSingleton<SimulationManager>.Instance;
				}
				return null;
			}
		}
		#endregion


		#region Unity

		protected override void Start()
		{
			base.Start();

			if (Executer != null)
			{
				Executer.OnPreLogic += OnExecute;
			}

			ManagerSingleton<BallGameModel>.Instance.OnSetupCompleted += OnSetupCompleted;
			ManagerSingleton<BallGameModel>.Instance.OnGameForfeit += OnGameForfeit;
			// Kept stopped until the model reports setup completed, which starts it in
			// OnSetupCompleted.
			StopStateMachine();
		}


		protected override void OnDestroy()
		{
			base.OnDestroy();
			// Model handlers are removed only while the model singleton is still valid.
			Reset();

			if (Executer != null)
			{
				Executer.OnPreLogic -= OnExecute;
			}

			if (ManagerSingleton<BallGameModel>.IsValid())
			{
				ManagerSingleton<BallGameModel>.Instance.OnSetupCompleted -= OnSetupCompleted;
				ManagerSingleton<BallGameModel>.Instance.OnGameForfeit -= OnGameForfeit;
			}
		}
		#endregion


		#region Event Callbacks

		private void OnSetupCompleted()
		{
			// Network observers start at Reset instead of the configured start state.
			if (Model.IsNetworkObserver)
			{
				SetStartState(typeof(BallGameStateReset));
			}
			StartStateMachine();
		}


		private void OnGameForfeit()
		{
			// Only observers react to a forfeit here, restarting straight into Outro.
			if (Model.IsNetworkObserver)
			{
				SetStartState<BallGameStateOutro>();
				RestartStateMachine();
			}
		}

		#endregion


		#region State machine

		/// <summary>
		/// Each id is a distinct bit; the states register them in CreateTransitions and
		/// CheckAndExecuteTransition dispatches on them.
		/// </summary>
		private enum eTransitions
		{
			Instantiation					= 1 << 0,
			Intro							= 1 << 1,
			Outro							= 1 << 2,
			BetweenHalfInning				= 1 << 3,
			Reset							= 1 << 4,
			Destruction						= 1 << 5,
			Play							= 1 << 6,
			RestoreInProgressGame			= 1 << 7,


			/// <summary>
			/// All sets the low 16 bits, covering every flag above.
			/// </summary>
			All								= 0xFFFF
		}


		protected override void CreateTransitions()
		{
			// Each state lists the transition ids allowed out of it; RestoreInProgressGame can
			// only go to Play, and no list is set here for Outro.
			SetTransitions<BallGameStateIntro>(new int[] { (int)eTransitions.Outro, (int)eTransitions.Reset, (int)eTransitions.RestoreInProgressGame });
			SetTransitions<BallGameStateBetweenHalfInning>(new int[] { (int)eTransitions.Outro, (int)eTransitions.Reset });
			SetTransitions<BallGameStatePlay>(new int[] { (int)eTransitions.Reset, (int)eTransitions.Outro, (int)eTransitions.BetweenHalfInning });
			SetTransitions<BallGameStateReset>(new int[] { (int)eTransitions.Outro, (int)eTransitions.Destruction, (int)eTransitions.Play });
			SetTransitions<BallGameStateRestoreInProgressGame>(new int[] { (int)eTransitions.Play });
		}

		public override bool CheckAndExecuteTransition(int transitionId)
		{
			// We are done, any transitions are invalid.
			if (Model.State == eBallGameState.Destruction)
			{
				// Once Destruction is marked, every transition check fails, so the game stays
				// where it is.
				return false;
			}

			switch (transitionId)
			{
				case (int)eTransitions.Intro:
					{
						return CheckAndExecuteTransition_Intro();
					}

				case (int)eTransitions.Outro:
					{
						return CheckAndExecuteTransition_Outro();
					}

				case (int)eTransitions.BetweenHalfInning:
					{
						return CheckAndExecuteTransition_BetweenHalfInning();
					}

				case (int)eTransitions.Reset:
					{
						return CheckAndExecuteTransition_Reset();
					}

				case (int)eTransitions.Destruction:
					{
						return CheckAndExecuteTransition_Destruction();
					}

				case (int)eTransitions.Play:
					{
						return CheckAndExecuteTransition_Play();
					}
				
				case (int)eTransitions.RestoreInProgressGame:
				{
					return CheckAndExecuteTransition_RestoreInProgressGame();
				}

			}

			// Ids without a case, such as Instantiation or All, never transition.
			return false;
		}


		/// <summary>
		/// Order matters: events sent while a state executes are received at the start of the next
		/// tick, after which transitions are checked before the new state executes.
		/// </summary>
		private void OnExecute(float deltaTime)
		{
			if (Model.IsDummy)
			{
				return;
			}

			EventReceiver.ReceiveEvents();
			
			ExecuteTransitions();
			
			Execute(deltaTime);
		}


		private bool CheckTransitionIntro()
		{
			return EventReceiver.CheckEvent(BallGameEventList.eEvents.Initialized);
		}

		
		private bool CheckTransitionOutro()
		{
			return ManagerSingleton<BallGameModel>.Instance.GameOverType != BallGameModel.eGameOverType.GameIsNotOver;
		}

		
		private bool CheckTransitionBetweenHalfInning()
		{
			// PlayCompleted leads here only when the model wants a new half inning; otherwise
			// Reset takes it.
			return EventReceiver.CheckEvent(BallGameEventList.eEvents.PlayCompleted) && Model.SetupNewHalfInning;
		}


		private bool CheckTransitionReset()
		{
			// Example: PlayCompleted with SetupNewHalfInning false and the game not over picks
			// Reset; the same event with SetupNewHalfInning true fails here and matches
			// BetweenHalfInning instead.
			return
				(EventReceiver.CheckEvent(BallGameEventList.eEvents.IntroCompleted) && !ManagerSingleton<GlobalData>.Instance.GameSetup.IsContinuingGameInProgress) ||
				EventReceiver.CheckEvent(BallGameEventList.eEvents.BetweenHalfInningCompleted) ||
				(EventReceiver.CheckEvent(BallGameEventList.eEvents.PlayCompleted) && !Model.SetupNewHalfInning && Model.GameOverType == BallGameModel.eGameOverType.GameIsNotOver);
		}

		private bool CheckTransitionRestoreInProgressGame()
		{
			// The counterpart of the IntroCompleted branch of Reset: continuing a game in progress
			// restores it instead of resetting.
			return EventReceiver.CheckEvent(BallGameEventList.eEvents.IntroCompleted) &&
			       ManagerSingleton<GlobalData>.Instance.GameSetup.IsContinuingGameInProgress &&
			       Model.GameOverType == BallGameModel.eGameOverType.GameIsNotOver;
		}

		private bool CheckTransitionPlay()
		{
			// Both reset and restore completion lead to Play, but not once the game is over or a
			// multiplayer game was aborted.
			return (Model.GameOverType == BallGameModel.eGameOverType.GameIsNotOver) &&
			       ((EventReceiver.CheckEvent(BallGameEventList.eEvents.ResetCompleted) ||
			         EventReceiver.CheckEvent(BallGameEventList.eEvents.RestoreInProgressGameCompleted)) &&
			        !Model.IsMultiplayerAborted);
		}


		/// <summary>
		/// Depends only on the model being torn down.
		/// </summary>
		private bool CheckTransitionDestruction()
		{
			// If we are here for some reason, we base smart don't have to check if we are invalid or not, the game simply has to be destroyed.
			return
				Model.InUnsetup;
		}


		private bool CheckAndExecuteTransition_Intro()
		{
			if (CheckTransitionIntro())
			{
				return ChangeState(typeof(BallGameStateIntro));
			}

			return false;
		}
		

		private bool CheckAndExecuteTransition_Outro()
		{
			if (CheckTransitionOutro())
			{
				return ChangeState(typeof(BallGameStateOutro));
			}

			return false;
		}

		
		private bool CheckAndExecuteTransition_BetweenHalfInning()
		{
			if (CheckTransitionBetweenHalfInning())
			{
				return ChangeState(typeof(BallGameStateBetweenHalfInning));
			}

			return false;
		}


		private bool CheckAndExecuteTransition_Reset()
		{
			if (CheckTransitionReset())
			{
				return ChangeState(typeof(BallGameStateReset));
			}

			return false;
		}
		
		private bool CheckAndExecuteTransition_RestoreInProgressGame()
		{
			if (CheckTransitionRestoreInProgressGame())
			{
				return ChangeState(typeof(BallGameStateRestoreInProgressGame));
			}

			return false;
		}

		private bool CheckAndExecuteTransition_Play()
		{
			if (CheckTransitionPlay())
			{
				return ChangeState(typeof(BallGameStatePlay));
			}

			return false;
		}


		private bool CheckAndExecuteTransition_Destruction()
		{
			if (CheckTransitionDestruction())
			{
				// No state change happens; marking the model makes the Destruction check in
				// CheckAndExecuteTransition reject later transitions, and the simulation is
				// paused.
				Model.State = eBallGameState.Destruction;
				ManagerSingleton<SimulationManager>.Instance.SetPause(true);
				return true;
			}

			return false;
		}
		#endregion
	}
}
