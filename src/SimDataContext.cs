/*
 * Serves as a Unity asset that stores tuning values for the simulation, grouped as debug display
 * switches, outcome chances and limits, and weight tables with fixed stats. Every value is a
 * serialized private field behind a public get/set property, so Unity saves and loads the fields
 * while other code reads and writes through the properties. The only property with logic is
 * ShowDebugSimInfo, whose setter clears all seven display flags when it is set to false. The class
 * has no methods of its own, and call order matters only in that turning debug off wipes the
 * display flags.
 */
using System.Collections.Generic;
using UnityEngine;
using Game;

/*
WEIGHTS:
Group, AKA What's On Base?, SSS, SBS, BSS, BBS
Type, Pitch Type, FSC, CT, CB
PType, Pitch Result, BB, K, W, L, LO, F, SF, PO, D, Ti, HR, X
*/
public class SimDataContext : UnityEngine.ScriptableObject {
    #region Sim Displaying Data

    /// <summary>
    /// Master debug switch. The cascade to the seven flags below lives in the ShowDebugSimInfo
    /// setter, not in this field, so a value written straight into the field, as Unity's Inspector
    /// and deserialization do, leaves those flags as they were.
    /// </summary>
    [SerializeField]
    bool _showDebugSimInfo;
    /// <summary>
    /// This and the other display flags default to false and do not depend on each other. The only
    /// code here that changes them as a group is ShowDebugSimInfo being set to false.
    /// </summary>
    [SerializeField]
    bool _displaySimGameResults;
    [SerializeField]
    bool _displaySimPitcherSubInfo;
    [SerializeField]
    bool _displaySimPitcherSubSelectInfo;
    [SerializeField]
    bool _displaySimGameState;
    [SerializeField]
    bool _displaySimHitResultInfo;
    [SerializeField]
    bool _displaySimStealInfo;
    [SerializeField]
    bool _displaySimAdvanceRunnerInfo;
    /// <summary>
    /// Has no initializer here, so its contents come from the serialized asset. Nothing in this
    /// class checks the list's count, order or values.
    /// </summary>
    [SerializeField]
    List<float> _staminaFilterThresholds;
    /// <summary>
    /// Has no default here, so it is 0 until the asset supplies a value. The same holds for the
    /// multiplier below it.
    /// </summary>
    [SerializeField]
    float _pitcherSubInningsRemainingCheck;
    [SerializeField]
    float _pitcherSubLosingRunsMultiplier;
    /// <summary>
    /// The property for this list, like the one for the list below, returns this same instance, so
    /// adding or removing items through it changes the asset's stored data.
    /// </summary>
    [SerializeField]
    List<StaminaSubThreshold> _staminaSubThresholds;
    [SerializeField]
    List<RunsAllowedThreshold> _runsAllowedThresholds;

    /// <summary>
    /// Setting this to true only sets the master flag and switches no display flag back on. After
    /// an off-then-on sequence, each flag that should show has to be set again.
    /// </summary>
    public bool ShowDebugSimInfo {
        get { return _showDebugSimInfo; }
        set {
            _showDebugSimInfo = value;
            // Only the false branch has side effects, clearing all seven display flags together.
            // For example, DisplaySimStealInfo reads false right after ShowDebugSimInfo = false,
            // even if it was true before.
            if (!_showDebugSimInfo) {
                _displaySimGameResults = false;
                _displaySimPitcherSubInfo = false;
                _displaySimGameState = false;
                _displaySimStealInfo = false;
                _displaySimHitResultInfo = false;
                _displaySimAdvanceRunnerInfo = false;
                _displaySimPitcherSubSelectInfo = false;
            }
        }
    }

    /// <summary>
    /// A plain pass-through. Setting this to true neither checks nor sets ShowDebugSimInfo, so a
    /// display flag can be true while the master switch is false, until the master is next set to
    /// false.
    /// </summary>
    public bool DisplaySimGameResults {
        get { return _displaySimGameResults; }
        set { _displaySimGameResults = value; }
    }

    public bool DisplaySimPitcherSubInfo {
        get { return _displaySimPitcherSubInfo; }
        set { _displaySimPitcherSubInfo = value; }
    }

    public bool DisplaySimPitcherSubSelectInfo {
        get { return _displaySimPitcherSubSelectInfo; }
        set { _displaySimPitcherSubSelectInfo = value; }
    }

    public bool DisplayGameState {
        get { return _displaySimGameState; }
        set { _displaySimGameState = value; }
    }

    public bool DisplaySimHitResultInfo {
        get { return _displaySimHitResultInfo; }
        set { _displaySimHitResultInfo = value; }
    }

    public bool DisplaySimStealInfo {
        get { return _displaySimStealInfo; }
        set { _displaySimStealInfo = value; }
    }

    public bool DisplaySimAdvanceRunnerInfo {
        get { return _displaySimAdvanceRunnerInfo; }
        set { _displaySimAdvanceRunnerInfo = value; }
    }

    #endregion

    #region Sim Outcome Data

    /// <summary>
    /// Defaults in this block are whole numbers such as 5, 55 and 25, while the AggregatePercent
    /// fields further down hold fractions such as 0.25. Both families carry Percent in their names,
    /// so check which scale a reader expects before editing either.
    /// </summary>
    [SerializeField]
    float _errorChancePercent = 5f;
    /// <summary>
    /// The steal thresholds (95, 75, 60) descend and pair by suffix with the attempt percents (55,
    /// 30, 10), so with the defaults a higher threshold goes with a higher attempt value. Nothing
    /// here keeps that ordering if either set is edited.
    /// </summary>
    [SerializeField]
    int _stealAttributeThreshold1 = 95;
    [SerializeField]
    int _stealAttributeThreshold2 = 75;
    [SerializeField]
    int _stealAttributeThreshold3 = 60;
    [SerializeField]
    float _stealAttemptPercent1 = 55f;
    [SerializeField]
    float _stealAttemptPercent2 = 30f;
    [SerializeField]
    float _stealAttemptPercent3 = 10f;
    /// <summary>
    /// Success is a single value, while attempts come in three tiers. The advance pair below
    /// follows a one-attempt, one-success pattern with defaults 5 and 25.
    /// </summary>
    [SerializeField]
    float _stealSuccessPercent = 25f;
    [SerializeField]
    float _advanceAttemptPercent = 5f;
    [SerializeField]
    float _advanceSuccessPercent = 25f;
    /// <summary>
    /// Defaults to true and is the only on/off switch in the outcome block.
    /// </summary>
    [SerializeField]
    bool _canBatterAdvance = true;
    /// <summary>
    /// Defaults to 3. Nothing here stops it being set to 0 or a negative number, so readers must
    /// cope with those values.
    /// </summary>
    [SerializeField]
    int _maxPitcherSubsPerGame = 3;
    /// <summary>
    /// Defaults to 3 here and 5 for the weight change below. This class only stores the two numbers
    /// and applies neither.
    /// </summary>
    [SerializeField]
    int _atBatsBeforeWeightChange = 3;
    [SerializeField]
    int _pitcherWeightChange = 5;
    /// <summary>
    /// MinAvgPitchCount (3) and MaxAvgPitchCount (5) are independent fields, and no setter keeps
    /// min at or below max. A caller assigning both must choose values that keep that relation.
    /// </summary>
    [SerializeField]
    int _minAvgPitchCount = 3;
    [SerializeField]
    int _maxAvgPitchCount = 5;
    /// <summary>
    /// Defaults to 9, and its property passes values through with no bounds check.
    /// </summary>
    [SerializeField]
    int _maxHitsPerInning = 9;

    // Basics
    public float ErrorChancePercent {
        get { return _errorChancePercent; }
        set { _errorChancePercent = value; }
    }
    public int StealAttributeThreshold1 {
        get { return _stealAttributeThreshold1; }
        set { _stealAttributeThreshold1 = value; }
    }
    public int StealAttributeThreshold2 {
        get { return _stealAttributeThreshold2; }
        set { _stealAttributeThreshold2 = value; }
    }
    public int StealAttributeThreshold3 {
        get { return _stealAttributeThreshold3; }
        set { _stealAttributeThreshold3 = value; }
    }
    public float StealAttemptPercent1 {
        get { return _stealAttemptPercent1; }
        set { _stealAttemptPercent1 = value; }
    }
    public float StealAttemptPercent2 {
        get { return _stealAttemptPercent2; }
        set { _stealAttemptPercent2 = value; }
    }
    public float StealAttemptPercent3 {
        get { return _stealAttemptPercent3; }
        set { _stealAttemptPercent3 = value; }
    }
    public float StealSuccessPercent {
        get { return _stealSuccessPercent; }
        set { _stealSuccessPercent = value; }
    }
    public float AdvanceAttemptPercent {
        get { return _advanceAttemptPercent; }
        set { _advanceAttemptPercent = value; }
    }
    public float AdvanceSuccessPercent {
        get { return _advanceSuccessPercent; }
        set { _advanceSuccessPercent = value; }
    }
    public bool CanBatterAdvance {
        get { return _canBatterAdvance; }
        set { _canBatterAdvance = value; }
    }
    public int MaxPitcherSubsPerGame {
        get { return _maxPitcherSubsPerGame; }
        set { _maxPitcherSubsPerGame = value; }
    }

    // Pitch count
    public int AtBatsBeforeWeightChange {
        get { return _atBatsBeforeWeightChange; }
        set { _atBatsBeforeWeightChange = value; }
    }
    public int PitcherWeightChange {
        get { return _pitcherWeightChange; }
        set { _pitcherWeightChange = value; }
    }
    public int MinAvgPitchCount {
        get { return _minAvgPitchCount; }
        set { _minAvgPitchCount = value; }
    }
    public int MaxAvgPitchCount {
        get { return _maxAvgPitchCount; }
        set { _maxAvgPitchCount = value; }
    }

    // Max Hits per Inning
    public int MaxHitsPerInning {
        get { return _maxHitsPerInning; }
        set { _maxHitsPerInning = value; }
    }

    // Pitcher Substitutions
    public List<float> StaminaFilterThresholds {
        get { return _staminaFilterThresholds; }
        set { _staminaFilterThresholds = value; }
    }
    public float PitcherSubInningsRemainingCheck {
        get { return _pitcherSubInningsRemainingCheck; }
        set { _pitcherSubInningsRemainingCheck = value; }
    }
    public float PitcherSubLosingRunsMultiplier {
        get { return _pitcherSubLosingRunsMultiplier; }
        set { _pitcherSubLosingRunsMultiplier = value; }
    }
    /// <summary>
    /// Returns the stored list itself, not a copy, and the setter replaces the reference as given,
    /// including with null.
    /// </summary>
    public List<StaminaSubThreshold> StaminaSubThresholds {
        get { return _staminaSubThresholds; }
        set { _staminaSubThresholds = value; }
    }
    public List<RunsAllowedThreshold> RunsAllowedThresholds {
        get { return _runsAllowedThresholds; }
        set { _runsAllowedThresholds = value; }
    }
    #endregion

    #region Sim Weight Data

    /// <summary>
    /// The weight block opens with a switch that defaults to true, followed by fixed stat values:
    /// 60 for pitcher stamina, 86 for pitcher hit check, and 75 for each of the four batter stats.
    /// </summary>
    [SerializeField]
    bool _useDebugStats = true;
    [SerializeField]
    int _pitcherStaminaStat = 60;
    [SerializeField]
    int _pitcherHitCheckStat = 86;
    [SerializeField]
    int _batterHitCheckStat = 75;
    [SerializeField]
    int _batterStealStat = 75;
    [SerializeField]
    int _batterPowerStat = 75;
    [SerializeField]
    int _batterSpeedStat = 75;
    /// <summary>
    /// Power thresholds 95, 85 and 75 line up by suffix with the double boosts (15, 10, 5) and the
    /// HR boosts (15, 10, 5). The speed set below repeats the same numbers for its double and
    /// triple boosts, so in every set tier 1 pairs the highest threshold with the largest boost.
    /// </summary>
    [SerializeField]
    float _batterPowerThreshold1 = 95f;
    [SerializeField]
    float _batterPowerThreshold2 = 85f;
    [SerializeField]
    float _batterPowerThreshold3 = 75f;
    [SerializeField]
    int _batterPowerDoubleBoost1 = 15;
    [SerializeField]
    int _batterPowerDoubleBoost2 = 10;
    [SerializeField]
    int _batterPowerDoubleBoost3 = 5;
    [SerializeField]
    int _batterPowerHRBoost1 = 15;
    [SerializeField]
    int _batterPowerHRBoost2 = 10;
    [SerializeField]
    int _batterPowerHRBoost3 = 5;
    [SerializeField]
    float _batterSpeedThreshold1 = 95f;
    [SerializeField]
    float _batterSpeedThreshold2 = 85f;
    [SerializeField]
    float _batterSpeedThreshold3 = 75f;
    [SerializeField]
    int _batterSpeedDoubleBoost1 = 15;
    [SerializeField]
    int _batterSpeedDoubleBoost2 = 10;
    [SerializeField]
    int _batterSpeedDoubleBoost3 = 5;
    [SerializeField]
    int _batterSpeedTripleBoost1 = 15;
    [SerializeField]
    int _batterSpeedTripleBoost2 = 10;
    [SerializeField]
    int _batterSpeedTripleBoost3 = 5;
    /// <summary>
    /// Defaults to 17. Because it is an int, a fractional average cannot be stored.
    /// </summary>
    [SerializeField]
    int _avgPitchesPerInning = 17;
    /// <summary>
    /// Each of the four 3-slot weight arrays defaults to 33, 33, 34, which totals 100. The last
    /// slot takes the extra 1 because 100 does not divide evenly by 3.
    /// </summary>
    [SerializeField]
    int[] _pitcherWithRunnersWeights = new int[3] {
        33, 33, 34
    };
    [SerializeField]
    int[] _pitcherNoRunnersWeights = new int[3] {
        33, 33, 34
    };
    [SerializeField]
    int[] _batterWithRunnersWeights = new int[3] {
        33, 33, 34
    };
    [SerializeField]
    int[] _batterNoRunnersWeights = new int[3] {
        33, 33, 34
    };
    /// <summary>
    /// A new int[12] with an initializer must list exactly 12 values or the code will not compile,
    /// so adding or removing a slot means changing the size as well. The "24,5" in this row is two
    /// separate elements.
    /// </summary>
    [SerializeField]
    int[] _pitcherWithRunnersPoorResults = new int[12] {
        // Poor hit check for Pitcher, K%, F%, BB%, HR%, W%, L%, LO, SF%, PO%, D%, T%, X%
        14, 5, 0, 0, 10, 15, 24,5, 0, 15, 10, 0
    };
    [SerializeField]
    int[] _pitcherWithRunnersOkResults = new int[12] {
        // Ok hit check for Pitcher, K%, F%, BB%, HR%, W%, L%, LO, SF%, PO%, D%, T%, X%
        9, 2, 0, 0, 15, 15, 15, 8, 0, 10, 20, 0
    };
    [SerializeField]
    int[] _pitcherWithRunnersGoodResults = new int[12] {
        // Good hit check for Pitcher, K%, F%, BB%, HR%, W%, L%, LO, SF%, PO%, D%, T%, X%
        0, 0, 0, 0, 20, 15, 10, 10, 0, 3, 30, 0
    };
    [SerializeField]
    int[] _pitcherNoRunnersPoorResults = new int[12] {
        // Poor hit check for Pitcher, K%, F%, BB%, HR%, W%, L%, LO, SF%, PO%, D%, T%, X%
        14, 5, 0, 0, 15, 20, 20, 0, 0, 15, 10, 0
    };
    [SerializeField]
    int[] _pitcherNoRunnersOkResults = new int[12] {
        // Ok hit check for Pitcher, K%, F%, BB%, HR%, W%, L%, LO, SF%, PO%, D%, T%, X%
        9, 2, 0, 0, 20, 20, 18, 0, 0, 10, 20, 0
    };
    [SerializeField]
    int[] _pitcherNoRunnersGoodResults = new int[12] {
        // Good hit check for Pitcher, K%, F%, BB%, HR%, W%, L%, LO, SF%, PO%, D%, T%, X%
        0, 0, 0, 0, 25, 20, 10, 0, 0, 3, 30, 0
    };
    /// <summary>
    /// The batter arrays label their first three slots BB, K, F, while the pitcher arrays above
    /// label them K, F, BB. The other nine labels are in the same order in both families, so the
    /// same index carries a different label depending on which family an array belongs to.
    /// </summary>
    [SerializeField]
    int[] _batterWithRunnersPoorResults = new int[12] {
        // Poor hit check for Batter, BB%, K%, F%, HR%, W%, L%, LO, SF%, PO%, D%, T%, X%
        64, 10, 0, 0, 5, 10, 5, 5, 0, 0, 0, 0
    };
    [SerializeField]
    int[] _batterWithRunnersOkResults = new int[12] {
        // Ok hit check for Batter, BB%, K%, F%, HR%, W%, L%, LO, SF%, PO%, D%, T%, X%
        54, 20, 0, 9, 5, 4, 5, 3, 0, 0, 0, 0
    };
    [SerializeField]
    int[] _batterWithRunnersGoodResults = new int[12] {
        // Good hit check for Batter, BB%, K%, F%, HR%, W%, L%, LO, SF%, PO%, D%, T%, X%
        50, 25, 2, 11, 3, 4, 5, 0, 0, 0, 0, 0
    };
    [SerializeField]
    int[] _batterNoRunnersPoorResults = new int[12] {
        // Poor hit check for Batter, BB%, K%, F%, HR%, W%, L%, LO, SF%, PO%, D%, T%, X%
        64, 10, 0, 0, 5, 10, 10, 0, 0, 0, 0, 0
    };
    [SerializeField]
    int[] _batterNoRunnersOkResults = new int[12] {
        // Ok hit check for Batter, BB%, K%, F%, HR%, W%, L%, LO, SF%, PO%, D%, T%, X%
        54, 20, 0, 9, 5, 4, 7, 0, 0, 0, 0, 0
    };
    [SerializeField]
    int[] _batterNoRunnersGoodResults = new int[12] {
        // Good hit check for Batter, BB%, K%, F%, HR%, W%, L%, LO, SF%, PO%, D%, T%, X%
        50, 25, 2, 11, 3, 4, 4, 0, 0, 0, 0, 0
    };
    /// <summary>
    /// The four batter aggregate fractions default to 0.11 + 0.11 + 0.11 + 0.67 = 1.00, and the
    /// four pitcher ones below to 4 × 0.25 = 1.00. No setter renormalises them, so changing one
    /// without adjusting the others moves its group's total away from 1.
    /// </summary>
    [SerializeField]
    float _batterPullAggregatePercent = 0.11f;
    [SerializeField]
    float _batterCenterAggregatePercent = 0.11f;
    [SerializeField]
    float _batterOppositeAggregatePercent = 0.11f;
    [SerializeField]
    float _batterContactAggregatePercent = 0.67f;
    [SerializeField]
    float _pitcherSpeedDiffAggregatePercent = 0.25f;
    [SerializeField]
    float _pitcherCurveAggregatePercent = 0.25f;
    [SerializeField]
    float _pitcherSinkAggregatePercent = 0.25f;
    [SerializeField]
    float _pitcherFastAggregatePercent = 0.25f;

    /// <summary>
    /// Like every property in this block, it passes the value straight through with no validation.
    /// </summary>
    public bool UseDebugStats {
        get { return _useDebugStats; }
        set { _useDebugStats = value; }
    }
    public int PitcherStaminaStat {
        get { return _pitcherStaminaStat; }
        set { _pitcherStaminaStat = value; }
    }
    public int PitcherHitCheckStat {
        get { return _pitcherHitCheckStat; }
        set { _pitcherHitCheckStat = value; }
    }
    public int BatterHitCheckStat {
        get { return _batterHitCheckStat; }
        set { _batterHitCheckStat = value; }
    }
    public int BatterStealStat {
        get { return _batterStealStat; }
        set { _batterStealStat = value; }
    }
    public int BatterPowerStat {
        get { return _batterPowerStat; }
        set { _batterPowerStat = value; }
    }
    public int BatterSpeedStat {
        get { return _batterSpeedStat; }
        set { _batterSpeedStat = value; }
    }
    public float BatterPowerThreshold1 {
        get { return _batterPowerThreshold1; }
        set { _batterPowerThreshold1 = value; }
    }
    public float BatterPowerThreshold2 {
        get { return _batterPowerThreshold2; }
        set { _batterPowerThreshold2 = value; }
    }
    public float BatterPowerThreshold3 {
        get { return _batterPowerThreshold3; }
        set { _batterPowerThreshold3 = value; }
    }
    public int BatterPowerDoubleBoost1 {
        get { return _batterPowerDoubleBoost1; }
        set { _batterPowerDoubleBoost1 = value; }
    }
    public int BatterPowerDoubleBoost2 {
        get { return _batterPowerDoubleBoost2; }
        set { _batterPowerDoubleBoost2 = value; }
    }
    public int BatterPowerDoubleBoost3 {
        get { return _batterPowerDoubleBoost3; }
        set { _batterPowerDoubleBoost3 = value; }
    }
    public int BatterPowerHRBoost1 {
        get { return _batterPowerHRBoost1; }
        set { _batterPowerHRBoost1 = value; }
    }
    public int BatterPowerHRBoost2 {
        get { return _batterPowerHRBoost2; }
        set { _batterPowerHRBoost2 = value; }
    }
    public int BatterPowerHRBoost3 {
        get { return _batterPowerHRBoost3; }
        set { _batterPowerHRBoost3 = value; }
    }
    public float BatterSpeedThreshold1 {
        get { return _batterSpeedThreshold1; }
        set { _batterSpeedThreshold1 = value; }
    }
    public float BatterSpeedThreshold2 {
        get { return _batterSpeedThreshold2; }
        set { _batterSpeedThreshold2 = value; }
    }
    public float BatterSpeedThreshold3 {
        get { return _batterSpeedThreshold3; }
        set { _batterSpeedThreshold3 = value; }
    }
    public int BatterSpeedDoubleBoost1 {
        get { return _batterSpeedDoubleBoost1; }
        set { _batterSpeedDoubleBoost1 = value; }
    }
    public int BatterSpeedDoubleBoost2 {
        get { return _batterSpeedDoubleBoost2; }
        set { _batterSpeedDoubleBoost2 = value; }
    }
    public int BatterSpeedDoubleBoost3 {
        get { return _batterSpeedDoubleBoost3; }
        set { _batterSpeedDoubleBoost3 = value; }
    }
    public int BatterSpeedTripleBoost1 {
        get { return _batterSpeedTripleBoost1; }
        set { _batterSpeedTripleBoost1 = value; }
    }
    public int BatterSpeedTripleBoost2 {
        get { return _batterSpeedTripleBoost2; }
        set { _batterSpeedTripleBoost2 = value; }
    }
    public int BatterSpeedTripleBoost3 {
        get { return _batterSpeedTripleBoost3; }
        set { _batterSpeedTripleBoost3 = value; }
    }
    public int AvgPitchesPerInning {
        get { return _avgPitchesPerInning; }
        set { _avgPitchesPerInning = value; }
    }
    /// <summary>
    /// Array properties return the stored array itself, so writing an element through the getter
    /// changes the asset's data in place. The setter replaces the reference without checking
    /// length, so an array of any size can be assigned here, even though the initializers use 3 or
    /// 12 slots.
    /// </summary>
    public int[] PitcherWithRunnersWeights {
        get { return _pitcherWithRunnersWeights; }
        set { _pitcherWithRunnersWeights = value; }
    }
    public int[] PitcherNoRunnersWeights {
        get { return _pitcherNoRunnersWeights; }
        set { _pitcherNoRunnersWeights = value; }
    }
    public int[] BatterWithRunnersWeights {
        get { return _batterWithRunnersWeights; }
        set { _batterWithRunnersWeights = value; }
    }
    public int[] BatterNoRunnersWeights {
        get { return _batterNoRunnersWeights; }
        set { _batterNoRunnersWeights = value; }
    }
    /// <summary>
    /// Like the weight arrays, this returns the live array, so two callers holding it see each
    /// other's element changes.
    /// </summary>
    public int[] PitcherWithRunnersPoorResults {
        get { return _pitcherWithRunnersPoorResults; }
        set { _pitcherWithRunnersPoorResults = value; }
    }
    public int[] PitcherWithRunnersOkResults {
        get { return _pitcherWithRunnersOkResults; }
        set { _pitcherWithRunnersOkResults = value; }
    }
    public int[] PitcherWithRunnersGoodResults {
        get { return _pitcherWithRunnersGoodResults; }
        set { _pitcherWithRunnersGoodResults = value; }
    }
    public int[] PitcherNoRunnersPoorResults {
        get { return _pitcherNoRunnersPoorResults; }
        set { _pitcherNoRunnersPoorResults = value; }
    }
    public int[] PitcherNoRunnersOkResults {
        get { return _pitcherNoRunnersOkResults; }
        set { _pitcherNoRunnersOkResults = value; }
    }
    public int[] PitcherNoRunnersGoodResults {
        get { return _pitcherNoRunnersGoodResults; }
        set { _pitcherNoRunnersGoodResults = value; }
    }
    public int[] BatterWithRunnersPoorResults {
        get { return _batterWithRunnersPoorResults; }
        set { _batterWithRunnersPoorResults = value; }
    }
    public int[] BatterWithRunnersOkResults {
        get { return _batterWithRunnersOkResults; }
        set { _batterWithRunnersOkResults = value; }
    }
    public int[] BatterWithRunnersGoodResults {
        get { return _batterWithRunnersGoodResults; }
        set { _batterWithRunnersGoodResults = value; }
    }
    public int[] BatterNoRunnersPoorResults {
        get { return _batterNoRunnersPoorResults; }
        set { _batterNoRunnersPoorResults = value; }
    }
    public int[] BatterNoRunnersOkResults {
        get { return _batterNoRunnersOkResults; }
        set { _batterNoRunnersOkResults = value; }
    }
    public int[] BatterNoRunnersGoodResults {
        get { return _batterNoRunnersGoodResults; }
        set { _batterNoRunnersGoodResults = value; }
    }
    public float BatterPullAggregatePercent {
        get { return _batterPullAggregatePercent; }
        set { _batterPullAggregatePercent = value; }
    }
    public float BatterCenterAggregatePercent {
        get { return _batterCenterAggregatePercent; }
        set { _batterCenterAggregatePercent = value; }
    }
    public float BatterOppositeAggregatePercent {
        get { return _batterOppositeAggregatePercent; }
        set { _batterOppositeAggregatePercent = value; }
    }
    public float BatterContactAggregatePercent {
        get { return _batterContactAggregatePercent; }
        set { _batterContactAggregatePercent = value; }
    }
    public float PitcherSpeedDiffAggregatePercent {
        get { return _pitcherSpeedDiffAggregatePercent; }
        set { _pitcherSpeedDiffAggregatePercent = value; }
    }
    public float PitcherCurveAggregatePercent {
        get { return _pitcherCurveAggregatePercent; }
        set { _pitcherCurveAggregatePercent = value; }
    }
    public float PitcherSinkAggregatePercent {
        get { return _pitcherSinkAggregatePercent; }
        set { _pitcherSinkAggregatePercent = value; }
    }
    public float PitcherFastAggregatePercent {
        get { return _pitcherFastAggregatePercent; }
        set { _pitcherFastAggregatePercent = value; }
    }
    #endregion
}
