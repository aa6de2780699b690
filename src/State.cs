using System;
using UnityEngine;

/// <summary>
/// A state is a specific, customized behavior
/// </summary>
public abstract class State : MonoBehaviour
{
	/// Enter state, called by state machine
    public virtual bool In() { return false; }

	/// Execute state, called by state machine
	/// returns true if current state performed some action
	/// false otherwise
    public virtual bool Execute() { return true; }

    /// Exit state, called by state machine
    public virtual void Out() { }

	/// <summary>
	/// Full type name, including any namespace.
	/// </summary>
	public string GetStateName() { return this.GetType().ToString(); }
	
	// Cache the pointer to the state machine
	private StateMachine _SM;

	/// State flags, internal variable for state management
	protected Flags mo_stateFlags = new Flags();

	/// Public Accessors to the state machine, uses the cached variable if
	/// has been set, else looks for the state machine on this GameObject
	private StateMachine SM
	{
		get { return GetSM(); }
	}

    /// <summary>
    /// Looked up on the same GameObject and cached. While none is found, the lookup is retried on
    /// every call.
    /// </summary>
    protected StateMachine GetSM()
    {
        if (_SM == null)
        {
            _SM = (StateMachine)GetComponent(typeof(StateMachine));
        }

        return _SM;
    }

    /// <summary>
    /// The machine calls this just before In(), so flags never carry over between activations.
    /// </summary>
    public virtual void ResetState()
    {
        mo_stateFlags.ClearAllFlags();
    }
}
