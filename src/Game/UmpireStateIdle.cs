/*
 * Idle umpire state. On entry it marks the umpire idle, faces the default direction, drops any
 * fielder to avoid and stops the run animation. Execute returns true when a transition fires,
 * otherwise the base result.
 */
using GameFramework;

namespace Game
{
    public class UmpireStateIdle : UmpireState
    {        
        public override bool In()
        {
            bool baseIn = base.In();

            _umpire.State = Umpire.eUmpireState.Idle;

            _umpire.FaceDirection_XZ(_umpire.DefaultDirection.ToVector3XZ());
            _umpire.ClearFielderToAvoid();
            _umpire.SetRunningAnimationSpeed(0);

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
    }
}
