/*
 * Plays out a whole game between two AI-controlled teams, one plate appearance at a time, then
 * writes the players' game stats back into franchise season storage or standalone postseason
 * storage. SimulateAiGame drives the run. It resets the shared hit table and scoreboard, sets up
 * pitchers and lineups, then loops until the game ends. Each pass of the loop checks for a pitcher
 * change, adds the current batter's power and speed boosts, draws a result from the hit table,
 * applies it to bases, outs and stats, and drains pitcher stamina through GetStaminaLoss. Tuning
 * values and debug switches are read mostly from one SimDataContext, and debug text for the whole
 * run piles up in the static SimLog string. The hit table and scoreboard must be prepared before
 * lineups are built, and UpdateFranchisePlayerStats runs only after SetPostGameStats has finished
 * the game's records.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;
using System.Linq;
using System.Diagnostics;

namespace Game
{
    /// <summary>
    /// Game state lives in the hit table and scoreboard, which are built once per instance and
    /// re-prepared at the start of each SimulateAiGame call, so one engine can simulate several
    /// games one after another.
    /// </summary>
    public class SimEngine 
    {
        #region Constants
        /// <summary>
        /// Static, so text from every SimEngine instance lands in the same string. SimulateAiGame
        /// empties it at the start of each game, and it keeps the last game's text afterwards. It
        /// grows by repeated concatenation whenever any display flag is on, even when it is never
        /// printed.
        /// </summary>
        public static string SimLog = String.Empty;
        /// <summary>
        /// Count comes after the real values, so its value equals their number, here 2.
        /// </summary>
        public enum HitCheckCategories
        {
            HitInfoNoRunners,
            HitInfoWithRunners,

            Count
        };

        /// <summary>
        /// As with the other enums, Count equals the number of real values and is not a side
        /// itself.
        /// </summary>
        public enum HitCheckWinner
        {
            Pitcher,
            Batter,

            Count
        };
  
        /// <summary>
        /// Tiers of contact quality. The batter power and speed boosts go to all three tiers, while
        /// the late-inning pitcher change only lowers Poor and Okay.
        /// </summary>
        public enum HitQualityTypes
        {
            Poor,
            Okay,
            Good,

            Count
        };

        /// <summary>
        /// Invalid (-1) marks a plate appearance with no result, which happens when the steal check
        /// ends the inning before the pitch; SimulateAiGame then charges no stamina. The real
        /// results start at 0, and Count equals their number.
        /// </summary>
        public enum HitResultType
        {
            Invalid = -1,
            Single,
            Double,
            Triple,
            HomeRun,
            FoulOut,
            FlyOut,
            LineOut,
            DoublePlay,
            TriplePlay,
            Walk,
            StrikeOut,
            Out,

            Count
        };
        #endregion // Constants

        /// <summary>
        /// Copied from the sim data at the start of each game. When true, fixed debug values
        /// replace player ratings for the hit check, the power and speed tiers, and pitcher
        /// stamina.
        /// </summary>
        private bool _useDebugStats;
        private SimDataContext _simData;
        /// <summary>
        /// Picks each plate appearance's result from weighted tables. Modifiers added to it stay
        /// until a ClearWeightModifiers call removes them.
        /// </summary>
        private SimEngineHitTable _hitTable;
        /// <summary>
        /// Holds bases, outs, innings, lineups and the per-game stat records for both teams, and is
        /// the source of the current batter and pitcher.
        /// </summary>
        private SimScoreboard _scoreboard;

        #region Methods

        /// <summary>
        /// Only builds the helpers. No team data is loaded here; that waits for PrepareForGame and
        /// InitLineups inside SimulateAiGame.
        /// </summary>
        public SimEngine()
        {
            _simData = ManagerSingleton<GlobalData>.Instance.SimDataContext;
            _hitTable = new SimEngineHitTable();
            _scoreboard = new SimScoreboard(_simData);
        }

        /// <summary>
        /// Runs one full game and returns the final score with the home score first. After the
        /// loop, stamina is reset for 16-player rosters, game stats are merged into the storage for
        /// the current mode, and optional debug tables are written to SimLog.
        /// </summary>
        public LWGameScore SimulateAiGame(eTeam homeTeam, eTeam awayTeam, eRosterType rosterType)
        {
            // Stays null unless ShowDebugSimInfo is on, which is why the timing line near the end
            // checks for null before stopping it.
            Stopwatch timer = null;
            SimLog = String.Empty;
            _useDebugStats = _simData.UseDebugStats;
            // Both helpers are reset before PreparePitchers and InitLineups write pitchers, lineup
            // cards and stat records into the scoreboard, so nothing from an earlier game carries
            // over.
            _hitTable.PrepareForGame(_simData);
            _scoreboard.PrepareForGame(homeTeam, awayTeam);

            if (_simData.ShowDebugSimInfo)
            {
                SimLog += "========================== START OF SIMULATION ==========================\n";
                SimLog += "@@@ Home: " + ManagerSingleton<SimulationDataManager>.Instance.GetCYVERATeamInfo(homeTeam).Abbreviation + " Away: " + ManagerSingleton<SimulationDataManager>.Instance.GetCYVERATeamInfo(awayTeam).Abbreviation  + "\n";
                timer = new Stopwatch();
                timer.Start();
            }

            // Runs before InitLineups, which picks each team's starter from the scoreboard's
            // HomePitcherList and AwayPitcherList.
            _scoreboard.PreparePitchers(rosterType, TeamSide.Home);
            _scoreboard.PreparePitchers(rosterType, TeamSide.Away);
            InitLineups(homeTeam, awayTeam, rosterType);

            if (_simData.DisplaySimPitcherSubInfo)
            {
                LineupCard homeLineup = _scoreboard.LineupCards[(int)TeamSide.Home];
                // The last entry in UsedPitchers is the pitcher most recently put in. Right after
                // InitLineups that is the starter, whose loaded stamina is logged.
                PlayerData pitcherData = homeLineup.UsedPitchers[homeLineup.UsedPitchers.Count - 1].PlayerData;
                SimLog += "@@@ Home pitcher starting stamina: " + _scoreboard.TeamPlayerGameStats[(int)TeamSide.Home].GetPlayerStatsRecord(pitcherData.Id).SavedStamina + "\n";

                LineupCard awayLineup = _scoreboard.LineupCards[(int)TeamSide.Away];
                pitcherData = awayLineup.UsedPitchers[awayLineup.UsedPitchers.Count - 1].PlayerData;
                SimLog += "@@@ Away pitcher starting stamina: " + _scoreboard.TeamPlayerGameStats[(int)TeamSide.Away].GetPlayerStatsRecord(pitcherData.Id).SavedStamina + "\n";
            }

            bool gameIsOver = false;
            while (!gameIsOver)
            {
                if (_simData.DisplayGameState)
                {
                    SimLog += "=== BEGIN AT BAT ===\n";
                }

                // Batter and pitcher are read before any pitching change, so the change branch
                // below has to read the pitcher again.
                SimScoreboard.SimPlayerInfo batter = _scoreboard.GetCurrentBatter();
                SimScoreboard.SimPlayerInfo pitcher = _scoreboard.GetCurrentPitcher();

                bool needsPitcherSub = false;
                // A closer change, when due, takes priority and skips the stamina check entirely
                // for this plate appearance.
                if (_scoreboard.ShouldSubForCloser())
                {
                    if (_simData.DisplaySimPitcherSubInfo)
                    {
                        SimLog += "@@@ Subbing in the closer\n";
                    }
                    _scoreboard.SubInCloser();
                    needsPitcherSub = true;
                }

                if (!needsPitcherSub)
                {
                    // Only the last entry of StaminaSubThresholds is used here, and it must exist
                    // because index Count - 1 is read. It sets the stamina level below which
                    // PitcherStaminaSubCheck is even consulted.
                    int numSubThresholds = _simData.StaminaSubThresholds.Count;
                    float staminaCheckVal;
                    if (_useDebugStats)
                    {
                        staminaCheckVal = (float)_simData.PitcherStaminaStat * (_simData.StaminaSubThresholds[numSubThresholds - 1].StaminaPercentOfMax / 100.0f);
                    }
                    else
                    {
                        // Example: MaxStamina 80 and a last threshold of 25 percent give a check
                        // value of 20. In debug mode PitcherStaminaStat stands in for the maximum,
                        // so 100 and 30 percent give 30.
                        staminaCheckVal = pitcher._stats.MaxStamina * (_simData.StaminaSubThresholds[numSubThresholds - 1].StaminaPercentOfMax / 100.0f);
                    }

                    if (_simData.DisplaySimPitcherSubInfo)
                    {
                        SimLog += "@@@ Pitcher stamina check: checkVal: " + staminaCheckVal + " pitcherStamina: " + pitcher._stats.SavedStamina + "\n";
                    }
                    // Reaching the check value does not force a change by itself.
                    // PitcherStaminaSubCheck makes the final call, and its result alone decides
                    // needsPitcherSub.
                    if (pitcher._stats.SavedStamina <= staminaCheckVal)
                    {
                        needsPitcherSub = _scoreboard.PitcherStaminaSubCheck();
                        if (_simData.DisplaySimPitcherSubInfo)
                        {
                            SimLog += "@@@ Pitcher stamina sub result: " + needsPitcherSub + "\n";
                        }
                    }
                }

                // Runs after either kind of change. The pitcher is read again because the change
                // replaced the current pitcher, so the games stat, debug stamina and stamina loss
                // below all go to the new pitcher.
                if (needsPitcherSub)
                {
                    // Mark changed pitchers as having thrown a game. Set their first stat if team doesn't use a DH.
                    pitcher = _scoreboard.GetCurrentPitcher();
                    pitcher._stats.SetPlayerStat(PlayerStats.eStats.PitcherGames, PlayerStats.eStatUpdateMode.eSimulated, 1);
                    // The home team's DH setting decides this for both sides, the same flag
                    // InitLineups uses for both lineups. Without a DH, the new pitcher is also
                    // marked as having played a game as a batter.
                    bool teamUsesDh = ManagerSingleton<SimulationDataManager>.Instance.GetCYVERATeamInfo(homeTeam).UsesDH;
                    if (teamUsesDh == false)
                    {
                        pitcher._stats.SetPlayerStat(PlayerStats.eStats.FirstStat, PlayerStats.eStatUpdateMode.eSimulated, 1);
                    }

                    // Apply debug stat settings for new pitcher
                    if (_useDebugStats)
                    {
                        // In debug mode every incoming pitcher starts with the same fixed stamina,
                        // just like the starters in InitLineups.
                        pitcher._stats.SavedStamina = _simData.PitcherStaminaStat;
                    }

                    if (_simData.DisplaySimPitcherSubInfo)
                    {
                        List<LineupCard.PitcherEntry> pitchers = _scoreboard.LineupCards[(int)_scoreboard.GetDefenseSide()].UsedPitchers;

                        string pitcherTier = "";
                        // The log labels the change Starter when exactly two pitchers have been
                        // used by the defense and Reliever for any other count.
                        if (pitchers.Count == 2)
                        {
                            pitcherTier = "Starter";
                        }
                        else
                        {
                            pitcherTier = "Reliever";
                        }

                        SimLog += "@@@ " + pitcherTier + " subbed at " + _scoreboard.InningSide + " of the " + _scoreboard.Inning + " - " + pitcher._playerData.FirstName + " " + pitcher._playerData.LastName + ". Starting stamina is: " + pitcher._stats.SavedStamina + "\n";
                    }
                }

                // Stays Invalid if the steal check below ends the inning. The switch then does
                // nothing, and no stamina is charged.
                HitResultType hitResult = HitResultType.Invalid;
                // Caps hits per half-inning. With MaxHitsPerInning 4, once four hits are in, each
                // later plate appearance in that half is an out with no steal check and no hit
                // check.
                if (_scoreboard.HitsThisInning >= _simData.MaxHitsPerInning)
                {
                    hitResult = HitResultType.Out;
                    if (_simData.DisplaySimHitResultInfo)
                    {
                        SimLog += "@@@ Forced hitResult to out (Num hits this inning: " + _scoreboard.HitsThisInning + " max hits per inning checkVal: " + _simData.MaxHitsPerInning + ")\n";
                    }
                }
                else
                {
                    // Check to see if a base runner steals a base. If the inning is over, break out of the loop after the current pitch is thrown
                    _scoreboard.StealBaseCheck();
                    // A caught stealing can make the last out. Checking here stops a hit check
                    // from being made for an inning that has already ended.
                    if (!_scoreboard.IsInningOver())
                    {
                        if (_simData.DisplaySimHitResultInfo)
                        {
                            SimLog += "@@@ Hit check players - Batter: " + batter._playerData.FirstName + " " + batter._playerData.LastName + " Pitcher: " + pitcher._playerData.FirstName + " " + pitcher._playerData.LastName + "\n";
                        }

                        // Apply a weight modifier to the pitcher hit quality once enough at bats have happened this inning
                        if (_scoreboard.AtBatsThisInning >= _simData.AtBatsBeforeWeightChange)
                        {
                            if (_simData.DisplaySimHitResultInfo)
                            {
                                SimLog += "@@@ Modified pitcher poor/okay weights by: " + -_simData.PitcherWeightChange + " (AB's this inning: " + _scoreboard.AtBatsThisInning + " AB's before change: " + _simData.AtBatsBeforeWeightChange + ")\n";
                            }

                            // These pitcher-side modifiers are added with false as the first
                            // argument, while the batter boosts use true. The clear after the hit
                            // check passes (true, false) and the side change passes (true, true).
                            // If those flags select which group is cleared, these reductions stack
                            // on each further at bat until the sides change.
                            _hitTable.AddQualityWeightModifier(false, HitQualityTypes.Poor, -_simData.PitcherWeightChange);
                            _hitTable.AddQualityWeightModifier(false, HitQualityTypes.Okay, -_simData.PitcherWeightChange);
                        }

                        // Adds the current batter's double, triple and home run boosts for this
                        // hit check only. The clear right after GetHitResult is made with the same
                        // first flag these adds use.
                        DetermineBatterPowerModifiers();
                        DetermineBatterSpeedModifiers();

                        // Determine hit check values
                        int batterPower = 0;
                        int pitcherDifficulty = 0;

                        // Debug mode replaces both ratings with fixed values, so every matchup
                        // draws from the same adjusted table.
                        if (_useDebugStats)
                        {
                            batterPower = _simData.BatterHitCheckStat;
                            pitcherDifficulty = _simData.PitcherHitCheckStat;
                        }
                        else
                        {
                            // A weighted sum of pull, center and opposite power plus contact,
                            // truncated to an int. With ratings 70, 60, 50 and 80 and weights 0.3,
                            // 0.3, 0.2 and 0.2 it gives 21 + 18 + 10 + 16 = 65.
                            batterPower = (int)(batter._playerData.BattingStats.GetStat(eStats.Pwr_Pull, true) * _simData.BatterPullAggregatePercent +
                                        batter._playerData.BattingStats.GetStat(eStats.Pwr_Center, true) * _simData.BatterCenterAggregatePercent +
                                        batter._playerData.BattingStats.GetStat(eStats.Pwr_Opp, true) * _simData.BatterOppositeAggregatePercent +
                                        batter._playerData.BattingStats.GetStat(eStats.Contact, true) * _simData.BatterContactAggregatePercent);

                            // Same pattern for the pitcher, built from speed difference, curve,
                            // sink and average fastball speed. The weights are used as given and
                            // not normalised, so the two numbers only compare fairly if both
                            // weight sets are tuned together.
                            pitcherDifficulty = (int)(pitcher._playerData.PitchingStats.SpeedDiff * _simData.PitcherSpeedDiffAggregatePercent +
                                              pitcher._playerData.PitchingStats.Curve * _simData.PitcherCurveAggregatePercent +
                                              pitcher._playerData.PitchingStats.Sink *  _simData.PitcherSinkAggregatePercent +
                                              pitcher._playerData.PitchingStats.GetPitchAverageSpeed(PitchSpeedType.Fast) *  _simData.PitcherFastAggregatePercent);
                        }

                        if (_simData.DisplaySimHitResultInfo)
                        {
                            SimLog += "@@@ Hit check numbers - Batter: " + batterPower + " Pitcher: " + pitcherDifficulty + "\n";
                        }

                        hitResult = _hitTable.GetHitResult(batterPower, pitcherDifficulty, _scoreboard.AreRunnersOnBase());

                        // Clears with the first flag set, the flag the batter boosts were added
                        // with, before the next batter's boosts are added in the next pass.
                        _hitTable.ClearWeightModifiers(true, false);
                    }
                }

                // Every result except Invalid costs the pitcher stamina. That includes walks and
                // the outs forced by the hit cap.
                bool staminaAppliesToPitcher = true;
                // Rolled once per plate appearance whatever the result. Only singles, doubles and
                // triples use it, along with the runner advance check at the end of the loop.
                bool didErrorOccur = DidErrorOccur();

                switch (hitResult)
                {
                    case HitResultType.Invalid:
                        staminaAppliesToPitcher = false;
                        break;
                    // On an error the batter still reaches and advances one base, but ProcessHit
                    // gets false as its third argument, no hit is credited, and RecordError
                    // charges the fielding side. The at bat still counts for both players.
                    case HitResultType.Single:
                        // Handle base movement
                        _scoreboard.ProcessHit(GetNumBasesToAdvance(HitResultType.Single), true, !didErrorOccur);
                        _scoreboard.AtBatsThisInning += 1;

                        // Update Batter Stats
                        batter._stats.UpdatePlayerStat(PlayerStats.eStats.AtBats, PlayerStats.eStatUpdateMode.eSimulated, 1);

                        // Update Pitcher Stats
                        pitcher._stats.UpdatePlayerStat(PlayerStats.eStats.AtBatsAgainst, PlayerStats.eStatUpdateMode.eSimulated, 1);

                        if (!didErrorOccur)
                        {
                            // Update Batter stats
                            batter._stats.UpdatePlayerStat(PlayerStats.eStats.Hits, PlayerStats.eStatUpdateMode.eSimulated, 1);

                            // Update Pitcher Stats
                            pitcher._stats.UpdatePlayerStat(PlayerStats.eStats.HitsAgainst, PlayerStats.eStatUpdateMode.eSimulated, 1);
                        }
                        else
                        {
                            _scoreboard.RecordError();
                        }
                        break;
                    case HitResultType.Double:
                        // A clean double or triple moves everyone by the hit's full base count.
                        // With an error the same total distance is split into a single plus an
                        // error step made with false, the flag that marks the extra bases as
                        // coming from the error.
                        if (!didErrorOccur)
                        {
                            _scoreboard.ProcessHit(GetNumBasesToAdvance(HitResultType.Double), true, true);
                            batter._stats.UpdatePlayerStat(PlayerStats.eStats.Doubles, PlayerStats.eStatUpdateMode.eSimulated, 1);
                        }
                        else
                        {
                            // Runners advance as if it was a single, then every runner, the batter included, advances one more base on the error (no RBI, unearned).
                            _scoreboard.ProcessHit(GetNumBasesToAdvance(HitResultType.Single), true, true);
                            // Example: with a runner on first, the single step puts the batter on
                            // first and the runner on second, and the extra base then leaves them
                            // on second and third.
                            _scoreboard.AdvanceRunners(GetNumBasesToAdvance(HitResultType.Single), batter, false);
                            _scoreboard.RecordError();
                        }

                        _scoreboard.AtBatsThisInning += 1;

                        // Update Batter Stats
                        batter._stats.UpdatePlayerStat(PlayerStats.eStats.AtBats, PlayerStats.eStatUpdateMode.eSimulated, 1);
                        batter._stats.UpdatePlayerStat(PlayerStats.eStats.Hits, PlayerStats.eStatUpdateMode.eSimulated, 1);

                        // Update Pitcher Stats
                        pitcher._stats.UpdatePlayerStat(PlayerStats.eStats.AtBatsAgainst, PlayerStats.eStatUpdateMode.eSimulated, 1);
                        pitcher._stats.UpdatePlayerStat(PlayerStats.eStats.HitsAgainst, PlayerStats.eStatUpdateMode.eSimulated, 1);
                        break;
                    case HitResultType.Triple:
                        if (!didErrorOccur)
                        {
                            _scoreboard.ProcessHit(GetNumBasesToAdvance(HitResultType.Triple), true, true);
                            batter._stats.UpdatePlayerStat(PlayerStats.eStats.Triples, PlayerStats.eStatUpdateMode.eSimulated, 1);
                        }
                        else
                        {
                            // Runners advance as if it was a single, then every runner, the batter included, advances two more bases on the error (no RBI, unearned).
                            _scoreboard.ProcessHit(GetNumBasesToAdvance(HitResultType.Single), true, true);
                            // The error step here uses the Double value, 2 bases. A batter on
                            // first after the single step ends on third, and a runner on second
                            // scores.
                            _scoreboard.AdvanceRunners(GetNumBasesToAdvance(HitResultType.Double), batter, false);
                            _scoreboard.RecordError();
                        }
                        _scoreboard.AtBatsThisInning += 1;

                        // Update Batter Stats
                        batter._stats.UpdatePlayerStat(PlayerStats.eStats.AtBats, PlayerStats.eStatUpdateMode.eSimulated, 1);
                        batter._stats.UpdatePlayerStat(PlayerStats.eStats.Hits, PlayerStats.eStatUpdateMode.eSimulated, 1);

                        // Update Pitcher Stats
                        pitcher._stats.UpdatePlayerStat(PlayerStats.eStats.AtBatsAgainst, PlayerStats.eStatUpdateMode.eSimulated, 1);
                        pitcher._stats.UpdatePlayerStat(PlayerStats.eStats.HitsAgainst, PlayerStats.eStatUpdateMode.eSimulated, 1);
                        break;
                    case HitResultType.HomeRun:
                        // Capture the number of runs that are on base to plate, then clear the bases
                        int numRBI = _scoreboard.NumRunnersOnBase() + 1;
                        _scoreboard.ClearBases(true);
                        _scoreboard.UpdateScore(1);

                        // Update Batter Stats
                        batter._stats.UpdatePlayerStat(PlayerStats.eStats.RunsBattedIn, PlayerStats.eStatUpdateMode.eSimulated, numRBI);
                        batter._stats.UpdatePlayerStat(PlayerStats.eStats.Runs, PlayerStats.eStatUpdateMode.eSimulated, 1);

                        // Update Pitcher Stats
                        pitcher._stats.UpdatePlayerStat(PlayerStats.eStats.EarnedRuns, PlayerStats.eStatUpdateMode.eSimulated, 1);
                        pitcher._stats.UpdatePlayerStat(PlayerStats.eStats.RunsAgainst, PlayerStats.eStatUpdateMode.eSimulated, 1);

                        _scoreboard.AtBatsThisInning += 1;

                        // Update Batter Stats
                        batter._stats.UpdatePlayerStat(PlayerStats.eStats.AtBats, PlayerStats.eStatUpdateMode.eSimulated, 1);
                        batter._stats.UpdatePlayerStat(PlayerStats.eStats.Hits, PlayerStats.eStatUpdateMode.eSimulated, 1);
                        batter._stats.UpdatePlayerStat(PlayerStats.eStats.HomeRuns, PlayerStats.eStatUpdateMode.eSimulated, 1);

                        // Update Pitcher Stats
                        pitcher._stats.UpdatePlayerStat(PlayerStats.eStats.AtBatsAgainst, PlayerStats.eStatUpdateMode.eSimulated, 1);
                        pitcher._stats.UpdatePlayerStat(PlayerStats.eStats.HitsAgainst, PlayerStats.eStatUpdateMode.eSimulated, 1);
                        pitcher._stats.UpdatePlayerStat(PlayerStats.eStats.HomeRunsAgainst, PlayerStats.eStatUpdateMode.eSimulated, 1);
                        break;
                    // All four plain outs are handled the same way: one out, one at bat, and one
                    // out credited to the pitcher. The kind of out is not recorded.
                    case HitResultType.FoulOut:
                    case HitResultType.FlyOut:
                    case HitResultType.LineOut:
                    case HitResultType.Out:
                    {
                        _scoreboard.Outs++;
                        _scoreboard.AtBatsThisInning += 1;

                        // Update Batter Stats
                        batter._stats.UpdatePlayerStat(PlayerStats.eStats.AtBats, PlayerStats.eStatUpdateMode.eSimulated, 1);

                        // Update Pitcher stats
                        pitcher._stats.UpdatePlayerStat(PlayerStats.eStats.AtBatsAgainst, PlayerStats.eStatUpdateMode.eSimulated, 1);
                        pitcher._stats.UpdatePlayerStat(PlayerStats.eStats.OutsRecorded, PlayerStats.eStatUpdateMode.eSimulated, 1);
                    }
                    break;
                    // The at bat is charged first. How many outs follow depends on the outs
                    // already made and on the runners on base.
                    case HitResultType.DoublePlay:
                        {
                            _scoreboard.AtBatsThisInning += 1;

                            // Update Batter Stats
                            batter._stats.UpdatePlayerStat(PlayerStats.eStats.AtBats, PlayerStats.eStatUpdateMode.eSimulated, 1);

                            // Update Pitcher Stats
                            pitcher._stats.UpdatePlayerStat(PlayerStats.eStats.AtBatsAgainst, PlayerStats.eStatUpdateMode.eSimulated, 1);

                            int numRunnersOnBase = _scoreboard.NumRunnersOnBase();
                            // Ends the half-inning when the batter plus a runner can cover the
                            // outs still needed: with two outs the batter alone is enough, and
                            // with one out and any runner the batter and one runner are. The
                            // pitcher is credited only the missing outs, kOutPerInningSide minus
                            // the current Outs.
                            if (_scoreboard.Outs == 2 || (_scoreboard.Outs == 1 && numRunnersOnBase > 0))
                            {
                                pitcher._stats.UpdatePlayerStat(PlayerStats.eStats.OutsRecorded, PlayerStats.eStatUpdateMode.eSimulated, BallGameModel.kOutPerInningSide - _scoreboard.Outs);
                                _scoreboard.Outs = BallGameModel.kOutPerInningSide;
                            }
                            else if (numRunnersOnBase > 0)
                            {
                                // No outs and at least one runner: two outs are made. With one
                                // runner the bases are emptied; with more,
                                // RemoveRunnerForDoublePlay takes a runner off.
                                _scoreboard.Outs += 2;
                                pitcher._stats.UpdatePlayerStat(PlayerStats.eStats.OutsRecorded, PlayerStats.eStatUpdateMode.eSimulated, 2);

                                if (numRunnersOnBase == 1)
                                {
                                    _scoreboard.ClearBases(false);
                                }
                                else
                                {
                                    _scoreboard.RemoveRunnerForDoublePlay();
                                }
                            }
                            else
                            {
                                // With no runners on base, a double play result only puts out the
                                // batter.
                                _scoreboard.Outs++;
                                pitcher._stats.UpdatePlayerStat(PlayerStats.eStats.OutsRecorded, PlayerStats.eStatUpdateMode.eSimulated, 1);
                            }
                            break;
                        }
                    // Like the double play, the at bat is charged before the outs, and the out
                    // count depends on the base state.
                    case HitResultType.TriplePlay:
                        {
                            _scoreboard.AtBatsThisInning += 1;

                            // Update Batter Stats
                            batter._stats.UpdatePlayerStat(PlayerStats.eStats.AtBats, PlayerStats.eStatUpdateMode.eSimulated, 1);

                            // Update Pitcher Stats
                            pitcher._stats.UpdatePlayerStat(PlayerStats.eStats.AtBatsAgainst, PlayerStats.eStatUpdateMode.eSimulated, 1);
                            int numRunnersOnBase = _scoreboard.NumRunnersOnBase();
                            // If the batter plus every runner covers the outs still needed, the
                            // side is retired and the pitcher gets only the missing outs.
                            // Otherwise all of them are put out and the bases emptied; for
                            // example, no outs and one runner adds two outs.
                            if (numRunnersOnBase + _scoreboard.Outs + 1 >= BallGameModel.kOutPerInningSide)
                            {
                                pitcher._stats.UpdatePlayerStat(PlayerStats.eStats.OutsRecorded, PlayerStats.eStatUpdateMode.eSimulated, BallGameModel.kOutPerInningSide - _scoreboard.Outs);
                                _scoreboard.Outs = BallGameModel.kOutPerInningSide;
                            }
                            else
                            {
                                pitcher._stats.UpdatePlayerStat(PlayerStats.eStats.OutsRecorded, PlayerStats.eStatUpdateMode.eSimulated, 1 + numRunnersOnBase);
                                _scoreboard.Outs += (1 + numRunnersOnBase);
                                _scoreboard.ClearBases(false);
                            }      
                            break;
                        }
                    case HitResultType.Walk:
                        // The fourth argument is set only for walks. A walk adds neither AtBats
                        // nor AtBatsThisInning for anyone, so it does not move the pitcher weight
                        // change threshold.
                        _scoreboard.ProcessHit(GetNumBasesToAdvance(HitResultType.Walk), false, true, true);

                        // Update Batter Stats
                        batter._stats.UpdatePlayerStat(PlayerStats.eStats.Walks, PlayerStats.eStatUpdateMode.eSimulated, 1);

                        // Update Pitcher Stats
                        pitcher._stats.UpdatePlayerStat(PlayerStats.eStats.WalksAgainst, PlayerStats.eStatUpdateMode.eSimulated, 1);
                        break;
                    // One out, with AtBats and StrikeOuts for the batter and three stats for the
                    // pitcher, including one out recorded.
                    case HitResultType.StrikeOut:
                        _scoreboard.Outs++;
                        _scoreboard.AtBatsThisInning += 1;

                        // Update Batter Stats
                        batter._stats.UpdatePlayerStat(PlayerStats.eStats.AtBats, PlayerStats.eStatUpdateMode.eSimulated, 1);
                        batter._stats.UpdatePlayerStat(PlayerStats.eStats.StrikeOuts, PlayerStats.eStatUpdateMode.eSimulated, 1);

                        // Update Pitcher Stats
                        pitcher._stats.UpdatePlayerStat(PlayerStats.eStats.AtBatsAgainst, PlayerStats.eStatUpdateMode.eSimulated, 1);
                        pitcher._stats.UpdatePlayerStat(PlayerStats.eStats.StrikeOutsThrown, PlayerStats.eStatUpdateMode.eSimulated, 1);
                        pitcher._stats.UpdatePlayerStat(PlayerStats.eStats.OutsRecorded, PlayerStats.eStatUpdateMode.eSimulated, 1);
                        break;
                    // Reached only by values with no case above, such as Count. Nothing changes
                    // apart from the log line, yet stamina is still charged because
                    // staminaAppliesToPitcher stays true.
                    default:
                        if (_simData.DisplaySimHitResultInfo)
                        {
                            SimLog += "@@@ Unhandled hit result type: " + hitResult + "\n";
                        }
                        break;
                }

                // Penalize stamina
                if (staminaAppliesToPitcher)
                {
                    // Clamped at 0 so stamina never goes negative. With SavedStamina 2 and a loss
                    // of 3.5, the result is 0.
                    pitcher._stats.SavedStamina = Mathf.Max(pitcher._stats.SavedStamina - GetStaminaLoss(), 0.0f);
                    if (_simData.DisplaySimPitcherSubInfo)
                    {
                        SimLog += "@@@ Stamina loss - Pitcher: " + pitcher._playerData.FirstName + " " + pitcher._playerData.LastName + " Updated Stamina: " + pitcher._stats.SavedStamina + "\n";
                    }
                }

                // Cleanup
                if (_scoreboard.IsInningOver())
                {
                    // The inning may have ended on this plate appearance or earlier in the steal
                    // check. When the game goes on, all weight modifiers are cleared so the last
                    // half-inning's pitcher reductions do not reach the next one.
                    _scoreboard.ChangeSides();
                    if (_scoreboard.GameIsOver)
                    {
                        gameIsOver = true;
                    }
                    else
                    {
                        _hitTable.ClearWeightModifiers(true, true);
                    }
                }
                else
                {
                    // Move on to the next batter
                    _scoreboard.PrintCurrentGameState();
                    // Extra runner movement is checked only when the batter won the last hit check
                    // and the result was neither a strikeout nor a walk. Passing !didErrorOccur
                    // ties it to the same error roll as the hit.
                    if (_hitTable.BatterWonLastCheck == true && hitResult != HitResultType.StrikeOut && hitResult != HitResultType.Walk)
                    {
                        _scoreboard.RunnerAdvanceCheck(!didErrorOccur);
                    }
                    _scoreboard.AdvanceToNextBatter();
                }
            }

            _scoreboard.SetPostGameStats();

            // Only with a 16-player roster are all game records reset to full stamina before being
            // saved. Null slots are skipped. With other roster sizes, the game's stamina loss
            // carries into the saved stats.
            if (ManagerSingleton<GlobalData>.Instance.RosterSize == 16)
            {
                // reset stamina for short rosters so that players can play again
                for (int t = 0; t < 2; t++)
                {
                    for (int p = 0; p < _scoreboard.TeamPlayerGameStats[t].PlayerStatRecords.Length; p++)
                    {
                        if (_scoreboard.TeamPlayerGameStats[t].PlayerStatRecords[p] != null)
                        {
                            _scoreboard.TeamPlayerGameStats[t].PlayerStatRecords[p].SavedStamina = _scoreboard.TeamPlayerGameStats[t].PlayerStatRecords[p].MaxStamina;
                        }
                    }
                }
            }

            // Franchise games merge each team's game stats into the current season, with all-star
            // teams handled separately in UpdateFranchisePlayerStats. Every other mode merges both
            // teams into the standalone postseason entries.
            if (ManagerSingleton<GlobalData>.Instance.GameSetup.GameMode == eGameMode.Franchise)
            {
                UpdateFranchisePlayerStats(TeamSide.Home, rosterType);
                UpdateFranchisePlayerStats(TeamSide.Away, rosterType);
            }
            else
            {
                // Updated any post-game stat changes for the specific standalone game players
                ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.StandalonePostseason.GetPlayoffTeamPlayerStatsForTeam(homeTeam).UpdatePlayerStats(_scoreboard.TeamPlayerGameStats[(int)TeamSide.Home], PlayerStats.eStatUpdateMode.eSimulated);
                ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.StandalonePostseason.GetPlayoffTeamPlayerStatsForTeam(awayTeam).UpdatePlayerStats(_scoreboard.TeamPlayerGameStats[(int)TeamSide.Away], PlayerStats.eStatUpdateMode.eSimulated);
            }

            // Builds the final score and per-player tables. The timing line is added only when
            // ShowDebugSimInfo also created the timer.
            if (_simData.DisplaySimGameResults)
            {
                if (timer != null)
                {
                    timer.Stop();
                    SimLog += "@@@ Game took: " + timer.ElapsedMilliseconds + " / " + timer.ElapsedTicks + "\n";
                    timer.Reset();
                }

                SimLog += "@@@ Game Over: " + _scoreboard.AwayScore + " (E: " + _scoreboard.AwayErrors +") (Away) - " + _scoreboard.HomeScore + " (E: " + _scoreboard.HomeErrors + ") (Home) (Inning: " + _scoreboard.Inning + ")\n";
                SimLog += "@@@ Home Batters:\n";
                // Lists the player currently in each of the nine batting slots with that player's
                // game totals from the scoreboard's records.
                for (int i = 0; i < 9; i++)
                {
                    LineupCard.BatterEntry batter = _scoreboard.LineupCards[(int)TeamSide.Home].GetCurrentBatterEntry(i);
                    PlayerStats stats = _scoreboard.TeamPlayerGameStats[(int)TeamSide.Home].GetPlayerStatsRecord(batter.PlayerData.Id);
                    SimLog += batter.PlayerData.FirstName + " " + batter.PlayerData.LastName + ":\t";
                     SimLog += 
                              "G: " + stats.GetTotalStat(PlayerStats.eStats.FirstStat) + "\t" +
                              "AB: " + stats.GetTotalStat(PlayerStats.eStats.AtBats) + "\t" +
                              "H: " + stats.GetTotalStat(PlayerStats.eStats.Hits) + "\t" +
                              "R: " + stats.GetTotalStat(PlayerStats.eStats.Runs) + "\t" +
                              "RBI: " + stats.GetTotalStat(PlayerStats.eStats.RunsBattedIn) + "\t" +
                              "AVG: " + stats.GetAVG() + "\t" +
                              "SO: " + stats.GetTotalStat(PlayerStats.eStats.StrikeOuts) + "\t" +
                              "BB: " + stats.GetTotalStat(PlayerStats.eStats.Walks) + "\t" +
                              "D: " + stats.GetTotalStat(PlayerStats.eStats.Doubles) + "\t" +
                              "T: " + stats.GetTotalStat(PlayerStats.eStats.Triples) + "\t" +
                              "HR: " + stats.GetTotalStat(PlayerStats.eStats.HomeRuns) + "\t" +
                              "SB: " + stats.GetTotalStat(PlayerStats.eStats.StolenBases) + "\t" +
                              "CS: " + stats.GetTotalStat(PlayerStats.eStats.CaughtStealing) + "\n";
                }

                SimLog += "@@@ Away Batters:\n";
                for (int i = 0; i < 9; i++)
                {
                    LineupCard.BatterEntry batter = _scoreboard.LineupCards[(int)TeamSide.Away].GetCurrentBatterEntry(i);
                    PlayerStats stats = _scoreboard.TeamPlayerGameStats[(int)TeamSide.Away].GetPlayerStatsRecord(batter.PlayerData.Id);
                    SimLog += batter.PlayerData.FirstName + " " + batter.PlayerData.LastName + ":\t";
                     SimLog += 
                              "G: " + stats.GetTotalStat(PlayerStats.eStats.FirstStat) + "\t" +
                              "AB: " + stats.GetTotalStat(PlayerStats.eStats.AtBats) + "\t" +
                              "H: " + stats.GetTotalStat(PlayerStats.eStats.Hits) + "\t" +
                              "R: " + stats.GetTotalStat(PlayerStats.eStats.Runs) + "\t" +
                              "RBI: " + stats.GetTotalStat(PlayerStats.eStats.RunsBattedIn) + "\t" +
                              "AVG: " + stats.GetAVG() + "\t" +
                              "SO: " + stats.GetTotalStat(PlayerStats.eStats.StrikeOuts) + "\t" +
                              "BB: " + stats.GetTotalStat(PlayerStats.eStats.Walks) + "\t" +
                              "D: " + stats.GetTotalStat(PlayerStats.eStats.Doubles) + "\t" +
                              "T: " + stats.GetTotalStat(PlayerStats.eStats.Triples) + "\t" +
                              "HR: " + stats.GetTotalStat(PlayerStats.eStats.HomeRuns) + "\t" +
                              "SB: " + stats.GetTotalStat(PlayerStats.eStats.StolenBases) + "\t" +
                              "CS: " + stats.GetTotalStat(PlayerStats.eStats.CaughtStealing) + "\n";
                }

                SimLog += "@@@ Home Pitchers:\n";
                // Lists every pitcher in the home UsedPitchers list with totals and remaining
                // stamina out of maximum.
                List<LineupCard.PitcherEntry> pitchers = _scoreboard.LineupCards[(int)TeamSide.Home].UsedPitchers;
                for (int i = 0; i < pitchers.Count; i++)
                {
                    PlayerStats stats = _scoreboard.TeamPlayerGameStats[(int)TeamSide.Home].GetPlayerStatsRecord(pitchers[i].PlayerData.Id);
                    SimLog += pitchers[i].PlayerData.FirstName + " " + pitchers[i].PlayerData.LastName + ":\t";
                    SimLog += 
                              "G: " + stats.GetTotalStat(PlayerStats.eStats.PitcherGames) + "\t" +
                              "GS: " + stats.GetTotalStat(PlayerStats.eStats.GamesStarted) + "\t" +
                              "W: " + stats.GetTotalStat(PlayerStats.eStats.Wins) + "\t" +
                              "L: " + stats.GetTotalStat(PlayerStats.eStats.Losses) + "\t" +
                              "SV: " + stats.GetTotalStat(PlayerStats.eStats.Saves) + "\t" +
                              "IP: " + stats.GetInningsPitched() + "\t" +
                              "AB: " + stats.GetTotalStat(PlayerStats.eStats.AtBatsAgainst) + "\t" +
                              "H:" + stats.GetTotalStat(PlayerStats.eStats.HitsAgainst) + "\t" +
                              "R:" + stats.GetTotalStat(PlayerStats.eStats.RunsAgainst) + "\t" +
                              "K: " + stats.GetTotalStat(PlayerStats.eStats.StrikeOutsThrown) + "\t" +
                              "BB: " + stats.GetTotalStat(PlayerStats.eStats.WalksAgainst) + "\t" +
                              "HR: " + stats.GetTotalStat(PlayerStats.eStats.HomeRunsAgainst) + "\t" +
                              "Stam: " + stats.SavedStamina + "/" + stats.MaxStamina + "\n";
                }

                SimLog += "@@@ Away Pitchers:\n";
                pitchers.Clear();
                pitchers = _scoreboard.LineupCards[(int)TeamSide.Away].UsedPitchers;
                for (int i = 0; i < pitchers.Count; i++)
                {
                    PlayerStats stats = _scoreboard.TeamPlayerGameStats[(int)TeamSide.Away].GetPlayerStatsRecord(pitchers[i].PlayerData.Id);
                    SimLog += pitchers[i].PlayerData.FirstName + " " + pitchers[i].PlayerData.LastName + ":\t";
                    SimLog += 
                              "G: " + stats.GetTotalStat(PlayerStats.eStats.PitcherGames) + "\t" +
                              "GS: " + stats.GetTotalStat(PlayerStats.eStats.GamesStarted) + "\t" +
                              "W: " + stats.GetTotalStat(PlayerStats.eStats.Wins) + "\t" +
                              "L: " + stats.GetTotalStat(PlayerStats.eStats.Losses) + "\t" +
                              "SV: " + stats.GetTotalStat(PlayerStats.eStats.Saves) + "\t" +
                              "IP: " + stats.GetInningsPitched() + "\t" +
                              "AB: " + stats.GetTotalStat(PlayerStats.eStats.AtBatsAgainst) + "\t" +
                              "H:" + stats.GetTotalStat(PlayerStats.eStats.HitsAgainst) + "\t" +
                              "R:" + stats.GetTotalStat(PlayerStats.eStats.RunsAgainst) + "\t" +
                              "K: " + stats.GetTotalStat(PlayerStats.eStats.StrikeOutsThrown) + "\t" +
                              "BB: " + stats.GetTotalStat(PlayerStats.eStats.WalksAgainst) + "\t" +
                              "HR: " + stats.GetTotalStat(PlayerStats.eStats.HomeRunsAgainst) + "\t" +
                              "Stam: " + stats.SavedStamina + "/" + stats.MaxStamina + "\n";
                }
            }

            // SimLog can collect text when only the narrower display flags are on, but it is sent
            // to the Unity console only when ShowDebugSimInfo is set.
            if (_simData.ShowDebugSimInfo && SimLog.Length > 0)
            {
                SimLog += "========================== END OF SIMULATION =================================\n";
                UnityEngine.Debug.Log(SimLog);
            }

            // Home score first, then away. The third argument is always true for a simulated game.
            return new LWGameScore(_scoreboard.HomeScore, _scoreboard.AwayScore, true);
        }

        /// <summary>
        /// Returns how many bases a result moves the batter: Single and Walk give 1, Double 2,
        /// Triple 3 and HomeRun 4. Every other type, outs included, gives 0.
        /// </summary>
        public int GetNumBasesToAdvance(HitResultType hitType)
        {
            int bases = 0;
            switch(hitType)
            {
                case HitResultType.Single:
                case HitResultType.Walk:
                    bases = 1;
                    break;
                case HitResultType.Double:
                    bases = 2;
                    break;
                case HitResultType.Triple:
                    bases = 3;
                    break;
                case HitResultType.HomeRun:
                    bases = 4;
                    break;
            }

            return bases;
        }

        /// <summary>
        /// Calculates the stamina of a pitcher based off of a random number of pitches thrown
        /// </summary>
        /// <returns></returns>
        public float GetStaminaLoss()
        {
            // Unity's integer Random.Range leaves out the maximum, so MinAvgPitchCount 4 and
            // MaxAvgPitchCount 8 give 4 to 7 pitches. At an AvgPitchStaminaCost of 0.5 the loss is
            // 2.0 to 3.5. Equal bounds return the minimum.
            int numPitches = Random.Range(_simData.MinAvgPitchCount, _simData.MaxAvgPitchCount);
            if (_simData.DisplaySimPitcherSubInfo)
            {
                SimLog += "@@@ Stamina loss - Pitches: " + numPitches + " avgCost: " + _scoreboard.AvgPitchStaminaCost + " Total Loss: " + _scoreboard.AvgPitchStaminaCost * numPitches + "\n";
            }
            return _scoreboard.AvgPitchStaminaCost * numPitches;
        }

        /// <summary>
        /// Adds or removes weighting to the hit results based off of the batter's power stats
        /// </summary>
        public void DetermineBatterPowerModifiers()
        {
            // Get the batter power
            int batterPower = 0;
            // Only center power picks the boost tier here, while the hit check itself uses a blend
            // of three power ratings and contact.
            if (_useDebugStats)
            {
                batterPower = _simData.BatterPowerStat;
            }
            else
            {
                SimScoreboard.SimPlayerInfo batter = _scoreboard.GetCurrentBatter();
                batterPower = (int)batter._playerData.BattingStats.GetStat(eStats.Pwr_Center, true);
            }

            int doubleBoost = 0;
            int hrBoost = 0;
            // Tiers are checked from 1 to 3 and the first one met wins, so Threshold1 needs to be
            // the highest. With thresholds 80, 60 and 40, a power of 65 takes tier 2 and a power
            // of 30 gets no boost.
            if (batterPower >= _simData.BatterPowerThreshold1)
            {
                doubleBoost = _simData.BatterPowerDoubleBoost1;
                hrBoost = _simData.BatterPowerHRBoost1;
            }
            else if(batterPower >= _simData.BatterPowerThreshold2)
            {
                doubleBoost = _simData.BatterPowerDoubleBoost2;
                hrBoost = _simData.BatterPowerHRBoost2;
            }
            else if(batterPower >= _simData.BatterPowerThreshold3)
            {
                doubleBoost = _simData.BatterPowerDoubleBoost3;
                hrBoost = _simData.BatterPowerHRBoost3;
            }

            if (_simData.DisplaySimHitResultInfo)
            {
                SimLog += "@@@ Batter power boost modifiers. Power is: " + batterPower + " doubleBoost " + doubleBoost + " HRBoost: " + hrBoost + "\n";
            }
            // Update hit weights
            if (doubleBoost != 0)
            {
                // The same boost goes to every quality tier, so a powerful batter gets heavier
                // double and home run weights whatever the contact quality. A negative configured
                // boost lowers them. The power and speed methods both touch Double, so their
                // double boosts add up.
                _hitTable.AddResultWeightModifier(true, HitQualityTypes.Poor, HitResultType.Double, doubleBoost);
                _hitTable.AddResultWeightModifier(true, HitQualityTypes.Okay, HitResultType.Double, doubleBoost);
                _hitTable.AddResultWeightModifier(true, HitQualityTypes.Good, HitResultType.Double, doubleBoost);
            }

            if (hrBoost != 0)
            {
                _hitTable.AddResultWeightModifier(true, HitQualityTypes.Poor, HitResultType.HomeRun, hrBoost);
                _hitTable.AddResultWeightModifier(true, HitQualityTypes.Okay, HitResultType.HomeRun, hrBoost);
                _hitTable.AddResultWeightModifier(true, HitQualityTypes.Good, HitResultType.HomeRun, hrBoost);
            }
        }

        /// <summary>
        /// Performs a random number in the range 0-100 against the error chance of the game. If the error chance is greater than or equal to the random number, then an error is recorded.
        /// </summary>
        /// <returns></returns>
        private bool DidErrorOccur()
        {
            // Unity's integer Random.Range(0, 100) gives 0 to 99, and the check is
            // greater-or-equal. A chance of 5 therefore succeeds on the rolls 0 to 5, six values
            // out of 100.
            bool didOccur = _simData.ErrorChancePercent >= Random.Range(0, 100);
            if (_simData.DisplaySimHitResultInfo)
            {
                SimLog += "@@@ Error check - chance: " + _simData.ErrorChancePercent + " result: " + didOccur + "\n";
            }
            return didOccur;
        }

        /// <summary>
        /// Adds or removes weighting to the hit results based off of the batter's speed stats
        /// </summary>
        public void DetermineBatterSpeedModifiers()
        {
            // Get batter speed
            int batterSpeed = 0;
            // Debug mode uses the fixed speed value; otherwise the current batter's Speed rating
            // is truncated to an int.
            if (_useDebugStats)
            {
                batterSpeed = _simData.BatterSpeedStat;
            }
            else
            {
                SimScoreboard.SimPlayerInfo batter = _scoreboard.GetCurrentBatter();
                batterSpeed = (int)batter._playerData.BattingStats.GetStat(eStats.Speed, true);
            }

            int doubleBoost = 0;
            int tripleBoost = 0;
            // Same first-match tier order as the power tiers. With thresholds 75, 55 and 35, a
            // speed of 80 takes tier 1 and a speed of 20 gets no boost.
            if (batterSpeed >= _simData.BatterSpeedThreshold1)
            {
                doubleBoost = _simData.BatterSpeedDoubleBoost1;
                tripleBoost = _simData.BatterSpeedTripleBoost1;
            }
            else if(batterSpeed >= _simData.BatterSpeedThreshold2)
            {
                doubleBoost = _simData.BatterSpeedDoubleBoost2;
                tripleBoost = _simData.BatterSpeedTripleBoost2;
            }
            else if(batterSpeed >= _simData.BatterSpeedThreshold3)
            {
                doubleBoost = _simData.BatterSpeedDoubleBoost3;
                tripleBoost = _simData.BatterSpeedTripleBoost3;
            }
            if (_simData.DisplaySimHitResultInfo)
            {
                SimLog += "@@@ Batter speed boost modifiers. Speed is: " + batterSpeed + " doubleBoost " + doubleBoost + " TripleBoost: " + tripleBoost + "\n";
            }
            // Update hit weights
            if (doubleBoost != 0)
            {
                // Applied to all three quality tiers. Because the power method may already have
                // boosted Double for this batter, a fast and powerful batter gets both double
                // boosts.
                _hitTable.AddResultWeightModifier(true, HitQualityTypes.Poor, HitResultType.Double, doubleBoost);
                _hitTable.AddResultWeightModifier(true, HitQualityTypes.Okay, HitResultType.Double, doubleBoost);
                _hitTable.AddResultWeightModifier(true, HitQualityTypes.Good, HitResultType.Double, doubleBoost);
            }

            if (tripleBoost != 0)
            {
                _hitTable.AddResultWeightModifier(true, HitQualityTypes.Poor, HitResultType.Triple, tripleBoost);
                _hitTable.AddResultWeightModifier(true, HitQualityTypes.Okay, HitResultType.Triple, tripleBoost);
                _hitTable.AddResultWeightModifier(true, HitQualityTypes.Good, HitResultType.Triple, tripleBoost);
            }
        }

        /// <summary>
        /// Builds both lineup cards and stat records, loads each player's saved stamina from the
        /// storage for the current mode, and marks starting batters and starting pitchers as having
        /// played. It runs after PreparePitchers and before the first plate appearance.
        /// </summary>
        public void InitLineups(eTeam homeTeam, eTeam awayTeam, eRosterType rosterType)
        {
            // The home team's DH rule is used for both lineups, both rosters and both stat
            // records.
            bool teamUsesDh = ManagerSingleton<SimulationDataManager>.Instance.GetCYVERATeamInfo(homeTeam).UsesDH;
            eTeam[] gameTeams = new eTeam[] { homeTeam, awayTeam };

            PlayerData[] startingPitcher = new PlayerData[2];
            // Each starter is taken from the scoreboard's pitcher list at the index GameSetup
            // gives for that team.
            startingPitcher[(int)TeamSide.Home] = _scoreboard.HomePitcherList[ManagerSingleton<GlobalData>.Instance.GameSetup.GetStartingPitcherIndex(homeTeam, false)];
            startingPitcher[(int)TeamSide.Away] = _scoreboard.AwayPitcherList[ManagerSingleton<GlobalData>.Instance.GameSetup.GetStartingPitcherIndex(awayTeam, false)];

            // gameTeams and startingPitcher are both filled home first, so this loop relies on
            // TeamSide.Home being 0 and TeamSide.Away being 1 for side to index them consistently.
            for (int side = (int) TeamSide.Home; side < gameTeams.Length; side++)
            {
                RBITeam team = ManagerSingleton<SimulationDataManager>.Instance.GetRBITeam(gameTeams[side], rosterType);
                // The roster is built around the starter's throwing side and the global roster
                // size, and the same roster data feeds both the lineup card and the stat records.
                RBITeam.RosterData rosterData = team.GetRosterData(teamUsesDh, startingPitcher[side].ThrowSide, ManagerSingleton<GlobalData>.Instance.RosterSize);

                _scoreboard.LineupCards[side] = new LineupCard(teamUsesDh, rosterType, rosterData, (TeamSide)side);
                _scoreboard.LineupCards[side].ReplacePitcher(startingPitcher[side], gameTeams[side]);

                // The record array is sized to the active season's MaxPlayersPerTeam. Entries with
                // Id -1 have no player and are skipped by the stamina loop below.
                _scoreboard.TeamPlayerGameStats[side] = new TeamPlayerStats(ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.GetActiveSeason(false).MaxPlayersPerTeam);
                _scoreboard.TeamPlayerGameStats[side].InitLineupStats(gameTeams[side], rosterData, rosterType, teamUsesDh);

                for (int idx = 0; idx < _scoreboard.TeamPlayerGameStats[side].PlayerStatRecords.Length; idx++)
                {
                    var player = _scoreboard.TeamPlayerGameStats[side].PlayerStatRecords[idx];

                    // Init stamina from the saved stats of the player
                    if (player.Id != -1)
                    {
                        // Starts at 0, which is the value kept only if none of the branches below
                        // assigns it.
                        float staminaVal = 0.0f;
                        if (ManagerSingleton<GlobalData>.Instance.GameSetup.GameMode == eGameMode.Franchise)
                        {
                            // if we are dealing with an allstar teams, they aren't part of the normal league. Find their corresponding TPS entry outside of team stats
                            if (gameTeams[side].IsAllStar() == false)
                            {
                                // Regular franchise teams read stamina from their own team entry
                                // in the active season.
                                TeamPlayerStats teamStats = ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.GetActiveSeason(false).GetTeamPlayerStatsForTeam(gameTeams[side]);
                                staminaVal = teamStats.GetPlayerStatsRecord(player.Id).SavedStamina;
                            }
                            else
                            {
                                // All-star teams have no team entry in the season, so each
                                // player's record is found by player Id in the current franchise
                                // season.
                                PlayerStats stats = ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.Franchise.CurrentSeason.GetPlayerStatsByPlayerId(player.Id);
                                staminaVal = stats.SavedStamina;
                            }
                        }
                        else
                        {
                            // Outside franchise mode, stamina comes from the standalone postseason
                            // entry for the team.
                            TeamPlayerStats teamStats = ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.StandalonePostseason.GetPlayoffTeamPlayerStatsForTeam(gameTeams[side]);
                            staminaVal = teamStats.GetPlayerStatsRecord(player.Id).SavedStamina;
                        }
                        player.SavedStamina = staminaVal;
                    }
                }
            }

            // Mark the batters as having batted a game, and mark the pitchers as having pitched a game
            for (TeamSide teamSide = TeamSide.Home; teamSide < TeamSide.Count; teamSide++)
            {
                LineupCard lineup = _scoreboard.LineupCards[(int)teamSide];
                // FirstStat is set for the player in each of the nine batting slots. A relief
                // pitcher gets it later in SimulateAiGame only when the home team uses no DH.
                for (int i = 0; i < 9; i++)
                {
                    LineupCard.BatterEntry batter = lineup.GetCurrentBatterEntry(i);
                    var batterStats = _scoreboard.TeamPlayerGameStats[(int)teamSide].GetPlayerStatsRecord(batter.PlayerData.Id);
                    batterStats.SetPlayerStat(PlayerStats.eStats.FirstStat, PlayerStats.eStatUpdateMode.eSimulated, 1);
                }

                // Mark the pitcher as having pitched. Mark him as having started if it's the first pitcher for the game.
                var pitcherStats = _scoreboard.TeamPlayerGameStats[(int)teamSide].GetPlayerStatsRecord(startingPitcher[(int)teamSide].Id);
                // Only the starter gets both PitcherGames and GamesStarted. Relievers get
                // PitcherGames when they come in.
                pitcherStats.SetPlayerStat(PlayerStats.eStats.PitcherGames, PlayerStats.eStatUpdateMode.eSimulated, 1);
                pitcherStats.SetPlayerStat(PlayerStats.eStats.GamesStarted, PlayerStats.eStatUpdateMode.eSimulated, 1);

                // If in debug mode, set the stamina for the teams starting pitchers to the debug stat
                if (_useDebugStats)
                {
                    pitcherStats.SavedStamina = _simData.PitcherStaminaStat;
                }
            }
        }

        /// <summary>
        /// Update the season stats of the specified team's players
        /// </summary>
        public void UpdateFranchisePlayerStats(TeamSide teamSide, eRosterType rosterType)
        {
            // Merges one team's game stats into the current franchise season. It relies on
            // SetPostGameStats having already run.
            eTeam teamOfPlayers = (teamSide == TeamSide.Home) ? _scoreboard.HomeTeam : _scoreboard.AwayTeam;
          
            // Regular teams merge every game stat through UpdateStatsFromGame.
            if (teamOfPlayers.IsAllStar() == false)
            {
                // AllStar teams should not update the season stats
                ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.Franchise.CurrentSeason.UpdateStatsFromGame(teamOfPlayers, _scoreboard.TeamPlayerGameStats[(int)teamSide], PlayerStats.eStatUpdateMode.eSimulated);
            }
            else
            {
                // AllStar teams do not have entries in the seasons team stats, so find the player directly
                TeamPlayerStats player = _scoreboard.TeamPlayerGameStats[(int)teamSide];
                // All-star players only have their stamina copied back to their season record,
                // found by player Id. Slots with Id -1 are skipped, and none of their other game
                // stats are merged.
                for (int recordIdx = 0, recordCount = player.PlayerStatRecords.Length; recordIdx < recordCount; recordIdx++)
                {
                    int id = player.PlayerStatRecords[recordIdx].Id;
                    if (id != -1)
                    {
                        PlayerStats stats = ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.Franchise.CurrentSeason.GetPlayerStatsByPlayerId(id);
                        stats.SavedStamina = player.PlayerStatRecords[recordIdx].SavedStamina;
                    }
                }
            }
        }  
        #endregion // Methods
    }
}
