/*
 * Base umpire state that caches the owning state machine's Umpire in Awake.
 */
namespace Game
{
    public class UmpireState : State
    {
        protected Umpire _umpire;

        protected virtual void Awake()
        {
            _umpire = (GetSM() as UmpireStateMachine).Umpire;
        }
    }
}
