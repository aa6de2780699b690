/*
 * Swaps a sprite between normal, hover, pressed and disabled names. The choice follows focus and
 * press events and whether the collider is enabled. The sprite is made pixel-perfect after each
 * change.
 */
using UnityEngine;

public class UIFocusImageButton : MonoBehaviour
{
	public UISprite target;
	public string normalSprite;
	public string hoverSprite;
	public string pressedSprite;
	public string disabledSprite;
	
	/// <summary>
	/// Whether the button will be enabled or disabled. No collider means the button will always be disabled.
	/// </summary>
	
	public bool isEnabled
	{
		get
		{
			Collider c = GetComponent<Collider>();
			return c && c.enabled;
		}
		set
		{
			Collider c = GetComponent<Collider>();
			// With no collider the setter does nothing. The image is refreshed only when the
			// enabled state actually changes.
			if (!c) return;

			if (c.enabled != value)
			{
				c.enabled = value;
				UpdateImage();
			}
		}
	}
	void OnEnable ()
	{
		// Falls back to the first child UISprite when no target is assigned.
		if (target == null) target = GetComponentInChildren<UISprite>();
		UpdateImage();
	}
	
	void UpdateImage ()
	{
		if (target != null)
		{
			if (isEnabled)
			{
				target.spriteName = UICamera.IsHighlighted(gameObject) ? hoverSprite : normalSprite;
			}
			else
			{
				target.spriteName = disabledSprite;
			}
			
			target.MakePixelPerfect();
		}
	}
	
	void OnFocus (bool isOver)
	{
		if (isEnabled  && target != null)
		{
			target.spriteName = isOver ? hoverSprite : normalSprite;
			target.MakePixelPerfect();
		}
	}
	
	void OnPress (bool pressed)
	{
		if (pressed)
		{
			target.spriteName = pressedSprite;
			target.MakePixelPerfect();
		}
		else
		{
			// On release, UpdateImage picks hover, normal or disabled to match the current state.
			UpdateImage();
		}
	}
}
