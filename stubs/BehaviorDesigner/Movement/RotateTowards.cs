// Stand-in for BehaviorDesigner.Runtime.Tasks.Movement.RotateTowards (movement add-on of the
// behaviour-tree library): base of the tasks that turn the GameObject to face a target; it
// holds the target and the angles, and gives the rotation that faces the target.
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks.Movement
{
    public class RotateTowards : Action
    {
        public SharedFloat rotationEpsilon = new SharedFloat();

        public SharedFloat maxLookAtRotationDelta = new SharedFloat();

        public SharedTransform targetTransform;

        /// <summary>
        /// The rotation that faces the target; the current rotation when there is no target or
        /// the target is where the GameObject stands.
        /// </summary>
        protected Quaternion Target()
        {
            if (targetTransform == null || targetTransform.Value == null)
            {
                return transform.rotation;
            }
            Vector3 direction = targetTransform.Value.position - transform.position;
            if (direction.sqrMagnitude < 1e-8f)
            {
                return transform.rotation;
            }
            return Quaternion.LookRotation(direction);
        }
    }
}
