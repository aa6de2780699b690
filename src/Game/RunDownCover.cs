using UnityEngine;

namespace Game
{
	/// <summary>
	/// Goes to a rundown cover spot, backing up the fielder at the given position.
	/// </summary>
	public class RunDownCover : FielderAction
	{
		public RunDownCover(Fielder fielder, Vector3 coverPosition, eDefensePosition defencePosition)
			: base(fielder, coverPosition)
		{
			PlayLocation = defencePosition;
		}

		public override eActionType ActionType
		{
			get { return eActionType.RunDownCover; }
		}
	}
}
