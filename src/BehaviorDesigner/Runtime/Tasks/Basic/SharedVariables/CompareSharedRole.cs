/*
 * Behavior tree condition that compares two shared role variables and returns Success when their
 * values are equal, Failure otherwise. No state is kept between updates.
 */
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks.Basic.SharedVariables
{
    [TaskCategory("Basic/SharedVariable")]
    [TaskDescription("Returns success if the variable value is equal to the compareTo value.")]
    public class CompareSharedRole : Conditional
    {
        [Tooltip("The first variable to compare")]
        public Game.SharedRole variable;
        [Tooltip("The variable to compare to")]
        public Game.SharedRole compareTo;

        public override TaskStatus OnUpdate()
        {
            return variable.Value.Equals(compareTo.Value) ? TaskStatus.Success : TaskStatus.Failure;
        }

        public override void OnReset()
        {
            // Both sides are set to None, so right after a reset the comparison is equal and the
            // task succeeds.
            variable.SetValue(Game.eRole.None);
            compareTo.SetValue(Game.eRole.None);
        }
    }
}
