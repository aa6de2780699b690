using UnityEngine;
using GameFramework;

namespace Game
{
	public static class CatchTypeExt
	{
		private static float GetRadius(this eCatchType catchType)
		{
			return ManagerSingleton<BallGameModel>.Instance.FielderConstants.GetCatchRadius(catchType, false, false);
		}

		/// <summary>
		/// Diving catches use a per-subdivision diving distance. Every other type ignores the
		/// index and returns its base catch radius.
		/// </summary>
		public static float GetSubdivisionRadius(this eCatchType catchType, int subdivisionIndex = 0)
		{
			if (catchType == eCatchType.Diving)
			{
				return ManagerSingleton<BallGameModel>.Instance.FielderConstants.GetDivingCatchSubdivisionMaxDistance(subdivisionIndex);
			}

			return catchType.GetRadius();
		}
	}
}
