using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;

namespace Game
{
    /// <summary>
    /// Runner avoids the pitch 
    ///
    /// Description: The pitch is coming straight to the runner at head level. An avoid-pitch animation is played to move the runner out of the way of the pitch.
    /// </summary>
    public class RunnerAvoidPitchAction : AbstractRunnerAction
    {
        public override void OnStart()
        {
            // Bat shown during the avoid animation and hidden again in OnEnd.
            _runner.EnableBat(true);        // We want to have the baseball bat enabled since he is avoiding it
        }

        public override TaskStatus OnUpdate()
        {
            float time = ManagerSingleton<SimulationManager>.Instance.CurrentPlayTime;
            // Finishes on simulation play time, not frame count, so it stays in step with the
            // pitch.
            if (time >= _runner.AvoidPitchEndTime)
            {
                return TaskStatus.Success;
            }
            return TaskStatus.Running;
        }

        public override void OnEnd()
        {
            // Clears the avoid-pitch state before hiding the bat.
            _runner.ClearAvoidPitch();

            _runner.EnableBat(false);
        }
    }
}
