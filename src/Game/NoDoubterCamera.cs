/*
 * On enable, records the camera's pose and field of view, then over FadeDuration eases them toward
 * a spot rotated off behind home plate, looking along the ball's ground direction and tilted by
 * CameraTilt. The side of the rotation is mirrored depending on which side of straight ahead the
 * ball went. Every LateUpdate, if any stationary field camera is enabled and the ball has passed
 * the cut distance, it asks the camera manager for the PostNoDoubter mode.
 */
using UnityEngine;
using GameFramework.Math.Float;

namespace Game
{
    public class NoDoubterCamera: ICameraModeData
    {
        [SerializeField]
        private SharedNoDoubterCameraConstants          _noDoubterCameraConstants;


        private Vector3 _startingPosition;
        private Vector3 _endingPosition;

        private float _startingFieldOfView;
        private float _elapsedTransitionTime = 0f;
        private float _totalTransitionTime;
        private bool _transitionComplete = false;

        private Vector3 _ballDirectionOfTravel;

        private Quaternion _startingCameraRotation;

        private AnimationCurve _easeInEaseOutCurve = AnimationCurve.EaseInOut(0, 0, 1, 1);

        private BallGameModelAbstraction _model = new BallGameModelAbstraction();

        public override CameraMode Mode { get { return CameraMode.NoDoubter; } }

        void OnEnable()
        {
            NoDoubterCameraConstants constants = _noDoubterCameraConstants.NoDoubterCamera;

            _startingCameraRotation = transform.rotation;

            // Degrees about world up applied to the behind-home-plate direction; it is negated
            // below for balls on one side, so the camera mirrors with the ball.
            float orientation = constants.OrientationXZ;

            _ballDirectionOfTravel = SimMathConstants.InFrontOfHomePlate;

            Vector3 firstBouncePosition;
            if( _model.GetFirstBouncePosition(out firstBouncePosition) )
            {
                _ballDirectionOfTravel = firstBouncePosition;
                _ballDirectionOfTravel.y = 0f;
                _ballDirectionOfTravel.Normalize();

                // The sign of the cross product's y component tells which side of the in-front
                // direction the ball's bounce lies on.
                if( Vector3.Cross( _ballDirectionOfTravel, SimMathConstants.InFrontOfHomePlate ).y > 0.0f ) {
                    orientation = -orientation;
                }
            }

            _transitionComplete = false;

            _elapsedTransitionTime = 0f;
            _startingPosition = transform.position;
            _totalTransitionTime = constants.FadeDuration;
            _endingPosition = CalculateEndingPosition( constants.HorizontalDistance, constants.VerticalDistance, orientation );
            _startingFieldOfView = GetComponent<Camera>().fieldOfView;
        }

        private Vector3 CalculateEndingPosition( float horizontalDistance, float verticalDistance, float targetOrientation)
        {
            // Rotates the behind-plate direction by the orientation, scales it by the distance and
            // sets the height; for example, orientation 0, distance 20 and height 8 give a point
            // 20 along BehindHomePlate at height 8, measured from the world origin.
            Vector3 position = Quaternion.AngleAxis( targetOrientation, Vector3.up ) * SimMathConstants.BehindHomePlate;

            position = position * horizontalDistance;
            position.y = verticalDistance;

            return position;
        }

        public void LateUpdate()
        {
            // Keeps counting after the fade ends, but is only read while the fade is running.
            _elapsedTransitionTime += Time.deltaTime;
            

            if( !_transitionComplete )
            {
                // The frame that crosses the duration clamps elapsed, so the last blend lands
                // exactly at progress 1.
                if( _elapsedTransitionTime >= _totalTransitionTime)
                {
                    _transitionComplete = true;
                    _elapsedTransitionTime = Mathf.Clamp( _elapsedTransitionTime, 0, _totalTransitionTime );
                }

                float normalizedFade = _easeInEaseOutCurve.Evaluate( _elapsedTransitionTime / _totalTransitionTime );

                // LERP POSITIONS
                transform.position = Vector3.Lerp( _startingPosition,  _endingPosition, normalizedFade );

                // LERP ROTATIONS
                Quaternion rotationToDefault = Quaternion.LookRotation( _ballDirectionOfTravel );

                Vector3 leftAxis = Vector3.Cross( _ballDirectionOfTravel, Vector3.up );
                Quaternion rollRotation = Quaternion.AngleAxis( _noDoubterCameraConstants.NoDoubterCamera.CameraTilt, leftAxis);

                Quaternion finalTargetRotation = rollRotation * rotationToDefault;

                transform.rotation = Quaternion.Slerp( _startingCameraRotation, finalTargetRotation, normalizedFade );

                // A linear blend from the starting field of view to the target one, driven by the
                // eased progress.
                GetComponent<Camera>().fieldOfView = (normalizedFade * (_noDoubterCameraConstants.NoDoubterCamera.FieldOfView - _startingFieldOfView)) + _startingFieldOfView;
            }

            // Checked on every frame, including during the fade, so the cut can happen before the
            // fade finishes.
            if( StationaryCameraEnabled() && _model.BallPassedDistanceFromHomePlate( _noDoubterCameraConstants.CutToFieldingCameraDistance ) )
            {
                ManagerSingleton<CameraManager>.Instance.ChangeMode(CameraMode.PostNoDoubter, -1f);
            }
        }

        /// <summary>
        /// True if any stationary camera entry is enabled; with none, the no-doubter view stays up.
        /// </summary>
        private bool StationaryCameraEnabled()
        {
            foreach( StationaryCameraConstants constants in _noDoubterCameraConstants.StationaryFieldCameras )
            {
                if( constants.Enabled )
                {
                    return true;
                }
            }
            return false;
        }
    }
}
