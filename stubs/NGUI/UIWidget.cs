// Stand-in for UIWidget (NGUI, a Unity UI library): a rectangle of the user interface with a
// size, a depth and a color. Nothing is drawn; the widget keeps the values set on it and works
// out its bounds and visibility from them (size centred on its transform).
using UnityEngine;

public class UIWidget : UIRect
{
	[SerializeField] private Color _color = Color.white;
	[SerializeField] private int _width = 100;
	[SerializeField] private int _height = 100;
	[SerializeField] private int _depth = 0;

	public Color color
	{
		get { return _color; }
		set { _color = value; }
	}

	public override float alpha
	{
		get { return _color.a; }
		set { _color.a = value; }
	}

	public int width
	{
		get { return _width; }
		set { _width = value < 2 ? 2 : value; }
	}

	public int height
	{
		get { return _height; }
		set { _height = value < 2 ? 2 : value; }
	}

	public int depth
	{
		get { return _depth; }
		set { _depth = value; }
	}

	public Vector2 localSize { get { return new Vector2(_width, _height); } }

	public void SetDimensions(int w, int h)
	{
		width = w;
		height = h;
	}

	/// <summary>
	/// Shown: enabled, active, not transparent, and inside the clip region of the panel above it
	/// when that panel clips.
	/// </summary>
	public bool isVisible
	{
		get
		{
			if (!enabled || !gameObject.activeInHierarchy || _color.a < 0.001f) return false;
			UIPanel panel = GetComponentInParent<UIPanel>();
			if (panel == null) return true;
			return panel.IsVisible(this);
		}
	}

	/// <summary>The widget's rectangle in its own local space, centred on its transform.</summary>
	public Bounds CalculateBounds()
	{
		return new Bounds(Vector3.zero, new Vector3(_width, _height, 0f));
	}

	/// <summary>Snaps the local position to whole pixels.</summary>
	public virtual void MakePixelPerfect()
	{
		Vector3 pos = transform.localPosition;
		pos.x = Mathf.Round(pos.x);
		pos.y = Mathf.Round(pos.y);
		pos.z = Mathf.Round(pos.z);
		transform.localPosition = pos;
	}
}
