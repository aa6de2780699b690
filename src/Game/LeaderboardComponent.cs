/*
 * Drives the leaderboard screen: fetches rows for the chosen filter and stat column, shows them in
 * the leaderboard view, and handles back navigation, sign-out and retrieval errors. UI events and
 * left/right input change the filter or column; each fetch runs as coroutines started on
 * GlobalData, where a current-player coroutine must deliver its row before the filter's board
 * query starts. _runningCoroutines tells Run when retrieval has ended and an error may be shown,
 * and _loadingCounter keeps the icon up and input off until the last loading level is released.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GFContextLib;

namespace Game
{
    public class LeaderboardComponent : MultiplayerManagerCallbackListenerComponent
    {
        #region Constants

        /// <summary>
        /// Tag of the scene object whose children hold the IndependantMenuView used for the
        /// fetching icon.
        /// </summary>
        private const string _kUITag = "UIIndependantMenu";

        #endregion

        #region Variables

        #region Private

        private LeaderboardView.eFilterType _filterType;
        private LeaderboardView.eSortingStats _sortingColumn;

        /// <summary>
        /// Makes left/right input step the sorting column once per press: set when a step is taken,
        /// cleared only when the input quadrant returns to None.
        /// </summary>
        private bool _directionalInputPressed;
        /// <summary>
        /// Set when the user is found signed out, so the message box and transition in Run happen
        /// only once per visit.
        /// </summary>
        private bool _signInRequested;
        /// <summary>
        /// Raised by a failed retrieval coroutine and consumed by Run, which shows a message and
        /// leaves; waiting filter coroutines also check it to give up.
        /// </summary>
        private bool _errorOnRetrieveStats;
        private int _errorCode;
        /// <summary>
        /// Depth of ShowLoadingScreen calls; only the step from 0 to 1 shows the icon and disables
        /// input, and only the return to 0 undoes that.
        /// </summary>
        private int _loadingCounter;

        private Dictionary<LeaderboardView.eSortingStats, LeaderboardData.eBoardId> _sortingStatsToBoardIdDict;
        private LeaderboardData _currentPlayerData;
        private LeaderboardData _currentSelection;
        /// <summary>
        /// Number of retrieval coroutines still running, counting a filter coroutine and its nested
        /// current-player coroutine separately, so it rises to 2 during a fetch; every decrement
        /// clamps at 0.
        /// </summary>
        private int _runningCoroutines;
        private bool _isEndContextForced;

        /// <summary>
        /// A failure code equal to this selects the connectivity message in Run; any other code
        /// gets the service-unavailable message.
        /// </summary>
        private static readonly uint HTTP_E_STATUS_UNEXPECTED = 0x80190001;

        #endregion

        #endregion

        public LeaderboardComponent()
            : base(new ActionTaskCount(0, 0, 1, 1, 0, 0), GFContextRunScope.eRunWhenEntered)
        {
            // Each sorting column is read from its own board.
            _sortingStatsToBoardIdDict = new Dictionary<LeaderboardView.eSortingStats, LeaderboardData.eBoardId>
            {
                { LeaderboardView.eSortingStats.StatWins, LeaderboardData.eBoardId.Wins },
                { LeaderboardView.eSortingStats.StatWinPer, LeaderboardData.eBoardId.WinPer },
                { LeaderboardView.eSortingStats.StatWinStreak, LeaderboardData.eBoardId.WinStreak },
                { LeaderboardView.eSortingStats.StatRuns, LeaderboardData.eBoardId.Runs },
                { LeaderboardView.eSortingStats.StatHits, LeaderboardData.eBoardId.Hits },
                { LeaderboardView.eSortingStats.StatDoubles, LeaderboardData.eBoardId.Doubles },
                { LeaderboardView.eSortingStats.StatTriples, LeaderboardData.eBoardId.Triples },
                { LeaderboardView.eSortingStats.StatHomeRuns, LeaderboardData.eBoardId.HomeRuns },
                { LeaderboardView.eSortingStats.StatWalksTaken, LeaderboardData.eBoardId.Walks },
                { LeaderboardView.eSortingStats.StatStolenBases, LeaderboardData.eBoardId.StolenBases },
                { LeaderboardView.eSortingStats.StatCaughtStealing, LeaderboardData.eBoardId.CaughtStealing },
                { LeaderboardView.eSortingStats.StatBattingAvg, LeaderboardData.eBoardId.BattingAvg },
                { LeaderboardView.eSortingStats.StatSlugging, LeaderboardData.eBoardId.Slugging },
                { LeaderboardView.eSortingStats.StatEra, LeaderboardData.eBoardId.Era },
                { LeaderboardView.eSortingStats.StatStrikeouts, LeaderboardData.eBoardId.Strikeouts },
                { LeaderboardView.eSortingStats.StatWhip, LeaderboardData.eBoardId.Whip },
            };
        }

        #region Properties

        /// <summary>
        /// Both setters also push the new value to the view, keeping it in step with the stored
        /// field.
        /// </summary>
        public LeaderboardView.eFilterType FilterType
        {
            get { return _filterType; }
            set
            {
                _filterType = value;
                UIScreenFactory.LeaderboardViewInstance.SetLeaderboardFilterType(_filterType);
            }
        }

        public LeaderboardView.eSortingStats SortingColumn
        {
            get { return _sortingColumn; }
            set
            {
                _sortingColumn = value;
                UIScreenFactory.LeaderboardViewInstance.SetLeaderboardSortingColumn(_sortingColumn);
            }
        }

        private bool IsOnline
        {
            get { return UIScreenFactory.LeaderboardViewInstance.ShowingSinglePlayer == false; }
        }

        #endregion

        #region Methods

        #region GFContextComponent Members

        /// <summary>
        /// Subscriptions come before InitScreen because InitScreen starts the first fetch, whose
        /// loading screen removes and later restores the back handler. The base Enter task is not
        /// returned; entering completes at once with DoneInstance while the fetch goes on in
        /// coroutines.
        /// </summary>
        protected override GFAsyncLib.GFAsyncTask Enter(uint aActionTask)
        {
            _isEndContextForced = false;
            ManagerSingleton<BootManager>.Instance.OnForceContextEnd += OnForceContextEnd;

            UIScreenFactory.LeaderboardViewInstance.OnUIScreenViewEvent += OnUICallback;

            base.Enter(aActionTask);

            GlobalSpeechHelper.onBack += BackNavigation;

            if (!ManagerSingleton<AudioScripts>.Instance.IsMusicPlaying(ManagerSingleton<AudioScripts>.Instance.MusicMenus.AudioID))
            {
                ManagerSingleton<AudioScripts>.Instance.MusicMenus.Play();
            }

            // All per-visit state is reset here, since a previous visit may have left flags set or
            // counters above zero.
            _signInRequested = false;
            _directionalInputPressed = false;
            _errorOnRetrieveStats = false;
            _errorCode = 0;
            _runningCoroutines = 0;
            _loadingCounter = 0;

            InitScreen();

            return AsyncTaskMgr.DoneInstance;
        }

        protected override GFAsyncLib.GFAsyncTask Leave(uint aActionTask)
        {
            // ResetLoadingScreen removes one loading level and, when that reaches 0, re-enables
            // input and hides the fetching icon.
            ResetLoadingScreen();
            UIScreenFactory.LeaderboardViewInstance.OnUIScreenViewEvent -= OnUICallback;
            base.Leave(aActionTask);

            GlobalSpeechHelper.onBack -= BackNavigation;

            _currentPlayerData = null;
            _currentSelection = null;

            ManagerSingleton<BootManager>.Instance.OnForceContextEnd -= OnForceContextEnd;

            return AsyncTaskMgr.DoneInstance;
        }

        /// <summary>
        /// Once connected to someone, the UI and back handlers are removed before the base handling
        /// runs, so this screen stops reacting to them.
        /// </summary>
        protected override void GenericOnConnectedToSomeone()
        {
            UIScreenFactory.LeaderboardViewInstance.OnUIScreenViewEvent -= OnUICallback;
            GlobalSpeechHelper.onBack -= BackNavigation;

            base.GenericOnConnectedToSomeone();
        }

        protected override GameFramework.Device GetDevice()
        {
            return UIScreenFactory.LeaderboardViewInstance.PrimaryDevice;
        }

        protected override void Run(float aDeltaTime)
        {
            base.Run(aDeltaTime);

            // Once a forced end is flagged, Run does nothing beyond the base work.
            if (_isEndContextForced)
            {
                return;
            }

            // An error is held back while any retrieval coroutine is still running, so its message
            // and transition wait until every coroutine has ended.
            if (_errorOnRetrieveStats && _runningCoroutines > 0)
            {
                return;
            }

            // With no coroutine left the view's retrieving flag is cleared; RetrieveStats sets it
            // when a fetch starts.
            if (_runningCoroutines == 0)
            {
                UIScreenFactory.LeaderboardViewInstance.RetrievingStats = false;
            }

            if (_signInRequested)
            {
                return;
            }

            // A signed-out user gets one message and one transition: back to the extras menu when
            // that was the previous context, otherwise a back transition.
            if (!Core.IsUserSignedIn((uint)User.Device, true))
            {
                _signInRequested = true;
                Core.MessageBox(UILocalization.kSignedOut_Title, UILocalization.kSignedOut_NoLeaderboards);
                if (ContextMgr.PreviousContextUid == (uint)GameFlowContextMgr.ContextUid.eMainMenuContextExtras)
                {
                    ContextMgr.RequestContextTransition((uint)GameFlowContextMgr.ContextUid.eMainMenuContextExtras, 0, UIScreenFactory.LeaderboardViewInstance.PrimaryDevice, true);
                }
                else
                {
                    ContextMgr.RequestContextBackTransition(0, 0, UIScreenFactory.LeaderboardViewInstance.PrimaryDevice);
                }
                return;
            }

            if (_errorOnRetrieveStats)
            {
                _errorOnRetrieveStats = false;

                // The error flag is consumed before the message box so it is shown once; the
                // message depends on _errorCode and the screen then goes back.
                if (_errorCode == HTTP_E_STATUS_UNEXPECTED)
                {
                    Core.MessageBox(UILocalization.kErrorTitle, UILocalization.kNonDescriptiveConnectivityError);
                }
                else
                {
                    Core.MessageBox(UILocalization.kErrorTitle, UILocalization.kWarningServiceUnavailable);
                }

                _errorCode = 0;
                ContextMgr.RequestContextBackTransition(0, 0, UIScreenFactory.LeaderboardViewInstance.PrimaryDevice);
                return;
            }

            // Input is read only while the context is neither unfocused nor losing focus.
            if (Context.FocusStatus != GFContextFocusStatus.eUnfocused && Context.FocusStatus != GFContextFocusStatus.eUnfocusing)
            {
                if (_directionalInputPressed)
                {
                    if (InputUtils.GetInputQuadrant((int)Context.UserData, false) == InputUtils.eInputQuadrant.None)
                    {
                        _directionalInputPressed = false;
                    }
                }
                else
                {
                    if (InputUtils.GetInputQuadrant((int)Context.UserData, false) == InputUtils.eInputQuadrant.Left)
                    {
                        // Left steps the column down by one enum value and Right steps it up,
                        // wrapping between StatWins and StatWhip: Left on StatWins gives StatWhip,
                        // Right on StatWhip gives StatWins.
                        SortingColumn = (SortingColumn == LeaderboardView.eSortingStats.StatWins) ? LeaderboardView.eSortingStats.StatWhip : (SortingColumn - 1);
                        _directionalInputPressed = true;
                    }
                    else if (InputUtils.GetInputQuadrant((int)Context.UserData, false) == InputUtils.eInputQuadrant.Right)
                    {
                        SortingColumn = (SortingColumn == LeaderboardView.eSortingStats.StatWhip) ? LeaderboardView.eSortingStats.StatWins : (SortingColumn + 1);
                        _directionalInputPressed = true;
                    }
                }
            }
        }

        #endregion

        #region Events

        /// <summary>
        /// Both handlers are removed first, so a second back event arriving before the transition
        /// completes cannot request another one.
        /// </summary>
        private void BackNavigation()
        {
            UIScreenFactory.LeaderboardViewInstance.OnUIScreenViewEvent -= OnUICallback;
            GlobalSpeechHelper.onBack -= BackNavigation;

            // Entered from a game that was left (Save and Quit), Back goes to the menus, where the
            // pause menu's Quit goes, and never into that game.
            if (ContextMgr.PreviousContextUid == (uint)GameFlowContextMgr.ContextUid.eInGameContext)
            {
                ContextMgr.RequestContextTransition((uint)GameFlowContextMgr.ContextUid.eMainMenuContextPlay, 0, UIScreenFactory.LeaderboardViewInstance.PrimaryDevice);
                return;
            }

            ContextMgr.RequestContextBackTransition(0, 0, UIScreenFactory.LeaderboardViewInstance.PrimaryDevice);
        }

        private void OnUICallback(UIEventID eventId, object obj)
        {
            switch (eventId)
            {
                case UIEventID.eItemSelection:
                    // The payload is expected to be ItemSelectionData whose Object is a
                    // LeaderboardData; that row becomes the current selection.
                    Game.EventData.ItemSelectionData pItemSelection = obj as Game.EventData.ItemSelectionData;
                    LeaderboardData data = pItemSelection.Object as LeaderboardData;
                    _currentSelection = data;
                    break;

                case UIEventID.eNavBack:
                    BackNavigation();
                    break;

                // Changing the filter resets the column to StatWins, steps the filter by one with
                // wrap-around (TopPerformers down gives AroundYou, AroundYou up gives
                // TopPerformers) and starts a new fetch.
                case UIEventID.eLeaderboardFilterTypeDecreased:
                    SortingColumn = LeaderboardView.eSortingStats.StatWins;
                    UISound.Play(UISound.SoundType.eSelect, UISound.SoundEvent.eDecrease);
                    FilterType = (FilterType == LeaderboardView.eFilterType.TopPerformers) ? LeaderboardView.eFilterType.AroundYou : (FilterType - 1);
                    RetrieveStats();
                    break;
                case UIEventID.eLeaderboardFilterTypeIncreased:
                    _currentSelection = null;
                    SortingColumn = LeaderboardView.eSortingStats.StatWins;
                    UISound.Play(UISound.SoundType.eSelect, UISound.SoundEvent.eIncrease);
                    FilterType = (FilterType == LeaderboardView.eFilterType.AroundYou) ? LeaderboardView.eFilterType.TopPerformers : (FilterType + 1);
                    RetrieveStats();
                    break;

                case UIEventID.eLeaderboardSortingStats:
                    // A new column clears the selection and refetches; the coroutines read the
                    // column from SortingColumn.
                    _currentSelection = null;
                    RetrieveStats();
                    UISound.Play(UISound.SoundType.eSelect, UISound.SoundEvent.eGeneric);
                    break;

                default:
                    break;
            }
        }

        #endregion

        #region Data Retrieval

        /// <summary>
        /// Marks the view as retrieving and starts the coroutine for the current filter on
        /// GlobalData; an unmatched filter starts nothing and leaves the flag for Run to clear once
        /// no coroutine is running.
        /// </summary>
        private void RetrieveStats()
        {
            UIScreenFactory.LeaderboardViewInstance.RetrievingStats = true;

            switch (FilterType)
            {
                case LeaderboardView.eFilterType.TopPerformers:
                    ManagerSingleton<GlobalData>.Instance.StartCoroutine(RetrieveTopPerformersStats());
                    break;
                case LeaderboardView.eFilterType.AroundYou:
                    ManagerSingleton<GlobalData>.Instance.StartCoroutine(RetrieveAroundYouStats());
                    break;
                case LeaderboardView.eFilterType.Friends:
                    ManagerSingleton<GlobalData>.Instance.StartCoroutine(RetrieveFriendsStats());
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Fetches the main user's row for the board mapped from the current column. The filter
        /// coroutines poll _currentPlayerData, which is nulled here first so they wait for this
        /// result and not an earlier one; on success the row becomes the current selection and is
        /// shown in the view.
        /// </summary>
        private IEnumerator RetrieveCurrentPlayerStats()
        {
            _runningCoroutines++;
            ShowLoadingScreen();

            _currentPlayerData = null;

            // SortingColumn must be one of the sixteen keys in _sortingStatsToBoardIdDict, or the
            // indexer throws KeyNotFoundException.
            LeaderboardData.eBoardId boardId = _sortingStatsToBoardIdDict[SortingColumn];
            Leaderboard.RetrieveUserStatsTask task = new Leaderboard.RetrieveUserStatsTask((uint)User.Device, boardId);
            // The task is stepped once per frame with Time.deltaTime until it stops running.
            while (task.Execute(Time.deltaTime) == GameFramework.Task.Status.Running)
            {
                yield return 0;
            }

            if (task.Status == GameFramework.Task.Status.Failed)
            {
                Debug.LogWarning("RetrieveCurrentPlayerStats failed");

                // On failure the coroutine waits half a second before raising the error flag, then
                // still disposes the task, hides the loading screen and decrements the counter, so
                // Run can report the error only after this coroutine has ended.
                yield return new WaitForSeconds(0.5f);

                _errorOnRetrieveStats = true;
                _errorCode = task.ErrorCode;
            }
            else
            {
                _currentPlayerData = task.Stats;
                _currentSelection = _currentPlayerData;

                UIScreenFactory.LeaderboardViewInstance.SetCurrentPlayerData(_currentPlayerData);
            }

            task.Dispose();
            task = null;

            HideLoadingScreen();
            _runningCoroutines--;
            // Clamping keeps an extra decrement from leaving the counter negative.
            if (_runningCoroutines < 0)
            {
                _runningCoroutines = 0;
            }
        }

        /// <summary>
        /// Counts itself, starts the current-player fetch and waits each frame for its row; if that
        /// fetch raises the error flag instead, this coroutine drops its own count and ends without
        /// querying the board.
        /// </summary>
        private IEnumerator RetrieveTopPerformersStats()
        {
            _runningCoroutines++;
            ManagerSingleton<GlobalData>.Instance.StartCoroutine(RetrieveCurrentPlayerStats());

            while (_currentPlayerData == null)
            {
                if (_errorOnRetrieveStats)
                {
                    _runningCoroutines--;
                    if (_runningCoroutines < 0)
                    {
                        _runningCoroutines = 0;
                    }

                    yield break;
                }

                yield return 0;
            }

            ShowLoadingScreen();

            LeaderboardData.eBoardId boardId = _sortingStatsToBoardIdDict[SortingColumn];
            Leaderboard.RetrieveStatsByRankTask task = new Leaderboard.RetrieveStatsByRankTask((uint)User.Device, 1u, boardId);
            while (task.Execute(Time.deltaTime) == GameFramework.Task.Status.Running)
            {
                yield return 0;
            }

            List<LeaderboardData> data;
            if (task.Status == GameFramework.Task.Status.Failed)
            {
                yield return new WaitForSeconds(0.5f);
                _errorOnRetrieveStats = true;
                _errorCode = task.ErrorCode;

                data = new List<LeaderboardData>();
            }
            else
            {
                // Success with no rows still hands the view an empty list.
                data = (task.Stats.Length > 0) ? new List<LeaderboardData>(task.Stats) : new List<LeaderboardData>();
                UIScreenFactory.LeaderboardViewInstance.SetLeaderboardMenu(data, false);
            }

            task.Dispose();
            task = null;

            HideLoadingScreen();
            _runningCoroutines--;
            if (_runningCoroutines < 0)
            {
                _runningCoroutines = 0;
            }
        }

        private IEnumerator RetrieveAroundYouStats()
        {
            _runningCoroutines++;
            ManagerSingleton<GlobalData>.Instance.StartCoroutine(RetrieveCurrentPlayerStats());

            while (_currentPlayerData == null)
            {
                if (_errorOnRetrieveStats)
                {
                    _runningCoroutines--;
                    if (_runningCoroutines < 0)
                    {
                        _runningCoroutines = 0;
                    }

                    yield break;
                }

                yield return 0;
            }

            ShowLoadingScreen();

            // The query starts 50 ranks above the player and never below rank 1: rank 120 gives
            // 70, rank 30 gives 1, and an unranked player (rank 0) gives max(-50, 1) = 1.
            uint rank = (uint)Math.Max((int)_currentPlayerData.Rank - 50, 1);
            LeaderboardData.eBoardId boardId = _sortingStatsToBoardIdDict[SortingColumn];
            Leaderboard.RetrieveStatsByRankTask task = new Leaderboard.RetrieveStatsByRankTask((uint)User.Device, rank, boardId);
            while (task.Execute(Time.deltaTime) == GameFramework.Task.Status.Running)
            {
                yield return 0;
            }

            List<LeaderboardData> data;
            if (task.Status == GameFramework.Task.Status.Failed)
            {
                yield return new WaitForSeconds(0.5f);
                _errorOnRetrieveStats = true;
                _errorCode = task.ErrorCode;

                data = new List<LeaderboardData>();
            }
            else
            {
                data = (task.Stats.Length > 0) ? new List<LeaderboardData>(task.Stats) : new List<LeaderboardData>();

                // An unranked player is appended after the returned rows with rank Count + 1, so
                // with 10 rows the player shows as rank 11.
                if (_currentPlayerData.Rank == 0)
                {
                    _currentPlayerData.Rank = (uint)(data.Count + 1);
                    data.Add(_currentPlayerData);
                }

                // Only this filter passes true as SetLeaderboardMenu's second argument; the others
                // pass false.
                UIScreenFactory.LeaderboardViewInstance.SetLeaderboardMenu(data, true);
            }

            task.Dispose();
            task = null;

            HideLoadingScreen();
            _runningCoroutines--;
            if (_runningCoroutines < 0)
            {
                _runningCoroutines = 0;
            }
        }

        /// <summary>
        /// Same pattern as the other filters, querying the column's board for the user's friends
        /// once the current-player row has arrived.
        /// </summary>
        private IEnumerator RetrieveFriendsStats(LeaderboardView.eFilterType filterType = LeaderboardView.eFilterType.Friends)
        {
            _runningCoroutines++;
            ManagerSingleton<GlobalData>.Instance.StartCoroutine(RetrieveCurrentPlayerStats());

            while (_currentPlayerData == null)
            {
                if (_errorOnRetrieveStats)
                {
                    _runningCoroutines--;
                    if (_runningCoroutines < 0)
                    {
                        _runningCoroutines = 0;
                    }

                    yield break;
                }

                yield return 0;
            }

            ShowLoadingScreen();

            Leaderboard.RetrieveStatsByFriendsTask task = new Leaderboard.RetrieveStatsByFriendsTask((uint)User.Device, _sortingStatsToBoardIdDict[SortingColumn]);
            while (task.Execute(Time.deltaTime) == GameFramework.Task.Status.Running)
            {
                yield return 0;
            }

            List<LeaderboardData> data;
            if (task.Status == GameFramework.Task.Status.Failed)
            {
                yield return new WaitForSeconds(0.5f);
                _errorOnRetrieveStats = true;
                _errorCode = task.ErrorCode;

                data = new List<LeaderboardData>();
            }
            else
            {
                data = (task.Stats.Length > 0) ? new List<LeaderboardData>(task.Stats) : new List<LeaderboardData>();
                UIScreenFactory.LeaderboardViewInstance.SetLeaderboardMenu(data, false);
            }

            task.Dispose();
            task = null;

            HideLoadingScreen();
            _runningCoroutines--;
            if (_runningCoroutines < 0)
            {
                _runningCoroutines = 0;
            }
        }

        #endregion

        #region Loading Screen

        /// <summary>
        /// Only a call at depth 0 shows the fetching icon, disables input, detaches the back
        /// handler and starts the view's loading state; calls while already loading only deepen the
        /// count.
        /// </summary>
        private void ShowLoadingScreen()
        {
            if (_loadingCounter == 0)
            {
                IndependantMenuView menuView = GameObject.FindGameObjectWithTag(_kUITag).GetComponentInChildren<IndependantMenuView>();
                menuView.ShowFetchingLeaderboardIcon(true);

                InputManagerAbstractionLayer.Instance.InputsEnabled = false;
                GlobalSpeechHelper.onBack -= BackNavigation;
                UIScreenFactory.LeaderboardViewInstance.StartLoading();
            }
            _loadingCounter++;
        }

        private void ResetLoadingScreen()
        {
            // Each call removes one level, clamped at 0; input, icon and view loading state return
            // only at 0, so two Show calls need two Hide or Reset calls before input comes back.
            _loadingCounter--;
            if (_loadingCounter <= 0)
            {
                _loadingCounter = 0;

                InputManagerAbstractionLayer.Instance.InputsEnabled = true;
                IndependantMenuView menuView = GameObject.FindGameObjectWithTag(_kUITag).GetComponentInChildren<IndependantMenuView>();
                menuView.ShowFetchingLeaderboardIcon(false);

                if (UIScreenFactory.LeaderboardViewInstance != null)
                {
                    UIScreenFactory.LeaderboardViewInstance.StopLoading();
                }
            }
        }

        private void HideLoadingScreen()
        {
            // Re-attaches the back handler that ShowLoadingScreen removed, then drops one loading
            // level.
            GlobalSpeechHelper.onBack += BackNavigation;
            ResetLoadingScreen();
        }

        #endregion

        /// <summary>
        /// Each visit starts on TopPerformers sorted by StatWins; the setters push both to the view
        /// before the first fetch starts.
        /// </summary>
        private void InitScreen()
        {
            FilterType = LeaderboardView.eFilterType.TopPerformers;
            SortingColumn = LeaderboardView.eSortingStats.StatWins;

            _currentPlayerData = null;
            ManagerSingleton<GlobalData>.Instance.StartCoroutine(RetrieveTopPerformersStats());
        }

        #region Context Events

        /// <summary>
        /// Raised by the boot manager; once set, Run skips all its checks for the rest of the
        /// visit, and Enter clears it again.
        /// </summary>
        private void OnForceContextEnd()
        {
            _isEndContextForced = true;
        }

        #endregion
        #endregion

        #region Helper Properties

        /// <summary>
        /// The session's main user; its Device, cast to uint, identifies the user in sign-in checks
        /// and leaderboard tasks.
        /// </summary>
        private User User
        {
            get { return ManagerSingleton<GlobalData>.Instance.Session.MainUser; }
        }
        #endregion
    }
}
