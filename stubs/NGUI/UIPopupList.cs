// Stand-in for UIPopupList (NGUI, a Unity UI library): a drop-down list of text items with one
// chosen value. Setting a different value runs the onChange callbacks, with UIPopupList.current
// set to the list meanwhile. Nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

public class UIPopupList : MonoBehaviour
{
	/// <summary>The list whose onChange callbacks are running.</summary>
	public static UIPopupList current;

	public List<string> items = new List<string>();
	public List<EventDelegate> onChange = new List<EventDelegate>();

	[SerializeField] private string _value;

	public string value
	{
		get { return _value; }
		set
		{
			if (_value == value) return;
			_value = value;
			UIPopupList previous = current;
			current = this;
			try
			{
				EventDelegate.Execute(onChange);
			}
			finally
			{
				current = previous;
			}
		}
	}
}
