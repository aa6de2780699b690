// Stand-in for UICamera (NGUI, a Unity UI library): the component on a camera that turns input
// into messages (OnClick, OnPress, OnHover, ...) sent to user-interface objects. A message reaches
// an object through Notify, which the game's focus controller and the start program call, e.g.
// UICamera.Notify(button, "OnClick", null) presses a button. The object last given OnHover(true)
// is the highlighted one. The touches of Input (in screen pixels) reach the object under them:
// the first camera finds, for a touch that begins, the object whose enabled collider's box holds
// the touch on screen (of several, the last in hierarchy order, the one drawn on top) and sends it
// OnPress(true), then OnDrag(delta) while the touch moves, OnPress(false) when it ends, and
// OnClick when it ends on that object without having moved.
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
	static readonly List<UICamera> _cameras = new List<UICamera>();
	static GameObject _hoveredObject;

	/// <summary>Stand-in's own: the screen position of the touch handled last (read by UISlider).</summary>
	internal static Vector2 lastTouchPosition { get; private set; }

	readonly Dictionary<int, GameObject> _pressed = new Dictionary<int, GameObject>();
	readonly HashSet<int> _moved = new HashSet<int>();

	/// <summary>The camera events come through: the camera of the first user-interface camera.</summary>
	public static Camera currentCamera
	{
		get
		{
			for (int i = 0; i < _cameras.Count; ++i)
			{
				if (_cameras[i] != null && _cameras[i].cachedCamera != null) return _cameras[i].cachedCamera;
			}
			return null;
		}
	}

	public Camera cachedCamera { get { return GetComponent<Camera>(); } }

	void Awake()
	{
		if (!_cameras.Contains(this)) _cameras.Add(this);
	}

	void OnDestroy()
	{
		_cameras.Remove(this);
	}

	void Update()
	{
		Camera cam = cachedCamera;
		if (cam == null || currentCamera != cam) return;
		for (int i = 0; i < Input.touchCount; ++i)
		{
			Touch touch = Input.GetTouch(i);
			lastTouchPosition = touch.position;
			GameObject pressed;
			_pressed.TryGetValue(touch.fingerId, out pressed);
			if (touch.phase == TouchPhase.Began)
			{
				pressed = FindTouched(cam, touch.position);
				_moved.Remove(touch.fingerId);
				if (pressed == null) _pressed.Remove(touch.fingerId);
				else
				{
					_pressed[touch.fingerId] = pressed;
					Notify(pressed, "OnPress", true);
				}
			}
			else if (pressed == null) continue;
			else if (touch.phase == TouchPhase.Moved)
			{
				_moved.Add(touch.fingerId);
				Notify(pressed, "OnDrag", touch.deltaPosition);
			}
			else if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
			{
				_pressed.Remove(touch.fingerId);
				bool moved = _moved.Remove(touch.fingerId);
				Notify(pressed, "OnPress", false);
				if (touch.phase == TouchPhase.Ended && !moved && FindTouched(cam, touch.position) == pressed) Notify(pressed, "OnClick", null);
			}
		}
	}

	/// <summary>The object whose enabled collider holds the screen point, drawn on top; null when none does.</summary>
	static GameObject FindTouched(Camera cam, Vector2 point)
	{
		GameObject found = null;
		foreach (GameObject root in EngineLoop.RootObjects) FindTouched(cam, point, root.transform, ref found);
		return found;
	}

	static void FindTouched(Camera cam, Vector2 point, Transform t, ref GameObject found)
	{
		if (!t.gameObject.activeInHierarchy) return;
		Collider c = t.GetComponent<Collider>();
		if (c != null && c.enabled)
		{
			Bounds b = c.bounds;
			Vector3 lo = cam.WorldToScreenPoint(b.min), hi = cam.WorldToScreenPoint(b.max);
			if (point.x >= Mathf.Min(lo.x, hi.x) && point.x <= Mathf.Max(lo.x, hi.x) && point.y >= Mathf.Min(lo.y, hi.y) && point.y <= Mathf.Max(lo.y, hi.y)) found = t.gameObject;
		}
		for (int i = 0; i < t.childCount; ++i) FindTouched(cam, point, t.GetChild(i), ref found);
	}

	/// <summary>
	/// Sends the message to every script of the object when the object is active. OnHover with
	/// true makes the object the highlighted one; OnHover with false on it clears the highlight.
	/// </summary>
	public static void Notify(GameObject go, string funcName, object obj)
	{
		if (go == null) return;
		if (funcName == "OnHover" && obj is bool)
		{
			if ((bool)obj) _hoveredObject = go;
			else if (_hoveredObject == go) _hoveredObject = null;
		}
		if (!go.activeInHierarchy) return;
		go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>True when the object is the highlighted one.</summary>
	public static bool IsHighlighted(GameObject go)
	{
		return go != null && _hoveredObject == go;
	}

	/// <summary>The first user-interface camera whose camera draws that layer, or null.</summary>
	public static UICamera FindCameraForLayer(int layer)
	{
		int mask = 1 << layer;
		for (int i = 0; i < _cameras.Count; ++i)
		{
			UICamera cam = _cameras[i];
			if (cam == null) continue;
			Camera c = cam.cachedCamera;
			if (c != null && (c.cullingMask & mask) != 0) return cam;
		}
		return null;
	}
}
