/*
 * Plays idle and turns the runner toward the next base while tagging up, adding a TagUp replay
 * record when a ReplayManager exists. Each Execute() stops early if ExecuteTransitions(16) reports
 * a transition, and otherwise falls back to the base RunnerState update.
 */
using Game.debug;

namespace Game
{
    public class RunnerStateTag : RunnerState
    {
        public RunnerStateTag()
        {
        }

        public override bool In()
        {
            Runner.PlayAnim(OffAnimHelper.AnimType.IdleState);
            Runner.FaceDirection_XZ(Runner.NextBase.GetPosition() - Runner.GetPosition());
            if (ManagerSingleton<ReplayManager>.Instance != null)
            {
                ManagerSingleton<ReplayManager>.Instance.AddRunnerRecord(Runner, ReplayManager.PlayerActionType.TagUp);
            }
            return true;
        }

        public override bool Execute()
        {
            if (GetSM().ExecuteTransitions(16))
            {
                return true;
            }
            return base.Execute();
        }
    }
}
