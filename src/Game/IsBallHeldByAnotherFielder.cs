/*
 * Fielder condition that succeeds only when the ball has been hit, another fielder owns it, and
 * this fielder is not playing the tank-turn animation and has no catches. If any one check fails,
 * it returns Failure.
 */
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;

namespace Game
{
    [TaskCategory("Fielder/Conditions")]
    [TaskDescription("Check if the ball is held by another fielder and that fielder is not actually tank turning")]
    public class IsBallHeldByAnotherFielder : AbstractFielderConditional
    {
        public override TaskStatus OnUpdate()
        {
            if (ManagerSingleton<BallGameModel>.Instance.WasBallHit &&
                ManagerSingleton<BallGameModel>.Instance.Baseball.Owner != null &&
                ManagerSingleton<BallGameModel>.Instance.Baseball.Owner != _fielder &&
                _fielder.IsAnimPlaying(DefAnimHelper.TankTurnHash) == false
                && _fielder.HasCatches == false)
            {
                return TaskStatus.Success;
            }

            return TaskStatus.Failure;
        }
    }
}
