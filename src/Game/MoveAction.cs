/*
 * Moves a fielder each tick along the behavior tree's normalized impulse at the tree's target
 * speed, capped by the player's input speed when the fielder is focused. The position is then
 * flattened to the ground and movement values are fed back to the tree. With no impulse the task
 * fails, except for a focused fielder without the ball, who keeps succeeding.
 */
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;
using GameFramework;
using BehaviorDesigner.Runtime;

namespace Game
{
    [TaskCategory("Fielder/Movement")]
    [TaskDescription("Movement for the CharacterController (User)")]
    public class MoveAction : AbstractFielderAction
    {
        public bool DisableDecel { get; set; }

        private GameObject prevGameObject;

        public SharedVector3 motion;

        private Vector3 _lastMoveDirection;



        public override void OnAwake()
        {
            base.OnAwake();
            if (_fielder.gameObject != prevGameObject)
            {
                prevGameObject = _fielder.gameObject;
            }
        }



        public override TaskStatus OnUpdate()
        {
            // Locomotion animation starts only when the fielder lacks the ball and no
            // running-tagged animation is already playing.
            if (!_fielder.HasBall && !_fielder.IsAnimPlaying(CommonAnimHelper.RunningStateTagHash)) 
                _fielder.PlayAnim(DefAnimHelper.AnimType.LocomotionStateInstant);

            float moveSpeed = _fielder.FielderBT.GetTargetMovingSpeed();
            if (_fielder.IsFocused)
            {
                // Input speed can only lower the speed: for example, a tree speed of 6 and an
                // input of 4 give 4.
                if (_fielder.FielderController.InputSpeed < moveSpeed)
                {
                    moveSpeed = _fielder.FielderController.InputSpeed;
                }
            }

            _fielder.MovingSpeed = moveSpeed;
            _fielder.MovementManager.MoveSpeed = moveSpeed;

            var impulse = _fielder.FielderBT.GetImpulse().normalized;
            _fielder.MovementManager.MoveDirection = impulse;
            _fielder.MovementManager.UpdateMovement(Time.deltaTime);
            
            // Y is zeroed after each movement step so the fielder stays on the ground plane.
            _fielder.SetPosition(_fielder.GetPosition().WithY(0.0f));
            _fielder.SendMovementValuesToBehaviorTree();

            if (impulse == Vector3.zero)
            {
                if (!_fielder.IsFocused || (_fielder.IsFocused && _fielder.HasBall))
                {
                    return TaskStatus.Failure;
                }
            }

            return TaskStatus.Success;
        }

        public override void OnReset()
        {
            motion = Vector3.zero;
        }
    }
}
