/*
 * State machine for a batter or base runner. Each frame, unless the runner is a network observer,
 * it receives queued events and then runs the base machine. Transitions are bit flags:
 * CreateTransitions lists which flags each state checks and in what order.
 * CheckAndExecuteTransition maps each single flag to a check that changes state only when its
 * condition holds. States reach the Runner through the Runner property.
 */
using UnityEngine;
using GameFramework;

namespace Game
{
	public class RunnerStateMachine : StateMachine
	{
		/// <summary>
		/// Each value is a single bit, so states can pass several to ExecuteTransitions as one
		/// mask; All sets the low 16 bits.
		/// </summary>
		public enum eTransitions : int
		{
			Bat 				= 1 << 0,
			Swing 				= 1 << 1,
			AvoidPitch 			= 1 << 2,
			HitByPitch			= 1 << 3,
			Run 				= 1 << 4,
			ApproachBase 		= 1 << 5,
			Tag 				= 1 << 6,
			WaitForCatch 		= 1 << 7,
			Idle 				= 1 << 8,
			ReturnToDugout		= 1 << 9,
			All 				= 0xffff
		}

		protected override void Awake()
		{
			// Both components come from the same GameObject and are stored before base.Awake runs.
			_eventReceiver = gameObject.GetComponent<Sellaria_EventReceiver>();
			_runner 		= gameObject.GetComponent<Runner>();

			base.Awake();
		}	
		
		public override void Execute( float deltaTime )
		{
			// An observed network copy neither receives events nor runs its states.
			if ( Runner.IsNetworkObserver )
				return;
			
			_eventReceiver.ReceiveEvents();
			base.Execute( deltaTime );
		}	
		
		#region Transitions

		protected override void CreateTransitions()
		{
			// these are in order of priority ( highest first )
			SetTransitions<RunnerStateBatting>( (int)eTransitions.Swing, (int)eTransitions.Run, (int)eTransitions.AvoidPitch, (int)eTransitions.HitByPitch, (int)eTransitions.ReturnToDugout );
			SetTransitions<RunnerStateAvoidPitch>( (int)eTransitions.Run );
			SetTransitions<RunnerStateHitByPitch>( (int)eTransitions.Run );
			SetTransitions<RunnerStateIdle>( (int)eTransitions.Run, (int)eTransitions.ReturnToDugout );
			SetTransitions<RunnerStateLeadOff>( (int)eTransitions.Run, (int)eTransitions.ReturnToDugout );
			SetTransitions<RunnerStateRun>( (int)eTransitions.Run, (int)eTransitions.ApproachBase, (int)eTransitions.Idle, (int)eTransitions.ReturnToDugout );
			SetTransitions<RunnerStateApproachBase>( (int)eTransitions.Idle );
			SetTransitions<RunnerStateSwing>( (int)eTransitions.Run, (int)eTransitions.Bat, (int)eTransitions.AvoidPitch, (int)eTransitions.HitByPitch, (int)eTransitions.ReturnToDugout );
			SetTransitions<RunnerStateTag>( (int)eTransitions.Run );
			SetTransitions<RunnerStateWaitForCatch>( (int)eTransitions.Run, (int)eTransitions.ReturnToDugout );
			SetTransitions<RunnerStateReturnToBench>( (int)eTransitions.Idle );
			
		}

		/// <summary>
		/// returns false if the state does not want a transition handled
		/// </summary>
		/// <param name="au16_TransitionID"></param>
		public override bool CheckAndExecuteTransition( int au16_TransitionID )
		{ 

			// Only single flags match a case; a combined mask or All falls through to false.
			switch ( (eTransitions)au16_TransitionID )
			{
			case eTransitions.Bat:
				return CheckAndExecuteTransition_Bat();
			
			case eTransitions.Swing:
				return CheckAndExecuteTransition_Swing();
			
			case eTransitions.AvoidPitch:
				return CheckAndExecuteTransition_AvoidPitch();
			
			case eTransitions.HitByPitch:
				return CheckAndExecuteTransition_HitByPitch();
			
			case eTransitions.Run:
				return CheckAndExecuteTransition_Run();
			
			case eTransitions.ApproachBase:
				return CheckAndExecuteTransition_ApproachBase();
			
			case eTransitions.Tag:
				return CheckAndExecuteTransition_Tag();

			case eTransitions.WaitForCatch:
				return CheckAndExecuteTransition_WaitForCatch();

			case eTransitions.Idle:
				return CheckAndExecuteTransition_Idle();

			case eTransitions.ReturnToDugout:
				return CheckAndExecuteTransition_ReturnToDugout();
			}

			return false;
		}
		
		public bool CheckSwinging()
		{
			return (_runner.BattingState == BattingState.Bunting || _runner.BattingState == BattingState.Swinging);
		}
		
		public bool CheckAndExecuteTransition_Swing()
		{
			return CheckSwinging() && ChangeState<RunnerStateSwing>();
		}
		
		public bool CheckAndExecuteTransition_Bat()
		{
			return CheckBat() && ChangeState<RunnerStateBatting>();
		}
		
		public bool CheckBat()
		{
			// Batting without bunting or swinging; those cases belong to the Swing transition
			// instead.
			return (Runner.IsBatting && !CheckSwinging());
		}
		
		public bool CheckAvoidPitch()
		{
			// Needs an avoid type set and play time at or past its start time.
			return _runner.AvoidPitchType != Runner.eAvoidPitchType.None && ManagerSingleton<SimulationManager>.Instance.CurrentPlayTime >= _runner.AvoidPitchStartTime;
		}
		
		public bool CheckAndExecuteTransition_AvoidPitch()
		{
			return CheckAvoidPitch() && ChangeState<RunnerStateAvoidPitch>();
		}
		
		public bool CheckHitByPitch()
		{
			// Depends only on play time reaching HitByPitchStartTime; no other runner field is
			// checked.
			return ManagerSingleton<SimulationManager>.Instance.CurrentPlayTime >= _runner.HitByPitchStartTime;
		}
		
		public bool CheckAndExecuteTransition_HitByPitch()
		{
			return CheckHitByPitch() && ChangeState<RunnerStateHitByPitch>();
		}

		public bool CheckRun()
		{
			return _eventReceiver.CheckEvent<RunnerEventList.eEvents>( RunnerEventList.eEvents.Run );
		}

		public bool CheckAndExecuteTransition_Run()
		{
			return (CheckRun() && ChangeState( typeof(RunnerStateRun) ) );
		}
		
		public bool CheckApproachBase()
		{
			// All three must hold: approach-base running mode, a current action, and that action
			// being an approach-base action.
			return ( _runner.RunningMode == Runner.eRunningMode.ApproachBase ) &&
				( _runner.CurrentAction != null ) &&
				( _runner.CurrentAction.ActionType == eActionType.ApproachBase );
		}

		public bool CheckAndExecuteTransition_ApproachBase()
		{
			return CheckApproachBase() && ChangeState( typeof(RunnerStateApproachBase) );
		}
		
		public bool CheckTag()
		{
			return (_runner.RunningMode == Runner.eRunningMode.Tag);
		}
		
		public bool CheckAndExecuteTransition_Tag()
		{
			return CheckTag() && ChangeState( typeof(RunnerStateTag) );
		}
		
		public bool CheckWaitForCatch()
		{
			return (_runner.RunningMode == Runner.eRunningMode.WaitForCatch);
		}

		public bool CheckAndExecuteTransition_WaitForCatch()
		{
			return CheckWaitForCatch() && ChangeState( typeof(RunnerStateWaitForCatch) );
		}

		public bool CheckIdle()
		{
			// A runner with no current action counts as idle.
			return _runner.CurrentAction == null; 
		}

		public bool CheckAndExecuteTransition_Idle()
		{
			return CheckIdle() && ChangeState( typeof(RunnerStateIdle ) );
		}

		public bool CheckAndExecuteTransition_ReturnToDugout()
		{
			// Leads to RunnerStateReturnToBench, whose only registered transition is Idle.
			return _runner.ReturnToDugout && ChangeState( typeof(RunnerStateReturnToBench) );
		}

		#endregion

		/// <summary>
		/// Read by RunnerState.Awake to give each state its Runner.
		/// </summary>
		public Runner	Runner { get { return _runner; } }

		private Sellaria_EventReceiver 	_eventReceiver;
		private Runner 				_runner;
	}	
}
