/*
 * Runs the season hub screen: Enter hooks the hub view's UI events and the popup feedback
 * component, and starts the stadium doors closing. When the view reports that the doors have
 * closed, FinishEnter chains two LoadData coroutines. The first works out the screen state and
 * starts a roster bundle load, which Run ticks every frame until trackedBundleLoadStatus leaves
 * Running. The second loads startup data and then loads the screen once the save and any
 * first-game simulation have finished. Before a popup opens, OnUICallback detaches itself;
 * OnPopupFeedback then reattaches it or moves to another context. Leave undoes the subscriptions
 * from Enter.
 */
using Game.EventData;
using GameFramework;
using GameFramework.GameStructure;
using GFContextLib;
using System;
using System.Collections;
using UnityEngine;

namespace Game
{

    public class SeasonHubComponent : MultiplayerManagerCallbackListenerComponent
    {
        /// <summary>
        /// Context this hub was entered from, as passed to the constructor.
        /// </summary>
        protected GameFlowContextMgr.ContextUid _prevContext;
        /// <summary>
        /// Set false in Enter and true only as the last step of LoadStartupData, so the second load
        /// stage cannot finish while startup data is only partly populated.
        /// </summary>
        private bool _isStartupDataLoaded = false;

        /// <summary>
        /// True unless LoadStartupData starts a first-game simulation for new franchise data. In
        /// that case SimToFirstGame sets it back to true when it ends, and only then can the screen
        /// load.
        /// </summary>
        private bool _finishedSimToFirstUserGame = false;

        /// <summary>
        /// Created in FinishEnter only when the screen is in neither finished state. Run ticks it
        /// while it is non-null, and Leave clears it.
        /// </summary>
        private RosterBundleLoadTask rosterBundleLoadingTask;
        /// <summary>
        /// Holds the latest status from rosterBundleLoadingTask, which Run copies in each frame.
        /// The first load stage waits until this is no longer Running.
        /// </summary>
        private GameFramework.Task.Status trackedBundleLoadStatus;
        /// <summary>
        /// Screen state captured once in FinishEnter. LoadStartupData uses it to decide whether to
        /// prepare a game, while OnUICallback reads the view's live ScreenState instead.
        /// </summary>
        private SeasonHubView.eScreenState _screenState;

        /// <summary>
        /// Callback handed to SimulationUtilities: it recomputes the hub's screen state and redraws
        /// the view.
        /// </summary>
        private SimulationUtilities _simUtilities = new SimulationUtilities(() =>
        {
            // The state is read before DetermineScreenState so a change can be detected. For
            // example, if the state goes from InSeason to SeasonFinished after a simulated game,
            // the intro animation is replayed.
            SeasonHubView.eScreenState curScreenState = UIScreenFactory.SeasonHubViewInstance.ScreenState;
            UIScreenFactory.SeasonHubViewInstance.DetermineScreenState();
            UIScreenFactory.SeasonHubViewInstance.RedrawView();

            //If screen state changes redo intro animation
            if (curScreenState != UIScreenFactory.SeasonHubViewInstance.ScreenState)
            {
                // Input is turned off before the intro animation replays.
                UIScreenFactory.SeasonHubViewInstance.IsInputEnabled = false;
                UIScreenFactory.SeasonHubViewInstance.PlayIntroAnim();
            }
        });

        /// <summary>
        /// The component runs only while its context is active (eRunWhenActive). The previous
        /// context is only stored.
        /// </summary>
        public SeasonHubComponent(GameFlowContextMgr.ContextUid prevContext)
            : base(new GFContextComponent.ActionTaskCount(0, 0, 1, 1, 0, 0), GFContextRunScope.eRunWhenActive)
        {
            _prevContext = prevContext;
        }

        /// <summary>
        /// Returns a finished task at once; no data is loaded here. Loading waits for the
        /// eStadiumDoorsClosedFinished UI event, which calls FinishEnter. The handlers added here
        /// are removed in Leave.
        /// </summary>
        protected override GFAsyncLib.GFAsyncTask Enter(uint aActionTaskUid)
        {
            _isStartupDataLoaded = false;
            // Clears the main menu loading flag on every entry to the hub.
            Utils.HasEnteredMainMenuLoadingFlow = false;
            UIScreenFactory.SeasonHubViewInstance.OnUIScreenViewEvent += OnUICallback;
            SeasonHubContext ourContext = (SeasonHubContext)Context;
            ourContext.PopupUserFeedbackComponent.onTransitionCompleted += OnPopupFeedback;
            base.Enter(aActionTaskUid);

            // Starts the doors-close animation. Its completion comes back through OnUICallback as
            // eStadiumDoorsClosedFinished.
            ManagerSingleton<FrontEndSceneManager>.Instance.SetFrontEndState(FrontEndSceneManager.eAnimationList.DoorsClose, false);

            return AsyncTaskMgr.DoneInstance;
        }

        /// <summary>
        /// Two-stage load. Stage one sets the screen state and fetches roster bundles. Stage two,
        /// started from stage one's last callback, populates data with LoadStartupData and waits
        /// for the startup flag, any user-data save and the first-game simulation before calling
        /// LoadScreen.
        /// </summary>
        private void FinishEnter()
        {
            ManagerSingleton<SimulationDataManager>.Instance.StartCoroutine(LoadData(() =>
            {
                // Set to Running before the branch so stage one's predicate stays false. It turns
                // true only when Run copies a finished status from the task, or when the else
                // branch below marks it Succeeded.
                trackedBundleLoadStatus = GameFramework.Task.Status.Running;
                UIScreenFactory.SeasonHubViewInstance.DetermineScreenState();
                _screenState = UIScreenFactory.SeasonHubViewInstance.ScreenState;

                // In SeasonFinished or PostSeasonFinished no roster bundles are requested, so
                // stage one can finish right away.
                if (_screenState != SeasonHubView.eScreenState.PostSeasonFinished && _screenState != SeasonHubView.eScreenState.SeasonFinished)
                {
                    ISeason season = ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.ActiveSeason;
                    // One task loads the roster bundles of both the home team and the away team of
                    // the active season.
                    rosterBundleLoadingTask = new RosterBundleLoadTask(BundleUtils.GetTeamRosterAssetBundle(season.HomeTeam), null);
                    rosterBundleLoadingTask.AddBundle(BundleUtils.GetTeamRosterAssetBundle(season.AwayTeam));
                }
                else
                {
                    trackedBundleLoadStatus = GameFramework.Task.Status.Succeeded;
                }
            }, () =>
            {
                // Stage one is ready once the bundle load has left Running, whether it succeeded
                // or failed.
                return trackedBundleLoadStatus != GameFramework.Task.Status.Running;
            }, () =>
            {
                // Stage two is started only after stage one completes, so LoadStartupData always
                // sees the screen state set above.
                ManagerSingleton<SimulationDataManager>.Instance.StartCoroutine(LoadData(() =>
                {
                    // POPULATE THE UI BEFORE TRANSITIONING
                    LoadStartupData();
                }, () =>
                {
                    // WAIT FOR SAVE TO COMPLETE
                    if (!_isStartupDataLoaded || ManagerSingleton<GlobalData>.Instance.Session.MainUser.IsSavingUserData || !_finishedSimToFirstUserGame)
                    {
                        return false;
                    }

                    return true;
                }, () =>
                {
                    // The hub screen is shown only after every condition above holds.
                    UIScreenFactory.SeasonHubViewInstance.LoadScreen();
                }));
            }));
        }

        /// <summary>
        /// Destroys the debug menu that LoadStartupData created and removes both handlers added in
        /// Enter. Dropping the bundle task stops Run from ticking it after the hub is left.
        /// </summary>
        protected override GFAsyncLib.GFAsyncTask Leave(uint aActionTaskUid)
        {
            _simUtilities.DestroyDebugMenu();
            UIScreenFactory.SeasonHubViewInstance.OnUIScreenViewEvent -= OnUICallback;
            SeasonHubContext ourContext = (SeasonHubContext)Context;
            ourContext.PopupUserFeedbackComponent.onTransitionCompleted -= OnPopupFeedback;
            rosterBundleLoadingTask = null;
            base.Leave(aActionTaskUid);

            return AsyncTaskMgr.DoneInstance;
        }

        protected override void Run(float aDeltaTime)
        {

            if (rosterBundleLoadingTask != null)
            {
                // Ticks the bundle load once per frame with the frame's delta time. The status is
                // stored so FinishEnter's predicate can see it.
                GameFramework.Task.Status rosterBundleLoadStatus = rosterBundleLoadingTask.Execute(aDeltaTime);

                if (rosterBundleLoadStatus != trackedBundleLoadStatus)
                {
                    trackedBundleLoadStatus = rosterBundleLoadStatus;
                }
            }

            // The hub runs on through its outro while it leaves, but LeaveScreen has already set
            // the view's device to Invalid, which indexes no input table.
            if (EnterStatus != GFContextEnterStatus.eLeaving)
            {
                // Submenu input is handled only while the hub is not leaving.
                UIScreenFactory.SeasonHubViewInstance.ProcessSubMenuInput();
            }


            // The base Run is called after the hub's own per-frame work.
            base.Run(aDeltaTime);
        }

        /// <summary>
        /// Load all the data
        /// </summary>
        private void LoadStartupData()
        {
            // The debug menu created here is destroyed in Leave.
            _simUtilities.CreateDebugMenu();

            // Updates the autosave time for the current game mode before any simulation or save
            // below.
            ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.UpdateAutosaveTime(ManagerSingleton<GlobalData>.Instance.GameSetup.GameMode);

            // Defaults to true so stage two does not wait when no first-game simulation is
            // started.
            _finishedSimToFirstUserGame = true;
            //Start sim to first user game if we are in franchise or postseason mode
            if (ManagerSingleton<GlobalData>.Instance.GameSetup.GameMode == eGameMode.Franchise && ManagerSingleton<GlobalData>.Instance.ShouldCreateSeasonData)
            {
                // New franchise data: invalidates any in-progress game, sets up stats for the
                // roster size, and simulates up to the user's first game. The flag set false here
                // is restored by SimToFirstGame.
                _finishedSimToFirstUserGame = false;
                ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.Franchise.GameInProgress.IsDataValid = false;
                ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.Franchise.InitStats(ManagerSingleton<GlobalData>.Instance.RosterSize);
                ManagerSingleton<SimulationDataManager>.Instance.StartCoroutine(SimToFirstGame(ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.Franchise, false));
            }
            else if (ManagerSingleton<GlobalData>.Instance.GameSetup.GameMode == eGameMode.Postseason && ManagerSingleton<GlobalData>.Instance.ShouldCreatePostSeasonData)
            {
                // New standalone postseason: marks it started and invalidates any in-progress
                // game, then saves. Clearing ShouldCreatePostSeasonData stops the next entry from
                // doing this again.
                ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.StandalonePostseason.GameHasStarted = true;
                ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.StandalonePostseason.GameInProgress.IsDataValid = false;
                ManagerSingleton<GlobalData>.Instance.Session.MainUser.SaveGameProgressData();
                ManagerSingleton<GlobalData>.Instance.ShouldCreatePostSeasonData = false;
            }

            //Prepare the game if we're in season standings or post season
            if (_screenState == SeasonHubView.eScreenState.InSeason || _screenState == SeasonHubView.eScreenState.InPostSeason)
            {
                // Uses the screen state captured in FinishEnter, so a game is prepared only for
                // InSeason or InPostSeason.
                PrepareGame(false);
            }

            UIScreenFactory.SeasonHubViewInstance.RedrawView();
            // Set last so stage two's predicate can pass only after all the work above has run.
            _isStartupDataLoaded = true;
        }

        /// <summary>
        /// Routes hub UI events. Navigation cases set newContext and bdoTransition, and one
        /// transition is requested at the end; newContext defaults to the play main menu. Popup
        /// cases detach this handler first, so view events are ignored until OnPopupFeedback
        /// reattaches it.
        /// </summary>
        private void OnUICallback(UIEventID eventId, object obj)
        {
            GameFlowContextMgr.ContextUid newContext = GameFlowContextMgr.ContextUid.eMainMenuContextPlay;
            GameFramework.Device device = UIScreenFactory.SeasonHubViewInstance.PrimaryDevice;
            bool bdoTransition = false;

            switch (eventId)
            {
                    case UIEventID.eIntroAnimationComplete:
                    // When the intro animation ends, the rate-the-app popup is shown through the
                    // context's feedback component.
                    RateMyAppPopup popup = new RateMyAppPopup(Context, ((SeasonHubContext)Context).PopupUserFeedbackComponent);
                    popup.ShowIfNeeded();
                    break;

                case UIEventID.eStadiumDoorsClosedFinished:
                    // The doors have closed, so the data load begins.
                    FinishEnter();
                    break;

                case UIEventID.eNavBack:
                    {
                        newContext = GameFlowContextMgr.ContextUid.eMainMenuContextPlay;
                        bdoTransition = true;
                        break;
                    }

                case UIEventID.eNavContinue:
                    {
                        newContext = GameFlowContextMgr.ContextUid.eFranchiseTeamSelectDisplayContext;
                        bdoTransition = true;
                        break;
                    }

                case UIEventID.eSimSingleGame:
                    {
                        // A single game can be simulated only during the season or postseason; in
                        // any other state the event is ignored and the handler stays attached.
                        if (UIScreenFactory.SeasonHubViewInstance.ScreenState == SeasonHubView.eScreenState.InSeason || UIScreenFactory.SeasonHubViewInstance.ScreenState == SeasonHubView.eScreenState.InPostSeason)
                        {
                            UIScreenFactory.SeasonHubViewInstance.OnUIScreenViewEvent -= OnUICallback;

                            PopupTransitionMap.ePopupTransition transition = PopupTransitionMap.ePopupTransition.SimSingleGame;
                            // The popup flow manager builds the transition and the feedback
                            // component runs it. The user's choice comes back through
                            // OnPopupFeedback with the same transition id.
                            GFContextMgr.ContextTransition contextTransition = ((PopupFlowContextMgr)ContextSystem.GetContextMgr<PopupFlowContextMgr>()).RequestContextTransition(1, (uint)transition, device, true);

                            SeasonHubContext ourContext = (SeasonHubContext)Context;
                            ourContext.PopupUserFeedbackComponent.RunTransition(contextTransition, transition);
                        }
                        break;
                    }

                case UIEventID.eSimSingleGameInProgress:
                    {
                        // Same guard as eSimSingleGame, but it opens the in-progress variant of
                        // the popup.
                        if (UIScreenFactory.SeasonHubViewInstance.ScreenState == SeasonHubView.eScreenState.InSeason || UIScreenFactory.SeasonHubViewInstance.ScreenState == SeasonHubView.eScreenState.InPostSeason)
                        {
                            UIScreenFactory.SeasonHubViewInstance.OnUIScreenViewEvent -= OnUICallback;

                            PopupTransitionMap.ePopupTransition transition = PopupTransitionMap.ePopupTransition.SimSingleGameInProgress;
                            GFContextMgr.ContextTransition contextTransition = ((PopupFlowContextMgr)ContextSystem.GetContextMgr<PopupFlowContextMgr>()).RequestContextTransition(1, (uint)transition, device, true);

                            SeasonHubContext ourContext = (SeasonHubContext)Context;
                            ourContext.PopupUserFeedbackComponent.RunTransition(contextTransition, transition);
                        }
                        break;
                    }

                case UIEventID.eMaxSeasonReached:
                    {
                        // The max-seasons popup is shown only in PostSeasonFinished.
                        if (UIScreenFactory.SeasonHubViewInstance.ScreenState == SeasonHubView.eScreenState.PostSeasonFinished)
                        {
                            UIScreenFactory.SeasonHubViewInstance.OnUIScreenViewEvent -= OnUICallback;

                            PopupTransitionMap.ePopupTransition transition = PopupTransitionMap.ePopupTransition.MaxSeasonsReached;
                            GFContextMgr.ContextTransition contextTransition = ((PopupFlowContextMgr)ContextSystem.GetContextMgr<PopupFlowContextMgr>()).RequestContextTransition(1, (uint)transition, device, true);

                            SeasonHubContext ourContext = (SeasonHubContext)Context;
                            ourContext.PopupUserFeedbackComponent.RunTransition(contextTransition, transition);
                        }
                        break;
                    }

                case UIEventID.eSeasonAdvanceButton:
                    {
                        // In SeasonFinished, advancing sets up the postseason. In
                        // PostSeasonFinished, it rolls the franchise into a new season and
                        // simulates to the first user game; that path ends in the new-franchise
                        // hub context. Other states do nothing.
                        if (UIScreenFactory.SeasonHubViewInstance.ScreenState == SeasonHubView.eScreenState.SeasonFinished)
                        {
                            // DETERMINE IF PLAYOFFS ARE NEEDED?
                            ManagerSingleton<SimulationDataManager>.Instance.StartCoroutine(SetupPostseason());
                        }
                        else if (UIScreenFactory.SeasonHubViewInstance.ScreenState == SeasonHubView.eScreenState.PostSeasonFinished)
                        {
                            Franchise franchise = ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.Franchise;
                            franchise.SeasonRollover();

                            ManagerSingleton<SimulationDataManager>.Instance.StartCoroutine(SimToFirstGame(franchise, true));
                        }
                        break;
                    }

                case UIEventID.eItemSelection:
                    {
                        // obj must be ItemSelectionData whose Object is a CommonButtonData; any
                        // other type makes the cast throw.
                        ItemSelectionData iSData = (ItemSelectionData)obj;
                        CommonButtonData buttonData = (CommonButtonData)iSData.Object;

                        bdoTransition = true;

                        int targetUID = buttonData.Uid;
                        // The transition uses the device that made the selection rather than the
                        // view's primary device.
                        device = iSData.Device;
                        // The view maps the button's Uid to the context to open.
                        newContext = UIScreenFactory.SeasonHubViewInstance.GetNavigationTarget(targetUID);
                        break;
                    }

                case UIEventID.eSeasonHubStatsPressed:
                    {
                        // The stats popup is not gated on screen state, unlike the sim popups.
                        UIScreenFactory.SeasonHubViewInstance.OnUIScreenViewEvent -= OnUICallback;

                        PopupTransitionMap.ePopupTransition transition = PopupTransitionMap.ePopupTransition.SeasonStats;
                        PopupFlowContextMgr popupMgr = (PopupFlowContextMgr)ContextSystem.GetContextMgr<PopupFlowContextMgr>();
                        GFContextMgr.ContextTransition contextTransition = popupMgr.RequestContextTransition(1, (uint)transition, device, true);
                        SeasonHubContext ourContext = (SeasonHubContext)Context;
                        ourContext.PopupUserFeedbackComponent.RunTransition(contextTransition, transition);
                        break;
                    }

                case UIEventID.eSeasonHubCurrentGamePressed:
                case UIEventID.ePostSeasonHubCurrentGamePressed:
                    {
                        // Prepares a new game, not a continued one, before going to team select.
                        // The season event opens franchise team select; the postseason event opens
                        // standalone postseason select.
                        PrepareGame(false);
                        bdoTransition = true;

                        if (eventId == UIEventID.eSeasonHubCurrentGamePressed)
                        {
                            newContext = GameFlowContextMgr.ContextUid.eFranchiseTeamSelectDisplayContext;
                        }
                        else
                        {
                            newContext = GameFlowContextMgr.ContextUid.eStandAlonePostSeasonSelectDisplayContext;
                        }

                        break;
                    }

                case UIEventID.eSeasonHubCalendarPressed:
                    bdoTransition = true;
                    newContext = GameFlowContextMgr.ContextUid.eFranchiseCalendarContext;
                    break;

                case UIEventID.ePostSeasonHubCalendarPressed:
                    bdoTransition = true;
                    // obj must be a boxed bool. True opens the standalone postseason brackets, and
                    // false opens the franchise postseason brackets.
                    if ((bool)obj)
                    {
                        newContext = GameFlowContextMgr.ContextUid.eStandAlonePostSeasonBracketsContext;
                    }
                    else
                    {
                        newContext = GameFlowContextMgr.ContextUid.ePostSeasonBracketsContext;
                    }
                    break;

                default:
                    break;
            }

            if (bdoTransition)
            {
                // A single transition is requested for every case that set bdoTransition, using
                // newContext and the chosen device.
                ContextMgr.RequestContextTransition((uint)newContext,
                    0, device, true);
            }
        }

        /// <summary>
        /// Coroutine that shows the saving icon while the current franchise season sets up its
        /// postseason, then saves progress. If the user's team did not qualify, a popup is shown,
        /// and its feedback sends the user to the main menu. If the team qualified, it goes to the
        /// main menu at once. The icon is hidden after either branch.
        /// </summary>
        private IEnumerator SetupPostseason()
        {
            // Needs an object tagged UIIndependantMenu in the scene; FindGameObjectWithTag returns
            // null when none exists.
            IndependantMenuView mv = GameObject.FindGameObjectWithTag("UIIndependantMenu").GetComponentInChildren<IndependantMenuView>();
            mv.RequestSavingIcon(true);
            Season currentSeason = ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.Franchise.CurrentSeason;
            // Waits for the season's postseason setup to finish before reading IsUserQualified.
            yield return ManagerSingleton<SimulationDataManager>.Instance.StartCoroutine(currentSeason.SetupPostseason());
            if (!currentSeason.Postseason.IsUserQualified)
            {
                // if we're not in the postseason, trigger the popup OR
                // the game is done and we can back out to main menu
                ManagerSingleton<GlobalData>.Instance.Session.MainUser.SaveGameProgressData();

                UIScreenFactory.SeasonHubViewInstance.OnUIScreenViewEvent -= OnUICallback;

                PopupTransitionMap.ePopupTransition transition = PopupTransitionMap.ePopupTransition.NotQualifiedForPostSeason;
                PopupFlowContextMgr popupMgr = (PopupFlowContextMgr)ContextSystem.GetContextMgr<PopupFlowContextMgr>();
                GFContextMgr.ContextTransition contextTransition = popupMgr.RequestContextTransition(1, (uint)transition, UIScreenFactory.SeasonHubViewInstance.PrimaryDevice, true);
                SeasonHubContext ourContext = (SeasonHubContext)Context;
                ourContext.PopupUserFeedbackComponent.RunTransition(contextTransition, transition);
            }
            else
            {
                ManagerSingleton<GlobalData>.Instance.Session.MainUser.SaveGameProgressData();

                ContextMgr.RequestContextTransition((uint)GameFlowContextMgr.ContextUid.eMainMenuContextPlay,
                    0, UIScreenFactory.SeasonHubViewInstance.PrimaryDevice, true);
            }
            mv.RequestSavingIcon(false);
        }
        /// <summary>
        /// Coroutine that simulates the current season up to the user's first game. It is called
        /// with isSeasonRollover false from LoadStartupData and with true after SeasonRollover.
        /// </summary>
        private IEnumerator SimToFirstGame(Franchise franchise, bool isSeasonRollover)
        {
            IndependantMenuView mv = GameObject.FindGameObjectWithTag("UIIndependantMenu").GetComponentInChildren<IndependantMenuView>();
            mv.RequestSavingIcon(true);
            yield return ManagerSingleton<SimulationDataManager>.Instance.StartCoroutine(franchise.CurrentSeason.SimToFirstUserGame());
            if (isSeasonRollover)
            {
                // After a rollover, any in-progress game is invalidated and progress saved before
                // moving to the new-franchise hub context.
                franchise.GameInProgress.IsDataValid = false;
                ManagerSingleton<GlobalData>.Instance.Session.MainUser.SaveGameProgressData();
                ContextMgr.RequestContextTransition((uint)GameFlowContextMgr.ContextUid.eSeasonHubNewFranchiseContext,
                    0, UIScreenFactory.SeasonHubViewInstance.PrimaryDevice, true);
            }
            else
            {
                // Clearing ShouldCreateSeasonData after the save stops the next hub entry from
                // simulating to the first game again.
                ManagerSingleton<GlobalData>.Instance.Session.MainUser.SaveGameProgressData();
                //player used quickstart
                ManagerSingleton<GlobalData>.Instance.ShouldCreateSeasonData = false;
            }
            mv.RequestSavingIcon(false);
            // Set in both branches. It releases stage two of FinishEnter when it is waiting on
            // this simulation.
            _finishedSimToFirstUserGame = true;
        }

        /// <summary>
        /// Handles the result of a popup, keyed by transition id, after first showing all bounding
        /// bars. For GameInProgress, Choice1 continues the saved game in-game, Choice2 prepares a
        /// fresh game and opens team select, and Choice3 returns to the hub. Sim popups reattach
        /// the UI handler and simulate only on PositiveAnswer. Stats choices open the player stats,
        /// league leaders or standings context, and Cancel reattaches the handler.
        /// </summary>
        protected void OnPopupFeedback(PopupTransitionMap.ePopupTransition transitionId, PopupButtonData popupData, GameFramework.Device device)
        {
            UIScreenFactory.SeasonHubViewInstance.ShowAllBoundingBars();
            if (transitionId == PopupTransitionMap.ePopupTransition.GameInProgress)
            {
                switch (popupData.Type)
                {
                    case PopupButtonData.eButtonType.Choice1:
                        // Passes true so GameSetup continues the in-progress game rather than
                        // starting a new one.
                        PrepareGame(true);

                        // The view is flagged before the transition into in-game setup.
                        UIScreenFactory.SeasonHubViewInstance.GoingIntoGame = true;

                        ContextMgr.RequestContextTransition((uint)GameFlowContextMgr.ContextUid.eInGameSetupContext,
                        0, device, true);
                        break;

                    case PopupButtonData.eButtonType.Choice2:
                        PrepareGame(false);
                        // Launch Play Ball!
                        ContextMgr.RequestContextTransition((uint)GameFlowContextMgr.ContextUid.eFranchiseTeamSelectDisplayContext,
                            0, device, true);
                        break;

                    case PopupButtonData.eButtonType.Choice3:
                        // Choice3 stays on the hub, so the handler detached when the popup opened
                        // is reattached.
                        UIScreenFactory.SeasonHubViewInstance.OnUIScreenViewEvent += OnUICallback;
                        break;

                    default:
                        break;
                }
            }
            else if (transitionId == PopupTransitionMap.ePopupTransition.NotQualifiedForPostSeason)
            {
                ContextMgr.RequestContextTransition((uint)GameFlowContextMgr.ContextUid.eMainMenuContextPlay,
                    0, device, true);
            }
            else if (transitionId == PopupTransitionMap.ePopupTransition.SimSingleGame)
            {
                // The handler is reattached whatever the answer, and the game is simulated only on
                // PositiveAnswer.
                UIScreenFactory.SeasonHubViewInstance.OnUIScreenViewEvent += OnUICallback;

                if (popupData.Type == PopupButtonData.eButtonType.PositiveAnswer)
                {
                    ManagerSingleton<SimulationDataManager>.Instance.StartCoroutine(SimCurrentUserGame());
                }
            }
            else if (transitionId == PopupTransitionMap.ePopupTransition.SimSingleGameInProgress)
            {
                UIScreenFactory.SeasonHubViewInstance.OnUIScreenViewEvent += OnUICallback;

                if (popupData.Type == PopupButtonData.eButtonType.PositiveAnswer)
                {
                    ManagerSingleton<SimulationDataManager>.Instance.StartCoroutine(SimCurrentUserGame());
                }
            }
            else if (transitionId == PopupTransitionMap.ePopupTransition.MaxSeasonsReached)
            {
                // The max-seasons popup only returns to the hub.
                UIScreenFactory.SeasonHubViewInstance.OnUIScreenViewEvent += OnUICallback;
            }
            else if (transitionId == PopupTransitionMap.ePopupTransition.SeasonStats)
            {
                switch (popupData.Type)
                {
                    case PopupButtonData.eButtonType.Choice1:
                        {
                            ContextMgr.RequestContextTransition((uint)GameFlowContextMgr.ContextUid.eFranchisePlayerStatsContext,
                            0, device, true);
                            break;
                        }
                    case PopupButtonData.eButtonType.Choice2:
                        {
                            ContextMgr.RequestContextTransition((uint)GameFlowContextMgr.ContextUid.eFranchiseLeagueLeadersContext,
                            0, device, true);
                            break;
                        }

                    case PopupButtonData.eButtonType.Choice3:
                        {
                            ContextMgr.RequestContextTransition((uint)GameFlowContextMgr.ContextUid.eFranchiseSeasonStandingContext,
                            0, device, true);
                            break;
                        }

                    case PopupButtonData.eButtonType.Cancel:
                        {
                            UIScreenFactory.SeasonHubViewInstance.OnUIScreenViewEvent += OnUICallback;
                            break;
                        }

                }
            }
        }
        /// <summary>
        /// Coroutine that simulates the user's current game. It uses the franchise season when the
        /// view is InSeason and the active postseason when InPostSeason. In any other state nothing
        /// is simulated, but _simUtilities is still notified and the saving icon is still hidden.
        /// </summary>
        private IEnumerator SimCurrentUserGame()
        {
            IndependantMenuView mv = GameObject.FindGameObjectWithTag("UIIndependantMenu").GetComponentInChildren<IndependantMenuView>();
            mv.RequestSavingIcon(true);

            if (UIScreenFactory.SeasonHubViewInstance.ScreenState == SeasonHubView.eScreenState.InSeason)
            {
                Season season = ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.Franchise.CurrentSeason;
                yield return ManagerSingleton<SimulationDataManager>.Instance.StartCoroutine(season.SimCurrentUserGame());
            }
            else if (UIScreenFactory.SeasonHubViewInstance.ScreenState == SeasonHubView.eScreenState.InPostSeason)
            {
                Postseason postseason = ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.ActivePostseason;
                yield return ManagerSingleton<SimulationDataManager>.Instance.StartCoroutine(postseason.SimCurrentUserGame());
            }
            // Notifies _simUtilities that the simulation has ended, after either simulation
            // finishes.
            _simUtilities.OnSimulationFinished();
            mv.RequestSavingIcon(false);
        }

        /// <summary>
        /// Loads the saved roster for the game mode: the franchise roster in Franchise mode, and
        /// the standalone postseason roster in every other mode. It then sets up a game between the
        /// active season's home and away teams. The user-is-home argument is true only when the
        /// user's team is the home team; for example, if the user's team is the away team, false is
        /// passed.
        /// </summary>
        private void PrepareGame(bool continueGame)
        {
            ISeason season = ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.ActiveSeason;
            GameSetup gameSetup = ManagerSingleton<GlobalData>.Instance.GameSetup;
            if (ManagerSingleton<GlobalData>.Instance.GameSetup.GameMode == eGameMode.Franchise)
            {
                ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.Franchise.LoadSavedRoster(false);
            }
            else
            {
                ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.StandalonePostseason.LoadSavedRoster(false);
            }
            gameSetup.PrepareGame(season.HomeTeam, season.AwayTeam, season.CurrentUserTeam == season.HomeTeam, 9, continueGame);
        }

        /// <summary>
        /// Input for this component comes from the hub view's primary device.
        /// </summary>
        protected override GameFramework.Device GetDevice()
        {
            return UIScreenFactory.SeasonHubViewInstance.PrimaryDevice;
        }
    }
}
