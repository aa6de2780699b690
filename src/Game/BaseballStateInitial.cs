/*
 * Idle baseball state whose frame step only tries the state machine's transitions, falling back to
 * the base Execute when none fires.
 */
namespace Game
{
    using UnityEngine;

    [RequireComponent(typeof(BaseballStateMachine))]
    public class BaseballStateInitial : State
    {
        public override bool Execute()
        {
            if (GetSM().ExecuteTransitions())
            {
                return true;
            }
            return base.Execute();
        }
    }
}
