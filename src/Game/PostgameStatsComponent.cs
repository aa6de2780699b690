/*
 * Runs the post-game stats screen. It listens for the view's continue and game-saved events,
 * writes the finished game's results into franchise, postseason or exhibition progress, clears the
 * lineup, and then leaves to a context chosen by game mode. Franchise and postseason modes save
 * progress and wait for the save callback. They then simulate to the next game in a coroutine,
 * reset the autosave and return to the season hub. In demo mode, Enter returns a timed task that
 * jumps back to the main menu, and Run ticks that timer and an optional rate-my-app task each
 * frame.
 */
using UnityEngine;
using System.Collections;

using Game.SaveGame;

using GameFramework.SaveGame;


namespace Game
{
    public class PostGameStatsComponent : MultiplayerGlobalDataListenerComponent
    {
        /// <summary>
        /// Seconds demo mode stays on this screen before the exit timer fires.
        /// </summary>
        private const float kDelayBeforeExit = 3.0f;
        /// <summary>
        /// Executed by Run each frame while non-null and cleared once it reports Succeeded.
        /// </summary>
        private GameFramework.Task _showRateMyAppPopupTask;
        /// <summary>
        /// Adapts the demo timer sequence so it can be returned from Enter as an async task; Run
        /// executes it each frame and drops it when done.
        /// </summary>
        private TaskToAsyncTaskAdapter _delayBeforeExitTask;

        /// <summary>
        /// Runs both while entering and once entered, so the demo timer returned from Enter keeps
        /// ticking during the enter phase.
        /// </summary>
        public PostGameStatsComponent()
            : base(new ActionTaskCount(0, 0, 1, 1, 0, 0), GFContextLib.GFContextRunScope.eRunWhenEntered | GFContextLib.GFContextRunScope.eRunWhenEntering)
        {
        }


        protected override void Run(float deltaTime)
        {
            base.Run(deltaTime);

            if (_showRateMyAppPopupTask != null)
            {
                GameFramework.Task.Status status = _showRateMyAppPopupTask.Execute(deltaTime);
                if (status == GameFramework.Task.Status.Succeeded)
                {
                    _showRateMyAppPopupTask = null;
                }
            }

            // The IsDone check after Execute clears the field as soon as the sequence finishes,
            // including the delegate that requests the main menu.
            if (_delayBeforeExitTask != null && !_delayBeforeExitTask.IsDone)
            {
                _delayBeforeExitTask.Execute(deltaTime);

                if (_delayBeforeExitTask.IsDone)
                {
                    _delayBeforeExitTask = null;
                }
            }
        }


        protected override GFAsyncLib.GFAsyncTask Enter(uint actionTask)
        {
            GFAsyncLib.GFAsyncTask result = base.Enter(actionTask);

            UIScreenFactory.PostGameStatsViewInstance.OnUIScreenViewEvent += OnUICallback;
            ((PostGameStatsContext)Context).PopupUserFeedbackComponent.onTransitionCompleted += OnPopupFeedback;

            _delayBeforeExitTask = null;

            // In demo mode the returned task replaces the base result, so the context stays in its
            // enter phase until the timer and exit callback have run.
            if (ManagerSingleton<GlobalData>.Instance.GameSetup.GameMode == eGameMode.Demo)
            {
                // TimerTask counts kDelayBeforeExit seconds, after which the DelegateTask requests
                // the main menu with no device.
                _delayBeforeExitTask = new TaskToAsyncTaskAdapter(AsyncTaskMgr, new GameFramework.TaskSequence(
                    new GameFramework.TimerTask(kDelayBeforeExit, true),
                    new GameFramework.DelegateTask(() => OnExitTimerFinished())));

                result = _delayBeforeExitTask;
            }

            return result;
        }
        
        protected override GFAsyncLib.GFAsyncTask Leave(uint actionTask)
        {
            base.Leave(actionTask);

            UIScreenFactory.PostGameStatsViewInstance.OnUIScreenViewEvent -= OnUICallback;
            ((PostGameStatsContext)Context).PopupUserFeedbackComponent.onTransitionCompleted -= OnPopupFeedback;

            return AsyncTaskMgr.DoneInstance;
        }


        /// <summary>
        /// Requests the generic popup with the popup id as parameter and the context's UserData as
        /// payload. It then registers the transition with the feedback component so OnPopupFeedback
        /// receives the answer.
        /// </summary>
        protected void DisplayPopup(PopupTransitionMap.ePopupTransition popupType)
        {
            GFContextLib.GFContextMgr.ContextTransition transition =
                    ContextSystem.GetContextMgr<PopupFlowContextMgr>().RequestContextTransition((uint)PopupFlowContextMgr.ContextUid.eGenericPopupContext,
                                                                                                (uint)popupType,
                                                                                                Context.UserData);

            ((MenuContext)Context).PopupUserFeedbackComponent.RunTransition(transition, popupType);
        }
        

        protected void OnPopupFeedback(PopupTransitionMap.ePopupTransition transitionId, PopupButtonData popupData, GameFramework.Device device)
        {
            // Only the friendly dual-disconnection popup is acted on. If the view cannot continue
            // yet, closing it enables continuing and rebuilds the prompt bar for Friendly mode.
            // Other popups are ignored.
            if (transitionId == PopupTransitionMap.ePopupTransition.FriendlyDualDisconnectionNewsPaper && 
                !UIScreenFactory.PostGameStatsViewInstance.CanContinue)
            {
                UIScreenFactory.PostGameStatsViewInstance.CanContinue = true;
                UIScreenFactory.PostGameStatsViewInstance.CreatePromptBar(eGameMode.Friendly);
            }
        }


        void OnUICallback(UIEventID eventId, object obj)
        {
            switch(eventId)
            {
                // Results are applied to progress before the lineup and team selection are
                // cleared, since UpdateGameProgress reads the lineup cards and player stats from
                // GameSetup.
                case UIEventID.eNavContinue:
                    UpdateGameProgress();
                    ManagerSingleton<GlobalData>.Instance.GameSetup.ClearLineUp();
                    ManagerSingleton<GlobalData>.Instance.GameSetup.ResetTeamSelectionData();
                    UIScreenFactory.PostGameStatsViewInstance.LeavePostGameStats();
                break;
            
                case UIEventID.eGameSavedOnExitPostGame:
                    // Franchise and postseason save first and leave from the save callback; other
                    // modes leave immediately.
                    if (ManagerSingleton<GlobalData>.Instance.GameSetup.GameMode == eGameMode.Franchise ||
                        ManagerSingleton<GlobalData>.Instance.GameSetup.GameMode == eGameMode.Postseason)
                    {
                        SaveProgress();
                    }
                    else
                    {
                        LeavePostGameStats();
                    }
                    break;
            }
        }
        
        /// <summary>
        ///     Update the game progress. The results of the game are kept in a GameResult object that is passed to the methods
        ///     updating postseason and franchise game progress.
        /// </summary>
        private void UpdateGameProgress()
        {
            User user = ManagerSingleton<GlobalData>.Instance.Session.MainUser;
            GameSetup gameSetup = ManagerSingleton<GlobalData>.Instance.GameSetup;
            eGameMode gameMode = gameSetup.GameMode;
            GameProgress gameProgress = user.GameProgress;

            // LWGameScore takes home runs first, then away; its WinningSide sets the home-win flag
            // passed to GameResult.
            GameScore score = ManagerSingleton<GlobalData>.Instance.LastGameStatistics.Score;

            LWGameScore lwScore = new LWGameScore(score.GetTotalTeamRuns(TeamSide.Home), score.GetTotalTeamRuns(TeamSide.Away), false);
            GameResult gameResult = new GameResult(lwScore.WinningSide == TeamSide.Home,
                                                    lwScore.GetTeamRuns(TeamSide.Home),
                                                    lwScore.GetTeamRuns(TeamSide.Away),
                                                    lwScore.WasGameSimmed);

            // A quit game changes nothing in progress.
            if (ManagerSingleton<BallGameModel>.Instance.GameOverType != BallGameModel.eGameOverType.QuitGame)
            {
                if (gameMode == eGameMode.Franchise ||
                    gameMode == eGameMode.Postseason)
                {
                    // Stamina carry-over only runs for a 25-man roster. For each side, every
                    // pitcher's stamina is written to a SavedStamina field.
                    if (ManagerSingleton<GlobalData>.Instance.RosterSize == 25)
                    {
                        // For an All-Star user team the game counts as an exhibition. Stamina goes
                        // to the franchise season's player records keyed by id, and the team is
                        // taken from each pitcher rather than from the side.
                        bool isExhibition = ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.ActiveSeason.CurrentUserTeam.IsAllStar();

                        // Visits the two TeamSide values 0 and 1.
                        for (int i = 0; i < 2; i++)
                        {
                            eTeam team = gameSetup.GetTeam((TeamSide)i);

                            LineupCard lineupCard = gameSetup.GetLineupCard((TeamSide)i);
                            TeamPlayerStats teamPlayerStats = gameSetup.GetTeamPlayerStats((TeamSide)i);

                            for (int j = 0; j < lineupCard.AllPitchers.Count; j++)
                            {
                                int playerId = lineupCard.AllPitchers[j].Id;

                                LineupCard.PlayerEntry entry = lineupCard.GetPlayerEntryByPlayerId(playerId);
                                if (isExhibition)
                                {
                                    team = lineupCard.AllPitchers[j].Team;
                                }
                                TeamPlayerStats seasonTeamPlayerStats = ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.ActiveSeason.GetTeamPlayerStatsForTeam(team);

                                // A pitcher with a lineup entry has its in-game stamina saved.
                                // Outside exhibitions, a pitcher without one gets the season
                                // record's SavedStamina copied into the game record, so it keeps
                                // the season value.
                                if (entry != null)
                                {
                                    float stamina = entry.GameData.Stamina;

                                    if (!isExhibition)
                                    {
                                        PlayerStats record = teamPlayerStats.GetPlayerStatsRecord(playerId);
                                        record.SavedStamina = stamina;
                                    }
                                    else
                                    {
                                        PlayerStats seasonPlayerStats = ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.Franchise.CurrentSeason.GetPlayerStatsByPlayerId(playerId);
                                        seasonPlayerStats.SavedStamina = stamina;
                                    }
                                }
                                else if (!isExhibition)
                                {
                                    PlayerStats savedRecord = teamPlayerStats.GetPlayerStatsRecord(playerId);

                                    PlayerStats seasonRecord = seasonTeamPlayerStats.GetPlayerStatsRecord(playerId);

                                    savedRecord.SavedStamina = seasonRecord.SavedStamina;
                                }
                            }
                        }
                    }
                }

                // Only the listed modes update progress; Demo, Friendly and Ranked pass through
                // the switch unchanged.
                switch (gameMode)
                {
                    case eGameMode.Postseason:
                        // Both sides' player stats are merged into the standalone postseason's
                        // playoff stats by team id. The game result and the win, loss and save
                        // pitcher ids are applied after that.
                        TeamPlayerStats stats = gameSetup.GetTeamPlayerStats(TeamSide.Home);
                        gameProgress.StandalonePostseason.GetPlayoffTeamPlayerStatsForTeam(stats.TeamId).UpdatePlayerStats(stats, PlayerStats.eStatUpdateMode.eNormal);

                        stats = gameSetup.GetTeamPlayerStats(TeamSide.Away);
                        gameProgress.StandalonePostseason.GetPlayoffTeamPlayerStatsForTeam(stats.TeamId).UpdatePlayerStats(stats, PlayerStats.eStatUpdateMode.eNormal);

                        gameProgress.StandalonePostseason.ApplyUserGameResult(gameResult,
                                                                              ManagerSingleton<BallGameModel>.Instance.WinPitcherId,
                                                                              ManagerSingleton<BallGameModel>.Instance.LosePitcherId,
                                                                              ManagerSingleton<BallGameModel>.Instance.SavePitcherId);
                        break;

                    case eGameMode.Franchise:
                        // All-Star games skip the season stat updates but still apply the result
                        // to the season and the franchise.
                        if (!ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.ActiveSeason.CurrentUserTeam.IsAllStar())
                        {
                            stats = gameSetup.GetTeamPlayerStats(TeamSide.Home);
                            gameProgress.Franchise.CurrentSeason.UpdateStatsFromGame(stats.TeamId,stats, PlayerStats.eStatUpdateMode.eNormal);

                            stats = gameSetup.GetTeamPlayerStats(TeamSide.Away);
                            gameProgress.Franchise.CurrentSeason.UpdateStatsFromGame(stats.TeamId, stats, PlayerStats.eStatUpdateMode.eNormal);
                        }

                        gameProgress.Franchise.CurrentSeason.ApplyUserGameResult(lwScore,
                                                                                 ManagerSingleton<BallGameModel>.Instance.WinPitcherId,
                                                                                 ManagerSingleton<BallGameModel>.Instance.LosePitcherId,
                                                                                 ManagerSingleton<BallGameModel>.Instance.SavePitcherId);

                        gameProgress.Franchise.ApplyUserGameResult(lwScore);
                        break;

                    case eGameMode.Exhibition:
                        // Marks the stored exhibition game in progress invalid once the game has
                        // ended.
                        ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.Exhibition.GameInProgress.IsDataValid = false;
                        break;
                }
            }
        }
        
        /// <summary>
        /// Handles the navigation back from the post game stats page
        /// </summary>
        private void LeavePostGameStats()
        {
            GameFramework.Device primaryDevice = UIScreenFactory.PostGameStatsViewInstance.PrimaryDevice;

            eGameMode gameMode = ManagerSingleton<GlobalData>.Instance.GameSetup.GameMode;
            // Modes without a case request no transition. Exhibition clears the autosave before
            // saving, while Demo saves nothing.
            switch (gameMode)
            {
                case eGameMode.Exhibition:
                    ResetAutosave();
                    ManagerSingleton<GlobalData>.Instance.Session.MainUser.SaveGameProgressData();
                    ContextMgr.RequestContextTransition((uint)GameFlowContextMgr.ContextUid.eMainMenuContextPlay, 0, primaryDevice);
                    break;

                case eGameMode.Demo:
                    ContextMgr.RequestContextTransition((uint)GameFlowContextMgr.ContextUid.eMainMenuContextPlay, 0, primaryDevice);
                    break;

                case eGameMode.Friendly:
                    ManagerSingleton<GlobalData>.Instance.Session.MainUser.SaveGameProgressData();
                    ContextMgr.RequestContextTransition((uint)GameFlowContextMgr.ContextUid.eMainMenuContextPlay, 0, primaryDevice);
                    break;

                case eGameMode.Franchise:
                    // Franchise and postseason leave through a simulation coroutine run on
                    // SimulationDataManager, which saves and transitions when it is done.
                    ManagerSingleton<SimulationDataManager>.Instance.StartCoroutine(SimToNextGame(ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.Franchise));
                    
                    break;

                case eGameMode.Postseason:
                    ManagerSingleton<SimulationDataManager>.Instance.StartCoroutine(SimToNextGame(ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.StandalonePostseason));
                    break;

                case eGameMode.Ranked:
                    ManagerSingleton<GlobalData>.Instance.Session.MainUser.SaveGameProgressData();

                    // Ranked returns to ranked mode only if the user on GetDevice, cast to uint,
                    // is signed in; otherwise it goes to the main menu.
                    GameFlowContextMgr.ContextUid nextContextUid = 
                        Core.IsUserSignedIn((uint)GetDevice(), true) ? GameFlowContextMgr.ContextUid.eRankedModeContext : GameFlowContextMgr.ContextUid.eMainMenuContextPlay;

                    ContextMgr.RequestContextTransition((uint)nextContextUid, 0, primaryDevice);
                    break;
            }
        }

        private IEnumerator SimToNextGame(Franchise franchise)
        {
            IndependantMenuView mv = GameObject.FindGameObjectWithTag("UIIndependantMenu").GetComponentInChildren<IndependantMenuView>();
            mv.RequestSavingIcon(true);

            // -1 is passed straight to the season's SimToNextGame. The coroutine waits for it to
            // finish before resetting the autosave and saving.
            yield return ManagerSingleton<SimulationDataManager>.Instance.StartCoroutine(franchise.CurrentSeason.SimToNextGame(-1));

            ResetAutosave();
            ManagerSingleton<GlobalData>.Instance.Session.MainUser.SaveGameProgressData();

            if(ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.Franchise.CurrentSeason.Completed)
                ContextMgr.RequestContextTransition((uint)GameFlowContextMgr.ContextUid.eSeasonHubContext, 0, UIScreenFactory.PostGameStatsViewInstance.PrimaryDevice);
            else
                ContextMgr.RequestContextTransition((uint)GameFlowContextMgr.ContextUid.eSeasonHubContext, 0, UIScreenFactory.PostGameStatsViewInstance.PrimaryDevice);

            mv.RequestSavingIcon(false);
        }

        private IEnumerator SimToNextGame(Postseason postseason)
        {
            IndependantMenuView mv = GameObject.FindGameObjectWithTag("UIIndependantMenu").GetComponentInChildren<IndependantMenuView>();
            mv.RequestSavingIcon(true);

            // Waits for the postseason to simulate to the next game, then clears the autosave,
            // saves and returns to the season hub.
            yield return ManagerSingleton<SimulationDataManager>.Instance.StartCoroutine(postseason.SimToNextGame());

            ResetAutosave();
            ManagerSingleton<GlobalData>.Instance.Session.MainUser.SaveGameProgressData();
            ContextMgr.RequestContextTransition((uint)GameFlowContextMgr.ContextUid.eSeasonHubContext, 0, UIScreenFactory.PostGameStatsViewInstance.PrimaryDevice);

            mv.RequestSavingIcon(false);
        }

        private void ResetAutosave()
        {
            // Reset the autosave after completing a game. Exhibition games and franchise games save after
            // each plate appearance so if we just finished then the best possible case is that the at bat
            // has gotten through to a new countdown and the pitcher state is "None". Postseason games save
            // after each game so similarly we can count on the same logic.
            if (ManagerSingleton<GlobalData>.Instance.GameSetup.GameMode == eGameMode.Exhibition ||
                ManagerSingleton<GlobalData>.Instance.GameSetup.GameMode == eGameMode.Franchise ||
                ManagerSingleton<GlobalData>.Instance.GameSetup.GameMode == eGameMode.Postseason)
            {
                // Only acts when an autosave exists: the game in progress is reset and an empty
                // GameInProgress is saved over it.
                AutosaveGameType autosaveGame = ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.ActiveAutosaveGame;
                if (autosaveGame != null)
                {
                    autosaveGame.ResetGameInProgress();

                    autosaveGame.SaveGameProgress(new GameInProgress(), null, false);
                }
            }
        }

        /// <summary>
        /// If the user has a progress save file, leaving waits for its OnSaveDone callback; without
        /// one it leaves at once.
        /// </summary>
        private void SaveProgress()
        {
            User user = ManagerSingleton<GlobalData>.Instance.Session.MainUser;

            if (user.SaveFileGameProgress != null)
            {
                user.SaveFileGameProgress.OnSaveDone += OnSaveDone;

                user.SaveGameProgressData();
            }
            else 
            {
                LeavePostGameStats();
            }
        }

        private void OnSaveDone(Operation.eResult result, object context)
        {
            // Unsubscribes first so a later save does not trigger another exit. The save result is
            // ignored, and leaving follows in every case.
            ManagerSingleton<GlobalData>.Instance.Session.MainUser.SaveFileGameProgress.OnSaveDone -= OnSaveDone;

            LeavePostGameStats();
        }

        private void OnExitTimerFinished()
        {
            // Demo exit goes to the main menu with no device.
            ContextMgr.RequestContextTransition((uint)GameFlowContextMgr.ContextUid.eMainMenuContextPlay, 0, null);
        }

        protected override GameFramework.Device GetDevice()
        {
            return UIScreenFactory.PostGameStatsViewInstance.PrimaryDevice;
        }

        /// <summary>
        /// On server reconnection any open popup context is ended.
        /// </summary>
        protected override void GenericConnectedToServer()
        {
            base.GenericConnectedToServer();

            if (ContextSystem.GetContextMgr<PopupFlowContextMgr>().CurrentContextUid != 0)
            {
                ContextSystem.GetContextMgr<PopupFlowContextMgr>().RequestContextEnd();
            }
        }
    }
}
