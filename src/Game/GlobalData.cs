using UnityEngine;
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using System.IO;

using Facebook.Unity;

using GameFramework.debug;

namespace Game
{
/// <summary>
/// Scene-wide state holder; created in Awake and kept across scene loads, so its fields outlive any
/// one menu or match.
/// </summary>
public class GlobalData : ManagerSingleton<GlobalData>
{
    public const string BuildVersion = "DEPRECATED";

    
    public static RuntimePlatform Platform;
	
	public const int kClassicRosterSize = 16;
	public const int kFullRosterSize = 25;
	public const int kDefaultRosterSize = kFullRosterSize;
	public const int kTeamCount = (int)eTeam.NormalTeamCount;


    // File container with all the xml configuration that comes from the push w/ no download tables
    [SerializeField]
    ConfigurationFileContainer _configFileContainer;

    public ConfigurationFile RosterUpdateSettings
    {
        get
        {
            return _configFileContainer.Config;
        }
    }

    // Assets that are needed from content dlc that are platform specific
    [SerializeField]
    AssetBundleListing _platformSpecificPrefabs;
    public AssetBundleListing PlatformSpecificPrefabs
    {
        get { return _platformSpecificPrefabs; }
        set { _platformSpecificPrefabs = value; }
    }

    [SerializeField]
    GameRevision _gameRevisionInfo;

    //-------------------------------------------------
	public GameRevision GameRevisionInfo
    {
        get { return _gameRevisionInfo; }
    }

    [SerializeField]
    Version _saveVersion;

    //-------------------------------------------------
    public Version SaveVersion
    {
        get { return _saveVersion; }
    }

    [SerializeField]
    int _gameVersion;

    //-------------------------------------------------
    public int GameVersion
    {
        get { return _gameVersion; }
    }


    [SerializeField]
    BootVideos _bootVideos;

    //-------------------------------------------------
    public BootVideos BootVideos
    {
        get { return _bootVideos; }
    }

    [SerializeField]
    GlobalPopup _globalPopup;

    //-------------------------------------------------
    public GlobalPopup GlobalPopup
    {
        get { return _globalPopup; }
    }

    /// <summary>
    /// Only used outside Franchise and Postseason; it is not saved with the session.
    /// </summary>
    private int _exhibitionRosterSize = kFullRosterSize;

    /// <summary>
    /// number of player per team
    /// </summary>
    public int  kTempPlayerCount = 10;
    //-------------------------------------------------
    public int RosterSize
    {
        get
        {
            // Franchise and Postseason store roster size on the active season so it is saved with
            // that season; every other mode uses the local exhibition value, which starts at
            // kFullRosterSize.
            if (GameSetup.GameMode == eGameMode.Franchise || GameSetup.GameMode == eGameMode.Postseason)
                return Session.MainUser.GameProgress.ActiveSeason.RosterSize;
            else
                return _exhibitionRosterSize;
        }
        set
        {
            // Setter follows the same mode split as the getter, so changing the mode between a set
            // and a get reads a different store.
            if (GameSetup.GameMode == eGameMode.Franchise || GameSetup.GameMode == eGameMode.Postseason)
            {
                Session.MainUser.GameProgress.ActiveSeason.RosterSize = (int)value;
            }
            else
            {
                _exhibitionRosterSize = (int)value;
            }
        }
    }

    /// <summary>
    /// Get current user team
    /// </summary>
    public eTeam userTeam = eTeam.None;
    public bool IsVideoPlaying = false;
    public bool HasPlayedIntroSequence = false;

    /// <summary>
    /// Get the currrent state that is being played
    /// </summary>
    public eGamePhase GamePhase = eGamePhase.BOOT_FLOW;
    public bool ModifiedRoster = false;

    //-------------------------------------------------
    public eTeam UserTeam
    {
        get { return userTeam; }
    }
    
    [SerializeField]
    SimDataContext _simDataContext; 

    //-------------------------------------------------
    public SimDataContext SimDataContext
    {
        get { return _simDataContext; }
    }

    [SerializeField]
    UIConstants _uiConstantsAsset;

    //-------------------------------------------------
    public UIConstants UiConstantsAsset
    {
        get { return _uiConstantsAsset; }
    }


    /// <summary>
    /// High level class for all of the local state data.
    /// </summary>
    Session _session;

    //-------------------------------------------------
    public Session Session
    {
        get { return _session; }
    }


    /// <summary>
    /// Back key pressed and user signed out
    /// </summary>
    bool _signedOutOfProfile;
    
    //-------------------------------------------------
    public bool SignedOutOfProfile
    {
        get { return _signedOutOfProfile; }
        set { _signedOutOfProfile = value; }
    }

    private bool _shouldCreateSeasonData = false;

    //-------------------------------------------------
    public bool ShouldCreateSeasonData
    {
        get { return _shouldCreateSeasonData; }
        set { _shouldCreateSeasonData = value; }
    }

    private bool _shouldCreatePostSeasonData = false;
    public bool ShouldCreatePostSeasonData
    {
        get { return _shouldCreatePostSeasonData; }
        set { _shouldCreatePostSeasonData = value; }
    }


    GameSetup _gameSetup;

    //-------------------------------------------------
    public GameSetup GameSetup
    {
        get { return _gameSetup; }
    }

    /// <summary>
    /// Used for storing in game statistics after the game has finished
    /// </summary>
    [NonSerialized] public GameStatistic LastGameStatistics = new GameStatistic();

    /// <summary>
    /// Used to anyone unlocked the all star american team
    /// </summary>
    [NonSerialized]
    public bool AllStarAmericanTeamLocked = false;

    /// <summary>
    /// Used to anyone unlocked the all star national team
    /// </summary>
    [NonSerialized]
    public bool AllStarNationalTeamLocked = false;

    /// <summary>
    /// Used to check if anyone unlocked all teamcolors in All Stars
    /// </summary>
    public bool IsAllUniformUnlocked = false;

    /// <summary>
    /// used to check if the user has pressed 'play again' on the end game screen.
    /// </summary>
    bool _hasReceivedOutgameInvite = false;

    public static readonly int kDefaultMaxPlayersPerTeam = 55;

    /// <summary>
    /// Invite was accepted when the player was in the game
    /// </summary>
    bool _inviteWasAcceptedWhileInGame = false;

    /// <summary>
    /// Connected to server when the player was in the game
    /// </summary>
    bool _connectedToServerWhileInGame = false;

    /// <summary>
    /// Connected to server when the player was in the game
    /// </summary>
    bool _aPlayerConnectedWhileInGame = false;

    /// <summary>
    /// Failed to join to server when the player was in the game
    /// </summary>
    bool _connectionFailedWhileInGame = false;

    /// <summary>
    /// Listening to multiplayer events while the player is in the game
    /// </summary>
    bool _isListeningMultiplayer = false;

    /// <summary>
    /// Flag to only show an EndOfSeason popup during the same session.
    /// </summary>
    bool _endOfSeasonPopupShown = false;

    public bool EndOfSeasonPopupShown
    {
        get { return _endOfSeasonPopupShown; }
        set { _endOfSeasonPopupShown = value; }
    }

    public eDisconnectionStatus DisconnectionStatus = eDisconnectionStatus.None;

    public enum eDisconnectionStatus
    {
        None,
        RequestedByHost,
        RequestedByGuest,
        CancelConnection,
        RequestedByUserInRanked,
        RequestedByUserInFriendly,
        BetweenGameOverAndNewsPaper,
        NormalGameOver,
        DisconnectedByQoS,
        DisconnectionBlockedByQoS,
        InviteAccepted
    };

    public enum ePlatformSpecificPrefabsNames
    {
        TeamAssetsFrontEnd,
        TeamAssetsBackEnd
    };

    List<AchievementData.Achievement> _achievementList;
    public List<AchievementData.Achievement> AchievementList
    {
        get { return _achievementList; }
    }

    bool _configDebugValue = false;
    public bool IsDLCUnlocked { get; private set; }
	public bool QuickSubsToPause { get; set; }

    #region Monobehaviours

    [HideInInspector]
    [SerializeField]
    int _achievementsNumber;
    public int AchievementsNumber
    {
        get { return _achievementsNumber; }
    }
    /// <summary>
    /// Runs before Start, so Session and GameSetup are still null here; nothing in Awake may read
    /// RosterSize or Session.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();

        Platform = Application.platform;
        GamePhase = eGamePhase.BOOT_FLOW;

        _hasReceivedOutgameInvite = false;
        _isListeningMultiplayer = false;
        _shouldCreateSeasonData = false;
        _shouldCreatePostSeasonData = false;

        // Subscribed at boot to catch an invite accepted before the menus load; the
        // HasReceivedOutgameInvite getter removes this handler.
        MultiplayerManager.onInviteAccepted += OnInviteAcceptedOnBoot;

        InitAdobeAnalytics();
        InitFacebook();

        // Keeps the singleton alive across scene loads so session and multiplayer flags survive
        // transitions.
        GameObject.DontDestroyOnLoad(this);
    }

    void OnNativeBootInvite(uint userIndex)
    {
    }

    void OnEnable()
    {
        // Lifecycle collection follows enable and disable and app pause, so background time is not
        // counted as a session.
        com.adobe.mobile.ADBMobile.CollectLifecycleData();
    }

    void OnDisable()
    {
        com.adobe.mobile.ADBMobile.PauseCollectingLifecycleData();
    }

    void OnApplicationPause(bool isPaused)
    {
        if (isPaused)
        {
            com.adobe.mobile.ADBMobile.PauseCollectingLifecycleData();
        }
        else
        {
            com.adobe.mobile.ADBMobile.CollectLifecycleData();
        }
    }
        
    void InitAdobeAnalytics()
    {
        com.adobe.mobile.ADBMobile.SetContext();
        com.adobe.mobile.ADBMobile.TrackState("Bootstrap", null);
    }

    void InitFacebook()
    {
        // FB.Init must run only once; on a second boot path the SDK is already up and only the
        // activation event is sent.
        if (!FB.IsInitialized)
        {
            FB.Init(InitCallback, OnHideUnity);
        }
        else
        {
            // Already initialized, signal an app activation App Event
            FB.ActivateApp();
        }
    }

    /// <summary>
    /// Called by the SDK after Init; activation is sent only when init succeeded, otherwise a
    /// warning is logged and login stays unavailable.
    /// </summary>
    void InitCallback()
    {
        if (FB.IsInitialized)
        {
            // Signal an app activation App Event
            FB.ActivateApp();
        }
        else
        {
            Debug.LogWarning("Failed to Initialize the Facebook SDK");
        }
    }

    void OnHideUnity(bool isGameShown)
    {
    }
	
    [Serializable]
    class SkyboxList
    {
        [SerializeField]
        List<string> _list;
        public List<string> List
        {
            get { return _list; }
        }
    }
    
    [DebugMenuInvoke("Friendly")]
	void DebugMenuFriendly()
	{
		if (MultiplayerManager.IsConnected)
		{
			ManagerSingleton<MultiplayerManager>.Instance.StartDestroyConnection();
		}
	}
	
    [DebugMenuInvoke("Ranked")]
	void DebugMenuRanked()
	{
		if (MultiplayerManager.IsConnected)
		{
			ManagerSingleton<MultiplayerManager>.Instance.StopRankedMatch();
		}
	}
	
    void CreateNetworkDisconnectionDebugMenu()
    {
    }
	
	public bool CheckConfigDebugFlag()
	{
		return _configDebugValue;
	}
	
    void Start()
    {
        // Config must be initialized before anything below reads it, audio and debug flag
        // included.
        _configFileContainer.Initialize();

        CheckConfigAudio();

        _configDebugValue = _configFileContainer.Config.useDebug;
		if ( CheckConfigDebugFlag() )
		{
			ManagerSingleton<DebugMenu>.Instance.GetComponent<DebugMenu>().enabled = true;
		}

        _endOfSeasonPopupShown = false;
        // Session and GameSetup are built here, after Awake, so getters that use them return null
        // until Start has run.
        _session = new Session();
        _gameSetup = new GameSetup();

        CreateNetworkDisconnectionDebugMenu();
    }
    private void CheckConfigAudio()
    {
        // Volume is forced to 0 or 1 on start, replacing any earlier listener volume.
        if (_configFileContainer.Config.disableAudio)
            AudioListener.volume = 0;
        else
            AudioListener.volume = 1;
    }

    private void OnInviteAcceptedOnBoot()
    {
        _hasReceivedOutgameInvite = true;
    }

    //*************************
    // Game boot invites
    //*************************
    #region Manage Game Boot Invites
    /// <summary>
    /// Flag to know if a player did press 'play again' and a 360 invite was accepted at the end of a game
    /// </summary>
    public bool HasReceivedOutgameInvite
    {
        // Reading this property unsubscribes the boot handler, so invites accepted after the first
        // read no longer set the flag.
        get
        {
            MultiplayerManager.onInviteAccepted -= OnInviteAcceptedOnBoot;
            return _hasReceivedOutgameInvite;
        }
    }

    public void ResetXboxBootInviteInformation()
    {
    }
    #endregion // Manage Game Boot Invites


    //*************************
    // Game Ingame invites and connections
    //*************************
    #region Manage Ingame Invites and Connections

    public void StartIngameMultiplayerListening()
    {
        // Guard keeps handlers from being added twice; a second subscription would fire each
        // callback twice.
        if (_isListeningMultiplayer)
            return;

        _isListeningMultiplayer = true;
        // Flags are cleared before subscribing so a stale result from a previous match cannot be
        // read as new.
        ResetIngameMultiplayerFlags();

        MultiplayerManager.onInviteAccepted += OnInviteAcceptedInGame;

        ManagerSingleton<MultiplayerManager>.Instance.onConnectedToServer += OnConnectedToServerInGame;
        ManagerSingleton<MultiplayerManager>.Instance.onPlayerConnected += OnPlayerConnectedInGame;

        ManagerSingleton<MultiplayerManager>.Instance.onFailedToJoin += OnFailedToJoinInGame;
        MultiplayerManager.onFailedToConnect += OnFailedToConnectInGame;

        // Auto join is turned off while in a match and turned back on in
        // StopIngameMultiplayerListening.
        MultiplayerManager.AutoJoin = false;
        ResetDisconnectionType();
    }

    /// <summary>
    /// Safe to call when not listening; removing a handler that was never added has no effect on a
    /// C# event.
    /// </summary>
    public void StopIngameMultiplayerListening()
    {
        _isListeningMultiplayer = false;
        ManagerSingleton<MultiplayerManager>.Instance.SkipBarrier = false;

        MultiplayerManager.onInviteAccepted -= OnInviteAcceptedInGame;

        ManagerSingleton<MultiplayerManager>.Instance.onConnectedToServer -= OnConnectedToServerInGame;
        ManagerSingleton<MultiplayerManager>.Instance.onPlayerConnected -= OnPlayerConnectedInGame;

        ManagerSingleton<MultiplayerManager>.Instance.onFailedToJoin -= OnFailedToJoinInGame;
        MultiplayerManager.onFailedToConnect -= OnFailedToConnectInGame;

        MultiplayerManager.AutoJoin = true;
        ResetDisconnectionType();
    }

    public void ResetIngameMultiplayerFlags()
    {
        _inviteWasAcceptedWhileInGame = false;
        _connectedToServerWhileInGame = false;
        _aPlayerConnectedWhileInGame = false;
        _connectionFailedWhileInGame = false;
    }

    /// <summary>
    /// nvite was accepted when the player was in the game 
    /// </summary>
    public bool InviteWasAcceptedWhileInGame
    {
        get{ return _inviteWasAcceptedWhileInGame; }
    }

    /// <summary>
    /// Connected to server when the player was in the game
    /// </summary>
    public bool ConnectedToServerWhileInGame
    {
        get{ return _connectedToServerWhileInGame; }
    }

    /// <summary>
    /// Connected to server when the player was in the game
    /// </summary>
    public bool PlayerConnectedWhileInGame
    {
        get{ return _aPlayerConnectedWhileInGame; }
    }

    /// <summary>
    /// Connection failed while we were in the game
    /// </summary>
    public bool ConnectionFailedWhileInGame
    {
        get { return _connectionFailedWhileInGame; }
    }

    public void OnInviteAcceptedInGame()
    {
        _inviteWasAcceptedWhileInGame = true;
    }

    public void OnConnectedToServerInGame()
    {
        _connectedToServerWhileInGame = true;

        // SkipBarrier is only set while listening, so a late callback after Stop leaves it false.
        if (_isListeningMultiplayer)
            ManagerSingleton<MultiplayerManager>.Instance.SkipBarrier = true;
    }

    public void OnFailedToJoinInGame( ConnectionError errorCode )
    {
        _connectionFailedWhileInGame = true;
    }

    public void OnPlayerConnectedInGame()
    {
        _aPlayerConnectedWhileInGame = true;

        // A player joining skips the barrier only outside ranked games; in ranked play only the
        // server connection does.
        if (_isListeningMultiplayer && !MultiplayerManager.IsRankedGame)
            ManagerSingleton<MultiplayerManager>.Instance.SkipBarrier = true;
    }

    public void OnFailedToConnectInGame( ConnectionError errorCode )
    {
        _connectionFailedWhileInGame = true;
    }

    #endregion // Manage Ingame Invites and Connections

	public void ResetOutgameInviteFlag()
	{
		_hasReceivedOutgameInvite = false;
	}
	
    public void ResetDisconnectionType()
    {
        DisconnectionStatus = eDisconnectionStatus.None;
    }

    //-------------------------------------------------
	void Update()
    {
	    // Session.Execute runs every frame; Update before Start would hit a null session.
	    _session.Execute();
	}

    public void LoadAchievementList()
    {
        // List is cleared first so a null deserialize result leaves it null rather than holding
        // the previous list.
        _achievementList = null;
        
        XmlSerializer serializer = new XmlSerializer(typeof(AchievementData.SerializedAchievements));
        
        XmlTextReader reader = new XmlTextReader(new StringReader(ManagerSingleton<Achievement>.Instance.AchievementFile.text));
        // Resolver is cleared so the achievement XML cannot pull in external entities or DTDs.
        reader.XmlResolver = null;

        // Deserialize xml into a parent object.
        AchievementData.SerializedAchievements allData =
            (AchievementData.SerializedAchievements)serializer.Deserialize(reader);

        if (allData != null)
        {
            _achievementList = allData._achievements;
        }
    }

    #endregion
}
}
