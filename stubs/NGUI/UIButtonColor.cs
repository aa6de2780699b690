// Stand-in for UIButtonColor (NGUI, a Unity UI library): colors a widget by the state of a
// button (normal, hovered, pressed, disabled). The state follows the OnHover and OnPress
// messages the object receives; the color is set on the target widget at once.
using UnityEngine;

public class UIButtonColor : MonoBehaviour
{
	public enum State
	{
		Normal,
		Hover,
		Pressed,
		Disabled,
	}

	/// <summary>The object whose widget is colored; this object when not set.</summary>
	public GameObject tweenTarget;
	public Color hover = new Color(0.88f, 0.78f, 0.59f, 1f);
	public Color pressed = new Color(0.72f, 0.64f, 0.48f, 1f);
	public Color disabledColor = Color.grey;

	/// <summary>Set the color again even when the state does not change.</summary>
	public bool alwaysRefreshColor;

	State _state = State.Normal;
	bool _initDone;
	Color _defaultColor = Color.white;
	UIWidget _widget;

	public virtual bool isEnabled
	{
		get { return enabled; }
		set { enabled = value; }
	}

	/// <summary>Finds the target widget (once it exists) and keeps its color as the normal one.</summary>
	void Init()
	{
		if (_initDone && _widget != null) return;
		_initDone = true;
		if (tweenTarget == null) tweenTarget = gameObject;
		_widget = tweenTarget.GetComponent<UIWidget>();
		if (_widget != null) _defaultColor = _widget.color;
	}

	protected virtual void Awake()
	{
		Init();
	}

	protected virtual void OnEnable()
	{
		Init();
		SetState(isEnabled ? (UICamera.IsHighlighted(gameObject) ? State.Hover : State.Normal) : State.Disabled, true);
	}

	protected virtual void OnHover(bool isOver)
	{
		if (isEnabled) SetState(isOver ? State.Hover : State.Normal, false);
	}

	protected virtual void OnPress(bool isPressed)
	{
		if (isEnabled) SetState(isPressed ? State.Pressed : (UICamera.IsHighlighted(gameObject) ? State.Hover : State.Normal), false);
	}

	/// <summary>Moves to the state and colors the target for it.</summary>
	public virtual void SetState(State state, bool instant)
	{
		Init();
		if (alwaysRefreshColor || _state != state)
		{
			_state = state;
			UpdateColor(instant);
		}
	}

	/// <summary>Colors the target widget for the current state.</summary>
	public void UpdateColor(bool instant)
	{
		Init();
		if (_widget == null) return;
		switch (_state)
		{
			case State.Hover: _widget.color = hover; break;
			case State.Pressed: _widget.color = pressed; break;
			case State.Disabled: _widget.color = disabledColor; break;
			default: _widget.color = _defaultColor; break;
		}
	}
}
