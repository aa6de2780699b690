// Stand-in for UIScrollView (NGUI, a Unity UI library): a panel whose content the user drags.
// There is no dragging here: the game moves the content through springs (SpringPanel) and
// ResetPosition puts the panel back where it started. The notifications are called when the
// movement they name happens (onStoppedMoving when a spring on the panel ends).
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
	public enum Movement
	{
		Horizontal,
		Vertical,
		Unrestricted,
	}

	public delegate void OnDragNotification();

	public Movement movement = Movement.Horizontal;

	public OnDragNotification onDragStarted;
	public OnDragNotification onMomentumMove;
	public OnDragNotification onStoppedMoving;

	bool _startSaved;
	Vector3 _startPosition;
	Vector2 _startClipOffset;

	void Start()
	{
		SaveStart();
	}

	/// <summary>Keeps where the panel is as its start, once: when the scroll view starts or is first reset, whichever comes first.</summary>
	void SaveStart()
	{
		if (_startSaved) return;
		_startSaved = true;
		_startPosition = transform.localPosition;
		UIPanel panel = GetComponent<UIPanel>();
		if (panel != null) _startClipOffset = panel.clipOffset;
	}

	/// <summary>Stops any spring and puts the content back at the start: the panel's start position and clip offset.</summary>
	public void ResetPosition()
	{
		SaveStart();
		DisableSpring();
		transform.localPosition = _startPosition;
		UIPanel panel = GetComponent<UIPanel>();
		if (panel != null) panel.clipOffset = _startClipOffset;
	}

	/// <summary>Stops the spring moving the panel, where it is.</summary>
	public void DisableSpring()
	{
		SpringPanel sp = GetComponent<SpringPanel>();
		if (sp != null) sp.enabled = false;
	}
}
