/*
 * Turns the objects a multiplayer creation pass produced into a running game state, and then
 * drives the play, reset and restore events that follow. Creation runs in two stages split by an
 * ObjectsCreated barrier. OnObjectsCreatedBarrierCoro fills the collections and player data over
 * several frames. OnObjectsCreated then builds dispatchers and registers simulation objects,
 * optionally binding restored base runners, before OnCreationCompleted. Destruction and creation
 * can finish in either order: the flags IsCreating and IsDestroying decide which of the two opens
 * the next reset or restore barrier. The later event handlers share state such as BestCatcher, the
 * at-bat and the foul flag set by RecordFoulBall and read by DisplayFoulText.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GameFramework;
using GameFramework.debug;
using Game;
using Game.debug;

namespace Game
{
    public partial class BallGameModel : ManagerSingleton<BallGameModel>, IStateSyncedObject
    {
        #region Object Creation

        /// <summary>
        /// Called when [objects created barrier coro].
        /// </summary>
        /// <param name="creationData">The creation data.</param>
        /// <returns></returns>
        private IEnumerator OnObjectsCreatedBarrierCoro(Dictionary<System.Type, CreationInfo> creationData)
        {
            // First creation stage, run as a coroutine before the ObjectsCreated barrier; each
            // block reads only the types present in creationData, so a pass may create any subset
            // of runners, ball, fielders, bat and umpires.
            GameFramework.debug.Log.Network("OnObjectsCreatedBarrierCoro - State = " + State);

            // Collections are only built on the first pass; later passes (reset, restore) reuse
            // the existing ones and just refill them.
            if (State == eBallGameState.Instantiation)
            {
                FielderCollection = new FielderCollection(_executor);
                RunnerCollection = new RunnerCollection(_executor);
                UmpireCollection = new UmpireCollection(_executor);
            }

            if (creationData.ContainsKey(typeof(Runner)))
            {
                GameFramework.debug.Log.Network("Creating Runners");

                CreationInfo runnerCreationInfo = creationData[typeof(Runner)];

                // The abort flag is OR-ed in, so once any creation info reports an abort,
                // IsMultiplayerAborted stays set for the rest of this pass.
                IsMultiplayerAborted |= runnerCreationInfo.IsMultiplayerAborted;

                if (!runnerCreationInfo.IsMultiplayerAborted)
                {
                    int numRunners = 1; // The batter...
                    if (ManagerSingleton<GlobalData>.Instance.GameSetup.BattingPractice &&
                        ManagerSingleton<GlobalData>.Instance.GameSetup.BattingPracticeNewRunnerBase != eBaseType.ke_None)
                    {
                        // Add the second runner.
                        numRunners++;
                    }

                    if (IsRestoringInProgressGame)
                    {
                        // Add a runner for each base runner.
                        numRunners += _gameInProgress.InningInfo.RunnersOnBase.Count;
                    }

                    // The font preparation enumerator is stepped by hand, waiting one end of frame
                    // per step, so this coroutine does not continue until the offense uniform text
                    // is ready for SetPlayerData below.
                    while (ManagerSingleton<UniformTextRenderer>.Instance.AsyncPrepareFont(OffenseUniform).MoveNext())
                    {
                        yield return new WaitForEndOfFrame();
                    }

                    yield return null;

                    // When restoring, the created runners are consumed in order: one per
                    // RunnersOnBase entry, then the next one becomes the batter, so the list order
                    // must match that layout.
                    if (IsRestoringInProgressGame)
                    {
                        List<Runner> runners = runnerCreationInfo.GetCreatedObjects<Runner>();

                        int runnerIndex = 0;

                        // Init the base runners.
                        for (int runnerInningInfoIndex = 0; runnerInningInfoIndex < _gameInProgress.InningInfo.RunnersOnBase.Count; runnerInningInfoIndex++)
                        {
                            // Lineups are fetched per entry; the batter entry comes from the
                            // offense card by runner id, and the responsible pitcher comes from
                            // the defense card by the stored pitcher id.
                            LineupCard offensiveLineup = GetOffenseLineup();
                            LineupCard defensiveLineup = GetDefenseLineup();

                            LineupCard.BatterEntry batterEntry = offensiveLineup.GetBatterEntryByPlayerId(_gameInProgress.InningInfo.RunnersOnBase[runnerInningInfoIndex].RunnerId);
                            LineupCard.PitcherEntry pitcherEntry = defensiveLineup.GetPitcherEntryByPlayerId(_gameInProgress.InningInfo.RunnersOnBase[runnerInningInfoIndex].IdOfResponsiblePitcher);

                            runners[runnerIndex].SetPlayerData(batterEntry, OffenseUniform, GetOffenseSide());
                            // StartBase is taken from Bases by the saved base enum's integer
                            // value.
                            runners[runnerIndex].StartBase = Bases[(int)_gameInProgress.InningInfo.RunnersOnBase[runnerInningInfoIndex].Base];
                            runners[runnerIndex].ResponsiblePitcher = pitcherEntry;

                            ++runnerIndex;
                        }

                        // Whatever runner follows the base runners gets the current batter entry.
                        if (runners[runnerIndex] != null)
                        {
                            // Init the batter.
                            runners[runnerIndex].SetPlayerData(GetCurrentBatterEntry(), OffenseUniform, GetOffenseSide());
                            runners[runnerIndex].StartBase = Bases[3];
                        }
                    }
                    else
                    {
                        // Outside a restore, every created runner gets the current batter's data.
                        List<Runner> newRunners = runnerCreationInfo.GetCreatedObjects<Runner>();
                        foreach (Runner newRunner in newRunners)
                        {
                            newRunner.SetPlayerData(GetCurrentBatterEntry(), OffenseUniform, GetOffenseSide());
                        }
                    }
                }
            }
            if (creationData.ContainsKey(typeof(Baseball)))
            {
                GameFramework.debug.Log.Network("Creating Baseball");

                CreationInfo baseballCreationInfo = creationData[typeof(Baseball)];

                IsMultiplayerAborted |= baseballCreationInfo.IsMultiplayerAborted;

                if (!baseballCreationInfo.IsMultiplayerAborted)
                {
                    // Only the first created object is used as the ball.
                    Baseball = baseballCreationInfo.CreatedObjects[0] as Baseball;
                }
            }

            if (creationData.ContainsKey(typeof(Fielder)))
            {
                GameFramework.debug.Log.Network("Creating Fielders");

                CreationInfo fielderCreationInfo = creationData[typeof(Fielder)];

                IsMultiplayerAborted |= fielderCreationInfo.IsMultiplayerAborted;

                // Unlike the ball and bat blocks, fielders are stored without checking the abort
                // flag of their creation info.
                List<Fielder> fielders = fielderCreationInfo.GetCreatedObjects<Fielder>();
                FielderCollection.SetFielders(fielders);

                while (ManagerSingleton<UniformTextRenderer>.Instance.AsyncPrepareFont(DefenseUniform).MoveNext())
                {
                    yield return new WaitForEndOfFrame();
                }    

                // Fielder i is given the lineup entry for (eDefensePosition)i, so the created list
                // must be ordered like that enum; the yield before each one spreads the setup over
                // one frame per fielder.
                for (int i = 0; i < fielders.Count; ++i)
                {
                    yield return null;

                    Fielder f = fielders [i];
                    f.SetPlayerData(GetDefenseLineup().GetCurrentFielderEntry((eDefensePosition)i), DefenseUniform, GetDefenseSide(), true);
                }
            }

            if (creationData.ContainsKey(typeof(BaseballBatDrop)))
            {
                GameFramework.debug.Log.Network("Creating Bat Drop");

                CreationInfo batDropCreationInfo = creationData[typeof(BaseballBatDrop)];

                IsMultiplayerAborted |= batDropCreationInfo.IsMultiplayerAborted;

                if (!batDropCreationInfo.IsMultiplayerAborted)
                {
                    DroppedBat = batDropCreationInfo.CreatedObjects[0] as BaseballBatDrop;
                }
            }

            if (creationData.ContainsKey(typeof(Umpire)))
            {
                GameFramework.debug.Log.Network("Creating Umpire");
                CreationInfo umpireCreationInfo = creationData[typeof(Umpire)];
                IsMultiplayerAborted |= umpireCreationInfo.IsMultiplayerAborted;
                List<Umpire> umpires = umpireCreationInfo.GetCreatedObjects<Umpire>();
                UmpireCollection.SetUmpires(umpires);
            }

            // The second stage, OnObjectsCreated, runs when the ObjectsCreated barrier is passed
            // and receives the same creationData.
            MultiplayerManager.NewBarrier(MultiplayerManager.BarrierId.ObjectsCreated, OnObjectsCreated, creationData);
        }

        /// <summary>
        /// Gets the base position.
        /// </summary>
        /// <param name="baseType">Type of the base.</param>
        /// <returns></returns>
        public Vector2 GetBasePosition(eBaseType baseType)
        {
            // Indexes _fielderBasePositions by the base enum's integer value and drops height,
            // returning the X and Z of that transform.
            return _fielderBasePositions[(int)baseType].position.ToVector2XZ();
        }

        /// <summary>
        /// Unity calls this with true when the app is paused; only that case is handled, and only
        /// while a game is live, meaning not in Instantiation or Destruction.
        /// </summary>
        private void OnApplicationPause(bool pauseStatus)
        {
            // If pausing and currently in a game.
            if (pauseStatus &&
                State != eBallGameState.Instantiation &&
                State != eBallGameState.Destruction)
            {
                // Only Exhibition, Franchise and Postseason games save progress, and only while
                // the game is not over, so a finished game is never stored as in progress.
                if (GlobalData.GameSetup.GameMode == eGameMode.Exhibition ||
                    GlobalData.GameSetup.GameMode == eGameMode.Franchise ||
                    GlobalData.GameSetup.GameMode == eGameMode.Postseason)
                {
                    if (!IsGameOver)
                    {
                        UpdateDataForGameInProgress();
                        DispatchTriggerAutosave();
                    }
                }

                PauseComponent.OnConstrainedPause();
            }
        }

        /// <summary>
        /// Called when [objects created].
        /// </summary>
        private void OnObjectsCreated(object data)
        {
            // Second creation stage, run after the ObjectsCreated barrier; it wires created
            // objects into dispatchers and the simulation list.
            GameFramework.debug.Log.Network("OnObjectsCreated");

            Dictionary<System.Type, CreationInfo> creationData = (Dictionary<System.Type, CreationInfo>)data;

            // Dispatchers are built only on the first pass, after the collections from the first
            // stage exist, because each wraps one of them.
            if (State == eBallGameState.Instantiation)
            {
                RunnerDispatcher = new RunnerDispatcher(_executor, RunnerCollection, _officialScorer);
                FielderDispatcher = new FielderDispatcher(_executor, FielderCollection, _defenseDefaultPositions);

                UmpireDispatcher = new UmpireDispatcher(_executor, UmpireCollection, _defaultUmpireTransforms, _umpireconstants, GetBasePosition(eBaseType.ke_HomePlate), GetBasePosition(eBaseType.ke_FirstBase));
            }

            // The bat is reset rather than recreated; DroppedBat was assigned in the first stage.
            if (creationData.ContainsKey(typeof(BaseballBatDrop)))
            {
                DroppedBat.Reset();
            }

            if (creationData.ContainsKey(typeof(Baseball)))
            {
                CreationInfo baseballCreationInfo = creationData[typeof(Baseball)];

                if (!baseballCreationInfo.IsMultiplayerAborted)
                {
                    Baseball.Init(_executor);
                    // Only objects added to _simulationObjects are later removed in
                    // HandleObjectsDestruction; umpires are never added here.
                    _simulationObjects.Add(Baseball);
                }
            }

            if (creationData.ContainsKey(typeof(Runner)))
            {
                CreationInfo runnerCreationInfo = creationData[typeof(Runner)];

                if (!runnerCreationInfo.IsMultiplayerAborted)
                {
                    // Computed again here as in the first stage.
                    int numRunners = 1; // The batter...
                    if (ManagerSingleton<GlobalData>.Instance.GameSetup.BattingPractice &&
                        ManagerSingleton<GlobalData>.Instance.GameSetup.BattingPracticeNewRunnerBase != eBaseType.ke_None)
                    {
                        // Add the second runner.
                        numRunners++;
                    }

                    if (IsRestoringInProgressGame)
                    {
                        // Add a runner for each base runner.
                        numRunners += _gameInProgress.InningInfo.RunnersOnBase.Count;
                    }

                    List<Runner> runners = runnerCreationInfo.GetCreatedObjects<Runner>();
                    // Networked animation is turned on per object only when IsMultiplayer holds.
                    foreach (Runner runner in runners)
                    {
                        if (IsMultiplayer)
                        {
                            runner.Mecanim.networkEnabled = true;
                        }

                        RunnerCollection.AddRunner(runner);
                        _simulationObjects.Add(runner);

                        // Because the base setting is cleared inside this loop, only the first
                        // runner of the batch triggers the move to that base.
                        if (ManagerSingleton<GlobalData>.Instance.GameSetup.BattingPractice &&
                            ManagerSingleton<GlobalData>.Instance.GameSetup.BattingPracticeNewRunnerBase != eBaseType.ke_None)
                        {
                            // Move this player to the specified base.
                            ManagerSingleton<BallGameModel>.Instance.RunnerDispatcher.DebugAddPlayerToBase(
                                ManagerSingleton<GlobalData>.Instance.GameSetup.BattingPracticeNewRunnerBase);

                            // Clear out the value so the players don't move on a second play reset.
                            ManagerSingleton<GlobalData>.Instance.GameSetup.BattingPracticeNewRunnerBase = eBaseType.ke_None;
                        }
                    }
                }
            }

            if (creationData.ContainsKey(typeof(Fielder)))
            {
                CreationInfo fielderCreationInfo = creationData[typeof(Fielder)];

                List<Fielder> fielders = fielderCreationInfo.GetCreatedObjects<Fielder>();
                foreach (Fielder fielder in fielders)
                {
                    if (IsMultiplayer)
                    {
                        fielder.Mecanim.networkEnabled = true;
                    }

                    _simulationObjects.Add(fielder);
                }

                // FielderDispatcher is null until a pass has run in the Instantiation state, so
                // Init is skipped before that.
                if (FielderDispatcher != null)
                {
                    FielderDispatcher.Init();
                }
            }

            if (creationData.ContainsKey(typeof(Umpire)))
            {
                CreationInfo umpireCreationInfo = creationData[typeof(Umpire)];

                List<Umpire> umpires = umpireCreationInfo.GetCreatedObjects<Umpire>();

                if (IsMultiplayer)
                {
                    foreach (Umpire umpire in umpires)
                    {
                        umpire.Mecanim.networkEnabled = true;
                    }
                }
            }

            // A restore must first place the base runners over several frames; otherwise creation
            // completes at once.
            if (IsRestoringInProgressGame)
            {
                StartCoroutine(OnAddBaseRunnersCoro(creationData));
            }
            else
            {
                OnCreationCompleted();
            }
        }

        /// <summary>
        /// Called when [add base runners coro].
        /// </summary>
        /// <param name="creationData">The creation data.</param>
        /// <returns></returns>
        private IEnumerator OnAddBaseRunnersCoro(Dictionary<System.Type, CreationInfo> creationData)
        {
            // Binds each created runner to a base in the dispatcher by matching its player id
            // against the saved RunnersOnBase entries.
            if (creationData.ContainsKey(typeof(Runner)))
            {
                CreationInfo runnerCreationInfo = creationData[typeof(Runner)];

                List<Runner> runners = runnerCreationInfo.GetCreatedObjects<Runner>();
                foreach (Runner runner in runners)
                {
                    if (MultiplayerManager.IsOnlineGame)
                    {
                        runner.Mecanim.networkEnabled = true;
                    }

                    // Bind the batters to their bases.
                    bool found = false;
                    for (int runnerInningInfoIndex = 0; runnerInningInfoIndex < _gameInProgress.InningInfo.RunnersOnBase.Count; runnerInningInfoIndex++)
                    {
                        if (runner.LineupEntry.PlayerData.Id == _gameInProgress.InningInfo.RunnersOnBase[runnerInningInfoIndex].RunnerId)
                        {
                            ManagerSingleton<BallGameModel>.Instance.RunnerDispatcher.AddRunnerToBase((LineupCard.BatterEntry)runner.LineupEntry, _gameInProgress.InningInfo.RunnersOnBase[runnerInningInfoIndex].Base);
                            found = true;
                            break;
                        }
                    }

                    // A runner with no saved base entry is the batter and goes to home plate.
                    if (!found)
                    {
                        ManagerSingleton<BallGameModel>.Instance.RunnerDispatcher.AddRunnerToBase((LineupCard.BatterEntry)runner.LineupEntry, eBaseType.ke_HomePlate);
                    }

                    // One runner per frame; OnCreationCompleted runs only after all are placed.
                    yield return null;
                }
            }

            OnCreationCompleted();
        }
        #endregion

        /// <summary>
        /// Unsubscribes itself first so one TRC completion finishes instantiation only once.
        /// </summary>
        private void OnTrcDoneCreationCompleted(GameFramework.Device device)
        {
            TrcComponent.onTrcDone -= OnTrcDoneCreationCompleted;

            CompleteInstantiation();
        }

        /// <summary>
        /// Final step of the first game setup: setup callbacks, then the simulation is unpaused and
        /// creation is marked done.
        /// </summary>
        private void CompleteInstantiation()
        {
            OnSetupCompleted();
            ManagerSingleton<SimulationManager>.Instance.SetPause(false);
            IsCreating = false;
        }

        #region Object Destruction / Clean Up

        /// <summary>
        /// Called when [creation completed].
        /// </summary>
        private void OnCreationCompleted()
        {
            // If a destruction is still running, this only clears IsCreating and leaves the
            // barrier to OnDestructionCompleted, which checks IsCreating; whichever of the two
            // finishes last opens the reset or restore barrier.
            if (!IsDestroying)
            {
                if (State == eBallGameState.Instantiation)
                {
                    // While the TRC component is active, instantiation waits for its onTrcDone
                    // event instead of finishing now.
                    if (TrcComponent.IsActive())
                    {
                        TrcComponent.onTrcDone += OnTrcDoneCreationCompleted;
                    }
                    else
                    {
                        CompleteInstantiation();
                    }
                }
                else if (State == eBallGameState.Reset)
                {
                    // The simulation stays paused until the reset barriers lead to
                    // OnTrcDonePlayReset, which unpauses it.
                    ManagerSingleton<SimulationManager>.Instance.SetPause(true);
                    MultiplayerManager.NewBarrier(MultiplayerManager.BarrierId.ResetReady, OnResetReadyBarrier);
                    IsCreating = false;
                }
                else if (State == eBallGameState.RestoreInProgressGame)
                {
                    // Unlike the Reset branch, IsCreating is not cleared here.
                    ManagerSingleton<SimulationManager>.Instance.SetPause(true);
                    MultiplayerManager.NewBarrier(MultiplayerManager.BarrierId.RestoreGameInProgressReady, OnRestoreGameInProgressReadyBarrier);
                }
                else
                {
                    IsCreating = false;
                }
            }
            else
            {
                IsCreating = false;
            }

            // Cleared in every branch, including when instantiation is deferred to the TRC event.
            IsRestoringInProgressGame = false;
        }

        /// <summary>
        /// Handles the destruction of all objects.
        /// </summary>
        private void HandleObjectsDestruction(bool gameEnd, bool newHalfInning = false)
        {
            // Inactive runners are always queued, but the queue is only handed to the factory when
            // gameEnd or newHalfInning is set; otherwise they stay in objectsToDestroy until a
            // later call does.
            List<Runner> inactiveRunners = RunnerCollection.InactiveRunners.List();
            for (int i = 0; i < inactiveRunners.Count; i++)
            {
                Runner inactiveRunner = inactiveRunners[i];
                RunnerCollection.RemoveRunner(inactiveRunner);
                _simulationObjects.Remove(inactiveRunner);
                objectsToDestroy.Add(inactiveRunner);
            }

            if (gameEnd || newHalfInning)
            {
                // Between the two flags, ball, fielders and umpires are removed; a plain play
                // reset keeps them.
                if (Baseball != null)
                {
                    // Detach the ball from the gameobject hierarchy so that it can be destroyed under its own steam.
                    Baseball.transform.parent = null;

                    Baseball.Dispose();
                    _simulationObjects.Remove(Baseball);
                    objectsToDestroy.Add(Baseball);
                    Baseball = null;
                }

                List<Fielder> fielders = FielderCollection.ClearFielders();
                foreach (Fielder fielder in fielders)
                {
                    _simulationObjects.Remove(fielder);
                    objectsToDestroy.Add(fielder);
                }

                // Umpires are only queued, since they were never in _simulationObjects.
                List<Umpire> umpires = UmpireCollection.ClearUmpires();
                foreach (Umpire umpire in umpires)
                {
                    objectsToDestroy.Add(umpire);
                }

                if (MemoryDebug.Instance != null)
                {
                    MemoryDebug.Instance.ClearMem();
                }
            }

            // Bases and the dropped bat go only at game end; a new half inning keeps them.
            if (gameEnd)
            {
                foreach (Base ballBase in Bases)
                {
                    objectsToDestroy.Add(ballBase);
                }

                objectsToDestroy.Add(DroppedBat);
                DroppedBat = null;

                // Let the new game instantiate new bases instead of using the old ones.
                Bases = null;
            }

            // IsDestroying is set before the asynchronous destroy, so OnCreationCompleted can tell
            // that a destruction is pending.
            if (objectsToDestroy.Count > 0)
            {
                if (gameEnd || newHalfInning)
                {
                    IsDestroying = true;
                    ManagerSingleton<PlayerFactory>.Instance.DestroyInstances(objectsToDestroy, OnDestructionCompleted);
                }
            }
        }

        /// <summary>
        /// Called when [destruction completed].
        /// </summary>
        private void OnDestructionCompleted()
        {
            // If creation is still in progress, OnCreationCompleted opens the barrier later
            // instead.
            if (!IsCreating)
            {
                if (State == eBallGameState.Reset)
                {
                    MultiplayerManager.NewBarrier(MultiplayerManager.BarrierId.ResetReady, OnResetReadyBarrier);
                }
                else if (State == eBallGameState.RestoreInProgressGame)
                {
                    MultiplayerManager.NewBarrier(MultiplayerManager.BarrierId.RestoreGameInProgressReady, OnRestoreGameInProgressReadyBarrier);
                }
            }

            // The queue is emptied only here, so objects queued by a call that did not destroy
            // stay until the next destroy finishes.
            objectsToDestroy.Clear();
            Resources.UnloadUnusedAssets();
            IsDestroying = false;
        }

        /// <summary>
        /// Reset path: ResetReady leads to OnPlayReset, whose handler starts the reset coroutine.
        /// </summary>
        private void OnResetReadyBarrier(object o)
        {
            MultiplayerManager.NewBarrier(MultiplayerManager.BarrierId.OnPlayReset, OnPlayResetBarrier);
        }

        /// <summary>
        /// Restore path: RestoreGameInProgressReady leads to OnGameInProgressRestored, whose
        /// handler starts the same coroutine in restore mode.
        /// </summary>
        private void OnRestoreGameInProgressReadyBarrier(object o)
        {
            MultiplayerManager.NewBarrier(MultiplayerManager.BarrierId.OnGameInProgressRestored, OnGameInProgressRestoredBarrier);
        }

        /// <summary>
        /// Called when [play reset barrier].
        /// </summary>
        /// <param name="o">The o.</param>
        private void OnPlayResetBarrier(object o)
        {
            StartCoroutine(ResetAnimationsThenEverythingElse(false));
        }

        /// <summary>
        /// Called when [game in progress restored barrier].
        /// </summary>
        /// <param name="o">The o.</param>
        private void OnGameInProgressRestoredBarrier(object o)
        {
            StartCoroutine(ResetAnimationsThenEverythingElse(true));
        }

        /// <summary>
        /// Saves only in Exhibition, Franchise and Postseason; unlike OnApplicationPause it does
        /// not check IsGameOver.
        /// </summary>
        private void AutoSave()
        {
            if (GlobalData.GameSetup.GameMode == eGameMode.Exhibition ||
                GlobalData.GameSetup.GameMode == eGameMode.Franchise ||
                GlobalData.GameSetup.GameMode == eGameMode.Postseason)
            {
                UpdateDataForGameInProgress();
                DispatchTriggerAutosave();
            }
        }

        /// <summary>
        /// Sends the play reset.
        /// </summary>
        private void SendPlayReset()
        {
            // While the TRC component is active, the reset waits for onTrcDone; otherwise it runs
            // at once with Device.Invalid.
            if(TrcComponent.IsActive())
            {
                TrcComponent.onTrcDone += OnTrcDonePlayReset;
            }
            else
            {
                OnTrcDonePlayReset(GameFramework.Device.Invalid);
            }
        }

        private void OnTrcDonePlayReset(GameFramework.Device device)
        {
            // Unsubscribes first so each subscription triggers one reset.
            TrcComponent.onTrcDone -= OnTrcDonePlayReset;

            // The simulation is unpaused even when the checks below skip the reset.
            ManagerSingleton<SimulationManager>.Instance.SetPause(false);
            if (!IsMultiplayerAborted &&
                !InUnsetup &&
                GameOverType == eGameOverType.GameIsNotOver)
            {
                OnPlayReset(SetupNewHalfInning, SetupNewBatter);
            }
        }

        private void SendRestoreInProgressGame()
        {
            // Same as OnTrcDonePlayReset but without waiting on the TRC component.
            ManagerSingleton<SimulationManager>.Instance.SetPause(false);
            if (!IsMultiplayerAborted &&
                !InUnsetup &&
                GameOverType == eGameOverType.GameIsNotOver)
            {
                OnRestoreInProgressGame();
            }
        }

        /// <summary>
        /// Resets the animations then everything else.
        /// </summary>
        /// <returns></returns>
        public IEnumerator ResetAnimationsThenEverythingElse(bool isRestoringInProgressGame)
        {
            // Animations are reset and given a frame before the reset or restore is sent.
            OnAnimationReset();
            yield return null;

            ClosePlayRunHasScored = false;

            // The screen wipe intro case only sends the reset or restore once and clears its flag;
            // the other steps run only when no wipe is in use.
            if (_usingScreenWipeForIntro)
            {
                _usingScreenWipeForIntro = false;

                if (isRestoringInProgressGame)
                {
                    SendRestoreInProgressGame();
                }
                else
                {
                    SendPlayReset();
                }
            }
            else
            {
                if (isRestoringInProgressGame)
                {
                    SendRestoreInProgressGame();
                }
                else
                {
                    SendPlayReset();
                }

                // Cleared after the send, so a reset that runs immediately (TRC inactive) still
                // receives the current SetupNewBatter value, while one deferred to the TRC event
                // sees false.
                SetupNewBatter = false;

                EnableFieldingMode(false, false);

                if (DroppedBat != null)
                {
                    DroppedBat.Reset();
                }
            }

            // One more frame passes before the autosave, after the reset or restore has been sent.
            yield return null;

            AutoSave();
        }
        #endregion

        #region Events

        /// <summary>
        /// Dispatches the focused fielder changed.
        /// </summary>
        /// <param name="fielder">The fielder.</param>
        public void DispatchFocusedFielderChanged(Fielder fielder)
        {
            // After the focus event, uncovered bases are reassigned to reflect the new focused
            // fielder.
            OnFocusedFielderChanged(fielder);
            FielderDispatcher.CoverUncoveredBases();
        }

        /// <summary>
        /// Dispatches the pick off intent.
        /// </summary>
        /// <param name="loc">The loc.</param>
        public void DispatchPickOffIntent(eThrowLocation loc)
        {
            // Both flags are set before the event, so its handlers already see a pick off in
            // progress.
            PickOff = true;
            DuringPickOffPlay = true;
            OnPickOffIntent(loc);
        }

        /// <summary>
        /// Dispatches the pick off performed.
        /// </summary>
        /// <param name="location">The location.</param>
        public void DispatchPickOffPerformed(eThrowLocation location)
        {
            EnableFieldingMode(true, false);
            OnPickOffPerformed(location);
            // A pitchout throw is also recorded as a ball for the current pitch.
            if (location == eThrowLocation.ke_PitchOut)
            {
                DispatchPitchResult(PlayResult.Ball);
            }
        }

        /// <summary>
        /// Dispatches the foul ball.
        /// </summary>
        public void DispatchFoulBall()
        {
            // Extreme fouls are skipped here; the timers built in DispatchBallHitCoroutine carry
            // the same record, text and dead ball steps for that case.
            if (!_extremeFoulDetector.PlayIsExtremeFoul)
            {
                RecordFoulBall();
                DispatchBallDead(eDeadBallType.Foul);
                DisplayFoulText();
            }
        }

        private bool _isFinalFoulStrike;

        /// <summary>
        /// Records the foul ball.
        /// </summary>
        public void RecordFoulBall()
        {
            // Taken before this foul counts: with 2 strikes, 2 + 1 == 3 marks the final foul strike.
            _isFinalFoulStrike = CurrentAtBat.Strikes + 1 == 3;
            // A bunted foul counts as a plain strike, so it can end the at bat with two strikes,
            // while an ordinary foul is applied as Foul; a strikeout result also records the out.
            CurrentAtBat.ApplyPlayResult(WasBallBunted ? PlayResult.Strike : PlayResult.Foul);
            if (CurrentAtBat.Result == AtBat.AtBatResult.StrikeOut)
            {
                RecordOut(CurrentBatter, eOutType.StrikeOut);
            }
        }

        /// <summary>
        /// Displays the foul text.
        /// </summary>
        public void DisplayFoulText()
        {
            // Taken by RecordFoulBall, which runs first; Strikes already holds this foul here.
            bool isFinalFoulStrike = _isFinalFoulStrike;
            // A Strike change is shown unless the foul came with two strikes and no bunt; for
            // example, at one strike 1 + 1 is not 3, so Strike is shown, while at two strikes an
            // unbunted foul gives None.
            eStrikeCountChange strikeCountChange = (WasBallBunted || !isFinalFoulStrike) ? eStrikeCountChange.Strike : eStrikeCountChange.None;
            DispatchStrikeCountChanged(strikeCountChange, true, Baseball.PitchData);
        }

        /// <summary>
        /// Dispatches the ball fell in play.
        /// </summary>
        public void DispatchBallFellInPlay()
        {
            // The at bat gets BallInPlay, then support catches are recomputed from the trajectory
            // segment at the current play time, before listeners hear of the landing.
            HasBallTouchedGround = true;

            CurrentAtBat.ApplyPlayResult(PlayResult.BallInPlay);

            RecalculateSupportCatches(Baseball.Trajectory.GetSubTrajectoryIndex(ManagerSingleton<SimulationManager>.Instance.CurrentPlayTime));

            OnBallFellInPlay();
        }

        /// <summary>
        /// Notifies the pitch motion started.
        /// </summary>
        public void NotifyPitchMotionStarted()
        {
            OnPitchMotionStarted();
        }

        /// <summary>
        /// Dispatches the ball pitched.
        /// </summary>
        public void DispatchBallPitched()
        {
            // The pause button stays blocked from the pitch until DispatchBallHit allows it again.
            WasBallPitched = true;
            IsPauseButtonPressAllowed = false;

            _onBallPitched();
        }

        /// <summary>
        /// Dispatches the ball thrown attempt.
        /// </summary>
        /// <param name="thrower">The thrower.</param>
        /// <param name="receiver">The receiver.</param>
        /// <param name="location">The location.</param>
        /// <param name="catchTime">The catch time.</param>
        /// <param name="throwType">Type of the throw.</param>
        /// <param name="catchSide">The catch side.</param>
        public void DispatchBallThrownAttempt(Fielder thrower, Fielder receiver, eThrowLocation location, float catchTime, eThrowType throwType, eCatchSide catchSide, bool isLeadingThrow, AnimationData.Data catchAnimData)
        {
            // The throw target is stored for later use even when nobody receives the throw.
            _throwTargetLocation = location;

            if (receiver != null)
            {
                BestCatcherPosition = receiver.DefensivePosition;
                BestCatcher = receiver;
                receiver.CalculateCatchForThrow(catchTime, catchSide, isLeadingThrow, catchAnimData);
            }
            else
            {
                // With no receiver, ke_None is sent as the receiver position and the ball is then
                // marked as overthrown.
                BestCatcherPosition = eDefensePosition.ke_None;
            }

            DispatchBallThrownAttemptResult((int)thrower.DefensivePosition, (int)BestCatcherPosition, (int)throwType, catchTime);

            if (receiver == null)
            {
                ManagerSingleton<BallGameModel>.Instance.Baseball.WasOverThrown = true;
            }
        }

        /// <summary>
        /// Dispatches the ball thrown attempt result.
        /// </summary>
        /// <param name="throwerDefensivePosition">The thrower defensive position.</param>
        /// <param name="receiverDefensivePosition">The receiver defensive position.</param>
        /// <param name="throwTypeIndex">Index of the throw type.</param>
        /// <param name="catchTime">The catch time.</param>
        [RPC]
        public void DispatchBallThrownAttemptResult(int throwerDefensivePosition, int receiverDefensivePosition, int throwTypeIndex, float catchTime)
        {
            // Sent to the other peers first, then run locally; both sides resolve thrower and
            // receiver from their own FielderCollection by position number.
            SendServerToClientRPC("DispatchBallThrownAttemptResult", RPCMode.Others, throwerDefensivePosition, receiverDefensivePosition, throwTypeIndex, catchTime);

            eThrowType throwType = (eThrowType)throwTypeIndex;
            Fielder thrower = FielderCollection.Get((eDefensePosition)throwerDefensivePosition);
            Fielder receiver = FielderCollection.Get((eDefensePosition)receiverDefensivePosition);

            OnBallThrownAttempt(thrower, receiver, throwType, catchTime);
        }

        /// <summary>
        /// Dispatches the ball thrown.
        /// </summary>
        /// <param name="throwLocation">The throw location.</param>
        /// <param name="throwType">Type of the throw.</param>
        public void DispatchBallThrown(eThrowLocation throwLocation, eThrowType throwType)
        {
            _onBallThrown(throwLocation, throwType);
        }

        public bool IsThereACutoffFielder()
        {
            // True when at least one fielder is flagged as the cutoff.
            return ManagerSingleton<BallGameModel>.Instance.FielderCollection.Exists(f => f.IsCutoff);
        }

        /// <summary>
        /// Dispatches the ball hit.
        /// </summary>
        /// <param name="hitType">Type of the hit.</param>
        public void DispatchBallHit(eHitType hitType, bool hittingOrGoingNearFoulPole)
        {
            // Clears the catcher from the previous play before this hit is evaluated, and
            // re-allows the pause button blocked at the pitch.
            BestCatcher = null;
            IsPauseButtonPressAllowed = true;

            DispatchBallHitCoroutine(hitType, hittingOrGoingNearFoulPole);
        }

        /// <summary>
        /// Sets the reaction time delay.
        /// </summary>
        public void SetReactionTimeDelay(List<Fielder> fielders)
        {
            // Fielders whose ReactionTimeSet flag is already true are left unchanged, so each gets
            // one delay until that flag is reset elsewhere.
            foreach (Fielder fielder in fielders)
            {
                if (fielder.ReactionTimeSet == false)
                {
                    float behaviorDelay = 0;
                    float globalDelay = 0;

                    // Pitcher and catcher also carry the end time of their last behavior tree
                    // animation; the pitcher uses its own difficulty constant, while every other
                    // fielder uses the global fielding delay factor.
                    if (fielder.IsPitcher())
                    {
                        behaviorDelay = fielder.LastBehaviorTreeAnimationEndTime;
                        globalDelay = ManagerSingleton<BallGameModel>.Instance.GetAiDifficultyValue(eDifficultyConstantType.ePitcherReactionDelay);
                    }
                    else if (fielder.IsCatcher())
                    {
                        behaviorDelay = fielder.LastBehaviorTreeAnimationEndTime;
                        globalDelay = ManagerSingleton<BallGameModel>.Instance.GetAiDifficultyValue(eDifficultyConstantType.eGlobalAiFieldingReactionDelayFactor);
                    }
                    else
                    {
                        globalDelay = ManagerSingleton<BallGameModel>.Instance.GetAiDifficultyValue(eDifficultyConstantType.eGlobalAiFieldingReactionDelayFactor);
                    }

                    float delay = AttributeContext.ConvertFromReactionTimeAttribute(globalDelay, fielder.FieldingAbility);

                    if (fielder.HasDefensePositionPenalty())
                    {
                        // The penalty scales the delay by 1 plus ReactionTimePenalty; for example,
                        // 0.4 with a penalty of 0.25 becomes 0.5.
                        delay += (delay * FielderConstants.ReactionTimePenalty);
                    }

                    // The larger of the animation end time and the computed delay wins; for
                    // example, 0.6 and 0.5 give 0.6.
                    fielder.FielderReactionDelay = Mathf.Max(behaviorDelay, delay);
                    fielder.ReactionTimeSet = true;
                }
            }
        }

        /// <summary>
        /// Dispatches the ball hit coroutine.
        /// </summary>
        /// <param name="hitType">Type of the hit.</param>
        public void DispatchBallHitCoroutine(eHitType hitType, bool hittingOrGoingNearFoulPole)
        {
            // Despite its name this runs synchronously in one call.
            HitType = hitType;

            if (Baseball.IsHomeRun)
            {
                // The ball's position at the first fence time is lowered by NoDoubterThreshold but
                // not below 0; for example, a height of 20 with threshold 5 gives 15, and a height
                // of 3 gives 0.
                Vector3 noDoubterTrajectoryDirection = Baseball.Trajectory.GetPosition(Baseball.Trajectory.FirstFenceTime);
                noDoubterTrajectoryDirection.y = Mathf.Clamp(noDoubterTrajectoryDirection.y - _noDoubterCameraConstants.NoDoubterThreshold, 0, noDoubterTrajectoryDirection.y);

                RaycastHit rayHit;
                Ray ray = new Ray(SimMathConstants.HomePlatePosition, noDoubterTrajectoryDirection.normalized);
                // A ray from home plate toward that point, 300 units long and tested only against
                // the Fence layer; no hit means the path clears the fence.
                bool isClearToFence = !Physics.Raycast(ray, out rayHit, 300, 1 << LayerMask.NameToLayer("Fence"));

                // A clear path away from the foul poles switches to the no doubter camera, makes
                // the batter's face surprised and has every fielder refresh its idle time.
                if (isClearToFence && !hittingOrGoingNearFoulPole)
                {
                    ManagerSingleton<CameraManager>.Instance.SetSideCameraActive(eThrowLocation.ke_FirstBase, false);
                    ManagerSingleton<CameraManager>.Instance.SetSideCameraActive(eThrowLocation.ke_ThirdBase, false);
                    ManagerSingleton<CameraManager>.Instance.ChangeMode(CameraMode.NoDoubter);
                    _isNoDoubter = true;

                    foreach (Runner runner in RunnerCollection)
                    {
                        if (runner.IsBatter)
                        {
                            FacialAnimHelper.UpdateFacialMood(FacialAnimHelper.AnimType.Suprised, runner);
                            break;
                        }
                    }

                    for (int i = 0; i < FielderCollection.Count; ++i)
                    {
                        Fielder fielder = FielderCollection[i];
                        fielder.FielderBT.SetNeedToUpdateIdleTime(true);
                    }
                }
            }

            // Only a ball with no foul trigger is applied to the at bat as in play.
            if (Baseball.FoulTrigger == eFoulTrigger.None)
            {
                CurrentAtBat.ApplyPlayResult(PlayResult.BallInPlay);
            }

            // Both flags come from the defending user's control option, so at most one of
            // automatic or assisted is true.
            DispatchAutomaticFielding(ManagerSingleton<GlobalData>.Instance.Session.FindUser(ManagerSingleton<GlobalData>.Instance.GameSetup.GetUserDefense().Device).Options.FieldingControlType == eFielderControlType.Automatic);
            DispatchAssistedFielding(ManagerSingleton<GlobalData>.Instance.Session.FindUser(ManagerSingleton<GlobalData>.Instance.GameSetup.GetUserDefense().Device).Options.FieldingControlType == eFielderControlType.Assisted);
            HasBallTouchedGround = false;

            // Reaction delays are set before the best catcher is chosen from the fielders in the
            // trajectory's wedges.
            SetReactionTimeDelay(FielderCollection.ToList());
            List<Fielder> possibleCatchers = AIManager.GetFielderFromWedges(Baseball.Trajectory);
            FindBestCatcher(possibleCatchers);

            // Timers handed to the extreme foul detector, each with a delay taken from
            // _extremeFoulDelays; the first has no action.
            List<ActionTimer> actionTimers = new List<ActionTimer>
            {
                {new ActionTimer(_extremeFoulDelays.ResetPlayDelay, null) }, 
                {new ActionTimer(_extremeFoulDelays.FoulTextDelay, () => {
                        // Same record-then-display order as DispatchFoulBall, so DisplayFoulText
                        // reads the flag set by RecordFoulBall for this foul.
                        RecordFoulBall();
                        DisplayFoulText();
                    })
                }, 
                { new ActionTimer(_extremeFoulDelays.RunAfterFoulDelay, () => {
                        DispatchBallDead(eDeadBallType.Foul);
                    })
                }
            };

            _extremeFoulDetector.CheckForExtremeFoulAndSetFlags(Baseball, actionTimers);

            // Focus, play location, foul tip check, landing side and support placement all need a
            // chosen catcher and are skipped without one.
            if (BestCatcher != null)
            {
                FielderDispatcher.SetFocussedFielder(BestCatcher);
                PlayLocation = BestCatcher.DefensivePosition;
                BestCatcherPosition = BestCatcher.DefensivePosition;

                Baseball.DetectPossibleFoulTip(BestCatcher);

                Vector2 toRightOfThePlate = StrikeZoneCollider.transform.right.ToVector2XZ();
                Vector2 trajectoryPosition =
                    AIManager.GetTrajPosForWedge(Baseball.Trajectory);

                toRightOfThePlate.Normalize();
                trajectoryPosition.Normalize();

                // Dot product of the plate's right direction and the trajectory direction in the
                // XZ plane; a positive value is labelled Left, zero or negative Right.
                float dotValue = Vector2.Dot(toRightOfThePlate, trajectoryPosition);

                FieldSide fieldSide = dotValue > 0 ? FieldSide.Left : FieldSide.Right;
                Baseball.LandingSide = fieldSide;

                OnBallHit(hitType, BestCatcher.DefensivePosition);
                ReassignSupportPositions();
                FielderDispatcher.UpdateFielderSnapShots();

                if (ReplayManager.Instance != null)
                {
                    ReplayManager.Instance.AddBatterRecord(ReplayManager.PlayerActionType.HitResult, -1);
                }
            }

            // On a no doubter the runners are not sent and fielding mode is not turned on; on an
            // extreme foul only fielding mode is skipped.
            if (!_isNoDoubter)
            {
                RunnerDispatcher.OnBallHit(hitType);

                if (!_extremeFoulDetector.PlayIsExtremeFoul)
                {
                    EnableFieldingMode(true);
                }
            }
        }

        /// <summary>
        /// Reassigns the support positions.
        /// </summary>
        private void ReassignSupportPositions()
        {
            // Get catch delay
            float catchDelay = BestCatcher.BestCatch.MinTime;

            // Supports are ordered nearest first to the catch point, then placed using the best
            // catch's minimum time.
            List<Fielder> supports = GetSupport();
            if (supports.Count > 0)
            {
                DetermineSupportOrder(ref supports);

                // Set the new position
                SetSupportingFielderPositions(supports, catchDelay);
            }
        }

        /// <summary>
        /// Gets the support.
        /// </summary>
        /// <returns></returns>
        private List<Fielder> GetSupport()
        {
            // A support must not be the catcher plus being support
            return FielderCollection.ToList().FindAll(x => BestCatcher != x && x.FielderBT.GetRole() == eRole.Support);
        }

        /// <summary>
        /// Determines the support order.
        /// </summary>
        /// <param name="supports">The supports.</param>
        private void DetermineSupportOrder(ref List<Fielder> supports)
        {
            // Distances are measured from the best catcher's catch position, not his current
            // position.
            Vector2 catcherPositionXz = BestCatcher.GetBestCatchPosition().ToVector2XZ();

            if (supports.Count > 1)
            {
                // Sort by distance
                List<Fielder> sortedSupports = new List<Fielder>();

                // Selection sort by squared distance: each round moves the nearest remaining
                // support to the result, so the input list is emptied and replaced through the
                // ref; with distances 9, 4 and 16 the order becomes 4, 9, 16, and on ties the
                // earlier index wins because the test is strictly less.
                int closestFielderIndex = 0;
                float distance = float.PositiveInfinity;
                while (supports.Count > 0)
                {
                    closestFielderIndex = 0;
                    distance = float.PositiveInfinity;

                    for (int i = 0; i < supports.Count; ++i)
                    {
                        Vector2 supportPosition = supports[i].GetPosition().ToVector2XZ();
                        float fielderDist = (catcherPositionXz - supportPosition).sqrMagnitude;
                        if (fielderDist < distance)
                        {
                            closestFielderIndex = i;
                            distance = fielderDist;
                        }
                    }

                    sortedSupports.Add(supports[closestFielderIndex]);
                    supports.RemoveAt(closestFielderIndex);
                }

                supports = sortedSupports;
            }
        }
        #endregion
    }
}
