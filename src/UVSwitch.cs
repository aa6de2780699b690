using System;
using UnityEngine;

/// <summary>
/// Plug this to a quad and you can switch between the Uv frames bassed on timer.
/// </summary>
public class UVSwitch : MonoBehaviour
{
	[Serializable]
	public class FrameInfo
	{
		public Vector2 Tilling;
		public Vector2 Offset;
	}

	public float TimePerFrame = 1.0f;
	public FrameInfo[] Frames;

	private float _lastChange;
	private Material _material;
	private int _index;

	// Use this for initialization
	void Start ()
	{
		_material = GetComponent<Renderer>().material;
		_index = 0;

		UpdateOffset();
	}

	/// <summary>
	/// Restarts the timer on every switch, so each frame is held at least TimePerFrame seconds. A
	/// null or empty Frames leaves the material untouched.
	/// </summary>
	void UpdateOffset()
	{
		if ( Frames == null || Frames.Length == 0 )
		{
			return;
		}
		_lastChange = Time.time;
		_material.mainTextureOffset = Frames[_index].Offset;
		_material.mainTextureScale = Frames[_index].Tilling;
	}

	// Update is called once per frame
	void Update ()
	{
		if ( Frames == null || Frames.Length == 0 )
		{
			return;
		}
		// At most one step per Update: with TimePerFrame 0.1, a 0.3 s hitch still advances only
		// one frame.
		if ( Time.time - _lastChange > TimePerFrame )
		{
			_index = _index + 1;
			if ( _index == Frames.Length )
			{
				_index = 0;
			}
			UpdateOffset();
		}
	}
}
