/*
 * Free-flying gamepad camera: the left stick moves it, the right stick turns it, the triggers
 * change the field of view and the right bumper swaps between it and the main camera. On Start it
 * also clones the HUD batter movement stick into the bottom-right panel, moves the clone onto the
 * UIForeground layer and points its fake analogue input at the right-stick axes so on-screen input
 * can turn the camera. The clone is destroyed along with this component.
 */
using UnityEngine;

namespace Game
{
    [RequireComponent( typeof( Camera ) )]
    public class FreeCamera : Sellaria_GameObject
    {
        /// <summary>
        /// Units per frame at full stick deflection; it is not scaled by deltaTime, so speed
        /// follows the frame rate.
        /// </summary>
        [SerializeField]
        private float flySpeed = 0.4f;
        /// <summary>
        /// Degrees per frame at full stick deflection, also not scaled by deltaTime.
        /// </summary>
        [SerializeField]
        private int rotateSpeed = 2;
        Vector3 pos = new Vector3(-9, 5, -5);

        int _deviceNumber = 0;
        Vector2 RStickDirection;
        Vector2 LStickDirection;

        /// <summary>
        /// True while this camera is the one meant to render; SwitchBetweenCameras flips it.
        /// </summary>
        bool _onFreeCam = false;
        GameObject _cameraRotationAnalogStick;

        protected override void OnDestroy()
        {
            Destroy(_cameraRotationAnalogStick);
        }

        protected override void Start()
        {
            SetPosition( pos );
            enabled = true;
            _onFreeCam = true;
            GameObject analogStick = UIScreenFactory.HUDMenuViewInstance.GetBatterMovementStick();
            if(analogStick != null)
            {
                _cameraRotationAnalogStick = Instantiate(analogStick) as GameObject;
                // The parent is found under the original stick's grandparent by child name.
                _cameraRotationAnalogStick.transform.parent = analogStick.transform.parent.parent.FindChild("Panel Bottom Right");

                // Passing true also collects inactive children, so hidden parts of the clone get
                // the layer as well.
                Transform[] transforms = _cameraRotationAnalogStick.GetComponentsInChildren<Transform>(true);
                foreach (Transform child in transforms)
                {
                    child.gameObject.layer = LayerMask.NameToLayer("UIForeground");
                }
                _cameraRotationAnalogStick.layer = LayerMask.NameToLayer("UIForeground");
                // Set after reparenting, so the offset is relative to the bottom-right panel.
                _cameraRotationAnalogStick.transform.localPosition = new Vector3(-190, 190, 0);
                _cameraRotationAnalogStick.transform.localScale = analogStick.transform.localScale;
                InGameFakeAnalogue analogueScript = _cameraRotationAnalogStick.GetComponentInChildren<InGameFakeAnalogue>();
                if (analogueScript != null)
                {
                    analogueScript.InputXToFake = InputUtils.eInput.RightStick_Horizontal;
                    analogueScript.InputYToFake = InputUtils.eInput.RightStick_Vertical;
                }
            }
        }

        protected override void Update()
        {
            if (enabled)
            {
                LStickDirection = InputUtils.GetInputDirection(_deviceNumber, false, false, false, false, false, false);
                if (LStickDirection.y != 0 )
                {
                    transform.Translate(Vector3.forward * flySpeed * LStickDirection.y, Space.Self);
                }
                if (LStickDirection.x != 0)
                {
                    transform.Translate(Vector3.right * flySpeed * LStickDirection.x, Space.Self);
                }

                RStickDirection = InputUtils.GetRightStickDirection(_deviceNumber, false, false);
               
                if (RStickDirection.y != 0)
                {
                    // Pitch turns about the camera's own right axis while yaw turns about world
                    // up, which keeps the camera from rolling.
                    transform.Rotate(Vector3.right * rotateSpeed * RStickDirection.y, Space.Self);
                }
                if (RStickDirection.x != 0)
                {
                    transform.Rotate(Vector3.up * rotateSpeed * RStickDirection.x, Space.World);
                }
                if(Input.GetAxis(InputUtils.GetInputName(InputUtils.eInput.LeftTrigger, _deviceNumber)) != 0)
                {
                    // Changes the field of view by one degree per frame while a trigger is held,
                    // with no limit.
                    GetComponent<Camera>().fieldOfView += 1;
                }
                if(Input.GetAxis(InputUtils.GetInputName(InputUtils.eInput.RightTrigger, _deviceNumber)) != 0)
                {
                    GetComponent<Camera>().fieldOfView -= 1;
                }
                if(Input.GetButtonDown(InputUtils.GetInputName(InputUtils.eInput.UI_RightBumper, _deviceNumber)))
                {
                    SwitchBetweenCameras();
                }
            }
        }
        /// <summary>
        /// With _onFreeCam true from Start, the first press enables the main camera and disables
        /// this one; the next press reverses that.
        /// </summary>
        void SwitchBetweenCameras()
        {
            Camera camera = ManagerSingleton<CameraManager>.Instance.GetCamera(CameraManager.CameraInstance.Main);
            camera.enabled = _onFreeCam;
            GetComponent<Camera>().enabled = !_onFreeCam;
            _onFreeCam = !_onFreeCam;

        }
    }
}
