/*
 * Stores pitch tuning as a ScriptableObject: wobble shapes, speed spread, speed factors, stamina
 * costs and penalties, fatigue thresholds, lateral movement penalties and drop-pitch physics. Most
 * values are returned as serialized. The getters that take a speed type pick the Slow, Medium or
 * Fast value with a switch, and some of them convert units on the way out. GetStaminaCost also
 * reads the global game setup to choose between the classic and full cost sets.
 */
using UnityEngine;

namespace Game
{
    public class PitchConstants : ScriptableObject
    {
        [SerializeField]
        private PitchWobble _slowPitchWobble;
        public PitchWobble SlowPitchWobble { get { return _slowPitchWobble; } }

        [SerializeField]
        private PitchWobble _slowKnuckleballWobble;
        public PitchWobble SlowKnuckleballWobble { get { return _slowKnuckleballWobble; } }

        [SerializeField]
        private PitchWobble _mediumKnuckleballWobble;
        public PitchWobble MediumKnuckleballWobble { get { return _mediumKnuckleballWobble; } }

        /// <summary>
        /// The three deviations are read only through GetPitchSpeedStandardDeviation, which scales
        /// them by ConversionUtils.kMilesPerHourToMetersPerSecond.
        /// </summary>
        [SerializeField]
        private float _standardDeviationSlow = 10f;

        [SerializeField]
        private float _standardDeviationMedium = 10f;

        [SerializeField]
        private float _standardDeviationFast = 10f;
        
        [SerializeField]
        private float _pitcherAutoAimWidthInches = 17f;
        public float PitcherAutoAimWidthInches { get { return _pitcherAutoAimWidthInches; } }

        /// <summary>
        /// Has the same default of 45 as _tiredPitcherThreshold but is a separate field, so an
        /// asset can give the two different values.
        /// </summary>
        [SerializeField]
        private float _pitcherStaminaWarningThreshold = 45f;

        [SerializeField]
        private float _tiredPitcherThreshold = 45f;
        public float TiredPitcherThreshold { get { return _tiredPitcherThreshold; } }

        [SerializeField]
        private float _veryTiredPitcherThreshold = 20f;
        public float VeryTiredPitcherThreshold { get { return _veryTiredPitcherThreshold; } }
        
        /// <summary>
        /// These three fields have no initializer and read 0 unless the asset sets them.
        /// </summary>
        [SerializeField]
        private float _pitchStretchTime;
        public float PitchStretchTime { get { return _pitchStretchTime; } }

        [SerializeField]
        private float _staminaRegenPercent;
        public float StaminaRegenPercent { get { return _staminaRegenPercent; } }

        [SerializeField]
        private float _staminaRegenMin;
        public float StaminaRegenMin { get { return _staminaRegenMin; } }

        /// <summary>
        /// The three penalties are read only through GetStaminaSpeedPenalty.
        /// </summary>
        [SerializeField]
        private float _staminaPenaltySlow = 0.65f;

        [SerializeField]
        private float _staminaPenaltyMedium = 1f;

        [SerializeField]
        private float _staminaPenaltyFast = 1.3f;

        /// <summary>
        /// GetStaminaCost chooses between the Classic and Full sets. With the defaults, both sets
        /// give 1.25 for Fast and Slow and 1 for Medium.
        /// </summary>
        [SerializeField]
        private float _staminaCostFastClassic = 1.25f;
        public float StaminaCostFastClassic { get { return _staminaCostFastClassic; } }

        [SerializeField]
        private float _staminaCostMediumClassic = 1f;
        public float StaminaCostMediumClassic { get { return _staminaCostMediumClassic; } }

        [SerializeField]
        private float _staminaCostSlowClassic = 1.25f;
        public float StaminaCostSlowClassic { get { return _staminaCostSlowClassic; } }

        [SerializeField]
        private float _staminaCostFastFull = 1.25f;
        public float StaminaCostFastFull { get { return _staminaCostFastFull; } }

        [SerializeField]
        private float _staminaCostMediumFull = 1f;
        public float StaminaCostMediumFull { get { return _staminaCostMediumFull; } }

        [SerializeField]
        private float _staminaCostSlowFull = 1.25f;
        public float StaminaCostSlowFull { get { return _staminaCostSlowFull; } }
        
        [SerializeField]
        private float _lateralMoveStaminaPenaltyFactor = 0.05f;
        public float LateralMoveStaminaPenaltyFactor { get { return _lateralMoveStaminaPenaltyFactor; } }

        [SerializeField]
        private DoubleCurveConstants _doubleCurveConstants;
        public DoubleCurveConstants DoubleCurveConstants {  get { return _doubleCurveConstants; } }

        [SerializeField]
        private float _pitchSideMaxLateralAccelerationPenaltyPercent = 0.5f;
        public float PitchSideMaxLateralAccelerationPenaltyPercent { get { return _pitchSideMaxLateralAccelerationPenaltyPercent; } }

        [SerializeField]
        private float _returnToCenterLateralAccelerationFactor = 1f;
        public float ReturnToCenterLateralAccelerationFactor { get { return _returnToCenterLateralAccelerationFactor; } }

        /// <summary>
        /// Read only through GetPitchSpeedFactor; with the defaults, Slow gets 0.6, Medium 0.8 and
        /// Fast 1.
        /// </summary>
        [SerializeField]
        private float _slowPitchingSpeedFactor = 0.6f;

        [SerializeField]
        private float _mediumPitchingSpeedFactor = 0.8f;

        [SerializeField]
        private float _fastPitchingSpeedFactor = 1f;

        [SerializeField]
        private float _dropPitchDownwardAcceleration = -9.8f;

        /// <summary>
        /// Kept in feet in the asset. The public getters multiply by ConversionUtils.kFootToMeter,
        /// so by default callers get 54.5 and 56.5 times that factor.
        /// </summary>
        [SerializeField]
        private float _dropPitchTargetRangeMin = 54.5f;

        [SerializeField]
        private float _dropPitchTargetRangeMax = 56.5f;

        [SerializeField]
        private float _dropPitchRestitutionCoefficient = 0.48f;

        [SerializeField]
        private float _dropPitchForwardSlowdownCoefficient = 0.4f;

        [SerializeField]
        private float _staminaStandardDeviation = 3f;

        public float PitcherStaminaWarningThreshold
        {
            get { return _pitcherStaminaWarningThreshold; }
        }

        public float DropPitchDownwardAcceleration
        {
            get { return _dropPitchDownwardAcceleration; }
        }

        public float DropPitchTargetRangeMin
        {
            get { return _dropPitchTargetRangeMin * ConversionUtils.kFootToMeter; }
        }

        public float DropPitchTargetRangeMax
        {
            get { return _dropPitchTargetRangeMax * ConversionUtils.kFootToMeter; }
        }

        public float DropPitchRestitutionCoeficient
        {
            get { return _dropPitchRestitutionCoefficient; }
        }

        public float DropPitchForwardSlowdownCoefficient
        {
            get { return _dropPitchForwardSlowdownCoefficient; }
        }

        public float StaminaStandardDeviation
        {
            get { return _staminaStandardDeviation; }
        }

        /// <summary>
        /// A speed type outside the three cases leaves the deviation at 0 and returns 0. A listed
        /// one returns its stored value times ConversionUtils.kMilesPerHourToMetersPerSecond; for
        /// example, Slow with the default 10 returns 10 times that factor.
        /// </summary>
        public float GetPitchSpeedStandardDeviation(PitchSpeedType speedType)
        {
            float standardDeviation = 0f;
            switch (speedType)
            {
                case PitchSpeedType.Slow:
                    standardDeviation = _standardDeviationSlow;
                    break;

                case PitchSpeedType.Medium:
                    standardDeviation = _standardDeviationMedium;
                    break;

                case PitchSpeedType.Fast:
                    standardDeviation = _standardDeviationFast;
                    break;
            }
            return standardDeviation * ConversionUtils.kMilesPerHourToMetersPerSecond;
        }

        /// <summary>
        /// Returns the raw factor with no unit conversion, unlike the deviation and penalty
        /// getters, and returns 0 for a speed type outside the three cases.
        /// </summary>
        public float GetPitchSpeedFactor(PitchSpeedType speedType)
        {
            switch (speedType)
            {
                case PitchSpeedType.Slow:
                    return _slowPitchingSpeedFactor;
                case PitchSpeedType.Medium:
                    return _mediumPitchingSpeedFactor;
                case PitchSpeedType.Fast:
                    return _fastPitchingSpeedFactor;
            }

            return 0;
        }

        /// <summary>
        /// Follows the same pattern as the deviation getter. Slow with the default 0.65 returns
        /// 0.65 times ConversionUtils.kMilesPerHourToMetersPerSecond, and a speed type outside the
        /// three cases returns 0.
        /// </summary>
        public float GetStaminaSpeedPenalty(PitchSpeedType speedType)
        {
            float penalty = 0f;
            switch (speedType)
            {
                case PitchSpeedType.Slow:
                    penalty = _staminaPenaltySlow;
                    break;

                case PitchSpeedType.Medium:
                    penalty = _staminaPenaltyMedium;
                    break;

                case PitchSpeedType.Fast:
                    penalty = _staminaPenaltyFast;
                    break;
            }
            return penalty * ConversionUtils.kMilesPerHourToMetersPerSecond;
        }

        public float GetStaminaCost(PitchSpeedType speedType)
        {
            // The cost is waived only when both batting-practice flags are true; either flag alone
            // still charges stamina.
            if (ManagerSingleton<GlobalData>.Instance.GameSetup.BattingPractice &&
                ManagerSingleton<GlobalData>.Instance.GameSetup.BattingPracticeForceIgnorePitchStaminaCost)
                return 0f;

            // Only a roster size of exactly 16 selects the classic set, and any other size uses
            // the full set. For example, RosterSize 16 with Medium returns
            // _staminaCostMediumClassic, which defaults to 1.
            var classic = ManagerSingleton<GlobalData>.Instance.RosterSize == 16;

            switch (speedType)
            {
                case PitchSpeedType.Slow:
                    return classic ? _staminaCostSlowClassic : _staminaCostSlowFull;

                case PitchSpeedType.Medium:
                    return classic ? _staminaCostMediumClassic : _staminaCostMediumFull;

                case PitchSpeedType.Fast:
                    return classic ? _staminaCostFastClassic : _staminaCostFastFull;
            }

            return 0f;
        }
    }
}
