/*
 * Succeeds as soon as the simulation's play time reaches the runner's HitByPitchStartTime; no
 * other runner state is checked.
 */
using UnityEngine;

namespace Game       
{ 
    using BehaviorDesigner.Runtime.Tasks;
    using UnityEngine;

    [TaskDescription("Is runner hit by pitch")]
    [TaskCategory("Runner")]
    public class IsRunnerHitByPitch : AbstractRunnerConditional
    {
        public override TaskStatus OnUpdate()
        {
            return ManagerSingleton<SimulationManager>.Instance.CurrentPlayTime >= _runner.HitByPitchStartTime
                ? TaskStatus.Success
                : TaskStatus.Failure;
        }
    }
}
