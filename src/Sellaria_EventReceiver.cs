using System;
using UnityEngine;

/// <summary>
/// Events are double-buffered: SendEvent sets flags in the received set, and CheckEvent reads the
/// set copied over by the last ReceiveEvents.
/// </summary>
public class Sellaria_EventReceiver : MonoBehaviour 
{
	[SerializeField]
	private Sellaria_EventList mo_EventList;
		
	// Event flags for sending and receiving events. This allows
	// events to be received and processed at the time of the
	// receivers choosing (LuaComponents in this circumstance).
	protected Flags mo_eventFlags; 
	protected Flags mo_receivedEventFlags; 

	// Caches so we don't allocate memory at runtime
	private Type cachedType;
	private object cachedObject;
	private int sendVal;
	private int checkVal;

	protected virtual void Awake()
	{															 
		mo_eventFlags = new Flags();
		mo_receivedEventFlags = new Flags();
	}
	protected virtual void Start()
	{

	}
	protected virtual void OnDestroy()
	{
	}

	#region Events
	public Sellaria_EventList po_EventList
	{
		get { return mo_EventList; }
	}

	/// <summary>
	/// mo_EventList must be assigned, because every send and check goes through here.
	/// </summary>
	public Type GetEventType()
	{
		return mo_EventList.GetEventType();
	}

	// Event sending and receiving
	public void SendEvent<T>(T ae_Event) where T:struct,IComparable,IConvertible,IFormattable
	{
		// Check to ensure we are sending an event that we are able to receive i.e. the 
		// event type matches
		cachedType = GetEventType();
		// Boxing lets the value unbox to int below, which throws InvalidCastException unless the
		// underlying type of T is int.
		cachedObject = ae_Event;
		// An event of any other type is dropped without notice.
		if(typeof(T) == cachedType)
		{
			// Since we can't cast objects back to ints (and thus an enum) directly, get help from the compiler
			sendVal = (int)cachedObject;
			cachedObject = null; // Allow GC to get this, so we don't leak memory
			SendEvent (sendVal);
		}
		// Allow GC to get these, so we don't leak memory
		cachedObject = null;
		cachedType = null;
	}

	//Overload to make sure that Luabehaviours that implement this
	//interface dont have to have multiple variations of SendEvent
	public bool CheckEvent<T>(T ae_Event) where T:struct,IComparable,IConvertible,IFormattable
	{
		checkVal = 0;
		cachedType = GetEventType();
		cachedObject = ae_Event;
		if(typeof(T) == cachedType)
		{
			// Since we can't cast objects back to ints (and thus an enum) directly, get help from the compiler
			checkVal = (int)cachedObject;
			cachedObject = null; // Allow GC to get this, so we don't leak memory
			cachedType = null;
			return CheckEvent(checkVal);
		}
		cachedObject = null;
		cachedType = null;
		return false;
	}
	public void SendEvent(int ai_Event, Type ao_Type)
	{
		// Check to ensure we are sending an event that we are able to receive i.e. the 
		// event type matches
		cachedType = GetEventType();
		if(ao_Type == cachedType)
		{
			SendEvent(ai_Event);
		}
	}
	
	//Overload to make sure that Luabehaviours that implement this
	//interface dont have to have multiple variations of SendEvent
	public bool CheckEvent(int ai_Event, Type ao_Type)
	{
		cachedType = GetEventType();
		if(ao_Type == cachedType)
		{
			return CheckEvent(ai_Event);
		}
		return false;
	}	
	
	#region Handling Events
    private void SendEvent( int ae_event )
	{
		// CheckEvent does not see this until the next ReceiveEvents.
		mo_receivedEventFlags.SetFlag(ae_event);	
	}															
	private bool CheckEvent( int ae_event )
    {
		return mo_eventFlags.GetFlag(ae_event);
	}

	/// <summary>
	/// Call once per processing step; an event sent after this call is seen only after the
	/// following call.
	/// </summary>
	public void ReceiveEvents()
	{
		// First, clear out the old events we sent last time
		ClearAllEvents();

		// Transfer over our events to be acted on
		mo_eventFlags.SetFlags(mo_receivedEventFlags);

		// Reset received events flag to allow new ones to come in between frames
		mo_receivedEventFlags.ClearAllFlags();
	}
    private void ClearAllEvents( )
    {
		mo_eventFlags.ClearAllFlags();
	}
	#endregion // Handling Events
	#endregion // Events
}
