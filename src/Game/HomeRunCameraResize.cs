/*
 * Exposes the two home-run cameras assigned in the inspector and turns the background camera off
 * in Awake, so only the main home-run camera renders at start.
 */
using UnityEngine;

namespace Game
{
    public class HomeRunCameraResize : MonoBehaviour {
        [SerializeField]
        private Camera _homeRunCamera;
        [SerializeField]
        private Camera _homeRunBGCamera;
        public Camera HomeRunCamera { get { return _homeRunCamera; } }
        public Camera HomeRunBGCamera { get { return _homeRunBGCamera; } }

        void Awake () {
            _homeRunBGCamera.enabled = false;
        }
    }
}
