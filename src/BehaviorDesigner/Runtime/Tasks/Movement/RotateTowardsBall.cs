/*
 * Behavior tree task that turns the fielder toward the baseball. At start it makes the ball's
 * transform the inherited rotation target. Each update it rotates toward the look rotation from
 * Target() by at most maxLookAtRotationDelta degrees per second, scaled by frame time, and
 * succeeds once it is within rotationEpsilon degrees. On end it clears the fielder's turning
 * animation flag.
 */
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks.Movement
{
    [TaskCategory("Movement")]
    [TaskIcon("Assets/Behavior Designer Movement/Editor/Icons/{SkinColor}RotateTowardsIcon.png")]
    [TaskDescription("Rotates towards the ball. Time independent adaptation of BehaviorDesigner.Runtime.Tasks.Movement.RotateTowards")]
    public class RotateTowardsBall : RotateTowards
    {
        Game.Fielder _fielder;

        /// <inheritdoc />
        public override void OnAwake()
        {
            base.OnAwake();
            // Cached once here because OnEnd uses the Fielder's animator without a null check, so
            // the game object must carry a Game.Fielder.
            _fielder = this.gameObject.GetComponent<Game.Fielder>();
        }

        public override void OnStart()
        {
            // Assigned before base.OnStart runs, so the base start already sees the ball as the
            // target.
            targetTransform = (SharedTransform) ManagerSingleton<Game.BallGameModel>.Instance.Baseball.transform;
            base.OnStart();
        }

        /// <inheritdoc />
        public override TaskStatus OnUpdate()
        {
            Quaternion lookAtRotation = Target();
            if (Quaternion.Angle(transform.rotation, lookAtRotation) < rotationEpsilon.Value) {
                return TaskStatus.Success;
            }

            // Example: with maxLookAtRotationDelta 90 and a 0.02 s frame, this frame turns at most
            // 1.8 degrees, which keeps the turn rate per second independent of frame rate.
            transform.rotation = Quaternion.RotateTowards(transform.rotation, lookAtRotation, maxLookAtRotationDelta.Value * Time.deltaTime);
            return TaskStatus.Running;
        }

        /// <summary>
        /// Roll back IsTurning
        /// </summary>
        public override void OnEnd()
        {
            _fielder.Mecanim.SetBool(Game.DefAnimHelper.IsTurning, false);
        }
    }
}
