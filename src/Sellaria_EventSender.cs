/*
 * Holds one event number and an event list whose type labels it; while the game is not paused,
 * Update sends that event each frame to mo_DebugEventReceiver when set, and a trigger zone can
 * send it to any receiver.
 */
using System;
using UnityEngine;

public class Sellaria_EventSender : MonoBehaviour 
{
	[SerializeField]
	private int mi_EventToSend;

	[SerializeField]
	private Sellaria_EventList mo_EventList;

	public Sellaria_EventReceiver mo_DebugEventReceiver;

	protected virtual void Awake()
	{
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
		set { mo_EventList = value; }
	}

	protected virtual void Update()
	{
		if( GameFlowManager.IsPaused( ) )
		{
			return;
		}

		if( mo_DebugEventReceiver != null )
		{
			SendEventToEventReceiver(mo_DebugEventReceiver);
		}
	}

	protected virtual void FixedUpdate()
	{
		if( GameFlowManager.IsPaused( ) )
		{
			return;
		}
	}

	public Type GetEventType()
	{
		if( mo_EventList != null )
		{
			return mo_EventList.GetEventType();
		}
		// Without a list the type is null, which does not equal a receiver's list type, so the
		// receiver drops the event.
		return null;
	}

	#endregion // Events

	public void SendEventToEventReceiver( Sellaria_EventReceiver ao_EventReceiver )
	{
		// Passes this sender's event list type, so SendEvent can check it against the receiver's
		// own type.
		ao_EventReceiver.SendEvent( mi_EventToSend, GetEventType( ) );
	}
}
