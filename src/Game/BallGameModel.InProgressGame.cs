/*
 * Captures the live state of a ball game into the _gameInProgress snapshot and rebuilds a game
 * from that snapshot, plus the shared object-creation step both paths use.
 * UpdateDataForGameInProgress copies teams, uniforms, lineups, per-player stats, bench and bullpen
 * ids, score, inning, runners, the ball-strike count, scorer data and elapsed time into the
 * snapshot. RestoreInProgressGame is a coroutine that pauses the simulation, resets per-play
 * flags, reapplies the saved count, waits for client sync and then raises a multiplayer barrier.
 * The barrier callback tears down play objects and asks PlayerFactory for one runner per saved
 * base runner plus the batter. PlayerFactory reports back through OnObjectsCreatedBarrier, which
 * wires up the bases when they were part of the batch and hands off to a coroutine.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using GameFramework;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Game
{
    /// <summary>
    /// A model representing a given scenario within a game that serves as a state machine which guides the overall flow
    /// of the current ball simulation.
    /// </summary>
    public partial class BallGameModel : ManagerSingleton<BallGameModel>, IStateSyncedObject
    {
        /// <summary>
        /// Rebuilds the snapshot from scratch on every call: players are stored by id, and each
        /// stats object is a new instance filled through IncreaseStat, so the snapshot keeps its
        /// own counters rather than references to the live result objects.
        /// </summary>
        private void UpdateDataForGameInProgress()
        {
            // Most of the later steps append with Add (inning runs, used batters, bench, pitchers,
            // bullpen, runners), so they depend on this reset to avoid stacking entries from an
            // earlier save on top of the new ones.
            _gameInProgress.Clear();

            _gameInProgress.HomeTeamInfo.Team = ManagerSingleton<GlobalData>.Instance.GameSetup.GetTeam(TeamSide.Home);
            _gameInProgress.AwayTeamInfo.Team = ManagerSingleton<GlobalData>.Instance.GameSetup.GetTeam(TeamSide.Away);
            _gameInProgress.HomeTeamInfo.Uniform = _homeUniform.Id;
            _gameInProgress.AwayTeamInfo.Uniform = _awayUniform.Id;
            _gameInProgress.HomeTeamInfo.BatterIndex = GetTeamBatterIndex(TeamSide.Home);
            _gameInProgress.AwayTeamInfo.BatterIndex = GetTeamBatterIndex(TeamSide.Away);
            _gameInProgress.HomeTeamInfo.PitcherIndex = ManagerSingleton<GlobalData>.Instance.GameSetup.HomeTeamPitcherIndex;
            _gameInProgress.AwayTeamInfo.PitcherIndex = ManagerSingleton<GlobalData>.Instance.GameSetup.AwayTeamPitcherIndex;
            // Index 0 of _pitcherHasFacedOneBatter is read as the home side and index 1 as the
            // away side; this matches the order used for the scorer arrays further down.
            _gameInProgress.HomeTeamInfo.PitcherFacedOneBatter = _pitcherHasFacedOneBatter[0];
            _gameInProgress.AwayTeamInfo.PitcherFacedOneBatter = _pitcherHasFacedOneBatter[1];
            _gameInProgress.HomeTeamInfo.TeamScoreData.TotalErrors = Score.GetTotalErrors(TeamSide.Home);
            _gameInProgress.HomeTeamInfo.TeamScoreData.TotalHits = Score.GetTotalHits(TeamSide.Home);
            _gameInProgress.HomeTeamInfo.TeamScoreData.TotalRuns = Score.GetTotalTeamRuns(TeamSide.Home);

            // Inning totals are appended in the order Score returns them, so InningRuns[k] stays
            // aligned with inning k of the scoreboard; an empty list simply leaves InningRuns
            // empty.
            List<int> detailedTotalHomeRuns = Score.GetDetailedTeamRuns(TeamSide.Home);
            for (int i = 0; i < detailedTotalHomeRuns.Count; i++)
            {
                _gameInProgress.HomeTeamInfo.TeamScoreData.InningRuns.Add(detailedTotalHomeRuns[i]);
            }

            _gameInProgress.AwayTeamInfo.TeamScoreData.TotalErrors = Score.GetTotalErrors(TeamSide.Away);
            _gameInProgress.AwayTeamInfo.TeamScoreData.TotalHits = Score.GetTotalHits(TeamSide.Away);
            _gameInProgress.AwayTeamInfo.TeamScoreData.TotalRuns = Score.GetTotalTeamRuns(TeamSide.Away);

            List<int> detailedTotalAwayRuns = Score.GetDetailedTeamRuns(TeamSide.Away);
            for (int i = 0; i < detailedTotalAwayRuns.Count; i++)
            {
                _gameInProgress.AwayTeamInfo.TeamScoreData.InningRuns.Add(detailedTotalAwayRuns[i]);
            }

            // Exactly nine lineup slots are copied, so both BattingLineup and each roster's
            // Fielders must hold at least nine entries or this loop throws an index error.
            for (int i = 0; i < 9; i++)
            {
                _gameInProgress.HomeTeamInfo.BattingLineup[i] = HomeLineupCard.TeamRosterData.Fielders[i];
                _gameInProgress.AwayTeamInfo.BattingLineup[i] = AwayLineupCard.TeamRosterData.Fielders[i];
            }

            // Track used batters and their stats to restore if game is continued
            for (int i = 0; i < HomeLineupCard.UsedBatters.Count; i++)
            {
                // UsedBatters is a list of lists, and the outer index i is kept as is, so the
                // players who have batted in lineup slot i land in the snapshot's UsedBatters[i].
                // That target list must already exist for every slot the lineup card has.
                for (int j = 0; j < HomeLineupCard.UsedBatters[i].Count; j++)
                {
                    GameInProgress.UsedBatterInfo usedBatter = new GameInProgress.UsedBatterInfo();

                    usedBatter.Id = HomeLineupCard.UsedBatters[i][j].PlayerData.Id;

                    // A batter with no BattingResults leaves BattingStats unset in the snapshot.
                    // Otherwise eleven counters are carried over by adding each one to a fresh
                    // object; for example, 4 at-bats with 2 hits become AtBat +4 and Hit +2.
                    if (HomeLineupCard.UsedBatters[i][j].BattingResults != null)
                    {
                        usedBatter.BattingStats = new BattingResults();
                        usedBatter.BattingStats.IncreaseStat(BattingResults.CumulativeStats.AtBat, HomeLineupCard.UsedBatters[i][j].BattingResults.AtBats);
                        usedBatter.BattingStats.IncreaseStat(BattingResults.CumulativeStats.Hit, HomeLineupCard.UsedBatters[i][j].BattingResults.Hits);
                        usedBatter.BattingStats.IncreaseStat(BattingResults.CumulativeStats.Double, HomeLineupCard.UsedBatters[i][j].BattingResults.Doubles);
                        usedBatter.BattingStats.IncreaseStat(BattingResults.CumulativeStats.Triple, HomeLineupCard.UsedBatters[i][j].BattingResults.Triples);
                        usedBatter.BattingStats.IncreaseStat(BattingResults.CumulativeStats.Homerun, HomeLineupCard.UsedBatters[i][j].BattingResults.Homeruns);
                        usedBatter.BattingStats.IncreaseStat(BattingResults.CumulativeStats.Run, HomeLineupCard.UsedBatters[i][j].BattingResults.Runs);
                        usedBatter.BattingStats.IncreaseStat(BattingResults.CumulativeStats.RunBattedIn, HomeLineupCard.UsedBatters[i][j].BattingResults.RunsBattedIn);
                        usedBatter.BattingStats.IncreaseStat(BattingResults.CumulativeStats.StrikeOut, HomeLineupCard.UsedBatters[i][j].BattingResults.StrikeOuts);
                        usedBatter.BattingStats.IncreaseStat(BattingResults.CumulativeStats.Walk, HomeLineupCard.UsedBatters[i][j].BattingResults.Walks);
                        usedBatter.BattingStats.IncreaseStat(BattingResults.CumulativeStats.HitByPitch, HomeLineupCard.UsedBatters[i][j].BattingResults.HitByPitch);
                        usedBatter.BattingStats.IncreaseStat(BattingResults.CumulativeStats.StolenBase, HomeLineupCard.UsedBatters[i][j].BattingResults.StolenBases);
                    }

                    // Errors are the only fielding counter kept, and only when the batter has
                    // FieldingResults at all.
                    if (HomeLineupCard.UsedBatters[i][j].FieldingResults != null)
                    {
                        usedBatter.FieldingStats = new FieldingResults();
                        usedBatter.FieldingStats.IncreaseStat(FieldingResults.CumulativeStats.Error, HomeLineupCard.UsedBatters[i][j].FieldingResults.Errors);
                    }

                    // Entries are appended in the order the lineup card lists them, which keeps
                    // substitutions for a slot in their original sequence.
                    _gameInProgress.HomeTeamInfo.UsedBatters[i].Add(usedBatter);
                }

            }

            // The away side goes through the same two-level copy, writing into
            // AwayTeamInfo.UsedBatters[i].
            for (int i = 0; i < AwayLineupCard.UsedBatters.Count; i++)
            {
                for (int j = 0; j < AwayLineupCard.UsedBatters[i].Count; j++)
                {
                    GameInProgress.UsedBatterInfo usedBatter = new GameInProgress.UsedBatterInfo();

                    usedBatter.Id = AwayLineupCard.UsedBatters[i][j].PlayerData.Id;

                    if (AwayLineupCard.UsedBatters[i][j].BattingResults != null)
                    {
                        usedBatter.BattingStats = new BattingResults();
                        usedBatter.BattingStats.IncreaseStat(BattingResults.CumulativeStats.AtBat, AwayLineupCard.UsedBatters[i][j].BattingResults.AtBats);
                        usedBatter.BattingStats.IncreaseStat(BattingResults.CumulativeStats.Hit, AwayLineupCard.UsedBatters[i][j].BattingResults.Hits);
                        usedBatter.BattingStats.IncreaseStat(BattingResults.CumulativeStats.Double, AwayLineupCard.UsedBatters[i][j].BattingResults.Doubles);
                        usedBatter.BattingStats.IncreaseStat(BattingResults.CumulativeStats.Triple, AwayLineupCard.UsedBatters[i][j].BattingResults.Triples);
                        usedBatter.BattingStats.IncreaseStat(BattingResults.CumulativeStats.Homerun, AwayLineupCard.UsedBatters[i][j].BattingResults.Homeruns);
                        usedBatter.BattingStats.IncreaseStat(BattingResults.CumulativeStats.Run, AwayLineupCard.UsedBatters[i][j].BattingResults.Runs);
                        usedBatter.BattingStats.IncreaseStat(BattingResults.CumulativeStats.RunBattedIn, AwayLineupCard.UsedBatters[i][j].BattingResults.RunsBattedIn);
                        usedBatter.BattingStats.IncreaseStat(BattingResults.CumulativeStats.StrikeOut, AwayLineupCard.UsedBatters[i][j].BattingResults.StrikeOuts);
                        usedBatter.BattingStats.IncreaseStat(BattingResults.CumulativeStats.Walk, AwayLineupCard.UsedBatters[i][j].BattingResults.Walks);
                        usedBatter.BattingStats.IncreaseStat(BattingResults.CumulativeStats.HitByPitch, AwayLineupCard.UsedBatters[i][j].BattingResults.HitByPitch);
                        usedBatter.BattingStats.IncreaseStat(BattingResults.CumulativeStats.StolenBase, AwayLineupCard.UsedBatters[i][j].BattingResults.StolenBases);
                    }

                    if (AwayLineupCard.UsedBatters[i][j].FieldingResults != null)
                    {
                        usedBatter.FieldingStats = new FieldingResults();
                        usedBatter.FieldingStats.IncreaseStat(FieldingResults.CumulativeStats.Error, AwayLineupCard.UsedBatters[i][j].FieldingResults.Errors);
                    }

                    _gameInProgress.AwayTeamInfo.UsedBatters[i].Add(usedBatter);
                }
            }

            // Bench players are kept only as ids; the player objects themselves are not part of
            // the snapshot.
            for (int i = 0; i < HomeLineupCard.Bench.Count; i++)
            {
                _gameInProgress.HomeTeamInfo.Bench.Add(HomeLineupCard.Bench[i].Id);
            }

            for (int i = 0; i < AwayLineupCard.Bench.Count; i++)
            {
                _gameInProgress.AwayTeamInfo.Bench.Add(AwayLineupCard.Bench[i].Id);
            }

            // Unlike batters, pitchers form one flat list in the order they were used, each with
            // its own copy of fourteen pitching counters and the error count.
            for (int i = 0; i < HomeLineupCard.UsedPitchers.Count; i++)
            {
                GameInProgress.UsedPitcherInfo usedPitcher = new GameInProgress.UsedPitcherInfo();

                usedPitcher.Id = HomeLineupCard.UsedPitchers[i].PlayerData.Id;
                if (HomeLineupCard.UsedPitchers[i].PitchingResults != null)
                {
                    usedPitcher.PitchingStats = new PitchingResults();
                    usedPitcher.PitchingStats.IncreaseStat(PitchingResults.CumulativeStats.Out, HomeLineupCard.UsedPitchers[i].PitchingResults.Outs);
                    usedPitcher.PitchingStats.IncreaseStat(PitchingResults.CumulativeStats.Win, HomeLineupCard.UsedPitchers[i].PitchingResults.Wins);
                    usedPitcher.PitchingStats.IncreaseStat(PitchingResults.CumulativeStats.Loss, HomeLineupCard.UsedPitchers[i].PitchingResults.Losses);
                    usedPitcher.PitchingStats.IncreaseStat(PitchingResults.CumulativeStats.BlownSave, HomeLineupCard.UsedPitchers[i].PitchingResults.BlownSaves);
                    usedPitcher.PitchingStats.IncreaseStat(PitchingResults.CumulativeStats.Save, HomeLineupCard.UsedPitchers[i].PitchingResults.Saves);
                    usedPitcher.PitchingStats.IncreaseStat(PitchingResults.CumulativeStats.Run, HomeLineupCard.UsedPitchers[i].PitchingResults.Runs);
                    usedPitcher.PitchingStats.IncreaseStat(PitchingResults.CumulativeStats.EarnedRun, HomeLineupCard.UsedPitchers[i].PitchingResults.EarnedRuns);
                    usedPitcher.PitchingStats.IncreaseStat(PitchingResults.CumulativeStats.Hit, HomeLineupCard.UsedPitchers[i].PitchingResults.Hits);
                    usedPitcher.PitchingStats.IncreaseStat(PitchingResults.CumulativeStats.Double, HomeLineupCard.UsedPitchers[i].PitchingResults.Doubles);
                    usedPitcher.PitchingStats.IncreaseStat(PitchingResults.CumulativeStats.Triple, HomeLineupCard.UsedPitchers[i].PitchingResults.Triples);
                    usedPitcher.PitchingStats.IncreaseStat(PitchingResults.CumulativeStats.Homerun, HomeLineupCard.UsedPitchers[i].PitchingResults.Homeruns);
                    usedPitcher.PitchingStats.IncreaseStat(PitchingResults.CumulativeStats.StrikeOut, HomeLineupCard.UsedPitchers[i].PitchingResults.StrikeOuts);
                    usedPitcher.PitchingStats.IncreaseStat(PitchingResults.CumulativeStats.Walk, HomeLineupCard.UsedPitchers[i].PitchingResults.Walks);
                    usedPitcher.PitchingStats.IncreaseStat(PitchingResults.CumulativeStats.HitByPitch, HomeLineupCard.UsedPitchers[i].PitchingResults.HitByPitch);
                }
                if (HomeLineupCard.UsedPitchers[i].FieldingResults != null)
                {
                    usedPitcher.FieldingStats = new FieldingResults();
                    usedPitcher.FieldingStats.IncreaseStat(FieldingResults.CumulativeStats.Error, HomeLineupCard.UsedPitchers[i].FieldingResults.Errors);
                }
                // Current stamina is stored with every pitcher who has appeared, not only with the
                // one on the mound.
                usedPitcher.SavedStamina = HomeLineupCard.UsedPitchers[i].GameData.Stamina;

                _gameInProgress.HomeTeamInfo.UsedPitchers.Add(usedPitcher);
            }

            for (int i = 0; i < AwayLineupCard.UsedPitchers.Count; i++)
            {
                GameInProgress.UsedPitcherInfo usedPitcher = new GameInProgress.UsedPitcherInfo();

                usedPitcher.Id = AwayLineupCard.UsedPitchers[i].PlayerData.Id;
                if (AwayLineupCard.UsedPitchers[i].PitchingResults != null)
                {
                    usedPitcher.PitchingStats = new PitchingResults();
                    usedPitcher.PitchingStats.IncreaseStat(PitchingResults.CumulativeStats.Out, AwayLineupCard.UsedPitchers[i].PitchingResults.Outs);
                    usedPitcher.PitchingStats.IncreaseStat(PitchingResults.CumulativeStats.Win, AwayLineupCard.UsedPitchers[i].PitchingResults.Wins);
                    usedPitcher.PitchingStats.IncreaseStat(PitchingResults.CumulativeStats.Loss, AwayLineupCard.UsedPitchers[i].PitchingResults.Losses);
                    usedPitcher.PitchingStats.IncreaseStat(PitchingResults.CumulativeStats.BlownSave, AwayLineupCard.UsedPitchers[i].PitchingResults.BlownSaves);
                    usedPitcher.PitchingStats.IncreaseStat(PitchingResults.CumulativeStats.Save, AwayLineupCard.UsedPitchers[i].PitchingResults.Saves);
                    usedPitcher.PitchingStats.IncreaseStat(PitchingResults.CumulativeStats.Run, AwayLineupCard.UsedPitchers[i].PitchingResults.Runs);
                    usedPitcher.PitchingStats.IncreaseStat(PitchingResults.CumulativeStats.EarnedRun, AwayLineupCard.UsedPitchers[i].PitchingResults.EarnedRuns);
                    usedPitcher.PitchingStats.IncreaseStat(PitchingResults.CumulativeStats.Hit, AwayLineupCard.UsedPitchers[i].PitchingResults.Hits);
                    usedPitcher.PitchingStats.IncreaseStat(PitchingResults.CumulativeStats.Double, AwayLineupCard.UsedPitchers[i].PitchingResults.Doubles);
                    usedPitcher.PitchingStats.IncreaseStat(PitchingResults.CumulativeStats.Triple, AwayLineupCard.UsedPitchers[i].PitchingResults.Triples);
                    usedPitcher.PitchingStats.IncreaseStat(PitchingResults.CumulativeStats.Homerun, AwayLineupCard.UsedPitchers[i].PitchingResults.Homeruns);
                    usedPitcher.PitchingStats.IncreaseStat(PitchingResults.CumulativeStats.StrikeOut, AwayLineupCard.UsedPitchers[i].PitchingResults.StrikeOuts);
                    usedPitcher.PitchingStats.IncreaseStat(PitchingResults.CumulativeStats.Walk, AwayLineupCard.UsedPitchers[i].PitchingResults.Walks);
                    usedPitcher.PitchingStats.IncreaseStat(PitchingResults.CumulativeStats.HitByPitch, AwayLineupCard.UsedPitchers[i].PitchingResults.HitByPitch);
                }
                if (AwayLineupCard.UsedPitchers[i].FieldingResults != null)
                {
                    usedPitcher.FieldingStats = new FieldingResults();
                    usedPitcher.FieldingStats.IncreaseStat(FieldingResults.CumulativeStats.Error, AwayLineupCard.UsedPitchers[i].FieldingResults.Errors);
                }
                usedPitcher.SavedStamina = AwayLineupCard.UsedPitchers[i].GameData.Stamina;

                _gameInProgress.AwayTeamInfo.UsedPitchers.Add(usedPitcher);
            }

            // The bullpen is saved through each entry's PlayerId, in list order.
            for (int i = 0; i < HomeLineupCard.Bullpen.Count; i++)
            {
                _gameInProgress.HomeTeamInfo.Bullpen.Add(HomeLineupCard.Bullpen[i].PlayerId);
            }

            for (int i = 0; i < AwayLineupCard.Bullpen.Count; i++)
            {
                _gameInProgress.AwayTeamInfo.Bullpen.Add(AwayLineupCard.Bullpen[i].PlayerId);
            }

            // Handedness is read from the first pitcher in UsedPitchers, so each lineup card must
            // have at least one used pitcher before a save, or this line throws.
            _gameInProgress.HomeTeamInfo.PitcherHandedness = HomeLineupCard.UsedPitchers[0].PlayerData.ThrowSide;
            _gameInProgress.AwayTeamInfo.PitcherHandedness = AwayLineupCard.UsedPitchers[0].PlayerData.ThrowSide;

            // Track player stats to continue keeping track of them when the user continues.
            TeamPlayerStats homePlayerStats = ManagerSingleton<GlobalData>.Instance.GameSetup.GetTeamPlayerStats(TeamSide.Home);
            // Both sides are read from GameSetup before either is written, and the two calls below
            // use eOverwrite so the snapshot ends up holding GameSetup's current totals.
            TeamPlayerStats awayPlayerStats = ManagerSingleton<GlobalData>.Instance.GameSetup.GetTeamPlayerStats(TeamSide.Away);

            _gameInProgress.HomeTeamInfo.PlayerStats.UpdatePlayerStats(homePlayerStats, PlayerStats.eStatUpdateMode.eOverwrite);
            _gameInProgress.AwayTeamInfo.PlayerStats.UpdatePlayerStats(awayPlayerStats, PlayerStats.eStatUpdateMode.eOverwrite);

            // Inning number, the half being played and the out count let a restore resume at the
            // same point in the game.
            _gameInProgress.InningInfo.CurrentInning = Inning;
            _gameInProgress.InningInfo.CurrentInningSide = InningSide;
            _gameInProgress.InningInfo.Outs = Outs;

            // The batter is left out on purpose; each runner is stored as a player id, the base
            // occupied and the id of the pitcher charged with that runner.
            // HandleObjectCreationOnContinue adds one to this count to create the batter again.
            foreach (Runner runner in RunnerCollection.ActiveRunnersWithoutBatter)
            {
                _gameInProgress.InningInfo.RunnersOnBase.Add(
                    new GameInProgress.RunnerOnBase(
                        runner.LineupEntry.PlayerData.Id,
                        runner.CurrentBase.BaseType,
                        runner.ResponsiblePitcher.PlayerData.Id));
            }

            // The ball, strike and pitch counts of the at-bat in progress are kept so
            // RestoreInProgressGame can write them back after any count reset.
            _gameInProgress.AtBatInfo.AtBatBalls = ManagerSingleton<BallGameModel>.Instance.CurrentAtBat.Balls;
            _gameInProgress.AtBatInfo.AtBatStrikes = ManagerSingleton<BallGameModel>.Instance.CurrentAtBat.Strikes;
            _gameInProgress.AtBatInfo.AtBatPitchCount = ManagerSingleton<BallGameModel>.Instance.CurrentAtBat.PitchCount;

            // Winning and losing pitcher ids are copied from the official scorer, followed by its
            // two-element arrays for the initial lead and base-runner count, one entry per side.
            _gameInProgress.ResultInfo.WinningPitcherId = ManagerSingleton<BallGameModel>.Instance._officialScorer.WinningPitcherId;
            _gameInProgress.ResultInfo.LosingPitcherId = ManagerSingleton<BallGameModel>.Instance._officialScorer.LosingPitcherId;
            for (int i = 0; i < 2; ++i)
            {
                _gameInProgress.ResultInfo.PitchersInitialLead[i] = ManagerSingleton<BallGameModel>.Instance._officialScorer.CurrentPitchersInitialLead[i];
                _gameInProgress.ResultInfo.PitchersInitialBaserunnerCount[i] = ManagerSingleton<BallGameModel>.Instance._officialScorer.CurrentPitchersInitialBaserunnerCount[i];
            }

            // Elapsed play time in seconds since _gameStartTime; a game started at Time.time 120
            // and saved at 1920 records 1800.
            _gameInProgress.GameDuration = Time.time - _gameStartTime;
        }

        /// <summary>
        /// The order of steps matters here: pause the simulation, clear play flags, make sure there
        /// is a pitcher, reset the at-bat if needed, reapply the saved count, wait for clients,
        /// then send the RPC and open the RestoreGameInProgress barrier whose callback rebuilds
        /// runners.
        /// </summary>
        public IEnumerator RestoreInProgressGame()
        {
            ManagerSingleton<SimulationManager>.Instance.SetPause(true);
            State = eBallGameState.RestoreInProgressGame;
            PickOff = false;
            DuringPickOffPlay = false;
            WasBallPitched = false;

            ResetSubstitutionControllers();

            // With no current pitcher entry, a pitcher choice is forced and the coroutine polls
            // once per frame until an entry exists, then waits one second before it continues.
            if (GetCurrentPitcherEntry() == null)
            {
                // The pitcher was being forced to leave mid-play, so at this point we need to pick a new one
                OnNeedToForcePitcherSelect();

                while (GetCurrentPitcherEntry() == null)
                {
                    yield return new WaitForEndOfFrame();
                }

                // Wait a little bit for the new pitcher to settle
                yield return new WaitForSeconds(1.0f);
            }

            // Every per-play flag and counter is cleared and lingering runners are cleaned up, so
            // nothing from the interrupted play leaks into the restored state.
            _currentPlayOutCount = 0;
            DeadBallType = eDeadBallType.None;
            HitType = eHitType.None;
            StealAttemptOngoing = false;
            WasPitchCaught = false;
            WasBallTouchedByFielder = false;
            InfieldFlyCalled = false;
            WasFieldersChoice = false;
            DidRunnerAdvance = false;
            RunnerDispatcher.CleanupRunners(false);

            // IsNewAtBatRequired decides whether a fresh at-bat starts; the same flag is sent to
            // the other peers in the RPC below.
            SetupNewBatter = IsNewAtBatRequired;

            if (SetupNewBatter)
            {
                // Reset the count
                InitNextAtBat();
            }

            // This runs after InitNextAtBat on purpose, so the saved count wins over the reset. A
            // save at 2 balls, 1 strike and 4 pitches comes back as exactly that either way.
            CurrentAtBat.Balls = _gameInProgress.AtBatInfo.AtBatBalls;
            CurrentAtBat.Strikes = _gameInProgress.AtBatInfo.AtBatStrikes;
            CurrentAtBat.PitchCount = _gameInProgress.AtBatInfo.AtBatPitchCount;

            // The flag is raised here and the loop yields one frame at a time until something else
            // clears it or the multiplayer connection drops. When not connected, the loop does not
            // run at all.
            _waitForClientSync = true;
            while (_waitForClientSync && MultiplayerManager.IsConnected)
            {
                yield return 0;
            }

            // The RPC goes to the other peers with the current half-inning and batter flags. The
            // barrier then calls OnRestoreGameInProgressBarrier once it is reached.
            SendServerToClientRPC("RPC_RestoreInProgressGame", RPCMode.Others, SetupNewHalfInning, SetupNewBatter);
            MultiplayerManager.NewBarrier(MultiplayerManager.BarrierId.RestoreGameInProgress, OnRestoreGameInProgressBarrier);
        }

        /// <summary>
        /// The barrier payload is cast directly to ResetPlayBarrierData, so any other payload type
        /// throws. IsCreating is raised before teardown and creation, and HandleObjectsCreation
        /// lowers it only when it has nothing to create.
        /// </summary>
        private void OnResetPlayBarrier(object o)
        {
            ResetPlayBarrierData barrierData = (ResetPlayBarrierData) o;

            IsCreating = true;
            SetupNewHalfInning = barrierData.NewHalfInning;
            SetupNewBatter = barrierData.NewBatter;

            // Teardown runs before creation and gets the same half-inning flag, so objects tied to
            // the half inning are removed before their replacements are requested.
            HandleObjectsDestruction(false, SetupNewHalfInning);

            // True when the offensive user's Device equals Device.LocalUserCount.
            // HandleObjectsCreation computes its own local flag from the negation of this same
            // test.
            IsNetworkObserver = ManagerSingleton<GlobalData>.Instance.GameSetup.GetUserOffense().Device == Device.LocalUserCount;

            if (SetupNewHalfInning && IsMultiplayer)
            {
                // All clients must sync their networkViewIDs for the half inning in the same order so that
                // the observed clients can find the players.  ServerPlayerFactory already created all of the
                // networkViewIDs.
                GenerateNetworkViewIDs();
            }

            // The new-game argument is false, so bases and the bat drop are never created on this
            // path.
            HandleObjectsCreation(false, SetupNewHalfInning, SetupNewBatter);

            if (!ManagerSingleton<PlayerFactory>.Instance.IsActive)
            {
                // If Active, PlayerFactory is going to do the barrier for us in the CheckPlayerFactoryStatus function.
                MultiplayerManager.NewBarrier(MultiplayerManager.BarrierId.ResetReady, OnResetReadyBarrier);
            }
        }

        /// <summary>
        /// A restore always sets up a new batter and never a new half inning, so teardown keeps
        /// fielders, umpires and the ball, and only runners are recreated from the snapshot.
        /// </summary>
        private void OnRestoreGameInProgressBarrier(object o)
        {
            SetupNewHalfInning = false;
            SetupNewBatter = true;

            HandleObjectsDestruction(false, false);

            IsNetworkObserver = ManagerSingleton<GlobalData>.Instance.GameSetup.GetUserOffense().Device == Device.LocalUserCount;
            HandleObjectCreationOnContinue();

            if (!ManagerSingleton<PlayerFactory>.Instance.IsActive)
            {
                // If Active, PlayerFactory is going to do the barrier for us in the CheckPlayerFactoryStatus function.
                MultiplayerManager.NewBarrier(MultiplayerManager.BarrierId.RestoreGameInProgressReady, OnRestoreGameInProgressReadyBarrier);
            }
        }

        /// <summary>
        /// Raised by OnResetPlayBarrier and HandleObjectCreationOnContinue; HandleObjectsCreation
        /// lowers it when its batch is empty.
        /// </summary>
        public bool IsCreating { get; private set; }

		public bool IsDestroying { get; private set; }

        /// <summary>
        /// Set to true by HandleObjectCreationOnContinue just before the restored runners are
        /// requested.
        /// </summary>
        public bool IsRestoringInProgressGame { get; private set; }

		#region Sky Sphere

		/// <summary>
		/// Acts only when objects named "SkySphere" and "NYM_Full" both exist. It then hides the
		/// camera's Sky child and raises the far clip plane to 5000. The camera path assumes
		/// SimulationCameras(Clone) has MainCamera and Sky children; if any of them is missing,
		/// this throws.
		/// </summary>
		private void TempSkyboxActivator()
		{
			GameObject skyObj = GameObject.Find("SkySphere");
			GameObject stadium = GameObject.Find("NYM_Full"); //until we know for sure all stadiums need the skysphere

			if (skyObj != null && stadium != null)
			{
				GameObject simulationCameras = GameObject.Find("SimulationCameras(Clone)");
				GameObject mainCamera = simulationCameras.transform.FindChild("MainCamera").gameObject;
				GameObject skyDome = mainCamera.transform.FindChild("Sky").gameObject;
				skyDome.SetActive(false);

				Camera camera = mainCamera.GetComponent<Camera>();
				camera.farClipPlane = 5000;
			}
		}

        #endregion

        /// <summary>
        /// Builds a map from object type to CreationInfo (type, count, flag) and sends it to
        /// PlayerFactory in one batch. Dictionary.Add throws on a duplicate key, so each type other
        /// than Runner is added under exactly one condition.
        /// </summary>
        private void HandleObjectsCreation(bool newGame, bool newHalfInning = false, bool newBatter = true)
        {
            Dictionary<Type, CreationInfo> creationData = new Dictionary<Type, CreationInfo>();

            // True when the offensive user's Device differs from Device.LocalUserCount; every
            // entry except bases and the bat drop passes this value.
            bool isNetworkObserver = !(ManagerSingleton<GlobalData>.Instance.GameSetup.GetUserOffense().Device == Device.LocalUserCount);

            // The batting practice runner and the new batter both use the Runner key. If both
            // apply, the one entry creates two runners.
            if (ManagerSingleton<GlobalData>.Instance.GameSetup.BattingPractice && ManagerSingleton<GlobalData>.Instance.GameSetup.BattingPracticeNewRunnerBase != eBaseType.ke_None)
            {
                // Create a second runner for our BP runner
                creationData.Add(typeof(Runner), new CreationInfo(typeof(Runner), 1, isNetworkObserver));
            }

            if (newBatter)
            {
                // Worked case: in batting practice with a runner base set and newBatter true, the
                // entry added above already exists, so the Runner count becomes 2. Without batting
                // practice it is 1.
                int runnerCount = creationData.ContainsKey(typeof(Runner)) ? 2 : 1;
                creationData[typeof(Runner)] = new CreationInfo(typeof(Runner), runnerCount, isNetworkObserver);
            }

            if (newHalfInning)
            {
                // Create the umpires and fielders if we are switching sides
                creationData.Add(typeof(Umpire), new CreationInfo(typeof(Umpire), 4, isNetworkObserver));
                // Nine fielders, four umpires and one ball are created once per half inning.
                creationData.Add(typeof(Fielder), new CreationInfo(typeof(Fielder), 9, isNetworkObserver));
                creationData.Add(typeof(Baseball), new CreationInfo(typeof(Baseball), 1, isNetworkObserver));
            }

            if (newGame)
            {
                // Bases and the bat drop always pass true, whatever the local observer value is.
                creationData.Add(typeof(Base), new CreationInfo(typeof(Base), 4, true));
                creationData.Add(typeof(BaseballBatDrop), new CreationInfo(typeof(BaseballBatDrop), 1, true));

                // The sky adjustment runs after the batch is built, and it only takes effect on
                // the new-game path.
                TempSkyboxActivator();
            }

            // With an empty batch, no PlayerFactory callback will come, so IsCreating is lowered
            // here instead.
            if (creationData.Count > 0)
            {
                ManagerSingleton<PlayerFactory>.Instance.CreateInstances(this.transform, creationData, OnObjectsCreatedBarrier);
            }
            else
            {
                IsCreating = false;
            }
        }

		/// <summary>
		/// Counts active non-batter runners on first or second base and returns true as soon as the
		/// count reaches two. Runners on third are ignored, so runners on first and third give a
		/// count of 1 and return false.
		/// </summary>
		public bool NeedToRestrictThirdBaseman()
		{
		    int baseRunners = 0;
		    foreach (Runner runner in RunnerCollection.ActiveRunnersWithoutBatter)
		    {
		        if (runner.CurrentBase.BaseType == eBaseType.ke_FirstBase ||
		            runner.CurrentBase.BaseType == eBaseType.ke_SecondBase)
		        {
		            ++baseRunners;
		        }

                if (baseRunners >= 2)
		        {
		            return true;
		        }
		    }

            return false;
		}
        #region In-Progress Game

        /// <summary>
        /// Only the home team decides the logo. Exhibition, Friendly and Ranked games return before
        /// any lookup, as do scenes without a FieldLogos object or sessions with no active season.
        /// </summary>
        private void SetFieldLogos(eTeam homeTeam, eTeam awayTeam)
        {
            GameSetup gameSetup = ManagerSingleton<GlobalData>.Instance.GameSetup;
            if (gameSetup.GameMode == eGameMode.Exhibition || gameSetup.GameMode == eGameMode.Friendly || gameSetup.GameMode == eGameMode.Ranked)
            {
                // field logos are only shown for season and postseason games
                return;
            }

            FieldLogos fieldLogos = FindObjectOfType(typeof(FieldLogos)) as FieldLogos;
            if (fieldLogos == null)
            {
                Debug.Log("field logo cannot be found for BallGameModel");
                return;
            }

            ISeason season = ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.ActiveSeason;
            if (season != null)
            {
                if (season.SeasonKind == eSeasonKind.RegularSeason)
                {
                    // need to do various components of the regular season
                    Season regSeason = season as Season;

                    // check if all star game first
                    if (homeTeam.IsAllStar() == true)
                    {
                        // ALL STAR GAME
                        // the all star game is also a home/home type game so it has to be placed ahead of the real home/home checks
                        fieldLogos.ActivateLogo(FieldLogos.LogoType.ALL_STAR_GAME);
                    }
                    else
                    {
                        // check if opening day
                        WinLossRecord record = regSeason.GetWinLossRecord(homeTeam);
                        // Opening day is detected as the home team having no home wins and no home
                        // losses yet in this season; regular-season games that are neither this
                        // nor an all-star game activate no logo.
                        if (record.HomeWins == 0 && record.HomeLosses == 0)
                        {
                            // OPENING DAY
                            fieldLogos.ActivateLogo(FieldLogos.LogoType.OPENING_DAY);
                            return;
                        }
                    }
                }
                else
                {
                    // find which postseason
                    Postseason postSeason = null;
                    // A postseason that follows a regular season is read from ActivePostseason;
                    // every other non-regular season kind is read from StandalonePostseason.
                    if (season.SeasonKind == eSeasonKind.RegularPostSeason)
                    {
                        postSeason = ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.ActivePostseason;
                    }
                    else
                    {
                        postSeason = ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.StandalonePostseason;
                    }

                    // The logo depends on the level of the user's own series: WorldSeries gets its
                    // own logo, and every other level shares the postseason logo.
                    PostseasonSeries series = postSeason.GetUserSeries();
                    if (series.Level == ePostseasonLevel.WorldSeries)
                    {
                        // WORLD SERIES
                        fieldLogos.ActivateLogo(FieldLogos.LogoType.WORLD_SERIES);
                    }
                    else
                    {
                        // POST SEASON
                        fieldLogos.ActivateLogo(FieldLogos.LogoType.POST_SEASON);
                    }
                }
            }
        }
        
        /// <summary>
        /// Called when a game is continued.
        /// </summary>
        private void HandleObjectCreationOnContinue()
        {
            // Requests exactly one Runner batch, sized from the snapshot: two saved base runners
            // give 3 runners, the extra one being the batter. Both flags are raised before the
            // call so the creation callback can see that a restore is under way.
            Dictionary<Type, CreationInfo> creationData = new Dictionary<Type, CreationInfo>();

            bool isNetworkObserver = !(ManagerSingleton<GlobalData>.Instance.GameSetup.GetUserOffense().Device == Device.LocalUserCount);

            // Create a runner for each runner on base
            int numRunnerBases = _gameInProgress.InningInfo.RunnersOnBase.Count + 1; // + 1 for current batter

            creationData.Add(typeof(Runner), new CreationInfo(typeof(Runner), numRunnerBases, isNetworkObserver));

            if (creationData.Count > 0)
            {
                IsCreating = true;
                IsRestoringInProgressGame = true;
                ManagerSingleton<PlayerFactory>.Instance.CreateInstances(transform, creationData, OnObjectsCreatedBarrier);
            }
        }

        #endregion

        /// <summary>
        /// PlayerFactory calls this with the same map it was given, after the batch exists.
        /// </summary>
        public void OnObjectsCreatedBarrier(Dictionary<Type, CreationInfo> creationData)
        {
            if (creationData.ContainsKey(typeof(Base)))
            {
                // Need to init the bases now that both the transform and position are known
                CreationInfo basesInfo = creationData[typeof(Base)];
                // Bases come back in the order GetCreatedObjects yields them. Index 0 to 3 is cast
                // directly to eThrowLocation and paired with the fielder and runner positions at
                // the same index, so both position arrays need four entries and the creation order
                // decides each base's type.
                Bases = new Base[4];

                int index = 0;
                foreach (Base container in basesInfo.GetCreatedObjects<Base>())
                {
                    container.Type = (eThrowLocation) index;
                    container.Init(_fielderBasePositions[index].position, _runnerBasePositions[index].position);

                    Bases[index] = container;

                    index += 1;
                }

                // BatterBoxes is built from the base at index 3 and only when bases were created,
                // which happens on the new-game path.
                BatterBoxes = new BatterBoxes(Bases[3].transform, _fieldDimensionConstants);
            }

            // The follow-up coroutine starts for every batch, whether or not bases were part of
            // it.
            StartCoroutine(OnObjectsCreatedBarrierCoro(creationData));
        }
    }
}
