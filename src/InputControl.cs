using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(Transform))]
// Main UI controller. Object that controls UI. Every control this way
// when touched goes through this script as an event. This controls
// all kinds of actions. Make sure this object is the highest latched
// object in the collision chain. Having this as parent won't help.
public class InputControl : MonoBehaviour
{
    // To Be extended or overloaded.
    public enum eAxis
    {
        ke_None = -1,
        ke_A = 0,
        ke_B,
        ke_C,
        ke_Count
    }

    public enum eControlMode
    {
        ke_None = -1,
        ke_Normal = 0,
        ke_Cutscene,
        ke_Pause,
        ke_Count
    }

    protected Transform mo_Transform;

    // Public attributes.
    public bool mb_TakeTouch = false;
    public eAxis me_MappedAxis = eAxis.ke_None;
    public Buttons.eButtonID me_MappedButton = Buttons.eButtonID.ke_None;


    private Collider mo_Collider;

    public eControlMode[] mte_ActiveControlModes;
    private int mi_ActiveControlModesFlags;

    // Accessor methods.

    protected virtual void Awake()
    {
        mo_Transform = base.transform;
        // Calculate Active Control Flags.
        int ActiveControlModes = this.mte_ActiveControlModes.Length;
        for (int i = 0; i < ActiveControlModes; i++)
        {
            // Crreate an int with active control
            // mode flags the same way
            mi_ActiveControlModesFlags |= 1 << ((int)mte_ActiveControlModes[i] & 31);
        }
        mo_Collider = base.GetComponent<Collider>();
    }
    protected virtual void Start()
    {
    }

    protected virtual void OnDestroy()
    {
    }

    public Collider GetCollider()
    {
        return mo_Collider;
    }
    // This version of update and fixedupdate, should also provide timing in
    // respect to the timeScale and the time.
    // For instance, the a virtual joystick can also behave like stick case it
    // freezes time but the player can handle it like if time was still on.
    protected virtual void Update()
    {
    }

    protected virtual void FixedUpdate()
    {
    }
    protected virtual void LateUpdate()
    {
    }

    /// <summary>
    /// True if any tracked touch's ray from any camera meets the collider's axis-aligned bounds.
    /// That box can be larger than the collider's own shape.
    /// </summary>
    public bool HasTouchInZone()
    {
        for (int i = Camera.allCameras.Length - 1; i >= 0; i--)
        {
            Camera o_TouchCamera = Camera.allCameras[i];
            foreach (TouchInfo o_TouchInfo in InputController.GetInstance().GetTouchList())
            {
                Vector2 av2_touchPosition = o_TouchInfo.GetPosition();
                Ray o_ray = o_TouchCamera.ScreenPointToRay(av2_touchPosition);
                Bounds o_bounds = GetCollider().bounds;
                if (o_bounds.IntersectRay(o_ray)) 
                {
                    return true;
                }
            }
        }
        return false;
    }

    public bool IsTouchInZone(Vector2 av2_touchPosition)
    {
        for (int i = Camera.allCameras.Length - 1; i >= 0; i--)
        {
            Camera o_TouchCamera = Camera.allCameras[i];
            Ray o_ray = o_TouchCamera.ScreenPointToRay(av2_touchPosition);
            if (GetCollider().bounds.IntersectRay(o_ray))
            {
                return true;
            }
        }
        return false;

    }
	/// <summary>
	/// Null until the controller has assigned a touch to this control.
	/// </summary>
	public List<InputController.sAssignedTouch> AssignedTouches
	{
		get {return InputController.GetInstance().GetAssignedTouches(this);}
	}

    private bool IsInActiveMode()
    {
        int i_CurrentModeFlag = 1 << (int)InputController.GetInstance().CurrentMode;
        if ((i_CurrentModeFlag & mi_ActiveControlModesFlags) > 0)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Both components are negated before storing, so (1, 0) is stored as (-1, 0). The value goes
    /// to me_MappedAxis, not to the axis argument.
    /// </summary>
    public virtual void SetAxis(eAxis axis, Vector2 value)
    {
        // Joystick lives in a leftHanded Coord system while Input Controller is
        // Right Handed.
        value.x = -value.x;
        value.y = -value.y;
        InputController.GetInstance().SetAxis(me_MappedAxis, value);
    }
    public void EnableCollider(bool ab_Enable)
    {
        mo_Collider.enabled = ab_Enable;
    }

    public bool IsColliderEnabled()
    {
        return mo_Collider.enabled;
    }
}
