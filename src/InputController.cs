using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[RequireComponent(typeof(Transform))]
// Main UI controller. Object that controls UI. Every control this way
// when touched goes through this script as an event. This controls
// all kinds of actions. Make sure this object is the highest latched
// object in the collision chain. Having this as parent won't help.
[AddComponentMenu("BRIVERIO/Controls/Joystick")]
public class InputController : InputControl
{
	public struct sTouchCollision
	{
		public InputControl o_CollidedControl;
		public RaycastHit o_HitInfo;
		public Camera o_Camera;
	}

    public struct sAssignedTouch
    {
        public sAssignedTouch(TouchInfo o_TouchInfo, Camera o_Camera)
        {
            mo_TouchInfo = o_TouchInfo;
            mo_Camera = o_Camera;
        }
              
        public TouchInfo GetTouchInfo()
        {
            return mo_TouchInfo;
        }

        public Camera GetCamera()
        {
            return mo_Camera;
        }

        // Private attributes.
        TouchInfo mo_TouchInfo;
        Camera mo_Camera;
    }

    const int ki_NumMouseButtons = 2;
    const int ki_TouchListInitialSize = 10;
    const int ki_AssignmentTouchListInitialSize = 1;
    /// <summary>
    /// Touch rays stop at 200 units, so controls farther than that from the camera are never hit.
    /// </summary>
    public const float mf_CollisionRayLength = 200f;
	
	// Public attributes.
	public Camera mo_DefaultCamera;
    public bool mb_Enabled = true;
   	
	// Private attributes.
	static InputController mo_Instance = null;
		
	Vector2[] mv2_Axis;
    bool[] mb_AxisValid;
    public LayerMask mo_ClickableLayers;


	List<TouchInfo> mto_Touches;

    Dictionary<InputControl, List<sAssignedTouch>> mto_AssignedTouchMap;

    List<TouchInfo> mto_NewTouches;
    
    Dictionary<InputControl, List<sAssignedTouch>> mto_AssignedTouchToRemoveMap;
    List<InputControl> mto_InputControlsToRemove;
    List<TouchInfo> mto_TouchesToRemove;

	// UI State control attributes.
	public int mi_NumMappableTouches = 1;
    eControlMode me_CurrentMode = eControlMode.ke_None;

	Buttons			mo_Buttons;
	TouchTargets	mo_TouchTargets;

	#region UNITY_FUNCTIONS
	protected override void Awake()
	{
        base.Awake();
		// The most recently awakened controller becomes the instance, and OnDestroy clears it.
		mo_Instance = this;	
		mto_AssignedTouchMap = new Dictionary<InputControl, List<sAssignedTouch>>();
		mto_Touches = new List<TouchInfo>(ki_TouchListInitialSize);
		mto_NewTouches = new List<TouchInfo>(ki_TouchListInitialSize);
		mto_TouchesToRemove = new List<TouchInfo>(ki_TouchListInitialSize);
        mto_AssignedTouchToRemoveMap = new Dictionary<InputControl, List<sAssignedTouch>>();
        mto_InputControlsToRemove = new List<InputControl>();
		
		mo_Buttons			= new Buttons();
		mo_TouchTargets		= new TouchTargets();
		
		mv2_Axis = new Vector2[(int)eAxis.ke_Count];
        mb_AxisValid = new bool[(int)eAxis.ke_Count];

        // Falls back to the main camera when none has been set in the inspector.
        if( mo_DefaultCamera == null )
        {
            mo_DefaultCamera = Camera.main;
        }
    }

    // Start is called just before any of the
    // Update methods is called the first time.
    protected override void Start()
    {
        base.Start();
    }

	protected override void OnDestroy()
	{
		base.OnDestroy();
		mo_Instance = null;
	}

	public static InputController GetInstance()
	{
		return mo_Instance;
	}
	public override void SetAxis( eAxis ae_Axis, Vector2 v2_Value )
    {
        // ke_None is skipped, so controls with no mapped axis can call this freely.
        if(ae_Axis != eAxis.ke_None)
        {
            mv2_Axis[(int)ae_Axis].x = v2_Value.x;
            mv2_Axis[(int)ae_Axis].y = v2_Value.y;
    		
    	    mb_AxisValid[(int)ae_Axis] = true;
        }
	}

	/// <summary>
	/// This flag is cleared again by ResetAxis at the start of every Update.
	/// </summary>
	public bool HasAxisValue( eAxis ae_Axis )
	{
		return mb_AxisValid[(int)ae_Axis];
	}

    public Vector2 GetAxis(eAxis ae_Axis)
    {
        return mv2_Axis[(int)ae_Axis];
    }

    public void ResetAxis()
    {
        for (int i = 0; i < (int)eAxis.ke_Count; i++)
        {
            mv2_Axis[i].x = mv2_Axis[i].y = 0;
            mb_AxisValid[i] = false;
        }
    }

    public int GetClickableLayerMask()
	{
		return (int)mo_ClickableLayers;
	}
	
	/// <summary>
	/// A read-only view, so callers cannot add or remove tracked touches.
	/// </summary>
	public IEnumerable GetTouchList()
	{
		return mto_Touches.AsReadOnly();
	}
	
	void AddTouch( TouchInfo ao_Touch )
	{
		mto_Touches.Add( ao_Touch );
	}

	#region UI
    public void SetCurrentMode(eControlMode ae_Mode)
    {
        me_CurrentMode = ae_Mode;
    }

    public eControlMode CurrentMode
    {
        get 
        {
            return me_CurrentMode;
        }
    }
	#endregion UI

	#region BUTTONS
	public void ButtonDown( Buttons.eButtonID ae_ButtonID )
	{
		mo_Buttons.ButtonDown( ae_ButtonID );
	}
	
	public bool IsButtonDown( Buttons.eButtonID ae_ButtonID )
	{
		return mo_Buttons.IsButtonDown( ae_ButtonID );
	}
	
	private void ResetButtons()
	{
		mo_Buttons.ResetButtons();
	}
	#endregion            BUTTONS

	#region TOUCH TARGETS
	public void SendTouchTarget( TouchTargets.eTouchTargetID ae_TouchTargetID, Vector3 av3_target )
	{
		mo_TouchTargets.SendTouchTarget( ae_TouchTargetID, av3_target );
	}
	
	public bool HasTouchTarget( TouchTargets.eTouchTargetID ae_TouchTargetID )
	{
		return mo_TouchTargets.HasTouchTarget(ae_TouchTargetID);
	}
	
	public Vector3 GetTouchTarget( TouchTargets.eTouchTargetID ae_TouchTargetID )
	{
		return mo_TouchTargets.GetTouchTarget(ae_TouchTargetID);
	}

	private void ResetTouchTargets()
	{
		mo_TouchTargets.Reset();
	}
	#endregion           TOUCH TARGETS
	// Update is called once per frame.
	protected override void Update()
	{
        // Update the TouchInfos.
        foreach (TouchInfo o_Touch in mto_Touches)
        {
            // Touches are updated before cleanup, so touches released this frame are dropped now.
            o_Touch.Update();
        }

        // Clean invald touches.
        CleanInvalidTouches();

		ResetAxis();
		// ResetButtons must run before mo_Buttons.Update. Otherwise the presses just moved out of
		// the pending array would be wiped.
		ResetButtons();
		mo_Buttons.Update();
		mo_TouchTargets.Update();

		// When disabled, state is still reset and released touches are still cleaned up, but no
		// new touches are taken.
		if( !mb_Enabled )
		{
		    return;
		}

        // Poll for new touches.
        // Clean the contents of mto_NewTouches.
        // It is an auxiliar container, it persists to avoid
        // GC calls during every input polling.
        mto_NewTouches.Clear();
        foreach (Touch o_Touch in Input.touches)
        {
            // Add new touches to such array of touches.
            if (o_Touch.phase == TouchPhase.Began)
            {
                mto_NewTouches.Add(new TouchscreenTouch(o_Touch.fingerId));
            }
            
        }

        // Don't assign Input for new touches when Game is loading.
        // We don't want to mark such input control with a new touch assigned
        // if game is in a Beginning state and didn't actually start yet.
        if( !GameFlowManager.IsLoading() )
        {
            foreach (TouchInfo o_Touch in mto_NewTouches)
            {
                // Hand this touch over to an InputControl that has been touched or
                // to an input control that wants to receive any detected touch input.
                // Try to collide with any touch input control.
                sTouchCollision o_TouchCollision = 
                new sTouchCollision();
                if (CollideTouchPoint(o_Touch.GetPosition(), ref o_TouchCollision))
                {
                    // Found a function that has been collided and is able to take a touch input.
                    // Assign the current touch.
                    AssignTouch(o_Touch, o_TouchCollision.o_CollidedControl, o_TouchCollision.o_Camera);
                    // Assign touches to InputControls that don't require
                    // mouse interaction but receive Input anyway.
                    if (!o_TouchCollision.o_CollidedControl.mb_TakeTouch)
                    {
                        AssignTouch(o_Touch, this, mo_DefaultCamera);
                    }

                }
                else
                {
                    // Assign this touch to this controller so that it receives 
                    // updated touch input.
                    AssignTouch(o_Touch, this, mo_DefaultCamera);
                }
                // Add this Touch to the this Singleton's
                // touch array.
                AddTouch(o_Touch);
            }
        }
    
		base.Update();
	}
    #endregion UNITY_FUNCTIONS
    #region TOUCH_INPUT
	public bool CollideTouchPoint( Vector2 av2_TouchPosition, ref sTouchCollision ao_TouchCollision )
	{
		// Iterate over all cameras from last to first.
		for( int i = Camera.allCameras.Length-1 ; i >= 0 ; i-- )
		{
			Camera o_TouchCamera = Camera.allCameras[i];
            Ray o_ray = o_TouchCamera.ScreenPointToRay( av2_TouchPosition );
            RaycastHit o_HitInfo = new RaycastHit();
            // Only layers that are both clickable and drawn by this camera can be hit.
            if (Physics.Raycast(o_ray, out o_HitInfo, mf_CollisionRayLength, GetClickableLayerMask() & o_TouchCamera.cullingMask))
            {
                InputControl o_Control = o_HitInfo.collider.gameObject.GetComponent<InputControl>();
                if (o_Control != null && o_Control.enabled)
                {
                    ao_TouchCollision.o_CollidedControl = o_Control;
                    ao_TouchCollision.o_Camera = o_TouchCamera;
                    ao_TouchCollision.o_HitInfo = o_HitInfo;
                    return true;
                }
                else
                {
                    return false;
                }
            }
		}
		
		// None of the cameras intersected this touch
		// point with their near plane.
		return false;
	}
		
	
    public bool CollideTouchPoint( Vector2 av2_TouchPosition, Camera ao_Camera,
        ref sTouchCollision ao_TouchCollision )
    {
        // Ray to follow to 
        // collide against a 3d object
        Ray o_ray = ao_Camera.ScreenPointToRay(av2_TouchPosition);
        RaycastHit o_HitInfo = new RaycastHit();
        if (Physics.Raycast(o_ray, out o_HitInfo, mf_CollisionRayLength, GetClickableLayerMask() & ao_Camera.cullingMask))
        {
            InputControl o_Control = o_HitInfo.collider.gameObject.GetComponent<InputControl>();
            if (o_Control != null && o_Control.enabled)
            {
                ao_TouchCollision.o_HitInfo = o_HitInfo;
                ao_TouchCollision.o_CollidedControl = o_Control;
                ao_TouchCollision.o_Camera = ao_Camera;
                return true;
            }
            else
            {
                return false;
            }
        }
        return false;
    }

    /// <summary>
    /// Unlike the instance overloads, any collider in the mask counts as a hit. The last camera in
    /// the list is tried first.
    /// </summary>
    public static bool CollideTouchPoint(Vector2 av2_TouchPosition, int i_LayerMask, ref Vector3 av3_CollisionPoint)
    {
        Vector3 collisionPoint = new Vector3();

        // Iterate over all cammeras from last to first.
        for (int i = Camera.allCameras.Length - 1; i >= 0; i--)
        {
            Camera o_TouchCamera = Camera.allCameras[i];
            if (CollideTouchPoint(o_TouchCamera, av2_TouchPosition, i_LayerMask, ref collisionPoint))
            {
                av3_CollisionPoint = collisionPoint;
                return true;
            }
        }

        // None of the cameras intersected this touch
        // point with their near plane.
        return false;
    }
    public static bool CollideTouchPoint(Camera ao_Camera, Vector2 av2_TouchPosition,
    int i_LayerMask, ref Vector3 av3_CollisionPosition)
    {
        // Ray to follow to 
        // collide against a 3d object
        Ray o_ray = ao_Camera.ScreenPointToRay(av2_TouchPosition);
        RaycastHit o_HitInfo = new RaycastHit();
        if (Physics.Raycast(o_ray, out o_HitInfo, mf_CollisionRayLength, i_LayerMask))
        {
            av3_CollisionPosition = o_HitInfo.point;
            return true;
        }
        return false;
    }

	public static bool CollideTouchPoint( Camera ao_Camera, Vector2 av2_TouchPosition,
		int i_LayerMask, ref RaycastHit ao_HitInfo )
	{
		// Ray to follow to 
		// collide against a 3d object
		Ray o_ray = ao_Camera.ScreenPointToRay( av2_TouchPosition );
        
        if (Physics.Raycast(o_ray, out ao_HitInfo, mf_CollisionRayLength, i_LayerMask))
        {
            return true;
        }
        return false;
	}
    /// <summary>
    /// Always returns true. The straight-line distance from the camera to the object is used as the
    /// screen depth.
    /// </summary>
    public static bool CollideTouchPointRelativeToObject( Camera ao_Camera, Vector2 av2_TouchPosition, Vector3 av3_ObjectPosition,
        ref Vector3 av3_CollisionPoint )
    {
        Vector3 v3_TouchInCamera = new Vector3(av2_TouchPosition.x, av2_TouchPosition.y, 
            (av3_ObjectPosition - ao_Camera.transform.position).magnitude);
        av3_CollisionPoint = ao_Camera.ScreenToWorldPoint(v3_TouchInCamera);

        return true;
    }


    /// <summary>
    /// Always returns true. The point lies af_DistanceFromCamera along the camera's view depth.
    /// </summary>
    public static bool CollideTouchPointWithCamera(Camera ao_Camera, float af_DistanceFromCamera,
        Vector2 av2_TouchPosition, ref Vector3 av3_collisionPoint)
    {
        Vector3 v3_TouchInCamera = new Vector3(av2_TouchPosition.x, av2_TouchPosition.y, af_DistanceFromCamera);
        av3_collisionPoint = ao_Camera.ScreenToWorldPoint(v3_TouchInCamera);

        return true;
    }


    /// <summary>
    /// One touch can be assigned to several controls. Each control's list keeps touches in the
    /// order they were assigned.
    /// </summary>
    public void AssignTouch(TouchInfo ao_touchInfo, InputControl ao_Control, Camera ao_camera)
    {
        sAssignedTouch o_AssignedTouch = new sAssignedTouch(ao_touchInfo, ao_camera);

        // Lookup on the dictionary to find out if this input control
        // already has a list of assigned touches. If not create
        // one and add it to the dictionary. If it does just
        // return the array lazily for the list of touches of this
        // particular input control.
        List<sAssignedTouch> o_TouchList;
        if( !mto_AssignedTouchMap.TryGetValue( ao_Control, out o_TouchList ) )
        {
            // No dictionary entry for the designated inputControl.
            // Create an entry with an empty list.
            List<sAssignedTouch> o_NewTouchList = new List<sAssignedTouch>(ki_AssignmentTouchListInitialSize);
            mto_AssignedTouchMap.Add( ao_Control, o_NewTouchList );
            // Now that the dictionary entry exists return its value.
            o_TouchList = mto_AssignedTouchMap[ao_Control];
        }
        o_TouchList.Add(o_AssignedTouch);
    }

    /// <summary>
    /// A null return means this control has never been assigned a touch. An empty list means it
    /// was, and all of those touches have since been released.
    /// </summary>
    public List<sAssignedTouch> GetAssignedTouches(InputControl ao_InputControl)
    {
        // Return assigned touchInfo for the requested or null.
        List<sAssignedTouch> o_TouchList;
        if (mto_AssignedTouchMap.TryGetValue(ao_InputControl, out o_TouchList))
        {
            return o_TouchList;
        }
        return null;
    }

    /// <summary>
    /// First drops map entries for destroyed controls. Then it removes released touches from the
    /// touch list and from every control's assigned list.
    /// </summary>
    void CleanInvalidTouches()
    {
        // Clean inputControlMap
        // Clean invalid inputControls (those destroyed during the last frame)
        mto_InputControlsToRemove.Clear(); // Let's reuse container instead of creating another on the fly.
        foreach (KeyValuePair<InputControl, List<sAssignedTouch>> kv in mto_AssignedTouchMap)
        {
            // Remove from the map (later) if reference
            // to the unity object is null.
            if (kv.Key == null)
            {
                // Keys are collected first because the dictionary cannot be changed while it is
                // being enumerated.
                mto_InputControlsToRemove.Add(kv.Key);
            }
        }

        // Remove invalid controllers that have been destroyed and now are holders
        // of invalid reference.
        foreach (InputControl o_Destroyed in mto_InputControlsToRemove)
        {
            mto_AssignedTouchMap.Remove(o_Destroyed);
            mto_AssignedTouchToRemoveMap.Remove(o_Destroyed);
        }

        // Poll to see if a touch has been released.
        mto_TouchesToRemove.Clear();
        foreach (TouchInfo o_Touch in mto_Touches)
        {
            // Poll to see which touches have been
            // released and store them in a container
            // so that we can clean references to those
            // removed TouchInfos.
            if (!o_Touch.Exists())
            {
                mto_TouchesToRemove.Add(o_Touch);
            }
        }

        // Clean the dictionary of touches assigned to InputControls.
        // Removed assigned controls that don't map to an existing unity object. 
        foreach (KeyValuePair<InputControl, List<sAssignedTouch>> kv in mto_AssignedTouchToRemoveMap)
        {
            // Let's clear the touchinfo container before using it.
            // We neeed an empty container every time we iterate through the inputControls.
            kv.Value.Clear();
        }
        foreach (TouchInfo o_ToRemove in mto_TouchesToRemove)
        {
            // Clean assigned touches first.
            // Remove any assigned touch from the InputControl's assigned touch list.
            // AGH! HOW SMART! This structure really pays off since we don't need 
            // the enumerator of lists to hack the c# rul
            // when modifying a Dictionary.
            foreach (KeyValuePair<InputControl, List<sAssignedTouch>> kv in mto_AssignedTouchMap)
            {
                // Search and add this element for removal in the
                // current collections iteration removed collection.
                foreach (sAssignedTouch o_Touch in kv.Value)
                {
                    if (o_Touch.GetTouchInfo() == o_ToRemove)
                    {
                        // Shortening this is fair since all 
                        // elements to remove are the same key in the
                        // invalid touch clearing collection.
                        // Create or use the inputControl to touchinfo 
                        // invalid assigned touches.
                        List<sAssignedTouch> o_SharedKeyArray;
                        if (!mto_AssignedTouchToRemoveMap.TryGetValue(kv.Key, out o_SharedKeyArray))
                        {
                            o_SharedKeyArray = new List<sAssignedTouch>(ki_AssignmentTouchListInitialSize);
                            mto_AssignedTouchToRemoveMap.Add(kv.Key, o_SharedKeyArray);
                        }
                        // Found a touch to remove.
                        o_SharedKeyArray.Add(o_Touch);
                    }
                }

                // Clean up the main touch info collection.
                // The collection of touches that are alive.
                mto_Touches.Remove(o_ToRemove);
                // Remove assigned inputControl touches that are
                // referenced in the list of invalid assignmnts.
                foreach (KeyValuePair<InputControl, List<sAssignedTouch>> kv_Remove in 
                    mto_AssignedTouchToRemoveMap)
                {
                    foreach (sAssignedTouch o_Touch in kv_Remove.Value)
                    {
                        // Indexing requires the key to be in the main map. Destroyed controls were
                        // removed from both maps above.
                        mto_AssignedTouchMap[kv_Remove.Key].Remove(o_Touch);
                    }
                }
            }
        }
    }

    void DebugPrintTouchInfo()
    {
        foreach (Touch o_Touch in Input.touches)
        {
            string s_TouchInfo = o_Touch.fingerId
                + " " + o_Touch.position.ToString();
            Debug.Log(string.Format("{0}\n", s_TouchInfo));
        }
    }

	#endregion             TOUCH_INPUT

	#region Input_Controller
	/// <summary>
	/// Clears buttons, axes and touch targets, but leaves tracked touches and their assignments in
	/// place.
	/// </summary>
	public void Reset()
	{
		ResetButtons();
		ResetAxis();
		ResetTouchTargets();
	}
	/// <summary>
	/// Stops new touches from being taken. Existing touches keep updating and are still cleaned up.
	/// </summary>
	public void Disable()
	{
		mb_Enabled = false;
	}
	
	public void Enable()
	{
		mb_Enabled = true;
	}
    #endregion             Input_Controller
}
