/*
 * Keeps one active camera mode among the mode components on this object. Start registers each
 * component by its Mode and enables the PitcherSelect one; ChangeMode disables the old component
 * and enables the new one, then restores the default near clip plane.
 */
using System.Collections.Generic;
using UnityEngine;
using Game;


namespace Game
{
    [RequireComponent(typeof(Camera))]
    public class MainCamera : MonoBehaviour
    {
        private ICameraModeData _currentModeData;

        private Dictionary<CameraMode, ICameraModeData> _cameraModes = new Dictionary<CameraMode, ICameraModeData>();

        [SerializeField]
        private float _defaultNearClipPlane = 0.1f;

        public CameraMode CurrentMode
        {
            get
            {
                return _currentModeData != null ? _currentModeData.Mode : CameraMode.None;
            }
        }

        void Awake()
        {
        }

        /// <summary>
        /// The active mode is switched off with this component, and nothing here switches it back
        /// on.
        /// </summary>
        void OnDisable()
        {
            if (_currentModeData != null)
            {
                _currentModeData.enabled = false;
            }
        }

        void Start()
        {
            IEnumerable<ICameraModeData> cameraModes = GetComponents<ICameraModeData>();
            foreach (ICameraModeData modeData in cameraModes )
            {
                // Dictionary.Add throws if two components report the same mode.
                _cameraModes.Add( modeData.Mode, modeData );
            }

            GetComponent<Camera>().nearClipPlane = _defaultNearClipPlane;

            // The indexer throws if no PitcherSelect component was registered.
            _currentModeData = _cameraModes[ CameraMode.PitcherSelect ];
            _currentModeData.enabled = true;
        }

        public void ChangeMode( CameraMode mode )
        {
            ICameraModeData previousMode = _currentModeData;

            // Unregistered modes are ignored and the current mode stays active.
            if( _cameraModes.ContainsKey( mode ) )
            {
                _currentModeData = _cameraModes[ mode ];

                if( _currentModeData.Mode != previousMode.Mode ) // if same data module, don't disable / enable and cause artifacting
                {
                    previousMode.enabled = false;
                    _currentModeData.enabled = true;
                }

                // reset in case The previous camera changed this
                Camera.main.nearClipPlane = _defaultNearClipPlane;
            }
        }

        public void StopFollowing()
        {
            // Compares the exact type, so a subclass of PanCamera is not matched.
            if (_currentModeData.GetType() == typeof(PanCamera))
            {
                (_currentModeData as PanCamera).StopFollowing();
            }
        }

        public void SetSSAO()
        {
            GetComponent<SESSAO>().enabled = false;
        }
    }
}
