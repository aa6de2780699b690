/*
 * Holds runs crossing the plate during a batted-ball play as unofficial until the play can no
 * longer erase them, then hands them to the model in one batch. A hit starts the pending state.
 * Execute releases the held runs once too few forceable runners remain to make the last outs and
 * no foul has been triggered. A home run or a third-out tag of a runner not heading home also
 * releases them, while a half-inning end or play reset drops whatever is still pending. SubmitRun
 * builds each RunInfo from the runner, the current batter and OfficialScorer.ErrorRecorded. It
 * either dispatches the run at once or queues it.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace Game
{
    //-----------------------------------------------------------------------------
    public class RunInfo
    //-----------------------------------------------------------------------------
    {
        /// <summary>
        /// Immutable after construction: the scoring runner, the batter credited with it, the
        /// pitcher charged with it, and whether it was earned.
        /// </summary>
        public RunInfo(LineupCard.BatterEntry runner, LineupCard.BatterEntry responsibleBatter, LineupCard.PitcherEntry responsiblePitcher, bool earned)
        {
            Runner             = runner;
            ResponsibleBatter  = responsibleBatter;
            ResponsiblePitcher = responsiblePitcher;
            Earned             = earned;
        }

        public LineupCard.BatterEntry  Runner             { get; private set; }
        public LineupCard.BatterEntry  ResponsibleBatter  { get; private set; }
        public LineupCard.PitcherEntry ResponsiblePitcher { get; private set; }
        public bool              Earned             { get; private set; }
    }


    //===================================================================================
    public class RunValidator : IDisposable
    //===================================================================================
    {
        //-------------------
        // Instance Variables
        private BallGameModel              _model          = null;
        /// <summary>
        /// Read only for ErrorRecorded when a run is submitted.
        /// </summary>
        private OfficialScorer             _officialScorer = null;
        private RunnerDispatcher           _runnerDispatcher = null;
        /// <summary>
        /// Runs scored during the current unconfirmed play, in scoring order.
        /// </summary>
        private List<RunInfo>              _unofficialRuns = null; 
        /// <summary>
        /// False from a batted ball until the play is confirmed. While false, submitted runs are
        /// queued instead of dispatched.
        /// </summary>
        private bool                       _allRunsAreOfficial = true;

        //-----------------------------------------------------
        public RunValidator(BallGameModel model, OfficialScorer officialScorer)
        //-----------------------------------------------------
        {
            _model   = model;
            _officialScorer = officialScorer;

            _unofficialRuns = new List<RunInfo>();

            // Every handler subscribed here is removed in Dispose.
            _model.OnHalfInningOver        += OnHalfInningOver;
            _model.OnPlayReset             += OnPlayReset;
            _model.OnRestoreInProgressGame += OnRestoreInProgressGame;
            _model.OnBallHit               += OnBallHit;
            _model.OnBallDead              += OnBallDead;
            _model.OnOut                   += OnOut;

            // Starts with no pending runs and in the official state, so runs before any hit are
            // dispatched immediately.
            Reset();
        }

        //-------------------
        public void Dispose()
        //-------------------
        {
            _model.OnHalfInningOver        -= OnHalfInningOver;
            _model.OnPlayReset             -= OnPlayReset;
            _model.OnRestoreInProgressGame -= OnRestoreInProgressGame;
            _model.OnBallHit               -= OnBallHit;
            _model.OnBallDead              -= OnBallDead;
            _model.OnOut                   -= OnOut;

            _unofficialRuns.Clear();
        }

        //-----------
        private void Reset()
        //-----------
        {
            // Pending runs are discarded, not dispatched.
            CancelAllRuns();
            _allRunsAreOfficial = true;
        }

        //-------------------
        public void Execute()
        //-------------------
        {
            // Pending runs are held while the remaining outs could all still be made by force
            // plays. Example: with 2 outs left and 2 forceable runners, the runs wait; once one
            // runner is safe the count drops to 1 and the runs are dispatched.
            if (_allRunsAreOfficial == false)
            {
                int outsRemaining = BallGameModel.kOutPerInningSide - _model.Outs;
                // GetPossibleForceOutCount is capped at the outs remaining, so this is true
                // exactly when the count reaches the cap.
                bool enoughRunnersAreForceOut = outsRemaining <= GetPossibleForceOutCount();
                // Any foul trigger keeps the runs pending, because the play may not count at all.
                bool ballWasHitIntoFoulAndEntirePlayMoot = (_model.Baseball.FoulTrigger != eFoulTrigger.None);
                if (!enoughRunnersAreForceOut && !ballWasHitIntoFoulAndEntirePlayMoot)
                {
                    _allRunsAreOfficial = true;
                    ValidateAllRuns();
                }
            }
        }

        //------------------------------------------------
        private void OnBallHit(eHitType hitType, eDefensePosition bestCatcher)
        //------------------------------------------------
        {
            // From the moment of contact, runs wait for confirmation.
            _allRunsAreOfficial = false;
        }

        //---------------------------------
        private void OnOut(Runner runner, eOutType outType, int playOutCount)
        //---------------------------------
        {
            // Third out made by tagging a runner who is not heading home: runs that crossed before
            // the tag stand. They are dispatched here whatever the official flag says.
            if (_model.OutsRemainingInHalfInning == 0 &&
                outType                          == eOutType.TagOut &&
                runner.NextBase.BaseType         != eBaseType.ke_HomePlate)
            {
                ValidateAllRuns();
            }
        }

        //---------------------
        private void OnHalfInningOver()
        //---------------------
        {
            // Runs still pending when the half-inning ends never count.
            CancelAllRuns();
        }

        //---------------------------------------------
        private void OnPlayReset(bool newHalfInning, bool newBatter)
        //---------------------------------------------
        {
            Reset();
        }

        //-------------------------------------------------
        private void OnBallDead(eDeadBallType deadBallType)
        //-------------------------------------------------
        {
            // Home run recorded thus all unofficial runs become official
            if (deadBallType == eDeadBallType.HomeRun)
            {
                // A home-run dead ball makes every pending run count at once.
                _allRunsAreOfficial = true;
                ValidateAllRuns();
            }
        }

        //-------------------------------
        private void OnRestoreInProgressGame()
        //-------------------------------
        {
            Reset();
        }

        //-------------------------
        public void SubmitRun(Runner runner)
        //-------------------------
        {
            // Assumes the runner's lineup entry is a BatterEntry.
            LineupCard.BatterEntry runnerBatterEntry = (LineupCard.BatterEntry)runner.LineupEntry;
            LineupCard.BatterEntry currentBatterEntry   = _model.GetCurrentBatterEntry();

            // The current batter's run is charged to the pitcher now in the game; any other runner
            // carries the pitcher who was charged when that runner got on.
            LineupCard.PitcherEntry responsiblePitcher = runner.ResponsiblePitcher;
            if (runnerBatterEntry == currentBatterEntry)
            {
                  responsiblePitcher = _model.GetCurrentPitcherEntry();
            }

            // The current batter always gets the RBI credit, and the run is earned only when no
            // error has been recorded on this play.
            RunInfo runInfo = new RunInfo(
                runnerBatterEntry,
                currentBatterEntry,
                responsiblePitcher,
                !_officialScorer.ErrorRecorded 
                );

            // Outside an unconfirmed play, each run is sent alone in a one-element list.
            if (_allRunsAreOfficial == true)
            {
                _model.DispatchRunScored(new List<RunInfo>() { runInfo });
            }
            else
            {
                _unofficialRuns.Add(runInfo);
            }

        }

        //------------------------
        private void CancelAllRuns()
        //-------------------------
        {
            _unofficialRuns.Clear();
        }

        //--------------------------
        private void ValidateAllRuns()
        //--------------------------
        {
            // The same list instance is passed and then cleared, so handlers must use its contents
            // during the call.
            _model.DispatchRunScored(_unofficialRuns);
            _unofficialRuns.Clear();
        }

        //---------------------------------
        private int GetPossibleForceOutCount()
        //---------------------------------
        {
            // Counts active runners, the batter runner included, who could still be forced out.
            int possibleForceOutCount = 0;
            foreach(Runner runner in _model.RunnerCollection.ActiveRunners)
            {
                if (runner.IsForceOutPossible)
                {
                    possibleForceOutCount++;
                }
            }
            // Capped at the outs remaining, since no more force outs than that can happen.
            return Mathf.Min(possibleForceOutCount, _model.OutsRemainingInHalfInning);
        }
    }
}
