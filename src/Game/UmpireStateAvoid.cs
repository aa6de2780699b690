using GameFramework;
using UnityEngine;

namespace Game
{
    public class UmpireStateAvoid : UmpireState
    {
        public override bool In()
        {
            bool baseIn = base.In();

            _umpire.State = Umpire.eUmpireState.Avoid;

            return baseIn;
        }

        public override bool Execute()
        {
            bool baseExecute = base.Execute();

            // Transitions are checked first; when one fires, this frame's movement is skipped.
            if (GetSM().ExecuteTransitions())
            {
                return true;
            }

            var constants = ManagerSingleton<BallGameModel>.Instance.UmpireDispatcher.UmpireConstants;

            // Determine escape point and move towards it
            var escapeTarget = GetEscapeTarget(_umpire.GetXZPosition(),
                _umpire.FielderToAvoid.GetXZPosition(),
                _umpire.DefaultPosition,
                constants.MovementRadius,
                constants.AvoidStopDistance);

            // Getting the unchanged position back means the fielder is far enough away, so the
            // avoidance ends.
            if (escapeTarget == _umpire.GetXZPosition())
            {
                _umpire.ClearFielderToAvoid();
                _umpire.SetRunningAnimationSpeed(0);
            }
            else
            {
                // The umpire moves at the fielder's maximum speed so he can keep pace with the
                // fielder.
                _umpire.MoveToward(escapeTarget.ToVector3XZ(), _umpire.FielderToAvoid.MaxMovingSpeed * GetSM().DeltaTime);
                _umpire.SetRunningAnimationSpeed(_umpire.FielderToAvoid.MaxMovingSpeed);
                _umpire.FaceDirection_XZ(escapeTarget.ToVector3XZ() - _umpire.GetPosition());
                DebugTools.DrawDebugMarkerAtPosition(escapeTarget.ToVector3XZ(), Color.white);
            }

            return baseExecute;
        }

        // Escape target: the point on the fielder's stop circle closest to the umpire,
        // or, if that point lies outside the umpire's movement circle, the intersection
        // of the stop circle and the movement circle on the umpire's side.
        private static Vector2 GetEscapeTarget(Vector2 umpirePosition, Vector2 fielderPosition,
            Vector2 movementCircleCenter, float movementCircleRadius, float escapeStopDistance)
        {
            Vector2 barycenterToUmpire = umpirePosition - fielderPosition;

            float fromPredatorToUmpireSq = barycenterToUmpire.sqrMagnitude;
            float minDistanceSq = escapeStopDistance * escapeStopDistance;
            // Distances are compared squared to avoid a square root.
            if (fromPredatorToUmpireSq >= minDistanceSq)
            {
                // far away, don't escape until the umpire is impending
                return umpirePosition;
            }

            float movementCircleRadiusSq = movementCircleRadius * movementCircleRadius;

            // Given how it is used, barycenterToUmpire.magnitude should always be non-0
            Vector2 closestPointOnCircle = fielderPosition + barycenterToUmpire.normalized * escapeStopDistance;

            // Check if point touching the fielder is outside movement circle.
            bool escapable = (closestPointOnCircle - movementCircleCenter).sqrMagnitude > movementCircleRadiusSq;
            if (escapable)
            {
                Vector2 dest = umpirePosition - movementCircleCenter;
                Vector2 center = fielderPosition - movementCircleCenter;
                float angle = Vector2.Angle(center, dest) * Mathf.Sign(center.Cross(dest));
                float centerDist = center.magnitude;

                // Law of cosines. h is the angle at the movement-circle center between the fielder
                // direction and the point where the two circles cross. The argument can leave
                // [-1,1] when the circles do not intersect, and Acos then returns NaN.
                float h = Mathf.Acos((center.sqrMagnitude + movementCircleRadiusSq - minDistanceSq) / (2.0f * centerDist * movementCircleRadius)) * Mathf.Rad2Deg;

                // Chooses the intersection on the same side as the umpire.
                h *= Mathf.Sign(angle);

                // find on movementcircle according to angle
                return movementCircleCenter + VectorTools.Rotate(center, h).normalized * movementCircleRadius;
            }
            else
            {
                return closestPointOnCircle;
            }
        }
    }
}
