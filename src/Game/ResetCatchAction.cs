/*
 * Behavior tree fielder action whose only work, done on start, is calling ResetCatches on the
 * fielder.
 */
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

namespace Game
{
    [TaskCategory("Fielder/Actions")]
    [TaskDescription("Reset the Fielder Catches")]
    public class ResetCatchAction : AbstractFielderAction
    {
        /// <inheritdoc/>
        public override void OnStart()
        {
            base.OnStart();
            _fielder.ResetCatches();
        }
    }
}
