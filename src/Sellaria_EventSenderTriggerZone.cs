/*
 * Relays events while a collider stays in this zone: Awake caches the Sellaria_EventSender
 * components on this object and its children, and each trigger-stay call looks up a
 * Sellaria_EventReceiver for the collider and has every cached sender send its event to it.
 */
using UnityEngine;

/// <summary>
/// This class sends the events of its child event senders to event receivers staying in this trigger zone.
/// </summary>
public class Sellaria_EventSenderTriggerZone : Sellaria_GameObject 
{
	Sellaria_EventSender[] mto_EventSender;

	protected override void Awake()
	{
		base.Awake();
		// Cached once here, so senders added later are not included.
		mto_EventSender = gameObject.GetComponentsInChildren<Sellaria_EventSender>();
	}

	protected override void Start()
	{
		base.Start();
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
	}

	public Sellaria_EventSender[] pto_EventSender
	{
		get { return mto_EventSender; }
	}

	protected override void Update()
	{
		base.Update();

		if( GameFlowManager.IsPaused() )
		{
			return;
		}
	}

	protected override void FixedUpdate()
	{
		base.FixedUpdate();

		if( GameFlowManager.IsPaused() )
		{
			return;
		}
	}

	protected override void LateUpdate()
	{
		base.LateUpdate();
		if( GameFlowManager.IsPaused() )
		{
			return;
		}
	}

	public override void HandleOnCollisionEnter( Collision collision )
	{
	}

	public override void HandleOnTriggerStay( Collider other )
	{
		var target = Sellaria_Collider.GetComponentFromCollider<Sellaria_EventReceiver>(other);
		// Colliders without a receiver are skipped; repeated stay calls before the receiver's
		// ReceiveEvents only set the same received flags again.
		if(target != null)
		{
			foreach( Sellaria_EventSender sender in pto_EventSender )
			{
				sender.SendEventToEventReceiver( target );
			}
		}
	}

	public override void HandleOnTriggerEnter( Collider other )
	{
	}
}
