/*
 * Behavior-tree action that turns the fielder on the spot toward a ball they do not own when it is
 * outside their look-at angle. OnUpdate chooses a 90 or 180 degree turn, signed by handedness and
 * side, and keeps Running while the turn animation plays. It succeeds when the fielder gets
 * catches, and fails when no turn is needed. OnEnd turns off root motion and settles the fielder
 * into plain or loaded locomotion.
 */
using BehaviorDesigner.Runtime.Tasks;
using GameFramework;
using UnityEngine;

namespace Game
{
    [TaskDescription("Play the turn animation")]
    [TaskCategory("Fielder/Animations")]
    public class TurnAnimAction : AbstractFielderAction
    {
        #region Private Members
        /// <summary>
        /// Target angles at or above this value in degrees get a 180 degree turn instead of a 90
        /// degree turn.
        /// </summary>
        private const float FULL_TURN_THRESHOLD = 135f;

        #endregion Private Members
        #region Constructor / Destructor
        public TurnAnimAction() : base() {}

        #endregion Constructor / Destructor
        #region Public Methods
        public override void OnStart()
        {
            base.OnStart();
            _fielder.SetIdle();
            _fielder.SendMovementValuesToMovementManager();
        }

        public override TaskStatus OnUpdate()
        {
            // A turn already in progress is only watched here; no new turn angle is chosen until
            // the animation stops.
            if(_fielder.IsAnimPlaying(DefAnimHelper.TankTurnHash))
            {
                // Having catches ends the turn early so the fielder can face the ball and go after
                // it.
                if(_fielder.HasCatches)
                {
                    // NOTE: Reset flag and return to locomotion.
                    _fielder.Mecanim.SetBool(DefAnimHelper.IsTankTurn, false);
                    _fielder.PlayAnim(DefAnimHelper.AnimType.LocomotionStateInstant);
                    _fielder.FaceTarget(ManagerSingleton<BallGameModel>.Instance.Baseball);
                    return TaskStatus.Success;
                }

                return TaskStatus.Running;
            }

            // A turn is considered only while the ball is in a state other than None, is held by
            // someone else, and the fielder has no catches.
            if(ManagerSingleton<BallGameModel>.Instance.Baseball.CurrentState != Baseball.BallState.None && 
                ManagerSingleton<BallGameModel>.Instance.Baseball.Owner != _fielder && 
                !_fielder.HasCatches)
            {
                var angle = Vector2.Angle(_fielder.transform.forward.ToVector2XZ(),
                    ManagerSingleton<BallGameModel>.Instance.Baseball.GetXZPosition() - _fielder.GetXZPosition());

                if(Mathf.Abs(angle) >= _fielder.GetMaxLookAtAngle())
                {
                    float newAngle;
                    Vector2 vecToTarget;
                    // The best catcher's catch position, when a best catcher exists, is used in
                    // place of the ball's position for both the turn size and the turn side.
                    if(ManagerSingleton<BallGameModel>.Instance.BestCatcher != null)
                    {
                        vecToTarget = (ManagerSingleton<BallGameModel>.Instance.BestCatcher.GetBestCatchPosition().ToVector2XZ() - _fielder.GetXZPosition()).normalized;
                        newAngle = Vector2.Angle(_fielder.transform.forward.ToVector2XZ(), vecToTarget);
                    }
                    else
                    {
                        vecToTarget = (ManagerSingleton<BallGameModel>.Instance.Baseball.GetXZPosition() - _fielder.GetXZPosition()).normalized;
                        newAngle = angle;
                    }
                    
                    int turnAngle;
                    if (newAngle >= FULL_TURN_THRESHOLD)
                    {
                        turnAngle = 180;

                    }
                    else
                    {
                        turnAngle = 90;
                    }

                    // Both flips apply together. A right-hander with a target at 150 degrees on
                    // the left turns -180. A left-hander with a target on the left gets -90 and
                    // then 90.
                    if(!_fielder.RightHanded)
                    {
                        turnAngle = -turnAngle;
                    }

                    // A negative dot product with the fielder's right vector means the target is
                    // on the left.
                    if (Vector2.Dot(_fielder.transform.right.ToVector2XZ(), vecToTarget) < 0)
                    {
                        turnAngle = -turnAngle;
                    }

                    _fielder.Mecanim.SetInt(DefAnimHelper.iTurnAngle, turnAngle);
                    _fielder.Mecanim.applyRootMotion = true;
                    _fielder.PlayAnim(DefAnimHelper.AnimType.TankTurn);
                    return TaskStatus.Running;
                }
            }
            return TaskStatus.Failure;
        }

        /// <summary>
        /// Animation is replayed only when the fielder is not already in the locomotion state that
        /// matches whether they hold the ball.
        /// </summary>
        public override void OnEnd()
        {
            _fielder.Mecanim.applyRootMotion = false;
            if(!_fielder.HasBall)
            {
                if(!_fielder.IsAnimStatePlaying(DefAnimHelper.LocomotionStateHash))
                {
                    _fielder.PlayAnim(DefAnimHelper.AnimType.LocomotionState);
                }
            }
            else
            {
                if(!_fielder.IsAnimStatePlaying(DefAnimHelper.LoadedLocomotionStateHash))
                {
                    _fielder.PlayAnim(DefAnimHelper.AnimType.LoadedLocomotionState);
                }
            }
        }
        #endregion Public Methods
    }
}
