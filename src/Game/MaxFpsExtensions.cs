/*
 * Turns a max-frame-rate option into its numeric cap or its display text.
 */
using UnityEngine;

namespace Game
{
	public static class MaxFpsExtensions
	{
		public static string GetStringValue(this eMaxFpsType type)
        {
			if(type == eMaxFpsType.Disabled)
            {
				return UILocalization.kDisabled;
            }
			return GetValue(type).ToString();
        }

		public static int GetValue(this eMaxFpsType type)
        {
			switch(type)
            {
			case eMaxFpsType.Thirty:
				return 30;
			case eMaxFpsType.Sixty:
				return 60;
			case eMaxFpsType.OneTwenty:
				return 120;
			case eMaxFpsType.TwoForty:
				return 240;
			}
			// Disabled and any unlisted option return -1; GetStringValue shows the localized
			// disabled text for Disabled, so "-1" prints only for other unlisted values.
			return -1;
		}
	}
}
