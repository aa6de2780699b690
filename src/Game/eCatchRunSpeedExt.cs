/*
 * Converts numeric movement speed into eCatchRunSpeed buckets, and maps those buckets to animator
 * integers and a moving flag.
 */
using UnityEngine;

namespace Game
{
	public static class eCatchRunSpeedExt
	{
		public static eCatchRunSpeed MoveSpeedToEnumSpeed(this float moveSpeed)
		{
			// Only an exact 0 gives Stand; the upper bounds are inclusive and read from
			// BallGameModel's AnimationConstants on each call, so a speed equal to RunSpeedJogMax
			// is Jog.
			if(moveSpeed == 0)
				return eCatchRunSpeed.Stand;
			else if(moveSpeed <= ManagerSingleton<BallGameModel>.Instance.AnimationConstants.RunSpeedWalkMax)
				return eCatchRunSpeed.Walk;
			else if(moveSpeed <= ManagerSingleton<BallGameModel>.Instance.AnimationConstants.RunSpeedJogMax)
				return eCatchRunSpeed.Jog;
			else
				return eCatchRunSpeed.Run;
		}
		
		public static int AnimValue(this eCatchRunSpeed enumSpeed)
		{
			// None, Stand and Walk share 0, and any unlisted value also stays at 0.
			int value = 0;
			switch(enumSpeed)
			{
			case eCatchRunSpeed.None:
			case eCatchRunSpeed.Stand:
			case eCatchRunSpeed.Walk:
				value = 0;
				break;
			case eCatchRunSpeed.Jog:
				value = 1;
				break;
			case eCatchRunSpeed.Run:
				value = 2;
				break;
			}
			return value;
		}
		
		public static bool Moving(this eCatchRunSpeed enumSpeed)
		{
			switch(enumSpeed)
			{
			case eCatchRunSpeed.None:
			case eCatchRunSpeed.Stand:
			case eCatchRunSpeed.Walk:
				return false;
			case eCatchRunSpeed.Jog:
			case eCatchRunSpeed.Run:
				return true;
			}
			return false;
		}
	}
}
