/*
 * Lets a fielder's behaviour tree throw when a throw is already planned, or when the fielder has
 * the ball, the throw transition is ready and no hard turn is still underway. A chosen tag or a
 * rundown throw that is not allowed blocks it.
 */
namespace Game
{
    using BehaviorDesigner.Runtime.Tasks;
    using UnityEngine;

    [TaskDescription("Check if fielder can throw the ball")]
    [TaskCategory("Fielder/Conditionals")]
    public class CanFielderThrowBall : AbstractFielderConditional
    {
        public override TaskStatus OnUpdate()
        {
            // && binds tighter than ||, so this fails for a rundown chaser who may not throw, or
            // whenever a tag has been chosen.
            if (_fielder.IsChasingInRundown && !_fielder.CanThrowDuringRundown || _fielder.FielderBT.GetTagData() != null)
            {
                return TaskStatus.Failure;
            }

            if (_fielder.FielderBT.GetThrowData() != null || (_fielder.HasBall && _fielder.FielderBT.IsThrowTransitionReady() && !IsTurningHard()))
            {
                return TaskStatus.Success;
            }

            return TaskStatus.Failure;
        }

        /// <summary>
        /// True only while the current layer-0 state has the hard-turn tag and no transition has
        /// begun; a next state with a nonzero hash means the turn is already blending out.
        /// </summary>
        private bool IsTurningHard()
        {
            var stateInfo = _fielder.Mecanim.GetCurrentAnimatorStateInfo(0);
            if (stateInfo.tagHash == DefAnimHelper.HardTurnTagHash)
            {
                var nextStateInfo = _fielder.Mecanim.GetNextAnimatorStateInfo(0);
                if (nextStateInfo.fullPathHash != 0)
                {
                    return false;
                }

                return true;
            }

            return false;
        }
    }
}
