/*
 * Tweens a target's scale on press and focus events, relative to the base scale captured once in
 * Start. The hover and pressed values are per-axis multipliers of that base scale.
 */
using UnityEngine;

/// <summary>
/// Attaching this script will scale the specified target when the mouse hovers over the collider.
/// </summary>

public class UIFocusButtonScale : MonoBehaviour
{
	public Transform tweenTarget;
	public Vector3 hover = new Vector3(1.1f, 1.1f, 1.1f);
	public Vector3 pressed = new Vector3(1.05f, 1.05f, 1.05f);
	public float duration = 0.2f;
	
	Vector3 mScale;
	bool mStarted = false;
	bool mHighlighted = false;
	
	void Start ()
	{
		if (!mStarted)
		{
			mStarted = true;
			// The base scale is read only once. For example, hover (1.1,1.1,1.1) on a base of
			// (2,2,2) tweens to (2.2,2.2,2.2).
			if (tweenTarget == null) tweenTarget = transform;
			mScale = tweenTarget.localScale;
		}
	}

	void OnEnable ()
	{
		// Re-evaluated only if the button was highlighted when it was disabled.
		if (mStarted && mHighlighted)
		{
			OnFocus(UICamera.IsHighlighted(gameObject));
		}
	}
	
	/// <summary>
	/// Snaps the tween back to the base scale and stops it, so a disabled button does not stay
	/// enlarged.
	/// </summary>
	void OnDisable ()
	{
		if (mStarted && tweenTarget != null)
		{			
			TweenScale ts = tweenTarget.GetComponent<TweenScale>();
			
			if (ts != null)
			{
				ts.value = mScale;
				ts.enabled = false;
			}
		}
	}
	
	void OnPress (bool isPressed)
	{
		if (enabled)
		{
			if (!mStarted) Start();
			// On release the target tweens to the hover scale if the button is still highlighted,
			// otherwise back to the base scale.
			TweenScale.Begin(tweenTarget.gameObject, duration, isPressed ? Vector3.Scale(mScale, pressed) : UICamera.IsHighlighted(gameObject) ? Vector3.Scale(mScale, hover) : mScale).method = UITweener.Method.EaseInOut;

		}
	}
	
	void OnFocus (bool isOver)
	{
		if (enabled)
		{
			if (!mStarted)
				Start();

			TweenScale.Begin(tweenTarget.gameObject, duration, isOver ? Vector3.Scale(mScale, hover) : mScale).method = UITweener.Method.EaseInOut;
			mHighlighted = isOver;
		}
	}
}
