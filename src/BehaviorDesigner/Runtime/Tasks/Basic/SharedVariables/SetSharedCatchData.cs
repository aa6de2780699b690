/*
 * Behavior tree action that copies the catch data held by targetValue into targetVariable and
 * returns Success on every update.
 */
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks.Basic.SharedVariables
{
    [TaskCategory("Basic/SharedVariable")]
    [TaskDescription("Sets the SharedCatchData variable to the specified object. Returns Success.")]
    public class SetSharedCatchData : Action
    {
        [Tooltip("The value to set the SharedCatchData to")]
        public Game.SharedCatchData targetValue;
        [Tooltip("The SharedCatchData to set")]
        [RequiredField]
        public Game.SharedCatchData targetVariable;

        public override TaskStatus OnUpdate()
        {
            targetVariable.Value = targetValue.Value;
            return TaskStatus.Success;
        }

        public override void OnReset()
        {
            // Reset clears the two field references, not the values they hold. The shared
            // variables they pointed to keep their contents.
            targetValue = null;
            targetVariable = null;
        }
    }
}
