using UnityEngine;

namespace Game
{
	public static class eCatchZoneTypeExt
	{
		/// <summary>
		/// Colour a catch zone of this type is drawn with when debugging: dive red, normal green,
		/// jump blue, anything else white.
		/// </summary>
		public static Color GetColor(this eCatchZoneType type)
		{
			switch (type)
			{
				case eCatchZoneType.Dive:
					return Color.red;
				case eCatchZoneType.Normal:
					return Color.green;
				case eCatchZoneType.Jump:
					return Color.blue;
				default:
					return Color.white;
			}
		}
	}
}
