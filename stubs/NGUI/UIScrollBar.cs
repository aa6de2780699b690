// Stand-in for UIScrollBar (NGUI, a Unity UI library): a slider whose thumb covers a part of the
// track (barSize, between 0 and 1) to show how much of a list is in view.
using UnityEngine;

public class UIScrollBar : UISlider
{
	[SerializeField] private float _barSize = 1f;

	public float barSize
	{
		get { return _barSize; }
		set { _barSize = Mathf.Clamp01(value); }
	}
}
