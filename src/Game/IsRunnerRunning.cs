/*
 * Succeeds when the event receiver on the same object reports a Run runner event. The receiver is
 * looked up only once, in OnAwake, so OnUpdate depends on OnAwake having run first.
 */
namespace Game
{
    using BehaviorDesigner.Runtime.Tasks;
    using UnityEngine;

    [TaskDescription("Is the runner running")]
    [TaskCategory("Runner")]
    [RequireComponent(typeof(Sellaria_EventReceiver))]
    public class IsRunnerRunning : AbstractRunnerConditional
    {
        public override void OnAwake()
        {
            base.OnAwake();
            _eventReceiver = GetComponent<Sellaria_EventReceiver>();
        }

        public override TaskStatus OnUpdate()
        {
            return _eventReceiver.CheckEvent<RunnerEventList.eEvents>(RunnerEventList.eEvents.Run) ? TaskStatus.Success : TaskStatus.Failure;
        }

        private Sellaria_EventReceiver _eventReceiver;
    }
}
