/*
 * Picks the outcome of a batted ball by weighted random rolls. GetHitResult first rolls the
 * batter's stat against the pitcher's to decide who won the contest, then hands off to that side's
 * HitTableWinner. The winner picks a HitTableBaseStats by whether runners are on base. That table
 * rolls a hit quality (poor, ok or good), then a result within that quality. Modifiers added
 * through the public methods shift these weights until they are cleared, and PrepareForGame must
 * run first because it builds every table and sets the shared logging flag.
 */
using System;
using UnityEngine;

namespace Game
{
    public class SimEngineHitTable
    {
        /// <summary>
        /// Static, so one setting covers every instance and the nested tables that read it; each
        /// PrepareForGame call overwrites it from the sim data.
        /// </summary>
        public static bool LogHitResultData;
        
        /// <summary>
        /// Consulted when the batter wins the stat roll; the pitcher table is consulted otherwise.
        /// </summary>
        private HitTableWinner _batterWinner;
        private HitTableWinner _pitcherWinner;

        /// <summary>
        /// Set by every GetHitResult call, so it reflects only the most recent roll.
        /// </summary>
        private bool _batterWonLastCheck;

        public bool BatterWonLastCheck
        {
            get { return _batterWonLastCheck; }
        }

        /// <summary>
        /// Rebuilds both tables from scratch, which also drops any modifiers added during an
        /// earlier game.
        /// </summary>
        public void PrepareForGame(SimDataContext simData)
        {
            LogHitResultData = simData.DisplaySimHitResultInfo;
            
            _batterWinner = new HitTableWinner(simData, true);
            _pitcherWinner = new HitTableWinner(simData, false);

            _batterWonLastCheck = false;
        }
        
        public SimEngine.HitResultType GetHitResult(int batterStat, int pitcherStat, bool runnersOnBase)
        {
            // Random.Range with ints excludes its maximum, so adding one gives a roll from 1 to
            // the sum of both stats inclusive.
            var rand = UnityEngine.Random.Range(0, batterStat + pitcherStat) + 1;
            // The batter wins when the roll is at or below batterStat. For example, batter 60 and
            // pitcher 40 give rolls 1..100, and the batter wins on 1..60, a 60% chance.
            _batterWonLastCheck = (rand - batterStat) <= 0;

            if (LogHitResultData)
            {
                SimEngine.SimLog += "@@@ Hit table randNum: " + rand + " Winner: " + (_batterWonLastCheck ? "Batter" : "Pitcher") + " Runners? " + runnersOnBase + "\n";
            }
            
            return _batterWonLastCheck ? _batterWinner.GetHitResult(runnersOnBase) : _pitcherWinner.GetHitResult(runnersOnBase);
        }

        /// <summary>
        /// The modifier is applied to both the runners and no-runners tables of the chosen side, so
        /// it holds whatever the base state is.
        /// </summary>
        public void AddQualityWeightModifier(bool modifyBatter, SimEngine.HitQualityTypes qualityType, int modifierVal)
        {
            if (modifyBatter)
            {
                _batterWinner.AddQualityWeightModifier(qualityType, modifierVal);
            }
            else
            {
                _pitcherWinner.AddQualityWeightModifier(qualityType, modifierVal);
            }
        }

        /// <summary>
        /// Each flag is independent, so either side, both or neither can be cleared.
        /// </summary>
        public void ClearWeightModifiers(bool clearBatterModifiers, bool clearPitcherModifiers)
        {
            if (clearBatterModifiers)
            {
                _batterWinner.ClearWeightModifiers();
            }
            if (clearPitcherModifiers)
            {
                _pitcherWinner.ClearWeightModifiers();
            }
        }
        
        /// <summary>
        /// Like AddQualityWeightModifier, this reaches both base-state tables of one side. It
        /// changes a single result weight inside one quality bucket.
        /// </summary>
        public void AddResultWeightModifier(bool modifyBatter, SimEngine.HitQualityTypes qualityType, SimEngine.HitResultType hitType, int modifierVal)
        {
            if (modifyBatter)
            {
                _batterWinner.AddResultWeightModifier(qualityType, hitType, modifierVal);
            }
            else
            {
                _pitcherWinner.AddResultWeightModifier(qualityType, hitType, modifierVal);
            }
        }

        /// <summary>
        /// Holds the weights for one side in one base state. Index 0, 1 and 2 of the quality arrays
        /// match the poor, ok and good result lists assigned in the constructor.
        /// </summary>
        private class HitTableBaseStats
        {
            private int[] _qualityWeights;
            private int _qualityWeightsTotal;
            /// <summary>
            /// Kept in step with the per-quality modifiers so that the roll range grows or shrinks
            /// with them.
            /// </summary>
            private int[] _qualityWeightModifiers;
            private int _qualityWeightModifiersTotal;
            
            /// <summary>
            /// One result weight list per quality. Each list is indexed by the HitResultType value
            /// it stands for.
            /// </summary>
            private int[][] _resultWeights;
            /// <summary>
            /// Sum of the base result weights for each quality, computed once in the constructor.
            /// </summary>
            private int[] _resultWeightsTotal;
            private int[][] _resultWeightModifiers;
            private int[] _resultWeightModifiersTotal;
            
            public HitTableBaseStats(SimDataContext simData, bool isBatter, bool hasRunners)
            {
                // Three slots, one for each hit quality, filled below from the matching sim data
                // arrays.
                _resultWeights = new int[3][];
                
                if (isBatter)
                {
                    if (hasRunners)
                    {
                        _qualityWeights = simData.BatterWithRunnersWeights;
                        
                        _resultWeights[0] = simData.BatterWithRunnersPoorResults;
                        _resultWeights[1] = simData.BatterWithRunnersOkResults;
                        _resultWeights[2] = simData.BatterWithRunnersGoodResults;
                    }
                    else
                    {
                        _qualityWeights = simData.BatterNoRunnersWeights;
                        
                        _resultWeights[0] = simData.BatterNoRunnersPoorResults;
                        _resultWeights[1] = simData.BatterNoRunnersOkResults;
                        _resultWeights[2] = simData.BatterNoRunnersGoodResults;
                    }
                }
                else
                {
                    if (hasRunners)
                    {
                        _qualityWeights = simData.PitcherWithRunnersWeights;
                        
                        _resultWeights[0] = simData.PitcherWithRunnersPoorResults;
                        _resultWeights[1] = simData.PitcherWithRunnersOkResults;
                        _resultWeights[2] = simData.PitcherWithRunnersGoodResults;
                    }
                    else
                    {
                        _qualityWeights = simData.PitcherNoRunnersWeights;
                        
                        _resultWeights[0] = simData.PitcherNoRunnersPoorResults;
                        _resultWeights[1] = simData.PitcherNoRunnersOkResults;
                        _resultWeights[2] = simData.PitcherNoRunnersGoodResults;
                    }
                }

                _resultWeightModifiers = new int[3][];
                _resultWeightModifiersTotal = new int[3];
                _qualityWeightModifiers = new int[3];
                _resultWeightsTotal = new int[3];

                // Only the first three quality weights are summed and used; result lists may be
                // any length.
                for (int hitQualityIndex = 0; hitQualityIndex < 3; hitQualityIndex++)
                {
                    _qualityWeightsTotal += _qualityWeights[hitQualityIndex];
                    _resultWeightsTotal[hitQualityIndex] = 0;
                    for (int hitResultIndex = 0; hitResultIndex < _resultWeights[hitQualityIndex].Length; hitResultIndex++)
                    {
                        _resultWeightsTotal[hitQualityIndex] += _resultWeights[hitQualityIndex][hitResultIndex];
                    }

                    // Each modifier array is sized to its result list, so an index that is valid
                    // for one is valid for the other.
                    _resultWeightModifiers[hitQualityIndex] = new int[_resultWeights[hitQualityIndex].Length];
                }

                ResetModifiers();
            }
            
            /// <summary>
            /// Zeros the per-entry modifiers and their totals together; if they fell out of step,
            /// the roll range would stop matching the weights.
            /// </summary>
            public void ResetModifiers()
            {
                //clear out the modifiers
                _qualityWeightModifiersTotal = 0;
                for (int hitQualityIndex = 0; hitQualityIndex < 3; hitQualityIndex++)
                {
                    _resultWeightModifiersTotal[hitQualityIndex] = 0;
                    _qualityWeightModifiers[hitQualityIndex] = 0;
                    
                    for (int hitResultIndex = 0; hitResultIndex < _resultWeightModifiers[hitQualityIndex].Length; hitResultIndex++)
                    {
                        _resultWeightModifiers[hitQualityIndex][hitResultIndex] = 0;
                    }
                }
            }

            public void AddQualityWeightModifier(SimEngine.HitQualityTypes qualityType, int modifierVal)
            {
                // The quality type is cast to an index, so its enum value must be 0, 1 or 2.
                _qualityWeightModifiers[(int) qualityType] += modifierVal;
                _qualityWeightModifiersTotal += modifierVal;
            }
            
            public void AddResultWeightModifier(SimEngine.HitQualityTypes qualityType, SimEngine.HitResultType hitType, int modifierVal)
            {
                // The result type indexes the list of the given quality, so it must lie within
                // that list's length.
                _resultWeightModifiers[(int) qualityType][(int) hitType] += modifierVal;
                _resultWeightModifiersTotal[(int) qualityType] += modifierVal;
            }

            public SimEngine.HitResultType GetHitResult()
            {
                // The roll covers 1 up to base total plus modifier total.
                var rand = UnityEngine.Random.Range(0, _qualityWeightsTotal + _qualityWeightModifiersTotal) + 1;
                if (SimEngineHitTable.LogHitResultData)
                {
                    SimEngine.SimLog += "@@@ Quality random between 1 and " + (_qualityWeightsTotal + _qualityWeightModifiersTotal) + " (WeightsTotal: " + _qualityWeightsTotal + " - ModifiersTotal: " + _qualityWeightModifiersTotal + ") - " + rand + " rolled\n";
                }
                
                //find out what type of hit happened
                var hitQualityIndex = -1;
                // Each weight is subtracted from the roll until it reaches zero or below. For
                // example, weights 50/30/20 with +10 on good give a range of 100+10. A roll of 85
                // goes to 35, then 5, then -25, so good is chosen.
                for (int i = 0; i < 3; i++)
                {
                    var weight = _qualityWeights[i] + _qualityWeightModifiers[i];
                    // A negative modifier can push an entry below zero; clamping stops that entry
                    // from adding back to the roll. The uncapped total still shrinks the roll
                    // range.
                    if (weight < 0)
                    {
                        weight = 0;
                    }

                    rand -= weight;
                    if (SimEngineHitTable.LogHitResultData)
                    {
                        SimEngine.SimLog += "@@@ " + (SimEngine.HitQualityTypes) i + " Total: " + weight +
                                            " (weight: " + _qualityWeights[i] + " modifier: " + _qualityWeightModifiers[i] +
                                            ")\n";
                    }
                    
                    if (rand <= 0)
                    {
                        hitQualityIndex = i;
                        break;
                    }
                }
                
                // Reached only when no entry brings the roll to zero; poor is then used so the
                // second roll still has a bucket.
                if (hitQualityIndex == -1)
                {
                    hitQualityIndex = (int) SimEngine.HitQualityTypes.Poor;
                    
                    if (SimEngineHitTable.LogHitResultData)
                    {
                        SimEngine.SimLog += "@@@ Failed to determine sim hit quality! Defaulting to " + (SimEngine.HitQualityTypes) hitQualityIndex + "\n";
                    }                    
                }

                if (SimEngineHitTable.LogHitResultData)
                {
                    SimEngine.SimLog += "@@@ Quality result is " + (SimEngine.HitQualityTypes) hitQualityIndex + "\n";
                }

                // The second roll uses only the totals of the chosen quality, so modifiers on
                // other qualities have no effect here.
                rand = UnityEngine.Random.Range(0, _resultWeightsTotal[hitQualityIndex] + _resultWeightModifiersTotal[hitQualityIndex]) + 1;
                var hitResult = SimEngine.HitResultType.Invalid;
                if (SimEngineHitTable.LogHitResultData)
                {
                    SimEngine.SimLog += "@@@ Result random between 1 and " + (_resultWeightsTotal[hitQualityIndex]  + _resultWeightModifiersTotal[hitQualityIndex]) + " (WeightsTotal: " + _resultWeightsTotal[hitQualityIndex] + " - ModifiersTotal: " + _resultWeightModifiersTotal[hitQualityIndex] + ") - " + rand + " rolled\n";
                }
                
                // Walks the chosen result list the same way as the quality loop, with negative
                // weights clamped to zero again.
                for (var i = 0; i < _resultWeights[hitQualityIndex].Length; i++)
                {
                    var weight = _resultWeights[hitQualityIndex][i] + _resultWeightModifiers[hitQualityIndex][i];
                    if (weight < 0)
                    {
                        weight = 0;
                    }

                    rand -= weight;
                    if (SimEngineHitTable.LogHitResultData)
                    {
                        SimEngine.SimLog += "@@@ " + (SimEngine.HitResultType) i + " Total: " + weight + " (weight: " + _resultWeights[hitQualityIndex][i] + " modifier: " + _resultWeightModifiers[hitQualityIndex][i] +")\n";
                    }
                    
                    if (rand <= 0)
                    {
                        // The loop index is cast straight to HitResultType, which is why the list
                        // order must follow the enum.
                        hitResult = (SimEngine.HitResultType) i;
                        break;
                    }
                }

                if (SimEngineHitTable.LogHitResultData)
                {
                    SimEngine.SimLog += "@@@ Selected hit result is: " + hitResult + "\n";
                }

                // Stays Invalid if no result weight brings the roll to zero.
                return hitResult;
            }
        }

        /// <summary>
        /// Pairs the runners and no-runners tables for one side, either batter or pitcher.
        /// </summary>
        private class HitTableWinner
        {
            private HitTableBaseStats _runners;
            private HitTableBaseStats _noRunners;

            public HitTableWinner(SimDataContext simData, bool isBatter)
            {
                _runners = new HitTableBaseStats(simData, isBatter, true);
                _noRunners = new HitTableBaseStats(simData, isBatter, false);
            }

            public SimEngine.HitResultType GetHitResult(bool runnersOnBase)
            {
                // Only one table is rolled per call, chosen by the current base state.
                return runnersOnBase ? _runners.GetHitResult() : _noRunners.GetHitResult();
            }
            
            public void AddQualityWeightModifier(SimEngine.HitQualityTypes qualityType, int modifierVal)
            {
                _runners.AddQualityWeightModifier(qualityType, modifierVal);
                _noRunners.AddQualityWeightModifier(qualityType, modifierVal);
            }
            
            public void ClearWeightModifiers()
            {
                // Both base-state tables are reset, matching how modifiers are added to both.
                _runners.ResetModifiers();
                _noRunners.ResetModifiers();
            }
            
            public void AddResultWeightModifier(SimEngine.HitQualityTypes qualityType, SimEngine.HitResultType hitType, int modifierVal)
            {
                _runners.AddResultWeightModifier(qualityType, hitType, modifierVal);
                _noRunners.AddResultWeightModifier(qualityType, hitType, modifierVal);
            }
        }
    }
}
