using UnityEngine;
using System.Collections.Generic;
using Game.SaveGame;

namespace Game
{
/// <summary>
/// Serialized player database plus a runtime id lookup that Init rebuilds.
/// </summary>
public class RBIPlayerList : ScriptableObject
{
    #region Properties

    public string Version
    {
        set
        {
            _version = value;
        }
    }
                        
    #endregion
    #region serialized mothods

    [SerializeField]
    string _version;

    [SerializeField]
    List<PlayerData> _playerList = new List<PlayerData>();

    #endregion

    #region Local members

    RBIPlayerStatsList _playerStatsList;
    Dictionary<int, PlayerData> _playerDict = new Dictionary<int, PlayerData>();
    eTeam _homeTeam;
    bool _useDH;

    #endregion

    #region Public methods

    /// <summary>
    /// Only the serialized list is reset. The lookup keeps old entries until Init runs again.
    /// </summary>
    public void Clear()
    {
        _playerList = new List<PlayerData>();
    }

    /// <summary>
    /// Upsert by Id: an existing entry is replaced in place, so the list never holds two players
    /// with the same Id.
    /// </summary>
    public void AddPlayer(PlayerData player)
    {
        bool foundMatch = false;

        for (int i = 0; i < _playerList.Count; i++)
        {
            if (_playerList[i].Id == player.Id)
            {
                _playerList[i] = player;
                foundMatch = true;
                break;
            }
        }

        if (!foundMatch)
        {
            _playerList.Add(player);
        }

        _playerDict[player.Id] = player;
    }

    /// <summary>
    /// Create a player that does not exist in the database. Grab stats and personal info from a pre-made player
    /// </summary>
    /// <param name="playerData">The player that an existing copy will be modeled from</param>
    /// <param name="fakeId">The id associated with the new player</param>
    /// <param name="teamName">The name of the team</param>
    /// <param name="tempId">The Unique ID of the created player, starts at zero</param>
    public void AddTempPlayer(PlayerData playerData, int fakeId, string teamName, int tempId)
    {
        // tempId 0 gets the bare team name; e.g. tempId 2 gives "Name 2".
        playerData.FirstName = teamName + " " + tempId;
        if (tempId == 0)
        {
            playerData.FirstName = teamName;
        }
        playerData.LastName = string.Empty;
        playerData.Id = fakeId;

        //Set the Id on the existing structures
        if (playerData.BattingStats != null)
        {
            // Stats are re-keyed so the stats lookups find them under the fake id.
            playerData.BattingStats.Id = fakeId;
        }

        if (playerData.PitchingStats != null)
        {
            playerData.PitchingStats.Id = fakeId;
        }

        if (playerData.FieldingStats != null)
        {
            playerData.FieldingStats.Id = fakeId;
        }
			
        // Appended without a duplicate check. Reusing a fakeId leaves two list entries, and the
        // lookup keeps the last one.
        _playerList.Add(playerData);
        _playerDict[playerData.Id] = playerData;

        // Needs Init(RBIPlayerStatsList) to have been called first, or _playerStatsList is null.
        _playerStatsList.AddBattingStats(playerData.BattingStats);
        _playerStatsList.AddPitchingStats(playerData.PitchingStats);
        _playerStatsList.AddFieldingStats(playerData.FieldingStats);
    }

    /// <summary>
    /// Rebuilds the lookup from the serialized list. A later duplicate Id wins.
    /// </summary>
    public void Init()
    {
        foreach(PlayerData pd in _playerList)
        {
            _playerDict[pd.Id] = pd;
        }
    }

    public void Init(RBIPlayerStatsList playerStatsList) 
    {
        Init();
        _playerStatsList = playerStatsList;
    }

    /// <summary>
    /// Throws KeyNotFoundException for an unknown id. Each call overwrites the player's stat
    /// references from the stats list.
    /// </summary>
    public PlayerData GetPlayer(int id)
    {
        PlayerData player      = _playerDict[id];
        eRBITeamPosition pos        = player.NaturalPosition;
        player.PitchingStats   = _playerStatsList.GetPitchingStats(id, pos);
        player.BattingStats    = _playerStatsList.GetBattingStats(id, pos);
        player.FieldingStats   = _playerStatsList.GetFieldingStats(id);

        return player;
    }
    #endregion
}
}
