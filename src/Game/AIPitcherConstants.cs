/*
 * Stores the AI pitcher's tuning values as a Unity asset edited in the inspector, including a
 * nested tree of pitch-selection thresholds and multipliers. Distance values are entered in
 * inches, and each distance property converts to meters on read by multiplying by
 * ConversionUtils.kInchToMeter. The remaining properties return the stored value unchanged. The
 * nested serializable classes group the pitch-decision settings, and PitchDecisionInfo creates one
 * instance of each so a newly constructed tree has no null branches. No values are computed or
 * checked here; consumers read them through the properties.
 */
using UnityEngine;

namespace Game
{
	[System.Serializable]
	public class AIPitcherConstants : ScriptableObject 
	{

		/// <summary>
		/// Has no initializer, so it is false in a fresh asset.
		/// </summary>
		[SerializeField] private bool _alwaysAimAtStrikeZone;

		/// <summary>
		/// These seven distances are stored in inches and their properties convert them to meters,
		/// so editors enter inches while code receives meters.
		/// </summary>
		[SerializeField] private float _noCurveOutsideZoneMaxDist;
		[SerializeField] private float _gloveSideLightCurveOutsideZoneMaxDist;
		[SerializeField] private float _gloveSideLightCurveMinCurveDist;
		[SerializeField] private float _gloveSideHeavyCurveOutsideZoneMaxDist;
		[SerializeField] private float _gloveSideHeavyCurveMinCurveDist;
		[SerializeField] private float _throwSideCurveOutsideZoneMaxDist;
		[SerializeField] private float _throwSideCurveMinCurveDist;

		/// <summary>
		/// With the default of 0, the middle dead zone has no size unless the asset sets one, and
		/// the property then returns 0 meters.
		/// </summary>
		[SerializeField] private float _strikeZoneMiddleDeadZoneSize = 0;

		[SerializeField] private bool _useNormalDistributedHardinessPitchZone;

		[TooltipAttribute("Pitch Decision tunable values")]
		[SerializeField] private PitchDecisionInfo	_pitchDecision;

		/// <summary>
		/// Both waits are returned as stored; their unit is whatever the reading code assumes.
		/// </summary>
		[SerializeField] private float _waitTimeBeforePitch = 1.0f;
		[SerializeField] private float _waitTimeBeforeMove = 0.5f;

		/// <summary>
		/// Returned raw; how the factor, chance and the two stamina limits combine is decided by
		/// the reading code.
		/// </summary>
		[SerializeField] private float _pitcherSubstitutionFactor = 0.5f;
		[SerializeField] private float _pitcherSubstitutionAlumniChance = 0.5f;
		[SerializeField] private float _pitcherSubstitutionStaminaLimit = 20.0f;
		[SerializeField] private float _pitcherSubstitutionToReliefStaminaLimit = 0.7f;

		/// <summary>
		/// Defaults to true, so a new asset has the AI pitch debug display on unless the asset
		/// turns it off.
		/// </summary>
		[SerializeField] private bool _debugDisplayAIPitch = true;

		//Target sides of plate
		[SerializeField] private float _pitchTargetOutZoneEasyZoneWidth = 3.0f;
		[SerializeField] private float _pitchTargetOutZoneHardZoneWidth = 1.0f;

		//Target in zone
		[SerializeField] private float _pitchTargetInZoneHardZoneWidth = 1.0f;

		public float WaitTimeBeforePitch
		{
			get
			{
				return _waitTimeBeforePitch;
			}
		}
		
		public float WaitTimeBeforeMove
		{
			get
			{
				return _waitTimeBeforeMove;
			}
		}

		public bool AlwaysAimAtStrikeZone
		{
			get
			{
				return _alwaysAimAtStrikeZone;
			}
		}

		/// <summary>
		/// Converts on every read: an inspector value of 10 comes back as 10 ×
		/// ConversionUtils.kInchToMeter.
		/// </summary>
		public float NoCurveOutsideZoneMaxDist
		{
			get
			{
				return _noCurveOutsideZoneMaxDist * ConversionUtils.kInchToMeter;
			}
		}

		public float GloveSideLightCurveOutsideZoneMaxDist
		{
			get
			{
				return _gloveSideLightCurveOutsideZoneMaxDist * ConversionUtils.kInchToMeter;
			}
		}

		public float GloveSideLightCurveMinCurveDist
		{
			get
			{
				return _gloveSideLightCurveMinCurveDist * ConversionUtils.kInchToMeter;
			}
		}

		public float GloveSideHeavyCurveOutsideZoneMaxDist
		{
			get
			{
				return _gloveSideHeavyCurveOutsideZoneMaxDist * ConversionUtils.kInchToMeter;
			}
		}

		public float GloveSideHeavyCurveMinCurveDist
		{
			get
			{
				return _gloveSideHeavyCurveMinCurveDist * ConversionUtils.kInchToMeter;
			}
		}

		public float ThrowSideCurveOutsideZoneMaxDist
		{
			get
			{
				return _throwSideCurveOutsideZoneMaxDist * ConversionUtils.kInchToMeter;
			}
		}

		public float ThrowSideCurveMinCurveDist
		{
			get
			{
				return _throwSideCurveMinCurveDist * ConversionUtils.kInchToMeter;
			}
		}

		/// <summary>
		/// Converted like the curve distances, so a non-zero inspector value is read as inches and
		/// returned in meters.
		/// </summary>
		public float StrikeZoneMiddleDeadZoneSize
		{
			get
			{
				return _strikeZoneMiddleDeadZoneSize * ConversionUtils.kInchToMeter;
			}
		}

		public float PitcherSubstitutionFactor
		{
			get
			{
				return _pitcherSubstitutionFactor;
			}
		}

		public float PitcherSubstitutionAlumniChance
		{
			get
			{
				return _pitcherSubstitutionAlumniChance;
			}
		}

		public float PitcherSubstitutionStaminaLimit
		{
			get
			{
				return _pitcherSubstitutionStaminaLimit;
			}
		}

		/// <summary>
		/// Defaults to 0.7 rather than the 20.0 used by the other stamina limit, and no conversion
		/// is applied to it.
		/// </summary>
		public float PitcherSubstitutionToReliefStaminaLimit
		{
			get
			{
				return _pitcherSubstitutionToReliefStaminaLimit;
			}
		}

		public bool UseNormalDistributedHardinessPitchZone
		{
			get
			{
				return _useNormalDistributedHardinessPitchZone;

			}
		}

		public bool DebugDisplayAIPitch
		{
			get
			{
				return _debugDisplayAIPitch;
			}
		}

		/// <summary>
		/// Unlike the distance properties above, the target zone widths are not converted to
		/// meters, so they reach callers in the units they were entered in.
		/// </summary>
		public float PitchTargetOutZoneEasyZoneWidth
		{
			get
			{
				return _pitchTargetOutZoneEasyZoneWidth;
			}
		}

		public float PitchTargetOutZoneHardZoneWidth
		{
			get
			{
				return _pitchTargetOutZoneHardZoneWidth;
			}
		}

		public float PitchTargetInZoneHardZoneWidth
		{
			get
			{
				return _pitchTargetInZoneHardZoneWidth;
			}
		}

		/// <summary>
		/// Returns the instance held by the asset, not a copy, so edits made through it change the
		/// data that every reader sees.
		/// </summary>
		public PitchDecisionInfo PitchDecision
		{
			get
			{
				return _pitchDecision;
			}
		}

		/// <summary>
		/// Each threshold gates a bonus. Fast, medium, drop and curve gate their matching
		/// multipliers in ThresholdBonuses, while the speed-diff threshold gates SpeedDiffBonuses.
		/// </summary>
		[System.Serializable]
		public class AttributeThresholds
		{
			[TooltipAttribute("A value that the FAST attribute must be greater than or equal to to receive a bonus")]
			public float fastAttThreshold = 75.0f;
			
			[TooltipAttribute("A value that the MEDIUM attribute must be greater than or equal to to receive a bonus")]
			public float mediumAttThreshold = 75.0f;
			
			[TooltipAttribute("A value that the DROP attribute must be greater than or equal to to receive a bonus")]
			public float dropAttThreshold = 75.0f;
			
			[TooltipAttribute("A value that the CURVE attribute must be greater than or equal to to receive a bonus")]
			public float curveAttThreshold = 75.0f;
			
			[TooltipAttribute("A value that the SPEED DIFF attribute must be greater than or equal to to receive a bonus")]
			public float speedDiffAttThreshold = 75.0f;
		}
		
		/// <summary>
		/// Has no speed-diff entry. With the 1.25 defaults, an attribute of 80 that passes its 75
		/// threshold becomes 80 × 1.25 = 100.
		/// </summary>
		[System.Serializable]
		public class ThresholdBonuses
		{
			[TooltipAttribute("A value that is multiplied against the FAST attribute, if that value meets/exceeds the threshold")]
			public float fastAttBonus = 1.25f;
			
			[TooltipAttribute("A value that is multiplied against the MEDIUM attribute, if that value meets/exceeds the threshold")]
			public float mediumAttBonus = 1.25f;
			
			[TooltipAttribute("A value that is multiplied against the DROP attribute, if that value meets/exceeds the threshold")]
			public float dropAttBonus = 1.25f;
			
			[TooltipAttribute("A value that is multiplied against the CURVE attribute, if that value meets/exceeds the threshold")]
			public float curveAttBonus = 1.25f;
		}
		
		/// <summary>
		/// Each bonus depends on the previous pitch type, so the reading code must know what was
		/// thrown last.
		/// </summary>
		[System.Serializable]
		public class SpeedDiffBonuses
		{
			[TooltipAttribute("A value that is multiplied against the FAST attribute (FAST + FAST THRESHOLD BONUS), if the pitcher's SPEED DIFF attribute meets/exceeds the SPEED DIFF threshold AND the pitcher's last pitch selection was DROP pitch")]
			public float fastSpeedDiffBonus = 1.25f;
			
			[TooltipAttribute("A value that is multiplied against the DROP attribute (DROP + DROP THRESHOLD BONUS), if the pitcher's SPEED DIFF attribute meets/exceeds the SPEED DIFF threshold AND the pitcher's last pitch selection was FAST pitch")]
			public float dropSpeedDiffBonus = 1.25f;
		}
		
		/// <summary>
		/// Values below 1 make a choice less likely and values above 1 make it more likely; only
		/// the curve default, 0.75, lowers its pitch type here.
		/// </summary>
		[System.Serializable]
		public class ZeroOrOneStrikeLogic
		{
			[TooltipAttribute("A multiplier for how much LESS likely a pitcher will throw CURVE pitches, in this scenario")]
			public float curvePitchLikeliness = 0.75f;
			
			[TooltipAttribute("A multiplier for how much MORE likely a pitcher will throw MEDIUM pitches, in this scenario")]
			public float mediumPitchLikeliness = 1.25f;
			
			[TooltipAttribute("A multiplier for how much MORE likely a pitcher will throw FAST pitches, in this scenario")]
			public float fastPitchLikeliness = 1.25f;
			
			[TooltipAttribute("A multiplier for how much MORE likely a pitcher will throw pitches INSIDE the zone, in this scenario")]
			public float insideZonePitchLikeliness = 1.25f;
		}
		
		/// <summary>
		/// All four defaults are 1.25, so with defaults every listed pitch type and in-zone
		/// placement is raised by the same factor.
		/// </summary>
		[System.Serializable]
		public class TwoStrikeLogic
		{
			[TooltipAttribute("A multiplier for how much MORE likely a pitcher will throw FAST pitches, in this scenario")]
			public float fastPitchLikeliness = 1.25f;
			
			[TooltipAttribute("A multiplier for how much MORE likely a pitcher will throw SLOW pitches, in this scenario")]
			public float slowPitchLikeliness = 1.25f;
			
			[TooltipAttribute("A multiplier for how much MORE likely a pitcher will throw CURVE pitches, in this scenario")]
			public float curvePitchLikeliness = 1.25f;
			
			[TooltipAttribute("A multiplier for how much MORE likely a pitcher will throw pitches INSIDE the zone, in this scenario. This multiplier only comes into affect for FAST or CURVE pitches")]
			public float insideZonePitchLikeliness = 1.25f;
		}
		
		/// <summary>
		/// Each branch is created inline, so a PitchDecisionInfo built in code has all five groups
		/// present and holding their defaults.
		/// </summary>
		[System.Serializable]
		public class PitchDecisionInfo
		{
			[TooltipAttribute("Attribute Thresholds for pitcher to receive bonus for certain pitching types")]
			public AttributeThresholds attributeThresholds = new AttributeThresholds();
			
			[TooltipAttribute("Threshold Multiplication Bonuses for pitcher for certain pitch types for attributes over the threshold value")]
			public ThresholdBonuses thresholdBonuses = new ThresholdBonuses();
			
			[TooltipAttribute("Speed Diff Multiplication Bonuses for pitcher to pitch a FAST pitch after a DROP pitch or to pitch a DROP pitch after a FAST pitch")]
			public SpeedDiffBonuses speedDiffBonuses = new SpeedDiffBonuses();

			[TooltipAttribute("When the pitcher has 0 strikes and 2 or 3 balls OR 3 balls and only 1 strike, he will be: " +
				"-More likely to throw a straight pitch " + 
				"-More likely to throw medium or fast (less likely slow and/or curve) " + 
				"-More likely to throw a pitch inside of the zone")]
			public ZeroOrOneStrikeLogic zeroOrOneStrikeLogic = new ZeroOrOneStrikeLogic();
			
			[TooltipAttribute("When the pitcher has 2 strikes on a batter and only 1 or 0 balls, he will be: " +
				"-More likely to throw fast, slow, or curve pitches. (less likely to throw straight-medium) " +
				"-More likely to throw a pitch outside of the zone (either far outside or just off the edge of the plate) " +
				"-If throwing a SLOW pitch, it should not be more likely to be out of the zone - since it has the possibility of dropping")]
			public TwoStrikeLogic twoStrikeLogic = new TwoStrikeLogic();
		}
	}
}
