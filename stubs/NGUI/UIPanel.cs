// Stand-in for UIPanel (NGUI, a Unity UI library): the container that groups widgets and may
// clip them to a rectangle. Nothing is drawn; the panel keeps its alpha, its clip rectangle
// (centre and size in its own space; a zero size clips nothing) and the clip offset that
// scrolling moves, and answers which widgets fall inside.
using UnityEngine;

public class UIPanel : UIRect
{
	[SerializeField] private float _alpha = 1f;
	[SerializeField] private Vector4 _clipRegion;
	[SerializeField] private Vector2 _clipOffset = Vector2.zero;

	public override float alpha
	{
		get { return _alpha; }
		set { _alpha = Mathf.Clamp01(value); }
	}

	public Vector2 clipOffset
	{
		get { return _clipOffset; }
		set { _clipOffset = value; }
	}

	bool clips { get { return _clipRegion.z > 0f && _clipRegion.w > 0f; } }

	/// <summary>
	/// The corners of the visible area in world space: bottom-left, top-left, top-right,
	/// bottom-right. The clip rectangle when the panel clips, else the screen centred on the panel.
	/// </summary>
	public Vector3[] worldCorners
	{
		get
		{
			float cx, cy, hw, hh;
			if (clips)
			{
				cx = _clipRegion.x + _clipOffset.x;
				cy = _clipRegion.y + _clipOffset.y;
				hw = _clipRegion.z * 0.5f;
				hh = _clipRegion.w * 0.5f;
			}
			else
			{
				cx = 0f;
				cy = 0f;
				hw = Screen.width * 0.5f;
				hh = Screen.height * 0.5f;
			}
			Transform t = transform;
			return new Vector3[]
			{
				t.TransformPoint(new Vector3(cx - hw, cy - hh, 0f)),
				t.TransformPoint(new Vector3(cx - hw, cy + hh, 0f)),
				t.TransformPoint(new Vector3(cx + hw, cy + hh, 0f)),
				t.TransformPoint(new Vector3(cx + hw, cy - hh, 0f)),
			};
		}
	}

	/// <summary>Rebuilds the panel's geometry: nothing is drawn, so there is nothing to rebuild.</summary>
	public void Refresh()
	{
	}

	/// <summary>True when some part of the widget's rectangle lies inside the clip rectangle (always when the panel does not clip).</summary>
	public bool IsVisible(UIWidget w)
	{
		if (!clips) return true;
		Bounds local = w.CalculateBounds();
		float minX = float.MaxValue, minY = float.MaxValue, maxX = float.MinValue, maxY = float.MinValue;
		for (int i = 0; i < 4; ++i)
		{
			Vector3 corner = new Vector3((i & 1) == 0 ? local.min.x : local.max.x, (i & 2) == 0 ? local.min.y : local.max.y, 0f);
			Vector3 p = transform.InverseTransformPoint(w.transform.TransformPoint(corner));
			minX = Mathf.Min(minX, p.x);
			minY = Mathf.Min(minY, p.y);
			maxX = Mathf.Max(maxX, p.x);
			maxY = Mathf.Max(maxY, p.y);
		}
		float cx = _clipRegion.x + _clipOffset.x;
		float cy = _clipRegion.y + _clipOffset.y;
		float hw = _clipRegion.z * 0.5f;
		float hh = _clipRegion.w * 0.5f;
		return maxX > cx - hw && minX < cx + hw && maxY > cy - hh && minY < cy + hh;
	}
}
