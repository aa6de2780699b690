using GameFramework;

namespace Game
{
	/// <summary>
	/// Extension to allow taking a eApproachUrgency to an eApproachType.
	/// </summary>
	public static class eApproachExt
	{
		/// <summary>
		/// Only SlowUp and StretchStep map below High; every other approach counts as High.
		/// </summary>
		public static eApproachUrgency ToUrgency(this eApproachType type)
		{
			if (type == eApproachType.SlowUp)
			{
				return eApproachUrgency.Low;
			}
			else if (type == eApproachType.StretchStep)
			{
				//Is a standard base navigation, not extra...
				return eApproachUrgency.Medium;
			}

			// else...watch and interpret urgency levels...

			//High priority for Overrun and Retouch
			return eApproachUrgency.High;
		}

		/// <summary>
		/// High urgency overruns only at first base when not returning; elsewhere it retouches,
		/// sliding or stepping.
		/// </summary>
		public static eApproachType ToApproachType(this eApproachUrgency type, eBaseType baseType, bool returnToBase, bool isSlide)
		{
			if (type == eApproachUrgency.Low)
			{
				return eApproachType.SlowUp;
			}
			else if (type == eApproachUrgency.Medium)
			{
				return eApproachType.StretchStep;
			}

			// else...watch and interpret urgency levels...

			if (baseType == eBaseType.ke_FirstBase && (returnToBase == false))
			{
				return eApproachType.Overrun;
			}

			// else...
			return (isSlide ? eApproachType.Slide : eApproachType.StretchStep);
		}
	}
}
