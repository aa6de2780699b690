/*
 * Turns the live play events raised by BallGameModel into official statistics: batting, pitching
 * and fielding lines on the LineupCards, per-player game stats in GameSetup, team hits and errors
 * in GameScore, and the winning, losing and saving pitchers. Model events are subscribed in the
 * constructor and removed in Dispose. In between, the class keeps per-play state: the fielder
 * charged with an error and the list of steal attempts, both cleared on each play reset. It also
 * keeps per-side state: the lead and baserunner count at the moment each defense last changed
 * pitchers. HandlePlayScoring, ScoreRuns, RecordError and OnGameOver are driven from outside, and
 * ScoreRuns and OnGameOver read the per-side lead and baserunner snapshots to decide blown saves,
 * saves and pitchers of record.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GameFramework;
using UnityEngine;

namespace Game
{
    //========================================================
    public class OfficialScorer : IDisposable
    //========================================================
    {
        /// <summary>
        /// Largest lead that still qualifies a reliever for a save or blown save. A lead of 3
        /// counts, a lead of 4 does not.
        /// </summary>
        public const int kMaxSaveLead = 3;
        /// <summary>
        /// Innings threshold used two ways: as innings pitched that earn a save outright, and as
        /// the amount subtracted from the game length when judging a blown save.
        /// </summary>
        public const int kMinSaveInningsPitched = 3;


        //---------------------------------------------------
        private class StealAttemptInfo
        //---------------------------------------------------
        {
            /// <summary>
            /// One stolen-base attempt by a runner toward a base. It starts unsuccessful and is
            /// marked succeeded when that runner touches that base during a live, unhit play.
            /// </summary>
            public StealAttemptInfo(Runner runner, eBaseType baseType)
            {
                Runner = runner;
                BaseType = baseType;
                Succeeded = false;
            }

            public Runner Runner { get; private set; }
            public eBaseType BaseType { get; private set; }
            public bool Succeeded { get; set; }
        }


        //-------------------
        // Instance Variables

        private BallGameModel _model = null;
        /// <summary>
        /// Shared scoreboard; hits, errors and runs recorded here feed the tie and lead checks
        /// below.
        /// </summary>
        private GameScore _score = null;
        /// <summary>
        /// Pitchers of record, replaced each time a team takes the lead in ScoreRuns and finalised
        /// in OnGameOver; null until one of those, RestorePitcherResultData or a forced win sets
        /// them.
        /// </summary>
        private LineupCard.PitcherEntry _winningPitcher = null;
        private LineupCard.PitcherEntry _losingPitcher = null;
        /// <summary>
        /// Both arrays are indexed by a TeamSide cast to int, one slot per side. They hold the
        /// fielding team's lead and non-batter baserunner count taken when that side last changed
        /// pitchers.
        /// </summary>
        private int[] _currentPitchersInitialLead = null;
        private int[] _currentPitchersInitialBaserunnerCount = null;
        /// <summary>
        /// Non-null means an error has been charged on the current play: runs become unearned and
        /// the batter loses one base of hit credit. OnPlayReset clears it.
        /// </summary>
        private LineupCard.PlayerEntry _fielderResponsibleForError = null;
        /// <summary>
        /// Attempts in the current play. Nothing is credited until every entry has succeeded, and
        /// the list is emptied on award or play reset.
        /// </summary>
        private List<StealAttemptInfo> _stealAttempts = new List<StealAttemptInfo>();


        //=================
        // Public Interface

        //-----------------------------------------------------
        public OfficialScorer(BallGameModel model, GameScore score)
        //-----------------------------------------------------
        {
            // Two slots, one per TeamSide, both starting at a zero lead and zero runners.
            _currentPitchersInitialLead            = new int[2];
            _currentPitchersInitialBaserunnerCount = new int[2];

            _model = model;
            _score = score;
            // Every handler subscribed here must be removed in Dispose, or the model would keep
            // calling into a disposed scorer whose fields are null.
            _model.OnOut                      += OnOut;
            _model.OnStealAttempt             += OnStealAttempt;
            _model.OnRunnerTouchedBase        += OnRunnerTouchedBase;
            _model.OnPlayReset                += OnPlayReset;
            _model.OnRestoreInProgressGame    += OnRestoreInProgressGame;
            // A pitching change snapshots the new pitcher's lead and runners on base for later
            // save and blown-save checks.
            _model.OnPitcherSubstitution      += UpdateCurrentPitcherLead;
        }

        //-------------------------------------------
        public int WinningPitcherId
        //-------------------------------------------
        {
            get
            {
                // Returns -1 when no winning pitcher has been chosen yet.
                return _winningPitcher != null ? _winningPitcher.PlayerData.Id : -1;
            }
        }

        //-------------------------------------------
        public int LosingPitcherId
        //-------------------------------------------
        {
            get
            {
                return _losingPitcher != null ? _losingPitcher.PlayerData.Id : -1;
            }
        }

        //-------------------------------------------
        public int[] CurrentPitchersInitialLead
        //-------------------------------------------
        {
            // Returns the live array rather than a copy, so callers see later substitutions and
            // any write they make changes the scorer's state.
            get { return _currentPitchersInitialLead; }
        }

        //-------------------------------------------
        public int[] CurrentPitchersInitialBaserunnerCount
        //-------------------------------------------
        {
            get { return _currentPitchersInitialBaserunnerCount; }
        }

        //-------------------------------------------
        public bool ErrorRecorded
        //-------------------------------------------
        {
            // True from RecordError until the next play reset.
            get { return _fielderResponsibleForError != null; }
        }

        //----------------------------------------------------------
        public void RestorePitcherResultData(
            ref GameInProgress.PitcherResultData resultData
            )
        //----------------------------------------------------------
        {
            // CASE 1 - score is not tied; use cached data only.
            if (IsScoreTied == false)
            {
                // Reloads the pitchers of record from a saved game, but only when the score is not
                // tied. On a tie nothing is restored, and the fields and lead arrays keep whatever
                // they held. The side currently ahead is treated as the one the saved winning
                // pitcher belongs to.
                TeamSide offenseSide = _model.GetOffenseSide();
                TeamSide defenseSide = _model.GetDefenseSide();

                // Case 1a - defense team is winning 
                if (_score.GetTotalTeamRuns(defenseSide) >
                    _score.GetTotalTeamRuns(offenseSide))
                {
                    // The lookups search by player id in the lineup of the side now leading or
                    // trailing; an id that is not in that lineup yields whatever the lookup
                    // returns for a miss.
                    _winningPitcher = _model.GetDefenseLineup().GetPitcherEntryByPlayerId(resultData.WinningPitcherId);
                    _losingPitcher  = _model.GetOffenseLineup().GetPitcherEntryByPlayerId(resultData.LosingPitcherId);
                }
                // Case 1b - offense team is winning
                else
                {
                    _winningPitcher = _model.GetOffenseLineup().GetPitcherEntryByPlayerId(resultData.WinningPitcherId);
                    _losingPitcher  = _model.GetDefenseLineup().GetPitcherEntryByPlayerId(resultData.LosingPitcherId);
                }

                // Both cases...
                for (int ctr = 0; ctr < 2; ctr++)
                {
                    // Copies both sides' snapshots so save checks after a restore behave as if the
                    // substitutions had happened in this session.
                    _currentPitchersInitialLead[ctr]            = resultData.PitchersInitialLead[ctr];
                    _currentPitchersInitialBaserunnerCount[ctr] = resultData.PitchersInitialBaserunnerCount[ctr];
                }
            }
        }

        //-------------------------------
        public bool IsScoreTied
        //-------------------------------
        {
            get
            {
                TeamSide offenseSide = _model.GetOffenseSide();
                TeamSide defenseSide = _model.GetDefenseSide();
                // Computed from the fielding team's side. A zero difference means tied, whichever
                // half-inning it is.
                return _score.GetTotalTeamRuns(defenseSide) - _score.GetTotalTeamRuns(offenseSide) == 0;
            }
        }

        //-------------------------------
        public bool IsFieldingTeamWinningByOne
        //-------------------------------
        {
            get
            {
                TeamSide offenseSide = _model.GetOffenseSide();
                TeamSide defenseSide = _model.GetDefenseSide();
                // True only for a fielding-team lead of exactly one. A two-run lead or a deficit
                // returns false.
                return _score.GetTotalTeamRuns(defenseSide) - _score.GetTotalTeamRuns(offenseSide) == 1;
            }
        }

        //-------------------
        public void Dispose()
        //-------------------
        {
            _model.OnOut                      -= OnOut;
            _model.OnStealAttempt             -= OnStealAttempt;
            _model.OnRunnerTouchedBase        -= OnRunnerTouchedBase;
            _model.OnPlayReset                -= OnPlayReset;
            _model.OnRestoreInProgressGame    -= OnRestoreInProgressGame;
            _model.OnPitcherSubstitution      -= UpdateCurrentPitcherLead;

            // After these are nulled, any further event or method call that touches them fails, so
            // the scorer cannot be reused once disposed.
            _stealAttempts = null;
            _currentPitchersInitialLead            = null;
            _currentPitchersInitialBaserunnerCount = null;
            _model = null;
            _score = null;
        }

        //-------------------------------
        public void HandlePlayScoring()
        //-------------------------------
        {
            // Scans for the active runner whose player id equals the current batter's. Only the
            // first match is handled, thanks to the break below.
            ListExtension.Filter<Runner> runnerCollection = _model.RunnerCollection.ActiveRunners;
            LineupCard                   defenseLineup    = _model.GetDefenseLineup();
            LineupCard                   offenseLineup    = _model.GetOffenseLineup();
            LineupCard.PitcherEntry      currentPitcher   = _model.GetCurrentPitcherEntry();
            LineupCard.BatterEntry       currentBatter    = _model.GetCurrentBatterEntry();
            AtBat                        currentAtBat     = _model.CurrentAtBat;

            // Find active runner representing current batter and record as appropriate.
            foreach (Runner runner in runnerCollection)
            {
                if (runner.LineupEntry.PlayerData.Id == currentBatter.PlayerData.Id)
                {
                    // A batter runner who has left the box is taken over by the current pitcher.
                    // This matters when the runner's responsible pitcher was set differently
                    // earlier.
                    if (runner.IsBatting == false)
                    {
                        // Reclaim responsibility for the runner who earned the base
                        runner.ResponsiblePitcher = currentPitcher;

                        if (currentAtBat.Result == AtBat.AtBatResult.Hit)
                        {
                            eBaseType runnerBase = runner.CurrentBase.BaseType;
                            // The base's enum value plus one is used as the number of bases the
                            // batter reached on the hit. That number then passes through the error
                            // and fielder's-choice adjustments.
                            HandleBatterReachingBases((int)runnerBase + 1);
                        }
                    }
                    break;
                }
            }

            // Per-player game stats live in the global GameSetup, separate from the lineup card
            // stats updated alongside them.
            GameSetup setup = ManagerSingleton<GlobalData>.Instance.GameSetup;

            // The count stats below are recorded only once the at-bat has ended; hit credit above
            // can happen earlier in the play.
            if (currentAtBat.IsAtBatComplete() == true)
            {
                // Set by walks, hit-by-pitch, sacrifice flies and sacrifice bunts. If any one sets
                // it, the batter gets no official at-bat and the pitcher gets no at-bat against.
                bool doNotIncrementAtBats = false;

                // Walks or HBPs don't count as times at bat.
                switch (currentAtBat.Result)
                {
                    // A walk is charged to both the batter and the pitcher in the lineup stats and
                    // in both sides' game stats.
                    case AtBat.AtBatResult.Walk:
                        defenseLineup.IncreasePitchingStat(currentPitcher, PitchingResults.CumulativeStats.Walk);
                        offenseLineup.IncreaseBattingStat(currentBatter, BattingResults.CumulativeStats.Walk);

                        setup.IncreaseGameStat(_model.GetOffenseSide(), currentBatter.PlayerData.Id, PlayerStats.eStats.Walks);
                        setup.IncreaseGameStat(_model.GetDefenseSide(), currentPitcher.PlayerData.Id, PlayerStats.eStats.WalksAgainst);

                        doNotIncrementAtBats = true;
                        break;
                    case AtBat.AtBatResult.HitByPitch:
                        defenseLineup.IncreasePitchingStat(currentPitcher, PitchingResults.CumulativeStats.HitByPitch);
                        offenseLineup.IncreaseBattingStat(currentBatter, BattingResults.CumulativeStats.HitByPitch);

                        setup.IncreaseGameStat(_model.GetOffenseSide(), currentBatter.PlayerData.Id, PlayerStats.eStats.HitByPitch);

                        doNotIncrementAtBats = true;
                        break;
                    case AtBat.AtBatResult.StrikeOut:
                        defenseLineup.IncreasePitchingStat(currentPitcher, PitchingResults.CumulativeStats.StrikeOut);
                        offenseLineup.IncreaseBattingStat(currentBatter, BattingResults.CumulativeStats.StrikeOut);

                        setup.IncreaseGameStat(_model.GetOffenseSide(), currentBatter.PlayerData.Id, PlayerStats.eStats.StrikeOuts);
                        setup.IncreaseGameStat(_model.GetDefenseSide(), currentPitcher.PlayerData.Id, PlayerStats.eStats.StrikeOutsThrown);
                        break;
                }

                // Sac flies don't count as times at bat.
                if (_model.SacrificeFly == true)
                {
                    setup.IncreaseGameStat(_model.GetOffenseSide(), currentBatter.PlayerData.Id, PlayerStats.eStats.SacFly);
                    doNotIncrementAtBats = true;
                }

                // Sac bunts don't count as times at bat.
                if (_model.SacrificeBunt == true)
                {
                    doNotIncrementAtBats = true;
                }

                // Any result not excluded above, including strikeouts, outs and hits, counts as an
                // official at-bat.
                if (doNotIncrementAtBats == false)
                {
                    offenseLineup.IncreaseBattingStat(currentBatter, BattingResults.CumulativeStats.AtBat);

                    setup.IncreaseGameStat(_model.GetOffenseSide(), currentBatter.PlayerData.Id, PlayerStats.eStats.AtBats);
                    setup.IncreaseGameStat(_model.GetDefenseSide(), currentPitcher.PlayerData.Id, PlayerStats.eStats.AtBatsAgainst);
                }
            }
        }

        //--------------------------------------------------
        private void HandleBatterReachingBases(int numOfBasesReached)
        //--------------------------------------------------
        {
            // Example: the batter reaches second on a ball with an error charged, so 2 becomes 1
            // and a single is credited. Reaching first only because of an error drops to 0, and no
            // hit is credited.
            int basesToAward = numOfBasesReached;

            if (ErrorRecorded == true)
            {
                // Gave batter a free base
                basesToAward--;

                // The error is charged to the stored fielder and to the defense's team error count
                // each time this runs while ErrorRecorded is true.
                _model.GetDefenseLineup().IncreaseFieldingStat(_fielderResponsibleForError, FieldingResults.CumulativeStats.Error);
                _score.AddError(_model.GetDefenseSide());
            }

            // If a runner was forced out Advancing to the batter once the batter reached first due to a play on another runner,
            // 	no hit was recorded.
            if (basesToAward >= 1 && _model.WasFieldersChoice == false)
            {
                // No hit is recorded when the base count fell to zero or the play was a fielder's
                // choice.
                AwardBaseHit(_model.GetCurrentBatterEntry(), _model.GetCurrentPitcherEntry(), basesToAward);
            }
        }

        //---------------------------------------------------
        private void AwardBaseHit(LineupCard.BatterEntry batterEntry, LineupCard.PitcherEntry pitcherEntry, int basesAwarded)
        //---------------------------------------------------
        {
            // Lineup stats go to the entries passed in, while the GameSetup tallies use the
            // model's current batter and pitcher ids.
            GameSetup setup = ManagerSingleton<GlobalData>.Instance.GameSetup;

            TeamSide offenseSide = _model.GetOffenseSide();
            TeamSide defenseSide = _model.GetDefenseSide();

            LineupCard offenseLineup = _model.GetOffenseLineup();
            LineupCard defenseLineup = _model.GetDefenseLineup();

            LineupCard.PitcherEntry currentPitcher = _model.GetCurrentPitcherEntry();
            LineupCard.BatterEntry currentBatter = _model.GetCurrentBatterEntry();

            // Every call records one hit for batter, pitcher and team, whatever the base count.
            offenseLineup.IncreaseBattingStat(batterEntry, BattingResults.CumulativeStats.Hit);
            setup.IncreaseGameStat(offenseSide, currentBatter.PlayerData.Id, PlayerStats.eStats.Hits);

            User offenseUser = setup.GetUserOffense();
            // The analytics action is reported only when the offense is not controlled by the AI.
            if (offenseUser.Device != Device.Ai)
            {
                com.adobe.mobile.ADBMobile.TrackAction("Player Hit", null);
            }

            defenseLineup.IncreasePitchingStat(pitcherEntry, PitchingResults.CumulativeStats.Hit);
            setup.IncreaseGameStat(defenseSide, currentPitcher.PlayerData.Id, PlayerStats.eStats.HitsAgainst);

            _score.AddHit(offenseSide);

            // 1 means a single and gets nothing beyond the hit above; 2, 3 and 4 add a double,
            // triple or home run. Any other value records only the plain hit.
            switch (basesAwarded)
            {
                case 2:
                    offenseLineup.IncreaseBattingStat(batterEntry, BattingResults.CumulativeStats.Double);
                    defenseLineup.IncreasePitchingStat(pitcherEntry, PitchingResults.CumulativeStats.Double);

                    setup.IncreaseGameStat(offenseSide, currentBatter.PlayerData.Id, PlayerStats.eStats.Doubles);

                    if (offenseUser.Device != Device.Ai)
                    {
                        com.adobe.mobile.ADBMobile.TrackAction("Double", null);
                    }
                    break;
                case 3:
                    offenseLineup.IncreaseBattingStat(batterEntry, BattingResults.CumulativeStats.Triple);
                    defenseLineup.IncreasePitchingStat(pitcherEntry, PitchingResults.CumulativeStats.Triple);

                    setup.IncreaseGameStat(offenseSide, currentBatter.PlayerData.Id, PlayerStats.eStats.Triples);

                    if (offenseUser.Device != Device.Ai)
                    {
                        com.adobe.mobile.ADBMobile.TrackAction("Triple", null);
                    }
                    break;
                case 4:
                    offenseLineup.IncreaseBattingStat(batterEntry, BattingResults.CumulativeStats.Homerun);
                    defenseLineup.IncreasePitchingStat(pitcherEntry, PitchingResults.CumulativeStats.Homerun);

                    setup.IncreaseGameStat(offenseSide, currentBatter.PlayerData.Id, PlayerStats.eStats.HomeRuns);
                    setup.IncreaseGameStat(defenseSide, currentPitcher.PlayerData.Id, PlayerStats.eStats.HomeRunsAgainst);

                    if (offenseUser.Device != Device.Ai)
                    {
                        com.adobe.mobile.ADBMobile.TrackAction("Home Run", null);
                    }

                    // Diagnostic output, logged as an error only when the model's home-run debug
                    // flag is on.
                    if (ManagerSingleton<BallGameModel>.Instance.ShowHRStatChangesDebug == true)
                    {
                        Debug.LogError("Incrementing HR for " + currentBatter.PlayerData.DisplayName + "\nIncrementing HR Against for " + currentPitcher.PlayerData.DisplayName);
                    }

                    break;
            }
        }

        //---------------------
        private void ValidateRun(
            RunInfo runInfo
            )
        //---------------------
        {
            // Credits one scored run. The runner gets the run and the responsible pitcher gets the
            // run allowed. If earned, the responsible batter gets the RBI and the pitcher the
            // earned run.
            GameSetup setup = ManagerSingleton<GlobalData>.Instance.GameSetup;

            TeamSide offenseSide = _model.GetOffenseSide();
            TeamSide defenseSide = _model.GetDefenseSide();

            LineupCard offenseLineup = _model.GetOffenseLineup();
            LineupCard defenseLineup = _model.GetDefenseLineup();

            offenseLineup.IncreaseBattingStat(runInfo.Runner, BattingResults.CumulativeStats.Run);
            setup.IncreaseGameStat(offenseSide, runInfo.Runner.GameData.PlayerData.Id, PlayerStats.eStats.Runs);

            defenseLineup.IncreasePitchingStat(runInfo.ResponsiblePitcher, PitchingResults.CumulativeStats.Run);
            setup.IncreaseGameStat(defenseSide, runInfo.ResponsiblePitcher.PlayerData.Id, PlayerStats.eStats.RunsAgainst);

            // Earned is fixed in RunValidator.SubmitRun as "no error on the play". An unearned run
            // therefore gives no RBI and no earned run.
            if (runInfo.Earned == true)
            {
                offenseLineup.IncreaseBattingStat(runInfo.ResponsibleBatter, BattingResults.CumulativeStats.RunBattedIn);
                setup.IncreaseGameStat(offenseSide, runInfo.ResponsibleBatter.PlayerData.Id, PlayerStats.eStats.RunsBattedIn);

                defenseLineup.IncreasePitchingStat(runInfo.ResponsiblePitcher, PitchingResults.CumulativeStats.EarnedRun);
                setup.IncreaseGameStat(defenseSide, runInfo.ResponsiblePitcher.PlayerData.Id, PlayerStats.eStats.EarnedRuns);
            }

            // Reference equality between entries: the scoring runner is the batter who put the
            // ball in play. Four bases go through the error adjustment, so an error turns a home
            // run into a triple, and a fielder's choice gives no hit.
            if (runInfo.Runner == runInfo.ResponsibleBatter)
            {
                // The runner that ended up scoring is actually the batter, so award the HR to them!
                HandleBatterReachingBases(4);
            }
        }

        //--------------------
        public void ScoreRuns(List<RunInfo> scoredRunsInfo)
        //--------------------
        {
            // Entry point for runs confirmed by RunValidator. It updates the scoreboard, credits
            // each run, then applies the blown-save and pitcher-of-record rules.
            TeamSide offenseSide = _model.GetOffenseSide();
            TeamSide defenseSide = _model.GetDefenseSide();

            // Differences are taken from the batting team's view, before and after the runs are
            // added: negative means trailing, zero tied, positive leading.
            int prevScoreDiff = _score.GetTotalTeamRuns(offenseSide) - _score.GetTotalTeamRuns(defenseSide);

            // All runs in the list are added to the current inning in one call, so the before and
            // after differences bracket the whole batch.
            _score.AddRunsToInning(scoredRunsInfo.Count, _model.Inning, offenseSide, true);

            int currScoreDiff = _score.GetTotalTeamRuns(offenseSide) - _score.GetTotalTeamRuns(defenseSide);

            // Runs are credited in list order, which matters because the lead-taking rule below
            // indexes into the same list.
            foreach (RunInfo runInfo in scoredRunsInfo)
            {
                ValidateRun(runInfo);
            }

            // Pitcher of Record Rules

            // See if a Blown Save occurred
            if (prevScoreDiff < 0 && currScoreDiff >= 0)
            {
                // The fielding team had the lead and it is now tied or gone. The pitcher in the
                // game when that happens is the candidate for the blown save.
                LineupCard.PitcherEntry blownSavePitcher   = _model.GetCurrentPitcherEntry();
                // Example: inning 7 with 2 innings pitched gives 6 innings involved. This is
                // compared against the game length minus kMinSaveInningsPitched below.
                float                   numInningsInvolved = (_model.Inning + 1) - blownSavePitcher.PitchingResults.InningsPitched;

                // Requires that the pitcher entered with a lead and has not already been charged a
                // blown save, so one pitcher gets at most one.
                if (_currentPitchersInitialLead[(int)defenseSide] > 0 && blownSavePitcher.PitchingResults.BlownSaves == 0)
                {
                    // Check whether the initial lead was <= 3
                    // OR
                    // Check the innings involved against the length of the game
                    if (_currentPitchersInitialLead[(int)defenseSide] <= kMaxSaveLead || numInningsInvolved <= ManagerSingleton<GlobalData>.Instance.GameSetup.NbInnings - kMinSaveInningsPitched)
                    {
                        // Example: entering with a lead of 2 meets the lead test; a lead of 5 can
                        // still qualify through the innings test.
                        _model.GetDefenseLineup().IncreasePitchingStat(blownSavePitcher, PitchingResults.CumulativeStats.BlownSave);
                    }
                }
            }

            // Check score differential for Pitcher of Record rules
            if (prevScoreDiff <= 0 && currScoreDiff > 0)
            {
                // Index of the run that put the batting team ahead. Example: down 1, three runs
                // score, the difference becomes 2, so the index is 3 - 2 = 1. That is the second
                // run, the one scored after the tying run.
                int newRunsLead = scoredRunsInfo.Count - currScoreDiff;

                // The batting team's current pitcher becomes the winner. If it has none, its last
                // used pitcher is taken instead.
                LineupCard.PitcherEntry responsiblePitcher = _model.GetOffenseLineup().GetCurrentPitcherEntry();
                if (responsiblePitcher == null)
                {
                    responsiblePitcher = _model.GetOffenseLineup().GetLastPitcherEntry();
                }

                // The pitcher responsible for the go-ahead run becomes the loser. This runs every
                // time the lead changes hands, so the last lead change decides the pitchers of
                // record.
                ChangeWinningPitcher(offenseSide, responsiblePitcher, scoredRunsInfo[newRunsLead].ResponsiblePitcher, null);
            }
        }

        //--------------------------------------------------
        public void ChangeWinningPitcher(TeamSide winningSide, LineupCard.PitcherEntry winningPitcher, LineupCard.PitcherEntry losingPitcher, LineupCard.PitcherEntry savingPitcher)
        //--------------------------------------------------
        {
            // Both pitchers must be non-null, because their ids are read below; a null saving
            // pitcher is sent as -1.
            _winningPitcher = winningPitcher;
            _losingPitcher = losingPitcher;

            // The ids are also stored on the model, then pushed to the other peers so their copies
            // of the decision match this one.
            _model.WinPitcherId = winningPitcher.PlayerData.Id;
            _model.LosePitcherId = losingPitcher.PlayerData.Id;
            _model.SavePitcherId = savingPitcher != null ? savingPitcher.PlayerData.Id : -1;
            _model.SendServerToClientRPC("RPC_ChangeWinningPitcher", RPCMode.Others, new object[] { (int)winningSide, _model.WinPitcherId, _model.LosePitcherId, _model.SavePitcherId });
        }

        //------------------------
        public void RecordError(LineupCard.PlayerEntry fielder)
        //------------------------
        {
            // Only one fielder is held per play; a second call replaces the first.
            _fielderResponsibleForError = fielder;
        }

        //------------------------
        public void OnGameOver(BallGameModel.eGameOverType gameOverType, TeamSide winningSide, bool recordStats = true)
        //------------------------
        {
            // Adding zero runs to the current inning for the side at bat touches the final
            // half-inning's line score without changing either total.
            _score.AddRunsToInning(0, _model.Inning, _model.GetOffenseSide(), true);

            // The two lineups are chosen by opposite tests on winningSide, so they are always
            // different cards.
            LineupCard winningLineup = (winningSide == TeamSide.Home) ? _model.HomeLineupCard : _model.AwayLineupCard;
            LineupCard losingLineup  = (winningSide == TeamSide.Away) ? _model.HomeLineupCard : _model.AwayLineupCard;

            // NOTE: Due to force win being activated, the pitcher of record being determined automatically checks winning/losing state,
            // so we cannot rely on it to assign the players as winner/loser – we need to explicitly specify the winner based on the 
            // pitcher of record 
            if (ManagerSingleton<BallGameModel>.Instance.IsForceWinEnabled)
            {
                // With forced wins, the last pitcher on each side becomes the pitcher of record,
                // and later the winner is also credited with the save.
                _winningPitcher = winningLineup.GetLastPitcherEntry();
                _losingPitcher  = losingLineup.GetLastPitcherEntry();
            }

            GameSetup setup = ManagerSingleton<GlobalData>.Instance.GameSetup;

            // Someone was ejected and their team forfeited the game.
            if (gameOverType == BallGameModel.eGameOverType.ForfeitEnding)
            {
                // A forfeit skips the lead-based rules entirely. Each side's last used pitcher
                // takes the win or the loss.
                _winningPitcher = winningLineup.GetLastPitcherEntry();

                if (recordStats == true)
                {
                    winningLineup.IncreasePitchingStat(_winningPitcher, PitchingResults.CumulativeStats.Win);
                    setup.IncreaseGameStat(winningSide, _winningPitcher.PlayerData.Id, PlayerStats.eStats.Wins);
                }

                _losingPitcher   = losingLineup.GetLastPitcherEntry();

                if (recordStats == true)
                {
                    losingLineup.IncreasePitchingStat(losingLineup.GetLastPitcherEntry(), PitchingResults.CumulativeStats.Loss);
                    setup.IncreaseGameStat(winningSide.OtherSide(), losingLineup.GetLastPitcherEntry().PlayerData.Id, PlayerStats.eStats.Losses);
                }
            }
            else
            {
                // In the normal path _winningPitcher must already be set, because its id is read
                // here. This block only runs when the winner is the team's first used pitcher, the
                // starter.
                if (_winningPitcher.PlayerData.Id == winningLineup.UsedPitchers[0].PlayerData.Id)
                {
                    bool winningPitcherIsStarter = false;

                    // Keeps the starter as winner after a mercy ending, in a game scheduled for
                    // fewer than 9 innings, or when the starter pitched at least 5 innings.
                    // Otherwise a relief winner may replace him.
                    if (gameOverType == BallGameModel.eGameOverType.MercyEnding ||
                        ManagerSingleton<GlobalData>.Instance.GameSetup.NbInnings < 9 ||
                        _winningPitcher.PitchingResults.InningsPitched >= 5)
                    {
                        winningPitcherIsStarter = true;
                    }

                    // Use the relief pitcher as the winner of there is one and the starter is
                    // determined as the winner.
                    if (winningPitcherIsStarter == false)
                    {
                        // The choice among relievers is left to the lineup card, which is given
                        // the winning side's player stats. A null result keeps the starter.
                        LineupCard.PitcherEntry reliefWinner = winningLineup.DetermineReliefWinnerForStarter(ManagerSingleton<GlobalData>.Instance.GameSetup.GetTeamPlayerStats(winningSide));
                        if (reliefWinner != null)
                        {
                            _winningPitcher = reliefWinner;
                        }
                    }
                }

                // With recordStats false, the pitchers of record are still decided and sent below;
                // only the stat increments are skipped.
                if (recordStats == true)
                {
                    winningLineup.IncreasePitchingStat(_winningPitcher, PitchingResults.CumulativeStats.Win);
                    setup.IncreaseGameStat(winningSide, _winningPitcher.PlayerData.Id, PlayerStats.eStats.Wins);

                    // NOTE: Don't assign the loss to the loser's last pitcher entry since this entry
                    // may have entered the game after losing the game.
                    losingLineup.IncreasePitchingStat(_losingPitcher, PitchingResults.CumulativeStats.Loss);
                    setup.IncreaseGameStat(winningSide.OtherSide(), _losingPitcher.PlayerData.Id, PlayerStats.eStats.Losses);
                }
            }

            // Holds the same card as winningLineup, since both use the same test on winningSide.
            LineupCard winningLineupCard     = (winningSide == TeamSide.Home) ? _model.HomeLineupCard : _model.AwayLineupCard;
            LineupCard.PitcherEntry lastPitcher = winningLineupCard.GetLastPitcherEntry();
            // Cleared first so a save is reported only if one is awarded below.
            _model.SavePitcherId = -1;

            LineupCard.PitcherEntry savingPitcher = null;

            if (ManagerSingleton<BallGameModel>.Instance.IsForceWinEnabled == true)
            {
                savingPitcher = _winningPitcher;

                if (recordStats == true)
                {
                    winningLineup.IncreasePitchingStat(_winningPitcher, PitchingResults.CumulativeStats.Save);

                    setup.IncreaseGameStat(winningSide, _winningPitcher.PlayerData.Id, PlayerStats.eStats.Saves);
                }
            }
            // Award a Save if the last pitcher was subbed for
            else if (lastPitcher != _winningPitcher)
            {
                // Snapshots taken for the winning side when it last changed pitchers, so they
                // describe the last pitcher's entry situation.
                int currentPitcherInitialLead            = _currentPitchersInitialLead[(int)winningSide];
                int currentPitcherInitialBaserunnerCount = _currentPitchersInitialBaserunnerCount[(int)winningSide];

                // Any one of three conditions earns the save. First, entering with a lead from 1
                // to 3 and pitching at least one inning. Second, pitching at least
                // kMinSaveInningsPitched innings. Third, an entry lead no larger than runners on
                // base plus 2. Example: entering up 4 with 2 on base gives 4 <= 4.
                if ((currentPitcherInitialLead > 0 && currentPitcherInitialLead <= kMaxSaveLead && lastPitcher.PitchingResults.InningsPitched >= 1) ||
                    lastPitcher.PitchingResults.InningsPitched >= kMinSaveInningsPitched ||
                    currentPitcherInitialLead <= currentPitcherInitialBaserunnerCount + 2)
                {
                    if (recordStats == true)
                    {
                        winningLineup.IncreasePitchingStat(lastPitcher, PitchingResults.CumulativeStats.Save);

                        setup.IncreaseGameStat(winningSide, lastPitcher.PlayerData.Id, PlayerStats.eStats.Saves);
                    }

                    // savingPitcher stays null when the winner finished the game himself or no
                    // condition held.
                    savingPitcher = lastPitcher;
                }
            }

            // Sends the final decision to the model and to the other peers.
            ChangeWinningPitcher(winningSide, _winningPitcher, _losingPitcher, savingPitcher);
        }

        //=================
        // Private Interface

        //------------------
        private void OnOut(Runner runner, eOutType outType, int playOutCount)
        //------------------
        {
            // Runs for every out, including the third out of a half-inning.
            GameSetup setup = ManagerSingleton<GlobalData>.Instance.GameSetup;

            // Find a stealing attempt record for this runner
            if (ManagerSingleton<BallGameModel>.Instance.StealAttemptOngoing == true && 
                _model.IsBallDead == false && _model.WasBallHit == false)
            {
                // Only attempts during a live ball that was not hit are judged. A matching runner
                // who has not yet reached the target base is charged with caught stealing, but the
                // attempt stays in the list.
                foreach (StealAttemptInfo stealAttempt in _stealAttempts)
                {
                    // Found a record for the runner. Have yet to touch the base so update
                    // the record as a failure.
                    if (stealAttempt.Runner.PlayerData.Id == runner.PlayerData.Id && stealAttempt.Succeeded == false)
                    {
                        // This runner will be removed later when it is determined that the selection play resulted
                        // in an out so it counts against the steal attempt.
                        setup.IncreaseGameStat(_model.GetOffenseSide(), stealAttempt.Runner.PlayerData.Id, PlayerStats.eStats.CaughtStealing);

                        // Track health data
                        PlayingUser playingUserOffense = setup.GetPlayingUserOffense();
                        // The analytics action is reported only for a non-AI offense.
                        User offenseUser = setup.GetUser(playingUserOffense);
                        if (offenseUser.Device != Device.Ai)
                        {
                            com.adobe.mobile.ADBMobile.TrackAction("Caught Stealing", null);
                        }
                    }
                }
            }

            // Despite the name, this holds the fielding team's LineupCard.
            LineupCard defenseSide = _model.GetDefenseLineup();

            // The pitcher in the game is credited with every out, whichever fielder made it.
            defenseSide.IncreasePitchingStat(_model.GetCurrentPitcherEntry(), PitchingResults.CumulativeStats.Out);
            setup.IncreaseGameStat(_model.GetDefenseSide(), _model.GetCurrentPitcherEntry().PlayerData.Id, PlayerStats.eStats.OutsRecorded);

            // The runner had just reach the last base and the ball is dead, so the batter will end up with a hit.
            if (runner.LineupEntry == _model.GetCurrentBatterEntry()
                && runner.CurrentBase.BaseType != eBaseType.ke_HomePlate
                && outType == eOutType.TagOut
            )
            {
                // A batter tagged out short of home still gets hit credit for the bases already
                // reached. The enum value plus one gives the base count, which then goes through
                // the error and fielder's-choice rules.
                HandleBatterReachingBases((int)runner.CurrentBase.BaseType + 1);
            }
        }

        //---------------------
        private void OnStealAttempt(eBaseType baseType, Runner runner)
        //---------------------
        {
            // Several attempts can be open at once, for example on a double steal.
            _stealAttempts.Add(new StealAttemptInfo(runner, baseType));
        }

        //---------------------
        private void OnRunnerTouchedBase(Runner runner, eBaseType baseType)
        //---------------------
        {
            // A touch counts toward a steal only while the ball is live and was not hit.
            if (_model.IsBallDead == false && _model.WasBallHit == false)
            {
                foreach (StealAttemptInfo stealAttempt in _stealAttempts)
                {
                    // Matched by runner reference and target base. The break below stops after the
                    // first match, so only one attempt is marked per touch.
                    if (stealAttempt.Runner == runner && stealAttempt.BaseType == baseType)
                    {
                        stealAttempt.Succeeded = true;
                        // Credit waits until every open attempt has succeeded. If any runner never
                        // makes it, no one is credited before the play reset clears the list.
                        if (AllStealAttemptsSucceeded())
                        {
                            AwardStolenBases();
                        }

                        // Track health data
                        GameSetup setup = ManagerSingleton<GlobalData>.Instance.GameSetup;
                        PlayingUser playingUserOffense = setup.GetPlayingUserOffense();
                        User offenseUser = setup.GetUser(playingUserOffense);
                        if (offenseUser.Device != Device.Ai)
                        {
                            com.adobe.mobile.ADBMobile.TrackAction("Stolen Base", null);
                        }
                        break;
                    }
                }
            }
        }

        //---------------------
        private bool AllStealAttemptsSucceeded()
        //---------------------
        {
            // An empty list counts as all succeeded.
            foreach (StealAttemptInfo stealAttempt in _stealAttempts)
            {
                if (stealAttempt.Succeeded == false)
                {
                    return false;
                }
            }
            return true;
        }

        //---------------------
        private void AwardStolenBases()
        //---------------------
        {
            // Credits every attempt in the list, then empties it so the same steals cannot be
            // credited twice.
            LineupCard offenseLineup = _model.GetOffenseLineup();

            foreach (StealAttemptInfo stealAttempt in _stealAttempts)
            {
                // Assumes each stealing runner's lineup entry is a BatterEntry; any other entry
                // type makes the cast throw.
                LineupCard.BatterEntry runner = (LineupCard.BatterEntry)stealAttempt.Runner.LineupEntry;
                offenseLineup.IncreaseBattingStat(runner, BattingResults.CumulativeStats.StolenBase);

                ManagerSingleton<GlobalData>.Instance.GameSetup.IncreaseGameStat(_model.GetOffenseSide(), stealAttempt.Runner.PlayerData.Id, PlayerStats.eStats.StolenBases);
            }
            _stealAttempts.Clear();
        }

        //------------------------------------
        private void UpdateCurrentPitcherLead(bool forcedSubstitution)
        //------------------------------------
        {
            // Runs when a pitching change happens: it records the new pitcher's lead and runners
            // on base at entry.
            TeamSide offenseSide = _model.GetOffenseSide();
            TeamSide defenseSide = _model.GetDefenseSide();

            // Keep track of the pitcher's initial lead which is used when determining
            // if the pitcher recorded a save.
            _currentPitchersInitialLead[(int)defenseSide] = _score.GetTotalTeamRuns(defenseSide) - _score.GetTotalTeamRuns(offenseSide);
            // The lead is taken from the fielding team's view, so it is zero or negative when tied
            // or trailing. Runners are counted without the batter.
            _currentPitchersInitialBaserunnerCount[(int)defenseSide] = _model.RunnerCollection.ActiveRunnersWithoutBatter.Count;
        }

        //---------------------
        private void OnPlayReset(bool newHalfInning, bool newBatter)
        //---------------------
        {
            // Per-play state is cleared here, so an error or steal never carries into the next
            // play.
            _fielderResponsibleForError = null;
            _stealAttempts.Clear();
        }

        //---------------------
        private void OnRestoreInProgressGame()
        //---------------------
        {
            // A restored game starts with no pending error or steal attempts, the same as after a
            // play reset.
            OnPlayReset(false, false);
        }
    }
}
