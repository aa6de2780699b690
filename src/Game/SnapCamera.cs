/*
 * Moves the object in a straight line from its position at enable to TargetPosition over SnapTime
 * seconds.
 */
using UnityEngine;

namespace Game
{
    [RequireComponent( typeof( Camera ) )]
    public class SnapCamera : Sellaria_GameObject
    {
        public Vector3 TargetPosition;

        public float SnapTime = 1.0f;

        float mf_StartTime;
        Vector3 mv3_StartPosition;

        // Use this for initialization
        void OnEnable()
        {
            mf_StartTime = Time.time;
            mv3_StartPosition = GetPosition();
        }

        // Update is called once per frame
        protected override void LateUpdate()
        {
            // t passes 1 after SnapTime, but Vector3.Lerp clamps it, so the object stays at the
            // target.
            float t = (Time.time - mf_StartTime) / SnapTime;
            SetPosition(Vector3.Lerp(mv3_StartPosition, TargetPosition, t));
        }
    }
}
