using System;
using System.Collections.Generic;
using UnityEngine;

namespace Game
{
	[Serializable]
	public class StatPair {

		[SerializeField] 
		private eStats						_stat;
		[SerializeField]
		private float						_value;

		public StatPair(eStats s, float v) { _stat = s; _value = v; }
		public eStats						Stat			{ get { return _stat; } }
		public float						Value			{ get { return _value; } }
	}

	[Serializable]
	public abstract class BaseStats {
	
		[SerializeField]
		private int							_id;
		[SerializeField] 
		protected List<StatPair>			_statsList;                 // name is legacy, values in list will only be those from the current season
		[SerializeField]
		protected List<StatPair>			_statsList_PreviousYear;    // name is legacy, values in list will only be those from the previous season

		public int							Id { get { return _id; } set { _id = value; } }

        /// <summary>
        /// A stat absent from the list reads as 0, so a missing value cannot be told apart from a
        /// real zero.
        /// </summary>
        public float GetStat(eStats statType, bool currentYear = true)
		{
			float val = 0;
            StatPair stat;
            if (currentYear)
            {
                stat = _statsList.Find(x => x.Stat == statType);
            } else {
                stat = _statsList_PreviousYear.Find(x => x.Stat == statType);
            }

			if (stat != null) {
				val = stat.Value;
			}
			return val;
        }
	}

	[Serializable]
	public class BattingStats : BaseStats {

		/// <summary>
		/// As DisplayJsonStatsFormat.GetBatterStatsJson from LabScripts is a generic function, this stat may contain
		/// more values in tis list than expected, so it is important to try to only grab specific stats from it, and
		/// to not iterate over the entire list
		/// </summary>
		[SerializeField] private float[]	_hitTypeProbabilities;

		public float						StealingAttribute			{ get { return GetStat(eStats.Stealing); } }
		public float						AvgVerticalLaunchAngle		{ get { return GetStat(eStats.AvgVertLaunchAngle); } }
		public float						StrikeZoneSwingProbability	{ get { return GetStat(eStats.ZSwing); } }
		public float						OutsideStrikeZoneSwingProbability { get { return GetStat(eStats.OSwing); } }

		private HitConstants				HitConstants				{ get { return HitQualityCalculator.Instance.HitConstants; } }

		/// <summary>
		/// The hit quality modifier is added on both paths, whether or not the context overrides
		/// the per-player probabilities.
		/// </summary>
		public float GetHitTypeProbability(eHitType hitType, HitQuality hitQuality)
		{
			// bunt is game controlled and never an option
			if (hitType == eHitType.Bunt)
			{
				return 0;
			}

			var hitModifier = HitConstants.GetHitTypeConstants(hitType).GetProbabilityModifier(hitQuality);
			var context = BallGameModel.Instance.AttributeContext;
			// When the global attribute context overrides, its table replaces this player's own
			// probabilities.
			if (context.BattingOverrideHitProbabilities)
			{
				return context.BattingHitProbabilities[(int)hitType] + hitModifier;
			}
			else
			{
				// Indexed by the hit type enum, so the array must be at least that long.
				return _hitTypeProbabilities[(int)hitType] + hitModifier;
			}
		}
	}

	/// <summary>
	/// Class for accessing fielding stats
	/// </summary>
	[Serializable]
	public class FieldingStats : BaseStats {

		/// <summary>
		/// Fielding ability attribute that determines how easily the player fields a ball (0-100)
		/// </summary>
		public float						FieldingAbility				{ get { return GetStat(eStats.Fielding); } }
		/// <summary>
		/// Fielding throw power attribute (0-100)
		/// </summary>
		public float						FieldingThrowPower			{ get { return GetStat(eStats.ArmStrength); } }
		/// <summary>
		/// Fielding throw accuracy attribute (0-100)
		/// </summary>
		public float						FieldingThrowAccuracy		{ get { return GetStat(eStats.ArmAccuracy);  } }
		/// <summary>
		/// Fielding Arm attribute that determines how quickly the player fields a ball (0-100)
		/// </summary>
		public float						FieldingThrowDisplay		{ get { return GetStat(eStats.ArmDisplay);  } }
		/// <summary>
		/// Fielder running speed (0-100)
		/// </summary>
		public float						FieldingRunSpeed			{ get { return GetStat(eStats.Speed);  } }
	}

	[Serializable]
	public class PitchingStats : BaseStats {

		[SerializeField]
		private float						_pitchTypeProbabilityUpper;
		[SerializeField]
		private float						_pitchFastProbabilityUpper;
		[SerializeField]
		private float						_pitchMediumProbabilityUpper;
		[SerializeField]
		private float						_pitchSlowProbabilityUpper;
		[SerializeField]
		private float						_pitchCurveProbabilityUpper;

		/// <summary>
		/// As DisplayJsonStatsFormat.GetPitcherStatsJson from LabScripts is a generic function, this stat may contain
		/// more values in tis list than expected, so it is important to try to only grab specific stats from it, and
		/// to not iterate over the entire list
		/// </summary>
		[SerializeField]
		private float[]						_pitchTypeProbabilities;
		/// <summary>
		/// As DisplayJsonStatsFormat.GetPitcherStatsJson from LabScripts is a generic function, this stat may contain
		/// more values in tis list than expected, so it is important to try to only grab specific stats from it, and
		/// to not iterate over the entire list
		/// </summary>
		[SerializeField] 
		private float[]						_hitTypeProbabilities;

		[SerializeField] 
		private bool						_isSideArmPitcher;

		[SerializeField] 
		private bool						_isKnuckleballPitcher;

		public float						PitchSlow			{ get { return GetStat(eStats.Pitch_Slow); } }
		public float						PitchMedium			{ get { return GetStat(eStats.Pitch_Medium); } }

		/// <summary>
		/// Average pitching speed in Miles/Hour
		/// </summary>
		public float						PitchFast			{ get { return GetStat(eStats.Pitch_Fast); } }

		/// <summary>
		/// Curve attribute (0-100)
		/// </summary>
		public float						Curve				{ get { return GetStat(eStats.Curve); } }
		
		/// <summary>
		/// Sink attribute (0-100), used only to calculate probability of pitching Curve
		/// </summary>
		public float						Sink				{ get { return GetStat(eStats.Sink); } }		/// <summary>
		/// Stamina attribute (0-100), pitcher's AcuPitchProb will decline towards the end of a game, effectively from 0 - Stamina pitches
		/// </summary>
		public float						Stamina				{ get { return GetStat(eStats.Stamina); } }
		/// <summary>
		/// Speed Differential attribute (0-100), greater SpeedDiff is faster Fast pitch and slower Slow pitch
		/// </summary>
		public float						SpeedDiff			{ get { return GetStat(eStats.SpeedDiff); } }
		/// <summary>
		/// Determines if a pitch will land in the strike zone (0-100)
		/// </summary>
		public float						StrikeProbability	{ get { return GetStat(eStats.StrikeZoneProb); } }

		public float[]						PitchTypeProbabilities		{ get { return _pitchTypeProbabilities; } }
		public float						PitchTypeProbabilityUpper	{ get { return _pitchTypeProbabilityUpper; } }
		public float						PitchFastProbabilityUpper	{ get { return _pitchFastProbabilityUpper; } }
		public float						PitchMediumProbabilityUpper	{ get { return _pitchMediumProbabilityUpper; } }
		public float						PitchSlowProbabilityUpper	{ get { return _pitchSlowProbabilityUpper; } }
		public float						PitchCurveProbabilityUpper	{ get { return _pitchCurveProbabilityUpper; } }

		public bool							IsSideArmPitcher	{ get { return _isSideArmPitcher; } }
		public bool							IsKnuckleballPitcher { get { return _isKnuckleballPitcher; } }

		/// <summary>
		/// An unknown speed type falls back to the medium speed.
		/// </summary>
		public float GetPitchAverageSpeed(PitchSpeedType speedType)
		{
			switch (speedType)
			{
				case PitchSpeedType.Slow: return GetStat(eStats.Pitch_Slow);
				case PitchSpeedType.Medium: return GetStat(eStats.Pitch_Medium);
				case PitchSpeedType.Fast: return GetStat(eStats.Pitch_Fast);
				default: return GetStat(eStats.Pitch_Medium);
			}
		}

		public float GetPitchTypeProbability(eAiPitchType pitchType)
		{
			// No bounds check; the array must cover every eAiPitchType value.
			return _pitchTypeProbabilities[(int)pitchType];
		}
		public float GetHitTypeProbability(eHitType hitType)
		{
			var context = BallGameModel.Instance.AttributeContext;
			// The context override replaces the pitcher's own table, with no modifier added.
			if (context.PitchOverrideHitProbabilities)
			{
				return context.PitchHitProbabilities[(int)hitType];
			}
			else
			{
				return _hitTypeProbabilities[(int)hitType];
			}
		}

		/// <summary>
		/// Fast pitches never wobble; medium only wobbles for knuckleballers; an unknown type
		/// returns null, which callers must handle.
		/// </summary>
		public PitchWobble GetPitchWobble(PitchSpeedType speedType)
		{
			var constants = PitchCalculator.Instance.PitchConstants;
			switch (speedType)
			{
				case PitchSpeedType.Slow:
					return IsKnuckleballPitcher ? constants.SlowKnuckleballWobble : constants.SlowPitchWobble;
				case PitchSpeedType.Medium:
					return IsKnuckleballPitcher ? constants.MediumKnuckleballWobble : PitchWobble.NoWobble;
				case PitchSpeedType.Fast:
					return PitchWobble.NoWobble;
				default:
					return null;
			}
		}
	}
}
