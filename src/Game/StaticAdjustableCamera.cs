/*
 * Camera mode with a serialized mode value that, on enable, sets the camera's position, rotation
 * and field of view from a constants asset. The Android asset is used only on Android and only
 * when it is assigned.
 */
using UnityEngine;

namespace Game
{
    public class StaticAdjustableCamera : ICameraModeData
    {
        [SerializeField]
        private CameraMode                    _mode;

        [SerializeField]
        private AdjustableCameraConstants     _cameraConstants;
        [Tooltip( "If left blank will use default version" )]
        [SerializeField]
        private AdjustableCameraConstants     _cameraConstantsAndroid;

        [SerializeField]
        private float                         _shadowDistance = 70f;

        private void UpdateWithValuesFromEditor()
        {
            AdjustableCameraConstants constants = GetConstantsForPlatform();

            // The position is set as local but the rotation as world, so a parent transform
            // affects only the position.
            GetComponent<Camera>().transform.localPosition = constants.Position;
            GetComponent<Camera>().transform.rotation = constants.Orienation;
            GetComponent<Camera>().fieldOfView = constants.FieldOfView;
        }

        private AdjustableCameraConstants GetConstantsForPlatform()
        {
            // An assigned Android set is used only on Android.
            return ( Application.platform == RuntimePlatform.Android && _cameraConstantsAndroid != null ) ? _cameraConstantsAndroid : _cameraConstants;
        }

        void OnEnable()
        {
            UpdateWithValuesFromEditor();
        }

        void LateUpdate()
        {
        }

        /// <summary>
        /// Reports the field of view from the same platform choice, not from the live camera.
        /// </summary>
        public float FieldOfView
        {
            get
            {
                return GetConstantsForPlatform().FieldOfView;
            }
        }

        public override CameraMode Mode { get { return _mode; } }
    }
}
