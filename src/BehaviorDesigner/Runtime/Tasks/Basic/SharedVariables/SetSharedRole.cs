/*
 * Behavior tree action that copies the role held by targetValue into targetVariable and returns
 * Success on every update.
 */
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks.Basic.SharedVariables
{
    [TaskCategory("Basic/SharedVariable")]
    [TaskDescription("Sets the SetRole variable to the specified object. Returns Success.")]
    public class SetSharedRole : Action
    {
        [Tooltip("The value to set the SetRole to")]
        public Game.SharedRole targetValue;
        [Tooltip("The SetRole to set")]
        [RequiredField]
        public Game.SharedRole targetVariable;

        public override TaskStatus OnUpdate()
        {
            targetVariable.Value = targetValue.Value;
            return TaskStatus.Success;
        }

        public override void OnReset()
        {
            // Both the source and the target go back to eRole.None.
            targetValue.SetValue(Game.eRole.None);
            targetVariable.SetValue(Game.eRole.None);
        }
    }
}
