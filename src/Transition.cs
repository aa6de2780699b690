/*
 * Describes a move from one state type to another, guarded by a Validate delegate that is
 * evaluated against a Context bundling the state machine and the origin state.
 */
using System;
using UnityEngine;

/// <summary>
/// Transition between tew state
/// </summary>
public class Transition
{
    public delegate bool Validate(Context context);

    public Type OriginState
    {
        get;
        // Setters are protected, so only derived transitions can change the endpoint types after
        // construction.
        protected set;
    }

    public Type DestinationState
    {
        get;
        protected set;
    }

    private Validate validate;

    public Transition(Type originState, Type destinationState, Validate validate)
    {
        OriginState = originState;
        DestinationState = destinationState;

        this.validate = validate;
    }

    /// <summary>
    /// Invokes the delegate directly; a null delegate throws here.
    /// </summary>
    public bool IsValid(Context context)
    {
        return validate(context);
    }

    /// <summary>
    /// Carries what a Validate delegate gets to inspect: the machine and the state being left.
    /// </summary>
    public class Context
    {
        public StateMachine Statemachine
        {
            get;
            protected set;
        }

        public State Origin
        {
            get;
            protected set;
        }

        public Context(StateMachine statemachine, State origin)
        {
            Statemachine = statemachine;
            Origin = origin;
        }
    }
}
