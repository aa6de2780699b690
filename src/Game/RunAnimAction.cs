/*
 * Drives a fielder's locomotion animation while the fielder moves. OnStart turns root motion off,
 * sets the running look-at and starts the locomotion state, unless the fielder has the ball, is
 * already in it, or is shuffle-stepping. Each update sends the tree's move speed to the animator
 * and flags the idle timing for a reset, which IdleAnimAction reads. During a shuffle step it
 * faces the ball and feeds a local direction to the shuffle animation.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using GameFramework;

namespace Game
{
    [TaskDescription("Play the run animation")]
    [TaskCategory("Fielder/Animations")]
    public class RunAnimAction : AbstractFielderAction
    {
        public override void OnStart()
        {						
            _fielder.Mecanim.applyRootMotion = false;
            
            _fielder.SetLookAtParams(PlayerCommon.eLookAtParameters.FielderRunning);
            
            if (!_fielder.HasBall && !_fielder.IsAnimStatePlaying(DefAnimHelper.LocomotionStateHash) &&
                !_fielder.IsShuffleStep )
            {
                _fielder.PlayAnim(DefAnimHelper.AnimType.LocomotionState);
            }
        }
        
        public override TaskStatus OnUpdate()
        {
            float currentMoveSpeed = _fielder.FielderBT.GetCurrentMoveSpeed();
            _fielder.SetRunningAnimationSpeed(currentMoveSpeed);
            _fielder.FielderBT.SetNeedToUpdateIdleTime(true);

            if (_fielder.IsShuffleStep)
            {
                _fielder.FaceDirection_XZ( BallGameModel.Instance.Baseball.GetPosition() - _fielder.GetPosition());
                
                Vector2 moveSpeed2d;
                // A zero speed gives a zero vector and skips the division by the target speed.
                if (currentMoveSpeed == 0.0f)
                {
                    moveSpeed2d = Vector2.zero;
                }
                else
                {
                    // The world move direction is turned into the fielder's own frame, flattened
                    // to XZ, and divided by the target speed.
                    moveSpeed2d = _fielder.transform.InverseTransformVector(
                        _fielder.FielderBT.GetCurrentMoveDirection().WithY(0.0f)).ToVector2XZ();
                    moveSpeed2d /= _fielder.FielderBT.GetTargetMovingSpeed();
                }
                
                _fielder.UpdateShuffleStepAnimation(moveSpeed2d);
            }
            
            return TaskStatus.Success;
        }
    }

}
