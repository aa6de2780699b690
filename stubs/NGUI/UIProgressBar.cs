// Stand-in for UIProgressBar (NGUI, a Unity UI library): a value between 0 and 1, optionally
// snapped to a number of steps. Nothing is drawn; the bar keeps its value and fill direction, and
// runs its onChange callbacks each time its value changes.
using System.Collections.Generic;
using UnityEngine;

public class UIProgressBar : MonoBehaviour
{
	public enum FillDirection
	{
		LeftToRight,
		RightToLeft,
		BottomToTop,
		TopToBottom,
	}

	public delegate void OnDragFinished();

	/// <summary>Called when the user lets go of the bar after dragging it.</summary>
	public OnDragFinished onDragFinished;

	/// <summary>Run each time the value changes (set up in the view).</summary>
	public List<EventDelegate> onChange = new List<EventDelegate>();

	[SerializeField] private float _value = 1f;
	[SerializeField] private int _numberOfSteps;
	[SerializeField] private FillDirection _fillDirection = FillDirection.LeftToRight;
	[SerializeField] private float _alpha = 1f;

	/// <summary>The bar's transparency, given to every widget of the bar (on its object and below).</summary>
	public float alpha
	{
		get { return _alpha; }
		set
		{
			_alpha = Mathf.Clamp01(value);
			UIWidget[] widgets = GetComponentsInChildren<UIWidget>();
			for (int i = 0; i < widgets.Length; ++i) widgets[i].alpha = _alpha;
		}
	}

	/// <summary>Steps the value snaps to; 0 or 1 leaves it continuous.</summary>
	public int numberOfSteps
	{
		get { return _numberOfSteps; }
		set
		{
			_numberOfSteps = value;
			this.value = _value;
		}
	}

	public FillDirection fillDirection
	{
		get { return _fillDirection; }
		set { _fillDirection = value; }
	}

	/// <summary>The value, clamped to [0, 1] and snapped to the steps.</summary>
	public float value
	{
		get { return _value; }
		set
		{
			float v = Mathf.Clamp01(value);
			if (_numberOfSteps > 1) v = Mathf.Round(v * (_numberOfSteps - 1)) / (_numberOfSteps - 1);
			if (v == _value) return;
			_value = v;
			EventDelegate.Execute(onChange);
		}
	}
}
