/*
 * Stores batting, pitching and fielding stats in three serialized lists, with each entry keyed by
 * its Id. Unserialized dictionaries mirror the lists for lookup by player id. Init rebuilds the
 * dictionaries from the lists, so after the asset loads it has to run before any Get call. The Add
 * methods update the list and the dictionary together, replacing an entry with the same Id or
 * appending a new one. Clear replaces only the lists.
 */
using System.Collections.Generic;
using UnityEngine;
using Game.SaveGame;

namespace Game
{
public class RBIPlayerStatsList : ScriptableObject
{
    #region Properties

    public string Version 
    {
        set
        {
            _version = value;
        }
    }

    public string Version_PY 
    {
        set
        {
            _version_PY = value;
        }
    }

    #endregion 

    #region serialized methods

    /// <summary>
    ///  Important! Set these so that the last Batting stats doesn't get over written
    /// </summary>
    public const int kGenericPitcherBattingStatsId = 999999;	//used as a 'default' stat for pitchers with no batting stats


    [SerializeField]
    string _version;

    [SerializeField]
    string _version_PY;

    [SerializeField]
    List<BattingStats> BattingStatsList = new List<BattingStats>();

    [SerializeField]
    List<PitchingStats> PitchingStatsList = new List<PitchingStats>();

    [SerializeField]
    List<FieldingStats> FieldingStatsList = new List<FieldingStats>();

    #endregion

    #region Local members

    /// <summary>
    /// These are not serialized, so they start empty after load and are filled only by Init or the
    /// Add methods.
    /// </summary>
    Dictionary<int, BattingStats> _battingStatsDict = new Dictionary<int, BattingStats>();
    Dictionary<int, PitchingStats> _pitchingStatsDict = new Dictionary<int, PitchingStats>();
    Dictionary<int, FieldingStats> _fieldingStatsDict = new Dictionary<int, FieldingStats>();

    #endregion

    #region Public methods

    /// <summary>
    /// The dictionaries keep their entries until Init rebuilds them from the new, empty lists.
    /// </summary>
    public void Clear()
    {
        BattingStatsList = new List<BattingStats>();
        PitchingStatsList = new List<PitchingStats>();
        FieldingStatsList = new List<FieldingStats>();
    }

	/// <summary>
	/// Ignores null. Searches the list linearly for a matching Id. For example, stats with Id 42
	/// found at index 5 overwrite index 5 and keep the list order; otherwise they are appended.
	/// </summary>
	public void AddBattingStats( BattingStats stats )
	{
        if (stats != null)
        {
            // Holds a list index, or -1 when no entry has this Id.
            int id = BattingStatsList.FindIndex(p => p.Id == stats.Id);
            if (id == -1)
            {
                BattingStatsList.Add(stats);
            }
            else
            {
                BattingStatsList[id] = stats;
            }

            _battingStatsDict[stats.Id] = stats;
        }
	}

	/// <summary>
	/// Same upsert as AddBattingStats, for pitching stats.
	/// </summary>
	public void AddPitchingStats( PitchingStats stats )
	{
        if (stats != null)
        {
            int id = PitchingStatsList.FindIndex(p => p.Id == stats.Id);
            if (id == -1)
            {
                PitchingStatsList.Add(stats);
            }
            else
            {
                PitchingStatsList[id] = stats;
            }

            _pitchingStatsDict[stats.Id] = stats;
        }
	}

	/// <summary>
	/// Same upsert, for fielding stats.
	/// </summary>
	public void AddFieldingStats( FieldingStats stats )
	{
        if (stats != null)
        {
            int id = FieldingStatsList.FindIndex(p => p.Id == stats.Id);
            if (id == -1)
            {
                FieldingStatsList.Add(stats);
            }
            else
            {
                FieldingStatsList[id] = stats;
            }

            _fieldingStatsDict[stats.Id] = stats;
        }
	}

    /// <summary>
    /// Fresh dictionaries are built, so entries no longer in the lists are dropped. If two list
    /// entries share an Id, the later one wins.
    /// </summary>
    public void Init()
    {
        _battingStatsDict = new Dictionary<int, BattingStats>();
        foreach (BattingStats bs in BattingStatsList)
        {
            _battingStatsDict[bs.Id] = bs;
        }

        _pitchingStatsDict = new Dictionary<int, PitchingStats>();
        foreach (PitchingStats ps in PitchingStatsList)
        {
            _pitchingStatsDict[ps.Id] = ps;
        }

        _fieldingStatsDict = new Dictionary<int, FieldingStats>();
        foreach (FieldingStats fs in FieldingStatsList)
        {
            _fieldingStatsDict[fs.Id] = fs;
        }
    }
    #endregion 

    #region Public

    /// <summary>
    /// The position argument is not used. An id with no entry makes the dictionary indexer throw
    /// KeyNotFoundException.
    /// </summary>
    public BattingStats GetBattingStats(int playerId, eRBITeamPosition position)
    {        
        return _battingStatsDict[playerId];
    }

    /// <summary>
    /// Non-pitchers get null without any lookup. A pitcher id with no entry throws
    /// KeyNotFoundException.
    /// </summary>
    public PitchingStats GetPitchingStats(int playerId, eRBITeamPosition position)
    {
        PitchingStats pitchingStats = null;
        if (position.IsPitcher())
        {
            pitchingStats = _pitchingStatsDict[playerId];
        }
        else
        {
            pitchingStats = null;
        }
        return pitchingStats;
    }

    public FieldingStats GetFieldingStats(int playerId)
    {
       return _fieldingStatsDict[playerId];
    }
    #endregion 
}
}
