/*
 * Behavior tree action that copies the movement type held by targetValue into targetVariable and
 * returns Success on every update. The source is read again at each tick, so a changed source is
 * picked up on the next run.
 */
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks.Basic.SharedVariables
{
    [TaskCategory("Basic/SharedVariable")]
    [TaskDescription("Sets the SharedMovementType variable to the specified object. Returns Success.")]
    public class SetSharedMovementType : Action
    {
        [Tooltip("The value to set the SharedMovementType to")]
        public Game.SharedMovementType targetValue;
        [Tooltip("The SharedMovementType to set")]
        [RequiredField]
        public Game.SharedMovementType targetVariable;

        public override TaskStatus OnUpdate()
        {
            targetVariable.Value = targetValue.Value;
            return TaskStatus.Success;
        }

        public override void OnReset()
        {
            // Both the source and the target go back to None.
            targetValue.SetValue(Game.eMovementType.None);
            targetVariable.SetValue(Game.eMovementType.None);
        }
    }
}
