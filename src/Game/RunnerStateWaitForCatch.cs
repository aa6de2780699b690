/*
 * Zeroes the runner's running animation speed on entry and adds a WaitForCatch replay record when
 * a ReplayManager exists. Each Execute() returns true once ExecuteTransitions(16) fires, and
 * otherwise runs the base update.
 */
using Game.debug;

namespace Game
{
    public class RunnerStateWaitForCatch : RunnerState
    {
        public RunnerStateWaitForCatch()
        {
        }

        public override bool In()
        {
            Runner.SetRunningAnimationSpeed(0f);
            if (ManagerSingleton<ReplayManager>.Instance != null)
            {
                ManagerSingleton<ReplayManager>.Instance.AddRunnerRecord(Runner, ReplayManager.PlayerActionType.WaitForCatch);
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
