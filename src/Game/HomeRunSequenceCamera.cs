/*
 * Camera mode for the home-run sequence: on each enable it snaps rotation, position and field of
 * view to fixed values from its constants asset, and it exposes that position to callers.
 */
using UnityEngine;

namespace Game
{
    public class HomeRunSequenceCamera : ICameraModeData
    {
        [SerializeField]
        private HomeRunSequenceCameraConstants _hrsCameraConstants;

        public override CameraMode Mode { get { return CameraMode.HomeRunSequence; } }

        void OnEnable()
        {
            SceneRenderSettings.RenderLog("+",  loglevel.normal , 1 , "[*]" );
            transform.rotation = Quaternion.Euler( _hrsCameraConstants.RotationXYZ );
            transform.position = _hrsCameraConstants.PositionXYZ;
            GetComponent<Camera>().fieldOfView = _hrsCameraConstants.FieldOfView;
        }

        public Vector3 GetHRSConstantsPosition()
        {
            return _hrsCameraConstants.PositionXYZ;
        }
    }
}
