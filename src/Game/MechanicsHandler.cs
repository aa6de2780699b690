/*
 * Holds a list of mechanics and drives them as one. Each Execute call runs only the mechanics
 * whose status is Activated, and type lookups return the first match. The handler is itself a
 * BaseMechanic, so it can sit in another handler's list.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Game
{
	public class MechanicsHandler : BaseMechanic
	{
		#region Attributes
		private List<BaseMechanic> MechanicsList 		= null;
		#endregion


		#region Behaviour Functions
		public MechanicsHandler ()
		{
			MechanicsList 							= new List<BaseMechanic>();
		}
		
		public override void Execute(float deltaTime)
		{
			// A mechanic must not add to this list from inside its Execute, because enumerating a
			// List throws when the list is changed during the loop.
			foreach (BaseMechanic myMechanic in MechanicsList)
			{
				if (myMechanic.Status == MechanicsDefinition.MechanicStatus.eMechanic_Activated)
				{
					myMechanic.Execute(deltaTime);
				}
			}
		}
		#endregion


		#region Mechanics Manipulation Functions
		/// <summary>
		/// There is no duplicate check. With two mechanics of one type, GetMechanic and
		/// ActivateMechanic only ever see the one added first.
		/// </summary>
		public void AddMechanic (BaseMechanic mechanic)
		{
			MechanicsList.Add (mechanic);
		}
		
		public void ActivateMechanic(MechanicsDefinition.MechanicType type, bool activate)
		{
			BaseMechanic mechanic = GetMechanic(type);
			if (mechanic != null)
			{
				mechanic.Activate(activate);
			}
		}

		public void ActivateAllMechanics(bool activate)
		{
			foreach (BaseMechanic mechanic in MechanicsList)
			{
				mechanic.Activate(activate);
			}
		}
		#endregion


		#region Gizmos Functions
		public void DoDrawGizmosOnAllMechanics()
		{
			foreach (BaseMechanic myMechanic in MechanicsList)
			{
				myMechanic.DoDrawGizmos();
			}
		}
		#endregion


		#region Getters
		public BaseMechanic GetMechanic(MechanicsDefinition.MechanicType type)
		{
			foreach (BaseMechanic myMechanic in MechanicsList)
			{
				if (myMechanic.Type == type)
				{
					return myMechanic;
				}
			}

			return null;
		}
		
		public MechanicMoveToPositionAndOrientation GetMechanicMoveToPositionAndOrientation()
		{
			foreach(BaseMechanic myMechanic in MechanicsList)
			{
				if(myMechanic.Type == MechanicsDefinition.MechanicType.eMechanic_MoveToPositionAndOrientation) 
				{
					// Returns null if the matching mechanic is not of this class, since as yields
					// null when the cast fails.
					return myMechanic as MechanicMoveToPositionAndOrientation;
				}
			}
			
			return null;
		}
		#endregion
	}
}
