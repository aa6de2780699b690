/*
 * Base for per-player mechanics that carry a type and an activation status. Subclasses override
 * Init, Execute and DoDrawGizmos, and react to status changes through OnActivated and
 * OnDeactivated. Activate always goes through SetStatus, which runs a hook only when the status
 * really changes, so calling Activate twice with the same value does nothing the second time.
 */
using UnityEngine;

namespace Game
{
	public abstract class BaseMechanic
	{
		#region Attributes
		protected MechanicsDefinition.MechanicType 		_type;
		/// <summary>
		/// Starts at the enum's zero value, eMechanic_NotCreated, so the first Activate call is
		/// always a change and runs its hook.
		/// </summary>
		protected MechanicsDefinition.MechanicStatus 	_status;
		#endregion
		
		
		#region Behaviour Functions
		protected BaseMechanic()
		{
		}
		
		public virtual void Init(Player player)
		{
			
		}
		
		public virtual void Execute(float deltaTime)
		{
		}
		#endregion


		#region Gizmos Function
		public virtual void DoDrawGizmos()
		{
		}
		#endregion


		#region Events
		protected virtual void OnActivated()
		{
		}
		
		protected virtual void OnDeactivated()
		{
		}
		#endregion


		#region Accessors
		public MechanicsDefinition.MechanicType Type
		{
			get	{ return _type;	}
		}

		public MechanicsDefinition.MechanicStatus Status
		{
			get	{ return _status; }
		}

		public bool IsActivate()
		{
			return _status == MechanicsDefinition.MechanicStatus.eMechanic_Activated;
		}
		#endregion


		#region Activation Functions
		/// <summary>
		/// Only Activated and Deactivated run a hook; any other status would just be stored.
		/// </summary>
		private void SetStatus(MechanicsDefinition.MechanicStatus status)
		{
			if (_status != status)
			{
				_status = status;

				if (status == MechanicsDefinition.MechanicStatus.eMechanic_Activated)
				{
					OnActivated();

				} else if (status == MechanicsDefinition.MechanicStatus.eMechanic_Deactivated)
				{
					OnDeactivated();
				}
			}
		}
		
		public void Activate(bool activate)
		{
			if (activate)
			{
				SetStatus(MechanicsDefinition.MechanicStatus.eMechanic_Activated);

			} else {
				SetStatus(MechanicsDefinition.MechanicStatus.eMechanic_Deactivated);
			}
		}
		#endregion
	}

}
