/*
 * Builds one pitch's flight parameters from a pitcher's stats, current stamina and global tuning,
 * and carries them through .NET serialization. The generating constructor rolls whether a fast
 * pitch drops and draws a speed in two random stages. From that speed it derives HUD speed, flight
 * speed, curve acceleration and wobble. Along the way it reads the shared AttributeEditorContext
 * singleton, whose override flags can replace stat-driven values. GetObjectData and the
 * SerializationInfo constructor form a matching pair, and GetLateralAcceleration later scales the
 * stored curve for each throw direction.
 */
using System;
using System.Runtime.Serialization;
using GameFramework.debug;
using UnityEngine;

#region

#endregion

namespace Game
{
    [Serializable]
    public class PitchData : ISerializable
    {
        /// <summary>
        /// Copies every property, including StartDropTime and both average-speed values, so a
        /// derived instance starts identical to its source.
        /// </summary>
        protected PitchData(PitchData pitch)
        {
            DropBall = pitch.DropBall;
            StartDropTime = pitch.StartDropTime;
            PitcherRightHanded = pitch.PitcherRightHanded;
            Type = pitch.Type;
            BaseAvgSpeed = pitch.BaseAvgSpeed;
            PenalizedAvgSpeed = pitch.PenalizedAvgSpeed;
            HUDSpeed = pitch.HUDSpeed;
            Speed = pitch.Speed;
            LateralAcceleration = pitch.LateralAcceleration;
            WobbleAmplitude = pitch.WobbleAmplitude;
            WobbleFrequency = pitch.WobbleFrequency;
        }

        /// <summary>
        /// Reads each property back under the same short key and type that GetObjectData wrote.
        /// Type travels as an int and is cast back to the enum, so renumbering PitchSpeedType
        /// changes how previously serialized pitches load.
        /// </summary>
        public PitchData(SerializationInfo info, StreamingContext context)
        {
            DropBall = info.GetBoolean("1");
            StartDropTime = (float) info.GetValue("2", typeof (float));
            PitcherRightHanded = info.GetBoolean("3");
            Type = (PitchSpeedType) ((int) info.GetValue("4", typeof (int)));
            BaseAvgSpeed = (float) info.GetValue("5", typeof (float));
            PenalizedAvgSpeed = (float) info.GetValue("6", typeof (float));
            HUDSpeed = (float) info.GetValue("7", typeof (float));
            Speed = (float) info.GetValue("8", typeof (float));
            LateralAcceleration = (float) info.GetValue("9", typeof (float));
            WobbleAmplitude = (float) info.GetValue("0", typeof (float));
            WobbleFrequency = (float) info.GetValue("a", typeof (float));
        }

        public PitchData(PitchSpeedType speedType, bool pitcherRightHanded, float stamina, PitchingStats pitchingStats,
            PitchConstants pitchConstants)
        {
            AttributeEditorContext context = ManagerSingleton<BallGameModel>.Instance.AttributeContext;
            Type = speedType;
            PitcherRightHanded = pitcherRightHanded;

            // The three penalties use the same stamina pair but different category arguments, so
            // speed, drop chance and curve can each degrade at their own rate as stamina falls.
            var speedPenalty = context.GetStaminaPenalty(stamina, pitchingStats.Stamina, (int) speedType);
            var dropPenalty = context.GetStaminaPenalty(stamina, pitchingStats.Stamina, 4);
            var curvePenalty = context.GetStaminaPenalty(stamina, pitchingStats.Stamina, 3);

            // Keep these random steps in this order. CheckBallDrop and GetRandomPitchSpeed draw
            // from UnityEngine.Random, while GetRealPitchSpeed draws from the simulation's global
            // generator, so reordering changes which values each step receives.
            DropBall = CheckBallDrop(speedType, pitchingStats, dropPenalty);

            // random pitch speed
            var randomPitchSpeed = GetRandomPitchSpeed(speedType, pitchingStats, speedPenalty);
            // actual pitch speed
            var actualPitchSpeed = GetRealPitchSpeed(speedType, randomPitchSpeed, pitchingStats, pitchConstants);

            // HUDSpeed is converted from the sampled speed before the per-type factor is applied,
            // so the displayed number and the flight Speed can differ.
            HUDSpeed = context.ConvertFromHudSpeedAttribute(actualPitchSpeed);
            Speed = actualPitchSpeed*pitchConstants.GetPitchSpeedFactor(speedType);

            // curveball is strafe from curve attribute
            if (context.PitchCurveOverride)
            {
                if (context.PitchCurveUseAttribute)
                {
                    // Attribute mode scales the override attribute by (1 + penalty) and also
                    // passes the penalty on. For example, attribute 50 with a penalty of -0.1
                    // gives 45 before conversion.
                    LateralAcceleration = context.ConvertFromCurveAttribute(
                        context.PitchCurveAttribute + curvePenalty*context.PitchCurveAttribute,
                        curvePenalty);
                }
                else
                {
                    // Fixed-value mode uses the configured acceleration directly, so stamina has
                    // no effect on the curve.
                    LateralAcceleration = context.PitchCurveValue;
                }
            }
            else
            {
                LateralAcceleration = context.ConvertFromCurveAttribute(pitchingStats.Curve, curvePenalty);
            }

            var wobble = pitchingStats.GetPitchWobble(speedType);
            WobbleAmplitude = wobble.Amplitude;
            // Frequency is flight speed divided by wavelength; for example, Speed 90 and
            // wavelength 30 give 3. A zero wavelength yields no wobble instead of a division by
            // zero.
            if (wobble.Wavelength != 0f)
            {
                WobbleFrequency = Speed/wobble.Wavelength;
            }
            else
            {
                WobbleFrequency = 0f;
            }
        }

        [DebugMenuInspect("RBIPitchType", "No Category")]
        public PitchSpeedType Type { get; private set; }

        [DebugMenuInspect("No name", "No Category")]
        public float BaseAvgSpeed { get; private set; }

        [DebugMenuInspect("No name", "No Category")]
        public float PenalizedAvgSpeed { get; private set; }

        [DebugMenuInspect("No name", "No Category")]
        public float HUDSpeed { get; private set; }

        [DebugMenuInspect("No name", "No Category")]
        public float Speed { get; private set; }

        public float LateralAcceleration { get; private set; }

        [DebugMenuInspect("No name", "No Category")]
        public float WobbleAmplitude { get; private set; }

        [DebugMenuInspect("No name", "No Category")]
        public float WobbleFrequency { get; private set; }

        public bool DropBall { get; private set; }

        /// <summary>
        /// The generating constructor never sets this, so it stays 0 until a caller assigns it
        /// through the public setter.
        /// </summary>
        public float StartDropTime { get; set; }

        public bool PitcherRightHanded { get; private set; }

        // order of info keys added must be same as order parameters are set in constructor taking in serialization info
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("1", DropBall);
            info.AddValue("2", StartDropTime);
            info.AddValue("3", PitcherRightHanded);
            info.AddValue("4", (int) Type);
            info.AddValue("5", BaseAvgSpeed);
            info.AddValue("6", PenalizedAvgSpeed);
            info.AddValue("7", HUDSpeed);
            info.AddValue("8", Speed);
            info.AddValue("9", LateralAcceleration);
            info.AddValue("0", WobbleAmplitude);
            info.AddValue("a", WobbleFrequency);
        }

        #region Private Methods

        /// <summary>
        /// With the override on and attribute mode off, the fixed PitchSpeedValue is returned
        /// untouched, with no randomness and no penalty. Otherwise a base speed comes from the
        /// override attribute or the stats' per-type average. That base gets a random offset within
        /// the context's per-type bounds and is converted together with the stamina penalty.
        /// </summary>
        private float GetRandomPitchSpeed(PitchSpeedType speedType, PitchingStats pitchingStats, float attrPenalty)
        {
            AttributeEditorContext context = ManagerSingleton<BallGameModel>.Instance.AttributeContext;

            float baseSpeed = 0f;

            if (context.PitchSpeedOverride)
            {
                if (!context.PitchSpeedUseAttribute)
                {
                    return context.PitchSpeedValue;
                }

                baseSpeed = context.PitchSpeedAttribute;
            }
            else
            {
                baseSpeed = pitchingStats.GetPitchAverageSpeed(speedType);
            }

            var randomBound = UnityEngine.Random.Range(context.GetSpeedLowerBound(speedType), (context.GetSpeedUpperBound(speedType)+1));
            var contextAttribute = context.ConvertFromSpeedAttribute(baseSpeed + randomBound, attrPenalty);

            return contextAttribute;
        }

        /// <summary>
        /// Starts from the stored curve and applies up to two multipliers. For example, 10 with a
        /// 0.2 penalty percent and a 0.5 return factor gives 10 × 0.8 × 0.5 = 4 when curving away
        /// from the glove side back toward the original axis.
        /// </summary>
        public float GetLateralAcceleration(bool curveTowardGloveSide, bool curveTowardOriginalPitchAxis, PitchConstants pitchConstants)
        {
            var lateralAcceleration = LateralAcceleration;

            if (!curveTowardGloveSide)
            {
                lateralAcceleration *= 1 - pitchConstants.PitchSideMaxLateralAccelerationPenaltyPercent;
            }

            if (curveTowardOriginalPitchAxis)
            {
                lateralAcceleration *= pitchConstants.ReturnToCenterLateralAccelerationFactor;
            }

            return lateralAcceleration;
        }

        /// <summary>
        /// Only Fast pitches can drop. The sink chance plus the AI difficulty bonus is scaled by (1
        /// + penalty) and compared with an integer roll from 0 to 99. For example, chance 20, bonus
        /// 5 and penalty -0.2 give 20, so rolls 0–20 (21 of 100) drop.
        /// </summary>
        private static bool CheckBallDrop(PitchSpeedType speedType, PitchingStats pitchingStats, float attrPenalty)
        {
            if (speedType == PitchSpeedType.Fast)
            {
                var sinkRoll = ManagerSingleton<BallGameModel>.Instance.AttributeContext.GetSinkChance(pitchingStats.Sink);

                var roll = UnityEngine.Random.Range(0, 100);

                sinkRoll += ManagerSingleton<BallGameModel>.Instance.GetAiDifficultyValue(eDifficultyConstantType.ePitchingDropChance);
                sinkRoll = sinkRoll*(1 + attrPenalty);

                return roll <= sinkRoll;
            }

            return false;
        }

        /// <summary>
        /// Uses the penalized average as the mean and the per-type standard deviation as the
        /// spread, then samples through MathUtils.BoxMuller with two draws from the simulation's
        /// global generator.
        /// </summary>
        private float GetRealPitchSpeed(PitchSpeedType speedType, float penalizedAverageSpeed, PitchingStats pitchingStats, PitchConstants pitchConstants)
        {
            var speedDiffRandomMax = pitchConstants.GetPitchSpeedStandardDeviation(speedType);

            var penalizedSpeedBoundary = 2*speedDiffRandomMax;

            // A mean within two deviations of zero is raised to two deviations plus 5. For
            // example, deviation 3 and mean 5 become 11.
            if (penalizedAverageSpeed < (penalizedSpeedBoundary + 0.001f))
            {
                penalizedAverageSpeed = penalizedSpeedBoundary + 5; // add 5 mph
            }

            return  MathUtils.BoxMuller(ManagerSingleton<SimulationManager>.Instance.RandomGenerator.NextGlobalFloat(),
                ManagerSingleton<SimulationManager>.Instance.RandomGenerator.NextGlobalFloat(), penalizedAverageSpeed,
                speedDiffRandomMax);
        }

        #endregion
    }
}
