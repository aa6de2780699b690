/*
 * Position stats are looked up by the defense-position enum's integer value, so the list order
 * must follow the enum.
 */
using UnityEngine;
using System.Collections.Generic;


namespace Game
{
	public class PositionStatsList : ScriptableObject
	{
		[SerializeField]
		private List<PositionStats>	_positionList = new List<PositionStats>();

		public PositionStats GetPositionStats( eDefensePosition eDefensePosition )
		{
			return _positionList[ (int)eDefensePosition ];
		}
	}
}
