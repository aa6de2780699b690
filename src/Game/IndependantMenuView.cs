/*
 * Overlay that shows a saving icon, a loading icon and a ranked-match pause countdown. Update
 * waits until a session exists, then hooks each newly added user's save files so that save and
 * load callbacks drive the icons. The saving icon stays up while any save request is pending or,
 * after a save starts, until a minimum time has passed. The ranked timer is a chain of one-second
 * timer tasks ticked from Update: each step adds a second to the accumulated pause time, updates
 * the label and sends the count to the opponent, and at 180 seconds it shows the forfeit message
 * and raises onShowForfeitPrompt.
 */
using GameFramework;
using UnityEngine;


namespace Game
{
    public class IndependantMenuView : MonoBehaviour
    {
        /// <summary>
        /// NGUI colour codes for the timer text: the normal one, and the one used during the
        /// warning period.
        /// </summary>
        private const string kNormalTimerColor = "ffffff";
        private const string kWarningTimerColor = "ff0000";
        private enum Status
        {
            eNone,
            eSaving,
            eLoading
        }
        [SerializeField]
        GameObject _savingIcon = null;
        public GameObject SavingIcon { get { return _savingIcon; } }
        [SerializeField]
        GameObject _fetchingLeaderboardIcon = null;
        public GameObject FetchingLeaderboardIcon { get { return _fetchingLeaderboardIcon; } }
        [SerializeField]
        UIPanel _panel = null;
        public UIPanel Panel { get { return _panel; } }
        /// <summary>
        /// Seconds the saving icon stays up after a save starts, even if the save finishes sooner.
        /// </summary>
        [SerializeField]
        float _minimumSavingTime = 3.0f;
        float _currentSavingTime;
        bool _minimumSavingTimeReach = true;
        /// <summary>
        /// Number of load operations started and not yet finished; the loading icon hides when it
        /// comes back to zero.
        /// </summary>
        uint _loadingItemCount;

        [SerializeField] GameObject _rankedTimer = null;
        public GameObject RankedTimer { get { return _rankedTimer; } }
        [SerializeField] UILabel _rankedTimerLabel = null;
        public UILabel RankedTimerLabel { get { return _rankedTimerLabel; } }

        [SerializeField] UILabel _forfeitMessage = null;
        public UILabel ForfeitMessage{ get { return _forfeitMessage; } }

        /// <summary>
        /// Seconds of pause accumulated in a ranked match; only ResetRankedTimer sets it back to
        /// zero.
        /// </summary>
        private float _currentPauseTime = 0;
        private const float kMaxPauseTime = 180f;
        private const float kOnlineDeltaTime = 1f;
        /// <summary>
        /// Added when the timer starts again after some pause time has already been used, so
        /// resuming a pause costs extra time.
        /// </summary>
        private const float kPenaltyPauseTime = 10f;
        private const int kWarningRemainingPauseTime = 30;
        /// <summary>
        /// Active countdown step, ticked by Update; null means no countdown is running.
        /// </summary>
        private Task _pauseTimer = null;
        /// <summary>
        /// Set once a session has been seen, so the session hook and InitScreen run only once.
        /// </summary>
        private bool _initialized = false;

        public System.Action onShowForfeitPrompt; // fired when the 180 seconds finish

        /// <summary>
        /// Number of outstanding saving-icon requests; it never goes below zero.
        /// </summary>
        int _savingIconPile = 0;

        bool _savingIconVisible = true;

        /// <summary>
        /// Calls SetActive only when the visibility actually changes.
        /// </summary>
        private bool __savingIconVisible
        {
            get { return _savingIconVisible; }
            set 
            { 
                if( _savingIconVisible != value )
                {
                    _savingIconVisible = value;
                    SavingIcon.SetActive(value);
                }
            }
        }

        protected void Update()
        {
            // The session may not exist yet on early frames, so subscribing is retried every frame
            // until it does.
            if( ManagerSingleton<GlobalData>.Instance.Session != null && _initialized == false)
            {
                ManagerSingleton<GlobalData>.Instance.Session.OnNewAddUser += OnNewAddUser;
                InitScreen();

                _initialized = true;
            }

            // Time only builds up while the icon is visible. Example: a save that finishes after 1
            // s keeps the icon up until the total reaches 3 s.
            if (IsSavingIconVisible == true)
            {
                _currentSavingTime += Time.deltaTime;
                if (_minimumSavingTimeReach == false && _currentSavingTime >= _minimumSavingTime)
                {
                    _minimumSavingTimeReach = true;
                }
            }
            // Pushes the computed visibility to the icon every frame.
            ShowSavingIcon(IsSavingIconVisible);

            if (_pauseTimer != null)
            {
                _pauseTimer.Execute(Time.deltaTime);
            }
        }

        private void ShowSavingIcon(bool visible)
        {
            __savingIconVisible = visible;
        }

        /// <summary>
        /// Both save files send start and done to the same handlers; each has its own load-done
        /// handler because the callbacks carry different object types.
        /// </summary>
        void OnNewAddUser(User newUser, bool isMainUser)
        {
            if(newUser.SaveFileOptions != null)
            {
                newUser.SaveFileOptions.OnSaveStart += OnSaveStart;
                newUser.SaveFileOptions.OnSaveDone += OnSaveDone;
                newUser.SaveFileOptions.OnLoadStart += OnLoadStart;
                newUser.SaveFileOptions.OnLoadDone += OnLoadSaveFileOptionsDone;
            }

            if (newUser.SaveFileGameProgress != null)
            {
                newUser.SaveFileGameProgress.OnSaveStart += OnSaveStart;
                newUser.SaveFileGameProgress.OnSaveDone += OnSaveDone;
                newUser.SaveFileGameProgress.OnLoadStart += OnLoadStart;
                newUser.SaveFileGameProgress.OnLoadDone += OnLoadSaveFileGameProgressDone;
            }

        }

        public void RequestSavingIcon(bool aShow)
        {
            // Each true adds a request and each false removes one, clamped at zero so extra false
            // calls cannot make the count negative.
            _savingIconPile = Mathf.Clamp( _savingIconPile + (aShow ? 1 : -1) , 0, int.MaxValue);
            SavingIcon.SetActive(IsSavingIconVisible);
        }

        public bool IsSavingLoadingIconActive()
        {
            return SavingIcon.activeSelf;
        }

        public bool IsSavingIconVisible
        {
            get
            {
                // True while the minimum-time hold is active or any request is pending.
                return _minimumSavingTimeReach == false || _savingIconPile > 0;
            }
        }

        void InitScreen()
        {
            ShowSavingIcon(false);
            ShowFetchingLeaderboardIcon(false);
        }

        void OnSaveStart()
        {
            _currentSavingTime = 0f;
            // Restarts the minimum-time hold on every save start.
            _minimumSavingTimeReach = false;
            RequestSavingIcon(true);
        }

        void OnSaveDone(GameFramework.SaveGame.Operation.eResult result, object context)
        {
            RequestSavingIcon(false);
        }

        void OnLoadStart()
        {
            ++_loadingItemCount;
            ShowFetchingLeaderboardIcon(true);
        }

        void OnLoadSaveFileOptionsDone(Game.SaveGame.Options newObj, GameFramework.SaveGame.Operation.eResult result, object userData)
        {
            --_loadingItemCount;

            if (_loadingItemCount == 0)
            {
                LoadCompleted();
            }
        }

        void OnLoadSaveFileGameProgressDone(Game.SaveGame.GameProgress newObj, GameFramework.SaveGame.Operation.eResult result, object userData)
        {
            --_loadingItemCount;

            if (_loadingItemCount == 0)
            {
                LoadCompleted();
            }
        }

        void LoadCompleted()
        {
            ShowFetchingLeaderboardIcon(false);
        }

        public void ShowFetchingLeaderboardIcon(bool aShow)
        {
            FetchingLeaderboardIcon.SetActive(aShow);
        }

        public void SetRankedTimerVisibility(bool isVisible)
        {
            RankedTimer.SetActive(isVisible);

            if (isVisible == false)
            {
                RankedTimerLabel.text = string.Empty;
            }
        }

        public void SetRankedTimer(int second, bool warningActive)
        {
            // Uses the warning colour only when warnings are on and 30 or fewer seconds remain;
            // for example, 31 uses the normal colour and 30 the warning colour.
            string timerColor = second <= kWarningRemainingPauseTime && warningActive ? kWarningTimerColor : kNormalTimerColor;
            RankedTimerLabel.text = "[" + timerColor + "]" + second + "[-] ";
        }

        /// <summary>
        /// Starting again after earlier pause time adds the penalty. Example: with 50 s used, a
        /// restart brings it to 60 and the countdown shows 120. If the total already reaches 180,
        /// the timer finishes at once.
        /// </summary>
        public void StartRankedTimer()
        {
            if (_currentPauseTime > 0)
            {
                _currentPauseTime += kPenaltyPauseTime;
            }

            if (_currentPauseTime >= kMaxPauseTime)
            {
                OnRankedTimerFinished();
            }
            else
            {
                UpdateRankedTimer(Mathf.RoundToInt(kMaxPauseTime - _currentPauseTime));
            }
        }

        public void StopRankedTimer()
        {
            _pauseTimer = null;
        }

        /// <summary>
        /// After this, the next StartRankedTimer adds no penalty.
        /// </summary>
        public void ResetRankedTimer()
        {
            StopRankedTimer();
            _currentPauseTime = 0;
        }

        private void UpdateRankedTimer(int seconds)
        {
            // Each step is a new sequence that waits one second and then calls
            // OnRankedTimerFinished, which builds the next step; this chain is the countdown.
            _pauseTimer = new TaskSequence(new Task[] { new TimerTask(kOnlineDeltaTime, true), new DelegateTask(() => OnRankedTimerFinished()) });
            SetRankedTimer(seconds, true);

            // When not connected, the countdown is stopped and the accumulated time is cleared
            // right after the label is set, so pauses made offline do not build up toward a
            // forfeit.
            if (MultiplayerManager.IsConnected)
            {
                ManagerSingleton<MultiplayerManager>.Instance.SendRPC("RPC_IndependantMenu_UpdateRankedOpponentTimer", RPCMode.Others, seconds);
            }
            else
            {
                ResetRankedTimer();
            }
        }

        private void OnRankedTimerFinished()
        {
            // One more second of pause has passed.
            ++_currentPauseTime;

            int seconds = Mathf.RoundToInt(kMaxPauseTime - _currentPauseTime);
            // At the limit the countdown stops, the value is pinned at 180 and the label reads 0.
            // The forfeit message is shown and the prompt is raised, and a connected opponent
            // receives a final 0 and a timer-over RPC.
            if (_currentPauseTime >= kMaxPauseTime)
            {
                _pauseTimer = null;
                _currentPauseTime = kMaxPauseTime;
                SetRankedTimer(0, true);
                SetForfeitMessage(UILocalization.kRanked_ForfeitOpportunity);
                SetForfeitMessageVisibility(true);

                if (onShowForfeitPrompt != null)
                {
                    onShowForfeitPrompt();
                }

                if (MultiplayerManager.IsConnected)
                {
                    ManagerSingleton<MultiplayerManager>.Instance.SendRPC("RPC_IndependantMenu_UpdateRankedOpponentTimer", RPCMode.Others, 0);
                    ManagerSingleton<MultiplayerManager>.Instance.SendRPC("RPC_IndependantMenu_RankedOpponentTimerOver", RPCMode.Others);
                }
            }
            else
            {
                UpdateRankedTimer(seconds);
            }
        }

        public void SetForfeitMessageVisibility(bool isVisible)
        {
            ForfeitMessage.gameObject.SetActive(isVisible);
        }

        public void SetForfeitMessage(string msg)
        {
            ForfeitMessage.text = msg;
        }


    }
}
