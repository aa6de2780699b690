using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;
using Game.debug;

namespace Game
{
    /// <summary>
    /// Runner was hit by the pitch
    ///
    /// Description: Waits until the pitch reaches the runner, then dispatches the hit by pitch.
    /// </summary>
    [TaskCategory("Runner")]
    [TaskDescription("Runner was hit by action")]
    public class RunnerHitByPitchAction : AbstractRunnerAction
    {
        /// <summary>OnStart is called when the Behavior Tree starts running. Use this method if you need to do any initialization</summary>
        public override void OnStart()
        {
            _runner.EnableBat(true);
            if( ReplayManager.Instance != null) 
                ReplayManager.Instance.AddRunnerRecord( _runner, ReplayManager.PlayerActionType.HitByPitch);
        }

        /// <summary>Update is called every frame that the Behavior Tree is running</summary>
        public override TaskStatus OnUpdate()
        {
            float time = ManagerSingleton<SimulationManager>.Instance.CurrentPlayTime;
            // Waits for the impact time on the simulation clock before dispatching the hit, once.
            if (time >= _runner.HitByPitchTime)
            {
                ManagerSingleton<BallGameModel>.Instance.DispatchHitByPitch();
                return TaskStatus.Success;
            }
            return TaskStatus.Running;
        }

        /// <summary>OnEnd is called when the task ends</summary>
        public override void OnEnd()
        {
            // Clearing here resets the hit state even when the task is interrupted before impact.
            _runner.ClearHitByPitch();
        }
    }
}
