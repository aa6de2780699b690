/*
 * Maps a catch side to an animator value by subtracting one from its underlying enum integer.
 */
using UnityEngine;

namespace Game
{
	public static class eCatchSideExt
	{
		public static int AnimValue(this eCatchSide side)
		{
			return (int)(side-1);
		}
	}
}
