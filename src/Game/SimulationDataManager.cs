/*
 * Holds the simulation data assets and keeps two team lists, an "original" one and an updated
 * "current" one, with eRosterType choosing between them in each getter and setter. Awake snapshots
 * each list as read-only clones, and SetOriginalTeamList and SetUpdatedTeamList replace the live
 * lists with fresh clones of those snapshots. Saved rosters come in through LoadActiveRoster,
 * whose callback SetLoadedRosterAsTeamList writes the loaded teams into the list chosen by the
 * user's RosterType option. A player list's Init takes its stats list, so InitRosters and
 * UpdateDownloadedRosters initialise each stats list before its player list.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Game
{
public class SimulationDataManager : ManagerSingleton<SimulationDataManager>
{
    /// <summary>
    /// Resource folder prefix; for example, kSeasonSchedulePath becomes
    /// "GameConstants/SimulationData/SeasonSchedule".
    /// </summary>
    private const string _kAssetFilesPath = "GameConstants/SimulationData/";
    public const string kCYVERATeamsInfoPath = _kAssetFilesPath + "CYVERATeamsInfo";
    public const string kCYVERAUniformTextsInfoPath = _kAssetFilesPath + "CYVERAUniformTextsInfo";
    public const string kCYVERAUniformLabelsInfoPath = _kAssetFilesPath + "CYVERAUniformLabelsInfo";
    public const string kSeasonSchedulePath = _kAssetFilesPath + "SeasonSchedule";
    public const string kRBIPlayerListPath = _kAssetFilesPath + "RBIPlayerList";
    public const string kRBIPlayerListUpdatedPath = _kAssetFilesPath + "RBIPlayerListUpdated";
    public const string kRBIPlayerStatsListPath = _kAssetFilesPath + "RBIPlayerStatsList";
    public const string kRBIPlayerStatsListUpdatedPath = _kAssetFilesPath + "RBIPlayerStatsListUpdated";
    public const string kRBITeamListPath = _kAssetFilesPath + "RBITeamList";
    public const string kRBITeamListUpdatedPath = _kAssetFilesPath + "RBITeamListUpdated";

    /// <summary>
    /// Lets InitRosters do its initialisation only on the first call.
    /// </summary>
    private bool _initCalled = false;

    [SerializeField]
    private RBIPlayerList PlayerList;

    [SerializeField]
    private StreamedObject _cyveraTeamsInfo;
    /// <summary>
    /// Each accessor casts the streamed asset with as, which yields null when the loaded object is
    /// of another type.
    /// </summary>
    private CYVERATeamsInfo CyveraTeamsInfo { get { return _cyveraTeamsInfo.Object as CYVERATeamsInfo; } }

    [SerializeField]
    private StreamedObject _cyveraUniformTextsInfo;
    private CYVERAUniformTextsInfo CyveraUniformTextsInfo { get { return _cyveraUniformTextsInfo.Object as CYVERAUniformTextsInfo; } }

    [SerializeField]
    private StreamedObject _cyveraUniformLabelsInfo;
    private CYVERAUniformLabelsInfo CyveraUniformLabelsInfo { get { return _cyveraUniformLabelsInfo.Object as CYVERAUniformLabelsInfo; } }

    [SerializeField]
    private StreamedObject _RBITeamList;
    public RBITeamList RBITeamList { get { return _RBITeamList.Object as RBITeamList; } }
    /// <summary>
    /// Read-only snapshots taken in Awake for the original teams and in UpdateUpdatedTeamList for
    /// the current ones; the properties below return clones of them.
    /// </summary>
    public ReadOnlyCollection<RBITeam> _originalRBITeamList;
    public ReadOnlyCollection<RBITeam> _updatedRBITeamList;
    /// <summary>
    /// Each read builds a new list of fresh Clone() copies, so editing the result leaves the
    /// snapshot unchanged.
    /// </summary>
    public List<RBITeam> OriginalRBITeamList { get { return _originalRBITeamList.Select(item => item.Clone() as RBITeam).ToList(); } }
    public List<RBITeam> UpdatedRBITeamList { get { return _updatedRBITeamList.Select(item => item.Clone() as RBITeam).ToList(); } }

    [SerializeField]
    private StreamedObject _cyveraSchedule;
    private CYVERASchedule CyveraSchedule { get { return _cyveraSchedule.Object as CYVERASchedule; } }

    [SerializeField]
    private TeamColorsContext _teamColors;
	public TeamColorsContext TeamColors { get { return _teamColors; } }

    #region UPDATED

    [SerializeField]
    private StreamedObject _playerListUpdated;
    private RBIPlayerList PlayerListUpdated { get { return _playerListUpdated.Object as RBIPlayerList; } }

    [SerializeField]
    private StreamedObject _RBITeamListUpdated;
    public RBITeamList RBITeamListUpdated { get { return _RBITeamListUpdated.Object as RBITeamList; } }

    #endregion

    [SerializeField]
    private RBIPlayerStatsList RBIPlayerStatsList;

    [SerializeField]
    private StreamedObject _RBIPlayerStatsListUpdated;
    private RBIPlayerStatsList RBIPlayerStatsListUpdated { get { return _RBIPlayerStatsListUpdated.Object as RBIPlayerStatsList; } }

    [SerializeField]
    private UniformTexturesBank _uniformsBank;
    public UniformTexturesBank UniformsBank { get { return _uniformsBank; } }

    protected override void Awake()
    {
        base.Awake();

        // Snapshots the original teams as loaded, before any roster can replace
        // RBITeamList.RBITeams; the streamed asset must be resolved by this point.
        _originalRBITeamList = RBITeamList.RBITeams.Select(item => item.Clone() as RBITeam).ToList().AsReadOnly();
        // Also snapshots the current teams and initialises the downloaded stats and player lists.
        UpdateUpdatedTeamList();
    }

	public void LoadAndSetActiveRoster()
	{
		LoadActiveRoster(this.SetLoadedRosterAsTeamList);
	}

	/// <summary>
	/// Chooses the list from the user's RosterType option.
	/// </summary>
	public SaveGame.RBIRoster CreateRosterFromCurrentTeamList(string name)
	{
		return CreateRosterFromCurrentTeamList(name, ManagerSingleton<GlobalData>.Instance.Session.MainUser.Options.RosterType);
	}

    /// <summary>
    /// Current builds the roster from the updated list's teams; any other type uses the original
    /// list.
    /// </summary>
    public SaveGame.RBIRoster CreateRosterFromCurrentTeamList(string name, eRosterType rosterType)
    {
        if (rosterType == eRosterType.Current)
        {
            return new SaveGame.RBIRoster(name, RBITeamListUpdated.RBITeams);
        }

        return new SaveGame.RBIRoster(name, RBITeamList.RBITeams);
    }

	/// <summary>
	/// Applies the user's loaded roster. With none loaded, it clears the active roster name, loads
	/// the default roster and falls back to the original list.
	/// </summary>
	public void SetLoadedRosterAsTeamList()
	{
		if(ManagerSingleton<GlobalData>.Instance.Session.MainUser.LoadedRoster != null)
		{
            SetRBITeamList(ManagerSingleton<GlobalData>.Instance.Session.MainUser.LoadedRoster.TeamList);
		}
		else
		{
			ManagerSingleton<GlobalData>.Instance.Session.MainUser.SetActiveRosterName(null);
			ManagerSingleton<GlobalData>.Instance.Session.MainUser.LoadDefaultRoster();
			SetOriginalTeamList();
		}
    }
    
    /// <summary>
    /// An empty ActiveRosterName selects the original list and runs the callback at once. Otherwise
    /// the type is set to Current before LoadRoster, so when a callback such as
    /// SetLoadedRosterAsTeamList runs, it writes into the updated list.
    /// </summary>
    public void LoadActiveRoster(Action callback)
    {
        string rosterName = ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.ActiveRosterName;

        if (string.IsNullOrEmpty(rosterName))
        {
			ManagerSingleton<GlobalData>.Instance.Session.MainUser.Options.RosterType = eRosterType.Original;
			ManagerSingleton<GlobalData>.Instance.Session.MainUser.LoadDefaultRoster();
			SetOriginalTeamList();
            if (callback != null)
                callback();
        }
        else
        {
			ManagerSingleton<GlobalData>.Instance.Session.MainUser.Options.RosterType = eRosterType.Current;
			ManagerSingleton<GlobalData>.Instance.Session.MainUser.LoadRoster(rosterName, callback);
        }
    }
	
	/// <summary>
	/// Replaces the live original teams with clones of the Awake snapshot and records Original as
	/// the user's roster type.
	/// </summary>
	public void SetOriginalTeamList()
	{
		RBITeamList.RBITeams = OriginalRBITeamList;
		ManagerSingleton<GlobalData>.Instance.Session.MainUser.Options.RosterType = eRosterType.Original;
	}
	
	/// <summary>
	/// Restores the updated teams from the last snapshot without changing the user's roster type.
	/// </summary>
	public void SetUpdatedTeamList()
	{
		RBITeamListUpdated.RBITeams = UpdatedRBITeamList;
	}

    /// <summary>
    /// Re-snapshots whatever the updated list holds now, then re-initialises the downloaded stats
    /// and player lists.
    /// </summary>
    public void UpdateUpdatedTeamList()
    {
        _updatedRBITeamList = RBITeamListUpdated.RBITeams.Select(item => item.Clone() as RBITeam).ToList().AsReadOnly();
        UpdateDownloadedRosters();
    }

    public void SetRBITeamList(List<RBITeam> teamList)
    {
        SetRBITeamList(teamList, ManagerSingleton<GlobalData>.Instance.Session.MainUser.Options.RosterType);
    }

    /// <summary>
    /// Current writes to the updated list; every other value writes to the original list.
    /// </summary>
    public void SetRBITeamList(List<RBITeam> teamList, eRosterType rosterType)
    {
        if(rosterType == eRosterType.Current)
        {
            RBITeamListUpdated.RBITeams = teamList;
        }
        else
        {
            RBITeamList.RBITeams = teamList;
        }
    }

    /// <summary>
    /// Any value other than Current, including ones not listed, falls back to the original data;
    /// GetRBITeam and SetRBITeam follow the same rule.
    /// </summary>
    public RBIPlayerList GetPlayerList(eRosterType rosterType)
    {
        switch (rosterType)
        {
            case eRosterType.Original: return PlayerList;
            case eRosterType.Current: return PlayerListUpdated;
            default: return PlayerList;
        }
    }

    public RBITeam GetRBITeam(eTeam team, eRosterType rosterType)
    {
        switch (rosterType)
        {
            case eRosterType.Original: return RBITeamList.GetTeam(team);
            case eRosterType.Current: return RBITeamListUpdated.GetTeam(team);
            default: return RBITeamList.GetTeam(team);
        }
    }
    public void SetRBITeam(eTeam team, eRosterType rosterType, RBITeam newRBITeam)
    {
        switch (rosterType)
        {
            case eRosterType.Original: RBITeamList.SetTeam(team, newRBITeam); break;
            case eRosterType.Current: RBITeamListUpdated.SetTeam(team, newRBITeam); break;
            default: RBITeamList.SetTeam(team, newRBITeam); break;
        }
    }

    public CYVERATeamInfo GetCYVERATeamInfo(eTeam team)
    {
        return CyveraTeamsInfo.GetCYVERATeamInfo(team);
    }

    public CYVERAUniformTextInfo GetCYVERAUniformTextInfo(eUniform uniform)
    {
        return CyveraUniformTextsInfo.Get(uniform);
    }

    public CYVERAUniformLabelInfo GetCYVERAUniformLabelInfo(string key)
    {
        return CyveraUniformLabelsInfo.Get(key);
    }

    public CYVERASchedule CYVERASchedule
    {
        get { return CyveraSchedule; }
    }
    #region Roster Updating
    /// <summary>
    /// Stats are initialised first because the updated player list takes them in its Init; assets
    /// that did not resolve are skipped.
    /// </summary>
    public void UpdateDownloadedRosters()
    {
        if(RBIPlayerStatsListUpdated != null) RBIPlayerStatsListUpdated.Init();
        if(PlayerListUpdated != null) PlayerListUpdated.Init(RBIPlayerStatsListUpdated);
    }
    #endregion

    /// <summary>
    /// Runs at most once per manager, and later calls return without effect; each stats list is
    /// initialised before the player list that receives it.
    /// </summary>
    public void InitRosters()
    {
        if (!_initCalled)
        {
            _initCalled = true;

            if (RBIPlayerStatsList != null) RBIPlayerStatsList.Init();
            if (PlayerList != null) PlayerList.Init(RBIPlayerStatsList);
            if (RBIPlayerStatsListUpdated != null) RBIPlayerStatsListUpdated.Init();
            if (PlayerListUpdated != null) PlayerListUpdated.Init(RBIPlayerStatsListUpdated);

        }
    }
}
}
