using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

/// <summary>
/// A BaseStateMachine implement specific transition logic codes.
/// A to-be State machine should derive from BaseStateMachine, and implement the CheckTransition
/// class to provide user-defined state transition conditions
/// </summary>
public abstract class StateMachine : MonoBehaviour 
{
    public delegate void OnTransition(int transitionId, State previousState, State nextState);

    protected OnTransition onTransition;

    private State _currentState = null;

    private State _nextState = null;

    private State _lastState = null;

    private State _executingState = null;

    /// <summary>
    /// The current state of the machine, set at the startup of the machine
    /// </summary>
    [SerializeField]
    private State mb_startState = null;

    [SerializeField]
    private bool mb_ManualMode = false;
    [SerializeField]
    private bool mb_Debug = false;
    [SerializeField]
    private bool mb_DebugStateChanges = false;

	private bool _enableUpdate = false;
    private bool _isStarted = false;
    private bool _isStarting = false;
	private bool _pauseUpdate = false;
	
	// Internal variables to acclerate the search without "new" allocations
	private System.Type currentStateType = null;
	private int[] transitionsFromCurrent = null;
	
	// Added to improve the runtime speed
	private float _deltaTime = 0.0f;

    public float DeltaTime
	{
        get 
		{
            return _deltaTime;
        }
    }

    protected abstract void CreateTransitions();

    /// <summary>
    /// Man custom transition class should override this function to
    /// to specify under what condition the transition should teak place
    /// </summary>
    /// <param name="au16_TransitionID"></param>
    /// <returns></returns>
    public abstract bool CheckAndExecuteTransition(int au16_TransitionID);

    #region Reconnection

    // Transitions validate between two states
    protected Dictionary<Type, int[]> transitions = new Dictionary<Type,int[]>();

    #endregion

    #region Inspector mutables

    [SerializeField]
    private bool mb_AutoStartStateMachine = true;

    [SerializeField]
    private bool mb_EnableStateChange = true;
	
	// The current state name, for inspector debug purpose
	[SerializeField]
	private string m_CurrentStateName = string.Empty;

    #endregion

	// Every state machine derived from this base class has a action state
	// detailing in under which state does this action should be performed
	protected UInt32 mu32_AvailableAction = UInt32.MaxValue;
	
	// Awake
    protected virtual void Awake()
	{
        _isStarted = false;

        CreateTransitions();
    }

    protected void SetTransitions<StateT>(params int[] transitionEnums) where StateT : State
    {
        int[] transitions = new int[transitionEnums.Length];

        for (int iEnergyBonus = 0; iEnergyBonus < transitionEnums.Length; iEnergyBonus++)
        {
            transitions[iEnergyBonus] = transitionEnums[iEnergyBonus];
        }

        this.transitions[typeof(StateT)] = transitions;
    }

    protected virtual void Start()
	{
        if (mb_AutoStartStateMachine)
        {
            StartStateMachine();
        }
    }   

    protected virtual void OnDestroy()
    {

    }

	public bool IsStarted()
	{
        return _enableUpdate;
    }

    /// <summary>
    /// Start the StateMachine
    /// </summary>
    public virtual void StartStateMachine()
    {
        _enableUpdate = true;
        _currentState = null;
        _lastState = null;
        _nextState = mb_startState;
        _isStarted = false;
        _isStarting = true;
    }

    /// <summary>
    /// Stop the state machine and force the current state to be destroyed
    /// </summary>
    public virtual void StopStateMachine()
    {
        _enableUpdate = false;
        _isStarted = false;
        _isStarting = false;

        if (_currentState != null)
        {
            State current = _currentState;
            _currentState = null;
            _nextState = null;
            _lastState = null;

            current.Out();
        }
    }

    /// <summary>
    /// Stop and start the state machine
    /// </summary>
    public void RestartStateMachine()
    {
        StopStateMachine();
        StartStateMachine();
    }

    /// <summary>
    /// Set the start state used when the state machine is enabled
    /// </summary>
    public void SetStartState(Type type)
    {
        mb_startState = (State)GetComponent(type);
    }

    /// <summary>
    /// Set the start state used when the state machine is enabled
    /// </summary>
    public void SetStartState<StateT>() where StateT : State
    {
        SetStartState(typeof(StateT));
    }

    protected virtual void Update()
    {
		if (mb_ManualMode == false)
		{
				Execute(Time.deltaTime);
			}
	}

    public virtual void Execute(float deltaTime)
    {
        if (_pauseUpdate || !_enableUpdate)
        {
            return;
        }
        
        _deltaTime = deltaTime;
        HandleStateChange();
    }

    /// <summary>
	/// Update the currentState
    /// </summary>
    private void HandleStateChange()
    {
        if (_isStarting)
        {
            ChangeState(mb_startState);
            _isStarting = false;
            _isStarted = true;
        }

        do
        {
            // Check for a state change
            if (_nextState != null)
            {
                // If there was an old state, call it's out function
                if (_currentState != null)
                {
                    _currentState.Out();
                }

                // Display the name of the last and new state, useful for debug output
                if (mb_DebugStateChanges)
                {
                    Debug.Log(string.Format("{0} -> {1} \n", _currentState, _nextState));
                }

                // Assign the new last state, and the current state
                // This helps in transitional states which always return to the last state
                _lastState = _currentState;
                _currentState = _nextState;
                _nextState = null;

                _currentState.ResetState();
                // Call the first state's "In" function
                bool entered = _currentState.In();

                // A state change requested from "In" is handled immediately
                if (_nextState != null)
                {
                    continue;
                }

                if (!entered)
                {
                    return;
                }
            }

            // Execute the currentState's update function

            if (_currentState != null)
            {
                ExecuteCurrentState();
            }
		} 
        // Is there a new state that was set?  If so loop back immediately
        while (_nextState != null);
	}

    private void ExecuteCurrentState()
    {
        _currentState.Execute();
    }

    public void EnableUpdate(bool enable) { _enableUpdate = enable; }
	
	/// <summary>
	/// Avoid the statemachine to execute another state
	/// until unPaused...
	/// </summary>
	/// <param name="pause"></param>
	public void PauseUpdate(bool pause) { _pauseUpdate = pause; }

    /// <summary>
	/// Check if transition to another state can be applied
    /// </summary>
    private bool CheckForTransition()
	{
		bool lb_NewTransitionFound = false;

		_executingState = GetCurrentState();
		if(_executingState != null)
		{
			currentStateType = _executingState.GetType();

			bool bTransitionFound = transitions.TryGetValue(currentStateType, out transitionsFromCurrent);
			
			if (bTransitionFound == true)
			{
				int n = transitionsFromCurrent.Length;

				for (int i = 0 ; i < n ; i++)
				{
					if (CheckAndExecuteTransition(transitionsFromCurrent[i]))
					{
						lb_NewTransitionFound = true;
						break;
					}
				}
			}
		}
		
		// Reset the internal variables to acclerate the search without "new" allocations
		_executingState = null;
		currentStateType = null;
		transitionsFromCurrent = null;

        return lb_NewTransitionFound;
	}

    /// <summary>
    /// Manual method to execute when the transitions should be checked.
	/// Avoid unnecessary Check to occur
    /// This will normally force a check of the transition to new states from the current state
    /// </summary>
    public bool ExecuteTransitions()
	{
		return CheckForTransition();
	}
	
	/// <summary>
    /// Forces a local check on the transition to new states from the current state
    /// Based on which action the current state supports.
    /// </summary>
    public bool ExecuteTransitions(UInt32 au32_transitionsToCheck)
	{
		// Only check for transition that can happened according to current state
		au32_transitionsToCheck &= mu32_AvailableAction;
		
		// Execute all transitions based on the army of ONE bits
		for (int i = 0 ; i < 32 ; ++i)
		{
			bool executeCheckTransition = Convert.ToBoolean((au32_transitionsToCheck >> i) & 1);
			if (executeCheckTransition)
			{
				if (CheckAndExecuteTransition(1 << i))
				{
					return true;
				}
            }
        }

        return false;
    }
	
	/// <summary>
	/// Call the Transition function - helper method to change the state and call onTransition if there is any
	/// </summary>
	/// <typeparam name="StateT"></typeparam>
	/// <param name="transitionId"></param>
	protected bool Transition<StateT>(int transitionId) where StateT : State
	{
		State lo_CurNextState = GetCurrentState();
		
		bool lb_StateHasChanged = ChangeState<StateT>();
		if (lb_StateHasChanged)
		{
			State lo_NewNextState = GetNextState();
			
			if( onTransition != null )
			{
				onTransition( transitionId, lo_CurNextState, lo_NewNextState );
			}
		}
		
		return lb_StateHasChanged;
	}
	
	public bool ChangeState<StateT>() where StateT : State
    {
        return ChangeState(typeof(StateT));
    }

    public bool ChangeState(Type type)
    {
        if (mb_EnableStateChange)
        {
            State state = (State)GetComponent(type);

            if (state != null)
            {
                _nextState = state;

				m_CurrentStateName = _nextState.GetStateName();

				return true;
            }
        }

        return false;
    }

    public bool ChangeState(State state)
    {
        if (mb_EnableStateChange && state != null)
        {
            _nextState = state;

			m_CurrentStateName = _nextState.GetStateName();

			return true;
        }

        return false;
    }

	public State GetCurrentState() { return _currentState; }
    public State GetNextState() { return _nextState; }
	public State GetLastState() { return _lastState; }

	/// <summary>
	/// Restart State Machine
	/// </summary>
	public virtual void Reset()
	{
		if (_currentState != null)
		{
			_currentState.Out();
			_currentState = null;
		}

		ChangeState(mb_startState);
	}

	/// <summary>
	/// Debug function
	/// </summary>
	/// <param name="asz_debugString"></param>
	public void SMDebug(string asz_debugString)
	{
		if (mb_Debug)
		{
			Debug.Log(string.Format("{0}\n", asz_debugString));	
		}
	}  

    /// <summary>
    /// OnTransition
    /// Register a delegate to get waited when a state transition occurs
    /// </summary>
    public void AddOnTransition(OnTransition onTransition)
    {
        this.onTransition += onTransition;
    }

    /// <summary>
    /// RemoveOnTransition
    /// Remove a delegat to get waited when a state transition occurs
    /// </summary>
    public void RemoveOnTransition(OnTransition onTransition)
    {
        this.onTransition -= onTransition;
    }
}
