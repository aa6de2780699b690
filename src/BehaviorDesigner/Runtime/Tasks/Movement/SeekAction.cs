/*
 * Moves a fielder over the Unity NavMesh toward a target that is read again from the fielder's
 * behavior tree on every update, as either a transform's position or a stored point. OnStart and
 * OnEnd halt movement when the movement type is None or UserInput. OnUpdate re-aims the agent and
 * copies its velocity into the fielder's move speed, direction and running animation. EndMovement
 * shuts everything down on arrival or when the agent is off the mesh.
 */
using BehaviorDesigner.Runtime.Tasks;
using BehaviorDesigner.Runtime.Tasks.Movement;
using UnityEngine;
using GameFramework;

namespace BehaviorDesigner.Runtime.Tasks.Movement
{
    [TaskDescription("Seek the target specified using the Unity NavMesh.")]
    [TaskCategory("Fielder/Movement")]
    [HelpURL("http://www.opsive.com/assets/BehaviorDesigner/Movement/documentation.php?id=3")]
    [TaskIcon("Assets/Behavior Designer Movement/Editor/Icons/{SkinColor}SeekIcon.png")]
    public class SeekAction : AbstractFielderNavMeshAgentMovement
    {
        /// <summary>
        /// Refilled from the fielder's behavior tree on each Target call rather than set in the
        /// editor.
        /// </summary>
        private SharedTransform targetTransform;
        private SharedVector3 targetPosition;

        [TooltipAttribute("The agent has arrived when the magnitude is less than this value")]
        public SharedFloat arriveDistance = 0.1f;

        /// <summary>
        /// Last destination handed to the agent.
        /// </summary>
        private Vector3 prevPosition;

        /// <summary>
        /// Sets speed, direction and animation speed to zero, pushes those zeros to the movement
        /// manager, and then disables the agent.
        /// </summary>
        private void EndMovement()
        {
            _fielder.Stop();
            _fielder.CurrentBT.SetCurrentMoveSpeed(0.0f);
            _fielder.CurrentBT.SetCurrentMoveDirection(Vector3.zero);
            _fielder.SendMovementValuesToMovementManager();
            _fielder.SetRunningAnimationSpeed(0.0f);
            navMeshAgent.enabled = false;
        }

        public override void OnEnd()
        {
            var movementType = _fielder.FielderBT.MovementType;
            // Because && binds tighter than ||, the pathPending check guards only the distance
            // test. Movement stops when the agent is off the mesh, when a computed path is shorter
            // than arriveDistance, or when the movement type is None or UserInput.
            if (!navMeshAgent.isOnNavMesh || !navMeshAgent.pathPending && navMeshAgent.remainingDistance < arriveDistance.Value || movementType == Game.eMovementType.None || movementType == Game.eMovementType.UserInput)
            {
                EndMovement();
            }
        }

        public override void OnStart()
        {
            var movementType = _fielder.FielderBT.MovementType;
            if (movementType == Game.eMovementType.None || movementType == Game.eMovementType.UserInput)
            {
                EndMovement();
                return;
            }


            base.OnStart();
        }

        private void UpdateTarget()
        {
            var target = Target();
            // Only X and Z are compared, so a target that differs only in height does not restart
            // the path. A null target keeps the current destination.
            if (target.HasValue && !SameTargetXZ(navMeshAgent.destination, target.Value))
            {
                // The speed is read before ResetMovement so that it can be reapplied below.
                var actualSpeed = navMeshAgent.velocity.magnitude;
                ResetMovement();

                prevPosition = target.Value;
                var direction = (prevPosition - _fielder.GetPosition()).normalized;
                _fielder.FaceDirection_XZ(direction);
                navMeshAgent.SetDestination(prevPosition);

                var ball = global::ManagerSingleton<Game.BallGameModel>.Instance.Baseball;
                // Only the fielder whose defensive position matches the receiver of the current
                // throw keeps its previous speed. That speed is turned toward the new target with
                // Y zeroed, so re-aiming does not start from rest.
                if (ball != null && ball.Owner != null && ball.Owner.IsThrowing && ball.Owner.FielderBT.GetThrowData().Receiver != null 
                    && ball.Owner.FielderBT.GetThrowData().Receiver.DefensivePosition == _fielder.DefensivePosition) 
                {
                    navMeshAgent.velocity = (direction * actualSpeed).WithY(0);
                }

                navMeshAgent.Resume();
            }
        }

        public override TaskStatus OnUpdate()
        {
            if (!navMeshAgent.isOnNavMesh)
            {
                EndMovement();
                return TaskStatus.Failure;
            }

            UpdateTarget();

            // pathPending is tested first so that a path still being computed is not taken as
            // arrival.
            if (!navMeshAgent.pathPending && navMeshAgent.remainingDistance < arriveDistance.Value)
            {
                navMeshAgent.Stop();
                EndMovement();
                return TaskStatus.Success;
            }

            var speed = navMeshAgent.velocity.magnitude;
            _fielder.CurrentBT.SetCurrentMoveSpeed(speed);
            _fielder.CurrentBT.SetCurrentMoveDirection(navMeshAgent.velocity);
            _fielder.SendMovementValuesToMovementManager();
            _fielder.SetRunningAnimationSpeed(speed);
            
            // Success is returned while the fielder is still moving, the same value as on arrival.
            return TaskStatus.Success;
        }

        /// <summary>
        /// Mathf.Approximately absorbs only float rounding: 1.0 and 1.0000001 match, but 1.0 and
        /// 1.01 do not.
        /// </summary>
        private static bool SameTargetXZ(Vector3 a, Vector3 b)
        {
            return Mathf.Approximately(a.x, b.x) && Mathf.Approximately(a.z, b.z);
        }

        /// <summary>
        /// Any movement type other than Transform or Position yields null, which UpdateTarget
        /// treats as no change.
        /// </summary>
        private Vector3? Target()
        {
            var movementType = _fielder.FielderBT.MovementType;

            if (movementType == Game.eMovementType.Transform)
            {
                targetTransform = (SharedTransform)_fielder.FielderBT.GetMovementTargetObj();
                return targetTransform.Value.position;
            }
            if (movementType == Game.eMovementType.Position)
            {
                targetPosition = (SharedVector3)_fielder.FielderBT.GetMovementTargetPos();
                return targetPosition.Value;
            }

            return null;
        }

        /// <summary>
        /// Restores the 0.1 arrival threshold and clears both cached targets.
        /// </summary>
        public override void OnReset()
        {
            base.OnReset();
            arriveDistance = 0.1f;
            targetTransform = null;
            targetPosition = Vector3.zero;
        }
    }
}
