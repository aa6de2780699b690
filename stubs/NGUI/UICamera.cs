// Stand-in for UICamera (NGUI, a Unity UI library): the component on a camera that turns input
// into messages (OnClick, OnPress, OnHover, ...) sent to user-interface objects. There is no
// pointer here: a message reaches an object through Notify, which the game's focus controller
// and the start program call, e.g. UICamera.Notify(button, "OnClick", null) presses a button.
// The object last given OnHover(true) is the highlighted one.
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
	static readonly List<UICamera> _cameras = new List<UICamera>();
	static GameObject _hoveredObject;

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
