// Stand-in for BehaviorDesigner.Runtime.Tasks.Wait (behaviour-tree library): runs for waitTime
// seconds of game time from its start, then succeeds.
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks
{
    public class Wait : Action
    {
        public SharedFloat waitTime = 1f;

        private float _startTime;

        public override void OnStart()
        {
            _startTime = Time.time;
        }

        public override TaskStatus OnUpdate()
        {
            return Time.time - _startTime >= waitTime.Value ? TaskStatus.Success : TaskStatus.Running;
        }
    }
}
