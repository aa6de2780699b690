/*
 * Serializable pair that links a stamina level, as a percent of maximum, to an attribute penalty;
 * both are plain get/set fields with no range checks.
 */
using UnityEngine;

namespace Game
{
	[System.Serializable]
	public class StaminaThreshold
	{
		[SerializeField]
		private float _staminaPercentOfMax;
		[SerializeField]
		private float _attributePenalty;
		
		public StaminaThreshold()
		{
		}

		#region Properties
		
		public float StaminaPercentOfMax
		{
			get { return _staminaPercentOfMax; }
			set { _staminaPercentOfMax = value; }
		}
		
		public float AttributePenalty
		{
			get { return _attributePenalty; }
			set { _attributePenalty = value; }
		}			
		
		#endregion Properties
	}
}
