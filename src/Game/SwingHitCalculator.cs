using UnityEngine;
using GameFramework;

namespace Game
{
    /// <summary>
    /// Hit calculator for full swings. The quality comes from where the ball met the bat (the
    /// sweet spot lies at DistanceQualityMiddlePositionRatio of the bat length), helped when the
    /// batter and the pitcher throw from opposite sides. The kind of hit is drawn from the
    /// batter's hit-type probabilities for that quality, and the launch from the hit ranges of
    /// that kind: the ball leaves square to the bat, at a speed and rise drawn from the range,
    /// placed in it by the contact quality and, where the range says so, the batter's power.
    /// </summary>
    public class SwingHitCalculator : Singleton<SwingHitCalculator>, IHitCalculator
    {
        /// <summary>
        /// A ball leaving more than this many degrees off centre field is hit to the pull or the
        /// opposite side, which brings in the batter's power to that side.
        /// </summary>
        private const float kCenterFieldHalfAngle = 15.0f;

        private static readonly eHitType[] kSwingHitTypes =
        {
            eHitType.SlowGroundBall,
            eHitType.FastGroundBall,
            eHitType.LineDrive,
            eHitType.FlyBall,
            eHitType.PopUp,
        };

        public SwingHitCalculator() { }

        #region Public API
        /// <summary>
        /// Draws the kind of hit, weighted by the batter's probability of each kind at this quality.
        /// </summary>
        public eHitType GetHitType(BattingStats battingStats, HitQuality hitQuality, Runner runner)
        {
            float total = 0.0f;
            float[] weights = new float[kSwingHitTypes.Length];
            for (int i = 0; i < kSwingHitTypes.Length; ++i)
            {
                weights[i] = Mathf.Max(0.0f, battingStats.GetHitTypeProbability(kSwingHitTypes[i], hitQuality));
                total += weights[i];
            }

            if (total <= 0.0f)
            {
                return eHitType.LineDrive;
            }

            float draw = RandomValue() * total;
            for (int i = 0; i < kSwingHitTypes.Length; ++i)
            {
                if (draw < weights[i])
                {
                    return kSwingHitTypes[i];
                }
                draw -= weights[i];
            }
            return kSwingHitTypes[kSwingHitTypes.Length - 1];
        }

        /// <summary>
        /// Good within half the tolerance of the sweet spot, Okay within the tolerance, else Bad.
        /// Batting against a pitcher who throws from the other side moves the contact that much
        /// nearer the sweet spot.
        /// </summary>
        public HitQuality GetHitQuality(Baseball ball, Runner runner, Vector2 swingVector, Vector2 contactPoint, Vector2 batBegin, Vector2 batEnd)
        {
            SwingConstants swingConstants = _hitConstants.SwingConstants;

            Vector2 bat = batEnd - batBegin;
            float batSqrLength = bat.sqrMagnitude;
            float ratio = batSqrLength > 0.0f ? Mathf.Clamp01(Vector2.Dot(contactPoint - batBegin, bat) / batSqrLength) : 0.0f;

            float tolerance = swingConstants.DistanceQualityToleranceRatio;
            float deviation = Mathf.Abs(ratio - swingConstants.DistanceQualityMiddlePositionRatio);
            deviation = tolerance > 0.0f ? deviation / tolerance : (deviation > 0.0f ? float.PositiveInfinity : 0.0f);

            if (IsOppositeHanded(runner))
            {
                deviation -= _hitConstants.OpppositeHandedContactQualityBonus;
            }

            if (deviation <= 0.5f)
            {
                return HitQuality.Good;
            }
            if (deviation <= 1.0f)
            {
                return HitQuality.Okay;
            }
            return HitQuality.Bad;
        }

        /// <summary>
        /// Returns the launch velocity; the horizontal angle (degrees, positive toward left field)
        /// and the vertical angle (degrees above the ground) come out separately.
        /// </summary>
        public Vector3 GetHitVelocity(Baseball ball, Runner runner, Vector2 batBegin, Vector2 batEnd, HitQuality hitQuality,
                                      eHitType hitType, HitDirection aimedDirection, out float horizontalAngle, out float verticalAngle, BatHitInfo batHitInfo)
        {
            Vector2 forward = ManagerSingleton<BallGameModel>.Instance.BatterBoxes.Forward.ToVector2XZ().normalized;

            // The ball leaves square to the bat, toward the field.
            Vector2 bat = batEnd - batBegin;
            Vector2 exitDirection = new Vector2(-bat.y, bat.x).normalized;
            if (Vector2.Dot(exitDirection, forward) < 0.0f)
            {
                exitDirection = -exitDirection;
            }
            horizontalAngle = Mathf.Atan2(forward.x * exitDirection.y - forward.y * exitDirection.x, Vector2.Dot(forward, exitDirection)) * Mathf.Rad2Deg;

            HitRange range = PickHitRange(hitType);
            float power = GetBatterPower(runner, horizontalAngle);

            float speedMax = range.UseBatterPower ?
                range.SpeedLowerBound + (range.SpeedUpperBound - range.SpeedLowerBound) * power :
                range.SpeedUpperBound;
            float speedMin = range.SpeedLowerBound;
            switch (hitQuality)
            {
                case HitQuality.Bad:
                    speedMax = speedMin + (speedMax - speedMin) * _hitConstants.BadContactPowerRangeMaxFactor;
                    break;
                case HitQuality.Okay:
                    speedMin = Mathf.Max(speedMin, speedMax * _hitConstants.OkayContactPowerRangeMinFactorOfMax);
                    break;
                case HitQuality.Good:
                    speedMin = Mathf.Max(speedMin, speedMax * _hitConstants.GoodContactPowerRangeMinFactorOfMax);
                    break;
            }
            float speed = Mathf.Lerp(speedMin, speedMax, RandomValue());
            speed *= GetContactQualityFactor(hitQuality) * _hitConstants.SpeedTweakFactor * ConversionUtils.kMilesPerHourToMetersPerSecond;

            verticalAngle = Mathf.Lerp(range.VerticalAngleLowerBound, range.VerticalAngleUpperBound, RandomValue());
            float verticalRadians = BattingSimulation.AvoidCompletelyVerticalAngle(verticalAngle * Mathf.Deg2Rad);

            if (batHitInfo != null)
            {
                batHitInfo.SpeedOffBat = speed;
                batHitInfo.VerticalLaunchAngle = verticalAngle;
                batHitInfo.HorizontalLaunchAngle = horizontalAngle;
            }

            Vector3 result = VectorTools.Rotate(forward, horizontalAngle).ToVector3XZ().normalized * Mathf.Cos(verticalRadians);
            result.y = Mathf.Sin(verticalRadians);
            return result * speed;
        }
        #endregion

        #region Auxiliary functions
        /// <summary>
        /// One of the hit ranges of the kind, drawn by their probabilities.
        /// </summary>
        private HitRange PickHitRange(eHitType hitType)
        {
            HitTypeConstants constants = _hitConstants.GetHitTypeConstants(hitType);
            var ranges = constants.HitRanges;

            float total = constants.TotalWeight;
            if (total <= 0.0f)
            {
                for (int i = 0; i < ranges.Count; ++i)
                {
                    total += ranges[i].Probability;
                }
            }

            float draw = RandomValue() * total;
            for (int i = 0; i < ranges.Count; ++i)
            {
                if (draw < ranges[i].Probability)
                {
                    return ranges[i];
                }
                draw -= ranges[i].Probability;
            }
            return ranges[ranges.Count - 1];
        }

        /// <summary>
        /// The batter's power (0 to 1) toward where the ball goes: pull, centre or opposite field.
        /// </summary>
        private static float GetBatterPower(Runner runner, float horizontalAngle)
        {
            eStats stat = eStats.Pwr_Center;
            if (Mathf.Abs(horizontalAngle) > kCenterFieldHalfAngle)
            {
                // A right-handed batter pulls to left field (positive angles), a left-handed one
                // to right field.
                bool towardLeftField = horizontalAngle > 0.0f;
                bool pulled = towardLeftField == runner.BattingRighHanded;
                stat = pulled ? eStats.Pwr_Pull : eStats.Pwr_Opp;
            }
            return Mathf.Clamp01(runner.PlayerData.BattingStats.GetStat(stat) / 100.0f);
        }

        private float GetContactQualityFactor(HitQuality hitQuality)
        {
            switch (hitQuality)
            {
                case HitQuality.Bad:
                    return _hitConstants.ContactQualityFactorBad;
                case HitQuality.Good:
                    return _hitConstants.ContactQualityFactorGood;
                default:
                    return _hitConstants.ContactQualityFactorOkay;
            }
        }

        /// <summary>
        /// Batter and pitcher on opposite sides: a right-handed batter against a left-handed
        /// pitcher, or the reverse.
        /// </summary>
        private static bool IsOppositeHanded(Runner runner)
        {
            PlayerData pitcher = ManagerSingleton<BallGameModel>.Instance.GetCurrentPitcher();
            if (pitcher == null)
            {
                return false;
            }
            bool pitcherRightHanded = pitcher.ThrowSide != eHandedness.Left;
            return runner.BattingRighHanded != pitcherRightHanded;
        }

        private static float RandomValue()
        {
            return ManagerSingleton<SimulationManager>.Instance.RandomGenerator.NextGlobalFloat();
        }
        #endregion

        #region Internal Fields
        private HitConstants _hitConstants { get { return ManagerSingleton<HitQualityCalculator>.Instance.HitConstants; } }
        #endregion
    }
}
