/*
 * BallGameModel runs the flow around each play: it starts a play, decides when the play may end,
 * and closes it with scoring, batter rotation and half-inning or game-over handling. It mirrors
 * those steps to other peers through RPC methods named by string. EndPlay(Action) stores one
 * callback in _onEndPlay, and EndPlayAndClearCallback runs it. A home run instead queues a timed
 * TaskSequence that SimulationManager.OnLogic ticks until it dispatches the home run sequence.
 * BladeScreenWipe completion delegates decide when the simulation unpauses and when the pause and
 * substitution buttons are allowed. Substitution methods edit the lineup card locally and send
 * only the player Id, which the receiving peer looks up in the roster of the matching side.
 */
namespace Game {

    using System;
    using System.Collections;
    using System.Collections.Generic;

    using GameFramework;
    using GameFramework.debug;

    using UnityEngine;

    public partial class BallGameModel : ManagerSingleton<BallGameModel>, IStateSyncedObject {

        /// <summary>
        /// Forwards the call to the other peers first, then does the local work, so both sides walk
        /// the same branch below.
        /// </summary>
        [RPC]
        public void StartPlay() {
            SendServerToClientRPC("StartPlay", RPCMode.Others);

            // Guarded by _timerIsStarted so that starting a later play does not restart the game
            // timer.
            if (!_timerIsStarted) {
                StartTimer();
            }

            // There are three paths. A new half inning without a forced pitcher substitution
            // unpauses only after the scoreboard wipe-out finishes. A new half inning after a
            // forced pitcher substitution unpauses at once and skips the wipe. A mid-inning play
            // only enables pausing and sets the bat camera.
            if (SetupNewHalfInning) {
                if(!_forcedPitcherSub) {
                    // force bats camera
                    ManagerSingleton<CameraManager>.Instance.ChangeMode(CameraMode.Bat);

                    // screen wipe out of the scoreboard
                    ManagerSingleton<BladeScreenWipe>.Instance.WipeScreenToStateWithDelay(0, BladeScreenWipe.eWipeState.Outro, delegate () {

                        // These steps run inside the outro callback, so the simulation stays
                        // paused and substitutions stay blocked until the scoreboard has wiped
                        // away.
                        SetupNewHalfInning = false;
                        ManagerSingleton<SimulationManager>.Instance.SetPause(false);
                        IsSubstitutionButtonPressAllowed = true;

                        ManagerSingleton<BallGameModel>.Instance.IsPauseButtonPressAllowed = true;


                        OnPlayStarted.Invoke();

                        Log.MB("Reset Play finished. Was Constrained When Unpauseable: " + PauseComponent.WasConstrainedWhenUnpauseable);
                        // A pause asked for while unpausing was not allowed is remembered in this
                        // flag; the flag is cleared before OnConstrainedPause so the deferred
                        // pause fires once.
                        if (PauseComponent.WasConstrainedWhenUnpauseable) {
                            PauseComponent.WasConstrainedWhenUnpauseable = false;
                            PauseComponent.OnConstrainedPause();
                        }
                    });
                } else {
                    // Forced pitcher substitution path: the camera is not changed and no wipe is
                    // played.
                    SetupNewHalfInning = false;
                    ManagerSingleton<SimulationManager>.Instance.SetPause(false);
                    IsSubstitutionButtonPressAllowed = true;

                    ManagerSingleton<BallGameModel>.Instance.IsPauseButtonPressAllowed = true;


                    OnPlayStarted.Invoke();
                    // _forcedPitcherSub is cleared only on this path, because the wipe path is
                    // reached only when the flag is already false.
                    _forcedPitcherSub = false;
                    Log.MB("Reset Play finished. Was Constrained When Unpauseable: " + PauseComponent.WasConstrainedWhenUnpauseable);
                    if (PauseComponent.WasConstrainedWhenUnpauseable) {
                        PauseComponent.WasConstrainedWhenUnpauseable = false;
                        PauseComponent.OnConstrainedPause();
                    }

                }
            } else {
                // Not a new half inning: the simulation pause state and the substitution
                // permission are left as they are here.
                ManagerSingleton<BallGameModel>.Instance.IsPauseButtonPressAllowed = true;

                // force bats camera
                ManagerSingleton<CameraManager>.Instance.ChangeMode(CameraMode.Bat);

                OnPlayStarted.Invoke();

                Log.MB("Reset Play finished. Was Constrained When Unpauseable: " + PauseComponent.WasConstrainedWhenUnpauseable);
                if (PauseComponent.WasConstrainedWhenUnpauseable) {
                    PauseComponent.WasConstrainedWhenUnpauseable = false;
                    PauseComponent.OnConstrainedPause();
                }
            }

            // Set right away on every path, not inside the wipe callback.
            ManagerSingleton<GlobalData>.Instance.GamePhase = eGamePhase.IN_GAME;
        }


        /// <summary>
        /// Local only, with no RPC: ScoreboardTransitionOutComplete becomes true once the wipe
        /// reaches Closed.
        /// </summary>
        public void DispatchScoreboardTransitionOutComplete() {
            ManagerSingleton<BladeScreenWipe>.Instance.WipeScreenToStateWithDelay(0, BladeScreenWipe.eWipeState.Closed, delegate () {
                ScoreboardTransitionOutComplete = true;
            });
        }


        [RPC]
        public void TransitionOutScoreboard() {
            SendServerToClientRPC("TransitionOutScoreboard", RPCMode.Others);

            // Every peer plays the mid-inning scoreboard outro, because the call was forwarded
            // above.
            UIScreenFactory.HUDMenuViewInstance.PlayScreenAnimation(HUDVariables.eAnimationControllerType.MidInningScoreboard, HUDVariables.eAnimationList.MidInningScoreboardOutro);
        }

        /// <summary>
        /// Linear scan of the active runners that stops at the first runner on baseType; with no
        /// active runners it returns false.
        /// </summary>
        public bool IsRunnerAtLocation(eBaseType baseType) {
            bool isRunnerAtBase = false;
            foreach (Runner runnerToAdvance in RunnerCollection.ActiveRunners) {
                if (runnerToAdvance.IsAtLocation(baseType)) {
                    isRunnerAtBase = true;
                    break;
                }
            }

            return isRunnerAtBase;
        }

        /// <summary>
        /// Returns true when the play may end. The checks run in a fixed order: a forced batting
        /// practice end first, then the foul detector gate, then the live-ball checks, and last the
        /// infinite fielding cheat.
        /// </summary>
        public bool CheckPlayEnd() {
            // For BP mode
            if(_gameInProgressForceEndPlay) {
                // A forced batting practice end skips every other check, including the cheat, and
                // refreshes the HUD out count after the outs are processed.
                ProcessBattingPracticeOutMode();
                UIScreenFactory.HUDMenuViewInstance.SetOutCount(Outs);
                return true;
            }

            // While the foul detector is not ready, the play never ends, whatever the state of the
            // ball.
            if(!_extremeFoulDetector.ReadyToEndPlay) {
                return false;
            }




            // Play does not end while the ball is considered live (Not a dead ball)
            bool isReadyToEndPlay = false;
            // A foul ball skips both live-ball checks and falls through to the cheat test. For a
            // live ball, the play can end early when no runners are active and nobody owns the
            // ball; otherwise every simulation object must report that it is ready.
            if (!IsBallFoul) {
                if(RunnerCollection != null) {
                    // Kept in a field rather than a local; a null RunnerCollection skips the
                    // early-end shortcut and goes on to the per-object check.
                    cachedRunnerCount = RunnerCollection.ActiveRunners.Count;
                    if(cachedRunnerCount == 0 && Baseball.Owner == null) {
                        isReadyToEndPlay = true;
                    }
                }

                if(!isReadyToEndPlay) {
                    // One object that is not ready stops the loop and returns false.
                    // cachedSimObject is reset to null on both exits so the field does not keep
                    // holding an object.
                    for(int i = 0; i < _simulationObjects.Count; i++) {
                        cachedSimObject = _simulationObjects[i];
                        if (!cachedSimObject.IsReadyToEndPlay) {
                            cachedSimObject = null;
                            return false;
                        }
                    }
                    cachedSimObject = null;
                }
            }

            // Example: a live ball, detector ready, no active runners and an unowned ball with the
            // cheat off returns true; with the cheat on, only the batting practice path can end a
            // play.
            return !_infiniteFieldingCheat;
        }


        /// <summary>
        /// Only one callback can be pending. A second call while _onEndPlay is set returns early,
        /// but the forced batting practice flag is cleared first either way.
        /// </summary>
        public void EndPlay(Action onEndPlay) {
            _gameInProgressForceEndPlay = false;
            if (_onEndPlay != null) {
                return;
            }

            _onEndPlay = onEndPlay;
            // this version of endplay gets called before we do any advancement of the base runners
            eGameOverType gameOverType = GetGameOverType();

            // Go check if a home run was hit (play end).  Since a new pitch can't be thrown without Umpire Post State,
            // Treat like a strikeout or a pop up
            if (Baseball.IsHomeRun || Baseball.IsFoulPoleHomeRun) {
                // A home run that does not end the game queues the delayed home run sequence and
                // leaves the callback stored. A game-ending play where only the foul-pole flag is
                // set ends immediately. A game-ending play with IsHomeRun set does nothing in this
                // method.
                if (gameOverType == eGameOverType.GameIsNotOver) {
                    // The null check keeps ExecuteHomeRunSequenceTasks from being added to OnLogic
                    // twice while a sequence is still running.
                    if (_homeRunSequenceTasks == null) {
                        ManagerSingleton<SimulationManager>.Instance.OnLogic += ExecuteHomeRunSequenceTasks;
                        _homeRunSequenceTasks = new TaskSequence(
                            new TimerTask(_playHomeRunSequenceDelay), // Wait before show the fireworks
                            new DelegateTask(delegate () { DispatchPlayHomeRunSequence(); })                // Display the fireworks
                            );
                    }
                } else if (!Baseball.IsHomeRun) {
                    // end the game here w/o showing the fireworks
                    EndPlayAndClearCallback();
                }
            } else if (!Baseball.IsHomeRun) {
                // Reached for any play with neither home run flag set.
                EndPlayAndClearCallback();
            }
        }

        //-------------------------------------------------------------
        public void EndGame() {
            // Go check if a home run was hit (play end).  Since a new pitch can't be thrown without Umpire Post State,
            // Treat like a strikeout or a pop up
            if (Baseball.IsHomeRun || Baseball.IsFoulPoleHomeRun) {
                // A home run delays the end of the game through the same queued sequence; any
                // other play ends the game at once through FinallyEndGame.
                if (_homeRunSequenceTasks == null) {
                    ManagerSingleton<SimulationManager>.Instance.OnLogic += ExecuteHomeRunSequenceTasks;
                    _homeRunSequenceTasks = new TaskSequence(
                        new TimerTask(_playHomeRunSequenceDelay),                                   // Wait before show the fireworks
                        new DelegateTask(delegate () { DispatchPlayHomeRunSequence(); })            // Display the fireworks
                        );
                }
            } else {
                FinallyEndGame();
            }
        }

        public void FinallyEndGame() {
            // Does nothing unless GetGameOverType reports that the game is over, so it can be
            // called speculatively.
            eGameOverType gameOverType = GetGameOverType();
            if (gameOverType != eGameOverType.GameIsNotOver) {
                EndGame(gameOverType);
            }
        }

        public void OnQuitFromMenu() {
            StopTimer();
            // Drops any queued home run sequence and unsubscribes it, so the fireworks cannot fire
            // after quitting; removing a handler that is not subscribed has no effect.
            _homeRunSequenceTasks = null;
            ManagerSingleton<SimulationManager>.Instance.OnLogic -= ExecuteHomeRunSequenceTasks;
            _currentHomeRunTotal = 0;
        }

        //-------------------------------------------------------------
        public void EndPlayAndClearCallback() {
            // EndPlay() does the scoring, batter rotation and half-inning work before the stored
            // callback runs.
            EndPlay();

            if (_onEndPlay != null) {
                _onEndPlay();
                // The field is cleared only after the callback returns, so a nested
                // EndPlay(Action) made from inside the callback returns early and its callback is
                // not stored.
                _onEndPlay = null;
            }
        }

        //-------------------------------------------------------------
        public void ExecuteHomeRunSequenceTasks(float deltaTime) {

            // Ticked with the logic step's deltaTime. When the sequence succeeds, it unsubscribes
            // itself and clears the field, which lets a later home run queue a new sequence.
            if (_homeRunSequenceTasks != null) {
                GameFramework.Task.Status status = _homeRunSequenceTasks.Execute(deltaTime);
                if (status == GameFramework.Task.Status.Succeeded) {
                    _homeRunSequenceTasks = null;
                    ManagerSingleton<SimulationManager>.Instance.OnLogic -= ExecuteHomeRunSequenceTasks;
                }
            }
        }

        //-------------------------------------------------------------
        public void EndPlay() {
            // Forces a full garbage collection at the end of every play.
            GC.Collect();

            // reset the home run / death flags
            _extremeFoulDetector.ResetFlags();

            // handle scoring for the just finished play
            if (CurrentAtBat != null) {
                // Scoring for the play runs only when an at-bat exists.
                _officialScorer.HandlePlayScoring();
            }

            eGameOverType gameOverType = GetGameOverType();
            // On game over, EndGame() takes over, and it may defer for a home run; the early
            // return also skips the _isNoDoubter reset at the end.
            if (gameOverType != eGameOverType.GameIsNotOver) {
				EndGame ();
				return;
            } else {
                // move the batter index
                if (CurrentAtBat != null&&CurrentAtBat.IsAtBatComplete()) {
                    // The lineup moves on only when the at-bat is complete, not after every play.
                    var player = GetCurrentBatterEntry();

                    // disable the first at bat flag
                    player.FirstAtBat = false;

					bool bp = ManagerSingleton<GlobalData>.Instance.GameSetup.BattingPractice;
					bool forceBatter = ManagerSingleton<GlobalData>.Instance.GameSetup.BattingPracticeForceCurrentBatter;

					// This equals !bp || !forceBatter, so only batting practice with the forced
					// current batter keeps the same hitter up. The index wraps over nine slots: 8
					// becomes 9, then resets to 0.
					if ( !bp || (bp && !forceBatter) ) {
						if (InningSide == InningSide.Top) {
							AwayTeamCurrentBatterIndex++;
							if (AwayTeamCurrentBatterIndex == 9) {
								AwayTeamCurrentBatterIndex = 0;
							}
						} else {
							HomeTeamCurrentBatterIndex++;
							if (HomeTeamCurrentBatterIndex == 9) {
								HomeTeamCurrentBatterIndex = 0;
							}
						}
                }
                    // Set for every completed at-bat, including the batting practice case where
                    // the index does not move.
                    CurrentPitcherHasFacedOneBatter = true;
                }

                if (IsHalfInningOver()) {
                    // since we aren't calling SetCurrentPitcher next pitch, make sure warm up activity gets stopped.
                    CurrentPitcherHasFacedOneBatter = true;

                    // EndHalfInning sets SetupNewHalfInning, so the next StartPlay takes the
                    // new-half-inning path.
                    EndHalfInning();
                }

                // Clients wipe only for a home run; once the half inning is over, the
                // half-inning swap does its own wipe, so the flag carries the same test the host
                // applies below.
                SendServerToClientRPC("RPC_ResetWipe", RPCMode.Others, (Baseball.IsHomeRun || Baseball.IsFoulPoleHomeRun) && !IsHalfInningOver());

				// Network observers skip this block; they get the same outcome through
				// RPC_ResetWipe, sent just above.
				if (!IsNetworkObserver) {
                    if (Baseball.IsHomeRun || Baseball.IsFoulPoleHomeRun) {
                        // Don't wipe again if half inning is over since half swap already wipes.
                        if (!IsHalfInningOver()) {
                            // Example: a mid-inning home run closes the wipe and then unpauses; a
                            // home run that ends the half only allows pausing; any other play only
                            // allows pausing.
                            ManagerSingleton<BladeScreenWipe>.Instance.WipeScreenToStateWithDelay(0, BladeScreenWipe.eWipeState.Closed, delegate () {
                                ManagerSingleton<SimulationManager>.Instance.SetPause(false);

                                ManagerSingleton<BallGameModel>.Instance.IsPauseButtonPressAllowed = true;
                            });
                        } else {
                            ManagerSingleton<BallGameModel>.Instance.IsPauseButtonPressAllowed = true;
                        }
                    } else {
                        ManagerSingleton<BallGameModel>.Instance.IsPauseButtonPressAllowed = true;
                    }
                }
            }

            // Reset after every play that does not end the game.
            _isNoDoubter = false;
        }

        public void DropBat(Runner runner, int dropId) {
            // The runner's bat transform and the dropId are handed to DroppedBat.
            DroppedBat.Drop(runner.BaseballBat.transform, dropId);
        }

        public void ResetDropBat () {
            // Forwarded to the other peers before the local reset.
            SendServerToClientRPC("RPC_ResetDropBat", RPCMode.Others);
            DroppedBat.Reset();
        }

        [RPC]
        private void RPC_ResetWipe(bool doWipeReset) {
            // Mirrors the host's home run branch in EndPlay; the host computes the flag before
            // sending.
            if (doWipeReset) {

                ManagerSingleton<BladeScreenWipe>.Instance.WipeScreenToStateWithDelay(0, BladeScreenWipe.eWipeState.Closed, delegate () {
                    ManagerSingleton<SimulationManager>.Instance.SetPause(false);

                    ManagerSingleton<BallGameModel>.Instance.IsPauseButtonPressAllowed = true;
                });
            } else {
                ManagerSingleton<BallGameModel>.Instance.IsPauseButtonPressAllowed = true;
            }
        }

        [RPC]
        private void RPC_ResetDropBat () {
            // Runs the same public method as the sender.
            ResetDropBat();
        }

        [RPC]
        private void RPC_ChangeHalfInning() {
            // The receiving peer sets SetupNewHalfInning itself before toggling; on the host that
            // flag is set by EndHalfInning.
            SetupNewHalfInning = true;
            ChangeHalfInning();
        }

        public void ChangeHalfInning() {
            SendServerToClientRPC("RPC_ChangeHalfInning", RPCMode.Others);

            // The inning number rises only on a bottom-to-top change. Example: top 3 goes to
            // bottom 3, then to top 4.
            if (InningSide == InningSide.Top) {
                InningSide = InningSide.Bottom;
            } else {
                InningSide = InningSide.Top;

                // We're changing innings for real this time, so
                // increment our counter
                Inning++;
            }

            // Always kept one above the current inning.
            _currentInningCheat = Inning + 1;

            // We're always at zero outs at the start of an inning
            Outs = 0;

            OnHalfInningChanged();
        }

        private IEnumerator DelayShowHud() {
            // Waits one second, then shows the batting or pitching mobile input in any mode except
            // Demo.
            yield return new WaitForSeconds(1f);

            if(ManagerSingleton<GlobalData>.Instance.GameSetup.GameMode != eGameMode.Demo) {
                UIScreenFactory.HUDMenuViewInstance.SetBattingOrPitchingMobileInputVisibility(true);
            }
        }

        [RPC]
        private void EndHalfInning() {
            SendServerToClientRPC("EndHalfInning", RPCMode.Others);
            // Records zero runs for the offense in the current inning before the half is flagged
            // as over.
            Score.AddRunsToInning(0, Inning, GetOffenseSide());

            SetupNewHalfInning = true;

            // Demo mode leaves the HUD inputs and the side cameras as they are.
            if(ManagerSingleton<GlobalData>.Instance.GameSetup.GameMode != eGameMode.Demo) {
                UIScreenFactory.HUDMenuViewInstance.SetBattingOrPitchingMobileInputVisibility(false);
                UIScreenFactory.HUDMenuViewInstance.SetLeftSideCameraVisibility(false);
                UIScreenFactory.HUDMenuViewInstance.SetRightSideCameraVisibility(false);
            }
            OnHalfInningOver();
        }

        public void TriggerScreenWipeOnClient() {
            SendServerToClientRPC("RPC_TriggerScreenWipeOnClient", RPCMode.Others);
        }

        [RPC]
        private void RPC_TriggerScreenWipeOnClient () {
            // Substitutions are blocked first. After the wipe closes, every fielder, runner and
            // umpire is lowered 100 units on Y; then the outro wipe runs, and the scoreboard intro
            // plays only after both wipes have finished.
            IsSubstitutionButtonPressAllowed = false;
            ManagerSingleton<BladeScreenWipe>.Instance.WipeScreenToStateWithDelay(0, BladeScreenWipe.eWipeState.Closed, delegate () {
                FielderCollection.ForEach((x) => {
                    x.SetPosition(new Vector3(x.GetPosition().x, x.GetPosition().y - 100, x.GetPosition().z));
                });
                RunnerCollection.ForEach((x) => {
                    x.SetPosition(new Vector3(x.GetPosition().x, x.GetPosition().y - 100, x.GetPosition().z));
                });
                UmpireCollection.ForEach((x) => {
                    x.SetPosition(new Vector3(x.GetPosition().x, x.GetPosition().y - 100, x.GetPosition().z));
                });

                ManagerSingleton<BladeScreenWipe>.Instance.WipeScreenToStateWithDelay(0, BladeScreenWipe.eWipeState.Outro, delegate () {
                    UIScreenFactory.HUDMenuViewInstance.PlayScreenAnimation(HUDVariables.eAnimationControllerType.MidInningScoreboard, HUDVariables.eAnimationList.MidInningScoreboardIntro);
                });
            });
        }

        [RPC]
        private void SetEndGameType(int endGameType) {
            // The game-over type arrives as an int because the sender casts the enum for the RPC.
            GameOverType = (eGameOverType)endGameType;
        }

        //-------------------------------------------------------------
        private void EndGame(eGameOverType gameEndType) {
            // disable pausing
            IsPauseButtonPressAllowed = false;

            // The type is sent only by a connected multiplayer peer that is not an observer.
            if (IsMultiplayer && MultiplayerManager.IsConnected && !IsNetworkObserver) {
                SendServerToClientRPC("SetEndGameType", RPCMode.Others, (int)gameEndType);
            }

            // GameOverType is assigned before GetWinningTeam is called, so that method's forfeit
            // branch sees the new value.
            GameOverType = gameEndType;

            // make sure we aren't currently paused
            ManagerSingleton<SimulationManager>.Instance.SetPause(false);

            // playerWin becomes false when the active autosave in these modes is already marked
            // over, so the scorer is told not to record the game.
            bool playerWin = true;
            var winningTeam = GetWinningTeam();

            SendWinLossAnalytics();

            if (GlobalData.GameSetup.GameMode == eGameMode.Exhibition || GlobalData.GameSetup.GameMode == eGameMode.Franchise || GlobalData.GameSetup.GameMode == eGameMode.Postseason)
            {
                var sceneData = ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.ActiveAutosaveGame;
                if (sceneData != null && sceneData.GameInProgress.IsGameOver)
                    playerWin = false; //tell stat manager not to record this game
            }
            _officialScorer.OnGameOver(gameEndType, winningTeam, playerWin);

            SyncScoreboard();

            // pass out that the game is over so that people can display a winner, reset buttons, etc
            // win or forfeit?
            OnGameOver(GetWinningTeam(), _forfeitType);

            // Enums are sent as ints and cast back in DoOnGameOver.
            SendServerToClientRPC("DoOnGameOver", RPCMode.Others, (int)GetWinningTeam(), (int)_forfeitType);

            StopTimer();


            // Update the season games
            if (GlobalData.GameSetup.GameMode == eGameMode.Exhibition || GlobalData.GameSetup.GameMode == eGameMode.Franchise || GlobalData.GameSetup.GameMode == eGameMode.Postseason) {
                // Only in these three modes: the game data is updated first, then marked over,
                // then an autosave is triggered.
                UpdateDataForGameInProgress();
                _gameInProgress.IsGameOver = true;
                DispatchTriggerAutosave();
            }
            
            _currentHomeRunTotal = 0;

            UIScreenFactory.HUDMenuViewInstance.SetBattingOrPitchingMobileInputVisibility(false);
            UIScreenFactory.HUDMenuViewInstance.SetLeftSideCameraVisibility(false);
            UIScreenFactory.HUDMenuViewInstance.SetRightSideCameraVisibility(false);
        }

        /// <summary>
        /// Each side that is not AI is reported as won or lost, so a game between two humans logs
        /// one of each.
        /// </summary>
        private void SendWinLossAnalytics() {
            var gameSetup = ManagerSingleton<GlobalData>.Instance.GameSetup;
            var homeDevice = gameSetup.GetUser(TeamSide.Home).Device;
            var awayDevice = gameSetup.GetUser(TeamSide.Away).Device;
            var winner = this.GetWinningTeam();

            if (homeDevice != Device.Ai) {
                // Any result other than TeamSide.Home, including None, counts as a loss for the
                // home player and a win for the away player.
                if (winner == TeamSide.Home) {
                    com.adobe.mobile.ADBMobile.TrackAction("Player won", null);
                } else {
                    com.adobe.mobile.ADBMobile.TrackAction("Player lost", null);
                }
            }

            if (awayDevice != Device.Ai) {
                if (winner == TeamSide.Home) {
                    com.adobe.mobile.ADBMobile.TrackAction("Player lost", null);
                } else {
                    com.adobe.mobile.ADBMobile.TrackAction("Player won", null);
                }
            }

            if (ManagerSingleton<GlobalData>.Instance.GameSetup.GameMode == eGameMode.Franchise) {
                // A Franchise game with an All-Star home team is tracked once, in addition to the
                // win and loss actions.
                bool isAllStarGame = gameSetup.GetTeam(TeamSide.Home).IsAllStar();

                if (isAllStarGame) {
                    com.adobe.mobile.ADBMobile.TrackAction("Played All Star Game (Season mode)", null);
                }
            }
        }

        [RPC]
        private void SyncScoreboard() {
            SendServerToClientRPC("SyncScoreboard", RPCMode.Others);
            OnSyncScoreboard();
        }

        [RPC]
        private void DoOnGameOver(int winningSide, int forfeitType) {
            OnGameOver((TeamSide)winningSide, (eForfeitType)forfeitType);
        }

        private TeamSide GetWinningTeam() {
            // Returns None unless IsGameOver is true.
            TeamSide winningTeam = TeamSide.None;
            if (IsGameOver) {
                if (GameOverType == eGameOverType.ForfeitEnding) {
                    // On a forfeit the other side wins; a _forfeitTeam of Away, or of any value
                    // other than Home, gives Home.
                    winningTeam = _forfeitTeam == TeamSide.Home ? TeamSide.Away : TeamSide.Home;
                } else {
                    // Home needs strictly more runs; a tie such as 5 to 5 gives Away.
                    winningTeam = Score.GetTotalTeamRuns(TeamSide.Home) > Score.GetTotalTeamRuns(TeamSide.Away) ? TeamSide.Home : TeamSide.Away;
                }
            }

            return winningTeam;
        }

        [RPC]
        public void DispatchLeaveGame() {
            // Forwarded to the other peers, then handled locally.
            SendServerToClientRPC("DispatchLeaveGame", RPCMode.Others);
            OnLeaveGame();
        }


        [RPC]
        public void RPC_HudView_ShowEndOfGameScoreboard() {
            // After the wipe closes, the actors are lowered out of view, pausing is disabled, the
            // scoreboard camera and the win music start, and the end-of-game scoreboard intro
            // plays after the outro wipe.
            ManagerSingleton<BladeScreenWipe>.Instance.WipeScreenToStateWithDelay(0, BladeScreenWipe.eWipeState.Closed, delegate () {
                FielderCollection.ForEach((x) => {
                    x.SetPosition(new Vector3(x.GetPosition().x, x.GetPosition().y - 100, x.GetPosition().z));
                });
                RunnerCollection.ForEach((x) => {
                    x.SetPosition(new Vector3(x.GetPosition().x, x.GetPosition().y - 100, x.GetPosition().z));
                });
                UmpireCollection.ForEach((x) => {
                    x.SetPosition(new Vector3(x.GetPosition().x, x.GetPosition().y - 100, x.GetPosition().z));
                });

                // disable pausing
                IsPauseButtonPressAllowed = false;

                // force fixed camera
                ManagerSingleton<CameraManager>.Instance.ChangeMode(CameraMode.Scoreboard);

                ManagerSingleton<AudioScripts>.Instance.MusicGameOutroWin.Play();


                ManagerSingleton<BladeScreenWipe>.Instance.WipeScreenToStateWithDelay(0, BladeScreenWipe.eWipeState.Outro, delegate () {
                    UIScreenFactory.HUDMenuViewInstance.PlayScreenAnimation(HUDVariables.eAnimationControllerType.MidInningScoreboard, HUDVariables.eAnimationList.EndOfGameScoreboardIntro);
                });
            });
        }

        public void DispatchGameFinished() {
            // Multiplayer games leave the game instead of raising OnGameFinished.
            if (IsMultiplayer) {
                OnLeaveGame();
            } else {
                OnGameFinished();
            }
        }

        // RETURNS THE CURRENT BATTER OUT OF THE LINEUP
        //
        public LineupCard.BatterEntry GetCurrentBatterEntry() {
            // Null when the offense has no lineup card.
            LineupCard.BatterEntry entryResult = null;

            LineupCard matchupForOffense = GetOffenseLineup();
            if (matchupForOffense != null) {
                // Uses the batting index stored for the side currently on offense.
                entryResult = matchupForOffense.GetCurrentBatterEntry(GetTeamBatterIndex(GetOffenseSide()));
            }

            return entryResult;
        }

        public LineupCard.BatterEntry GetBatterEntry(int battingPos) {
            // Same lookup as GetCurrentBatterEntry, but with the batting slot given by the caller.
            LineupCard.BatterEntry entryResult = null;

            LineupCard matchupForOffense = GetOffenseLineup();
            if (matchupForOffense != null) {
                entryResult = matchupForOffense.GetCurrentBatterEntry(battingPos);
            }

            return entryResult;
        }

        // RETURNS THE CURRENT PITCHER OUT OF THE LINEUP
        //
        public LineupCard.PitcherEntry GetCurrentPitcherEntry() {
            // Null when the defense has no lineup card or no current pitcher entry.
            LineupCard.PitcherEntry entryResult = null;

            LineupCard matchupForDefense = GetDefenseLineup();
            if (matchupForDefense != null) {
                entryResult = matchupForDefense.GetCurrentPitcherEntry();
            }

            return entryResult;
        }

        public LineupCard.PlayerEntry GetCurrentFielderEntry(eDefensePosition defensePosition) {
            LineupCard.PlayerEntry entryResult = null;

            LineupCard matchupForDefense = GetDefenseLineup();
            if (matchupForDefense != null) {
                // Looks up by defensive position in the defense's lineup card; null when there is
                // no card.
                entryResult = matchupForDefense.GetCurrentFielderEntry(defensePosition);
            }

            return entryResult;
        }

        public PlayerData GetCurrentBatter() {
            PlayerData resultPlayerData = null;

            // Null when there is no current batter entry.
            LineupCard.BatterEntry entryResult = GetCurrentBatterEntry();
            if (entryResult != null) {
                resultPlayerData = entryResult.PlayerData;
            }

            return resultPlayerData;
        }

        public PlayerData GetCurrentPitcher() {
            PlayerData resultPlayerData = null;

            // Null when there is no current pitcher entry.
            LineupCard.PitcherEntry entryResult = GetCurrentPitcherEntry();
            if (entryResult != null) {
                resultPlayerData = entryResult.PlayerData;
            }

            return resultPlayerData;
        }

        //--[Player Substitution]--------------------------------------------------

        [RPC]
        private void RPC_ReplaceBatter(int playerDataID) {
			// The player ID is looked up in the roster of the offense side. The ID has to be
			// there, or the null result fails in ReplaceBatter.
			eRosterType rosterType = GlobalData.GameSetup.GetRosterType(GetOffenseSide());
			ReplaceBatter(ManagerSingleton<SimulationDataManager>.Instance.GetPlayerList(rosterType).GetPlayer(playerDataID));
        }

        public void ReplaceBatter(PlayerData replacementBatter) {

            // Network check because they don't use this function
            SendServerToClientRPC("RPC_ReplaceBatter", RPCMode.Others, replacementBatter.Id);

            int batterIndex = GetTeamBatterIndex(GetOffenseSide());
            LineupCard matchupForOffense = GetOffenseLineup();
            // Replaces the slot at the current batting index, so the pinch hitter takes over the
            // batter who is up.
            matchupForOffense.ReplaceBatter(batterIndex, replacementBatter);
            ReplaceBatterInPlay(replacementBatter);
        }

        [RPC]
        private void RPC_ReplaceBatterWithPitcher(int playerDataID) {
            eRosterType rosterType = GlobalData.GameSetup.GetRosterType(GetOffenseSide());
            ReplaceBatterWithPitcher(ManagerSingleton<SimulationDataManager>.Instance.GetPlayerList(rosterType).GetPlayer(playerDataID));
        }

        public void ReplaceBatterWithPitcher(PlayerData replacementBatter) {

            // Network check because they don't use this function
            SendServerToClientRPC("RPC_ReplaceBatterWithPitcher", RPCMode.Others, replacementBatter.Id);

            LineupCard matchupForOffense = GetOffenseLineup();
            // Puts the new player into the pitcher entry of the team on offense rather than into a
            // batting slot, then treats the player as the batter in play.
            matchupForOffense.ReplacePitcher(replacementBatter, GlobalData.GameSetup.GetTeam(GetOffenseSide()));
            ReplaceBatterInPlay(replacementBatter);
        }

        private void ReplaceBatterInPlay(PlayerData replacementBatter) {

            // Requires CurrentAtBat to be set, and marks the at-bat as a pinch hit.
            CurrentAtBat.Batter = replacementBatter;
            CurrentAtBat.IsPinchHitter = true;
            OnBatterSubstitution();



            // update the scoreboard
            StadiumScoreboard stadiumScoreboard = GameObject.FindObjectOfType<StadiumScoreboard>();
            // A missing stadium scoreboard only logs an error; the swap still continues.
            if (stadiumScoreboard != null) {
                stadiumScoreboard.UpdatePanels();
            } else {
                Debug.LogError("[*] BallGameModel.DoPinchHitterSwap() ::: scoreboard is null");

            }

            // The on-field batter object is rebuilt so it matches the new player.
            RecreateBatter();
        }

        public void RecreateBatter() {
            // The batter is deactivated and removed as an inactive runner before the objects are
            // destroyed and created again.
            CurrentBatter.SetActive(false);

            RunnerDispatcher.RemoveRunner(CurrentBatter, Runner.eActiveState.Inactive);


            this.HandleObjectsDestruction(false);

            // IsCreating is set before creation starts so FinishNewBatter waits for it.
            IsCreating = true;
            this.HandleObjectsCreation(false);


            StartCoroutine(FinishNewBatter());
        }

        System.Collections.IEnumerator FinishNewBatter () {
            // Polls once per frame until IsCreating becomes false, then resets the runners for the
            // play.
            while(IsCreating) {
                yield return null;
            }
            RunnerDispatcher.OnPlayReset(false, true);
        }

        [RPC]
        private void RPC_ReplacePitcher(int playerDataID) {
            eRosterType rosterType = GlobalData.GameSetup.GetRosterType(GetDefenseSide());
            ReplacePitcher(ManagerSingleton<SimulationDataManager>.Instance.GetPlayerList(rosterType).GetPlayer(playerDataID));
        }

        public void ReplacePitcher(PlayerData replacementPitcher) {
            // Treated as a pinch-hitter replacement when the defense has no current pitcher entry
            // or its last pitcher was removed.
            bool isPinchHitterReplacement = GetCurrentPitcherEntry() == null || GetDefenseLineup().LastPitcherRemoved;

            // This equals IsNetworkObserver != isPinchHitterReplacement: an observer forwards only
            // a regular change, and a non-observer forwards only the pinch-hitter case.
            if ((IsNetworkObserver && isPinchHitterReplacement == false)
                || (isPinchHitterReplacement == true && IsNetworkObserver == false)) {
                SendRPC("RPC_ReplacePitcher", RPCMode.Others, replacementPitcher.Id);
            }

            LineupCard matchupForDefense = GetDefenseLineup();
            matchupForDefense.ReplacePitcher(replacementPitcher, GlobalData.GameSetup.GetTeam(GetDefenseSide()));

            // Only a regular change updates the pitcher of the at-bat in progress.
            if (isPinchHitterReplacement == false) {
                CurrentAtBat.Pitcher = replacementPitcher;
            }

            OnPitcherSubstitution(isPinchHitterReplacement);

            // The new pitcher starts out as not having faced a batter.
            CurrentPitcherHasFacedOneBatter = false;
        }

        [RPC]
        private void RPC_ReplacePitcherWhileOnOffense(int playerDataID) {
            eRosterType rosterType = GlobalData.GameSetup.GetRosterType(GetOffenseSide());
            DoReplacePitcherWhileOnOffense(ManagerSingleton<SimulationDataManager>.Instance.GetPlayerList(rosterType).GetPlayer(playerDataID));
        }

        public void ReplacePitcherWhileOnOffense(PlayerData replacementPitcher) {
            SendRPC("RPC_ReplacePitcherWhileOnOffense", RPCMode.Others, replacementPitcher.Id);
            DoReplacePitcherWhileOnOffense(replacementPitcher);
        }

        public void DoReplacePitcherWhileOnOffense(PlayerData replacementPitcher) {
            // Changes the pitcher of the team currently batting, using the offense team's data.
            LineupCard matchupForDefense = GetOffenseLineup();
            matchupForDefense.ReplacePitcher(replacementPitcher, GlobalData.GameSetup.GetTeam(GetOffenseSide()));
        }

        [RPC]
        private void RPC_ReplaceFielder(int battingPos, int playerDataID) {
            eRosterType rosterType = GlobalData.GameSetup.GetRosterType(GetDefenseSide());
            PlayerData playerData = ManagerSingleton<SimulationDataManager>.Instance.GetPlayerList(rosterType).GetPlayer(playerDataID);
            DoReplaceFielder(battingPos, playerData);
        }

        public void ReplaceFielder(int battingPos, PlayerData replacementFielder) {
            // The slot and the Id are sent first, then the same change is applied locally.
            SendRPC("RPC_ReplaceFielder", RPCMode.Others, battingPos, replacementFielder.Id);
            DoReplaceFielder(battingPos, replacementFielder);
        }

        public void DoReplaceFielder(int battingPos, PlayerData replacementFielder) {
            LineupCard matchupForDefense = GetDefenseLineup();

            // do the replacing
            matchupForDefense.ReplaceBatter(battingPos, replacementFielder);



            // The defensive position is read from the batting slot after the replacement and
            // passed to the substitution event.
            eDefensePosition defensePosition = matchupForDefense.GetRBIPosForBattingPos(battingPos).GetDefensivePosition();

            OnFielderSubstitution(defensePosition);
        }

        [RPC]
        private void RPC_ReplaceBattingLineupEntry(int battingPos, int playerDataID) {
            eRosterType rosterType = GlobalData.GameSetup.GetRosterType(GetOffenseSide());

            // The player is looked up in the offense roster of the receiving peer.
            DoReplaceBattingLineupEntry(battingPos, ManagerSingleton<SimulationDataManager>.Instance.GetPlayerList(rosterType).GetPlayer(playerDataID));
        }

        public void ReplaceBattingLineupEntry(int battingPos, PlayerData replacementBatter) {
            // The slot and the Id are sent first, then the same change is applied locally.
            SendRPC("RPC_ReplaceBattingLineupEntry", RPCMode.Others, battingPos, replacementBatter.Id);
            DoReplaceBattingLineupEntry(battingPos, replacementBatter);
        }

        public void DoReplaceBattingLineupEntry(int battingPos, PlayerData replacementBatter) {
            var matchupForOffense = GetOffenseLineup();
            matchupForOffense.ReplaceBatter(battingPos, replacementBatter);
        }

        [RPC]
        private void RPC_ReplaceRunner(int baseType, int battingPos, int playerDataID) {
            eBaseType baseTypeToUse = (eBaseType)baseType;
            eRosterType rosterType = GlobalData.GameSetup.GetRosterType(GetOffenseSide());
            PlayerData playerData = ManagerSingleton<SimulationDataManager>.Instance.GetPlayerList(rosterType).GetPlayer(playerDataID);
            DoReplaceRunner(baseTypeToUse, battingPos, playerData);
        }

        public void ReplaceRunner(eBaseType baseType, int battingPos, PlayerData replacementFielder) {
            // The base is cast to int for the RPC and cast back to the enum on the receiving side.
            SendRPC("RPC_ReplaceRunner", RPCMode.Others, (int)baseType, battingPos, replacementFielder.Id);
            DoReplaceRunner(baseType, battingPos, replacementFielder);
        }

        public void DoReplaceRunner(eBaseType baseType, int battingPos, PlayerData replacementFielder) {
            var matchupForOffense = GetOffenseLineup();

            // who are you replacing again?
            var originalBatter = matchupForOffense.GetCurrentBatterEntry(battingPos);
            // The original Id is captured before ReplaceBatter overwrites the slot, so the event
            // can name the runner who left.
            var originalPlayerDataId = originalBatter.PlayerData.Id;

            // do the replacing
            matchupForOffense.ReplaceBatter(battingPos, replacementFielder);

            OnRunnerSubstitution(baseType, battingPos, originalPlayerDataId);
        }

        [RPC]
        private void RPC_SwitchPlayerFieldPositions(int sideSwapping, int player1, int player2, bool useDH) {
            // The side and both positions arrive as ints and are cast back to their enums before
            // the shared handler runs.
            TeamSide teamSide = (TeamSide)sideSwapping;
            eRBITeamPosition pos1 = (eRBITeamPosition)player1;
            eRBITeamPosition pos2 = (eRBITeamPosition)player2;

            DoSwitchPlayerFieldPositions(teamSide, pos1, pos2, useDH);
        }
    }
}
