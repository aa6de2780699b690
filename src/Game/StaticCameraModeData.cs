/*
 * Camera mode with a serialized mode value that, on enable, copies a reference transform's pose
 * and a fixed field of view onto the camera.
 */
using UnityEngine;

namespace Game
{
    public class StaticCameraModeData : ICameraModeData
    {
        [SerializeField]
        private CameraMode                    _mode;

        [SerializeField]
        private Transform                     _transform;

        [SerializeField]
        private float                         _fieldOfView;

        [SerializeField]
        private float                         _shadowDistance = 70f;

        public override CameraMode Mode { get { return _mode; } }

        void OnEnable()
        {
            // A world position is assigned to the local position, so the two match only when the
            // camera has no parent offset.
            GetComponent<Camera>().transform.localPosition = _transform.position;
            GetComponent<Camera>().transform.rotation = _transform.rotation;
            GetComponent<Camera>().fieldOfView = _fieldOfView;
        }
    }
}
