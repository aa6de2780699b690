/*
 * Chooses a relief pitcher and decides whether the current pitcher should come out.
 * SelectSubstitutePitcher is the entry point. Early in the game, or when the run deficit exceeds
 * the innings left, it keeps only pitchers with enough stamina to finish and picks among them by
 * aggregate, falling back to SelectFinalPitcher over all relievers when none qualify; otherwise it
 * takes the best aggregate from the given list. Stamina comparisons use SavedStamina as a
 * percentage of MaxStamina, and aggregates come from CalculatePitcherAggregate.
 * ShouldPitcherSubstituteBasedOnRAT rolls a substitution chance from the stamina and runs-allowed
 * tables.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

#region

#endregion

namespace Game
{
    public static class PitcherSubstitutionUtility
    {
        /// <summary>
        /// Returns a new list in input order and leaves the source list untouched; an empty input
        /// gives an empty result.
        /// </summary>
        public static List<RBITeam.PitcherInfo> FilterPitchersByPredicate(List<RBITeam.PitcherInfo> pitchers, Func<RBITeam.PitcherInfo, bool> predicate)
        {
            var filteredPitchers = new List<RBITeam.PitcherInfo>();

            for (var i = 0; i < pitchers.Count; ++i)
            {
                if (predicate(pitchers[i]))
                {
                    filteredPitchers.Add(pitchers[i]);
                }
            }

            return filteredPitchers;
        }

        /// <summary>
        /// Returns every pitcher tied for the highest percentage, in input order; for example, 80%,
        /// 90% and 90% yield the last two. The running best starts at 0, so 0% pitchers are kept
        /// through the equality branch when nobody is higher. An empty input returns an empty list.
        /// </summary>
        public static List<RBITeam.PitcherInfo> SelectPitchersWithHighestStaminaPercentage(List<RBITeam.PitcherInfo> pitchers, TeamPlayerStats teamStats)
        {
            var highestStaminaPercentPitchers = new List<RBITeam.PitcherInfo>();

            PlayerStats currentPitcherStats;
            var highestStamPercent = 0f;
            for (var i = 0; i < pitchers.Count; ++i)
            {
                currentPitcherStats = teamStats.GetPlayerStatsRecord(pitchers[i].PlayerId);
                var currentPitcherStaminaPercentage = (currentPitcherStats.SavedStamina/currentPitcherStats.MaxStamina)*100;
                if (currentPitcherStaminaPercentage > highestStamPercent)
                {
                    highestStamPercent = currentPitcherStaminaPercentage;
                    highestStaminaPercentPitchers.Clear();
                    highestStaminaPercentPitchers.Add(pitchers[i]);
                }
                else if (currentPitcherStaminaPercentage == highestStamPercent)
                {
                    highestStaminaPercentPitchers.Add(pitchers[i]);
                }
                else
                {
                    // pitcher stamina not higher, skip this pitcher
                }
            }

            return highestStaminaPercentPitchers;
        }

        /// <summary>
        /// Works on the lineup card's available pitchers and tries each configured threshold in
        /// list order. It stops at the first threshold that leaves more than one pitcher strictly
        /// above it. For example, thresholds 75, 50 and 25 with pitchers at 80%, 60% and 40%: 75
        /// keeps one, 50 keeps two, so those two are returned. If no threshold keeps two, the
        /// result is whatever the last threshold kept (zero or one pitcher); with no thresholds it
        /// is empty.
        /// </summary>
        public static List<RBITeam.PitcherInfo> FilterPitchersByStaminaThreshold(List<RBITeam.PitcherInfo> pitchersToFilter, LineupCard lineupCard, TeamPlayerStats teamStats)
        {
            PlayerStats currentPitcherStats;
            var availablePitchers = lineupCard.GetAvailablePitchers();

            var filterThresholdPercentages = ManagerSingleton<GlobalData>.Instance.SimDataContext.StaminaFilterThresholds;

            var staminaFilterReducedPitcherList = new List<RBITeam.PitcherInfo>();

            //If old data version is used, filterThresholdPercentages will be invalid.
            if (filterThresholdPercentages != null && filterThresholdPercentages.Count > 0)
            {
                for (var i = 0; i < filterThresholdPercentages.Count; ++i)
                {
                    staminaFilterReducedPitcherList.Clear();
                    for (var j = 0; j < availablePitchers.Count; ++j)
                    {
                        currentPitcherStats = teamStats.GetPlayerStatsRecord(availablePitchers[j].PlayerId);
                        var currentPitcherStaminaPercentage = (currentPitcherStats.SavedStamina/currentPitcherStats.MaxStamina)*
                                                              100;

                        // The list is cleared for each threshold, so it holds only the pitchers
                        // above the current threshold.
                        if (currentPitcherStaminaPercentage > filterThresholdPercentages[i])
                        {
                            staminaFilterReducedPitcherList.Add(availablePitchers[j]);
                        }
                    }

                    if (staminaFilterReducedPitcherList.Count > 1)
                    {
                        PrintPitcherSubDebugInfo("Found pitchers with stamina greater than " + filterThresholdPercentages[i] + "%");
                        break;
                    }
                    else
                    {
                        PrintPitcherSubDebugInfo("Could not find pitchers with stamina greater than " + filterThresholdPercentages[i] + "%");
                    }
                }
            }

            return staminaFilterReducedPitcherList;
        }

        /// <summary>
        /// The highest stamina percentage wins, and a tie goes to the strictly higher aggregate, so
        /// among equal aggregates the earlier pitcher stays. Returns null for an empty list, and
        /// also when every pitcher is at 0% with an aggregate of 0 or less, since nothing beats the
        /// starting values.
        /// </summary>
        public static PlayerData SelectPitcherByStaminaAndAggregate(List<RBITeam.PitcherInfo> pitchers, TeamPlayerStats teamStats, eRosterType rosterType, bool isSimulation=false)
        {
            PlayerData selectedPitcher = null;
            var currentStaminaPercentage = 0f;
            var maxStaminaPercentage = 0f;
            var selectedPitcherAggregate = 0;
            PlayerStats currentPitcherStats;
            var listDebugOutput = String.Empty;
            for (var i = 0; i < pitchers.Count; ++i)
            {
                currentPitcherStats = teamStats.GetPlayerStatsRecord(pitchers[i].PlayerId);
                currentStaminaPercentage = (currentPitcherStats.SavedStamina/currentPitcherStats.MaxStamina)*100;
                PlayerData currentPitcher = ManagerSingleton<SimulationDataManager>.Instance.GetPlayerList(rosterType).GetPlayer(pitchers[i].PlayerId);
                var currentPitcherAggregate = CalculatePitcherAggregate(currentPitcher, isSimulation);

                // The per-pitcher text is built only when debug info is on, so the string work is
                // skipped otherwise.
                if (ManagerSingleton<BallGameModel>.Instance.ShowPitcherSubDebugInfo)
                {
                    listDebugOutput = listDebugOutput + "    Pitcher " + currentPitcher.FirstName + " " + currentPitcher.LastName + " (ID: " + pitchers[i].PlayerId + ") and rotation position: " + pitchers[i].RotationPosition +
                    " Stamina %: " + (currentPitcherStats.SavedStamina/currentPitcherStats.MaxStamina)*100 + " Agg: " + currentPitcherAggregate + "\n";
                }

                if (currentStaminaPercentage > maxStaminaPercentage)
                {
                    selectedPitcher = currentPitcher;
                    maxStaminaPercentage = currentStaminaPercentage;
                    selectedPitcherAggregate = currentPitcherAggregate;
                }
                else if (currentStaminaPercentage == maxStaminaPercentage)
                {
                    if (currentPitcherAggregate > selectedPitcherAggregate)
                    {
                        selectedPitcher = currentPitcher;
                        maxStaminaPercentage = currentStaminaPercentage;
                        selectedPitcherAggregate = currentPitcherAggregate;
                    }
                }
                else
                {
                    // pitcher doesn't have higher percentage stamina, skip
                }
            }

            if (selectedPitcher != null)
            {
                PrintPitcherSubDebugInfo("The following is the list of filtered pitchers which were considered for substitution:\n" +
                                         listDebugOutput + "\nSelected pitcher is: " + selectedPitcher.FirstName + " " + selectedPitcher.LastName + " (ID: " + selectedPitcher.Id);
            }
            else
            {
                PrintPitcherSubDebugInfo("SelectPitcherByStaminaAndAggregate was unable to select a pitcher. Pitcher list size was: " + pitchers.Count);
            }

            return selectedPitcher;
        }

        // Pick the pitcher in the list which has the highest aggregate.  Excludes stamina, only uses aggregate and right handedness.
        public static PlayerData SelectPitcherByAggregate(List<RBITeam.PitcherInfo> pitchers, TeamPlayerStats teamStats, eRosterType rosterType, bool best, bool isSimulation=false)
        {
            PlayerData selectedPitcher = null;
            var listDebugOutput = String.Empty;
            PlayerStats currentPitcherStats;
            // The list must be non-empty, because the first pitcher's aggregate seeds the running
            // extreme. With best set the comparison is >=, otherwise <=, so the first pitcher
            // always qualifies and later ties replace the choice. For example, aggregates 60, 70,
            // 70 with best pick the third, and 60, 50, 50 without best also pick the third.
            PlayerData currentPitcher = ManagerSingleton<SimulationDataManager>.Instance.GetPlayerList(rosterType).GetPlayer(pitchers[0].PlayerId);
            var pitcherAggregate = 0;
            var maxAggregate = CalculatePitcherAggregate(currentPitcher, isSimulation);

            for (var i = 0; i < pitchers.Count; ++i)
            {
                // These stats feed only the debug text; the selection itself depends on aggregate
                // alone.
                currentPitcherStats = teamStats.GetPlayerStatsRecord(pitchers[i].PlayerId);
                currentPitcher = ManagerSingleton<SimulationDataManager>.Instance.GetPlayerList(rosterType).GetPlayer(pitchers[i].PlayerId);
                pitcherAggregate = CalculatePitcherAggregate(currentPitcher, isSimulation);

                if (ManagerSingleton<BallGameModel>.Instance.ShowPitcherSubDebugInfo)
                {
                    listDebugOutput = listDebugOutput + "    Pitcher " + currentPitcher.FirstName + " " + currentPitcher.LastName + " (ID: " + pitchers[i].PlayerId + ") and rotation position: " + pitchers[i].RotationPosition +
                    " Stamina %: " + (currentPitcherStats.SavedStamina/currentPitcherStats.MaxStamina)*100 + " Agg: " + pitcherAggregate + "\n";
                }

                if (best)
                {
                    if (pitcherAggregate >= maxAggregate)
                    {
                        selectedPitcher = currentPitcher;
                        maxAggregate = pitcherAggregate;
                    }
                }
                else
                {
                    if (pitcherAggregate <= maxAggregate)
                    {
                        selectedPitcher = currentPitcher;
                        maxAggregate = pitcherAggregate;
                    }
                }
            }
            if (selectedPitcher != null)
            {
                PrintPitcherSubDebugInfo("The following is the list of filtered pitchers which were considered for substitution:\n" +
                                         listDebugOutput + "\nSelected pitcher is: " + selectedPitcher.FirstName + " " + selectedPitcher.LastName + " (ID: " + selectedPitcher.Id);
            }
            else
            {
                PrintPitcherSubDebugInfo("SelectPitcherByAggregate was unable to select a pitcher. Pitcher list size was: " + pitchers.Count);
            }

            return selectedPitcher;
        }

        public static PlayerData SelectSubstitutePitcher(List<RBITeam.PitcherInfo> filteredPitchers, List<RBITeam.PitcherInfo> allReliefPitchers,
            TeamSide pitchingSide, eRosterType rosterType, TeamPlayerStats pitchingTeamStats, int defensiveRunsDeficit, int currentInning, bool isSimulation = false)
        {
            PlayerData selectedPitcher;
            // Counts the innings after the current one; for example, inning 7 gives 2.
            var inningsRemaining = 9-currentInning;
            // The stricter path runs early in the game or when trailing by more runs than innings
            // remain, for example down 3 in inning 7 with 2 innings left.
            if (currentInning < ManagerSingleton<GlobalData>.Instance.SimDataContext.PitcherSubInningsRemainingCheck || defensiveRunsDeficit > inningsRemaining)
            {
                PrintPitcherSubDebugInfo("Doing \"Enough Stamina To Finish Game\" filter");
                filteredPitchers = FilterPitchersByStaminaToFinishGame(filteredPitchers, pitchingTeamStats, currentInning);
                if (filteredPitchers.Count == 1)
                {
                    selectedPitcher = ManagerSingleton<SimulationDataManager>.Instance.GetPlayerList(rosterType).GetPlayer(filteredPitchers[0].PlayerId);
                    PrintPitcherSubDebugInfo("Only pitcher " + selectedPitcher.FirstName + " " + selectedPitcher.LastName + " (ID: " + selectedPitcher.Id + ") has enough stamina");
                }
                //if only a couple pitchers meet "enough stamina to finish game" criteria, then pick one of them by aggregate
                else if (filteredPitchers.Count > 1)
                {
                    //if you are losing too much, then that's when you might want to do the lesser aggregate()
                    if (defensiveRunsDeficit >= ManagerSingleton<GlobalData>.Instance.SimDataContext.PitcherSubLosingRunsMultiplier*inningsRemaining)
                    {
                        selectedPitcher = SelectPitcherByAggregate(filteredPitchers, pitchingTeamStats, rosterType, false, isSimulation);
                    }
                    else
                    {
                        selectedPitcher = SelectPitcherByAggregate(filteredPitchers, pitchingTeamStats, rosterType, true, isSimulation);
                    }
                }
                else
                {
                    // No filtered pitcher can finish the game, so the choice widens to all relief
                    // pitchers, ranked by stamina percentage.
                    selectedPitcher = SelectFinalPitcher(allReliefPitchers, pitchingTeamStats, rosterType, inningsRemaining, defensiveRunsDeficit, isSimulation);
                }

            }
            else
            {
                // filteredPitchers must be non-empty here, because SelectPitcherByAggregate reads
                // its first element.
                selectedPitcher = SelectPitcherByAggregate(filteredPitchers, pitchingTeamStats, rosterType, true, isSimulation);
            }

            return selectedPitcher;
        }

        /// <summary>
        /// Narrows to the pitchers tied for the highest stamina percentage, then breaks ties by
        /// aggregate with the same deficit rule as SelectSubstitutePitcher. Returns null when the
        /// list is empty.
        /// </summary>
        public static PlayerData SelectFinalPitcher(List<RBITeam.PitcherInfo> pitchers, TeamPlayerStats teamStats, eRosterType rosterType, int inningsRemaining, int defensiveRunsDeficit, bool isSimulation = false)
        {
            PlayerData selectedPitcher = null;
            PrintPitcherSubDebugInfo("Doing \"Highest Stamina Percentage\" filter");
            pitchers = SelectPitchersWithHighestStaminaPercentage(pitchers, teamStats);

            if (pitchers.Count > 1)
            {
                if (defensiveRunsDeficit >= ManagerSingleton<GlobalData>.Instance.SimDataContext.PitcherSubLosingRunsMultiplier*inningsRemaining)
                {
                    selectedPitcher = SelectPitcherByAggregate(pitchers, teamStats, rosterType, false, isSimulation);
                }
                else
                {
                    selectedPitcher = SelectPitcherByAggregate(pitchers, teamStats, rosterType, true, isSimulation);
                }
            }
            else if (pitchers.Count == 1)
            {
                selectedPitcher = ManagerSingleton<SimulationDataManager>.Instance.GetPlayerList(rosterType).GetPlayer(pitchers[0].PlayerId);
                PrintPitcherSubDebugInfo("Pitcher " + selectedPitcher.FirstName + " " + selectedPitcher.LastName + " (ID: " + selectedPitcher.Id + ") had highest stamina %");
            }

            return selectedPitcher;
        }

        /// <summary>
        /// Simulation mode returns the weighted sum of SpeedDiff, Curve, Sink and fast-pitch
        /// average speed, truncated to int. In a live game that sum is weighted and combined with
        /// the pitcher's weighted saved stamina, read from the defending side's game-setup stats. A
        /// bonus is added when the current batter's bat side matches the pitcher's throw side. For
        /// example, 50 × 0.8 + 40 × 0.5 + 5 = 65.
        /// </summary>
        private static int CalculatePitcherAggregate(PlayerData pitcherData, bool isSimulation)
        {
            var globalData = ManagerSingleton<GlobalData>.Instance.SimDataContext;
            var context = ManagerSingleton<BallGameModel>.Instance.AttributeContext;
            if (!isSimulation)
            {
                var defenseSide = ManagerSingleton<BallGameModel>.Instance.GetDefenseSide();
                // The current batter comes from the offense lineup at the batting index of the
                // side opposite the defense, so this path relies on live game state.
                var batterGuy = ManagerSingleton<BallGameModel>.Instance.GetOffenseLineup().GetCurrentBatterEntry(ManagerSingleton<BallGameModel>.Instance.GetTeamBatterIndex(defenseSide.OtherSide())).PlayerData; 
                var batterHand =  batterGuy.BatSide;
                var aggr = pitcherData.PitchingStats.SpeedDiff*globalData.PitcherSpeedDiffAggregatePercent +
                           pitcherData.PitchingStats.Curve*globalData.PitcherCurveAggregatePercent +
                           pitcherData.PitchingStats.Sink*globalData.PitcherSinkAggregatePercent +
                           pitcherData.PitchingStats.GetPitchAverageSpeed(PitchSpeedType.Fast)*globalData.PitcherFastAggregatePercent;

                var pitcherStamina = ManagerSingleton<GlobalData>.Instance.GameSetup.GetTeamPlayerStats(defenseSide)
                    .GetPlayerStatsRecord(pitcherData.Id).SavedStamina;

                var newAggr = (aggr*context.SubPitcherSelectionAggregateWeight) +
                              (pitcherStamina*context.SubPitcherSelectionStaminaWeight);

                if (batterHand == pitcherData.ThrowSide)
                {
                    newAggr += context.SubPitcherSameHandedBonus;
                }

                return (int)newAggr;
            }
            else
            {
                return (int) (pitcherData.PitchingStats.SpeedDiff*globalData.PitcherSpeedDiffAggregatePercent +
                              pitcherData.PitchingStats.Curve*globalData.PitcherCurveAggregatePercent +
                              pitcherData.PitchingStats.Sink*globalData.PitcherSinkAggregatePercent +
                              pitcherData.PitchingStats.GetPitchAverageSpeed(PitchSpeedType.Fast)*globalData.PitcherFastAggregatePercent);
            }
        }
        /// <summary>
        /// Needed stamina is average pitches per inning × average pitch cost × innings left,
        /// counting the current one. For example, 15 pitches at cost 2 in inning 7 (3 innings) need
        /// 90. Saved stamina exactly equal to the requirement passes.
        /// </summary>
        public static List<RBITeam.PitcherInfo> FilterPitchersByStaminaToFinishGame(List<RBITeam.PitcherInfo> pitcherList, TeamPlayerStats teamStats, int currentInning)
        {
            var inningsRemaining = 9 - currentInning + 1;

            var staminaRequiredToFinishGame = ManagerSingleton<GlobalData>.Instance.SimDataContext.AvgPitchesPerInning *
                GetAvergePitchCost(ManagerSingleton<GlobalData>.Instance.RosterSize) * (float)inningsRemaining;
            var sufficientStaminaPitchers = new List<RBITeam.PitcherInfo>();

            for (var i = 0; i < pitcherList.Count; ++i)
            {
                //If this pitcher has enough stamina to finish the game, add him to our list of options
                if (teamStats.GetPlayerStatsRecord(pitcherList[i].PlayerId).SavedStamina >= staminaRequiredToFinishGame)
                {
                    sufficientStaminaPitchers.Add(pitcherList[i]);
                }
            }
            return sufficientStaminaPitchers;
        }

        /// <summary>
        /// Decides by a random roll whether a pitcher comes out. The runs-allowed table supplies
        /// stamina and probability multipliers, and the stamina table supplies a base chance.
        /// StaminaSubThresholds must be non-empty, because its last entry is read first.
        /// </summary>
        public static bool ShouldPitcherSubstituteBasedOnRAT(float currentStamina, float maxStamina, int runsAllowed)
        {
            var global = ManagerSingleton<GlobalData>.Instance.SimDataContext;
            var subPercentChance = 0f;
            var staminaRatSubPercentList = ManagerSingleton<GlobalData>.Instance.SimDataContext.StaminaSubThresholds;
            var staminaThresholdIndex = staminaRatSubPercentList.Count - 1;

            // If no runs-allowed entry matches, these defaults leave both multipliers at 1.
            var matchedRunsAllowedThreshold = new RunsAllowedThreshold
            {
                RunsAllowed = 0,
                ProbabilityMultiplier = 1.0f,
                StaminaMultiplier = 1.0f
            };
            var runsAllowedThresholds = ManagerSingleton<GlobalData>.Instance.SimDataContext.RunsAllowedThresholds;

            //take the later threshold if several match
            for (var i = 0; i < runsAllowedThresholds.Count; ++i)
            {
                if (runsAllowed >= runsAllowedThresholds[i].RunsAllowed)
                {
                    matchedRunsAllowedThreshold = runsAllowedThresholds[i];
                }
            }

            if (matchedRunsAllowedThreshold != null)
            {
                //check pitcher at worse stamina, need to know if he's over the threshold relevant for current run allowed
                var currentStaminaThreshold = maxStamina*(ManagerSingleton<GlobalData>.Instance.SimDataContext
                    .StaminaSubThresholds[staminaThresholdIndex].StaminaPercentOfMax*matchedRunsAllowedThreshold.StaminaMultiplier/100);
                // Stamina above the last entry's cutoff (max × percent × stamina multiplier / 100)
                // means no substitution. For example, max 100, last percent 60 and multiplier 1
                // give a cutoff of 60.
                if (currentStamina <= currentStaminaThreshold)
                {
                    // The first entry whose cutoff the stamina is at or below sets the chance. For
                    // example, with percents 20, 40 and 60 and stamina 35, the scan stops at 40
                    // and takes that entry's SubPercentChance times the probability multiplier.
                    for (var i = 0; i < ManagerSingleton<GlobalData>.Instance.SimDataContext.StaminaSubThresholds.Count; i++)
                    {
                        currentStaminaThreshold = maxStamina*(ManagerSingleton<GlobalData>.Instance.SimDataContext.
                            StaminaSubThresholds[i].StaminaPercentOfMax*matchedRunsAllowedThreshold.StaminaMultiplier/100);

                        if (currentStamina <= currentStaminaThreshold)
                        {
                            subPercentChance = ManagerSingleton<GlobalData>.Instance.SimDataContext.StaminaSubThresholds[i].SubPercentChance*
                                matchedRunsAllowedThreshold.ProbabilityMultiplier;
                            staminaThresholdIndex = i;
                            break;

                        }
                    }

                    // The roll is an integer from 0 to 99, so a chance of 50 succeeds on 51 of the
                    // 100 values and any chance of 100 or more always succeeds.
                    var roll = UnityEngine.Random.Range(0, 100);

                    if (subPercentChance >= roll)
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }
            }
            else
            {
                Debug.LogError("ERROR: No Runs Agaisnt Threshold match in the RATS algorithm. Most likely due to a designer tweakable having invalid or unsorted data");
                return false;
            }
        }

        /// <summary>
        /// Roster size 16 uses the Classic costs and any other size uses the Full costs. The result
        /// is the plain mean of fast, medium and slow; for example, 3, 2 and 1 give 2.
        /// </summary>
        public static float GetAvergePitchCost(int RosterSize)
        {
            float totalAvgCost = 0f;
            float staminaCost = 0f;
            if (RosterSize == 16)
            {
                totalAvgCost = ManagerSingleton<PitchCalculator>.Instance.PitchConstants.StaminaCostFastClassic +
                    ManagerSingleton<PitchCalculator>.Instance.PitchConstants.StaminaCostMediumClassic +
                    ManagerSingleton<PitchCalculator>.Instance.PitchConstants.StaminaCostSlowClassic;
            }
            else
            {
                totalAvgCost = ManagerSingleton<PitchCalculator>.Instance.PitchConstants.StaminaCostFastFull +
                    ManagerSingleton<PitchCalculator>.Instance.PitchConstants.StaminaCostMediumFull +
                    ManagerSingleton<PitchCalculator>.Instance.PitchConstants.StaminaCostSlowFull;
            }
            staminaCost = totalAvgCost/3;
            return staminaCost;
        }

        /// <summary>
        /// Logs only when the debug flag is on and a HUD menu view instance exists.
        /// </summary>
        public static void PrintPitcherSubDebugInfo(string debugInfo)
        {
            if (ManagerSingleton<BallGameModel>.Instance.ShowPitcherSubDebugInfo && UIScreenFactory.HUDMenuViewInstance != null)
            {
                Debug.Log("[PITCHER DEBUG INFO]: " + debugInfo);
            }
        }

        public static void UpdatePitcherSubDebugInfo(string debugInfo)
        {
        }
    }
}
