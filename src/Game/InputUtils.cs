/*
 * Maps each abstract eInput action to a per-controller input name and turns the named axes into
 * directions, screen quadrants, throw targets and ground-plane world directions. Initialize must
 * run before any lookup, because GetInputName indexes _inputs directly. Left-stick reads go
 * through GetInputDirection, which falls back to the d-pad. GetInputQuadrant reduces that vector
 * to one of four quadrants, and GetTargetBaseFromQuandrant maps the quadrant to a base. All axis
 * values come from InputManagerAbstractionLayer.Instance.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

namespace Game
{
    public class InputUtils
    {
        #region Consts
        /// <summary>
        /// Stick vectors whose magnitude is at most this value count as zero. For example, (0.2,
        /// 0.2) has magnitude about 0.283 and is dropped, while (0.3, 0.1) at about 0.316 is kept.
        /// </summary>
        public static readonly float kJoystickDeadZone = 0.3f;
        /// <summary>
        /// Number of name tables built, so valid device indices are 0 to 4; any other index throws
        /// in GetInputName.
        /// </summary>
        private const int kControllerCount = 5;
        #endregion Consts
       
        #region Enums
        public enum eInput { UI_Select, UI_Back, UI_Action1, UI_Action2, UI_LeftBumper, UI_RightBumper, UI_Start, AnalogHorizontal, AnalogVertical, Fielding_Throw, Fielding_Switch, Batting_Swing, Batting_Bunt, Running_Advance, Running_Return, Pitching_Pitch, Pitching_PickOff, DPad_Horizontal, DPad_Vertical, RightStick_Horizontal, RightStick_Vertical, RightTrigger, LeftTrigger, UI_LeftTrigger, UI_RightTrigger }
        public enum eInputQuadrant { None, Up, Down, Left, Right }
        #endregion Enums
        
        #region Members
        public static readonly string Platform;
        /// <summary>
        /// One action-to-name table per controller index; null until Initialize runs.
        /// </summary>
        private static Dictionary<InputUtils.eInput, string>[] _inputs;
        #endregion Members

        #region Public Methods
        
        /// <summary>
        /// Builds the tables only once; later calls do nothing while _inputs is set.
        /// </summary>
        public static void Initialize()
        {
            if (_inputs == null)
            {
                _inputs = new Dictionary<InputUtils.eInput, string>[kControllerCount];
                for (int controllerIndex = 0; controllerIndex < _inputs.Length; controllerIndex++)
                {
                    Dictionary<InputUtils.eInput, string> tempDict = new Dictionary<InputUtils.eInput, string>();
                    // Each name is Platform, then the action text, then "_C" plus the index, so
                    // UI_Select on controller 2 becomes Platform followed by "UI_Select_C2". Every
                    // one of the 25 eInput members gets an entry.
                    tempDict[InputUtils.eInput.UI_Select]             = string.Format("{0}{1}_C{2}", Platform, "UI_Select",             controllerIndex);
                    tempDict[InputUtils.eInput.UI_Back]               = string.Format("{0}{1}_C{2}", Platform, "UI_Back",               controllerIndex);
                    tempDict[InputUtils.eInput.UI_Action1]            = string.Format("{0}{1}_C{2}", Platform, "UI_Action1",            controllerIndex);
                    tempDict[InputUtils.eInput.UI_Action2]            = string.Format("{0}{1}_C{2}", Platform, "UI_Action2",            controllerIndex);
                    tempDict[InputUtils.eInput.UI_LeftBumper]         = string.Format("{0}{1}_C{2}", Platform, "UI_LeftBumper",         controllerIndex);
                    tempDict[InputUtils.eInput.UI_RightBumper]        = string.Format("{0}{1}_C{2}", Platform, "UI_RightBumper",        controllerIndex);
                    tempDict[InputUtils.eInput.UI_Start]              = string.Format("{0}{1}_C{2}", Platform, "UI_Start",              controllerIndex);
                    tempDict[InputUtils.eInput.UI_LeftTrigger]        = string.Format("{0}{1}_C{2}", Platform, "UI_LeftTrigger",        controllerIndex);
                    tempDict[InputUtils.eInput.UI_RightTrigger]       = string.Format("{0}{1}_C{2}", Platform, "UI_RightTrigger",       controllerIndex);
                    tempDict[InputUtils.eInput.AnalogHorizontal]      = string.Format("{0}{1}_C{2}", Platform, "AnalogHorizontal",      controllerIndex);
                    tempDict[InputUtils.eInput.AnalogVertical]        = string.Format("{0}{1}_C{2}", Platform, "AnalogVertical",        controllerIndex);
                    tempDict[InputUtils.eInput.Fielding_Throw]        = string.Format("{0}{1}_C{2}", Platform, "Fielding_Throw",        controllerIndex);
                    tempDict[InputUtils.eInput.Fielding_Switch]       = string.Format("{0}{1}_C{2}", Platform, "Fielding_Switch",       controllerIndex);
                    tempDict[InputUtils.eInput.Batting_Swing]         = string.Format("{0}{1}_C{2}", Platform, "Batting_Swing",         controllerIndex);
                    tempDict[InputUtils.eInput.Batting_Bunt]          = string.Format("{0}{1}_C{2}", Platform, "Batting_Bunt",          controllerIndex);
                    tempDict[InputUtils.eInput.Running_Advance]       = string.Format("{0}{1}_C{2}", Platform, "Running_Advance",       controllerIndex);
                    tempDict[InputUtils.eInput.Running_Return]        = string.Format("{0}{1}_C{2}", Platform, "Running_Return",        controllerIndex);
                    tempDict[InputUtils.eInput.Pitching_Pitch]        = string.Format("{0}{1}_C{2}", Platform, "Pitching_Pitch",        controllerIndex);
                    tempDict[InputUtils.eInput.Pitching_PickOff]      = string.Format("{0}{1}_C{2}", Platform, "Pitching_PickOff",      controllerIndex);
                    tempDict[InputUtils.eInput.DPad_Horizontal]       = string.Format("{0}{1}_C{2}", Platform, "DPad_Horizontal",       controllerIndex);
                    tempDict[InputUtils.eInput.DPad_Vertical]         = string.Format("{0}{1}_C{2}", Platform, "DPad_Vertical",         controllerIndex);
                    tempDict[InputUtils.eInput.RightStick_Horizontal] = string.Format("{0}{1}_C{2}", Platform, "RightStick_Horizontal", controllerIndex);
                    tempDict[InputUtils.eInput.RightStick_Vertical]   = string.Format("{0}{1}_C{2}", Platform, "RightStick_Vertical",   controllerIndex);
                    tempDict[InputUtils.eInput.RightTrigger]          = string.Format("{0}{1}_C{2}", Platform, "RightTrigger",          controllerIndex);
                    tempDict[InputUtils.eInput.LeftTrigger]           = string.Format("{0}{1}_C{2}", Platform, "LeftTrigger",           controllerIndex);
                
                    // Stored before the check below, because that check reads the table back
                    // through _inputs.
                    _inputs[controllerIndex] = tempDict;
        			
                    // Only the 25 names of controller 0 are registered with AutomationManager, and
                    // their order follows Dictionary value enumeration, not enum order.
                    if(controllerIndex == 0)
                    {
                        string[] inputEvents = new string[_inputs[controllerIndex].Values.Count];
                        _inputs[controllerIndex].Values.CopyTo(inputEvents,0);
                        AutomationManager.Instance.AddInputEvents(inputEvents);
                    }
                }
            }
        }

        /// <summary>
        /// Needs Initialize first and a device in 0..4. It returns null only for an action without
        /// an entry, and every current enum member has one.
        /// </summary>
        public static string GetInputName(InputUtils.eInput input, int device = 0)
        {
            int controllerIndex = device;
            string inputName;
            if (_inputs[controllerIndex].TryGetValue(input, out inputName))
            {
                return inputName;
            }

            return null;            
        }
    
        public static Vector2 GetInputDirection(int device, bool ignoreDpad = false, bool ignoreAnalog = false, bool cancelDPadNormalize = false, bool bypassForDebugMenu = false, bool ignoreDeadzone = false, bool bypassForUI = false)
        {
            Vector2 analogDirection = new Vector2(InputManagerAbstractionLayer.Instance.GetAxis(GetInputName(InputUtils.eInput.AnalogHorizontal, device)), InputManagerAbstractionLayer.Instance.GetAxis(GetInputName(InputUtils.eInput.AnalogVertical, device), bypassForDebugMenu));
            // The dead zone is radial, applied to the vector's length, so a small diagonal is
            // dropped as a whole rather than per axis; ignoreDeadzone passes the raw values
            // through.
            analogDirection = analogDirection.magnitude > kJoystickDeadZone || ignoreDeadzone ? analogDirection : Vector2.zero;

            // The d-pad replaces the stick when ignoreAnalog is set, even if ignoreDpad is also
            // set, or when the stick is in its dead zone and the d-pad is allowed. In every other
            // case a stick reading beyond the dead zone is returned.
            if(ignoreAnalog || (analogDirection == Vector2.zero && !ignoreDpad))
            {
                analogDirection = GetInputDirectionDpad(device, cancelDPadNormalize);
            }
        
            return analogDirection;
        }

        /// <summary>
        /// Reads the right stick with the same radial dead zone but no d-pad fallback, so it
        /// returns zero inside the zone unless ignoreDeadZone is set.
        /// </summary>
        public static Vector2 GetRightStickDirection(int device, bool bypassForDebugMenu = false, bool ignoreDeadZone = false)
        {
            Vector2 analogDirection = new Vector2(InputManagerAbstractionLayer.Instance.GetAxis(GetInputName(InputUtils.eInput.RightStick_Horizontal, device), bypassForDebugMenu), InputManagerAbstractionLayer.Instance.GetAxis(GetInputName(InputUtils.eInput.RightStick_Vertical, device), bypassForDebugMenu));
            analogDirection = analogDirection.magnitude > kJoystickDeadZone || ignoreDeadZone ? analogDirection : Vector2.zero;

            return analogDirection;
        }

        public static Vector2 GetInputDirectionDpad(int device, bool cancelNormalize = false)
        {
            Vector2 dpadDirection = new Vector2(InputManagerAbstractionLayer.Instance.GetAxis(GetInputName(InputUtils.eInput.DPad_Horizontal, device)), InputManagerAbstractionLayer.Instance.GetAxis(GetInputName(InputUtils.eInput.DPad_Vertical, device)));

            // Non-zero readings are scaled to unit length, so a diagonal (1, 1) becomes about
            // (0.707, 0.707); the zero vector is left as it is.
            if(dpadDirection != Vector2.zero && !cancelNormalize)
            {
                dpadDirection.Normalize();
            }

            return dpadDirection;
        }

        public static eInputQuadrant GetInputQuadrant(int device, bool ignoreDpad = false, bool ignoreAnalog = false, bool bypassForDebugMenu = false, bool bypassForUI = false)
        {
            // Always uses the normalized d-pad and the dead zone, because cancelDPadNormalize and
            // ignoreDeadzone are passed as false.
            Vector2 direction = GetInputDirection(device, ignoreDpad, ignoreAnalog, false, bypassForDebugMenu, false, bypassForUI);
            return ConvertVector2ToQuadrant(direction);
        }

        /// <summary>
        /// Picks the axis with the larger magnitude and then uses its sign; a zero vector gives
        /// None.
        /// </summary>
        public static eInputQuadrant ConvertVector2ToQuadrant(Vector2 direction)
        {
            eInputQuadrant quadrant = eInputQuadrant.None;

            if(direction != Vector2.zero)
            {
                // Other exact diagonals fall to the horizontal branch: (1, 1) and (1, -1) give
                // Right, and (-1, -1) gives Left.
                if(Mathf.Abs(direction.x) < Mathf.Abs(direction.y) || (Mathf.Abs(direction.x) == direction.y && direction.x < 0)) //an up-left diagonal such as (-1, 1) counts as up, not left.
                {
                    quadrant = direction.y > 0 ? eInputQuadrant.Up : eInputQuadrant.Down;
                }
                else
                {
                    quadrant = direction.x > 0 ? eInputQuadrant.Right : eInputQuadrant.Left;
                }
            }

            return quadrant;
        }

        public static eThrowLocation GetTargetBaseFromQuandrant(int device, bool ignoreDpad = false, bool ignoreAnalog = false)
        {
            eThrowLocation throwLocation;

            InputUtils.eInputQuadrant quadrant = InputUtils.GetInputQuadrant(device, ignoreDpad, ignoreAnalog);
            // Up, Down, Left and Right map to second base, home plate, third base and first base;
            // None maps to ke_None.
            switch (quadrant)
            {
            case InputUtils.eInputQuadrant.Up:
                throwLocation = eThrowLocation.ke_SecondBase;
                break;

            case InputUtils.eInputQuadrant.Down:
                throwLocation = eThrowLocation.ke_HomePlate;
                break;

            case InputUtils.eInputQuadrant.Left:
                throwLocation = eThrowLocation.ke_ThirdBase;
                break;

            case InputUtils.eInputQuadrant.Right:
                throwLocation = eThrowLocation.ke_FirstBase;
                break;

            default:
                throwLocation = eThrowLocation.ke_None;
                break;
            }

            return throwLocation;
        }

        /// <summary>
        /// Projects a stick direction onto the ground plane through the origin with normal
        /// Vector3.up, as seen through camera. Rays through the viewport centre, the top-centre and
        /// the right-centre meet that plane, and their differences from the centre hit give two
        /// ground directions.
        /// </summary>
        public static Vector3 InputDirectionToWorldDirection(Vector2 inputDirection, Camera camera)
        {
            Ray camRayCenter = camera.ViewportPointToRay(new Vector3(0.5f, 0.5f, 0.0f));
            Ray camRayUp = camera.ViewportPointToRay(new Vector3(0.5f, 1.0f, 0.0f));
            Ray camRayRight = camera.ViewportPointToRay(new Vector3(1.0f, 0.5f, 0.0f));

            Vector3 interCenter;
            VectorTools.RayPlaneIntersect(camRayCenter.origin, camRayCenter.direction, Vector3.zero, Vector3.up, out interCenter);

            Vector3 interUp;
            VectorTools.RayPlaneIntersect(camRayUp.origin, camRayUp.direction, Vector3.zero, Vector3.up, out interUp);

            Vector3 interRight;
            VectorTools.RayPlaneIntersect(camRayRight.origin, camRayRight.direction, Vector3.zero, Vector3.up, out interRight);

            // screenUpDirection points from the centre hit toward the right-edge hit, and
            // screenRightDirection points toward the top-edge hit, so input x follows the first
            // and input y the second.
            Vector3 screenUpDirection = (interRight - interCenter).normalized;
            Vector3 screenRightDirection = (interUp - interCenter).normalized;
        
            // The result has unit length, and a zero input gives Vector3.zero because normalized
            // returns zero for a vector too small to scale.
            return (inputDirection.x * screenUpDirection + inputDirection.y * screenRightDirection).normalized;
        }
        #endregion Public Methods
    }

}
