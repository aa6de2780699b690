// Stand-in for EventDelegate (NGUI, a Unity UI library): one callback in a list of callbacks
// (button clicks, tween ends, value changes). Execute runs every callback of a list in order and
// drops the one-shot ones after they ran. A view sets one up as a script and the name of its
// method, with the objects the editor passes it as arguments when the method takes any
// (`{ "_target": { "ref": ..., "component": ... }, "_methodName": ..., "_parameters": [ { "obj": { "ref": ... } } ] }`),
// as the editor saves it with a prefab; code adds a callback.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

[Serializable]
public class EventDelegate
{
	public delegate void Callback();

	Callback _callback;
	[SerializeField] MonoBehaviour _target;
	[SerializeField] string _methodName;
	[SerializeField] Parameter[] _parameters;

	/// <summary>An argument set in the editor: an object of the prefab.</summary>
	[Serializable]
	public class Parameter
	{
		public UnityEngine.Object obj;
	}

	/// <summary>Removed from its list after it has run once.</summary>
	public bool oneShot;

	public EventDelegate(Callback call)
	{
		_callback = call;
	}

	EventDelegate()
	{
	}

	public bool isValid { get { return _callback != null || (_target != null && !string.IsNullOrEmpty(_methodName)); } }

	/// <summary>Forgets the callback; the entry stays in its list and does nothing.</summary>
	public void Clear()
	{
		_callback = null;
		_target = null;
	}

	public bool Execute()
	{
		if (_callback != null)
		{
			_callback();
			return true;
		}
		if (!isValid) return false;
		int count = _parameters == null ? 0 : _parameters.Length;
		MethodInfo method = Array.Find(_target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic),
			m => m.Name == _methodName && m.GetParameters().Length == count);
		if (method == null) return false;
		method.Invoke(_target, count == 0 ? null : Array.ConvertAll(_parameters, p => (object)p.obj));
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
