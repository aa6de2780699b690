/*
 * Behavior tree fielder action that, on start, sets the fielder idle and then sends the fielder's
 * movement values to its movement manager.
 */
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

namespace Game
{
    [TaskCategory("Fielder/Actions")]
    [TaskDescription("Reset the Fielder Movement manager (Speed)")]
    public class ResetMovementManager : AbstractFielderAction
    {
        /// <inheritdoc/>
        public override void OnStart()
        {
            base.OnStart();
            _fielder.SetIdle();
            _fielder.SendMovementValuesToMovementManager();
        }
    }
}
