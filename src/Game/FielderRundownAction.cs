/*
 * Keeps a rundown fielder chasing its runner; every update succeeds, whether or not movement
 * changes.
 */
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

namespace Game
{
    [TaskCategory("Fielder/Actions")]
    [TaskDescription("Perform a rundown")]
    public class FielderRundownAction : AbstractFielderAction
    {
        public override void OnStart()
        {
            base.OnStart();
        }

        public override TaskStatus OnUpdate()
        {
            base.OnUpdate();

            // With no rundown info there is nothing to chase.
            if (_fielder.runDownCoverInfo == null)
            {
                return TaskStatus.Success;
            }
            
            Runner runner = _fielder.runDownCoverInfo.RunDownTarget;

            // Movement is redirected to follow the runner's transform only while the current
            // action is a FielderAction.
            if (_fielder.CurrentAction != null && _fielder.CurrentAction.ActionType == eActionType.FielderAction)
            {
                _fielder.FielderBT.SetMovementToObject(runner.transform);
            }

            return TaskStatus.Success;
        }
    }
}
