using System;
using UnityEngine;

public class Sellaria_EventList<T> : Sellaria_EventList 
{
	public override Type GetEventType()
	{
		return typeof(T);
	}
}
/// <summary>
/// The non-generic base lets serialized fields hold any Sellaria_EventList&lt;T&gt;.
/// </summary>
public abstract class Sellaria_EventList : MonoBehaviour 
{
	public abstract Type GetEventType();
}
