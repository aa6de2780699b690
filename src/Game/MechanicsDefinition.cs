/*
 * Enumerations naming each mechanic kind and the lifecycle statuses a mechanic passes through.
 */
using UnityEngine;

namespace Game
{
	public class MechanicsDefinition
	{
		public enum MechanicType
		{
			eMechanic_NoType 							= 0,
			eMechanic_MoveToPositionAndOrientation		= 1,
			
			/// <summary>
			/// Equals the number of entries listed above it.
			/// </summary>
			eGameObject_Mechanic_Count
		}


		public enum MechanicStatus
		{
			eMechanic_NotCreated						= 0,
			eMechanic_Activated,
			eMechanic_Deactivated,
			eMechanic_WaitingToBeRemoved
		}
	}
}
