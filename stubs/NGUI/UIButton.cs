// Stand-in for UIButton (NGUI, a Unity UI library): a button. Receiving the OnClick message
// (UICamera.Notify(go, "OnClick", null)) while enabled runs its onClick callbacks. Its state
// also picks the sprite shown by the target's UISprite.
using System.Collections.Generic;
using UnityEngine;

public class UIButton : UIButtonColor
{
	public List<EventDelegate> onClick = new List<EventDelegate>();

	[SerializeField] private string _normalSprite;
	[SerializeField] private string _hoverSprite;
	[SerializeField] private string _pressedSprite;
	[SerializeField] private bool _interactable = true;

	public string normalSprite
	{
		get { return _normalSprite; }
		set { _normalSprite = value; }
	}

	public string hoverSprite
	{
		get { return _hoverSprite; }
		set { _hoverSprite = value; }
	}

	public string pressedSprite
	{
		get { return _pressedSprite; }
		set { _pressedSprite = value; }
	}

	/// <summary>
	/// Whether the button reacts: the script is enabled, the button is not switched off, and its
	/// collider, when it has one, is enabled. Switching it shows the normal or disabled state.
	/// </summary>
	public override bool isEnabled
	{
		get
		{
			if (!enabled || !_interactable) return false;
			Collider c = GetComponent<Collider>();
			return c == null || c.enabled;
		}
		set
		{
			_interactable = value;
			Collider c = GetComponent<Collider>();
			if (c != null) c.enabled = value;
			SetState(value ? State.Normal : State.Disabled, false);
		}
	}

	public override void SetState(State state, bool instant)
	{
		base.SetState(state, instant);
		if (tweenTarget == null) return;
		UISprite sprite = tweenTarget.GetComponent<UISprite>();
		if (sprite == null) return;
		string name = state == State.Hover ? _hoverSprite : state == State.Pressed ? _pressedSprite : _normalSprite;
		if (!string.IsNullOrEmpty(name)) sprite.spriteName = name;
	}

	void OnClick()
	{
		if (isEnabled) EventDelegate.Execute(onClick);
	}
}
