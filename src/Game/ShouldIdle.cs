/*
 * Fielder condition that allows idling only when nothing else claims the fielder, such as a
 * pending throw, movement, a steal, a play on runners, a shuffle step or a catch.
 */
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

namespace Game
{
    [TaskCategory("Fielder/Conditions")]
    [TaskDescription("Is the fielder allowed to enter an idle state")]
    public class ShouldIdle : AbstractFielderConditional
    {
        public override TaskStatus OnUpdate()
        {
            // && binds tighter than ||, so each of the first three lines needs both halves true.
            // For example, a throw location with ThrowType None does not block idling. Not playing
            // a running-tagged animation does block it.
            if (_fielder.ThrowLocation != eThrowLocation.ke_None && _fielder.ThrowType != eThrowType.None
                || _fielder.FielderBT.MovementType == eMovementType.UserInput && _fielder.FielderBT.GetImpulse() != Vector3.zero
                || _fielder.IsAIControlled() == true && _fielder.FielderBT.MovementType != eMovementType.None
                || ManagerSingleton<BallGameModel>.Instance.StealAttemptOngoing
                || _fielder.ShouldMakePlayOnRunners
                || _fielder.IsShuffleStep
                || _fielder.IsAnimPlaying(DefAnimHelper.RunningStateTagHash) == false
                || _fielder.IsCatching
                || _fielder.FielderBT.GetCatchData() != null)
            {
                // Any blocking condition clears ShouldMakePlayOnRunners, even when another
                // condition caused the failure.
                _fielder.ShouldMakePlayOnRunners = false;
                return TaskStatus.Failure;
            }

            return TaskStatus.Success;
        }
    }
}
