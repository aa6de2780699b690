/*
 * Simulates the outcome of a bunt contact. GetHitQuality finds where the contact point sits along
 * the bat, maps that to a bat region, and maps the region to a Bad, Okay or Good grade.
 * GetHitVelocity draws exit speed, vertical angle and horizontal angle from normal distributions.
 * The centers and spreads of those distributions come from the shared HitConstants bunt tables,
 * with the spread picked by the grade. Each draw is clamped to two standard deviations, written
 * into the caller's BuntHitInfo, and combined into a velocity vector.
 */
using UnityEngine;
using GameFramework;

namespace Game
{
    public class BuntHitCalculator : Singleton<BuntHitCalculator>, IHitCalculator
    {
        #region Public API
        public eHitType GetHitType(BattingStats battingStats, HitQuality hitQuality, Runner runner)
        {
            // Currently only bunt
            return eHitType.Bunt;
        }

        /// <summary>
        /// Only the contact point's position along the bat matters; ball, runner and swing vector
        /// are ignored.
        /// </summary>
        public HitQuality GetHitQuality(Baseball ball, Runner runner, Vector2 swingVector, Vector2 contactPoint, Vector2 batBegin, Vector2 batEnd)
        {
            BatPart batPart = GetHitBatPart(contactPoint, batBegin, batEnd);

            HitQuality hitQuality = HitQuality.Bad;
            switch (batPart)
            {
                case BatPart.Handle:
                case BatPart.Tip:
                    hitQuality = HitQuality.Bad;
                    break;
                case BatPart.Barrel:
                    hitQuality = HitQuality.Good;
                    break;
                case BatPart.BarrelInnerEdge:
                case BatPart.BarrelOuterEdge:
                    hitQuality = HitQuality.Okay;
                    break;
            }

            return hitQuality;
        }

        /// <summary>
        /// batHitInfo must be a BuntHitInfo, since the as-cast result is written without a null
        /// check. The magnitude of the returned velocity equals the sampled speed, and both out
        /// values are always zero.
        /// </summary>
        public Vector3 GetHitVelocity(Baseball ball, Runner runner, Vector2 batBegin, Vector2 batEnd, HitQuality hitQuality, 
                                      eHitType hitType, HitDirection aimedDirection, out float garbage, out float garbage2, BatHitInfo batHitInfo)
        {
            var buntHitInfo = batHitInfo as BuntHitInfo;
            Vector3 result = Vector3.zero;
            garbage = 0f;
            garbage2 = 0f;

            // Speed related
            float speed = GetSpeedOfTheBat(hitQuality) * ConversionUtils.kMilesPerHourToMetersPerSecond;
            // Stored in meters per second, after the conversion from miles per hour.
            buntHitInfo.SpeedOffBat = speed;
            
            // Vertical angle
            float verticalAngle = GetHitVerticalAngle(hitQuality);
            buntHitInfo.VerticalLaunchAngle = verticalAngle * Mathf.Rad2Deg;

            // Horizontal angle
            // This angle is the angle between the ball path and base B path.
            buntHitInfo.HorizontalAiming = aimedDirection; // used for report
            float horizontalAngle = GetHitHorizontalAngle(hitQuality, aimedDirection);
            buntHitInfo.HorizontalLaunchAngle = horizontalAngle * Mathf.Rad2Deg;

            // Splits a unit direction into an upward part sin(a) and a ground part sqrt(1 -
            // sin²a), which equals cos(a) for angles within ±90°; for a = 30° that is 0.5 up and
            // about 0.866 along the ground.
            float verticalContribution = Mathf.Sin(verticalAngle);
            float horizontalContribution = Mathf.Sqrt(1.0f - (verticalContribution * verticalContribution));
            Vector3 batterBoxForward = ManagerSingleton<BallGameModel>.Instance.BatterBoxes.Forward;
            Vector2 forward = VectorTools.Rotate(batterBoxForward.ToVector2XZ(), Mathf.Rad2Deg * horizontalAngle);
            // The ground direction is scaled by the ground part and y is replaced by the upward
            // part. At 10 m/s and 30° up, the velocity is about 8.66 m/s level and 5 m/s vertical.
            result = forward.ToVector3XZ().normalized;
            result *= horizontalContribution;
            result.y = verticalContribution;

            return result * speed;
        }

        #endregion
        public BuntHitCalculator() { }

        private enum BatPart
        {
            Handle,
            BarrelInnerEdge,
            Barrel,
            BarrelOuterEdge,
            Tip
        }

        #region Auxiliary Function
        /// <summary>
        /// Classifies the contact by its straight-line distance from batBegin divided by bat
        /// length, testing thresholds from the tip end downward so the first one met wins. With
        /// thresholds of 0.3, 0.4, 0.7 and 0.85 for inner edge, barrel, outer edge and tip, a ratio
        /// of 0.5 gives Barrel and 0.2 falls through to Handle.
        /// </summary>
        private BatPart GetHitBatPart(Vector2 contactPoint, Vector2 batBegin, Vector2 batEnd)
        {
            Vector2 batDirection = batEnd - batBegin;
            Vector2 batToContact = contactPoint - batBegin;

            float batToContactMagnitude = batToContact.magnitude;
            float batMagnitude = batDirection.magnitude;

            // Because distance is used rather than a projection, a contact off the bat axis or
            // past batEnd can give a ratio above 1, which classifies as Tip.
            float hitRatio = batToContactMagnitude / batMagnitude; // has values from 0 to 1

            BatPart batPart = BatPart.Handle;

            // "ifs" are sorted from closest to handle to closest to tip
            if (hitRatio >= _hitConstants.BuntConstants.TipBeginRatio)
            {
                batPart = BatPart.Tip;
            }
            else if (hitRatio >= _hitConstants.BuntConstants.BarrelOuterEdgeBeginRatio)
            {
                batPart = BatPart.BarrelOuterEdge;
            }
            else if (hitRatio >= _hitConstants.BuntConstants.BarrelBeginRatio)
            {
                batPart = BatPart.Barrel;
            }
            else if (hitRatio >= _hitConstants.BuntConstants.BarrelInnerEdgeBeginRatio)
            {
                batPart = BatPart.BarrelInnerEdge;
            }

            return batPart;
        }

        /// <summary>
        /// Samples exit speed in miles per hour around the optimal value, with a spread chosen by
        /// quality, then clamps it to two standard deviations. With an optimal of 20 and a spread
        /// of 3, results stay within 14 to 26.
        /// </summary>
        private float GetSpeedOfTheBat(HitQuality hitQuality)
        {
            float optimalSpeed = _hitConstants.BuntConstants.SpeedOfTheBat.OptimalValue;
            // The quality's enum value indexes the factor array, so the array needs an entry for
            // each quality.
            float standardDeviation = _hitConstants.BuntConstants.SpeedOfTheBat.ContactQualityFactors[(int)hitQuality];

            // Each sample takes two draws from the shared global generator. GetHitVelocity samples
            // speed, then vertical, then horizontal, so reordering those calls changes which
            // numbers each receives.
            float result = MathUtils.BoxMuller(ManagerSingleton<SimulationManager>.Instance.RandomGenerator.NextGlobalFloat(),
                                               ManagerSingleton<SimulationManager>.Instance.RandomGenerator.NextGlobalFloat(),
                                               optimalSpeed, standardDeviation);

            float lowerLimit = optimalSpeed - 2.0f * standardDeviation;
            float higherLimit = optimalSpeed + 2.0f * standardDeviation;

            return Mathf.Clamp(result, lowerLimit, higherLimit);
        }

        /// <summary>
        /// Same sampling as the speed but in radians. The vertical adjustment runs before the
        /// clamp, so the two-deviation bounds set the final range.
        /// </summary>
        private float GetHitVerticalAngle(HitQuality hitQuality)
        {
            float optimalVerticalAngle = Mathf.Deg2Rad * _hitConstants.BuntConstants.VerticalAngle.OptimalValue;
            float standardDeviationVertical = Mathf.Deg2Rad * _hitConstants.BuntConstants.VerticalAngle.ContactQualityFactors[(int)hitQuality];

            float result = MathUtils.BoxMuller(ManagerSingleton<SimulationManager>.Instance.RandomGenerator.NextGlobalFloat(),
                                               ManagerSingleton<SimulationManager>.Instance.RandomGenerator.NextGlobalFloat(),
                                               optimalVerticalAngle, standardDeviationVertical);

            float lowerLimit = optimalVerticalAngle - 2.0f * standardDeviationVertical;
			float higherLimit = optimalVerticalAngle + 2.0f * standardDeviationVertical;

            result = BattingSimulation.AvoidCompletelyVerticalAngle(result);
            return Mathf.Clamp(result, lowerLimit, higherLimit);
        }

        /// <summary>
        /// Optimal angle and spread come from the table for the aimed direction. A value outside
        /// Left, Middle and Right leaves both at zero, which clamps the result to 0, straight along
        /// the batter box forward.
        /// </summary>
        private float GetHitHorizontalAngle(HitQuality hitQuality, HitDirection direction)
        {
            float optimalAngle = 0f;
            float standardDeviation = 0f;

            // Depending on the direction, we'll have a different optimal angle and standard deviation
            switch (direction)
            {
                case HitDirection.Left:
                    optimalAngle = _hitConstants.BuntConstants.HorizontalAngleAimedLeft.OptimalValue;
                    standardDeviation = _hitConstants.BuntConstants.HorizontalAngleAimedLeft.ContactQualityFactors[(int)hitQuality];
                    break;
                
                case HitDirection.Middle:
                    optimalAngle = _hitConstants.BuntConstants.HorizontalAngleAimedMiddle.OptimalValue;
                    standardDeviation = _hitConstants.BuntConstants.HorizontalAngleAimedMiddle.ContactQualityFactors[(int)hitQuality];
                    break;
                
                case HitDirection.Right:
                    optimalAngle = _hitConstants.BuntConstants.HorizontalAngleAimedRight.OptimalValue;
                    standardDeviation = _hitConstants.BuntConstants.HorizontalAngleAimedRight.ContactQualityFactors[(int)hitQuality];
                    break;
            }

            // Convert to radians and negate optimal angle since the resultHitAngle is in base B local space (so the angle is inverted)
            optimalAngle *= -Mathf.Deg2Rad;
            standardDeviation *= Mathf.Deg2Rad;

            float result = MathUtils.BoxMuller(ManagerSingleton<SimulationManager>.Instance.RandomGenerator.NextGlobalFloat(),
                                               ManagerSingleton<SimulationManager>.Instance.RandomGenerator.NextGlobalFloat(),
                                               optimalAngle, standardDeviation);

            // Bounds use the negated optimal angle, so an optimal of 10° with a spread of 5°
            // clamps to between -20° and 0°.
            float lowerLimit = optimalAngle - 2.0f * standardDeviation;
            float higherLimit = optimalAngle + 2.0f * standardDeviation;

            return Mathf.Clamp(result, lowerLimit, higherLimit);
        }
        #endregion

        #region Internal Fields
        // Hit constants
        private HitConstants _hitConstants { get { return ManagerSingleton<HitQualityCalculator>.Instance.HitConstants; } }
        #endregion
    }
}
