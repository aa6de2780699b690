/*
 * Behavior tree action that copies the branch type held by targetValue into targetVariable and
 * returns Success on every update. The source is read again at each tick, so a changed source is
 * picked up on the next run.
 */
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks.Basic.SharedVariables
{
    [TaskCategory("Basic/SharedVariable")]
    [TaskDescription("Sets the SharedBranchType variable to the specified object. Returns Success.")]
    public class SetSharedBranchType : Action
    {
        [Tooltip("The value to set the SharedBranchType to")]
        public Game.SharedBranchType targetValue;
        [Tooltip("The SharedBranchType to set")]
        [RequiredField]
        public Game.SharedBranchType targetVariable;

        public override TaskStatus OnUpdate()
        {
            targetVariable.Value = targetValue.Value;
            return TaskStatus.Success;
        }

        public override void OnReset()
        {
            // Both the source and the target go back to Undefined.
            targetValue.SetValue(Game.eBTBranchType.Undefined);
            targetVariable.SetValue(Game.eBTBranchType.Undefined);
        }
    }
}
