/*
 * Condition that returns Success exactly while the ball game model reports FieldingMode, and
 * Failure otherwise.
 */
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;

namespace Game
{
    [TaskCategory("Fielder")]
    [TaskDescription("Returns success if the play is active. Otherwise, failure.")]
    public class IsPlayActive : Conditional
    {
        public override TaskStatus OnUpdate()
        {
            return ManagerSingleton<BallGameModel>.Instance.FieldingMode ? TaskStatus.Success : TaskStatus.Failure;
        }
    }
}
