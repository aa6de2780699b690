/*
 * Tracks one team's lineup during a game. Each of nine batting columns, indexed by starting
 * offensive position, lists every player who has filled that slot, and the last entry is the
 * current one; a separate list holds pitchers in order of use, alongside the remaining bench and
 * bullpen. The constructor builds these from the roster and derives _fieldPositions, which maps
 * batting-order index to roster position; lookups by batting position go through that map and
 * GetStartingOffensivePosition to pick a column. Substitutions append entries, stat increments
 * send an RPC, update results and raise events, and RestoreForGameInProgress rebuilds the card
 * from saved data.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

namespace Game
{
    public class LineupCard
    {
        #region Classes
        /// <summary>
        /// One appearance of a player on the card: it pairs the player's per-game data with
        /// fielding results, which batters and pitchers both accumulate.
        /// </summary>
        abstract public class PlayerEntry
        {
            /// <summary>
            /// Wraps existing game data; ReplacePitcher uses this so the pitcher's batter entry and
            /// pitcher entry share one GamePlayerData object.
            /// </summary>
            public PlayerEntry(GamePlayerData gamePlayerData)
            {
                GameData = gamePlayerData;
                FieldingResults = new FieldingResults();
            }

            /// <summary>
            /// Creates fresh game data; only PitcherEntry passes setStamina and team, so batter
            /// entries get the defaults.
            /// </summary>
            public PlayerEntry(PlayerData playerData, bool setStamina = false, eTeam team = eTeam.None)
            {
                GameData = new GamePlayerData(playerData, setStamina, team);
                FieldingResults = new FieldingResults();
            }

            public GamePlayerData GameData { get; private set; }
            public FieldingResults FieldingResults { get; private set; }

            public PlayerData PlayerData
            {
                get
                {
                    return GameData.PlayerData;
                }
            }
        }

        public class BatterEntry : PlayerEntry
        {
            public BatterEntry(GamePlayerData gamePlayerData)
                : base(gamePlayerData)
            {
                BattingResults = new BattingResults();
                FirstAtBat = true;
            }

            public BatterEntry(PlayerData playerData)
                : base(playerData)
            {
                BattingResults = new BattingResults();
                FirstAtBat = true;
            }

            public BattingResults BattingResults { get; private set; }

            /// <summary>
            /// Starts true for every new entry; nothing in this class sets it to false.
            /// </summary>
            public bool FirstAtBat;
        }

        public class PitcherEntry : PlayerEntry
        {
            /// <summary>
            /// Every pitcher entry asks GamePlayerData to set stamina and records the given team.
            /// </summary>
            public PitcherEntry(PlayerData playerData, eTeam team)
                : base(playerData, true, team)
            {
                PitchingResults = new PitchingResults();
            }

            public PitchingResults PitchingResults { get; private set; }
        }
        #endregion

        /// <summary>
        /// Nine columns indexed by eOffensePosition value; a column's last entry is its current
        /// batter and earlier entries are players replaced in that slot. Current-entry lookups
        /// assume the column is not empty.
        /// </summary>
        private List<List<BatterEntry>> _usedBatters;
        /// <summary>
        /// Pitchers in order of use: index 0 is the first one added and the last is the most
        /// recent.
        /// </summary>
        private List<PitcherEntry> _usedPitchers;
        /// <summary>
        /// Position players still available to substitute; AllBenchPlayers keeps the full starting
        /// bench after players leave this list.
        /// </summary>
        private List<PlayerData> _bench;
        /// <summary>
        /// Pitchers not yet used; ReplacePitcher removes the incoming pitcher from it.
        /// </summary>
        private List<RBITeam.PitcherInfo> _bullpen;

        private bool _useDesignatedHitter;
        private eRosterType _rosterType;
        /// <summary>
        /// Set when a non-pitcher takes the pitcher's batting slot with no DH; while it is set,
        /// GetCurrentPitcherEntry returns null.
        /// </summary>
        private bool _lastPitcherRemoved;
        private RBITeam.RosterData _teamRosterData;
        private TeamSide _teamSide;

        /// <summary>
        /// Maps batting-order index 0-8 to the roster position of the player batting there.
        /// </summary>
        private List<eRBITeamPosition> _fieldPositions;

        /// <summary>
        /// Each event starts with an empty handler, so it can be raised without a null check.
        /// </summary>
        public event Action<BatterEntry, BattingResults.CumulativeStats, int> OnBattingStatUpdate = (a, b, c) => { };
        public event Action<PitcherEntry, PitchingResults.CumulativeStats, int> OnPitchingStatUpdate = (a, b, c) => { };
        public event Action<PlayerEntry, FieldingResults.CumulativeStats, int> OnFieldingStatUpdate = (a, b, c) => { };

        public LineupCard(bool useDesignatedHitter, eRosterType rosterType, RBITeam.RosterData teamRoster, TeamSide teamSide)
        {
            _teamRosterData = teamRoster;

            _useDesignatedHitter = useDesignatedHitter;
            _rosterType = rosterType;
            _lastPitcherRemoved = false;
            _teamSide = teamSide;

            AllBenchPlayers = new List<PlayerData>();
            AllPitchers = new List<PlayerData>();

            _bench = new List<PlayerData>();
            _bullpen = new List<RBITeam.PitcherInfo>();
            _usedBatters = new List<List<BatterEntry>>();

            // One column per batting slot; GetFieldPositions and the restore loop rely on exactly
            // nine.
            for (int i = 0; i < 9; ++i)
            {
                _usedBatters.Add(new List<BatterEntry>());
            }

            _usedPitchers = new List<PitcherEntry>();

            // Fielders with PlayerId -1 are skipped. Among the first nine, a fielder whose
            // position gives a non-negative starting offensive position starts in that column;
            // later fielders and any with a negative result go to the bench.
            for (int i = 0; i < _teamRosterData.Fielders.Count; ++i)
            {
                int playerId = _teamRosterData.Fielders[i].PlayerId;

                if (playerId != -1)
                {
                    PlayerData player = ManagerSingleton<SimulationDataManager>.Instance.GetPlayerList(rosterType).GetPlayer(playerId);
                    eOffensePosition startingBatPos = _teamRosterData.Fielders[i].RbiPosition.GetStartingOffensivePosition(useDesignatedHitter);

                    if (i < 9 && startingBatPos >= 0)
                    {
                        _usedBatters[(int)startingBatPos].Add(new BatterEntry(player));
                    }
                    else
                    {
                        _bench.Add(player);
                    }
                }
            }

            // Every roster pitcher goes into AllPitchers and the bullpen, and none into
            // _usedPitchers, so GetCurrentPitcherEntry returns null until a pitcher is added.
            for (int i = 0; i < _teamRosterData.Pitchers.Count; ++i)
            {
                PlayerData player = ManagerSingleton<SimulationDataManager>.Instance.GetPlayerList(rosterType).GetPlayer(_teamRosterData.Pitchers[i].PlayerId);
                AllPitchers.Add(player);
                _bullpen.Add(_teamRosterData.Pitchers[i]);
            }

            // Copies the starting bench so the full list survives later substitutions.
            AllBenchPlayers.AddRange(_bench);

            // Must run after the columns exist because it loops over UsedBatters.Count; it also
            // reads Fielders[0..8], so the roster needs at least nine fielders.
            GetFieldPositions();
        }

        private bool IsMultiplayer
        {
            get { return ManagerSingleton<GlobalData>.Instance.GameSetup.IsMultiplayer; }
        }

        /// <summary>
        /// This getter, like Bench and Bullpen, returns the live list rather than a copy, so
        /// callers that change it change the card.
        /// </summary>
        public List<List<BatterEntry>> UsedBatters
        {
            get { return _usedBatters; }
        }

        public List<PitcherEntry> UsedPitchers
        {
            get { return _usedPitchers; }
        }

        public List<PlayerData> Bench
        {
            get { return _bench; }
        }

        public List<PlayerData> AllBenchPlayers { get; private set; }

        public List<RBITeam.PitcherInfo> Bullpen
        {
            get { return _bullpen; }
        }

        public List<PlayerData> AllPitchers { get; private set; }
        public List<PlayerData> StartingPitcherRotation { get; private set; }

        /// <summary>
        /// Changing this flag changes which column each batting position maps to, because
        /// GetStartingOffensivePosition takes it as an argument.
        /// </summary>
        public bool UseDesignatedHitter
        {
            get { return _useDesignatedHitter; }
            set { _useDesignatedHitter = value; }
        }

        public eRosterType RosterType
        {
            get { return _rosterType; }
            private set { _rosterType = value; }
        }

        public bool LastPitcherRemoved
        {
            get { return _lastPitcherRemoved; }
        }

        public RBITeam.RosterData TeamRosterData
        {
            get { return _teamRosterData; }
        }

        public List<eRBITeamPosition> FieldPositions
        {
            get { return _fieldPositions; }
        }

        /// <summary>
        /// Only checks that at least one bullpen pitcher remains.
        /// </summary>
        public bool IsPitcherReplacementAllowed()
        {
            return _bullpen.Count > 0;
        }

        /// <summary>
        /// The replacement is added as the newest pitcher whether or not it is found in the
        /// bullpen; the search only removes a match when there is one.
        /// </summary>
        public void ReplacePitcher(PlayerData replacementPitcher, eTeam team)
        {
            bool success = false;
            for (int i = 0; i < _bullpen.Count; ++i)
            {
                if (replacementPitcher.Id == _bullpen[i].PlayerId)
                {
                    _bullpen.RemoveAt(i);

                    success = true;
                    break;
                }
            }

            PitcherEntry newPitcherEntry = new PitcherEntry(replacementPitcher, team);  //here we make the new pitcher
            _usedPitchers.Add(newPitcherEntry);

            // Without a DH the pitcher also bats, so the PitcherOrDH column gets a batter entry
            // that shares the pitcher's GamePlayerData, and a pitcher is on the mound again. With
            // a DH the batting columns are left untouched.
            if (!_useDesignatedHitter)
            {
                ReplaceBatter(eOffensePosition.PitcherOrDH, replacementPitcher, true, newPitcherEntry.GameData);
                _lastPitcherRemoved = false;
            }
        }

        public bool IsBatterReplacementAllowed(int battingPosition)
        {
            ValidateBattingPosition(battingPosition);

            // An index outside 0-8 throws from the list indexer.
            eOffensePosition offPos = _fieldPositions[battingPosition].GetStartingOffensivePosition(_useDesignatedHitter);

            // The pitcher's batting slot can be refilled only if the bullpen still has someone;
            // any other slot only needs a non-empty bench, and the pitcher's slot needs that as
            // well.
            bool isPitcher = (offPos == eOffensePosition.PitcherOrDH) && (_useDesignatedHitter == false);
            if (isPitcher && !IsPitcherReplacementAllowed())
            {
                return false;
            }

            return _bench.Count > 0;
        }

        /// <summary>
        /// Turns the DH's batting-order spot into the starting pitcher's spot and switches DH use
        /// off; nothing happens if no DH is in the order. Only _fieldPositions and the flag change,
        /// and no batter entry is added or moved.
        /// </summary>
        public void DisableDHPosition()
        {
            int dhPosIndex = _fieldPositions.IndexOf(eRBITeamPosition.DesignatedHitter);
            if (dhPosIndex != -1)
            {
                _fieldPositions[dhPosIndex] = eRBITeamPosition.StartingPitcher;

                _useDesignatedHitter = false;
            }
        }

        /// <summary>
        /// The two players keep their batting-order spots but trade fielding positions. Example:
        /// order index 3 holds SS with player X and index 5 holds 2B with player Y; afterward index
        /// 3 holds 2B, and the 2B column's current entry is X, so X still bats fourth.
        /// </summary>
        public void SwitchPlayerFieldPositions(eRBITeamPosition position1, eRBITeamPosition position2)
        {
            // Only eRBITeamPosition values 0 through 8 qualify, and the two positions must differ.
            bool validFieldPositions = position1 >= 0 && (int)position1 < 9 &&
                position2 >= 0 && (int)position2 < 9 &&
                position1 != position2;

            if (validFieldPositions)
            {
                int position1Index = _fieldPositions.IndexOf(position1);
                int position2Index = _fieldPositions.IndexOf(position2);

                if (position1Index != -1 && position2Index != -1)
                {
                    _fieldPositions[position2Index] = position1;
                    _fieldPositions[position1Index] = position2;

                    eOffensePosition currentBatterStartingPos = position1.GetStartingOffensivePosition(UseDesignatedHitter);
                    eOffensePosition nextBatterStartingPos = position2.GetStartingOffensivePosition(UseDesignatedHitter);

                    // When both positions map to the same column, only the position labels change.
                    // Otherwise only the two current (last) entries move, and earlier entries stay
                    // in their original columns.
                    if (currentBatterStartingPos != nextBatterStartingPos)
                    {
                        List<BatterEntry> currentBatterList = _usedBatters[(int)currentBatterStartingPos];
                        BatterEntry currentBatter = currentBatterList[currentBatterList.Count - 1];
                        currentBatterList.Remove(currentBatter);

                        List<BatterEntry> nextBatterList = _usedBatters[(int)nextBatterStartingPos];
                        BatterEntry nextBatter = nextBatterList[nextBatterList.Count - 1];
                        nextBatterList.Remove(nextBatter);

                        currentBatterList.Add(nextBatter);
                        nextBatterList.Add(currentBatter);
                    }
                }
                else if (position1Index == -1)
                {
                    Debug.LogError("LineupCard::SwitchPlayerFieldPositions: Failed to find " + position1 + " in _fieldPositions");
                }
                else
                {
                    Debug.LogError("LineupCard::SwitchPlayerFieldPositions: Failed to find " + position2 + " in _fieldPositions");
                }
            }
            else
            {
                Debug.LogError("LineupCard::SwitchPlayerFieldPositions: Invalid positions: " + position1 + " and " + position2);
            }
        }

        /// <summary>
        /// Maps the batting-order index to its column and appends the replacement there; the
        /// replacement is never treated as a pitcher, even in the pitcher's slot.
        /// </summary>
        public void ReplaceBatter(int battingPosition, PlayerData replacementBatter)
        {
            ValidateBattingPosition(battingPosition);
            ReplaceBatter(_fieldPositions[battingPosition].GetStartingOffensivePosition(_useDesignatedHitter), replacementBatter, false, null);
        }

        /// <summary>
        /// Appends a new entry, making it the column's current batter; earlier entries stay for
        /// stat totals and GetSubbedBatters.
        /// </summary>
        private void ReplaceBatter(eOffensePosition offensivePosition, PlayerData replacementBatter, bool replacementIsPitcher, GamePlayerData pitcherData)
        {
            // A non-pitcher taking the pitcher's slot with no DH takes the pitcher out of the
            // game, so GetCurrentPitcherEntry returns null until ReplacePitcher runs.
            bool removingPitcher = (offensivePosition == eOffensePosition.PitcherOrDH) && (_useDesignatedHitter == false);
            if (removingPitcher && !replacementIsPitcher)
            {
                _lastPitcherRemoved = true;
            }

            if (!replacementIsPitcher)
            {
                // A player who is not on the bench is still added to the column; Remove just
                // returns false.
                bool batterWasRemoved = _bench.Remove(replacementBatter);
            }

            if (replacementIsPitcher)
            {
                // The entry wraps the pitcher's existing game data instead of creating new data.
                _usedBatters[(int)offensivePosition].Add(new BatterEntry(pitcherData));
            }
            else
            {
                _usedBatters[(int)offensivePosition].Add(new BatterEntry(replacementBatter));
            }
        }

        /// <summary>
        /// Returns BenchPlayer for any index outside the order instead of throwing.
        /// </summary>
        public eRBITeamPosition GetRBIPosForBattingPos(int battingPos)
        {
            eRBITeamPosition rbiPos = eRBITeamPosition.BenchPlayer;
            if (battingPos >= 0 && battingPos < _fieldPositions.Count)
            {
                rbiPos = _fieldPositions[battingPos];
            }

            return rbiPos;
        }

        public BatterEntry GetCurrentBatterEntry(int battingPosition)
        {
            ValidateBattingPosition(battingPosition);

            return GetCurrentBatterEntry(_fieldPositions[battingPosition].GetStartingOffensivePosition(_useDesignatedHitter));
        }

        /// <summary>
        /// Throws if the column has no entries.
        /// </summary>
        private BatterEntry GetCurrentBatterEntry(eOffensePosition offensePosition)
        {
            List<BatterEntry> usedBatterColumn = _usedBatters[(int)offensePosition];
            return usedBatterColumn[usedBatterColumn.Count - 1];
        }

        public PitcherEntry GetCurrentPitcherEntry()
        {
            // Null when no pitcher has been added yet or the pitcher left the batting order with
            // no DH; GetLastPitcherEntry ignores the second case.
            if (_lastPitcherRemoved || _usedPitchers.Count - 1 < 0)
            {
                return null;
            }
            return _usedPitchers[_usedPitchers.Count - 1];
        }

        public PitcherEntry GetLastPitcherEntry()
        {
            if (_usedPitchers.Count - 1 < 0)
            {
                return null;
            }
            return _usedPitchers[_usedPitchers.Count - 1];
        }

        public PlayerEntry GetCurrentFielderEntry(eDefensePosition defensePosition)
        {
            PlayerEntry entry = null;

            // The pitcher comes from the pitcher list, which can give null; every other defensive
            // position is found through the current entry of its offense column.
            if (defensePosition == eDefensePosition.ke_Pitcher)
            {
                entry = GetCurrentPitcherEntry();
            }
            else
            {
                entry = GetCurrentBatterEntry(defensePosition.GetOffensePosition());
            }

            return entry;
        }

        /// <summary>
        /// Returns the first bullpen pitcher whose rotation position equals the closer constant, or
        /// null if none remains, looking the player up by the card's own roster type.
        /// </summary>
        public PlayerData GetCloserPitcher()
        {
            PlayerData player = null;

            for (int i = 0; i < _bullpen.Count; ++i)
            {
                if (_bullpen[i].RotationPosition == RBITeam.kCloserPitcherRotationPosition)
                {
                    player = ManagerSingleton<SimulationDataManager>.Instance.GetPlayerList(_rosterType).GetPlayer(_bullpen[i].PlayerId);
                    break;
                }
            }

            return player;
        }

        public List<RBITeam.PitcherInfo> GetAvailablePitchers()
        {
            return _bullpen;
        }

        public List<PlayerData> GetAvailableBatters()
        {
            return _bench;
        }

        public PlayerData GetCurrentPitcherData()
        {
            PlayerData player = null;
            PitcherEntry pitcherEntry = GetCurrentPitcherEntry();
            if (pitcherEntry != null)
            {
                player = pitcherEntry.PlayerData;
            }

            return player;
        }

        public List<PlayerData> GetCurrentBatters()
        {
            // The result is indexed by column (offensive position), not by batting order;
            // GetCurrentBattersInBattingOrder reorders it.
            List<PlayerData> currentBatters = new List<PlayerData>();

            int numPositions = UsedBatters.Count;
            for (int i = 0; i < numPositions; ++i)
            {
                List<BatterEntry> positionList = UsedBatters[i];
                int index = positionList.Count - 1;

                BatterEntry batterEntry = positionList[index];
                currentBatters.Add(batterEntry.PlayerData);
            }

            return currentBatters;
        }

        /// <summary>
        /// Collects earlier occupants of each column, skipping the current one. Example: a column
        /// [A, B, C] with C current yields A and B, minus any whose natural position is a pitcher.
        /// </summary>
        public List<PlayerData> GetSubbedBatters()
        {
            List<PlayerData> subbedBatters = new List<PlayerData>();

            int numPositions = UsedBatters.Count;
            for (int i = 0; i < numPositions; ++i)
            {
                List<BatterEntry> positionList = UsedBatters[i];
                int numInPosition = positionList.Count;

                if (numInPosition > 1)
                {
                    --numInPosition; // Don't add the current batter

                    for (int j = 0; j < numInPosition; ++j)
                    {
                        BatterEntry batterEntry = positionList[j];
                        PlayerData player = batterEntry.PlayerData;
                        if (!player.NaturalPosition.IsPitcher())
                        {
                            subbedBatters.Add(batterEntry.PlayerData);
                        }
                    }
                }
            }

            return subbedBatters;
        }

        public List<PlayerData> GetCurrentBattersInBattingOrder()
        {
            List<PlayerData> batters = new List<PlayerData>();

            List<PlayerData> currentBatters = GetCurrentBatters();

            // Example: if _fieldPositions[0] maps to column 5, the leadoff batter is
            // currentBatters[5]; every column needs a current batter.
            for (int i = 0; i < 9; ++i)
            {
                batters.Add(currentBatters[(int)_fieldPositions[i].GetStartingOffensivePosition(_useDesignatedHitter)]);
            }


            return batters;
        }

        /// <summary>
        /// Every used pitcher except the last; the result is empty when zero or one pitcher has
        /// been used, since the count drops to -1 or 0 and the loop doesn't run.
        /// </summary>
        public List<PlayerData> GetSubbedPitchers()
        {
            List<PlayerData> subbedPitchers = new List<PlayerData>();

            int numSubbedPitchers = UsedPitchers.Count;
            --numSubbedPitchers; // Don't add the current pitcher
            for (int i = 0; i < numSubbedPitchers; ++i)
            {
                PitcherEntry pitcherEntry = UsedPitchers[i];
                subbedPitchers.Add(pitcherEntry.PlayerData);
            }

            return subbedPitchers;
        }

        /// <summary>
        /// Reads the roster positions of the first nine fielders in roster order, so the roster's
        /// fielder order is the batting order.
        /// </summary>
        private void GetFieldPositions()
        {
            _fieldPositions = new List<eRBITeamPosition>();
            int numFP = UsedBatters.Count;
            for (int i = 0; i < numFP; i++)
            {
                _fieldPositions.Add(TeamRosterData.Fielders[i].RbiPosition);
            }
        }

        private void ValidateBattingPosition(int battingPosition)
        {
        }

        private PlayerData GetPlayerDataFromPlayerID(int playerId, eRosterType rosterType)
        {
            return ManagerSingleton<SimulationDataManager>.Instance.GetPlayerList(rosterType).GetPlayer(playerId);
        }

        /// <summary>
        /// Scans columns in order and returns the earliest matching entry, or null if the player
        /// never batted.
        /// </summary>
        public BattingResults GetBattingResultsFromPlayerId(int playerId)
        {
            foreach (List<BatterEntry> positionEntries in _usedBatters)
            {
                foreach (BatterEntry entry in positionEntries)
                {
                    if (playerId == entry.PlayerData.Id)
                    {
                        return entry.BattingResults;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Sums every entry ever used, replaced players included.
        /// </summary>
        public BattingResults GetTotalBattingResults()
        {
            BattingResults results = new BattingResults();

            foreach (List<BatterEntry> positionEntries in _usedBatters)
            {
                foreach (BatterEntry entry in positionEntries)
                {
                    results.Add(entry.BattingResults);
                }
            }

            return results;
        }

        public PitchingResults GetPitchingResultsFromPlayerId(int playerId)
        {
            foreach (PitcherEntry entry in _usedPitchers)
            {
                if (playerId == entry.PlayerData.Id)
                {
                    return entry.PitchingResults;
                }
            }

            return null;
        }

        public PitchingResults GetTotalPitchingResults()
        {
            PitchingResults results = new PitchingResults();

            foreach (PitcherEntry entry in _usedPitchers)
            {
                results.Add(entry.PitchingResults);
            }

            return results;
        }

        /// <summary>
        /// Adds pitcher entries and batter entries. A pitcher who also bats without a DH has two
        /// entries, each with its own FieldingResults, and both are included.
        /// </summary>
        public FieldingResults GetTotalFieldingResults()
        {
            FieldingResults results = new FieldingResults();

            foreach (PitcherEntry entry in _usedPitchers)
            {
                results.Add(entry.FieldingResults);
            }

            foreach (List<BatterEntry> positionEntries in _usedBatters)
            {
                foreach (BatterEntry entry in positionEntries)
                {
                    results.Add(entry.FieldingResults);
                }
            }

            return results;
        }

        public void IncreaseBattingStat(BatterEntry entry, BattingResults.CumulativeStats stat, int qty = 1)
        {
            // The RPC payload, in order, is player id, stat as int, quantity and team side as int;
            // it is sent before the local results change and the event fires.
            ManagerSingleton<BallGameModel>.Instance.SendServerToClientRPC("RPC_LineupCard_IncreaseBattingStat", RPCMode.Others, new object[] { entry.GameData.PlayerData.Id, (int)stat, qty, (int)_teamSide });

            entry.BattingResults.IncreaseStat(stat, qty);
            OnBattingStatUpdate(entry, stat, qty);
        }

        public void IncreasePitchingStat(PitcherEntry entry, PitchingResults.CumulativeStats stat, int qty = 1)
        {
            ManagerSingleton<BallGameModel>.Instance.SendServerToClientRPC("RPC_LineupCard_IncreasePitchingStat", RPCMode.Others, new object[] { entry.GameData.PlayerData.Id, (int)stat, qty, (int)_teamSide });

            entry.PitchingResults.IncreaseStat(stat, qty);
            OnPitchingStatUpdate(entry, stat, qty);
        }

        public void IncreaseFieldingStat(PlayerEntry entry, FieldingResults.CumulativeStats stat, int qty = 1)
        {
            ManagerSingleton<BallGameModel>.Instance.SendServerToClientRPC("RPC_LineupCard_IncreaseFieldingStat", RPCMode.Others, new object[] { entry.GameData.PlayerData.Id, (int)stat, qty, (int)_teamSide });

            entry.FieldingResults.IncreaseStat(stat, qty);
            OnFieldingStatUpdate(entry, stat, qty);
        }

        /// <summary>
        /// Matches by player id across all columns and returns the earliest entry, or null.
        /// </summary>
        public BatterEntry GetBatterEntryByPlayerId(int playerId)
        {
            foreach (List<BatterEntry> positionEntries in _usedBatters)
            {
                foreach (BatterEntry entry in positionEntries)
                {
                    if (entry.GameData.PlayerData.Id == playerId)
                    {
                        return entry;
                    }
                }
            }

            return null;
        }

        public PitcherEntry GetPitcherEntryByPlayerId(int playerId)
        {
            foreach (PitcherEntry entry in _usedPitchers)
            {
                if (entry.GameData.PlayerData.Id == playerId)
                {
                    return entry;
                }
            }

            return null;
        }

        /// <summary>
        /// Picks the relief pitcher (any pitcher after the starter) to be credited with the win.
        /// If no relief pitcher was used this function shall return null.
        /// The rules for determining the winning Pitcher here are as follows:
        /// 1) The Pitcher with the lowest ERA
        /// 2) If both Pitchers have the same ERA then the Pitcher with the lowest WHIP
        /// </summary>
        /// <returns></returns>
        public PitcherEntry DetermineReliefWinnerForStarter(TeamPlayerStats teamStats)
        {
            // Returns null when only one pitcher, or none, has been used.
            if (_usedPitchers.Count <= 1)
            {
                return null;
            }

            // Index 0 is always the starting pitcher
            int eraIndex = -1;
            // Tracks the best reliever so far; the first reliever seeds it, and the starter at
            // index 0 is never considered.
            PlayerStats currentERAStats = null;
            for (int i = 1; i < _usedPitchers.Count; ++i)
            {
                if (eraIndex == -1)
                {
                    eraIndex = i;
                    currentERAStats = teamStats.GetPlayerStatsRecord(_usedPitchers[i].PlayerData.Id);
                }
                else
                {
                    PlayerStats pitchingStats = teamStats.GetPlayerStatsRecord(_usedPitchers[i].PlayerData.Id);
                    // ERA and WHIP are compared as strings: "INF" means infinite, any other string
                    // is parsed as a float, and a tie means the strings are equal.
                    string currentERA = currentERAStats.GetERAasString();
                    string pitchingERA = pitchingStats.GetERAasString();

                    // The ERAs differ and the pitching ERA is not infinite:
                    // save it if the current ERA is infinite or the pitching ERA is lower
                    if ((currentERA != pitchingERA) && (pitchingERA != "INF"))
                    {
                        // Example: current "3.50" and next "2.25" differ and neither is "INF", so
                        // 3.50 > 2.25 makes the next pitcher the best; current "INF" loses to any
                        // finite ERA, and a next value of "INF" never replaces anyone.
                        if ( ((currentERA == "INF") && (pitchingERA != "INF")) ||
                             (Convert.ToSingle(currentERA) > Convert.ToSingle(pitchingERA)) )
                        {
                            eraIndex = i;
                            currentERAStats = pitchingStats;
                        }
                    }
                    else if (currentERA == pitchingERA)
                    {
                        // Both ERA are the same, we determine the winner by their WHIP instead
                        string currentWHIP = currentERAStats.GetWHIPasString();
                        // When the WHIPs are also equal, the earlier pitcher stays the winner.
                        string pitchingWHIP = pitchingStats.GetWHIPasString();

                        // Pitching WHIP is not the same as the current WHIP AND pitching WHIP is not infinite,
                        // then current WHIP is infinite OR pitching WHIP is lower than the current
                        if ((currentWHIP != pitchingWHIP) && (pitchingWHIP != "INF"))
                        {
                            if ( ((currentWHIP == "INF") && (pitchingWHIP != "INF")) ||
                                 (Convert.ToSingle(currentWHIP) > Convert.ToSingle(pitchingWHIP)) )
                            {
                                eraIndex = i;
                                currentERAStats = pitchingStats;
                            }
                        }
                    }
                }
            }
            
            if (eraIndex == -1)
            {
                return null;
            }

            return _usedPitchers[eraIndex];
        }

        /// <summary>
        /// Rebuilds the card from saved data, using the main user's roster type rather than
        /// _rosterType. Saved totals are added to fresh entries through IncreaseStat directly, so,
        /// unlike the IncreaseXStat methods, no RPC is sent and no event is raised.
        /// </summary>
        public void RestoreForGameInProgress(ref GameInProgress.TeamData teamData)
        {
            eRosterType rosterType = ManagerSingleton<GlobalData>.Instance.Session.MainUser.Options.RosterType;

            // Restore batters
            _bench.Clear();
            AllBenchPlayers.Clear();

            PlayerData player;
            for (int i = 0; i < 9; ++i)
            {
                // Each saved column replaces the matching column, and its last saved entry becomes
                // the current batter.
                _usedBatters[i].Clear();

                for (int j = 0; j < teamData.UsedBatters[i].Count; ++j)
                {
                    player = GetPlayerDataFromPlayerID(teamData.UsedBatters[i][j].Id, rosterType);
                    BatterEntry newBatterEntry = new BatterEntry(player);
                    newBatterEntry.BattingResults.IncreaseStat(BattingResults.CumulativeStats.AtBat, teamData.UsedBatters[i][j].BattingStats.AtBats);
                    newBatterEntry.BattingResults.IncreaseStat(BattingResults.CumulativeStats.Hit, teamData.UsedBatters[i][j].BattingStats.Hits);
                    newBatterEntry.BattingResults.IncreaseStat(BattingResults.CumulativeStats.Double, teamData.UsedBatters[i][j].BattingStats.Doubles);
                    newBatterEntry.BattingResults.IncreaseStat(BattingResults.CumulativeStats.Triple, teamData.UsedBatters[i][j].BattingStats.Triples);
                    newBatterEntry.BattingResults.IncreaseStat(BattingResults.CumulativeStats.Homerun, teamData.UsedBatters[i][j].BattingStats.Homeruns);
                    newBatterEntry.BattingResults.IncreaseStat(BattingResults.CumulativeStats.Run, teamData.UsedBatters[i][j].BattingStats.Runs);
                    newBatterEntry.BattingResults.IncreaseStat(BattingResults.CumulativeStats.RunBattedIn, teamData.UsedBatters[i][j].BattingStats.RunsBattedIn);
                    newBatterEntry.BattingResults.IncreaseStat(BattingResults.CumulativeStats.StrikeOut, teamData.UsedBatters[i][j].BattingStats.StrikeOuts);
                    newBatterEntry.BattingResults.IncreaseStat(BattingResults.CumulativeStats.Walk, teamData.UsedBatters[i][j].BattingStats.Walks);
                    newBatterEntry.BattingResults.IncreaseStat(BattingResults.CumulativeStats.HitByPitch, teamData.UsedBatters[i][j].BattingStats.HitByPitch);
                    newBatterEntry.BattingResults.IncreaseStat(BattingResults.CumulativeStats.StolenBase, teamData.UsedBatters[i][j].BattingStats.StolenBases);
                    newBatterEntry.FieldingResults.IncreaseStat(FieldingResults.CumulativeStats.Error, teamData.UsedBatters[i][j].FieldingStats.Errors);

                    _usedBatters[i].Add(newBatterEntry);
                }
            }

            // Overwrites the first nine roster fielders, then rebuilds _fieldPositions from them.
            for (int i = 0; i < 9; ++i)
            {
                _teamRosterData.Fielders[i] = teamData.BattingLineup[i];
            }
            GetFieldPositions();

            // The bench comes only from the saved ids, and AllBenchPlayers is reset to that same
            // list.
            for (int i = 0; i < teamData.Bench.Count; ++i)
            {
                player = GetPlayerDataFromPlayerID(teamData.Bench[i], rosterType);
                _bench.Add(player);
            }

            AllBenchPlayers.AddRange(_bench);

            // Restore pitchers
            _bullpen.Clear();

            for (int i = 0; i < teamData.UsedPitchers.Count; ++i)
            {
                player = GetPlayerDataFromPlayerID(teamData.UsedPitchers[i].Id, rosterType);
                PitcherEntry newPitcherEntry = new PitcherEntry(player, teamData.Team);
                newPitcherEntry.PitchingResults.IncreaseStat(PitchingResults.CumulativeStats.Out, teamData.UsedPitchers[i].PitchingStats.Outs);
                newPitcherEntry.PitchingResults.IncreaseStat(PitchingResults.CumulativeStats.Win, teamData.UsedPitchers[i].PitchingStats.Wins);
                newPitcherEntry.PitchingResults.IncreaseStat(PitchingResults.CumulativeStats.Loss, teamData.UsedPitchers[i].PitchingStats.Losses);
                newPitcherEntry.PitchingResults.IncreaseStat(PitchingResults.CumulativeStats.BlownSave, teamData.UsedPitchers[i].PitchingStats.BlownSaves);
                newPitcherEntry.PitchingResults.IncreaseStat(PitchingResults.CumulativeStats.Save, teamData.UsedPitchers[i].PitchingStats.Saves);
                newPitcherEntry.PitchingResults.IncreaseStat(PitchingResults.CumulativeStats.Run, teamData.UsedPitchers[i].PitchingStats.Runs);
                newPitcherEntry.PitchingResults.IncreaseStat(PitchingResults.CumulativeStats.EarnedRun, teamData.UsedPitchers[i].PitchingStats.EarnedRuns);
                newPitcherEntry.PitchingResults.IncreaseStat(PitchingResults.CumulativeStats.Hit, teamData.UsedPitchers[i].PitchingStats.Hits);
                newPitcherEntry.PitchingResults.IncreaseStat(PitchingResults.CumulativeStats.Double, teamData.UsedPitchers[i].PitchingStats.Doubles);
                newPitcherEntry.PitchingResults.IncreaseStat(PitchingResults.CumulativeStats.Triple, teamData.UsedPitchers[i].PitchingStats.Triples);
                newPitcherEntry.PitchingResults.IncreaseStat(PitchingResults.CumulativeStats.Homerun, teamData.UsedPitchers[i].PitchingStats.Homeruns);
                newPitcherEntry.PitchingResults.IncreaseStat(PitchingResults.CumulativeStats.StrikeOut, teamData.UsedPitchers[i].PitchingStats.StrikeOuts);
                newPitcherEntry.PitchingResults.IncreaseStat(PitchingResults.CumulativeStats.Walk, teamData.UsedPitchers[i].PitchingStats.Walks);
                newPitcherEntry.PitchingResults.IncreaseStat(PitchingResults.CumulativeStats.HitByPitch, teamData.UsedPitchers[i].PitchingStats.HitByPitch);
                newPitcherEntry.FieldingResults.IncreaseStat(FieldingResults.CumulativeStats.Error, teamData.UsedPitchers[i].FieldingStats.Errors);
                // Stamina is copied directly from the save instead of being derived from pitching
                // stats.
                newPitcherEntry.GameData.Stamina = teamData.UsedPitchers[i].SavedStamina;

                _usedPitchers.Add(newPitcherEntry);
            }

            // Saved bullpen ids are matched against the roster's pitchers and added in saved
            // order; an id with no roster match is dropped.
            for (int i = 0; i < teamData.Bullpen.Count; ++i)
            {
                for (int j = 0; j < _teamRosterData.Pitchers.Count; ++j)
                {
                    if (_teamRosterData.Pitchers[j].PlayerId == teamData.Bullpen[i])
                    {
                        _bullpen.Add(_teamRosterData.Pitchers[j]);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Batters are searched first, so a pitcher who also has a batter entry is returned as that
        /// BatterEntry.
        /// </summary>
        public LineupCard.PlayerEntry GetPlayerEntryByPlayerId(int playerId)
        {
            LineupCard.PlayerEntry entry = null;
            entry = GetBatterEntryByPlayerId(playerId);
            if (entry == null)
            {
                entry = GetPitcherEntryByPlayerId(playerId);
            }

            return entry;
        }
    }
}
