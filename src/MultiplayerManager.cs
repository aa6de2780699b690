/*
 * Runs a two-player online match on Unity's legacy networking: it starts hosting, matchmaking or
 * joining, tears connections down, and passes the peer's remote calls on to the pause, lineup,
 * pitcher, team-selection and substitution screens. Each frame, Update first advances the
 * barriers, then the core services and any host or guest connection, then checks whether the main
 * user is still signed in online. Barriers keyed by BarrierId make both peers wait for each other
 * before a step runs, and they expire after 30 seconds. Connection state is held in static
 * members. Each terminate-then-start sequence goes through one serialized teardown coroutine: it
 * waits for idle, ends the connections, waits again, then disposes them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using GameFramework.debug;
using GameFramework.debug.control;
using Game;
using Game.Networking;
using GameFramework;
using UnityEngine;

#pragma warning disable 0618

/// <summary>
/// The object is kept alive across scene loads and reached through the singleton Instance. The
/// static flags and the host, guest and matching objects are shared state. Both the instance
/// methods and the nested Barrier read them.
/// </summary>
public class MultiplayerManager : ManagerSingleton<MultiplayerManager>, IRosterUpdateListener
{
    public const int MAX_PLAYERS = 2;

    /// <summary>
    /// Barrier.SendRpc sends these values to the peer as ints, and RPC_Barrier_OnPeerIsReady casts
    /// them back. Each member's number comes from its position after Setup = 1000: SetGameViewID is
    /// 1001, UnsetGameViewID is 1002, and so on. Inserting or reordering a member renumbers every
    /// member after it. Both peers must use the same order for their barriers to pair up.
    /// </summary>
    public enum BarrierId
    {
        Setup = 1000,
        SetGameViewID,
        UnsetGameViewID,
        SetCameraViewID,
        UnsetCameraViewID,
        InitializationTaskIn,
        InitializationTaskOut,
        DestroyTask,
        CreateInstances,
        DestroyInstances,
        ObjectsCreated,
        ActivateNewRunner,
        OnBatterSubstitution,
        OnFielderSubstitution,
        ResetPlay,
        ResetReady,
        OnPlayReset,
        Unsetup,
        HandleObjectsDestruction,
        InitializeMenu,
        InitializeMenuInput,
        ShowMenu,
        HideMenu,
        SetAudioViewID,
        RestoreGameInProgress,
        RestoreGameInProgressReady,
        OnGameInProgressRestored,
        UnsetAudioViewID,
        SetStateSyncID,
        UnsetStateSyncID,
        SetInputSyncID,
        UnsetInputSyncID,
        ModifyLineupReadyToAdvance,
        TeamSelectSyncRoster,
        ChoosePitcherSyncRoster,
        OnRunnerOnFirstSubstitution,
        OnRunnerOnSecondSubstitution,
        OnRunnerOnThirdSubstitution,
        OnFielderPitcherSubstitution,
        OnFielderCatcherSubstitution,
        OnFielderFirstBaseSubstitution,
        OnFielderSecondBaseSubstitution,
        OnFielderThirdBaseSubstitution,
        OnFielderShortstopSubstitution,
        OnFielderLeftFieldSubstitution,
        OnFielderCenterFieldSubstitution,
        OnFielderRightFieldSubstitution
    };
    
    /// <summary>
    /// Holds one entry per barrier id. The value is either a live Barrier or null. Null is the
    /// placeholder meaning the peer has already signalled this id but no local barrier exists yet.
    /// Completed or expired barriers stay in the dictionary until the next UpdateBarriers pass
    /// removes them.
    /// </summary>
    protected Dictionary<BarrierId, Barrier> _barriers = new Dictionary<BarrierId, Barrier>();

    /// <summary>
    /// Host passes _unityPort and _proxyPort to Server.Init. _clientPort is not read in this class.
    /// </summary>
    private ushort _clientPort = 25200;
    private ushort _unityPort = 25000;
    private ushort _proxyPort = 27000;

    /// <summary>
    /// One side's wait point. When it is created, it tells the peer it has arrived. It fires
    /// Complete once, when the peer's matching signal has been seen, when the game is offline or
    /// disconnected, or when SkipBarrier is on. UpdateBarriers calls its Update once per frame.
    /// </summary>
    protected class Barrier
    {
        /// <summary>
        /// Measured in seconds against UnityEngine.Time.time. A barrier created at time 10.0 is
        /// marked expired on its first Update after time 40.0. If the peer is still not ready at
        /// that point, the callback never runs, and UpdateBarriers drops the barrier on the next
        /// frame.
        /// </summary>
        const float ExpireDelta = 30;
        
        /// <summary>
        /// Runs once, with _onCompleteData as its argument.
        /// </summary>
        public event Action<object> Complete;
        public BarrierId id;
        /// <summary>
        /// Holds the creation time that ExpireDelta is measured from.
        /// </summary>
        public float Time;
        
        public bool IsComplete
        {
            get;
            private set;
        }

        public bool IsPeerReady 
        {
            get;
            private set;
        }

        public bool HasExpired
        {
            get;
            private set;
        }

        private object _onCompleteData;

        /// <summary>
        /// Completion always waits for a later Update call and never happens inside the
        /// constructor, even when the barrier starts out ready.
        /// </summary>
        public Barrier(BarrierId id, Action<object> onComplete, object onCompleteData)
        {
            Complete += onComplete;
            _onCompleteData = onCompleteData;
            Time = UnityEngine.Time.time;
            this.id = id;

            // An offline game needs no peer, so the barrier starts ready and dispatches on its
            // first Update, in the frame after it is created.
            IsPeerReady = !MultiplayerManager.IsOnlineGame;

            // Tells the peer this side has reached the barrier. The peer's barrier for the same id
            // becomes ready when the call arrives there.
            SendRpc();
        }

        /// <summary>
        /// Only records readiness. Dispatch still happens on the next Update.
        /// </summary>
        public void OnPeerIsReady()
        {
            IsPeerReady = true;
        }

        /// <summary>
        /// The expiry check runs before the readiness check. On the frame a barrier passes 30
        /// seconds, it can therefore still dispatch if the peer is ready; HasExpired is set as
        /// well, but the callback has run. Once the barrier is complete or expired, this method
        /// does nothing, so Complete fires at most once.
        /// </summary>
        public void Update()
        {
            if ( IsComplete || HasExpired )
            {
                return;
            }
            
            if ( (UnityEngine.Time.time - Time) > ExpireDelta )
            {
                HasExpired = true;
            }

            // Losing the connection or turning on SkipBarrier releases every pending barrier on
            // its next Update instead of leaving it to expire.
            if ( IsPeerReady || !MultiplayerManager.IsConnected || ManagerSingleton<MultiplayerManager>.Instance.SkipBarrier )
            {
                Dispatch();
            }
        }

        /// <summary>
        /// IsComplete is set before the callback runs. A callback that calls NewBarrier for the
        /// same id therefore finds this barrier complete and gets a plain new barrier, without
        /// inherited readiness.
        /// </summary>
        protected void Dispatch()
        {
            IsComplete = true;
            Complete.Invoke(_onCompleteData);
        }

        /// <summary>
        /// Sends nothing when offline, disconnected or with SkipBarrier on. In those cases the
        /// barrier completes locally through Update's own conditions. MultiplayerManager.SendRPC
        /// also drops the call when IsConnected is false.
        /// </summary>
        protected void SendRpc()
        {
            if (  MultiplayerManager.IsOnlineGame 
               && MultiplayerManager.IsConnected && !ManagerSingleton<MultiplayerManager>.Instance.SkipBarrier )
            {
                ManagerSingleton<MultiplayerManager>.Instance.SendRPC(
                    "RPC_Barrier_OnPeerIsReady",
                    RPCMode.Others,
                    (int)id);
            }
        }
    }

    /// <summary>
    /// When true, new barriers send no RPC and every live barrier dispatches on its next Update, so
    /// neither peer waits for the other.
    /// </summary>
    private bool _skipBarrier;
    public bool SkipBarrier
    {
        set
        {
            _skipBarrier = value;
        }
        get
        {
            return _skipBarrier;
        }
    }
    
    /// <summary>
    /// Creates or replaces the barrier for id and covers both arrival orders. If this side arrives
    /// first, the barrier waits until RPC_Barrier_OnPeerIsReady marks it ready. If the peer arrived
    /// first, the null placeholder makes the new barrier start ready. For example, the peer's
    /// ResetPlay signal lands and leaves null under ResetPlay; a later NewBarrier(ResetPlay, cb)
    /// builds a ready barrier, and cb runs on the next frame. Replacing an entry discards the old
    /// barrier, whose callback then never runs.
    /// </summary>
    public static void NewBarrier(BarrierId id, Action<object> onComplete, object onCompleteData = null)
    {
        Dictionary<BarrierId, Barrier> barriers = ManagerSingleton<MultiplayerManager>.Instance._barriers;

        // The null placeholder left by RPC_Barrier_OnPeerIsReady, or a barrier not yet run whose
        // peer is ready, means the peer already reached this barrier
        Barrier existing;
        // A barrier that has already completed but not yet been removed fails this test, so it is
        // simply overwritten.
        if ( barriers.TryGetValue(id, out existing) && (existing == null || (existing.IsPeerReady && !existing.IsComplete)) )
        {
            // The new barrier inherits that early readiness.
            Barrier b = new Barrier(id, onComplete, onCompleteData);
            b.OnPeerIsReady();
            barriers[id] = b;
        }
        else
        {
            barriers[id] = new Barrier(id, onComplete, onCompleteData);
        }
    }

    /// <summary>
    /// Removes the entry, including a null placeholder, so its callback will not run. If the peer's
    /// signal for this id arrives afterwards, RPC_Barrier_OnPeerIsReady stores a new placeholder,
    /// and the next NewBarrier for that id starts ready.
    /// </summary>
    public void CancelBarrier(BarrierId id)
    {
        _barriers.Remove(id);
    }

    /// <summary>
    /// Receives the int sent by the peer's Barrier.SendRpc and casts it back to BarrierId. A live
    /// barrier of that id that hasn't completed is marked ready and dispatches on its next Update.
    /// </summary>
    [RPC]
    private void RPC_Barrier_OnPeerIsReady(int barrierId)
    {
        Barrier barrier;
        if (_barriers.TryGetValue((BarrierId)barrierId, out barrier) && barrier != null && !barrier.IsComplete)
        {
            barrier.OnPeerIsReady();
        }
        else
        {
            // The peer got here first (a barrier of this id that has run was for its previous
            // ready). The null placeholder records that early arrival until NewBarrier replaces
            // it. UpdateBarriers skips null entries, so the placeholder never expires on its own.
            _barriers[(BarrierId)barrierId] = null;
        }
    }

    /// <summary>
    /// Update calls this first each frame. A barrier that dispatches in one pass is removed in the
    /// next pass, one frame later. Until then, NewBarrier and the ready RPC both treat it as
    /// finished.
    /// </summary>
    private void UpdateBarriers()
    {
        if (_barriers.Count == 0)
        {
            return;
        }

        // The keys are copied first because the loop removes entries, and callbacks run through
        // Barrier.Update can add or replace entries through NewBarrier. Changing a Dictionary
        // while enumerating its Keys throws.
        List<BarrierId> ids = new List<BarrierId>(_barriers.Keys);
        foreach (BarrierId barrierId in ids)
        {
            Barrier barrier = _barriers[barrierId];
            if (barrier == null)
            {
                continue;
            }

            if (barrier.IsComplete || barrier.HasExpired)
            {
                _barriers.Remove(barrierId);
            }
            else
            {
                barrier.Update();
            }
        }
    }

    /// <summary>
    /// These are the network groups used with SetSendingEnabled: Game is 1, Camera 2, Audio 3,
    /// StateSync 4 and InputSync 5. Disabling groups 1 to 5 therefore covers every named group
    /// except Default.
    /// </summary>
    public enum Group
    {
        Default = 0,
        Game = 1,
        Camera,
        Audio,
        StateSync,
        InputSync
    }

    /// <summary>
    /// Each event starts with a no-op delegate, so it can be raised without a null check even when
    /// nothing has subscribed.
    /// </summary>
    public event Action onServerInitialized = () => { };
    public event Action onConnectedToServer = () => { };
    public event Action onPlayerConnected = () => { };
    public event Action onDisconnected = () => { };
    public event Action onHostConnected = () => { };
    public event Action onHostFailed = () => { };
    public event Action<ConnectionError> onFailedToJoin = a => { };

    /// <summary>
    /// These events are static, so listeners can subscribe without going through Instance. Like the
    /// instance events, each starts with a no-op delegate.
    /// </summary>
    public static event Action<ConnectionError> onFailedToConnect = a => { };
    public static event Action onInviteAccepted = () => { };
    public static event Action<bool> OnMainUserSignedInOnline = a => { };
    public static event Action onMainUserChangeRequired = () => { };
    public static event Action<PopupTransitionMap.ePopupTransition, Device, bool, bool> OnDisplayPopup = (a, b, c, d) => { };
    public static event Action<eRosterUpdateReason, Action<bool>> OnAskPermissionRosterUpdate = (a, b) => { };
    public static event Action<bool> RosterUpdateResponseCallback = a => { };
    /// <summary>
    /// CommonOnInviteAcceptedFlow sets these two flags. PendingInvite is set when an invite arrives
    /// during an online game in progress. InviteFromWithinSession is set when one arrives while
    /// this side is a guest in the friendly lobby or pitcher context. Otherwise both are false.
    /// </summary>
    public static bool PendingInvite = false;
    public static bool InviteFromWithinSession = false;
    public event Action<int, int, bool> onOffenseEventUpdate = (a, b, c) => { };
    public event Action onFriendClosePauseMenu = () => { };
    public event Action<bool> onFriendTransitFromPauseToPlayerSubstitution = a => { };
    public event Action onOpponentQuitGame = () => { };
    public event Action<int> onRankedOpponentTimerUpdate = a => { };
    public event Action onRankedOpponentTimerOver = () => { };

    /// <summary>
    /// Called by the peer. It passes the three values unchanged to the onOffenseEventUpdate
    /// subscribers.
    /// </summary>
    [RPC]
    private void OnOffenseEventUpdate(int offenseEvent, int runnersOnBase, bool hasBatterSwung)
    {
        onOffenseEventUpdate(offenseEvent, runnersOnBase, hasBatterSwung);
    }

    /// <summary>
    /// Turns the peer's request into a UIScreenViewMgr event. The arguments are boxed into an
    /// object array in the order they were received.
    /// </summary>
    [RPC]
    private void RPC_PauseComponent_OpenPlayerSubstitutionMenu(int device, bool isLocalSubstitution, bool pitcherSelection)
    {
        UIScreenViewMgr.Instance.DispatchEvent(UIEventID.eOpenPlayerSubstitution, new object[] { device, isLocalSubstitution, pitcherSelection });
    }

    [RPC]
    private void RPC_PauseComponent_OpenPauseMenu(int device, bool isLocalPause)
    {
        UIScreenViewMgr.Instance.DispatchEvent(UIEventID.eOpenPauseMenu, new object[] { device, isLocalPause });
    }

    [RPC]
    private void RPC_OnPauseAttempt(int device)
    {
        UIScreenViewMgr.Instance.DispatchEvent(UIEventID.ePauseAttempt, device);
    }

    [RPC]
    private void RPC_OnForcePause(int device)
    {
        UIScreenViewMgr.Instance.DispatchEvent(UIEventID.eForcePause, device);
    }

    [RPC]
    private void RPC_OnSubstitutionAttempt(int device)
    {
        UIScreenViewMgr.Instance.DispatchEvent(UIEventID.eSubstitutionAttempt, device);
    }

    /// <summary>
    /// Unity message. Losing focus triggers a pause attempt, and regaining focus does nothing here.
    /// </summary>
    void OnApplicationFocus(bool focusStatus)
    {
        if (!focusStatus)
        {
            PauseComponent.OnFocusPauseAttempt();
        }
    }
    [RPC]
    private void RPC_PauseMenuComponent_ClosePauseMenu()
    {
        onFriendClosePauseMenu();
    }

    [RPC]
    private void RPC_PauseMenuComponent_OpponentLeft()
    {
        onOpponentQuitGame();
    }

    [RPC]
    private void RPC_PauseMenuComponent_OpenPlayerSubstitution(bool pitcherSelection)
    {
        onFriendTransitFromPauseToPlayerSubstitution(pitcherSelection);
    }

    [RPC]
    private void RPC_IndependantMenu_UpdateRankedOpponentTimer(int seconds)
    {
        onRankedOpponentTimerUpdate(seconds);
    }

    [RPC]
    private void RPC_IndependantMenu_RankedOpponentTimerOver()
    {
        onRankedOpponentTimerOver();
    }

    /// <summary>
    /// Empty override. Awake calls it as its last step.
    /// </summary>
    protected override void Init()
    {
    }

    /// <summary>
    /// Applies the peer's game-over result to this side's last-game statistics. The ints are cast
    /// straight back to the enum types, so both peers must share the same enum values.
    /// </summary>
    [RPC]
    private void RPC_GameStatistic_SetGameOverType(int gameOverType, int forfeitType)
    {
        GlobalData.Instance.LastGameStatistics.SetGameOverType((BallGameModel.eGameOverType)gameOverType, (BallGameModel.eForfeitType)forfeitType , Device.LocalUserCount);
    }

    /// <summary>
    /// The winning side arrives as an int and is cast back to TeamSide.
    /// </summary>
    [RPC]
    private void RPC_GameStatistic_SetWinningTeamSide(int winningTeam)
    {        
        GlobalData.Instance.LastGameStatistics.SetWinningTeamSide((TeamSide)winningTeam, Device.LocalUserCount);
    }

    /// <summary>
    /// Assigned in the inspector. Awake puts this view in Group.StateSync, and Cleanup returns its
    /// id to unassigned under the UnsetStateSyncID barrier id.
    /// </summary>
    [SerializeField]
    private StateSyncNetworkView _stateSyncNetworkView;
    public StateSyncNetworkView StateSyncNetworkView
    {
        get
        {
            return _stateSyncNetworkView;
        }
    }

    /// <summary>
    /// Assigned in the inspector. Awake puts this view in Group.InputSync, and Cleanup unsets it
    /// under UnsetInputSyncID.
    /// </summary>
    [SerializeField]
    private StateSyncNetworkView _inputSyncNetworkView;
    public StateSyncNetworkView InputSyncNetworkView
    {
        get
        {
            return _inputSyncNetworkView;
        }
    }

    /// <summary>
    /// RPC_SyncClientServerControllerData sets the peer's input names here from the device the peer
    /// reports.
    /// </summary>
    [SerializeField]
    private NetworkInput _networkInput;
    public NetworkInput NetworkInput
    {
        get
        {
            return _networkInput;
        }
    }

    #region PUBLIC VARIABLES
    /// <summary>
    /// Set true when the server initializes, when an invite is sent, or when a peer connects. It is
    /// cleared only by ResetOnlineGameFlag and OnSessionEnded, so it stays true after a disconnect.
    /// Barrier reads it to decide whether a peer is needed.
    /// </summary>
    public static bool IsOnlineGame { get; private set; }
    public static bool HasSentUnansweredInvite { get; private set; }
    /// <summary>
    /// True only between a peer connecting and a disconnect, a failed connect or Cleanup. SendRPC
    /// drops calls while it is false. The disconnect handlers test it so that teardown runs once.
    /// </summary>
    public static bool IsConnected { get; private set; }
    /// <summary>
    /// Reads the Ranked flag from the connection that matches this side's role. It gives false when
    /// there is no such connection, for instance when the side is a host with no Server object.
    /// </summary>
    public static bool IsRankedGame
    {
        get
        {
            if(IsHost && HostConnection != null) {
                return HostConnection.Ranked;
            }
            else if(IsGuest && GuestConnection != null) {
                return GuestConnection.Ranked;
            }
            return false;
        }
    }
    public static bool IsHost { get { return UnityEngine.Network.isServer; } }
    public static bool IsGuest { get { return UnityEngine.Network.isClient; } }
    /// <summary>
    /// True while a Server or Client object exists, even before any peer has connected.
    /// </summary>
    public static bool HasConnection { get { return HostConnection != null || GuestConnection != null; } }
    private static Server HostConnection { get; set; }
    private static Client GuestConnection { get; set; }
    private static Matching _matching;
    public ulong ConnectedSteamID;
    public bool ConciderJoinAsRank;

    private static Matching matching
    {
        get { return _matching; }
        set { _matching = value; }
    }

    /// <summary>
    /// CheckForMainUserSignedInOnline changes this value only when the online state changes.
    /// </summary>
    public static bool IsMainUserSignedInOnline { get; private set; }
    public static bool AutoJoin { get; set; }
    public static bool CanJoin { get; set; }

    /// <summary>
    /// Both versions fall back to 0 when GlobalData is not valid. They are passed to Server.Init
    /// and to the Matching constructor.
    /// </summary>
    private static int GameVersion { get { return GlobalData.IsValid() ? GlobalData.Instance.GameVersion : 0; } }
    private static int RosterVersion { get { return GlobalData.IsValid() ? GameContentAcessibilityManager.Instance.RosterVersion : 0; } }
    #endregion

    #region INACTIVE PRIVATE VARIABLES
    /// <summary>
    /// Serializes TerminateHostingProcess. A second caller waits frame by frame until the running
    /// teardown clears this flag.
    /// </summary>
    private bool _processingStopCoroutine = false;
    /// <summary>
    /// Serializes JoinSessionCoroutine in the same way. KillJoiningProcess also clears it.
    /// </summary>
    private bool _processingJoin = false;
    public bool IsProcessingJoin { get { return _processingJoin; } }
    /// <summary>
    /// -1 means there is no main user. OnAddNewUser sets it and OnSessionEnded resets it.
    /// CheckForMainUserSignedInOnline skips its work while it is -1.
    /// </summary>
    private int MainUserDevice { get; set; }
    /// <summary>
    /// The networked instance recorded through SetManagerNV. The two disconnect handlers destroy it
    /// across the network.
    /// </summary>
    private GameObject _multiplayerManagerNVPrefabInstance;
    [SerializeField]
    private MultiplayerManagerNV _multiplayerManagerNVPrefab;
    #endregion
    #region MANAGED PRIVATE VARIABLES
    /// <summary>
    /// Set when an invite leads to a join, or when the join is left to a later JoinSession. The
    /// connected, failed and roster-refused paths clear it.
    /// </summary>
    private bool _inviteInProcess;
    public bool IsInviteInProcess { get { return _inviteInProcess; } }
    private bool _checkForArbiterSessionReady;
    private bool _inviteAcceptedOnIIS = false;
    /// <summary>
    /// Assigning through the property logs the new value. The code in this class writes the field
    /// directly, so those writes are not logged.
    /// </summary>
    public bool InviteAcceptedOnIIS
    {
        get { return _inviteAcceptedOnIIS; }
        set
        {
            Log.Network("Setting Invite Accepted On IIS Flag to: " + value);
            _inviteAcceptedOnIIS = value;
        }
    }
    /// <summary>
    /// HandleRosterUpdateTaskOnResult sets both flags. doneWithRosterChecks is set for any result,
    /// and hasUpdatedRoster only for NoUpdateNeeded and RosterUpdated. RunRosterUpdateTask waits on
    /// the first flag, and RosterUpdateCallback branches on the second.
    /// </summary>
    public bool hasUpdatedRoster = false;
    public bool doneWithRosterChecks = false;
    #endregion
    #region DEBUG PRIVATE VARIABLES
    /// <summary>
    /// Shown in the debug menu. Host passes this value to Server.Init as the skill rating.
    /// </summary>
    [DebugMenuInspect("No name", "No Category")]
    private uint _mainPlayerSR;
    /// <summary>
    /// Copied from _barriers.Count at the start of each Update so it can be inspected.
    /// </summary>
    public int BarriersCount;
    public uint MainPlayerSR { get { return _mainPlayerSR; } set { _mainPlayerSR = value; } }

    /// <summary>
    /// The traffic counters below are not written anywhere in this class.
    /// </summary>
    private uint _totalSent;
    private uint _totalRecv;
    private uint _lastTotalSent;
    private uint _lastTotalRecv;
    private float _perSecSent;
    private float _perSecRecv;
    private float _time;
    #endregion
    #region UNITY CALLBACK METHODS
    /// <summary>
    /// Session events are hooked only if GlobalData and its Session already exist when Awake runs.
    /// A session created later is not hooked here. The sync views get their groups before any
    /// connection exists.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        
        // Keeps the manager and its network view alive across scene loads.
        UnityEngine.Object.DontDestroyOnLoad(this);

        //Invalidate MainUserDevice
        MainUserDevice = -1;

        AutoJoin = true;

        //Flag Resets
        _processingJoin = false;
        _inviteInProcess = false;
        _inviteAcceptedOnIIS = false;
        _checkForArbiterSessionReady = false;
        HasSentUnansweredInvite = false;
        hasUpdatedRoster = false;
        doneWithRosterChecks = false;

        // Group.StateSync is 4 and Group.InputSync is 5, both among the groups that DisableSending
        // switches off.
        StateSyncNetworkView.SetGroup(Group.StateSync);

        InputSyncNetworkView.SetGroup(Group.InputSync);

        ClearInviteUserIndex();
        
        
        // Subscribe to events
        if (GlobalData.IsValid() && GlobalData.Instance.Session != null)
        {
            GlobalData.Instance.Session.OnNewAddUser += OnAddNewUser;
            GlobalData.Instance.Session.OnSessionEnded += OnSessionEnded;
        }

        if ( GameFramework.debug.DebugMenu.IsValid() )
        {
            // Adds a debug page for this instance. The DebugMenuInvoke methods further down are
            // the page's actions.
            GameFramework.debug.DebugMenu.Instance.Add( new ObjectPage( "Network", ManagerSingleton<MultiplayerManager>.Instance ) );
        }
        
        Init();
    }

    /// <summary>
    /// Both this handler and OnDestroy call DoDestroy, so it can run twice. Removing a handler that
    /// is not subscribed does nothing for a C# event.
    /// </summary>
    void OnApplicationQuit()
    {
        DoDestroy();
    }

    void OnDestroy()
    {
        DoDestroy();
    }

    /// <summary>
    /// Undoes the subscriptions made in Awake and Start, then shuts Core down before the base
    /// singleton cleanup.
    /// </summary>
    protected override void DoDestroy()
    {
        // Unsubscribe
        if (GlobalData.IsValid() && GlobalData.Instance.Session != null)
        {
            GlobalData.Instance.Session.OnNewAddUser -= OnAddNewUser;
            GlobalData.Instance.Session.OnSessionEnded -= OnSessionEnded;
        }
        Core.OnInviteAccepted -= OnInviteAccepted;
        RosterUpdateTask.OnResult -= HandleRosterUpdateTaskOnResult;
        Core.Destroy();
        base.DoDestroy();
    }

    /// <summary>
    /// Sending on groups 1 to 5 is turned off before Core.Initialize, and nothing in this class
    /// turns it back on.
    /// </summary>
    void Start()
    {
        UnityEngine.Network.SetSendingEnabled(1, false);
        UnityEngine.Network.SetSendingEnabled(2, false);
        UnityEngine.Network.SetSendingEnabled(3, false);
        UnityEngine.Network.SetSendingEnabled(4, false);
        UnityEngine.Network.SetSendingEnabled(5, false);
        
        // The invite handler is hooked before Core.Initialize runs.
        Core.OnInviteAccepted += OnInviteAccepted;
        
        Core.Initialize();
        
        UnityEngine.Network.SetSendingEnabled(4, false);
        RosterUpdateTask.OnResult += HandleRosterUpdateTaskOnResult;
    }

    /// <summary>
    /// Order per frame: barriers first, then Core, then the host and guest connections (each of
    /// which also tells Core that multiplayer is in use), then the sign-in check, which can start a
    /// teardown.
    /// </summary>
    void Update()
    {
        BarriersCount = _barriers.Count;
        UpdateBarriers();
        Core.Update();

        if (HostConnection != null)
        {
            HostConnection.Update();
            Core.NotifyMultiplayerInUse();
        }
        if (GuestConnection != null)
        {
            GuestConnection.Update();
            Core.NotifyMultiplayerInUse();
        }

        CheckForMainUserSignedInOnline();
    }
    #endregion

    //Enumerator to Run Roster Update, shows loading label/icon, passes callback for when roster update is done
    IEnumerator RunRosterUpdateTask(Action onFinishCallback)
    {
        // Looks up the menu by tag on each run. FindGameObjectWithTag returns null when nothing
        // has the tag, so the menu must be loaded when this runs.
        IndependantMenuView mv = GameObject.FindGameObjectWithTag("UIIndependantMenu").GetComponentInChildren<IndependantMenuView>();
        mv.RequestSavingIcon(true);
        LoadingIcon loadingIcon = mv.SavingIcon.GetComponentInChildren<LoadingIcon>();
        loadingIcon.ShowLoadingLabel = true;
        // The task is advanced by hand. Each frame, Execute gets that frame's deltaTime, until the
        // task's status leaves Running.
        RosterUpdateTask t = new RosterUpdateTask(this, true, false);
        GameFramework.Task.Status status = GameFramework.Task.Status.Running;

        while (status == GameFramework.Task.Status.Running)
        {
            status = t.Execute(UnityEngine.Time.deltaTime);
            yield return null;
        }

        loadingIcon.ShowLoadingLabel = false;
        mv.RequestSavingIcon(false);

        // The task finishing is not enough. The coroutine also waits until
        // HandleRosterUpdateTaskOnResult sets doneWithRosterChecks, and only then calls back.
        while (doneWithRosterChecks == false)
        {
            yield return null;
        }

        if (onFinishCallback != null)
        {
            onFinishCallback();
        }
    }

    // roster update task calls this function when iis roster update happens by download

    public void OnRosterDownloadStart(DownloadFileTask downloadTask)
    {
        // Only shows the downloading popup; the download task itself is not used here.
        DisplayPopUp(PopupTransitionMap.ePopupTransition.RosterDownloading);
    }

    /// <summary>
    /// Start subscribes this to RosterUpdateTask.OnResult. It marks roster checks as done for every
    /// result, then picks the follow-up. UserRefusedUpdate leaves hasUpdatedRoster unchanged,
    /// NoUpdateNeeded and RosterUpdated set it, and the failure results show a popup. For example,
    /// an Error with RosterServerOffline shows the server-offline popup, and any other error shows
    /// the update-failed popup.
    /// </summary>
    public void HandleRosterUpdateTaskOnResult(eRosterUpdateResult result, eRosterUpdateError error, bool isRosterValid, int deviceId, int rosterVersion, bool forceRosterSelection)
    {
        doneWithRosterChecks = true;
        
        switch (result)
        {
            case eRosterUpdateResult.UserRefusedUpdate:
                {
                    // ACCEPT AS IS CASE
                    break;
                }
            case eRosterUpdateResult.NoUpdateNeeded:
                {
                    hasUpdatedRoster = true;
                    break;
                }
            case eRosterUpdateResult.RosterUpdated:
                {
                    hasUpdatedRoster = true;

                    // When selection is not forced, a successful update only flags that a roster
                    // can be downloaded, and no popup is shown.
                    if (forceRosterSelection == false)
                    {
                        RosterUtils.HasDownloadableRoster = true;
                    }
                    else
                    {
                        DisplayPopUp(PopupTransitionMap.ePopupTransition.RosterUpdated, forceRosterSelection);
                    }
                    break;
                }
            case eRosterUpdateResult.IncompatibleRoster:
                {
                    // INCOMPATIBLE ROSTER CASE
                    DisplayPopUp(PopupTransitionMap.ePopupTransition.RosterUpdateFailed, forceRosterSelection);
                    
                    break;
                }
            case eRosterUpdateResult.DownloadCancelled:
                {
                    // DOWNLOAD CANCELLED CASE
                    DisplayPopUp(PopupTransitionMap.ePopupTransition.CancelRosterDownload, forceRosterSelection);
                    break;
                }
            case eRosterUpdateResult.Error:
                {
                    if (error == eRosterUpdateError.RosterServerOffline)
                    {
                        DisplayPopUp(PopupTransitionMap.ePopupTransition.RosterServerOffline, forceRosterSelection);
                    }
                    else
                    {
                        // DOWNLOAD FAIL CASE
                        DisplayPopUp(PopupTransitionMap.ePopupTransition.RosterUpdateFailed, forceRosterSelection);
                    }
                    break;
                }
        }
    }

    /// <summary>
    /// Raises OnDisplayPopup with Device.Invalid as the device. forceRosterSelection defaults to
    /// true when a caller omits it.
    /// </summary>
    public void DisplayPopUp(PopupTransitionMap.ePopupTransition transition, bool forceRosterSelection = true, bool initialRosterCheck = false)
    {
        if (OnDisplayPopup != null)
        {
            OnDisplayPopup(transition, Device.Invalid, forceRosterSelection, initialRosterCheck);
        }
    }
    
    // tell the other player which controller type we are using

    public void SyncControllerInput(Device device)
    {
        // The local device is sent as an int. The peer's RPC_SyncClientServerControllerData casts
        // it back. SendRPC drops the call when not connected.
        int deviceID = (int)device;
        Log.Network("MultiplayerManager.SyncControllerInput: Sending Controller Data to Connected User, Sending Local Controller: " + device);
        SendRPC("RPC_SyncClientServerControllerData", RPCMode.Others, (int)deviceID);
    }

    /// <summary>
    /// Public as well as marked for RPC. It applies the peer's reported device to this side's
    /// NetworkInput.
    /// </summary>
    [RPC]
    public void RPC_SyncClientServerControllerData(int deviceId)
    {
        Log.Network("MultiplayerManager.RPC_SyncClientServerControllerData: Recieved Controller Data from Conneted user, user is using device: " + (Device)deviceId);
        _networkInput.SetInputNamesForNetworkUser(deviceId);
    }

    public void StartRankedMatch(uint userIndex, uint minSr, uint maxSr)
    {
        Log.Network("StartRankedMatch");
        StartCoroutine(StartRankedMatchCoroutine(userIndex, minSr, maxSr));
    }

    /// <summary>
    /// Steps TerminateHostingProcess inline by calling MoveNext and yielding each value. The new
    /// Matching is created only after the previous connections are ended and disposed.
    /// </summary>
    IEnumerator StartRankedMatchCoroutine(uint userIndex, uint minSr, uint maxSr)
    {
        Log.Network("StartRankedMatchCoroutine");
        IEnumerator process = TerminateHostingProcess();
        while (process.MoveNext())
        {
            yield return process.Current;
        }
        matching = new Matching(userIndex, minSr, maxSr, GameVersion, RosterVersion);
    }

    public void StopFriendlyMatch()
    {
        Log.Network("StopFriendlyMatch");
        StartCoroutine(StopFriendlyMatchCoroutine());
    }

    /// <summary>
    /// Clears _checkForArbiterSessionReady before the teardown. HostFriendlyMatchCoroutine sets
    /// that flag instead.
    /// </summary>
    IEnumerator StopFriendlyMatchCoroutine()
    {
        Log.Network("StopFriendlyMatchCoroutine");
        _checkForArbiterSessionReady = false;
        IEnumerator process = TerminateHostingProcess();
        while (process.MoveNext())
        {
            yield return process.Current;
        }
    }

    public void StopRankedMatch()
    {
        Log.Network("StopRankedMatch");
        StartCoroutine(StopRankedMatchCoroutine());
    }

    IEnumerator StopRankedMatchCoroutine()
    {
        Log.Network("StopRankedMatchCoroutine");
        IEnumerator process = TerminateHostingProcess();
        while (process.MoveNext())
        {
            yield return process.Current;
        }
    }

    public void HostFriendlyMatch()
    {
        Log.Network("HostFriendlyMatch");
        StartCoroutine(HostFriendlyMatchCoroutine());
    }

    /// <summary>
    /// The flag is set before the teardown runs. Host is called only after the teardown has
    /// disposed any previous connection, so Host's early return doesn't skip the new one.
    /// </summary>
    IEnumerator HostFriendlyMatchCoroutine()
    {
        Log.Network("HostFriendlyMatchCoroutine");
        _checkForArbiterSessionReady = true;
        IEnumerator process = TerminateHostingProcess();
        while (process.MoveNext())
        {
            yield return process.Current;
        }
        Host((uint)MainUserDevice, false, 0);
    }

    public void HostRankedMatch(uint sr)
    {
        Log.Network("HostRankedMatch");
        StartCoroutine(HostRankedMatchCoroutine(sr));
    }

    /// <summary>
    /// Same sequence as the friendly host, but hosts a ranked match with the given rating. The
    /// rating sent to Server.Init comes from MainPlayerSR, not from sr.
    /// </summary>
    IEnumerator HostRankedMatchCoroutine(uint sr)
    {
        Log.Network("HostRankedMatchCoroutine");
        IEnumerator process = TerminateHostingProcess();
        while (process.MoveNext())
        {
            yield return process.Current;
        }
        Host((uint)MainUserDevice, true, sr);
    }

    /// <summary>
    /// Starts the teardown as a separate coroutine and returns at once. Callers that must wait for
    /// it step TerminateHostingProcess inline instead.
    /// </summary>
    public void StartDestroyConnection()
    {
        Log.Network("MultiplayerManager.StartDestroyConnection");
        _checkForArbiterSessionReady = false;
        StartCoroutine(TerminateHostingProcess());
    }

    /// <summary>
    /// Runs in four phases. It waits until any earlier teardown has finished, waits until the
    /// matching, host and guest objects are idle, ends them, waits until they are idle again, then
    /// disposes them. Each yield return 0 resumes one frame later. leaveParty is passed on to
    /// EndingConnections.
    /// </summary>
    IEnumerator TerminateHostingProcess(bool leaveParty = true)
    {
        Log.Network("TerminateHostingProcess");
        while (_processingStopCoroutine)
        {
            yield return 0;
        }
        _processingStopCoroutine = true;

        // Wait for mim and hosting process to end First

        while (matching != null && !matching.IsIdle() ||
                  HostConnection != null && !HostConnection.IsIdle() ||
                  GuestConnection != null && !GuestConnection.IsIdle())
        {
            yield return 0;
        }

        // End them

        EndingConnections(leaveParty);

        // Wait for them end properly

        while (matching != null && !matching.IsIdle() ||
                  HostConnection != null && !HostConnection.IsIdle() ||
                  GuestConnection != null && !GuestConnection.IsIdle())
        {
            yield return 0;
        }

        Log.Network("We're at the last part of terminating hosting process");

        // Cleanup 

        DisposingConnections();

        _processingStopCoroutine = false;
    }

    /// <summary>
    /// Does nothing while a Server object exists, so a second Host call without a teardown keeps
    /// the first server.
    /// </summary>
    void Host(uint userIndex, bool ranked, uint sr)
    {
        Log.Network("Host");
        if (HostConnection != null)
        {
            return;
        }

        HostConnection = new Server();

        HostConnection.Init(
            _unityPort,
            _proxyPort,
            userIndex,
            ranked,
            MainPlayerSR, 
            GameVersion,
            RosterVersion);
    }

    /// <summary>
    /// Asks each existing matching, host and guest object to end, then clears local network state
    /// through Cleanup and disconnects Unity networking. The objects stay allocated until
    /// DisposingConnections frees them.
    /// </summary>
    public void EndingConnections(bool leaveParty = true)
    {
        Log.Network("EndingConnections");
        if (matching != null)
        {
            matching.End();
        }
        if (HostConnection != null)
        {
            HostConnection.End();
        }
        if (GuestConnection != null)
        {
            GuestConnection.End();
        }
        Cleanup();

        UnityEngine.Network.Disconnect();
    }

    /// <summary>
    /// Nulling the references makes HasConnection and IsRankedGame false, and lets a later Host
    /// call create a new server.
    /// </summary>
    public void DisposingConnections()
    {
        Log.Network("DisposingConnections");
        if (matching != null)
        {
            matching.Dispose();
            matching = null;
        }

        if (HostConnection != null)
        {
            Log.Network("Disposing of HostConnection");
            HostConnection.Dispose();
            HostConnection = null;
            ConnectedSteamID = 0;
            Log.Network("Finished");
        }
        if (GuestConnection != null)
        {
            Log.Network("Disposing of GuestConnection");
            GuestConnection.Dispose();
            GuestConnection = null;
            ConnectedSteamID = 0;
            Log.Network("Finished");
        }
        Log.Network("Disabling Sending");
        DisableSending();
    }
    
    /// <summary>
    /// Resets the invite flags before raising onFailedToJoin, so listeners see a side that can
    /// accept another invite.
    /// </summary>
    public void DispatchOnFailedToJoin(ConnectionError errorCode)
    {
        Log.Network("DispatchOnFailedToJoin errorCode = " + errorCode);
        _inviteInProcess = false;
        _inviteAcceptedOnIIS = false;
        _checkForArbiterSessionReady = false;
        onFailedToJoin(errorCode);
    }

    /// <summary>
    /// Any matchmaking failure triggers a full teardown. The error code is only logged.
    /// </summary>
    public void OnFailedToMatch(int errorCode)
    {
        Log.Network("MultiplayerManager.OnFailedToMatch: " + errorCode);
        StartDestroyConnection();
    }

    /// <summary>
    /// Unity message, sent once the server is listening. An invite now counts as unanswered until a
    /// player connects.
    /// </summary>
    void OnServerInitialized()
    {
        Log.Network("OnServerInitialized");
        HasSentUnansweredInvite = true;
        IsOnlineGame = true;        
        onServerInitialized();
    }

    /// <summary>
    /// Starts a join only while CanJoin is set and the content is not in trial mode. Otherwise the
    /// call is ignored.
    /// </summary>
    public void JoinSession()
    {
        Log.Network("MultiplayerManager.JoinSession()");
        if(CanJoin && GameContentAcessibilityManager.Instance.IsTrialMode == false) {
            StartCoroutine(JoinSessionCoroutine());
        }
    }

    /// <summary>
    /// CanJoin is cleared at once, so repeated JoinSession calls start no further coroutines. It is
    /// restored only when multiplayer is not allowed, and stays false after a permitted join.
    /// </summary>
    IEnumerator JoinSessionCoroutine()
    {
        CanJoin = false;
        while (_processingJoin)
        {
            yield return 0;
        }
        _processingJoin = true;

        // Terminate previous session
        IEnumerator process = TerminateHostingProcess();
        while (process.MoveNext())
        {
            yield return process.Current;
        }

        // Waits for as many frames as needed until a session exists and reports ready.
        while (GlobalData.Instance.Session == null || !GlobalData.Instance.Session.IsReady)
        {
            // ignore invite while session isn't ready
            yield return 0;
        }

        Device deviceFromInvitation = Device.Invalid;

        // Join

        ClearInviteUserIndex();

        bool multiplayerAllowed = false;
        multiplayerAllowed = Core.IsMultiplayerAllowed(deviceFromInvitation);
        if (!multiplayerAllowed)
        {
            _processingJoin = false;
            CanJoin = true;
            yield break;
        }
        _processingJoin = false;
    }

    public bool IsMainUserChangeRequired()
    {
        bool result = false;
        return result;
    }

    public void ClearInviteUserIndex()
    {

    }

    /// <summary>
    /// Passed to RunRosterUpdateTask. With an updated or current roster, the invite continues; any
    /// other result drops the invite and allows a new join.
    /// </summary>
    void RosterUpdateCallback()
    {
        if (hasUpdatedRoster)
        {
            CompleteCommonOnInviteAcceptedFlow();
        }
        else
        {
            _inviteInProcess = false;
            _inviteAcceptedOnIIS = false;
            _checkForArbiterSessionReady = false;
            CanJoin = true;
        }
    }

    /// <summary>
    /// onInviteAccepted is raised on every path, including trial mode and an invalid access
    /// manager.
    /// </summary>
    void CompleteCommonOnInviteAcceptedFlow()
    {
        Log.Network("MultiplayerManager.CompleteCommonOnInviteAcceptedFlow");
        if (GameContentAcessibilityManager.IsValid())
        {
            if (!GameContentAcessibilityManager.Instance.IsTrialMode)
            {
                // With AutoJoin the join starts right away. Without it, the invite is marked in
                // process and CanJoin is set, so a later JoinSession call can start it.
                if (AutoJoin)
                {
                    Log.Network("MultiplayerManager.CompleteCommonOnInviteAcceptedFlow: AutoJoin true");
                    // If the version check fails or the restriction applies, no join starts, and
                    // _inviteInProcess keeps its previous value.
                    if (Core.IsVersionUpdated() && !Core.IsRestrictedByParentalControl(6))
                    {
                        _inviteInProcess = true;    
                        StartCoroutine(JoinSessionCoroutine());
                    }
                }
                else
                {
                    _inviteInProcess = true;
                    CanJoin = true;
                }
            }
            
        }
        else
        {
            _inviteAcceptedOnIIS = false;
            _checkForArbiterSessionReady = false;
            _inviteInProcess = false;
            CanJoin = true;
        }
        
        onInviteAccepted();
    }

    /// <summary>
    /// Both branches look up the menu by tag. Disabling shows the fetching icon, turns off input
    /// and deactivates UI focus, and enabling reverses all three.
    /// </summary>
    public void DisableInputForLoading(bool disable)
    {
        if (disable)
        {
            IndependantMenuView mv = GameObject.FindGameObjectWithTag("UIIndependantMenu").GetComponentInChildren<IndependantMenuView>();
            mv.ShowFetchingLeaderboardIcon(true);
            InputManagerAbstractionLayer.Instance.InputsEnabled = false;
            UIScreenViewMgr.Instance.FocusController.Deactivate();
        }
        else
        {
            IndependantMenuView mv = GameObject.FindGameObjectWithTag("UIIndependantMenu").GetComponentInChildren<IndependantMenuView>();
            mv.ShowFetchingLeaderboardIcon(false);
            InputManagerAbstractionLayer.Instance.InputsEnabled = true;
            UIScreenViewMgr.Instance.FocusController.Activate();
        }
    }

    // this checks if game context is lobby context as a guest

    private bool IsAlreadyInALobbyAsGuest()
    {
        bool retVal = false;
        // Only the friendly-mode and friendly pitcher contexts count as the lobby. Any other
        // context, or being the host, gives false.
        uint currContextUid = BootManager.Instance.GameContextSystem.GetContextMgr<GameFlowContextMgr>().CurrentContextUid;

        // is game context the lobby?
        if (currContextUid == (uint)GameFlowContextMgr.ContextUid.eFriendlyModeContext ||
            currContextUid == (uint)GameFlowContextMgr.ContextUid.eFriendlyChoosePitcherContext)
        {
            retVal = true;
        }

        return (retVal && IsGuest);
    }

    /// <summary>
    /// Input is locked first. OnFailedToConnect unlocks it on a failed connection. The roster
    /// coroutine is started on SimulationDataManager's instance, not on this one, so it runs while
    /// that object stays active.
    /// </summary>
    public void CommonOnInviteAcceptedFlow()
    {
        DisableInputForLoading(true);
        Log.Network("Common on invite accepted trigger with GamePhase: " + GlobalData.Instance.GamePhase);
        // Example: an invite that arrives with GamePhase IN_GAME in an online game sets
        // PendingInvite and clears InviteFromWithinSession.
        if (GlobalData.Instance.GamePhase == eGamePhase.IN_GAME && IsOnlineGame == true)
        {
            PendingInvite = true;
            InviteFromWithinSession = false;
        }
        else if (IsAlreadyInALobbyAsGuest() && IsOnlineGame == true)
        {
            InviteFromWithinSession = true;
            PendingInvite = false;
        }
        else
        {
            InviteFromWithinSession = false;
            PendingInvite = false;
        }

        GlobalData.Instance.GameSetup.RosterDownloadCompletePoupupString = UILocalization.kRosterUpdateResultRosterUpdated;

        SimulationDataManager.Instance.StartCoroutine(RunRosterUpdateTask(RosterUpdateCallback));
    }

    /// <summary>
    /// Start subscribes this to Core.OnInviteAccepted. Accepting an invite means this side did not
    /// create the friendly lobby.
    /// </summary>
    public void OnInviteAccepted()
    {
        GlobalData.Instance.GameSetup.IsFriendlyLobbyCreator = false;
        StartCoroutine(OnInviteAcceptedEnum());
    }

    /// <summary>
    /// Waits one second before starting the shared invite flow.
    /// </summary>
    IEnumerator OnInviteAcceptedEnum()
    {
        yield return new WaitForSeconds(1.0f);
        CommonOnInviteAcceptedFlow();
    }

    /// <summary>
    /// Clearing _processingJoin lets a later JoinSessionCoroutine get past its wait loop.
    /// </summary>
    private void KillJoiningProcess()
    {
        Log.Network("KillJoiningProcess");
        StopCoroutine("JoinSessionCoroutine");
        _processingJoin = false;
    }

    /// <summary>
    /// Passes the request to OnAskPermissionRosterUpdate. The listener reports the user's answer
    /// through userResponseCallback.
    /// </summary>
    public void AskPermissionRosterUpdate(eRosterUpdateReason reason, Action<bool> userResponseCallback)
    {
        OnAskPermissionRosterUpdate(reason, userResponseCallback);
    }

    #region NETWORK EVENT METHODS

    /// <summary>
    /// Unity message, sent on the server when a client connects. A client that connects after the
    /// host has been marked terminating, or with no Server object, is disconnected at once.
    /// </summary>
    void OnPlayerConnected(NetworkPlayer player)
    {
        Log.Network("Player connected from " + player.ipAddress + ":" + player.port);

        // If host is no longer interested in this match because of some events occurred, 
        // Disconnect the new player.

        if ( HostConnection == null || HostConnection.IsTerminating )
        {
            UnityEngine.Network.Disconnect();
            return;
        }

        HasSentUnansweredInvite = false;
        IsOnlineGame = true;
        IsConnected = true;

        // Sending on groups 1 to 5 stays off here. Network.Instantiate below uses group 0, which
        // DisableSending leaves on.
        DisableSending();

        UnityEngine.Network.Instantiate(_multiplayerManagerNVPrefab, Vector3.zero, Quaternion.identity, 0);
        HostConnection.Start();

        onPlayerConnected();
    }

    /// <summary>
    /// Records the networked instance so the disconnect handlers can destroy it.
    /// </summary>
    public void SetManagerNV(GameObject instance)
    {
        Log.Network("SetManagerNV");
        _multiplayerManagerNVPrefabInstance = instance;
    }

    /// <summary>
    /// IsConnected is cleared before teardown starts. A repeated disconnect callback then returns
    /// early, and SendRPC stops sending. RemoveRPCs drops the buffered calls from that player.
    /// </summary>
    void OnPlayerDisconnected(NetworkPlayer player)
    {
        Log.Network("OnPlayerDisconnected " + this);

        if ( !IsConnected )
        {
            return;
        }
        IsConnected = false;

        StartDestroyConnection();
        UnityEngine.Network.RemoveRPCs(player);
        if( _multiplayerManagerNVPrefabInstance != null )
        {
            UnityEngine.Network.Destroy( _multiplayerManagerNVPrefabInstance );
        }
        onDisconnected();
    }

    /// <summary>
    /// Unity message, sent on the client once connected. It clears the invite state and starts the
    /// guest connection.
    /// </summary>
    void OnConnectedToServer()
    {
        Log.Network("OnConnectedToServer " + this);
        HasSentUnansweredInvite = false;
        _inviteAcceptedOnIIS = false;
        IsOnlineGame = true;
        IsConnected = true;
        _inviteInProcess = false;
        
        DisableSending();

        GuestConnection.Start();

        onConnectedToServer();
    }

    /// <summary>
    /// Same guard and teardown as OnPlayerDisconnected, but with no RPC removal.
    /// </summary>
    void OnDisconnectedFromServer( NetworkDisconnection info )
    {
        Log.Network( "OnDisconnectedFromServer info = " + info + " is connected?: " + IsConnected );
        if ( !IsConnected )
        {
            return;
        }
        IsConnected = false;

        StartDestroyConnection();

        if( _multiplayerManagerNVPrefabInstance != null )
        {
            UnityEngine.Network.Destroy( _multiplayerManagerNVPrefabInstance );
        }
        onDisconnected();
    }

    /// <summary>
    /// Resets the invite flags, tears down, unlocks the input that CommonOnInviteAcceptedFlow
    /// locked, and then raises the static event with the error converted to the game's own type.
    /// </summary>
    void OnFailedToConnect(NetworkConnectionError e)
    {
        Log.Network("OnFailedToConnect: " + e);
        _inviteInProcess = false;
        _inviteAcceptedOnIIS = false;
        _checkForArbiterSessionReady = false;
        IsConnected = false;

        StartDestroyConnection();

        MultiplayerManager.Instance.DisableInputForLoading(false);

        // Send as event
        onFailedToConnect(e.AsGameConnectionError());
    }
    #endregion

    #region DEBUG MENU CALLBACKS
    [DebugMenuInvoke("Join")]
    void DebugMenuJoin()
    {
    }

    /// <summary>
    /// Starts a friendly host through the normal coroutine, including the teardown of any previous
    /// session.
    /// </summary>
    [DebugMenuInvoke("Host")]
    void DebugMenuHost()
    {
        Debug.Log("Debug Host");
        HostFriendlyMatch();
    }

    /// <summary>
    /// Uses user index 0 and the full rating range from SkillRatingCalculator.
    /// </summary>
    [DebugMenuInvoke("Ranked Match")]
    void DebugMenuRankedMatch()
    {
        StartRankedMatch(0, (uint)SkillRatingCalculator.kMinSR, (uint)SkillRatingCalculator.kMaxSR);
    }

    /// <summary>
    /// Resets the debug rating to the initial value that Host will send.
    /// </summary>
    [DebugMenuInvoke("Set SR to Default")]
    void DebugMenuSetDefaultSR()
    {
        MainPlayerSR = (uint)SkillRatingCalculator.kInitialSR;
    }

    [DebugMenuInvoke("Show opponent gamer card")]
    void ShowOpponentGamerCard()
    {
        ShowGamerCard(Device.UnityInputDevice1);
    }

    /// <summary>
    /// Flips RPCManager's Enabled flag each time it is invoked.
    /// </summary>
    [DebugMenuInvoke("Toggle enable RPCs")]
    void ToggleEnableRPCs()
    {
        ManagerSingleton<RPCManager>.Instance.Enabled = !ManagerSingleton<RPCManager>.Instance.Enabled;
    }
    
    public void ShowGamerCard(Device device)
    {
    }

    #endregion

    #region RPC
    /// <summary>
    /// Adopts the view ids sent by the peer. The game, camera and audio ids are applied only to
    /// managers that exist at that moment. The state-sync id is always applied, tagged with the
    /// SetStateSyncID barrier id.
    /// </summary>
    [RPC]
    private void RPC_SetNetworkViewIDs(
        NetworkViewID gameViewID,
        NetworkViewID cameraViewID,
        NetworkViewID audioViewID,
        NetworkViewID stateSyncViewID)
    {
        if (BallGameModel.IsValid())
        {
            BallGameModel.Instance.SetNetworkViewID(gameViewID);
        }

        if (CameraManager.IsValid())
        {
            CameraManager.Instance.SetNetworkViewID(cameraViewID);
        }

        if (AudioScripts.IsValid())
        {
            AudioScripts.Instance.SetNetworkViewID(audioViewID);
        }


        StateSyncNetworkView.SetNetworkViewID(stateSyncViewID, BarrierId.SetStateSyncID);
    }

    /// <summary>
    /// Applies the peer's input-sync id, tagged with the SetInputSyncID barrier id.
    /// </summary>
    [RPC]
    private void RPC_SetIntputSyncViewID(NetworkViewID inputSyncViewID)
    { 
        InputSyncNetworkView.SetNetworkViewID(inputSyncViewID, BarrierId.SetInputSyncID);
    }

    /// <summary>
    /// Stores the host's fly-ball indicator setting in this side's game setup.
    /// </summary>
    [RPC]
    private void RPC_SetHostFlyBallIndicatorSetting(bool flyBallIndicatorOn)
    {
        GlobalData.Instance.GameSetup.HostFlyBallIndicatorSetting = flyBallIndicatorOn;
    }

    #endregion

    /// <summary>
    /// Turns off groups 1 to 5 (Game through InputSync) and leaves Default (0) enabled.
    /// </summary>
    public void DisableSending()
    {
        Log.Network("DisableSending");

        UnityEngine.Network.SetSendingEnabled(1, false);
        UnityEngine.Network.SetSendingEnabled(2, false);
        UnityEngine.Network.SetSendingEnabled(3, false);
        UnityEngine.Network.SetSendingEnabled(4, false);
        UnityEngine.Network.SetSendingEnabled(5, false);
    }

    /// <summary>
    /// Reverses RPC_SetNetworkViewIDs: each view id goes back to unassigned, including this
    /// object's own NetworkView. It also clears IsConnected and the unanswered-invite flag.
    /// IsOnlineGame is left unchanged.
    /// </summary>
    void Cleanup()
    {
        Log.Network("Cleanup");
        DisableSending();

        IsConnected = false;
        HasSentUnansweredInvite = false;

        if (BallGameModel.IsValid())
        {
            BallGameModel.Instance.UnsetNetworkViewID();
        }

        if (CameraManager.IsValid())
        {
            CameraManager.Instance.UnsetNetworkViewID();
        }

        if (AudioScripts.IsValid())
        {
            AudioScripts.Instance.UnsetNetworkViewID();
        }

        StateSyncNetworkView.SetNetworkViewID(NetworkViewID.unassigned, BarrierId.UnsetStateSyncID);
        InputSyncNetworkView.SetNetworkViewID(NetworkViewID.unassigned, BarrierId.UnsetInputSyncID);
        GetComponent<NetworkView>().viewID = NetworkViewID.unassigned;
    }

    /// <summary>
    /// The only reset of IsOnlineGame apart from the session ending.
    /// </summary>
    public void ResetOnlineGameFlag()
    {
        Log.Network("ResetOnlineGameFlag");
        IsOnlineGame = false;
    }

    #region SESSION EVENT HANDLERS
    /// <summary>
    /// Only the main user's device is kept. Other users added to the session are ignored.
    /// </summary>
    void OnAddNewUser(User user, bool isMainUser)
    {
        Log.Network("OnAddNewUser");
        if (isMainUser)
        {
            MainUserDevice = (int)user.Device;
        }
    }
    /// <summary>
    /// Returns to the no-main-user state, which stops the per-frame sign-in check.
    /// </summary>
    void OnSessionEnded()
    {
        Log.Network("OnSessionEnded");
        IsOnlineGame = false;
        MainUserDevice = -1;
    }
    #endregion

    /// <summary>
    /// Marks the game as online as soon as an invite goes out, before any peer connects.
    /// </summary>
    public void OnInviteSent()
    {
        Log.Network("OnInviteSent");
        IsOnlineGame = true;
    }
    /// <summary>
    /// The value starts as false. The first frame the main user reports signed in raises
    /// OnMainUserSignedInOnline(true). A later sign-out flips it back, starts teardown and raises
    /// the event with false. Frames with no change do nothing.
    /// </summary>
    void CheckForMainUserSignedInOnline()
    {
        if (MainUserDevice != -1)
        {
            bool result = Core.IsUserSignedIn((uint)MainUserDevice, true);
            if (result != IsMainUserSignedInOnline)
            {
                IsMainUserSignedInOnline = result;
                if (!IsMainUserSignedInOnline)
                {
                    StartDestroyConnection();
                }

                OnMainUserSignedInOnline(result);
            }
        }
    }

    /// <summary>
    /// Only logs and raises onHostConnected.
    /// </summary>
    public void OnHostSucceeded()
    {
        Log.Network("OnHostSucceeded");
        onHostConnected();
    }

    /// <summary>
    /// The code is logged in decimal and in hex; for example, 255 is logged as "255 0xFF". The
    /// server object is disposed right away, and no teardown coroutine is run.
    /// </summary>
    public void OnHostFailed(uint errorCode)
    {
        Log.Network("OnHostFailed errorCode = " + errorCode + " 0x" + errorCode.ToString("X"));
        if (HostConnection != null)
        {
            HostConnection.Dispose();
            HostConnection = null;
        }
        
        onHostFailed();
    }

    /// <summary>
    /// Goes through RPCManager with this object's NetworkView and the MultiplayerManager RPC type.
    /// While IsConnected is false the call is dropped, and only the log line remains.
    /// </summary>
    public void SendRPC(string name, RPCMode mode, params object [] args)
    {
        Log.Network( "SendRPC: " + name );
        if( IsConnected )
        {
            ManagerSingleton<RPCManager>.Instance.SendRPC(GetComponent<NetworkView>(),
                eRPCType.MultiplayerManager,  name, mode, args);
        }
    }

    /// <summary>
    /// OnPlayerConnected checks this flag and disconnects any client that connects after it is set.
    /// </summary>
    public void SetHostTerminating()
    {
        Log.Network("MultiplayerManager.SetHostTerminating()");
        if (HostConnection != null)
        {
            Log.Network("HostConnection.IsTerminating = true");
            HostConnection.IsTerminating = true;
        }
    }

    #region CHOOSE PITCHER RPCs

    /// <summary>
    /// Every ChoosePitcher RPC checks this first. Calls that arrive while the pitcher screen
    /// doesn't exist are logged and dropped.
    /// </summary>
    private bool ValidateChoosePitcherViewInstance()
    {
        if (UIScreenFactory.ChoosePitcherViewInstance == null)
        {
            Log.Network("ChoosePitcherViewInstance is null!");
            return false;
        }

        return true;
    }

    [RPC]
    private void RPC_ChoosePitcher_ItemSelected(bool forceDefault)
    {
        Log.Network("RPC_ChoosePitcher_ItemSelected called with forceDefault = " + forceDefault);
        if (ValidateChoosePitcherViewInstance())
        {
            UIScreenFactory.ChoosePitcherViewInstance.OnlineOpponentItemSelected(forceDefault);
        }
    }

    [RPC]
    private void RPC_ChoosePitcher_ScrollNext()
    {
        Log.Network("RPC_ChoosePitcher_ScrollNext called");
        if (ValidateChoosePitcherViewInstance())
        {
            UIScreenFactory.ChoosePitcherViewInstance.OnlineOpponentScrollNext();
        }
    }

    [RPC]
    private void RPC_ChoosePitcher_ScrollPrev()
    {
        Log.Network("RPC_ChoosePitcher_ScrollPrev called");
        if (ValidateChoosePitcherViewInstance())
        {
            UIScreenFactory.ChoosePitcherViewInstance.OnlineOpponentScrollPrev();
        }
    }

    [RPC]
    private void RPC_ChoosePitcher_ItemFocused(int highlightedIndex)
    {
        Log.Network("RPC_ChoosePitcher_ItemFocused called with parameters (" + 
            highlightedIndex + ")");
        if (ValidateChoosePitcherViewInstance())
        {
            UIScreenFactory.ChoosePitcherViewInstance.OnlineOpponentItemFocused(highlightedIndex);
        }
    }

    [RPC]
    private void RPC_ChoosePitcher_BackPressed()
    {
        Log.Network("RPC_ChoosePitcher_BackPressed called");
        if (ValidateChoosePitcherViewInstance())
        {
            UIScreenFactory.ChoosePitcherViewInstance.OnlineOpponentBackPressed();
        }
    }

    [RPC]
    private void RPC_ChoosePitcher_UpdateRankedTimer(int secondsRemaining)
    {
        Log.Network("RPC_ChoosePitcher_UpdateRankedTimer called with parameters (" + secondsRemaining + ")");
        if (ValidateChoosePitcherViewInstance())
        {
            UIScreenFactory.ChoosePitcherViewInstance.SetRankedTimerValue(secondsRemaining);
        }
    }

    [RPC]
    private void RPC_ChoosePitcher_RankedTimerFinished()
    {
        Log.Network("RPC_ChoosePitcher_RankedTimerFinished called");
        if (ValidateChoosePitcherViewInstance())
        {
            UIScreenFactory.ChoosePitcherViewInstance.OnRankedTimerFinished();
        }
    }

    /// <summary>
    /// Both strings are passed to the view unparsed.
    /// </summary>
    [RPC]
    private void RPC_ChoosePitcher_UpdateOpponentRosterData(string positions, string playerIds)
    {
        Log.Network("RPC_ChoosePitcher_UpdateOpponentRosterData called with (" + positions + ", " + playerIds + ")");
        if (ValidateChoosePitcherViewInstance())
        {
            UIScreenFactory.ChoosePitcherViewInstance.UpdateOpponentRosterData(positions, playerIds);
        }
    }


    /// <summary>
    /// terminatedByHost is passed on so the view can choose the popup for whichever side ended the
    /// session.
    /// </summary>
    [RPC]
    private void RPC_ChoosePitcher_DisplayPopupSessionTerminated(bool terminatedByHost)
    {
        Log.Network("RPC_ChoosePitcher_DisplayPopupSessionTerminated called with terminatedByHost = " + terminatedByHost);
        if (ValidateChoosePitcherViewInstance())
        {
            UIScreenFactory.ChoosePitcherViewInstance.DisplayPopupSessionTerminated(terminatedByHost);
        }
    }

    [RPC]
    private void RPC_ChoosePitcherRostersInited()
    {
        Log.Network("RPC_ChoosePitcherRostersInited called");
        if (ValidateChoosePitcherViewInstance())
        {
            UIScreenFactory.ChoosePitcherViewInstance.OpponentRostersInited();
        }
    }

    #endregion

    #region LOADING RPCs
    /// <summary>
    /// The gamer tag is set with a null avatar. The int is cast to PlayingUser.
    /// </summary>
    [RPC]
    private void RPC_Loading_SetOpponentGamerTag( int opponentPlayingUserId, string name ) {
        Log.UI("RPC_Loading_SetOpponentGamerTag call");
        
        Texture2D avatar = null;
        UIScreenFactory.LoadingViewInstance.SetPlayerGamerTag((PlayingUser)opponentPlayingUserId, name, avatar);
    }
    #endregion

    #region MODIFY LINEUP RPCs

    /// <summary>
    /// Every ModifyLineup RPC checks this first. Calls that arrive while the lineup screen doesn't
    /// exist are logged and dropped.
    /// </summary>
    private bool ValidateModifyLineupViewInstance()
    {
        if (UIScreenFactory.ModifyLineupViewInstance == null)
        {
            Log.Network("ModifyLineupViewInstance is null!");
            return false;
        }

        return true;
    }

    [RPC]
    private void RPC_ModifyLineup_ItemSelected()
    {
        Log.Network("RPC_ModifyLineup_ItemSelected called");
        if (ValidateModifyLineupViewInstance())
        {
            UIScreenFactory.ModifyLineupViewInstance.SelectItemForOnlineOpponent();
        }
    }

    [RPC]
    private void RPC_ModifyLineup_FieldingSwap()
    {
        Log.Network("RPC_ModifyLineup_FieldingSwap called");
        if (ValidateModifyLineupViewInstance())
        {
            UIScreenFactory.ModifyLineupViewInstance.FieldingSwapForOnlineOpponent();
        }
    }

    [RPC]
    private void RPC_ModifyLineup_ScrollBench(int direction)
    {
        Log.Network("RPC_ModifyLineup_ScrollBench called with parameters (" + direction + ")");
        if (ValidateModifyLineupViewInstance())
        {
            UIScreenFactory.ModifyLineupViewInstance.ScrollBenchForOnlineOpponent(direction);
        }
    }

    [RPC]
    private void RPC_ModifyLineup_ItemFocused(int highlightedIndex)
    {
        Log.Network("RPC_ModifyLineup_ItemFocused called with parameters (" + highlightedIndex + ")");
        if (ValidateModifyLineupViewInstance())
        {
            UIScreenFactory.ModifyLineupViewInstance.FocusItemForOnlineOpponent(highlightedIndex);
        }
    }

    [RPC]
    private void RPC_ModifyLineup_BackPressed()
    {
        Log.Network("RPC_ModifyLineup_BackPressed called");
        if (ValidateModifyLineupViewInstance())
        {
            UIScreenFactory.ModifyLineupViewInstance.HandleBackPressForOnlineOpponent();
        }
    }

    [RPC]
    private void RPC_ModifyLineup_SetSideReady()
    {
        Log.Network("RPC_ModifyLineup_SetSideReady called");
        if (ValidateModifyLineupViewInstance())
        {
            UIScreenFactory.ModifyLineupViewInstance.SetSideReadyForOnlineOpponent();
        }        
    }

    [RPC]
    private void RPC_ModifyLineup_UpdateRankedTimer(int secondsRemaining)
    {
        Log.Network("RPC_ModifyLineup_UpdateRankedTimer called");
        if (ValidateModifyLineupViewInstance())
        {
            UIScreenFactory.ModifyLineupViewInstance.SetRankedTimerValue(secondsRemaining);
        }
    }

    [RPC]
    private void RPC_ModifyLineup_RankedTimerFinished()
    {
        Log.Network("RPC_ModifyLineup_RankedTimerFinished called");
        if (ValidateModifyLineupViewInstance())
        {
            UIScreenFactory.ModifyLineupViewInstance.OnRankedTimerFinished();
        }
    }

    [RPC]
    private void RPC_ModifyLineup_DisplayPopupSessionTerminated(bool terminatedByHost)
    {
        Log.Network("RPC_ModifyLineup_DisplayPopupSessionTerminated called with terminatedByHost = " + terminatedByHost);
        if (ValidateModifyLineupViewInstance())
        {
            UIScreenFactory.ModifyLineupViewInstance.DisplayPopupSessionTerminated(terminatedByHost);
        }
    }

    /// <summary>
    /// Unlike the other lineup handlers, this one logs nothing before advancing the view.
    /// </summary>
    [RPC]
    private void RPC_ModifyLineup_Advance()
    {
        if (ValidateModifyLineupViewInstance())
        {
            UIScreenFactory.ModifyLineupViewInstance.Advance();
        }
    }
    #endregion

    #region PLAYER SUBSTITUTION RPCs
    /// <summary>
    /// Applies the opponent's focus under Device.LocalUserCount as the device.
    /// </summary>
    [RPC]
    private void RPC_PlayerSubstitution_SetFriendlyOpponentFocus(int playerIndex)
    {
        Log.UI("RPC_PlayerSubstitution_SetFriendlyOpponentFocus");
        UIScreenFactory.PlayerSubstitutionViewInstance.SetFriendlyOpponentFocus(Device.LocalUserCount, playerIndex);
    }

    [RPC]
    private void RPC_PlayerSubstitution_SetFriendlyOpponentSelection(int playerIndex)
    {
        Log.UI("RPC_PlayerSubstitution_SetFriendlyOpponentSelection");
        UIScreenFactory.PlayerSubstitutionViewInstance.SetFriendlyOpponentSelection(Device.LocalUserCount, playerIndex);
    }

    /// <summary>
    /// With goToPauseMenu, both skip flags are set before the menu closes, so the move into the
    /// pause menu doesn't wait on a barrier.
    /// </summary>
    [RPC]
    private void RPC_PlayerSubstitution_CloseFriendlyOpponentPlayerSubstitutionMenu(bool goToPauseMenu)
    {
        Log.UI("RPC_PlayerSubstitution_CloseFriendlyOpponentPlayerSubstitutionMenu");
        if (goToPauseMenu)
        {
            PauseComponent.SkipPauseEntryBarrier = true;

            UIScreenFactory.PlayerSubstitutionViewInstance.SkipMultiplayerBarriers = true;
            UIScreenFactory.PlayerSubstitutionViewInstance.CloseFriendlyOpponentPlayerSubstitutionMenu(Device.LocalUserCount, true);
        }
        else
        {
            UIScreenFactory.PlayerSubstitutionViewInstance.CloseFriendlyOpponentPlayerSubstitutionMenu(Device.LocalUserCount, false);
        }
    }

    /// <summary>
    /// Raises the same opponent-quit event as RPC_PauseMenuComponent_OpponentLeft.
    /// </summary>
    [RPC]
    private void RPC_PlayerSubstitution_OpponentLeft()
    {
        onOpponentQuitGame();
    }
    #endregion

    #region TEAM SELECTION RPCs

    /// <summary>
    /// Every TeamSelection RPC checks this first. Calls that arrive while the team-selection screen
    /// doesn't exist are logged and dropped.
    /// </summary>
    private bool ValidateTeamSelectionViewInstance()
    {
        if (UIScreenFactory.TeamSelectionViewInstance == null)
        {
            Log.Network("TeamSelectionViewInstance is null!");
            return false;
        }

        return true;
    }

    [RPC]
    private void RPC_TeamSelection_SetFriendOpponentInningChange(int inningCount)
    {
        Log.Network("RPC_TeamSelection_SetFriendOpponentInningChange called with inningCount = " + inningCount);
        if (ValidateTeamSelectionViewInstance())
        {
            UIScreenFactory.TeamSelectionViewInstance._SetFriendOpponentInningChange(inningCount);
        }
    }

    /// <summary>
    /// isInitialCall is passed through unchanged, next to which side the friend plays.
    /// </summary>
    [RPC]
    private void RPC_TeamSelection_SetFriendOpponentTeamSideChange(bool isFriendHome, bool isInitialCall)
    {
        Log.Network("RPC_TeamSelection_SetFriendOpponentTeamSideChange called with isFriendHome = " + isFriendHome);
        if (ValidateTeamSelectionViewInstance())
        {
            UIScreenFactory.TeamSelectionViewInstance._SetFriendOpponentTeamSideChange(isFriendHome, isInitialCall);
        }
    }

    [RPC]
    private void RPC_TeamSelection_SetFriendRosterType(int rosterType)
    {
        Log.Network("RPC_TeamSelection_SetFriendRosterType called with rosterType = " + rosterType);
        if (ValidateTeamSelectionViewInstance())
        {
            UIScreenFactory.TeamSelectionViewInstance._SetFriendRosterType(rosterType);
        }
    }

    /// <summary>
    /// The log casts the id to TeamSelectionView.PlayerState, but the view receives the raw int.
    /// </summary>
    [RPC]
    private void RPC_TeamSelection_SetFriendOpponentState(int newPlayerStateId, bool animate)
    {
        Log.Network("RPC_TeamSelection_SetFriendOpponentState called: new state = " + 
            (TeamSelectionView.PlayerState)newPlayerStateId);
        if (ValidateTeamSelectionViewInstance())
        {
            UIScreenFactory.TeamSelectionViewInstance._SetFriendOpponentState(newPlayerStateId, animate);
        }
    }

    [RPC]
    private void RPC_TeamSelection_InitFriendOpponentTeamSide(int teamId)
    {
        Log.Network("RPC_TeamSelection_InitFriendOpponentTeamSide called with teamId = " + teamId);
        if (ValidateTeamSelectionViewInstance())
        {
            UIScreenFactory.TeamSelectionViewInstance._InitFriendOpponentTeamSide(teamId);
        }
    }

    [RPC]
    private void RPC_TeamSelection_SetFriendOpponentTeamFocus(int teamId)
    {
        Log.Network("RPC_TeamSelection_SetFriendOpponentTeamFocus called with teamId = " + teamId);
        if (ValidateTeamSelectionViewInstance())
        {
            UIScreenFactory.TeamSelectionViewInstance._SetFriendOpponentTeamFocus(teamId);
        }
    }

    [RPC]
    private void RPC_TeamSelection_SetFriendOpponentTeamSelection(int teamId)
    {
        Log.Network("RPC_TeamSelection_SetFriendOpponentTeamSelection called with teamId = " + teamId);
        if (ValidateTeamSelectionViewInstance())
        {
            UIScreenFactory.TeamSelectionViewInstance._SetFriendOpponentTeamSelection(teamId);
        }
    }

    [RPC]
    private void RPC_TeamSelection_SetFriendOpponentUniformSelection(int uniformId)
    {
        Log.Network("RPC_TeamSelection_SetFriendOpponentUniformSelection called with uniformId = " + uniformId);
        if (ValidateTeamSelectionViewInstance())
        {
            UIScreenFactory.TeamSelectionViewInstance._SetFriendOpponentUniformSelection(uniformId);
        }
    }


    /// <summary>
    /// Sets the ranked opponent's team, name and uniform in one call.
    /// </summary>
    [RPC]
    private void RPC_TeamSelection_SetRankedOpponentTeamSelection(int teamId, string name, int uniformIndex)
    {
        Log.Network("RPC_TeamSelection_SetRankedOpponentTeamSelection called");
        if (ValidateTeamSelectionViewInstance())
        {
            UIScreenFactory.TeamSelectionViewInstance._SetRankedOpponentTeamSelection(teamId, name, uniformIndex);
        }
    }

    [RPC]
    private void RPC_TeamSelection_DisplayPopupFriendlySessionTerminated(bool terminatedByHost)
    {
        Log.Network("RPC_TeamSelection_DisplayPopupFriendlySessionTerminated called with terminatedByHost = " + terminatedByHost);

        if (ValidateTeamSelectionViewInstance())
        {
            UIScreenFactory.TeamSelectionViewInstance._DisplayPopupFriendlySessionTerminated(terminatedByHost);
        }
    }

    [RPC]
    private void RPC_TeamSelection_SetFriendOpponentGamerTag(string name)
    {
        Log.Network("RPC_TeamSelection_SetFriendOpponentGamerTag called with name = " + name);
        if (ValidateTeamSelectionViewInstance())
        {
            UIScreenFactory.TeamSelectionViewInstance._SetFriendOpponentGamerTag(name);
        }
    }

    /// <summary>
    /// RPC_TeamSelection_ReadyToSync_Remote and RPC_TeamSelection_ReadyToSync_Ack forward the
    /// peer's ready signal and its acknowledgement to the view.
    /// </summary>
    [RPC]
    private void RPC_TeamSelection_ReadyToSync_Remote()
    {
        Log.Network("RPC_TeamSelection_ReadyToSync_Remote called");
        if (ValidateTeamSelectionViewInstance())
        {
            UIScreenFactory.TeamSelectionViewInstance._ReadyToSyncRemote();
        }
    }

    [RPC]
    private void RPC_TeamSelection_ReadyToSync_Ack()
    {
        Log.Network("RPC_TeamSelection_ReadyToSync_Ack called");
        if (ValidateTeamSelectionViewInstance())
        {
            UIScreenFactory.TeamSelectionViewInstance._ReadyToSyncAck();
        }
    }

    /// <summary>
    /// The friendly game options arrive as separate values and reach the view unchanged.
    /// </summary>
    [RPC]
    private void RPC_TeamSelection_UpdateGameOptions(int rosterSize, int numInnings, bool useMercyRule, bool isDayGame)
    {
        Log.Network("RPC_TeamSelection_UpdateGameOptions called with rosterSize = " + rosterSize + ", numInnings = " + numInnings + 
            ", useMercyRule = " + useMercyRule + ", isDayGame = " + isDayGame);
        if (ValidateTeamSelectionViewInstance())
        {
            UIScreenFactory.TeamSelectionViewInstance._UpdateFriendlyGameSettings(rosterSize, numInnings, useMercyRule, isDayGame);
        }
    }

    [RPC]
    private void RPC_TeamSelection_OnlineSynced()
    {
        Log.Network("RPC_TeamSelection_OnlineSynced called");
        if (ValidateTeamSelectionViewInstance())
        {
            UIScreenFactory.TeamSelectionViewInstance._OnlineSynced();
        }        
    }

    /// <summary>
    /// Applies the peer's settings to the session user found for Device.LocalUserCount. Each int is
    /// cast to its enum, and the user is looked up once per field.
    /// </summary>
    [RPC]
    private void RPC_UpdateSettings(int fieldingControlType, int ballHeightIndicator, int cpuDifficulty)
    {
        Log.Network("RPC_UpdateSettings called");
        GlobalData.Instance.Session.FindUser(Device.LocalUserCount).Options.FieldingControlType = (eFielderControlType)fieldingControlType;
        GlobalData.Instance.Session.FindUser(Device.LocalUserCount).Options.BallHeightIndicator = (eBallHeightIndicator)ballHeightIndicator;
        GlobalData.Instance.Session.FindUser(Device.LocalUserCount).Options.CpuDifficulty = (eAiDifficulty)cpuDifficulty;
    }

    #endregion
}
