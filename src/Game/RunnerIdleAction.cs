/*
 * Idle runner task that stops movement and the running animation and keeps status flag 0 set while
 * it runs. It succeeds on every update, first turning the runner toward the ball when the runner
 * is waiting for a catch.
 */
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;

namespace Game
{
    /// <summary>
    /// Runner is idling
    ///
    /// Description: Resets the running animation speed.
    /// </summary>
    [TaskCategory("Runner")]
    [TaskDescription("Runner is idling")]
    public class RunnerIdleAction : AbstractRunnerAction
    {
        public override void OnStart()
        {
            _runner.MovingSpeed = 0;
            _runner.SetRunningAnimationSpeed(0);
            _runner.StatusFlags.SetFlag(0);
            _runner.StatusFlags.ClearFlag(10);
        }
        
        public override TaskStatus OnUpdate()
        {
            if(_runner.IsWaitingForCatch)
            {
                _runner.FaceTarget(ManagerSingleton<BallGameModel>.Instance.Baseball);
            }

            // Succeeds on every update, so the tree never waits on this task.
            return TaskStatus.Success;
        }

        public override void OnEnd()
        {
            _runner.StatusFlags.ClearFlag(0);
        }
    }
}
