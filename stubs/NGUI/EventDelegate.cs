// Stand-in for EventDelegate (NGUI, a Unity UI library): one callback in a list of callbacks
// (button clicks, tween ends, value changes). Execute runs every callback of a list in order and
// drops the one-shot ones after they ran.
using System.Collections.Generic;

public class EventDelegate
{
	public delegate void Callback();

	Callback _callback;

	/// <summary>Removed from its list after it has run once.</summary>
	public bool oneShot;

	public EventDelegate(Callback call)
	{
		_callback = call;
	}

	public bool isValid { get { return _callback != null; } }

	/// <summary>Forgets the callback; the entry stays in its list and does nothing.</summary>
	public void Clear()
	{
		_callback = null;
	}

	public bool Execute()
	{
		if (_callback == null) return false;
		_callback();
		return true;
	}

	/// <summary>Runs the callbacks of the list in order. Callbacks may add to or remove from the list while it runs.</summary>
	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		for (int i = 0; i < list.Count; )
		{
			EventDelegate del = list[i];
			if (del == null) { list.RemoveAt(i); continue; }
			del.Execute();
			if (i < list.Count && list[i] == del)
			{
				if (del.oneShot) list.RemoveAt(i);
				else ++i;
			}
		}
	}

	public static EventDelegate Add(List<EventDelegate> list, Callback callback)
	{
		return Add(list, callback, false);
	}

	/// <summary>Adds the callback once: a callback already in the list is not added again, its entry is returned.</summary>
	public static EventDelegate Add(List<EventDelegate> list, Callback callback, bool oneShot)
	{
		if (list == null) return null;
		for (int i = 0; i < list.Count; ++i)
		{
			EventDelegate del = list[i];
			if (del != null && del._callback != null && del._callback == callback) return del;
		}
		EventDelegate added = new EventDelegate(callback);
		added.oneShot = oneShot;
		list.Add(added);
		return added;
	}

	public static bool Remove(List<EventDelegate> list, Callback callback)
	{
		if (list == null) return false;
		for (int i = 0; i < list.Count; ++i)
		{
			EventDelegate del = list[i];
			if (del != null && del._callback == callback)
			{
				list.RemoveAt(i);
				return true;
			}
		}
		return false;
	}
}
