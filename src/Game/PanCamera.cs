/*
 * Fielding camera mode that follows a weighted point between the ball and the active player. On
 * enable it initializes the transition handler, records the ground point the camera is looking at
 * and builds the target. Each LateUpdate, the handler first frames the view, then the camera
 * slides horizontally toward the target until it is inside an inner screen circle, and waits until
 * the target leaves an outer circle. Backward travel from the starting ground point is limited,
 * and disabling or StopFollowing destroys the target.
 */
using UnityEngine;
using GameFramework;
using GameFramework.Math.Float;

namespace Game
{
    public class PanCamera : ICameraModeData
    {
        /// <summary>
        /// Speed in units per second is distance raised to this power; a distance of 10 with 1.2
        /// gives about 15.85.
        /// </summary>
        [SerializeField]
        private float ReachExponent = 1.2f;

        /// <summary>
        /// Used as a radius in pixels, squared for the comparisons in LateUpdate.
        /// </summary>
        [SerializeField]
        private float InnerDeadZoneDiameterRadius = 50f;

        [SerializeField]
        private float OuterDeadZoneDiameterRadius = 200f;

        [SerializeField]
        private FieldingCameraTransitionHandler _transitionHandler;

        [SerializeField]
        private float _shadowDistance = 70f;

        private ICameraTarget _target;

        private bool _reachedTarget;

        [SerializeField]
        private SharedFieldingCameraConstants _sharedFieldingCameraConstants;

        private Vector3 _startingTargetPosition;

        /// <summary>
        /// Weight of the ball in the target; the active player gets the rest, so 0.6 gives a 60/40
        /// split.
        /// </summary>
        [SerializeField]
        private float _ballPlayerRatio = .6f;

        public override CameraMode Mode
        {
            get { return CameraMode.Fielding;}
        }

        public ICameraTarget Target
        {
            get
            {
                return _target;
            }
            set
            {
                _target = value;
            }
        }

        public void OnEnable()
        {
            // Must run before the ground point is read, since Initialize can place and aim the
            // camera.
            _transitionHandler.Initialize(_sharedFieldingCameraConstants);

            VectorTools.RayPlaneIntersect( transform.position, transform.forward, Vector3.zero, Vector3.up, out _startingTargetPosition );

            WeightedMeanCameraTarget weightedTarget = new WeightedMeanCameraTarget();
            weightedTarget.Add( new BallCameraTarget( ManagerSingleton<BallGameModel>.Instance.Baseball ), _ballPlayerRatio );
            weightedTarget.Add( new ActivePlayerCameraTarget(), 1 - _ballPlayerRatio );

            _target = weightedTarget;

            // Starts unsettled, so the first frames pan toward the target.
            _reachedTarget = false; 
        }
        
        public void StopFollowing()
        {
            if (_target != null)
            {
                _target.Destroy();
            }
            _target = null;
        }


        public void OnDisable()
        {
            if (_target != null)
            {
                _target.Destroy();
            }
            _target = null;

            _transitionHandler.Done();
        }

        public void LateUpdate()
        {
            if (_target != null && _target.Valid)
            {
                // The handler reframes around the current look point before the follow step moves
                // the camera.
                _transitionHandler.OverrideCameraSettingsWithEditorValues(_target.Position.sqrMagnitude);

                Vector3 targetPosition = _target.Position;
                Vector3 cameraPosition = this.transform.position;

                Vector3 targetPositionInScreenCoordinates = GetComponent<Camera>().WorldToScreenPoint(targetPosition);
                targetPositionInScreenCoordinates.z = 0.0f;

                Vector3 screenCenter = ScreenCenter;

                // The squared pixel distance is compared against squared radii, which avoids a
                // square root.
                float screenDistance = targetPositionInScreenCoordinates.SqrDistanceTo(screenCenter);

                // With an inner radius of 50 and an outer radius of 200, the camera pans until the
                // target is within 50 px of center, then holds until it drifts past 200 px.
                if (screenDistance <= (InnerDeadZoneDiameterRadius * InnerDeadZoneDiameterRadius))
                {
                    _reachedTarget = true;
                }
                else if (_reachedTarget && screenDistance >= (OuterDeadZoneDiameterRadius * OuterDeadZoneDiameterRadius))
                {
                    _reachedTarget = false;
                }

                if (!_reachedTarget)
                {
                    Vector3 screenDirection = (ScreenCenter - targetPositionInScreenCoordinates).normalized;

                    // Moves the aim point toward the screen center by a tenth of the inner radius
                    // (5 px for 50), so the camera aims slightly short of the target.
                    Vector3 screenPositionAroundDeadzone = targetPositionInScreenCoordinates + (screenDirection * (InnerDeadZoneDiameterRadius * 0.1f));

                    Ray rayToTarget = GetComponent<Camera>().ScreenPointToRay(screenPositionAroundDeadzone);

                    Vector3 screenPositionOnDeadzone;
                    // Both intersections use a horizontal plane at the target's height, so their
                    // difference is a horizontal move.
                    VectorTools.RayPlaneIntersect( rayToTarget.origin, rayToTarget.direction, targetPosition, Vector3.up, out screenPositionOnDeadzone );

                    Ray rayToWorld = new Ray( cameraPosition, transform.forward );
                    Vector3 cameraDirectionOnFieldPlane;
                    VectorTools.RayPlaneIntersect( rayToWorld.origin, rayToWorld.direction, targetPosition, Vector3.up, out cameraDirectionOnFieldPlane );

                    screenPositionOnDeadzone = ClampBackwardsTravel( screenPositionOnDeadzone );

                    Vector3 targetPositionOffset = screenPositionOnDeadzone - cameraDirectionOnFieldPlane;

                    // were going toward target position now, with adjustment
                    Vector3 cameraDirection = targetPositionOffset.normalized;

                    float distance = targetPositionOffset.magnitude;

                    // Scaled by deltaTime, so the pan speed does not depend on frame rate.
                    float translation = Mathf.Pow(distance, ReachExponent) * Time.deltaTime;

                    transform.position = this.transform.position + (cameraDirection * translation);
                }
            }
        }

        private Vector3 ScreenCenter
        {
            get
            {
                return new Vector3(GetComponent<Camera>().pixelWidth, GetComponent<Camera>().pixelHeight) * 0.5f;
            }
        }

        /// <summary>
        /// Projects the offset from the starting ground point onto BehindHomePlate; past the limit,
        /// the whole offset is scaled so the projection equals the limit. For example, a limit of
        /// 10 and a projection of 20 halves the offset, and a limit of 0 or less returns the start
        /// point.
        /// </summary>
        private Vector3 ClampBackwardsTravel( Vector3 target )
        {
            float maximumBackwardsTravel = _sharedFieldingCameraConstants.MaximumBackwardsTravel;
            Vector3 finalTargetMinusStartDirection = target - _startingTargetPosition;
            float dot = Vector3.Dot( finalTargetMinusStartDirection, SimMathConstants.BehindHomePlate );

            if( dot > maximumBackwardsTravel )
            {
                if( maximumBackwardsTravel <= 0 )
                {
                    return _startingTargetPosition;
                }

                float mod = dot / maximumBackwardsTravel;

                return finalTargetMinusStartDirection / mod + _startingTargetPosition;
            }

            return target;
        }
    }
}
