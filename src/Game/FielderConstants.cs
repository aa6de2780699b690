/*
 * Supplies fielding tuning data as a ScriptableObject: run, throw, catch, tag and cover values are
 * serialized fields exposed through mostly read-only properties. Lookup methods map catch types,
 * catch heights, catch zones and throw distances to the matching radius, height, release distance
 * or speed. Unmatched inputs fall back to 0, or to 99 for throw speed. Throw release distance and
 * throw reception height are multiplied on every read by the fielding view scale from the
 * CameraManager singleton, so that manager must exist before either is read. Nested serializable
 * classes group the shuffle-step, throw-variability, wall-catch and comebacker tunables.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Game
{
	public class FielderConstants : ScriptableObject
	{
		[SerializeField]
		private float _userInputFastThrowFlickTime = 0.1f;
		[SerializeField]
		private float _pitcherMaxMoveDistance = 0.4f;
		[SerializeField]
		private float _pitcherMovementSpeed = 1f;
		[SerializeField]
		private float _globalFieldingSpeedFactor = 1f;
		[SerializeField]
		private float _fielderRunAcceleration = 20f;
		[SerializeField]
		private float _fielderRunDeceleration = 25f;
		[SerializeField]
		private float _globalThrowSpeedFactor = 1f;
		/// <summary>
		/// AI-controlled halos default to yellow and user-controlled halos to green; values saved
		/// in the asset replace these initializers.
		/// </summary>
		[SerializeField]
		private Color _haloColorAiControlled = Color.yellow;
		[SerializeField]
		private Color _haloColorUserControlled = Color.green;
		[SerializeField]
		private float _errorIconDisplayTime;
		[TooltipAttribute("For optimization, skip the dive check under that speed for the ball")]
		[SerializeField]
		private float _diveCatchMinimalBallSpeed = 7f;
		[TooltipAttribute("For optimization, maximum number of trajectory to check after the first trajectory if the only best catch is a dive")]
		[SerializeField]
		private int _diveCatchMaxTrajectoryCheck = 3;
		/// <summary>
		/// GetCatchRadius uses these miss radii in place of the normal reaching and diving radii
		/// when missCatch is set, choosing the infield or outfield one.
		/// </summary>
		[SerializeField]
		private float _missInfieldReachingCatchRadius;
		[SerializeField]
		private float _missInfieldDivingCatchRadius;
		[SerializeField]
		private float _missOutfieldReachingCatchRadius;
		[SerializeField]
		private float _missOutfieldDivingCatchRadius;
		/// <summary>
		/// GetCatchRadius returns this standing radius for the General, Chasing and Comebacker
		/// catch types.
		/// </summary>
		[SerializeField]
		private float _standingCatchRadius;
		[SerializeField]
		private float _reachingCatchRadius;
		[SerializeField]
		private float _divingCatchRadius;
		/// <summary>
		/// Also the base unit for diving subdivisions, because GetDivingCatchSubdivisionMaxDistance
		/// multiplies it by each entry of _divingCatchRangeSizes.
		/// </summary>
		[SerializeField]
		private float _jumpingCatchRadius;
		/// <summary>
		/// Each entry is a fraction of _jumpingCatchRadius, and the array length is the diving
		/// subdivision count.
		/// </summary>
		[SerializeField]
		private float[] _divingCatchRangeSizes;
		[SerializeField]
		private float[] _divingCatchRangeProbabilities;
		[SerializeField]
		private float _movingCatchMaxAngle;
		[SerializeField]
		private float _postErrorTime;
		[SerializeField]
		private float _userCatchBackupFieldingSpeedFactor;
		[SerializeField]
		private float _catcherThrowMultiplier = 1f;
		[SerializeField]
		private float _coverEnterRadius;
		[SerializeField]
		private float _coverExitRadius;
		[SerializeField]
		private float _touchBaseRadius;
		[SerializeField]
		private float _rundownMaxRunnerLeadAllowed;
		[SerializeField]
		private float _tagRadius;
		[SerializeField]
		private float _slideTagRadius;
		[SerializeField]
		private float _baseTagRadius;
		[SerializeField]
		private float _absorbTagRadius;
		[SerializeField]
		private float _aiTagDetectionRadius;
		/// <summary>
		/// GetMaxCatchHeight reads these band maxima, and GetAverageCatchHeight averages each
		/// band's maximum with the one for the enum value below it.
		/// </summary>
		[SerializeField]
		private float _maxGroundCatchHeight;
		[SerializeField]
		private float _maxLowCatchHeight;
		[SerializeField]
		private float _maxMediumCatchHeight;
		[SerializeField]
		private float _maxHighCatchHeight;
		[SerializeField]
		private float _maxReachingCatchHeight;
		[SerializeField]
		private float _maxJumpingCatchHeight;
		/// <summary>
		/// For the Jump band these replace _maxJumpingCatchHeight when missCatch is set.
		/// _maxJumpingCatchHeight is also returned for a missed Reaching catch.
		/// </summary>
		[SerializeField]
		private float _maxInfieldMissJumpingCatchHeight;
		[SerializeField]
		private float _maxOutfieldMissJumpingCatchHeight;
		[SerializeField]
		private float _maxDivingCatchHeight;
		/// <summary>
		/// These are unscaled; GetThrowReleaseDistance multiplies them by the fielding view scale
		/// before returning them.
		/// </summary>
		[SerializeField]
		private float _shortThrowReleaseDistance;
		[SerializeField]
		private float _mediumThrowReleaseDistance;
		[SerializeField]
		private float _longThrowReleaseDistance;
		/// <summary>
		/// Short and medium throws have speed caps here. Long throws have no field and get a fixed
		/// 99 from GetThrowDistanceMaxSpeed.
		/// </summary>
		[SerializeField]
		private float _shortThrowSpeedMax;
		[SerializeField]
		private float _mediumThrowSpeedMax;
		/// <summary>
		/// Stored unscaled; the ThrowReceptionHeight property applies the fielding view scale.
		/// </summary>
		[SerializeField]
		private float _throwReceptionHeight;
		[SerializeField]
		private float _maxShortThrowDistance;
		[SerializeField]
		private float _maxMediumThrowDistance;
		[SerializeField]
		private float _minSpeedForCatchError;
		[SerializeField]
		private float _catchThrowTimeMinimum;
		[SerializeField]
		private float _throwTimeInfielder = 0.15f;
		[SerializeField]
		private float _throwTimeOutfielder = 0.3f;
		[SerializeField]
		private float _throwToCutoffTimeAddedValue = 0.1f;
		[SerializeField]
		private float _leadingThrowDistanceFromBaseMaxRadius = 7f;
		[SerializeField]
		private float _maxThrowingAngle;
		[SerializeField]
		private float _infieldMissedCatchDistanceThreshold;
		[SerializeField]
		private float _infieldMissedCatchBallSpeedThreshold;
		[TooltipAttribute("Throw Decision tunable values")]
		[SerializeField]
		private ThrowVariabilityInfo _throwVariability;
		[SerializeField]
		private float _horizontalPitcherMoveThreshold = 0.8f;
		[SerializeField]
		private float _idleAnimationUpdateTime = 1f;
		[SerializeField]
		private float _idleAnimationUpdateTimeRandMax = 1f;
		[TooltipAttribute("Shuffle step tunable values")]
		[SerializeField]
		private ShuffleStepInfo _shuffleStep;
		[SerializeField]
		private float _returnToDugoutDelayMax = 0.5f;
		[SerializeField]
		private ComebackerTunables _comebackerTunables;
		[SerializeField]
		private float _bareHandedCatchMaxBallVelocity = 7f;
		/// <summary>
		/// Exposed through the HighPriorityCatchDistance property.
		/// </summary>
		[SerializeField]
		private float _priorityCatchDistance = 5f;
		[SerializeField]
		private float _reactionTimePenalty = 0.1f;
		[SerializeField]
		private float _errorRatePenalty = 1f;
		[SerializeField]
		private WallCatchTuneables _wallCatches;
		[SerializeField]
		private float _runningWallCatchDistance = 3f;

		public float UserInputFastThrowFlickTime
		{
			get
			{
				return this._userInputFastThrowFlickTime;
			}
		}

		public float PitcherMaxMoveDistance
		{
			get
			{
				return this._pitcherMaxMoveDistance;
			}
		}

		public float PitcherMovementSpeed
		{
			get
			{
				return this._pitcherMovementSpeed;
			}
		}

		public float GlobalFieldingSpeedFactor
		{
			get
			{
				return this._globalFieldingSpeedFactor;
			}
		}

		public float FielderRunAcceleration
		{
			get
			{
				return this._fielderRunAcceleration;
			}
		}

		public float FielderRunDeceleration
		{
			get
			{
				return this._fielderRunDeceleration;
			}
		}

		public float GlobalThrowSpeedFactor
		{
			get
			{
				return this._globalThrowSpeedFactor;
			}
		}

		public Color HaloColorAiControlled
		{
			get
			{
				return this._haloColorAiControlled;
			}
		}

		public Color HaloColorUserControlled
		{
			get
			{
				return this._haloColorUserControlled;
			}
		}

		public float ErrorIconDisplayTime
		{
			get
			{
				return this._errorIconDisplayTime;
			}
		}

		public float DiveCatchMinimalBallSpeed
		{
			get
			{
				return this._diveCatchMinimalBallSpeed;
			}
		}

		public int DiveCatchMaxTrajectoryCheck
		{
			get
			{
				return this._diveCatchMaxTrajectoryCheck;
			}
		}

		public float MovingCatchMaxAngle
		{
			get
			{
				return this._movingCatchMaxAngle;
			}
		}

		public float PostErrorTime
		{
			get
			{
				return this._postErrorTime;
			}
		}

		public float UserCatchBackupFieldingSpeedFactor
		{
			get
			{
				return this._userCatchBackupFieldingSpeedFactor;
			}
		}

		public float CoverEnterRadius
		{
			get
			{
				return this._coverEnterRadius;
			}
		}

		public float CoverExitRadius
		{
			get
			{
				return this._coverExitRadius;
			}
		}

		public float TouchBaseRadius
		{
			get
			{
				return this._touchBaseRadius;
			}
		}

		public float RundownMaxRunnerLeadAllowed
		{
			get
			{
				return this._rundownMaxRunnerLeadAllowed;
			}
		}

		public float TagRadius
		{
			get
			{
				return this._tagRadius;
			}
		}

		public float SlideTagRadius
		{
			get
			{
				return this._slideTagRadius;
			}
		}

		public float BaseTagRadius
		{
			get
			{
				return this._baseTagRadius;
			}
		}

		public float AbsorbTagRadius
		{
			get
			{
				return this._absorbTagRadius;
			}
		}

		public float AiTagDetectionRadius
		{
			get
			{
				return this._aiTagDetectionRadius;
			}
		}

		public float CatcherThrowMultiplier
		{
			get
			{
				return this._catcherThrowMultiplier;
			}
		}

		public float ThrowReceptionHeight
		{
			get
			{
				// Reads CameraManager through its singleton on every access, so the value follows
				// the current scale. For example, a stored 1.5 at scale 0.8 returns 1.2.
				return this._throwReceptionHeight * ManagerSingleton<CameraManager>.Instance.CameraConstants.FieldingViewScale;
			}
		}

		public float MaxShortThrowDistance
		{
			get
			{
				return this._maxShortThrowDistance;
			}
		}

		public float MaxMediumThrowDistance
		{
			get
			{
				return this._maxMediumThrowDistance;
			}
		}

		public float MinSpeedForCatchError
		{
			get
			{
				return this._minSpeedForCatchError;
			}
		}

		public float ThrowTimeInfielder
		{
			get
			{
				return this._throwTimeInfielder;
			}
		}

		public float ThrowTimeOutfielder
		{
			get
			{
				return this._throwTimeOutfielder;
			}
		}

		public float ThrowToCutoffTimeAddedValue
		{
			get
			{
				return this._throwToCutoffTimeAddedValue;
			}
		}

		public float LeadingThrowDistanceFromBaseMaxRadius
		{
			get
			{
				return this._leadingThrowDistanceFromBaseMaxRadius;
			}
		}

		/// <summary>
		/// This property and the two missed-catch thresholds after it can be written at run time.
		/// The write lands on this shared instance, so every holder of the asset sees the new
		/// value.
		/// </summary>
		public float MaxThrowingAngle
		{
			get
			{
				return this._maxThrowingAngle;
			}
			set
			{
				this._maxThrowingAngle = value;
			}
		}

		public float InfieldMissedCatchDistanceThreshold
		{
			get
			{
				return this._infieldMissedCatchDistanceThreshold;
			}
			set
			{
				this._infieldMissedCatchDistanceThreshold = value;
			}
		}

		public float InfieldMissedCatchBallSpeedThreshold
		{
			get
			{
				return this._infieldMissedCatchBallSpeedThreshold;
			}
			set
			{
				this._infieldMissedCatchBallSpeedThreshold = value;
			}
		}

		public float HorizontalPitcherMoveThreshold
		{
			get
			{
				return this._horizontalPitcherMoveThreshold;
			}
		}

		public float IdleAnimationUpdateTime
		{
			get
			{
				return this._idleAnimationUpdateTime;
			}
		}

		public float IdleAnimationUpdateTimeRandMax
		{
			get
			{
				return this._idleAnimationUpdateTimeRandMax;
			}
		}

		public float ReturnToDugoutDelayMax
		{
			get
			{
				return this._returnToDugoutDelayMax;
			}
		}

		public FielderConstants.ThrowVariabilityInfo ThrowVariability
		{
			get
			{
				return this._throwVariability;
			}
		}

		public FielderConstants.ShuffleStepInfo ShuffleStep
		{
			get
			{
				return this._shuffleStep;
			}
		}

		public FielderConstants.ComebackerTunables Comebackers
		{
			get
			{
				return this._comebackerTunables;
			}
		}

		public FielderConstants.WallCatchTuneables WallCatches
		{
			get
			{
				return this._wallCatches;
			}
		}

		public float BareHandedCatchMaxBallVelocity
		{
			get
			{
				return this._bareHandedCatchMaxBallVelocity;
			}
		}

		public float HighPriorityCatchDistance
		{
			get
			{
				return this._priorityCatchDistance;
			}
		}

		public float ReactionTimePenalty
		{
			get
			{
				return this._reactionTimePenalty;
			}
		}

		public float ErrorRatePenalty
		{
			get
			{
				return this._errorRatePenalty;
			}
		}

		public float RunningWallCatchDistance
		{
			get
			{
				return this._runningWallCatchDistance;
			}
		}

		/// <summary>
		/// Sums the diving range sizes and gathers each comebacker outcome's catch height into a
		/// local list. Both arrays are dereferenced here, so a null array in the asset throws when
		/// the object wakes.
		/// </summary>
		private void Awake()
		{
			float divingRangeTotal = 0f;
			float[] divingCatchRangeSizes = this._divingCatchRangeSizes;
			for (int i = 0; i < divingCatchRangeSizes.Length; i++)
			{
				float rangeSize = divingCatchRangeSizes[i];
				divingRangeTotal += rangeSize;
			}
			List<eCatchHeight> list = new List<eCatchHeight>();
			foreach (PitcherComebackerAnimAction.ComebackerOutcomeChances current in this._comebackerTunables.Outcomes)
			{
				list.Add(current.CatchHeight);
			}
		}

		/// <summary>
		/// Scans the outcomes in order and returns the first whose CatchHeight equals height, so a
		/// later duplicate is never returned. Returns null when nothing matches, which callers must
		/// handle; a null Outcomes array throws.
		/// </summary>
		public PitcherComebackerAnimAction.ComebackerOutcomeChances GetComebackerOutcomeChances(eCatchHeight height)
		{
			PitcherComebackerAnimAction.ComebackerOutcomeChances[] outcomes = this._comebackerTunables.Outcomes;
			for (int i = 0; i < outcomes.Length; i++)
			{
				PitcherComebackerAnimAction.ComebackerOutcomeChances result = outcomes[i];
				if (result.CatchHeight == height)
				{
					return result;
				}
			}
			return null;
		}

		public float GetCatchRadius(eCatchType catchType, bool missCatch = false, bool outfielder = false)
		{
			// missCatch and outfielder only matter for Diving and Reaching, and Jumping ignores
			// them. Unlisted catch types fall through to 0. For example, Reaching with missCatch
			// true and outfielder false gives _missInfieldReachingCatchRadius.
			switch (catchType)
			{
			case eCatchType.General:
			case eCatchType.Chasing:
			case eCatchType.Comebacker:
				return this._standingCatchRadius;
			case eCatchType.Diving:
				if (missCatch)
				{
					if (outfielder)
					{
						return this._missOutfieldDivingCatchRadius;
					}
					return this._missInfieldDivingCatchRadius;
				}
				else
				{
					return this._divingCatchRadius;
				}
			case eCatchType.Jumping:
				return this._jumpingCatchRadius;
			case eCatchType.Reaching:
				if (missCatch)
				{
					if (outfielder)
					{
						return this._missOutfieldReachingCatchRadius;
					}
					return this._missInfieldReachingCatchRadius;
				}
				else
				{
					return this._reachingCatchRadius;
				}
			}
			return 0f;
		}

		/// <summary>
		/// Valid subdivision indices run from 0 to this count minus one; a null sizes array throws
		/// here.
		/// </summary>
		public int GetDivingCatchSubdivisionCount()
		{
			return this._divingCatchRangeSizes.Length;
		}

		/// <summary>
		/// Adds up the range sizes from index 0 through subdivisionIndex, each times the jumping
		/// radius, to get that subdivision's outer distance. Example: jumping radius 2 and sizes
		/// {0.5, 0.25} give 1.0 for index 0 and 1.0 + 0.5 = 1.5 for index 1. A negative index skips
		/// the loop and returns 0, and an index at or past the array length throws.
		/// </summary>
		public float GetDivingCatchSubdivisionMaxDistance(int subdivisionIndex)
		{
			float jumpingRadius = this._jumpingCatchRadius;
			float maxDistance = 0f;
			for (int i = 0; i <= subdivisionIndex; i++)
			{
				maxDistance += jumpingRadius * this._divingCatchRangeSizes[i];
			}
			return maxDistance;
		}

		public float GetAverageCatchHeight(eCatchHeight catchHeight)
		{
			// None and Count are not height bands and give 0.
			if (catchHeight == eCatchHeight.None || catchHeight == eCatchHeight.Count)
			{
				return 0f;
			}
			// Ground has no band beneath it, so its average is measured up from 0, giving half its
			// maximum.
			if (catchHeight == eCatchHeight.Ground)
			{
				return this.GetMaxCatchHeight(catchHeight, false, false) / 2f;
			}
			float maxHeight = this.GetMaxCatchHeight(catchHeight, false, false);
			// Relies on enum order: the value one below catchHeight is treated as the band beneath
			// it. Example: a maximum of 1.5 over a lower maximum of 1.0 gives 1.25. If the lower
			// value is not one of the switched cases, it counts as 0 and the result is half the
			// maximum. Miss variants are never used here.
			float floorHeight = this.GetMaxCatchHeight((eCatchHeight)(catchHeight - 1), false, false);
			return (maxHeight + floorHeight) / 2f;
		}

		public float GetMaxCatchHeight(eCatchHeight catchHeight, bool missCatch = false, bool outFielder = false)
		{
			float result;
			// For Reaching, a missed catch uses the jumping height rather than the reaching
			// height. outFielder only matters for a missed Jump. None, Count and any other
			// unlisted value give 0.
			switch (catchHeight)
			{
			case eCatchHeight.Ground:
				result = this._maxGroundCatchHeight;
				break;
			case eCatchHeight.Low:
				result = this._maxLowCatchHeight;
				break;
			case eCatchHeight.Medium:
				result = this._maxMediumCatchHeight;
				break;
			case eCatchHeight.High:
				result = this._maxHighCatchHeight;
				break;
			case eCatchHeight.Reaching:
				if (missCatch)
				{
					result = this._maxJumpingCatchHeight;
				}
				else
				{
					result = this._maxReachingCatchHeight;
				}
				break;
			case eCatchHeight.Jump:
				if (missCatch)
				{
					if (outFielder)
					{
						result = this._maxOutfieldMissJumpingCatchHeight;
					}
					else
					{
						result = this._maxInfieldMissJumpingCatchHeight;
					}
				}
				else
				{
					result = this._maxJumpingCatchHeight;
				}
				break;
			default:
				result = 0f;
				break;
			}
			return result;
		}

		public float GetMaxCatchHeight(eCatchZoneType catchZoneType)
		{
			float result;
			// The Normal zone tops out at the High band maximum, and unlisted zone types give 0.
			switch (catchZoneType)
			{
			case eCatchZoneType.Dive:
				result = this._maxDivingCatchHeight;
				break;
			case eCatchZoneType.Normal:
				result = this._maxHighCatchHeight;
				break;
			case eCatchZoneType.Jump:
				result = this._maxJumpingCatchHeight;
				break;
			default:
				result = 0f;
				break;
			}
			return result;
		}

		public float GetMinCatchHeight(eCatchZoneType catchZoneType)
		{
			// The Jump zone's floor equals the Normal zone's ceiling, the High band maximum. Dive
			// and Normal both start at 0.
			switch (catchZoneType)
			{
			case eCatchZoneType.Dive:
			case eCatchZoneType.Normal:
				return 0f;
			case eCatchZoneType.Jump:
				return this.GetMaxCatchHeight(eCatchZoneType.Normal);
			default:
				return 0f;
			}
		}

		public float GetThrowReleaseDistance(Fielder.eThrowDistance distanceType)
		{
			float releaseDistance;
			switch (distanceType)
			{
			case Fielder.eThrowDistance.Short:
				releaseDistance = this._shortThrowReleaseDistance;
				break;
			case Fielder.eThrowDistance.Medium:
				releaseDistance = this._mediumThrowReleaseDistance;
				break;
			case Fielder.eThrowDistance.Long:
				releaseDistance = this._longThrowReleaseDistance;
				break;
			default:
				releaseDistance = 0f;
				break;
			}
			// The scale is fetched from CameraManager on each call. For example, a medium release
			// distance of 10 at scale 0.5 returns 5, while an unknown distance type returns 0
			// whatever the scale.
			float fieldingViewScale = ManagerSingleton<CameraManager>.Instance.CameraConstants.FieldingViewScale;
			return releaseDistance * fieldingViewScale;
		}

		public float GetThrowDistanceMaxSpeed(Fielder.eThrowDistance distanceType)
		{
			float result;
			switch (distanceType)
			{
			case Fielder.eThrowDistance.Short:
				result = this._shortThrowSpeedMax;
				break;
			case Fielder.eThrowDistance.Medium:
				result = this._mediumThrowSpeedMax;
				break;
			// Long and every other value share this fixed 99 rather than a tuned field.
			default:
				result = 99f;
				break;
			}
			return result;
		}

		/// <summary>
		/// Shuffle-step tuning for user and AI fielders around a catch point. The percentage fields
		/// use a 0 to 100 scale, not 0 to 1.
		/// </summary>
		[Serializable]
		public class ShuffleStepInfo
		{
			[TooltipAttribute("The radius around the ball catch in which the shuffle step will be allowed")]
			public float Radius = 1f;
			[TooltipAttribute("Time value (in seconds) that will be used to know if the shuffle step can be activated for the User. The user needs to be within the shuffle step radius this amount of time before the catch to be able to enter shuffle step mode.")]
			public float UserTimeBeforeCatch = 2f;
			[TooltipAttribute("Time buffer (in seconds) that is added to the catch time which will be used to know if the AI can enable the shuffle step feature")]
			public float AiTimeBuffer = 2f;
			[TooltipAttribute("Minimum percentage of the maximum possible radius to pick a random position for the AI")]
			[Range(0f, 100f)]
			public float AiMaximumRadiusPercentage = 90f;
			[TooltipAttribute("Input percentage threshold on the thumbstick that must be met before triggering the shuffle step animations")]
			public float StickInclinationThreshold = 70f;
			[TooltipAttribute("The minimal height the ball has to reach in its trajectory to allow shuffle step")]
			public float TrajectoryMinHeight = 8f;
		}

		/// <summary>
		/// Twelve target weights, one for each of head, chest, thigh and ground crossed with right,
		/// center and left, plus the distance span. The defaults total 3.0 (ten at 0.09, GroundLeft
		/// at 0.1, ChestCenter at 2), so they do not sum to 1, and ChestCenter alone outweighs the
		/// rest combined.
		/// </summary>
		[Serializable]
		public class DistanceFactor
		{
			[TooltipAttribute("Any throw distance lower than this value will be an accurate throw")]
			public float MinThrowDistance = 30f;
			[TooltipAttribute("Any throw distance higher than this will have the same accuracy as this distance")]
			public float MaxThrowDistance = 100f;
			[TooltipAttribute("Chance of choosing this as the throw target from an inaccurate throw")]
			public float HeadRightChance = 0.09f;
			[TooltipAttribute("Chance of choosing this as the throw target from an inaccurate throw")]
			public float HeadCenterChance = 0.09f;
			[TooltipAttribute("Chance of choosing this as the throw target from an inaccurate throw")]
			public float HeadLeftChance = 0.09f;
			[TooltipAttribute("Chance of choosing this as the throw target from an inaccurate throw")]
			public float ChestRightChance = 0.09f;
			[TooltipAttribute("Chance of choosing this as the throw target from an inaccurate throw. Keep this bigger than 1.0f if it is going to be the accurate throw area.")]
			public float ChestCenterChance = 2f;
			[TooltipAttribute("Chance of choosing this as the throw target from an inaccurate throw")]
			public float ChestLeftChance = 0.09f;
			[TooltipAttribute("Chance of choosing this as the throw target from an inaccurate throw")]
			public float ThighRightChance = 0.09f;
			[TooltipAttribute("Chance of choosing this as the throw target from an inaccurate throw")]
			public float ThighCenterChance = 0.09f;
			[TooltipAttribute("Chance of choosing this as the throw target from an inaccurate throw")]
			public float ThighLeftChance = 0.09f;
			[TooltipAttribute("Chance of choosing this as the throw target from an inaccurate throw")]
			public float GroundRightChance = 0.09f;
			[TooltipAttribute("Chance of choosing this as the throw target from an inaccurate throw")]
			public float GroundCenterChance = 0.09f;
			[TooltipAttribute("Chance of choosing this as the throw target from an inaccurate throw")]
			public float GroundLeftChance = 0.1f;
		}

		/// <summary>
		/// Same twelve weights and defaults as DistanceFactor, without the distance span.
		/// </summary>
		[Serializable]
		public class AccuracyFactor
		{
			[TooltipAttribute("Chance of choosing this as the throw target from an inaccurate throw")]
			public float HeadRightChance = 0.09f;
			[TooltipAttribute("Chance of choosing this as the throw target from an inaccurate throw")]
			public float HeadCenterChance = 0.09f;
			[TooltipAttribute("Chance of choosing this as the throw target from an inaccurate throw")]
			public float HeadLeftChance = 0.09f;
			[TooltipAttribute("Chance of choosing this as the throw target from an inaccurate throw")]
			public float ChestRightChance = 0.09f;
			[TooltipAttribute("Chance of choosing this as the throw target from an inaccurate throw. Keep this bigger than 1.0f if it is going to be the accurate throw area.")]
			public float ChestCenterChance = 2f;
			[TooltipAttribute("Chance of choosing this as the throw target from an inaccurate throw")]
			public float ChestLeftChance = 0.09f;
			[TooltipAttribute("Chance of choosing this as the throw target from an inaccurate throw")]
			public float ThighRightChance = 0.09f;
			[TooltipAttribute("Chance of choosing this as the throw target from an inaccurate throw")]
			public float ThighCenterChance = 0.09f;
			[TooltipAttribute("Chance of choosing this as the throw target from an inaccurate throw")]
			public float ThighLeftChance = 0.09f;
			[TooltipAttribute("Chance of choosing this as the throw target from an inaccurate throw")]
			public float GroundRightChance = 0.09f;
			[TooltipAttribute("Chance of choosing this as the throw target from an inaccurate throw")]
			public float GroundCenterChance = 0.09f;
			[TooltipAttribute("Chance of choosing this as the throw target from an inaccurate throw")]
			public float GroundLeftChance = 0.1f;
		}

		/// <summary>
		/// Same twelve-weight layout, but ThighCenter is the heaviest default at 2 and ChestCenter
		/// falls to 0.9, for a default total of 3.81.
		/// </summary>
		[Serializable]
		public class CloseOutFactor
		{
			[TooltipAttribute("Chance of choosing this as the throw target from an inaccurate throw")]
			public float HeadRightChance = 0.09f;
			[TooltipAttribute("Chance of choosing this as the throw target from an inaccurate throw")]
			public float HeadCenterChance = 0.09f;
			[TooltipAttribute("Chance of choosing this as the throw target from an inaccurate throw")]
			public float HeadLeftChance = 0.09f;
			[TooltipAttribute("Chance of choosing this as the throw target from an inaccurate throw")]
			public float ChestRightChance = 0.09f;
			[TooltipAttribute("Chance of choosing this as the throw target from an inaccurate throw")]
			public float ChestCenterChance = 0.9f;
			[TooltipAttribute("Chance of choosing this as the throw target from an inaccurate throw")]
			public float ChestLeftChance = 0.09f;
			[TooltipAttribute("Chance of choosing this as the throw target from an inaccurate throw")]
			public float ThighRightChance = 0.09f;
			[TooltipAttribute("Chance of choosing this as the throw target from an inaccurate throw. Keep this bigger than 1.0f if it is going to be the accurate throw area.")]
			public float ThighCenterChance = 2f;
			[TooltipAttribute("Chance of choosing this as the throw target from an inaccurate throw")]
			public float ThighLeftChance = 0.09f;
			[TooltipAttribute("Chance of choosing this as the throw target from an inaccurate throw")]
			public float GroundRightChance = 0.09f;
			[TooltipAttribute("Chance of choosing this as the throw target from an inaccurate throw")]
			public float GroundCenterChance = 0.09f;
			[TooltipAttribute("Chance of choosing this as the throw target from an inaccurate throw")]
			public float GroundLeftChance = 0.1f;
		}

		/// <summary>
		/// Each factor set is created by its initializer, so an instance built in code never starts
		/// with a null factor.
		/// </summary>
		[Serializable]
		public class ThrowVariabilityInfo
		{
			[TooltipAttribute("Distance Factor Tunables")]
			public FielderConstants.DistanceFactor distanceFactor = new FielderConstants.DistanceFactor();
			[TooltipAttribute("Accuracy Factor Tunables")]
			public FielderConstants.AccuracyFactor accuracyFactor = new FielderConstants.AccuracyFactor();
			[TooltipAttribute("Close Out Factor Tunables")]
			public FielderConstants.CloseOutFactor closeOutFactor = new FielderConstants.CloseOutFactor();
		}

		/// <summary>
		/// WallCatchDistanceTriggers has no initializer, so its entries come from the asset. The
		/// default low-wall maximum of 1.1 is below the default high-wall minimum of 1.125.
		/// </summary>
		[Serializable]
		public class WallCatchTuneables
		{
			public float[] WallCatchDistanceTriggers;
			public float LowWallMaxHeight = 1.1f;
			public float HighWallMinHeight = 1.125f;
		}

		/// <summary>
		/// Outcomes is the table that Awake walks and GetComebackerOutcomeChances searches by catch
		/// height.
		/// </summary>
		[Serializable]
		public class ComebackerTunables
		{
			[TooltipAttribute("Comebacker outcomes based on catch height")]
			public PitcherComebackerAnimAction.ComebackerOutcomeChances[] Outcomes;
			[TooltipAttribute("Trajectories in which the MaxHeight > HeightUpperLimit cannot be comebackers")]
			public float HeightUpperLimit = 6f;
			[TooltipAttribute("Trajectories in which the HorizontalVelocity.Magnitude < VelocityLowerLimit cannot be comebackers")]
			public float VelocityLowerLimit = 20f;
		}
	}
}
