/*
 * A list of stamina thresholds that also carries a separate StaminaList field, created empty.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Game
{
	[System.Serializable]
	public class StaminaListWrapper : List<StaminaThreshold> 
	{
		public List<StaminaThreshold> StaminaList;
		
		public StaminaListWrapper()
		{
			StaminaList = new List<StaminaThreshold>();
		}
	}
}
