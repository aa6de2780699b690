/*
 * Call-making umpire state. On entry it copies the umpire's pending call, clears it on the umpire
 * and plays that call's animation. Execute only checks state machine transitions, returning true
 * when one fires.
 */
namespace Game
{
    public class UmpireStateMakeCall : UmpireState
    {
        eUmpireCall _currentCall;

        public override bool In()
        {
            bool baseIn = base.In();

            _umpire.State = Umpire.eUmpireState.MakeCall;

            _currentCall = _umpire.NextCall;
            _umpire.ClearCall();

            _umpire.PlayAnim(_currentCall.GetAnim());

            return baseIn;
        }

        public override bool Execute()
        {
            bool baseExecute = base.Execute();

            if (GetSM().ExecuteTransitions())
            {
                return true;
            }

            return baseExecute;
        }

        public override void Out()
        {
            base.Out();

        }
    }
}
