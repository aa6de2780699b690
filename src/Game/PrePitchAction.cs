/*
 * Chooses the AI pitcher's next pitch and stores it in the pitcher behavior tree. On start,
 * PrePitch derives a hittable share from the pitcher's strike probability. It then picks a pitch
 * type (forced in batting practice, otherwise weighted by ChoosePitchType), a side, a zone
 * difficulty, a double-curve flag and whether to aim in the zone. It hands the resulting
 * AiPitchData, a wait time and a target position to PitcherBT. ChoosePitchType and ThrowInZone
 * both scale their weights by the ball-strike count of the current at-bat. lastPitchSpeed persists
 * on the task instance between pitches, so the next choice can favor a change of speed.
 */
using System.Collections.Generic;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

namespace Game
{
    [TaskCategory("Pitcher/Actions")]
    [TaskDescription("Prepare the data for the pitch and store them in the behavior tree")]
    public class PrePitchAction : AbstractFielderAction
    {
        /// <summary>
        /// Speed class of the previous weighted choice. It is None before the first one and again
        /// after a curve pitch, because the curve branch leaves the speed type unset.
        /// </summary>
        private PitchSpeedType lastPitchSpeed = PitchSpeedType.None;

        public AiPitchData AiPitchData { get; private set; }

        /// <inheritdoc/>
        public override void OnStart()
        {
            base.OnStart();
            PrePitch();
        }

        /// <inheritdoc/>
        public override TaskStatus OnUpdate()
        {
            // The task succeeds on its first update; all the work was done in OnStart.
            base.OnUpdate();
            return TaskStatus.Success;
        }

        /// <summary>
        /// Prepares the pitch data and hands it to the pitcher behavior tree.
        /// </summary>
        private void PrePitch()
        {
            BallGameModel model = BallGameModel.Instance;
            GlobalData gd = GlobalData.Instance;
            SimulationManager sm = SimulationManager.Instance;
            PlayerData playerData = _fielder.PlayerData;
            PitchingStats pitchingStats = playerData.PitchingStats;

            // Example: a strike probability of 60 with a divider of 100 gives 1 - 0.6 = 0.4.
            float percentHittable = 1.0f - pitchingStats.StrikeProbability / model.GetAiDifficultyValue(eDifficultyConstantType.ePitcherStatsDividerToGetPourcentage);

            // If the GlobalData value is in Batting practice and the batting practice set to force the pitch type for each consequent pitches, use the value instead
            eAiPitchType pitchType = gd.GameSetup.BattingPractice && (gd.GameSetup.BattingPracticeForcePitchLateralSpeed || gd.GameSetup.BattingPracticeForcePitchType)
                ? gd.GameSetup.BattingPracticePitchType
                : ChoosePitchType(pitchingStats);

            // Written back on every pitch, so a batting-practice session that forces the pitch
            // type reuses this choice on the following pitches.
            gd.GameSetup.BattingPracticePitchType = pitchType;

            // A roll above the opposite-side percentage keeps the pitch on the pitcher's side;
            // with 0.3, a roll of 0.5 gives PitcherSide and 0.2 gives Opposite.
            ePitchSide pitchSide = sm.RandomGenerator.NextGlobalFloat() > model.GetAiDifficultyValue(eDifficultyConstantType.ePitchToOppositeSidePourcentage) ? ePitchSide.PitcherSide : ePitchSide.Opposite;

            eZoneDifficulty zoneDifficulty;

            if (model.AiPitcherConstants.UseNormalDistributedHardinessPitchZone)
            {
                float gauss1 = sm.RandomGenerator.NextGlobalFloat();
                float gauss2 = sm.RandomGenerator.NextGlobalFloat();
                float gaussNormalized = MathUtils.BoxMuller(gauss1, gauss2, 0.5f, percentHittable); // Gaussian distribution, capped to 0-1
                float chance = model.GetAiDifficultyValue(eDifficultyConstantType.ePitchGlobalHardPourcentage); // We replace the sm.RandomGenerator.NextGlobalFloat()
                // Both tails count as hard: with chance 0.2, values at or below 0.2 or at or above
                // 0.8 give Hard, and anything between gives Easy.
                zoneDifficulty = gaussNormalized <= chance || gaussNormalized >= 1f - chance ? eZoneDifficulty.Hard : eZoneDifficulty.Easy;
            }
            else
            {
                float random = sm.RandomGenerator.NextGlobalFloat();
                // Example: with percentHittable 0.4, a roll of 0.3 gives Hard and 0.7 gives Easy.
                zoneDifficulty = random <= percentHittable ? eZoneDifficulty.Hard : eZoneDifficulty.Easy;
            }

            if (model.AlwaysPitchStraight)
            {
                // Overrides every earlier choice, including a forced batting-practice type, after
                // the type was already saved to GameSetup above.
                zoneDifficulty = eZoneDifficulty.Easy;
                pitchType = eAiPitchType.FourSeamFastBall;
            }

            var doubleCurveConstants = PitchCalculator.Instance.PitchConstants.DoubleCurveConstants;

            // All three conditions must hold. Random.value comes from UnityEngine here, so this
            // roll does not advance sm.RandomGenerator.
            bool doubleCurve = pitchType == eAiPitchType.Curveball                                                                                      && // We're going to throw a curveball
                                pitchingStats.Curve >= PitchCalculator.Instance.PitchConstants.DoubleCurveConstants.MinCurveRating                      && // The pitcher has enough curve
                                Random.value < doubleCurveConstants.DoubleCurveChance + model.GetAiDifficultyValue(eDifficultyConstantType.eDoubleCurveChance); // Do it at random

            // ThrowInZone draws its own roll from the simulation generator when this argument is
            // evaluated, after GetRandomPitch.
            AiPitchData pitchData = new AiPitchData
            (
                PitchCalculator.Instance.GetRandomPitch(pitchType.GetSpeedType(), _fielder),
                pitchType,
                ThrowInZone(pitchType),
                playerData.ThrowSide,
                zoneDifficulty,
                pitchSide,
                doubleCurve
            );

            // Shifts the pitcher's default position along the strike zone's right axis by the
            // pitch data's PitcherTargetOffset.
            Vector3 pitcherTargetPosition = model.StrikeZoneCollider.transform.right * pitchData.PitcherTargetOffset +
                model.GetFielderDefaultPosition(eDefensePosition.ke_Pitcher).position;

            // Results reach the pitcher only through PitcherBT, together with the configured wait
            // before the pitch.
            _fielder.PitcherBT.SetPitchData(pitchData);
            _fielder.PitcherBT.SetTimeBeforePitch(model.AiPitcherConstants.WaitTimeBeforePitch);
            _fielder.PitcherBT.SetPitcherTargetPosition(pitcherTargetPosition);
        }

        /// <summary>
        /// True for counts of 0-2 and 1-2 (balls-strikes); 2-2 and 3-2 counts do not qualify.
        /// </summary>
        private bool MeetsTwoStrikeLogicConditions()
        {
            return BallGameModel.Instance.CurrentAtBat.Strikes == 2 && (BallGameModel.Instance.CurrentAtBat.Balls == 0 || BallGameModel.Instance.CurrentAtBat.Balls == 1);
        }

        /// <summary>
        /// True for 2-0, 3-0 and 3-1 counts; counts such as 2-1 or 3-2 fall outside both this rule
        /// and the two-strike rule.
        /// </summary>
        private bool MeetsZeroStrikeConditions()
        {
            return (BallGameModel.Instance.CurrentAtBat.Strikes == 0 && (BallGameModel.Instance.CurrentAtBat.Balls == 2 || BallGameModel.Instance.CurrentAtBat.Balls == 3)) || (BallGameModel.Instance.CurrentAtBat.Strikes == 1 && BallGameModel.Instance.CurrentAtBat.Balls == 3);
        }

        /// <summary>
        /// Determine whether or not the AI pitcher throw in the strike zone depending its difficulty settings
        /// and the current count
        /// </summary>
        /// <param name="pitchType">Type of pitch it needs to determine if if should throw in the strike zone or not</param>
        /// <returns>true if it must throw in the strikezone, false else.</returns>
        private bool ThrowInZone(eAiPitchType pitchType)
        {
            BallGameModel model = BallGameModel.Instance;
            // One uniform roll is compared against the scaled zone factor. Example: a factor of
            // 0.7 scaled by 0.5 becomes 0.35, so a roll of 0.3 aims in the zone and 0.4 does not.
            float chance = ManagerSingleton<SimulationManager>.Instance.RandomGenerator.NextGlobalFloat();
            float zoneFactor = model.GetAiDifficultyValue(eDifficultyConstantType.eGlobalAiZoneFactor);

            if (MeetsTwoStrikeLogicConditions()) // If its 0/2, 1/2
            {
                // With two strikes, only fast pitches or pitches with a curve type get the
                // two-strike scaling; others keep the base factor.
                if (pitchType.GetSpeedType() == PitchSpeedType.Fast || pitchType.GetCurveType() != eCurveType.None)
                {
                    zoneFactor *= model.AiPitcherConstants.PitchDecision.twoStrikeLogic.insideZonePitchLikeliness;
                }
            }
            else if (MeetsZeroStrikeConditions()) // If its 2/0, 3/0 OR 3/1
            {
                zoneFactor *= model.AiPitcherConstants.PitchDecision.zeroOrOneStrikeLogic.insideZonePitchLikeliness;
            }
            // AlwaysAimAtStrikeZone forces true, but the roll above is still drawn, so the
            // generator advances the same way in both cases.
            bool inZone = model.AiPitcherConstants.AlwaysAimAtStrikeZone || chance <= zoneFactor;

            return inZone;
        }

        /// <summary>
        /// Choose the pitch type from the pitcher's attributes and the current count
        /// </summary>
        /// <param name="pitchingStats">Pitching attributes of the pitcher</param>
        /// <returns>eAiPitchType</returns>
        private eAiPitchType ChoosePitchType(PitchingStats pitchingStats)
        {
            //Temp values to make the code more legible
            BallGameModel model = BallGameModel.Instance;

            // These working copies become relative weights; the stats object itself is left
            // unchanged.
            float curveValue = pitchingStats.Curve;
            float fastValue = pitchingStats.PitchFast;
            float medValue = pitchingStats.PitchMedium;
            float dropValue = pitchingStats.Sink;
            float speedDiffValue = pitchingStats.SpeedDiff;

            // Logic to select possible pitches
            if (curveValue >= model.AiPitcherConstants.PitchDecision.attributeThresholds.curveAttThreshold)
            {
                // Each attribute at or above its threshold is multiplied by its bonus; for
                // example, curve 80 with threshold 70 and bonus 1.5 weighs 120.
                curveValue *= model.AiPitcherConstants.PitchDecision.thresholdBonuses.curveAttBonus;
            }
            if (fastValue >= model.AiPitcherConstants.PitchDecision.attributeThresholds.fastAttThreshold)
            {
                fastValue *= model.AiPitcherConstants.PitchDecision.thresholdBonuses.fastAttBonus;
            }
            if (medValue >= model.AiPitcherConstants.PitchDecision.attributeThresholds.mediumAttThreshold)
            {
                medValue *= model.AiPitcherConstants.PitchDecision.thresholdBonuses.mediumAttBonus;
            }
            if (dropValue >= model.AiPitcherConstants.PitchDecision.attributeThresholds.dropAttThreshold)
            {
                dropValue *= model.AiPitcherConstants.PitchDecision.thresholdBonuses.dropAttBonus;
            }

            // Change of speed: after a fast pitch the drop weight is scaled, and after a slow one
            // the fast weight is. After a medium pitch, a curve or no prior pitch, nothing
            // changes.
            if (speedDiffValue >= model.AiPitcherConstants.PitchDecision.attributeThresholds.speedDiffAttThreshold)
            {
                if (lastPitchSpeed == PitchSpeedType.Fast)
                {
                    dropValue *= model.AiPitcherConstants.PitchDecision.speedDiffBonuses.dropSpeedDiffBonus;
                }
                else if (lastPitchSpeed == PitchSpeedType.Slow)
                {
                    fastValue *= model.AiPitcherConstants.PitchDecision.speedDiffBonuses.fastSpeedDiffBonus;
                }
            }

            List<eAiPitchType> listOfPossibilities = new List<eAiPitchType>();
            PitchSpeedType chosenPitchSpeedType = PitchSpeedType.None;

            //check if we are in a 2 strikes count, reducing total value and adjusting pitch values to get out of the zone
            if (MeetsTwoStrikeLogicConditions()) // If its 0/2, 1/2
            {
                // Two-strike counts scale the curve, fast and drop weights; medium is left alone.
                curveValue *= model.AiPitcherConstants.PitchDecision.twoStrikeLogic.curvePitchLikeliness;
                fastValue *= model.AiPitcherConstants.PitchDecision.twoStrikeLogic.fastPitchLikeliness;
                dropValue *= model.AiPitcherConstants.PitchDecision.twoStrikeLogic.slowPitchLikeliness;
            }
            else if (MeetsZeroStrikeConditions()) // If its 2/0, 3/0 OR 3/1
            {
                // Ball-heavy counts scale the curve, fast and medium weights; drop is left alone.
                curveValue *= model.AiPitcherConstants.PitchDecision.zeroOrOneStrikeLogic.curvePitchLikeliness;
                fastValue *= model.AiPitcherConstants.PitchDecision.zeroOrOneStrikeLogic.fastPitchLikeliness;
                medValue *= model.AiPitcherConstants.PitchDecision.zeroOrOneStrikeLogic.mediumPitchLikeliness;
            }

            // Logic to select final pitch
            float totalValue = curveValue + fastValue + medValue + dropValue;
            float cumulativeValue = 0.0f;
            // Roulette pick over the four weights. With curve 20, fast 30, medium 10 and drop 40,
            // a draw of 45 passes 20 but is within 50, so the fast family is chosen. If every
            // weight is zero, the draw is 0 and the curve branch wins.
            float chosenValue = Random.Range(0.0f, totalValue);

            if (chosenValue <= curveValue)
            {
                // The curve branch always lists the GloveSideHeavy pitch types and leaves
                // chosenPitchSpeedType as None.
                eCurveType curveType = eCurveType.GloveSideHeavy;
                listOfPossibilities = curveType.GetPitchTypes();
                // The family draw is replaced by a second draw up to the pitcher's upper
                // probability bound for that family, which the loop below consumes.
                chosenValue = Random.Range(0.0f, pitchingStats.PitchCurveProbabilityUpper);
            }
            else if (chosenValue <= curveValue + fastValue)  //Fast ball
            {
                chosenPitchSpeedType = PitchSpeedType.Fast;
                listOfPossibilities = chosenPitchSpeedType.GetPitchTypes();
                chosenValue = Random.Range(0.0f, pitchingStats.PitchFastProbabilityUpper);
            }
            else if (chosenValue <= curveValue + fastValue + medValue)  //Medium ball
            {
                chosenPitchSpeedType = PitchSpeedType.Medium;
                listOfPossibilities = chosenPitchSpeedType.GetPitchTypes();
                chosenValue = Random.Range(0.0f, pitchingStats.PitchMediumProbabilityUpper);
            }
            else // Drop ball: curveValue + fastValue + medValue + dropValue
            {
                chosenPitchSpeedType = PitchSpeedType.Slow;
                listOfPossibilities = chosenPitchSpeedType.GetPitchTypes();
                chosenValue = Random.Range(0.0f, pitchingStats.PitchSlowProbabilityUpper);
            }

            // Remembered for the speed-change bonus on the next call.
            lastPitchSpeed = chosenPitchSpeedType;

            // Adds each listed type's probability to a running sum. The first type whose sum
            // reaches the draw is returned, and the last type is returned if the sum never reaches
            // it.
            for (int i = 0; i < listOfPossibilities.Count; i++)
            {
                      cumulativeValue += pitchingStats.GetPitchTypeProbability(listOfPossibilities[i]);
                bool isLast        = i == listOfPossibilities.Count - 1;
                bool reachedCapped = chosenValue <= cumulativeValue;

                if (reachedCapped || isLast)
                {
                    return listOfPossibilities[i];
                }
            }

            // Reached only when the chosen family lists no pitch types.
            return eAiPitchType.Splitter;
        }
    }
}
