using UnityEngine;

/// <summary>
/// Swaps among optional child state objects by press and hover; the enabled state is the
/// collider's.
/// </summary>
public class UIButton3D : MonoBehaviour
{
	[SerializeField] GameObject _normalState;		// Optional child GameObject shown in the normal state
	[SerializeField] GameObject _hoverState;		// Optional child GameObject shown when the button is being hovered over
	[SerializeField] GameObject _pressedState;		// Optional child GameObject shown when the button is being pressed
	[SerializeField] GameObject _disabledState;		// Optional child GameObject shown when the button is disabled

	public GameObject NormalState {	get { return _normalState; } }
	public GameObject HoverState { get { return _hoverState; } }
	public GameObject PressedState { get { return _pressedState; } }
	public GameObject DisabledState { get { return _disabledState; } }

	// --------------------------------------------------------------
	// isEnabled property functions
	// --------------------------------------------------------------
	public bool isEnabled
	{
		get
		{
			Collider col = GetComponent<Collider>();
			// A missing collider counts as disabled, and setting the value then does nothing.
			return col && col.enabled;
		}
		set
		{			
			Collider col = GetComponent<Collider>();
			if (!col) return;

			// State objects change only when the enabled value changes, so the disabled look is
			// not reset.
			if (col.enabled != value)
			{
				col.enabled = value;
				SetState( value ? NormalState : DisabledState );
			}
		}
	}

	// --------------------------------------------------------------
	// Unity lifecycle events
	// --------------------------------------------------------------
	void Awake()
	{
		SetState( NormalState );
	}

	// --------------------------------------------------------------
	// Button event callback functions
	// --------------------------------------------------------------
	public virtual void OnPress( bool isPressed )
	{
		if( isPressed )
		{
			SetState( PressedState );
		}
		else
		{
			// Releasing goes to hover, on the assumption the pointer is still over the button.
			SetState( HoverState );
		}       
	}

	public virtual void OnFocus( bool isOver )
	{
		if( isOver )
		{
			SetState( HoverState );
		}
		else
		{
			SetState( NormalState );
		}
	}

	// --------------------------------------------------------------
	// On/off method functions
	// --------------------------------------------------------------
	protected virtual void SetState( GameObject state )
	{
		HideAllStates();

		// A missing state object falls back to normal; with no normal object every state stays
		// hidden.
		if ( state != null )
		{
			state.SetActive(true);
		}
		else if ( NormalState != null )
		{
			// Can't recurse forever: NormalState is non-null here, so the call takes the first
			// branch.
			SetState( NormalState );
		}
	}

	void HideAllStates()
	{
		if( NormalState != null )
		{
			NormalState.SetActive( false );
		}
		if( HoverState != null )
		{
			HoverState.SetActive( false );
		}
		if( PressedState != null )
		{
			PressedState.SetActive( false );
		}
		if( DisabledState != null )
		{
			DisabledState.SetActive( false );
		}
	}
}
