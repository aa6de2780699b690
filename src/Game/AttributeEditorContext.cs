/*
 * Holds tuning values for pitching, fielding, base running and batting as a Unity asset, and turns
 * player attribute ratings into in-game values. Most conversions go through
 * ComputeLinearConversion. It maps an attribute between a configured lowest and highest rating
 * onto a configured lowest and highest game value, returns the low end at or below the range, and
 * caps at the high end above it. Pitch speed and curve bounds are also scaled by AI difficulty
 * values, which are read from the BallGameModel singleton on every call. A stamina penalty from
 * GetStaminaPenalty fits the attrPenalty parameter of those two conversions. The paired override
 * and use-attribute flags have no SerializeField attribute, so Unity keeps them only in memory,
 * while every other field is serialized and edited through a matching get/set property.
 */
using UnityEngine;
using System.Collections.Generic;
using Game;

namespace Game
{
    /// <summary>
    /// As a ScriptableObject this lives as a Unity asset, and all of its state is in the fields
    /// below. The conversion methods only read that state; their other inputs are singleton lookups
    /// and, in GetStealJumpTime, a random draw.
    /// </summary>
    public class AttributeEditorContext : ScriptableObject
    {
        /// <summary>
        /// The implicit values run from SLOW = 0 to SINK = 4.
        /// </summary>
        public enum PitchType
        {
            SLOW,
            MEDIUM,
            FAST,
            CURVE,
            SINK,
        }

        /// <summary>
        /// Unity does not save private fields that lack SerializeField, so each flag in this
        /// Override/UseAttribute pattern is false whenever the asset is loaded. It holds a value
        /// set through its property only while the object stays in memory.
        /// </summary>
        private bool _pitchCurveOverride;
        private bool _pitchCurveUseAttribute;

        [SerializeField]
        private float _pitchCurveValue;
        [SerializeField]
        private int _pitchCurveAttribute;
        /// <summary>
        /// The lowest/highest attribute pair and the lowest/highest game value pair are the x and y
        /// endpoints that ConvertFromCurveAttribute passes to ComputeLinearConversion. The game
        /// values are first multiplied by difficulty factors.
        /// </summary>
        [SerializeField]
        private float _pitchCurveLowestAttribute;
        [SerializeField]
        private float _pitchCurveHighestAttribute;
        [SerializeField]
        private float _pitchCurveLowestGameValue;
        [SerializeField]
        private float _pitchCurveHighestGameValue;
        /// <summary>
        /// This is the divisor in GetSinkChance. Because the division is done in floats, a value of
        /// 0 produces an infinite or NaN chance instead of throwing.
        /// </summary>
        [SerializeField]
        private float _pitchSinkRoll;

        private bool _pitchSpeedOverride;
        private bool _pitchSpeedUseAttribute;

        [SerializeField]
        private float _pitchSpeedValue;
        [SerializeField]
        private int _pitchSpeedAttribute;
        /// <summary>
        /// These are the speed line endpoints for ConvertFromSpeedAttribute.
        /// ConvertFromHudSpeedAttribute also reads the two game values, so changing them moves both
        /// the pitch speed and its HUD mapping.
        /// </summary>
        [SerializeField]
        private float _pitchSpeedLowestAttribute;
        [SerializeField]
        private float _pitchSpeedHighestAttribute;
        [SerializeField]
        private float _pitchSpeedLowestGameValue;
        [SerializeField]
        private float _pitchSpeedHighestGameValue;
        /// <summary>
        /// This is the target range for ConvertFromHudSpeedAttribute, which maps a game pitch
        /// speed, not an attribute, onto these display values.
        /// </summary>
        [SerializeField]
        private float _pitchHudSpeedLowestGameValue;
        [SerializeField]
        private float _pitchHudSpeedHighestGameValue;
        /// <summary>
        /// GetSpeedLowerBound and GetSpeedUpperBound return these for the Fast, Medium and Slow
        /// speed types. Any other speed type gets 0 for both bounds.
        /// </summary>
        [SerializeField]
        private int _fastPitchSpeedLowVariance;
        [SerializeField]
        private int _fastPitchSpeedHighVariance;
        [SerializeField]
        private int _mediumPitchSpeedLowVariance;
        [SerializeField]
        private int _mediumPitchSpeedHighVariance;
        [SerializeField]
        private int _slowPitchSpeedLowVariance;
        [SerializeField]
        private int _slowPitchSpeedHighVariance;

        /// <summary>
        /// GetStaminaPenalty indexes this list by its pitchType argument, so there must be an entry
        /// at every index callers pass. An index past the end makes the List indexer throw
        /// ArgumentOutOfRangeException.
        /// </summary>
        [SerializeField]
        private List<StaminaListWrapper> _staminaThresholds;
                
        [SerializeField]
        private bool _pitchOverrideHitProbabilities;
        /// <summary>
        /// Both hit probability arrays are returned by their properties as the stored array object
        /// itself, so writing into a returned array changes the data held here.
        /// </summary>
        [SerializeField]
        private float[] _pitchHitProbabilities;

        [SerializeField]
        private int _subPitcherMinStaminaPercent;
        [SerializeField]
        private int _subPitcherSameHandedBonus;
        [SerializeField]
        private int _subPitcherSelectionStaminaWeight;
        [SerializeField]
        private int _subPitcherSelectionAggregateWeight;
        [SerializeField]
        private int _pinchHitterMinAggregateImprovement;

        private bool _fielderThrowPowerOverride;
        private bool _fielderThrowPowerUseAttribute;

        /// <summary>
        /// These three fixed throw-power values sit beside the attribute mapping.
        /// ConvertFromThrowPowerAttribute reads only the lowest/highest pairs below them.
        /// </summary>
        [SerializeField]
        private float _infielderThrowPowerValue;
        [SerializeField]
        private float _cutoffFielderThrowPowerValue;
        [SerializeField]
        private float _outFielderThrowPowerValue;
        [SerializeField]
        private int _fielderThrowPowerAttribute;
        [SerializeField]
        private float _fielderThrowPowerLowestAttribute;
        [SerializeField]
        private float _fielderThrowPowerHighestAttribute;
        [SerializeField]
        private float _fielderThrowPowerLowestGameValue;
        [SerializeField]
        private float _fielderThrowPowerHighestGameValue;

        private bool _fielderAbilityOverride;
        private bool _fielderAbilityUseAttribute;

        [SerializeField]
        private float _fielderAbilityValue;
        [SerializeField]
        private int _fielderAbilityAttribute;
        [SerializeField]
        private float _fielderAbilityLowestAttribute;
        [SerializeField]
        private float _fielderAbilityHighestAttribute;
        /// <summary>
        /// Only the low end of the reaction time line is stored here.
        /// ConvertFromReactionTimeAttribute takes the high end from its reactionDelayCap argument
        /// and uses the ability attribute range above as its x axis.
        /// </summary>
        [SerializeField]
        private float _fielderReactionTimeLowestGameValue;

        private bool _fielderRunSpeedOverride;
        private bool _fielderRunSpeedUseAttribute;

        /// <summary>
        /// These are the run speed endpoints for ConvertFromFielderRunSpeedAttribute. No difficulty
        /// scaling or penalty is applied to them.
        /// </summary>
        [SerializeField]
        private float _fielderRunSpeedValue;
        [SerializeField]
        private int _fielderRunSpeedAttribute;
        [SerializeField]
        private float _fielderRunSpeedLowestAttribute;
        [SerializeField]
        private float _fielderRunSpeedHighestAttribute;
        [SerializeField]
        private float _fielderRunSpeedLowestGameValue;
        [SerializeField]
        private float _fielderRunSpeedHighestGameValue;
        [SerializeField]
        private float _fielderRunAnimMaxUnscaled;

        [SerializeField]
        private float _runnerRunAnimMaxUnscaled;

        [SerializeField]
        private float _shuffleStepMoveSpeed;

        /// <summary>
        /// Unlike the other override flags, this one carries SerializeField and is therefore saved
        /// with the asset.
        /// </summary>
        [SerializeField]
        private bool _runnerStealOverride;
        [SerializeField]
        private float _runnerStealOverrideValue;
        /// <summary>
        /// These are per-base divisors for GetStealChance. The runner's speed attribute is divided
        /// by the roll for the base being stolen.
        /// </summary>
        [SerializeField]
        private float _runnerSecondBaseStealRoll;
        [SerializeField]
        private float _runnerThirdBaseStealRoll;
        [SerializeField]
        private float _runnerHomePlateStealRoll;
        /// <summary>
        /// These are the integer bounds for the Random.Range draw in GetStealJumpTime. The int
        /// overload excludes the high bound.
        /// </summary>
        [SerializeField]
        private int _runnerStealWindowVarianceLow;
        [SerializeField]
        private int _runnerStealWindowVarianceHigh;

        private bool _runnerRunSpeedOverride;
        private bool _runnerRunSpeedUseAttribute;

        /// <summary>
        /// These are the runner speed endpoints for ConvertFromRunnerRunSpeedAttribute. They are
        /// kept separate from the fielder run speed range, so runners and fielders with the same
        /// attribute can move at different game speeds.
        /// </summary>
        [SerializeField]
        private float _runnerRunSpeedValue;
        [SerializeField]
        private int _runnerRunSpeedAttribute;
        [SerializeField]
        private float _runnerRunSpeedLowestAttribute;
        [SerializeField]
        private float _runnerRunSpeedHighestAttribute;
        [SerializeField]
        private float _runnerRunSpeedLowestGameValue;
        [SerializeField]
        private float _runnerRunSpeedHighestGameValue;

        private bool _battingPowerOverride;
        private bool _battingPowerUseAttribute;

        /// <summary>
        /// This value and _battingPowerGameValue are single stored numbers.
        /// ConvertFromHitPowerAttribute reads only the lowest/highest pairs that follow.
        /// </summary>
        [SerializeField]
        private int _battingPowerAttributeValue;
        [SerializeField]
        private float _battingPowerGameValue;
        [SerializeField]
        private float _battingPowerLowestAttribute;
        [SerializeField]
        private float _battingPowerHighestAttribute;
        [SerializeField]
        private float _battingPowerLowestGameValue;
        [SerializeField]
        private float _battingPowerHighestGameValue;

        private bool _battingContactOverride;
        private bool _battingContactUseAttribute;

        [SerializeField]
        private int _battingContactAttributeValue;
        [SerializeField]
        private float _battingContactGameValue;
        [SerializeField]
        private float _battingContactLowestAttribute;
        [SerializeField]
        private float _battingContactHighestAttribute;
        [SerializeField]
        private float _battingContactLowestGameValue;
        [SerializeField]
        private float _battingContactHighestGameValue;
        /// <summary>
        /// The contact penalty and bonus modifications are stored here for other code.
        /// ConvertFromContactAttribute does not apply them.
        /// </summary>
        [SerializeField]
        private float _battingContactPenaltyModification;
        [SerializeField]
        private float _battingContactBonusModification;
        [SerializeField]
        private float _pinchHittingContactBonusModification;
        [SerializeField]
        private bool _battingOverrideHitProbabilities;
        [SerializeField]
        private float[] _battingHitProbabilities;

        public bool PitchCurveOverride
        {
            get { return _pitchCurveOverride; }
            set { _pitchCurveOverride = value; }
        }

        public bool PitchCurveUseAttribute
        {
            get { return _pitchCurveUseAttribute; }
            set { _pitchCurveUseAttribute = value; }
        }

        public float PitchCurveValue
        {
            get { return _pitchCurveValue; }
            set { _pitchCurveValue = value; }
        }

        public int PitchCurveAttribute
        {
            get { return _pitchCurveAttribute; }
            set { _pitchCurveAttribute = value; }
        }

        public float PitchCurveLowestAttribute
        {
            get { return _pitchCurveLowestAttribute; }
            set { _pitchCurveLowestAttribute = value; }
        }

        public float PitchCurveHighestAttribute
        {
            get { return _pitchCurveHighestAttribute; }
            set { _pitchCurveHighestAttribute = value; }
        }

        public float PitchCurveLowestGameValue
        {
            get { return _pitchCurveLowestGameValue; }
            set { _pitchCurveLowestGameValue = value; }
        }

        public float PitchCurveHighestGameValue
        {
            get { return _pitchCurveHighestGameValue; }
            set { _pitchCurveHighestGameValue = value; }
        }

        public float PitchSinkRoll
        {
            get { return _pitchSinkRoll; }
            set { _pitchSinkRoll = value; }
        }

        public bool PitchSpeedOverride
        {
            get { return _pitchSpeedOverride; }
            set { _pitchSpeedOverride = value; }
        }

        public bool PitchSpeedUseAttribute
        {
            get { return _pitchSpeedUseAttribute; }
            set { _pitchSpeedUseAttribute = value; }
        }

        public float PitchSpeedValue
        {
            get { return _pitchSpeedValue; }
            set { _pitchSpeedValue = value; }
        }

        public int PitchSpeedAttribute
        {
            get { return _pitchSpeedAttribute; }
            set { _pitchSpeedAttribute = value; }
        }

        public float PitchSpeedLowestAttribute
        {
            get { return _pitchSpeedLowestAttribute; }
            set { _pitchSpeedLowestAttribute = value; }
        }

        public float PitchSpeedHighestAttribute
        {
            get { return _pitchSpeedHighestAttribute; }
            set { _pitchSpeedHighestAttribute = value; }
        }

        public float PitchSpeedLowestGameValue
        {
            get { return _pitchSpeedLowestGameValue; }
            set { _pitchSpeedLowestGameValue = value; }
        }

        public float PitchSpeedHighestGameValue
        {
            get { return _pitchSpeedHighestGameValue; }
            set { _pitchSpeedHighestGameValue = value; }
        }
        
        public float PitchHudSpeedLowestGameValue
        {
            get { return _pitchHudSpeedLowestGameValue; }
            set { _pitchHudSpeedLowestGameValue = value; }
        }

        public float PitchHudSpeedHighestGameValue
        {
            get { return _pitchHudSpeedHighestGameValue; }
            set { _pitchHudSpeedHighestGameValue = value; }
        }

        public int FastPitchSpeedLowVariance
        {
            get { return _fastPitchSpeedLowVariance; }
            set { _fastPitchSpeedLowVariance = value; }
        }

        public int FastPitchSpeedHighVariance
        {
            get { return _fastPitchSpeedHighVariance; }
            set { _fastPitchSpeedHighVariance = value; }
        }

        public int MediumPitchSpeedLowVariance
        {
            get { return _mediumPitchSpeedLowVariance; }
            set { _mediumPitchSpeedLowVariance = value; }
        }

        public int MediumPitchSpeedHighVarience
        {
            get { return _mediumPitchSpeedHighVariance; }
            set { _mediumPitchSpeedHighVariance = value; }
        }

        public int SlowPitchSpeedLowVariance
        {
            get { return _slowPitchSpeedLowVariance; }
            set { _slowPitchSpeedLowVariance = value; }
        }

        public int SlowPitchSpeedHighVariance
        {
            get { return _slowPitchSpeedHighVariance; }
            set { _slowPitchSpeedHighVariance = value; }
        }

        /// <summary>
        /// The getter returns the stored list itself. Adding, removing or reordering wrappers
        /// through it changes which entry each pitchType index reaches in GetStaminaPenalty.
        /// </summary>
        public List<StaminaListWrapper> StaminaThresholds
        {
            get { return _staminaThresholds; }
            set { _staminaThresholds = value; } 
        }

        public bool PitchOverrideHitProbabilities
        {
            get { return _pitchOverrideHitProbabilities; }
            set { _pitchOverrideHitProbabilities = value; }
        }

        public float[] PitchHitProbabilities
        {
            get { return _pitchHitProbabilities; }
            set { _pitchHitProbabilities = value; }
        }

        public int SubPitcherMinStaminaPercent
        {
            get { return _subPitcherMinStaminaPercent; }
            set { _subPitcherMinStaminaPercent = value; }
        }

        public int SubPitcherSameHandedBonus
        {
            get { return _subPitcherSameHandedBonus; }
            set { _subPitcherSameHandedBonus = value; }
        }

        public int SubPitcherSelectionStaminaWeight
        {
            get { return _subPitcherSelectionStaminaWeight; }
            set { _subPitcherSelectionStaminaWeight = value; }
        }

        public int SubPitcherSelectionAggregateWeight
        {
            get { return _subPitcherSelectionAggregateWeight; }
            set { _subPitcherSelectionAggregateWeight = value; }
        }

        public int PinchHitterMinAggregateImprovement
        {
            get { return _pinchHitterMinAggregateImprovement; }
            set { _pinchHitterMinAggregateImprovement = value; }
        }

        public bool FielderThrowPowerOverride
        {
            get { return _fielderThrowPowerOverride; }
            set { _fielderThrowPowerOverride = value; }
        }

        public bool FielderThrowPowerUseAttribute
        {
            get { return _fielderThrowPowerUseAttribute; }
            set { _fielderThrowPowerUseAttribute = value; }
        }

        public float InfielderThrowPowerValue
        {
            get { return _infielderThrowPowerValue; }
            set { _infielderThrowPowerValue = value; }
        }

        public float CutoffFielderThrowPowerValue
        {
            get { return _cutoffFielderThrowPowerValue; }
            set { _cutoffFielderThrowPowerValue = value; }
        }

        public float OutFielderThrowPowerValue
        {
            get { return _outFielderThrowPowerValue; }
            set { _outFielderThrowPowerValue = value; }
        }

        public int FielderThrowPowerAttribute
        {
            get { return _fielderThrowPowerAttribute; }
            set { _fielderThrowPowerAttribute = value; }
        }

        public float FielderThrowPowerLowestAttribute
        {
            get { return _fielderThrowPowerLowestAttribute; }
            set { _fielderThrowPowerLowestAttribute = value; }
        }

        public float FielderThrowPowerHighestAttribute
        {
            get { return _fielderThrowPowerHighestAttribute; }
            set { _fielderThrowPowerHighestAttribute = value; }
        }

        public float FielderThrowPowerLowestGameValue
        {
            get { return _fielderThrowPowerLowestGameValue; }
            set { _fielderThrowPowerLowestGameValue = value; }
        }

        public float FielderThrowPowerHighestGameValue
        {
            get { return _fielderThrowPowerHighestGameValue; }
            set { _fielderThrowPowerHighestGameValue = value; }
        }

        public bool FielderAbilityOverride
        {
            get { return _fielderAbilityOverride; }
            set { _fielderAbilityOverride = value; }
        }

        public bool FielderAbilityUseAttribute
        {
            get { return _fielderAbilityUseAttribute; }
            set { _fielderAbilityUseAttribute = value; }
        }

        public float FielderAbilityValue
        {
            get { return _fielderAbilityValue; }
            set { _fielderAbilityValue = value; }
        }

        public int FielderAbilityAttribute
        {
            get { return _fielderAbilityAttribute; }
            set { _fielderAbilityAttribute = value; }
        }

        public float FielderAbilityLowestAttribute
        {
            get { return _fielderAbilityLowestAttribute; }
            set { _fielderAbilityLowestAttribute = value; }
        }

        public float FielderAbilityHighestAttribute
        {
            get { return _fielderAbilityHighestAttribute; }
            set { _fielderAbilityHighestAttribute = value; }
        }

        public float FielderReactionTimeLowestGameValue
        {
            get { return _fielderReactionTimeLowestGameValue; }
            set { _fielderReactionTimeLowestGameValue = value; }
        }

        public bool FielderRunSpeedOverride
        {
            get { return _fielderRunSpeedOverride; }
            set { _fielderRunSpeedOverride = value; }
        }

        public bool FielderRunSpeedUseAttribute
        {
            get { return _fielderRunSpeedUseAttribute; }
            set { _fielderRunSpeedUseAttribute = value; }
        }

        public float FielderRunSpeedValue
        {
            get { return _fielderRunSpeedValue; }
            set { _fielderRunSpeedValue = value; }
        }

        public int FielderRunSpeedAttribute
        {
            get { return _fielderRunSpeedAttribute; }
            set { _fielderRunSpeedAttribute = value; }
        }

        public float FielderRunSpeedLowestAttribute
        {
            get { return _fielderRunSpeedLowestAttribute; }
            set { _fielderRunSpeedLowestAttribute = value; }
        }

        public float FielderRunSpeedHighestAttribute
        {
            get { return _fielderRunSpeedHighestAttribute; }
            set { _fielderRunSpeedHighestAttribute = value; }
        }

        public float FielderRunSpeedLowestGameValue
        {
            get { return _fielderRunSpeedLowestGameValue; }
            set { _fielderRunSpeedLowestGameValue = value; }
        }

        public float FielderRunSpeedHighestGameValue
        {
            get { return _fielderRunSpeedHighestGameValue; }
            set { _fielderRunSpeedHighestGameValue = value; }
        }

        public float FielderRunAnimMaxUnscaled
        {
            get { return _fielderRunAnimMaxUnscaled; }
            set { _fielderRunAnimMaxUnscaled = value; }
        }

        public float RunnerRunAnimMaxUnscaled
        {
            get { return _runnerRunAnimMaxUnscaled; }
            set { _runnerRunAnimMaxUnscaled = value; }
        }

        public float ShuffleStepMoveSpeed
        {
            get { return _shuffleStepMoveSpeed; }
            set { _shuffleStepMoveSpeed = value; }
        }

        /// <summary>
        /// The setter changes the serialized field, so in the editor the new value can be saved
        /// with the asset, unlike the in-memory override flags.
        /// </summary>
        public bool RunnerStealOverride
        {
            get { return _runnerStealOverride; }
            set { _runnerStealOverride = value; }
        }

        public float RunnerStealOverrideValue
        {
            get { return _runnerStealOverrideValue; }
            set { _runnerStealOverrideValue = value; }
        }

        public float RunnerSecondBaseStealRoll
        {
            get { return _runnerSecondBaseStealRoll; }
            set { _runnerSecondBaseStealRoll = value; }
        }

        public float RunnerThirdBaseStealRoll
        {
            get { return _runnerThirdBaseStealRoll; }
            set { _runnerThirdBaseStealRoll = value; }
        }

        public float RunnerHomePlateStealRoll
        {
            get { return _runnerHomePlateStealRoll; }
            set { _runnerHomePlateStealRoll = value; }
        }

        public int RunnerStealWindowVarianceLow
        {
            get { return _runnerStealWindowVarianceLow; }
            set { _runnerStealWindowVarianceLow = value; }
        }

        public int RunnerStealWindowVarianceHigh
        {
            get { return _runnerStealWindowVarianceHigh; }
            set { _runnerStealWindowVarianceHigh = value; }
        }

        public bool RunnerRunSpeedOverride
        {
            get { return _runnerRunSpeedOverride; }
            set { _runnerRunSpeedOverride = value; }
        }

        public bool RunnerRunSpeedUseAttribute
        {
            get { return _runnerRunSpeedUseAttribute; }
            set { _runnerRunSpeedUseAttribute = value; }
        }

        public float RunnerRunSpeedValue
        {
            get { return _runnerRunSpeedValue; }
            set { _runnerRunSpeedValue = value; }
        }

        public int RunnerRunSpeedAttribute
        {
            get { return _runnerRunSpeedAttribute; }
            set { _runnerRunSpeedAttribute = value; }
        }

        public float RunnerRunSpeedLowestAttribute
        {
            get { return _runnerRunSpeedLowestAttribute; }
            set { _runnerRunSpeedLowestAttribute = value; }
        }

        public float RunnerRunSpeedHighestAttribute
        {
            get { return _runnerRunSpeedHighestAttribute; }
            set { _runnerRunSpeedHighestAttribute = value; }
        }

        public float RunnerRunSpeedLowestGameValue
        {
            get { return _runnerRunSpeedLowestGameValue; }
            set { _runnerRunSpeedLowestGameValue = value; }
        }

        public float RunnerRunSpeedHighestGameValue
        {
            get { return _runnerRunSpeedHighestGameValue; }
            set { _runnerRunSpeedHighestGameValue = value; }
        }

        public bool BattingPowerOverride
        {
            get { return _battingPowerOverride; }
            set { _battingPowerOverride = value; }
        }


        public bool BattingPowerUseAttribute
        {
            get { return _battingPowerUseAttribute; }
            set { _battingPowerUseAttribute = value; }
        }

        public int BattingPowerAttributeValue
        {
            get { return _battingPowerAttributeValue; }
            set { _battingPowerAttributeValue = value; }
        }

        public float BattingPowerGameValue
        {
            get { return _battingPowerGameValue; }
            set { _battingPowerGameValue = value; }
        }

        public float BattingPowerLowestAttribute
        {
            get { return _battingPowerLowestAttribute; }
            set { _battingPowerLowestAttribute = value; }
        }

        public float BattingPowerHighestAttribute
        {
            get { return _battingPowerHighestAttribute; }
            set { _battingPowerHighestAttribute = value; }
        }

        public float BattingPowerLowestGameValue
        {
            get { return _battingPowerLowestGameValue; }
            set { _battingPowerLowestGameValue = value; }
        }

        public float BattingPowerHighestGameValue
        {
            get { return _battingPowerHighestGameValue; }
            set { _battingPowerHighestGameValue = value; }
        }

        public bool BattingContactOverride
        {
            get { return _battingContactOverride; }
            set { _battingContactOverride = value; }
        }


        public bool BattingContactUseAttribute
        {
            get { return _battingContactUseAttribute; }
            set { _battingContactUseAttribute = value; }
        }

        public int BattingContactAttributeValue
        {
            get { return _battingContactAttributeValue; }
            set { _battingContactAttributeValue = value; }
        }

        public float BattingContactGameValue
        {
            get { return _battingContactGameValue; }
            set { _battingContactGameValue = value; }
        }

        public float BattingContactLowestAttribute
        {
            get { return _battingContactLowestAttribute; }
            set { _battingContactLowestAttribute = value; }
        }

        public float BattingContactHighestAttribute
        {
            get { return _battingContactHighestAttribute; }
            set { _battingContactHighestAttribute = value; }
        }

        public float BattingContactLowestGameValue
        {
            get { return _battingContactLowestGameValue; }
            set { _battingContactLowestGameValue = value; }
        }

        public float BattingContactHighestGameValue
        {
            get { return _battingContactHighestGameValue; }
            set { _battingContactHighestGameValue = value; }
        }

        public float BattingContactPenaltyModification
        {
            get { return _battingContactPenaltyModification; }
            set { _battingContactPenaltyModification = value; }
        }

        public float BattingContactBonusModification
        {
            get { return _battingContactBonusModification; }
            set { _battingContactBonusModification = value; }
        }

        public float PinchHittingContactBonusModification
        {
            get { return _pinchHittingContactBonusModification; }
            set { _pinchHittingContactBonusModification = value; }
        }

        public bool BattingOverrideHitProbabilities
        {
            get { return _battingOverrideHitProbabilities; }
            set { _battingOverrideHitProbabilities = value; }
        }

        public float[] BattingHitProbabilities
        {
            get { return _battingHitProbabilities; }
            set { _battingHitProbabilities = value; }
        }

        /// <summary>
        /// Turns remaining stamina into a penalty fraction. It scans the thresholds for the chosen
        /// pitch type, keeps the most negative AttributePenalty among those whose percent is at or
        /// above the current stamina percent, and divides it by 100. The running value starts at 0,
        /// so positive penalties are never returned, and an empty list or no matching threshold
        /// gives 0.
        /// </summary>
        public float GetStaminaPenalty(float currentStamina, float maxStamina, int pitchType)
        {
            // For example, 30 of 100 stamina gives 30. A maxStamina of 0 gives positive infinity,
            // or NaN when currentStamina is also 0, which matches no finite threshold, so the
            // result is then 0.
            float staminaPercent = (currentStamina / maxStamina) * 100; // get the percent in whole number format
            float attributePenalty = 0;
            List<StaminaThreshold> temp = StaminaThresholds[pitchType].StaminaList;
            if (temp.Count > 0)
            {
                foreach (StaminaThreshold threshold in temp)
                {
                    // With thresholds {50: -10, 25: -30} and 30 percent stamina, only the 50 entry
                    // qualifies and the result is -0.1. At 20 percent both qualify and the lower
                    // -30 wins, giving -0.3.
                    if (staminaPercent <= threshold.StaminaPercentOfMax)
                    {
                        if (threshold.AttributePenalty < attributePenalty)
                        {
                            attributePenalty = threshold.AttributePenalty;
                        }
                    }
                }
            }
            // Dividing by 100 turns a whole-number penalty into the fraction the speed and curve
            // conversions add to 1. A result of -0.1 there scales the mapped value by 0.9.
            return attributePenalty / 100;
        }

        /// <summary>
        /// Expresses the sink attribute as a percentage of the configured roll. An attribute of 40
        /// against a roll of 200 returns 20.
        /// </summary>
        public float GetSinkChance(float sinkArrtribute)
        {
            return sinkArrtribute / _pitchSinkRoll * 100;
        }

        public int GetSpeedLowerBound(PitchSpeedType speedType)
        {
            switch (speedType)
            {
                case PitchSpeedType.Fast:
                    return _fastPitchSpeedLowVariance;
                case PitchSpeedType.Medium:
                    return _mediumPitchSpeedLowVariance;
                case PitchSpeedType.Slow:
                    return _slowPitchSpeedLowVariance;
                // Any speed type other than the three listed yields 0 here, and GetSpeedUpperBound
                // does the same.
                default:
                    return 0;
            }
        }

        /// <summary>
        /// Reads the high variance field for the same three speed types as GetSpeedLowerBound.
        /// </summary>
        public int GetSpeedUpperBound(PitchSpeedType speedType)
        {
            switch (speedType)
            {
                case PitchSpeedType.Fast:
                    return _fastPitchSpeedHighVariance;
                case PitchSpeedType.Medium:
                    return _mediumPitchSpeedHighVariance;
                case PitchSpeedType.Slow:
                    return _slowPitchSpeedHighVariance;
                default:
                    return 0;
            }
        }

        /*
         * Game value calculation functions
         */
        public float ConvertFromSpeedAttribute(float pitchSpeedAttr, float attrPenalty)
        {
            // Both ends of the speed range are multiplied by difficulty values fetched from
            // BallGameModel on every call. A change of difficulty therefore affects the result
            // without any edit to this asset.
            float pitchSpeedMin = _pitchSpeedLowestGameValue * ManagerSingleton<BallGameModel>.Instance.GetAiDifficultyValue(eDifficultyConstantType.ePitchingSpeedMin);
            float pitchSpeedMax = _pitchSpeedHighestGameValue * ManagerSingleton<BallGameModel>.Instance.GetAiDifficultyValue(eDifficultyConstantType.ePitchingSpeedMax);

            // At or below the lowest attribute, the scaled minimum is returned directly and the
            // penalty is skipped. Take a scaled range of 30 to 40 over attributes 20 to 100:
            // attribute 60 maps to 35, a penalty of -0.1 makes it 31.5, and Mathf.Max keeps the
            // result at 30 or more. Only that floor is enforced, so a positive penalty can lift
            // the speed above the scaled maximum.
            if (pitchSpeedAttr <= _pitchSpeedLowestAttribute)
            {
                return pitchSpeedMin;
            }
            else
            {
                // compute pitch speed based on attribute
                float pitchSpeed = ComputeLinearConversion(pitchSpeedMin, pitchSpeedMax, _pitchSpeedLowestAttribute, _pitchSpeedHighestAttribute, pitchSpeedAttr);
                // apply attribute penalty as a percent increase
                pitchSpeed = pitchSpeed * (1.0f + attrPenalty);

                // return the larger of the computed speed or the minimum game value
                return Mathf.Max(pitchSpeedMin, pitchSpeed);
            }        
        }

        /// <summary>
        /// Takes a game pitch speed rather than an attribute. It maps the speed from the
        /// difficulty-scaled speed range, built the same way as in ConvertFromSpeedAttribute, onto
        /// the HUD range.
        /// </summary>
        public float ConvertFromHudSpeedAttribute(float pitchSpeed)
        {
            float pitchSpeedMin = _pitchSpeedLowestGameValue * ManagerSingleton<BallGameModel>.Instance.GetAiDifficultyValue(eDifficultyConstantType.ePitchingSpeedMin);
            float pitchSpeedMax = _pitchSpeedHighestGameValue * ManagerSingleton<BallGameModel>.Instance.GetAiDifficultyValue(eDifficultyConstantType.ePitchingSpeedMax);

            // Speeds at or below the scaled minimum show the lowest HUD value. Otherwise, with a
            // scaled range of 30 to 40 and a HUD range of 70 to 100, a speed of 35 displays as 85,
            // and any speed above 40 is capped at 100.
            if (pitchSpeed <= pitchSpeedMin)
            {
                return _pitchHudSpeedLowestGameValue;
            }
            else
            {
                return ComputeLinearConversion(_pitchHudSpeedLowestGameValue, _pitchHudSpeedHighestGameValue, pitchSpeedMin, pitchSpeedMax, pitchSpeed);
            }
        }

        /// <summary>
        /// Follows the same steps as ConvertFromSpeedAttribute, but with the curve fields and the
        /// curve difficulty multipliers. The penalty again scales the mapped value, and the result
        /// is floored only at the scaled minimum.
        /// </summary>
        public float ConvertFromCurveAttribute(float pitchCurveAttr, float attrPenalty)
        {
            float pitchCurveMin = _pitchCurveLowestGameValue * ManagerSingleton<BallGameModel>.Instance.GetAiDifficultyValue(eDifficultyConstantType.ePitchingCurveMin);
            float pitchCurveMax = _pitchCurveHighestGameValue * ManagerSingleton<BallGameModel>.Instance.GetAiDifficultyValue(eDifficultyConstantType.ePitchingCurveMax);

            if (pitchCurveAttr <= _pitchCurveLowestAttribute)
            {
                return pitchCurveMin;
            }
            else
            {
                // compute pitch curve based on attribute
                float pitchSinkOrCurve = ComputeLinearConversion(pitchCurveMin, pitchCurveMax, _pitchCurveLowestAttribute, _pitchCurveHighestAttribute, pitchCurveAttr);
                
                // apply attribute penalty as a percent increase
                pitchSinkOrCurve = pitchSinkOrCurve * (1.0f + attrPenalty);

                // return the larger of the computed curve or the minimum game value
                return Mathf.Max(pitchCurveMin, pitchSinkOrCurve);
            }
        }

        /// <summary>
        /// The throw power, fielder run speed, hit power, contact and runner run speed conversions
        /// all use their stored ranges without difficulty scaling or any penalty. Inputs at or
        /// below the lowest attribute return the lowest game value.
        /// </summary>
        public float ConvertFromThrowPowerAttribute(float throwAttribute)
        {            
            return ComputeLinearConversion(_fielderThrowPowerLowestGameValue, _fielderThrowPowerHighestGameValue, _fielderThrowPowerLowestAttribute, _fielderThrowPowerHighestAttribute, throwAttribute);
        }

        /// <summary>
        /// The game value range runs from the stored lowest reaction time to the caller's cap,
        /// which may be lower. From 0.5 to a cap of 0.1 over abilities 0 to 100, ability 50 gives
        /// 0.3, and ability 150 is held at 0.1 instead of reaching -0.1.
        /// </summary>
        public float ConvertFromReactionTimeAttribute(float reactionDelayCap, float abilityAttribute)
        {
            return ComputeLinearConversion(_fielderReactionTimeLowestGameValue, reactionDelayCap, _fielderAbilityLowestAttribute, _fielderAbilityHighestAttribute, abilityAttribute);
        }

        public float ConvertFromFielderRunSpeedAttribute(float speedAttribute)
        {
            return ComputeLinearConversion(_fielderRunSpeedLowestGameValue, _fielderRunSpeedHighestGameValue, _fielderRunSpeedLowestAttribute, _fielderRunSpeedHighestAttribute, speedAttribute);
        }
        
        public float ConvertFromHitPowerAttribute(float hitPowerAttribute)
        {
            return ComputeLinearConversion(_battingPowerLowestGameValue, _battingPowerHighestGameValue, _battingPowerLowestAttribute, _battingPowerHighestAttribute, hitPowerAttribute);
        }

        /// <summary>
        /// The penalty and bonus modification fields are not part of this mapping, so any
        /// adjustment for them has to be made around the returned value.
        /// </summary>
        public float ConvertFromContactAttribute(float contactAttribute)
        {
            return ComputeLinearConversion(_battingContactLowestGameValue, _battingContactHighestGameValue, _battingContactLowestAttribute, _battingContactHighestAttribute, contactAttribute);
        }

        public float ConvertFromRunnerRunSpeedAttribute(float speedAttribute)
        {
            return ComputeLinearConversion(_runnerRunSpeedLowestGameValue, _runnerRunSpeedHighestGameValue, _runnerRunSpeedLowestAttribute, _runnerRunSpeedHighestAttribute, speedAttribute);
        }

        /// <summary>
        /// Divides the runner's speed attribute by the roll configured for the target base. An
        /// attribute of 60 against a roll of 120 gives 0.5.
        /// </summary>
        public float GetStealChance(float runSpeedArrtribute, eBaseType nextBase)
        {
            float baseVariableRoll = 0;
            switch (nextBase)
            {
                case eBaseType.ke_SecondBase:
                    baseVariableRoll = _runnerSecondBaseStealRoll;
                    break;
                case eBaseType.ke_ThirdBase:
                    baseVariableRoll = _runnerThirdBaseStealRoll;
                    break;
                case eBaseType.ke_HomePlate:
                    baseVariableRoll = _runnerHomePlateStealRoll;
                    break;
                default:
                    // Any other base uses -1, so the result is the negated attribute, for example
                    // -60 for an attribute of 60.
                    baseVariableRoll = -1;
                    break;
            }
            // Because the division is done in floats, a roll configured as 0 returns infinity or
            // NaN instead of throwing.
            return runSpeedArrtribute / baseVariableRoll;
        }

        /// <summary>
        /// Computes how long the runner's jump takes as a fraction of the pitch stretch time. The
        /// slow and quick factors come from difficulty constants on every call. The attribute is
        /// shifted by a random variance, and the sum is mapped over the fixed range 30 to 99 from
        /// the slow factor to the quick factor.
        /// </summary>
        public float GetStealJumpTime(float stealAttribute)
        {
            float stealWindowQuickJumpFactor = ManagerSingleton<BallGameModel>.Instance.GetAiDifficultyValue(eDifficultyConstantType.eRunnerStealJumpTimeQuickFactor);
            float stealWindowSlowJumpFactor = ManagerSingleton<BallGameModel>.Instance.GetAiDifficultyValue(eDifficultyConstantType.eRunnerStealJumpTimeSlowFactor);

            // The int overload excludes the high bound, so a low of -5 and a high of 6 draws a
            // bonus from -5 to 5. The result changes from call to call even for the same
            // attribute.
            int randomBonus = Random.Range(_runnerStealWindowVarianceLow, _runnerStealWindowVarianceHigh);
            // Take a slow factor of 1.0, a quick factor of 0.5, attribute 60 and bonus 5: the sum
            // 65 lies 35 steps into the 69-step range, so the factor is 1.0 - 35 × 0.5 / 69 ≈
            // 0.746. Sums at or below 30 give the slow factor, and sums past 99 are held at the
            // quick factor.
            float stealJumpFactor = ComputeLinearConversion(stealWindowSlowJumpFactor, stealWindowQuickJumpFactor, 30, 99, randomBonus + stealAttribute);
            // The factor multiplies PitchStretchTime from the PitchCalculator singleton, so the
            // result is in the same units as that time.
            return ManagerSingleton<PitchCalculator>.Instance.PitchConstants.PitchStretchTime * stealJumpFactor;
        }

        /*
         * This will find the y of the current x on the line generate by ymin, ymax, xmin, xmax
         */
        static private float ComputeLinearConversion(float yMin, float yMax, float xMin, float xMax, float xCurrent)
        {
            // Inputs at or below xMin return yMin exactly. Otherwise the method evaluates the line
            // through (xMin, yMin) and (xMax, yMax) and caps the value at yMax on the far side.
            // The early return already handles the yMin side, so no clamp is needed there.
            if (xCurrent <= xMin)
            {
                return yMin;
            }

            // With y from 60 to 100 over x from 20 to 100, the slope is 0.5 and the intercept 50.
            // So x = 60 yields 80, and x = 120 would yield 110 before the cap brings it to 100.
            // xMax must differ from xMin, because equal bounds make the slope a division by zero.
            float slope = GetSlope(yMin, yMax, xMin, xMax);
            float yIntercept = GetYIntercept(yMin, xMin, slope);
            float theoriticalValue = slope * xCurrent + yIntercept;

            // Stay in bounds
            if (slope < 0)
            {
                // On a falling line yMax is the smaller end, so the cap stops values from dropping
                // below it rather than rising above it.
                if (theoriticalValue < yMax)
                {
                    theoriticalValue = yMax;
                }
            }
            else
            {
                // A flat line, where yMin equals yMax, takes this branch with slope 0 and returns
                // yMin for every x past xMin.
                if (theoriticalValue > yMax)
                {
                    theoriticalValue = yMax;
                }
            }

            return theoriticalValue;
        }

        /// <summary>
        /// The result is negative when yMax is below yMin. That sign makes ComputeLinearConversion
        /// pick the lower-bound cap.
        /// </summary>
        static private float GetSlope(float yMin, float yMax, float xMin, float xMax)
        {
            return (yMax - yMin) / (xMax - xMin);
        }

        /// <summary>
        /// Solves y = slope × x + b for b at a known point. ComputeLinearConversion passes (xMin,
        /// yMin), so the line goes exactly through the low endpoint.
        /// </summary>
        static private float GetYIntercept(float y, float x, float slope)
        {
            return y - slope * x;
        }

    }
}
