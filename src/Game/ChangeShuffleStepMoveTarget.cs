/*
 * On start, and only for infielders, switches the fielder into shuffle-step movement toward the
 * shared AimForShuffleStepDestination at the configured shuffle speed.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;
using GameFramework;

namespace Game
{
    /// <summary>
    /// Action for Changing ShuffleSteps destination.
    /// </summary>
    [TaskCategory("Fielder/Actions")]
    [TaskDescription("Return success when the delays are over")]
    public class ChangeShuffleStepMoveTarget : AbstractFielderAction
    {
        public override void OnStart()
        {
            // Set Move Destination when Fielder's area is Infield.
            if(_fielder.IsInfielder())
            {
                var destination = (SharedVector3)Owner.GetVariable(FielderBT.eVariableNameIndex.AimForShuffleStepDestination.ToString());
                // A zero vector counts as no destination, so the fielder's movement is left as it
                // was.
                if(destination != null && !destination.Value.IsZero())
                {
                    _fielder.SetShuffleStep(true);
                    _fielder.FielderBT.SetTargetMovingSpeed(ManagerSingleton<BallGameModel>.Instance.AttributeContext.ShuffleStepMoveSpeed);
                    _fielder.FielderBT.SetMovementToPosition(destination.Value);

                    destination = Vector3.zero;
                }
            }
        }

        /// <summary>
        /// Returns Failure on every tick; all the work happens in OnStart.
        /// </summary>
        public override TaskStatus OnUpdate()
        {
            return TaskStatus.Failure;
        }
    }
}
