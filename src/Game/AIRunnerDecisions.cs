/*
 * Holds designer-tuned AI values for one difficulty setting as plain data with no behavior of its
 * own. AIRunnerDecisions and ThrowDecisionInfo are small [Serializable] groups of public fields
 * that DifficultyData embeds, so Unity serializes and edits them inline under each DifficultyData
 * entry. DifficultyData keeps every value in a private [SerializeField] field and exposes it
 * through a get-only property, so the values come from serialized data and no caller can change
 * them through this class. Field initializers only supply defaults for freshly created objects;
 * serialized values replace them when Unity loads the data.
 */
using System;
using UnityEngine;

namespace Game
{
    /// <summary>
    /// Unity serializes this class by value inside its owner, so each DifficultyData carries its
    /// own copy of these limits rather than sharing one instance with other difficulties.
    /// </summary>
    [Serializable]
    public class AIRunnerDecisions
    {
        /// <summary>
        /// The default of 0 adds no delay before the decisions.
        /// </summary>
        [Tooltip("On ball hit, delays the advance/return decisions for the runner.")]
        public float OnHitReactionDelay = 0.0f;

        /// <summary>
        /// With the defaults the safe limit sits above the out limit (0.5 &gt; -0.25), leaving a
        /// band 0.75 wide between them; that middle band exists only while the safe limit stays the
        /// larger of the two.
        /// </summary>
        [Tooltip("If the ballArrivalTime - runnerTimeToBase is > this value, the runner will always run. If the difference is between AdvancePlaySafeLimit and AdvancePlayOutLimit, the runner will run.")]
        public float AdvancePlaySafeLimit = 0.5f;
        [Tooltip("If the ballArrivalTime - runnerTimeToBase is < this value, the runner will not run. If the difference is between AdvancePlaySafeLimit nor AdvancePlayOutLimit, the runner will run.")]
        public float AdvancePlayOutLimit = -0.25f;

        /// <summary>
        /// The close-play pair starts with the same defaults as the advance pair (0.5 and -0.25),
        /// so both checks begin with the same 0.75-wide band but are tuned independently.
        /// </summary>
        [Tooltip("Functions similar to AdvancePlaySafeLimit except this value is checked during a throw and will determine if the runner will turn around.")]
        public float ClosePlaySafeLimit = 0.5f;
        [Tooltip("Functions similar to AdvancePlayOutLimit except this value is checked during a throw and will determine if the runner will turn around.")]
        public float ClosePlayOutLimit = -0.25f;
        /// <summary>
        /// The default 0.2 lies inside the 0-to-1 range; this is a plain public field, so nothing
        /// here clamps a value outside it.
        /// </summary>
        [Tooltip("If ClosePlaySafeLimit/ClosePlayOutLimit triggers a turnaround, this value is used to delay when the actual turnaround will trigger. A number between 0 and 1.")]
        public float TurnAroundDelay = 0.2f;
    }

    /// <summary>
    /// Like AIRunnerDecisions, this is serialized inline per owner; all four members are public
    /// fields with no validation, so the stated ranges hold only as far as the data keeps them.
    /// </summary>
    [Serializable]
    public class ThrowDecisionInfo
    {
        /// <summary>
        /// The close window is asymmetric: 0.6 on the safe side and -0.3 on the out side, 0.9 wide
        /// in total.
        /// </summary>
        [Tooltip("+/- time to determine if throwing to home plate out opportunity's outcome ," +
            "when batting team has a runner on third and going for home plate and fielding team is winning by 1 or they are tied, is going to be a close call or not")]
        public float OutOpportunityThrowToHomeCloseSafeTime = 0.6f;
        [Tooltip("+/- time to determine if throwing to home plate out opportunity's outcome ," +
            "when batting team has a runner on third and going for home plate and fielding team is winning by 1 or they are tied, is going to be a close call or not")]
        public float OutOpportunityThrowToHomeCloseOutTime = -0.3f;
        /// <summary>
        /// Stored as a fraction from 0 to 1; the default 0.75 is three chances in four.
        /// </summary>
        [Tooltip("Chance of fielder throwing to home plate to prevent scoring when there is a runner on third and going for home plate and the fielding team is winning by 1 or they are tied (0.0f-1.0f)")]
        public float ChanceOfThrowingToHomeOnCloseCalls = 0.75f;
        /// <summary>
        /// An inning count kept as a float; the default 3f covers the last three innings.
        /// </summary>
        [Tooltip("Number of innings(towards to end of the game) that fielding team is going to have priority of protecting home plate when they are winning by 1 or they are tied and when there is a runner on third and going for home plate")]
        public float PriorityToProtectHomePlateForThisManyLastInnings = 3f;
    }

    /// <summary>
    /// Two enum fields record which difficulty and which team control type this set of values
    /// belongs to; the rest are the tuning values themselves.
    /// </summary>
    [Serializable]
    public class DifficultyData
    {
        [SerializeField]
        private eAiDifficulty _aiDifficulty;
        [SerializeField]
        private eTeamControl _teamControlType;
        [SerializeField]
        private float _globalAiFieldingReactionDelay;
        [SerializeField]
        private float _pitcherReactionDelay;
        [SerializeField]
        private float _globalAiDivingCatchFactor;
        [SerializeField]
        private float _globalAiFieldingSpeedFactor;
        [SerializeField]
        private float _globalAiThrowingSpeedFactor;
        [SerializeField]
        private float _globalAiRunningSpeedFactor;
        
        /// <summary>
        /// Unity fills a nested [Serializable] field when it deserializes the owner, but an
        /// instance made with new in code leaves this field and _throwDecisionInfo null, so
        /// AIRunnerDecisions and ThrowDecisionInfo then return null.
        /// </summary>
        [Tooltip("AIRunnerDecisions tunable values")]
        [SerializeField]
        private AIRunnerDecisions _aiRunnerDecisions;
        [Tooltip("Throw Decision to Home Plate tunable values")]
        [SerializeField]
        private ThrowDecisionInfo _throwDecisionInfo;

        [SerializeField]
        private float _stealJumpWindowQuick;
        [SerializeField]
        private float _stealJumpWindowSlow;
        /// <summary>
        /// Fields here without an initializer are 0 on a new instance; this one starts at 0.7
        /// instead.
        /// </summary>
        [SerializeField]
        private float _globalAiZoneFactor = 0.7f;
        [SerializeField]
        private float _globalAiZSwingFactor;
        [SerializeField]
        private float _globalAiOSwingFactor;
        [SerializeField]
        private float _globalAiSpeedOffBatFactor;
        [SerializeField]
        private float _pitchToOppositeSidePourcentage = 0.3f;
        [SerializeField]
        private float _pitchGlobalHardPourcentage = 0.3f;
        [SerializeField]
        private float _pitcherStatsDividerToGetPourcentage = 10f;
        [SerializeField]
        private float _positioningOffsetStandardDeviation;
        [SerializeField]
        private float _swingTimingOffsetStandardDeviation;

        /// <summary>
        /// The float fields from here down default to 1.0f, except _pitchingDoubleCurveChance,
        /// which starts at 0.
        /// </summary>
        [SerializeField]
        private float _battingSweetspotModifier = 1.0f;
        [SerializeField]
        private float _pitchingCurveMin = 1.0f;
        [SerializeField]
        private float _pitchingCurveMax = 1.0f;
        [SerializeField]
        private float _pitchingSpeedMin = 1.0f;
        [SerializeField]
        private float _pitchingSpeedMax = 1.0f;
        [SerializeField]
        private float _pitchingDropPercent = 1.0f;
        [SerializeField]
        private float _pitchingDoubleCurveChance;
        [SerializeField]
        private float _fieldingThrowAccuracy = 1.0f;
        [SerializeField]
        private float _swingGoodHitWindowTiming = 1.0f; 


        /// <summary>
        /// Each getter below only returns its backing field; none validates or clamps, so whatever
        /// the serialized data holds is returned as is.
        /// </summary>
        public eAiDifficulty AiDifficulty { get { return _aiDifficulty; } }

        public eTeamControl TeamControlType { get { return _teamControlType; } }

        public float GlobalAiFieldingReactionDelay { get { return _globalAiFieldingReactionDelay; } }

        public float PitcherReactionDelay { get { return _pitcherReactionDelay; } }

        public float GlobalAiDivingCatchFactor { get { return _globalAiDivingCatchFactor; } }

        public float GlobalAiFieldingSpeedFactor { get { return _globalAiFieldingSpeedFactor; } }

        public float GlobalAiThrowingSpeedFactor { get { return _globalAiThrowingSpeedFactor; } }

        public float GlobalAiRunningSpeedFactor { get { return _globalAiRunningSpeedFactor; } }

        public AIRunnerDecisions AIRunnerDecisions { get { return _aiRunnerDecisions; } }

        public ThrowDecisionInfo ThrowDecisionInfo { get { return _throwDecisionInfo; } }

        public float StealJumpWindowQuick { get { return _stealJumpWindowQuick; } }

        public float StealJumpWindowSlow { get { return _stealJumpWindowSlow; } }

        public float GlobalAiZoneFactor { get { return _globalAiZoneFactor; } }

        public float PitchToOppositeSidePourcentage { get { return _pitchToOppositeSidePourcentage; } }

        public float PitchGlobalHardPourcentage { get { return _pitchGlobalHardPourcentage; } }

        public float PitcherStatsDividerToGetPourcentage { get { return _pitcherStatsDividerToGetPourcentage; } }

        public float GlobalAiZSwingFactor { get { return _globalAiZSwingFactor; } } 

        public float GlobalAiOSwingFactor { get { return _globalAiOSwingFactor; } }

        public float GlobalAiSpeedOffBatFactor { get { return _globalAiSpeedOffBatFactor; } }

        public float PositioningOffsetStandardDeviation { get { return _positioningOffsetStandardDeviation; } }

        public float SwingTimingOffsetStandardDeviation { get { return _swingTimingOffsetStandardDeviation; } }

        public float BattingSweetspotModifier { get { return _battingSweetspotModifier; } }

        public float PitchingCurveMin { get { return _pitchingCurveMin; } }

        public float PitchingCurveMax { get { return _pitchingCurveMax; } }

        public float PitchingSpeedMin { get { return _pitchingSpeedMin; } }

        public float PitchingSpeedMax { get { return _pitchingSpeedMax; } }

        public float PitchingDropPercent { get { return _pitchingDropPercent; } }

        public float FieldingThrowAccuracy { get { return _fieldingThrowAccuracy; } }

        public float SwingGoodHitWindowTiming { get { return _swingGoodHitWindowTiming; } }

        public float PitchingDoubleCurveChance { get { return _pitchingDoubleCurveChance; } }
    }
}
