/*
 * Turns a fielder with catches who is ready to throw toward the ball when its facing is more than
 * 5 degrees off, and succeeds only when it turns.
 */
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;
using GameFramework;

namespace Game
{
    [TaskDescription("Face the BestCatcher towards the ball, do not tank turn if you're about to catch the ball")]
    [TaskCategory("Fielder/Action")]
    public class FaceBallForCatch : AbstractFielderAction
    {
        public override TaskStatus OnUpdate()
        {
            Baseball ball = ManagerSingleton<BallGameModel>.Instance.Baseball;

            // All three must hold; a missing ball also makes the task fail.
            if ( _fielder.HasCatches == true &&
                _fielder.FielderBT.IsThrowTransitionReady() &&
                ball != null )
            {
                var dirToBall = ball.GetXZPosition() - _fielder.GetXZPosition();
                var transformForward = _fielder.transform.forward.ToVector2XZ();
                var ballDeltaDegrees = Vector2.Angle(transformForward, dirToBall);

                // Within 5 degrees, the task fails without turning.
                if(ballDeltaDegrees > 5f)
                {
                    _fielder.FaceTarget(ball);
                    return TaskStatus.Success;
                }
            }

            return TaskStatus.Failure;
        }
    }

}
