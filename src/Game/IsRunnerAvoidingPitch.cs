/*
 * Succeeds once the runner has an avoid-pitch type set and the simulation's play time has reached
 * the runner's avoid start time.
 */
namespace Game
{
    using BehaviorDesigner.Runtime.Tasks;

    [TaskDescription("Is Runner avoiding a pitch")]
    [TaskCategory("Runner")]
    public class IsRunnerAvoidingPitch : AbstractRunnerConditional
    {
        public override TaskStatus OnUpdate()
        {
            return _runner.AvoidPitchType != Runner.eAvoidPitchType.None && ManagerSingleton<SimulationManager>.Instance.CurrentPlayTime >= _runner.AvoidPitchStartTime
                ? TaskStatus.Success
                : TaskStatus.Failure;
        }
    }
}
