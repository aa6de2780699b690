/*
 * Models one playoff series as a node in a bracket tree, holding its two teams, per-game results,
 * the ids of winning, losing and saving pitchers, and up to two child series whose winners meet in
 * it. The blank constructor builds the whole subtree below a level through InitChildSeries and
 * then resets it with Clear. The byte constructor and SerializeToBuffer read and write the same
 * fixed field order, recursing into children in pre-order. SimulateUpTo runs as a Unity coroutine
 * that finishes the child series first, takes this series' teams from their winners, then
 * simulates games and regenerates pitcher stamina. Wins and the series winner are never stored but
 * are recounted from the played games each time they are read.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GameFramework.Math.Float;

namespace Game
{
    /// <summary>
    /// In SimulateUpTo a parent's teams are taken from its children's winners, so children are
    /// played before their parent.
    /// </summary>
    public class PostseasonSeries
    {
        /// <summary>
        /// League, level and team values are held as raw ints so they can be written with
        /// BitConverter; the enum properties below cast to and from them.
        /// </summary>
        private int _league;
        private int _level;
        private int _id;
        /// <summary>
        /// Child series feed their winners into this one. A lone child is kept in the second slot
        /// by InitChildSeries, and the byte constructor relies on this.
        /// </summary>
        private PostseasonSeries _childSeries1;
        private PostseasonSeries _childSeries2;
        private int _homeFieldAdvantageTeam;
        private int _otherTeam;
        /// <summary>
        /// Number of entries in _gameResults that hold real games. Slots at or past this index are
        /// ignored by GetWins and overwritten by the next game.
        /// </summary>
        private int _gamesPlayed;
        /// <summary>
        /// Sized to the level's MaxLength, so it can hold every game of the longest possible
        /// series.
        /// </summary>
        private GameResult[] _gameResults;
        /// <summary>
        /// An id is appended only for a game that supplied one, so these lists are not aligned with
        /// game numbers.
        /// </summary>
        private List<int> _winPitcherIds;
        private List<int> _losePitcherIds;
        private List<int> _savePitcherIds;

        #region Private Constants

        /// <summary>
        /// Number of slots written per pitcher list. Unused slots are written as -1, and ids past
        /// the seventh are not written.
        /// </summary>
        private static readonly int _kMaxPitcherIds = 7;

		/// <summary>
		/// Used only by GetObjectSize, as the count of 4-byte integer fields per series.
		/// </summary>
		private static readonly int kNumPostSeasonSeriesIntParams = 9;

        #endregion

        // Used to create a blank postseason
		public PostseasonSeries(eLeague league, ePostseasonLevel level, int id)
		{
			// These must be set before InitChildSeries, since that switch reads Level, League and
			// _id to decide which children to build.
			League = league;
			Level = level;
            _id = id;

			// Every slot gets a placeholder result, so serialization can write the full array
			// before any game is played.
			_gameResults = new GameResult[level.MaxLength()];
			for(int i = 0; i < _gameResults.Length; i++)
			{
				_gameResults[i] = new GameResult(true, 0, 0, false);
			}

            _winPitcherIds = new List<int>();
            _losePitcherIds = new List<int>();
            _savePitcherIds = new List<int>();

            // Building children here recurses: a World Series root creates 2 championship, 4
            // division and 2 wild card series, 9 nodes in all.
            InitChildSeries();
			// Clear also recurses into the children, which have already cleared themselves in
			// their own constructors.
			Clear();
		}

		// Used to load saved postseason series state
		public PostseasonSeries(Byte[] data, ref int ptr)
		{
			// Fields must be read in exactly the order SerializeToBuffer writes them. ptr is
			// advanced by 4 per int so the caller and nested reads continue where this one stops.
			_league = BitConverter.ToInt32(data, ptr);
			ptr += 4;

			_level = BitConverter.ToInt32(data, ptr);
			ptr += 4;

			_id = BitConverter.ToInt32(data, ptr);
			ptr += 4;

			_homeFieldAdvantageTeam = BitConverter.ToInt32(data, ptr);
			ptr += 4;

			_otherTeam = BitConverter.ToInt32(data, ptr);
			ptr += 4;

			_gamesPlayed = BitConverter.ToInt32(data, ptr);
			ptr += 4;

			// Level is already set from _level above, so the array length matches what was written
			// for this level.
			_gameResults = new GameResult[Level.MaxLength()];
			for(int i = 0; i < _gameResults.Length; i++)
			{
				_gameResults[i] = new GameResult(data, ref ptr);
			}

            _winPitcherIds = new List<int>();
            _losePitcherIds = new List<int>();
            _savePitcherIds = new List<int>();
            // Each of the seven rounds holds a win, lose and save id in that interleaved order. A
            // -1 marks an empty slot and is dropped, which restores lists of their saved length.
            for (int i = 0; i < _kMaxPitcherIds; i++)
			{
                int winPitcherId = BitConverter.ToInt32(data, ptr);
                ptr += 4;
                if(winPitcherId != -1)
                    _winPitcherIds.Add(winPitcherId);
                int losePitcherId = BitConverter.ToInt32(data, ptr);
                ptr += 4;
                if(losePitcherId != -1)
                    _losePitcherIds.Add(losePitcherId);
                int savePitcherId = BitConverter.ToInt32(data, ptr);
                ptr += 4;
                if(savePitcherId != -1)
                    _savePitcherIds.Add(savePitcherId);
            }

			// Count of children that follow in the stream, each one a full nested series read
			// recursively.
			int numChildSeries = BitConverter.ToInt32(data, ptr);
			ptr += 4;

			// Only a count of two places a series in the first slot.
			if(numChildSeries == 2)
			{
				_childSeries1 = new PostseasonSeries(data, ref ptr);
			}
			else
			{
				_childSeries1 = null;
			}

			// A count of one is read into the second slot, matching trees from InitChildSeries
			// where a single child is the second.
			if(numChildSeries == 1 || numChildSeries == 2)
			{
				_childSeries2 = new PostseasonSeries(data, ref ptr);
			}
			else
			{
				_childSeries2 = null;
			}
		}

        public bool Initialized
        {
            // True only once both teams are known. SimulateUpTo uses this to decide whether to
            // fill the teams from the child winners.
            get { return (HomeFieldAdvantageTeam != eTeam.None && OtherTeam != eTeam.None); }
        }

        public eLeague League
        {
            get { return (eLeague)_league; }
            private set { _league = (int)value; }
        }

        public ePostseasonLevel Level
        {
            get { return (ePostseasonLevel)_level; }
            private set { _level = (int)value; }
        }

        public int Id
        {
            get { return _id; }
        }
        
        public PostseasonSeries ChildSeries1
        {
            get { return _childSeries1; }
        }

        public PostseasonSeries ChildSeries2
        {
            get { return _childSeries2; }
        }

        public eTeam HomeFieldAdvantageTeam
        {
            get { return (eTeam)_homeFieldAdvantageTeam; }
            set { _homeFieldAdvantageTeam = (int)value; }
        }

        public eTeam OtherTeam
        {
            get { return (eTeam)_otherTeam; }
            set { _otherTeam = (int)value; }
        }   
        
        public int GamesPlayed
        {
            get { return _gamesPlayed; }
        }

        public GameResult[] GameResults
        {
            get { return _gameResults; }
        }

		public List<int> WinPitcherIds
		{
			get{ return _winPitcherIds; }
			set{ _winPitcherIds = value; }
		}

		public List<int> LossPitcherIds
		{
			get{ return _losePitcherIds; }
			set{ _losePitcherIds = value; }
		}

		public List<int> SavePitcherIds
		{
			get{ return _savePitcherIds; }
			set{ _savePitcherIds = value; }
		}

        #region IsComplete/Winner

        public bool IsComplete
        {
            get { return (WinningSide != ePostseasonSeriesSide.None); }
        }

        public eTeam Winner
        {
            get 
            { 
                // Winner stays None until one side has the required wins.
                if(IsComplete)
                    return GetTeam(WinningSide); 

                return eTeam.None;
            }
        }

        private ePostseasonSeriesSide WinningSide
        {
            get
            {
                // A side wins when its count of won games equals the level's WinsNeeded exactly.
                // For a level needing 4, a 4-2 record returns the side with 4. The home field side
                // is tested first.
                int requiredWinAmount = Level.WinsNeeded();

                if(GetWins(ePostseasonSeriesSide.HomeFieldAdvantageTeam) == requiredWinAmount)
                    return ePostseasonSeriesSide.HomeFieldAdvantageTeam;

                if(GetWins(ePostseasonSeriesSide.OtherTeam) == requiredWinAmount)
                    return ePostseasonSeriesSide.OtherTeam;

                return ePostseasonSeriesSide.None;
            }
        }

        #endregion

        /// <summary>
        /// Writes this series and then its children in pre-order, and returns the offset just past
        /// the last byte written. The buffer must already be large enough, since Buffer.BlockCopy
        /// does not grow it.
        /// </summary>
        public int SerializeToBuffer(ref byte[] buffer, int ptr)
        {
            Buffer.BlockCopy(BitConverter.GetBytes(_league), 0, buffer, ptr, 4);
            ptr += 4;
            
            Buffer.BlockCopy(BitConverter.GetBytes(_level), 0, buffer, ptr, 4);
            ptr += 4;

            Buffer.BlockCopy(BitConverter.GetBytes(_id), 0, buffer, ptr, 4);
            ptr += 4;

            Buffer.BlockCopy(BitConverter.GetBytes(_homeFieldAdvantageTeam), 0, buffer, ptr, 4);
            ptr += 4;

            Buffer.BlockCopy(BitConverter.GetBytes(_otherTeam), 0, buffer, ptr, 4);
            ptr += 4;

            Buffer.BlockCopy(BitConverter.GetBytes(_gamesPlayed), 0, buffer, ptr, 4);
            ptr += 4;

            // All MaxLength slots are written, played or not, so the reader can size its array
            // from the level alone.
            for(int i = 0; i < _gameResults.Length; i++)
            {
                ptr = _gameResults[i].SerializeToBuffer(ref buffer, ptr);
            }

            // Data for pitcher records
            for(int i = 0; i < _kMaxPitcherIds; i++)
			{
                // A list shorter than seven is padded with -1. For example, two win ids write both
                // ids in rounds one and two, then -1 in rounds three to seven.
                int playerId = 0;
				if(i < _winPitcherIds.Count)
				{
					playerId = _winPitcherIds[i];
                }
				else
				{
					playerId = -1;
				}
				Buffer.BlockCopy(BitConverter.GetBytes(playerId), 0, buffer, ptr, 4);
				ptr += 4;

				if(i < _losePitcherIds.Count)
				{
					playerId = _losePitcherIds[i];
				}
				else
				{
					playerId = -1;
				}
				Buffer.BlockCopy(BitConverter.GetBytes(playerId), 0, buffer, ptr, 4);
				ptr += 4;

				if(i < _savePitcherIds.Count)
				{
					playerId = _savePitcherIds[i];
				}
				else
				{
					playerId = -1;
				}
				Buffer.BlockCopy(BitConverter.GetBytes(playerId), 0, buffer, ptr, 4);
				ptr += 4;
			}
            
            // The count tells the reader how many nested series to parse. When it is one, the
            // reader treats that child as the second.
            int numChildSeries = 0;
            if(_childSeries1 != null)
                numChildSeries++;

            if(_childSeries2 != null)
                numChildSeries++;

            Buffer.BlockCopy(BitConverter.GetBytes(numChildSeries), 0, buffer, ptr, 4);
            ptr += 4;

            if(_childSeries1 != null)
                ptr = _childSeries1.SerializeToBuffer(ref buffer, ptr);

            if(_childSeries2 != null)
                ptr = _childSeries2.SerializeToBuffer(ref buffer, ptr);

            return ptr;
        }

        /// <summary>
        /// Returns the byte size of one node's own fields, using the World Series MaxLength for the
        /// game results. Nested child series are not included.
        /// </summary>
        public static int GetObjectSize()
        {
            int s = 0;

            ePostseasonLevel level = ePostseasonLevel.WorldSeries;
            // With the constants shown this is 9 * 4 = 36 bytes, plus MaxLength times the
            // GameResult size, plus 7 * 3 * 4 = 84 bytes.
            s = kNumPostSeasonSeriesIntParams * 4 + // number of ints
                level.MaxLength() * GameResult.GetObjectSize()
                + _kMaxPitcherIds * 3 * 4; // ids of winning, saving and losing pitcher                   

            return s;
        }

        #region Gameplay

        /// <summary>
        /// Resets the played-game count, the pitcher lists and both teams for this series and every
        /// descendant. Stored game results stay in place but are ignored because _gamesPlayed is
        /// zero.
        /// </summary>
        public void Clear()
        {
            _gamesPlayed = 0;

            _winPitcherIds.Clear();
            _losePitcherIds.Clear();
            _savePitcherIds.Clear();

            HomeFieldAdvantageTeam = eTeam.None;
            OtherTeam = eTeam.None;

            if(ChildSeries1 != null)
                ChildSeries1.Clear();

            if(ChildSeries2 != null)
                ChildSeries2.Clear();
        }

        /// <summary>
        /// Finds the series with the given league, level and id by depth-first search. A node at
        /// the searched level either matches or returns null without descending further. A node
        /// with a different, non-None league is pruned along with its whole subtree.
        /// </summary>
        public PostseasonSeries GetSeries(eLeague searchedLeague, ePostseasonLevel searchedLevel, int searchedId)
        {
            if(Level == searchedLevel)
            {
                if(League == searchedLeague && _id == searchedId)
                    return this;
                
                return null;
            }

            if(League != eLeague.None && League != searchedLeague)
                return null;
            
            if(ChildSeries1 != null)
            {
                PostseasonSeries result = ChildSeries1.GetSeries(searchedLeague, searchedLevel, searchedId);
                if(result != null)
                    return result;
            }

            if(ChildSeries2 != null)
            {
                PostseasonSeries result = ChildSeries2.GetSeries(searchedLeague, searchedLevel, searchedId);
                if(result != null)
                    return result;
            }

            return null;
        }


        /// <summary>
        /// Appends every series in which the team is on either side, in pre-order: this node, then
        /// the first subtree, then the second. The list is not cleared first.
        /// </summary>
        public void GetAllTeamSeries(eTeam team, List<PostseasonSeries> series)
        {
            if(HomeFieldAdvantageTeam == team || OtherTeam == team)
            {
                series.Add(this);
            }

            if(ChildSeries1 != null)
            {
                ChildSeries1.GetAllTeamSeries(team, series);
            }

            if(ChildSeries2 != null)
            {
                ChildSeries2.GetAllTeamSeries(team, series);
            }
        }

        /// <summary>
        /// Returns the first series containing the team in pre-order, which is the one closest to
        /// the root, or null if the team is in none.
        /// </summary>
        public PostseasonSeries GetTeamSeries(eTeam team)
        {
            if(HomeFieldAdvantageTeam == team || OtherTeam == team)
                return this;

            if(ChildSeries1 != null)
            {
                PostseasonSeries result = ChildSeries1.GetTeamSeries(team);
                if(result != null)
                    return result;
            }

            if(ChildSeries2 != null)
            {
                PostseasonSeries result = ChildSeries2.GetTeamSeries(team);
                if(result != null)
                    return result;
            }

            return null;
        }

        /// <summary>
        /// Records the next game at index _gamesPlayed; applying more than MaxLength games makes
        /// the array index throw. A pitcher id of -1 means none and is not appended.
        /// </summary>
        public void ApplyGameResult( GameResult result
								   , int winPitcherId = -1
								   , int losePitcherId = -1
								   , int savePitcherId = -1
								   )
        {
            _gameResults[_gamesPlayed] = result;
            _gamesPlayed++;
			if(winPitcherId != -1)
			{
				_winPitcherIds.Add(winPitcherId);
			}
			if(losePitcherId != -1)
			{
				_losePitcherIds.Add(losePitcherId);
			}
			if(savePitcherId != -1)
			{
				_savePitcherIds.Add(savePitcherId);
			}
        }

        /// <summary>
        /// First runs both child series toward the same target, then plays this series' games if
        /// simulationLevel is not below Level. simulationGameCount limits only the series at
        /// exactly simulationLevel; series below it are played out.
        /// </summary>
        public IEnumerator SimulateUpTo(ePostseasonLevel simulationLevel, int simulationGameCount, Postseason postseason )
        {
            // A finished series returns at once without visiting its children.
            if(IsComplete)
                yield break;

            if(_childSeries1 != null)
            {
                // Yielding the started coroutine makes this one wait until the child finishes, so
                // child 1 is fully simulated before child 2 starts.
                yield return ManagerSingleton<SimulationDataManager>.Instance.StartCoroutine
														( _childSeries1.SimulateUpTo( simulationLevel
																					, simulationGameCount
																					, postseason
																					)
														);
            }

            if(_childSeries2 != null)
            {
                yield return ManagerSingleton<SimulationDataManager>.Instance.StartCoroutine
														( _childSeries2.SimulateUpTo( simulationLevel
																					, simulationGameCount
																					, postseason
																					)
                                                        );
			}

			// Bail out early if we haven't reached the desired level
			if(simulationLevel < Level)
				yield break;

            // Teams are filled in only after the children have been simulated, because their
            // winners are read here.
            if(!Initialized)
            {
                // Only the second child's winner is read here. In trees from InitChildSeries, the
                // one node with a single child, division series 0, keeps it in that slot.
                if(HomeFieldAdvantageTeam != eTeam.None)
                {
                    // If the home team is already set, we can use that one as the home team for the
                    // sake of simmed data, and the other team as the away team.
                    OtherTeam = _childSeries2.Winner;
                }
                else
                {
					// Find out which team has hom field advantage
					PostseasonTeamEntry series1WinnerEntry = new PostseasonTeamEntry(postseason, Level, _childSeries1.Winner);
					PostseasonTeamEntry series2WinnerEntry = new PostseasonTeamEntry(postseason, Level, _childSeries2.Winner);

					// A CompareTo result of 1 gives the first child's winner home field, and -1
					// gives it to the second's. Any other result leaves both teams unset, so
					// Initialized stays false.
					int comparisonResult = series1WinnerEntry.CompareTo(series2WinnerEntry);
					if(comparisonResult == 1)
					{
						HomeFieldAdvantageTeam = series1WinnerEntry.Team;
						OtherTeam = series2WinnerEntry.Team;
					}
					else if(comparisonResult == -1)
					{
						HomeFieldAdvantageTeam = series2WinnerEntry.Team;
						OtherTeam = series1WinnerEntry.Team;
					}
				}
			}

            // If we are at the parent level, and match the Postseason
            // or if we are below it in the hierarchy
            // simulate until complete, or matching the number of games played
            if( simulationLevel >= Level && !IsComplete )
            {
                int gameNumberToReach;

                //if above our target level
                if(simulationLevel > Level)
                {
                    // The loop stops on IsComplete first, so MaxLength is only an upper bound on
                    // the games played.
                    gameNumberToReach = Level.MaxLength();  //simulate entire game
                }
				else
                {
                    // With MaxLength 7 and a count of 3, at most games 1 to 3 are played now. A
                    // later call with a higher count continues from _gamesPlayed.
                    gameNumberToReach = simulationGameCount; //obey simulationGameCount
                }

                while(!IsComplete && _gamesPlayed < gameNumberToReach)
                {
                    // Which series side is home changes with the game number, as mapped by
                    // Level.GetTeamPostseasonSide.
                    eTeam homeTeam = GetTeam(TeamSide.Home, _gamesPlayed);
                    eTeam awayTeam = GetTeam(TeamSide.Away, _gamesPlayed);

                    eRosterType rosterType = postseason.RosterType;
                    LWGameScore simResult = ManagerSingleton<GlobalData>.Instance.GameSetup.SimGameEngine
                                                .SimulateAiGame(homeTeam, awayTeam, rosterType);

                    // Stored as whether the home team won plus both scores, home first. Simulated
                    // games add no ids to the pitcher lists.
                    _gameResults[_gamesPlayed] = new GameResult( simResult.WinningSide == TeamSide.Home
                                                               , simResult.GetTeamRuns(TeamSide.Home)
                                                               , simResult.GetTeamRuns(TeamSide.Away)
                                                               , simResult.WasGameSimmed
                                                              );

                    _gamesPlayed++;

                    // Simulate the stamina regeneration
                    if(postseason.RosterSize == 25)
                    {
                        // One day of rest per game. When this game ends the series, the days of
                        // the unplayed games plus one more are added: MaxLength 7 ending after
                        // game 5 gives 1 + (7 - 5) + 1 = 4 days.
                        int numDays = 1;
                        if(IsComplete)
                            numDays += (Level.MaxLength() - _gamesPlayed) + 1;

                        StaminaRollover(numDays, postseason);
                    }
                }
			} // if(simulationLevel >= Level ....

            yield return null;
        }

        /// <summary>
        /// Regenerates saved stamina for every player of both teams in the last played game.
        /// _gamesPlayed must be at least 1, since game _gamesPlayed - 1 picks the teams.
        /// </summary>
        public void StaminaRollover(int numDays, Postseason postseason)
        {
			for(int side = 0; side < 2; side++)
			{
				// Grab the team stats to determine which players can regenerate stamina.
				eTeam eachTeam = GetTeam((TeamSide)side, _gamesPlayed - 1);
                // A team with no stats record, or with no records array, is skipped.
                TeamPlayerStats teamPlayerStats = postseason.GetTeamPlayerStatsForTeam(eachTeam);
				PlayerStats[] statRecords = null;
				if(teamPlayerStats != null)
				{
					statRecords = teamPlayerStats.PlayerStatRecords;
				}

				if(statRecords != null)
				{
					foreach(PlayerStats stats in statRecords)
					{
						// Players already within 0.0001 of MaxStamina are left alone.
						if(stats != null && !stats.SavedStamina.AreEqual(stats.MaxStamina, 0.0001f))
						{
							// AKA increase by StaminaRegenPercent * MaxStamina but always StaminaRegenMin POINTS at a minimum
							float regenRate = stats.MaxStamina * (ManagerSingleton<PitchCalculator>.Instance.PitchConstants.StaminaRegenPercent / 100.0f);
							// For example, MaxStamina 100 with a 20 percent rate gives 20. If
							// StaminaRegenMin is 30 the rate becomes 30, and over 4 days 120 is
							// added to SavedStamina, which is then clamped to 100.
							if(regenRate < ManagerSingleton<PitchCalculator>.Instance.PitchConstants.StaminaRegenMin)
							{
								regenRate = ManagerSingleton<PitchCalculator>.Instance.PitchConstants.StaminaRegenMin;
							}

							// This will add n game days worth of stamina
							regenRate *= numDays;

							// stats are only updated at the end of a game, and all other stat use
							//  is inside the game where stamina is used mid game, so we need to to
							// 	use saved stamina, so we add rather than set the stamina
							stats.SavedStamina = Mathf.Min(stats.SavedStamina + regenRate, stats.MaxStamina);
						}
					}
				}
			}
        }
        #endregion

        #region Helpers
        /// <summary>
        /// Counts played games won by the team on the given series side. A side with no team set
        /// maps to eTeam.None.
        /// </summary>
        public int GetWins(ePostseasonSeriesSide side)
        {
            eTeam team = GetTeam(side);
            return GetWins(team);
        }

        /// <summary>
        /// Recounts from the stored results on every call, looking only at the first _gamesPlayed
        /// games.
        /// </summary>
        public int GetWins(eTeam team)
        {
            int wins = 0;
            for(int i = 0 ; i < _gamesPlayed; i++)
            {
                if(GetTeam(GetWinner(i)) == team)
                {
                    wins++;
                }
            }
            return wins;
        }

        #region GetTeam/GetWinner
        /// <summary>
        /// Converts the home or away winner of one game into a series side, using the level's
        /// mapping of which side is home for that game number. gameNumber must be within
        /// GameResults.
        /// </summary>
        public ePostseasonSeriesSide GetWinner(int gameNumber)
        {
            TeamSide winningSide = _gameResults[gameNumber].WinningSide;
            return Level.GetTeamPostseasonSide(winningSide, gameNumber);
        }

        /// <summary>
        /// Finds the team playing home or away in a given game by mapping the side through
        /// Level.GetTeamPostseasonSide.
        /// </summary>
        public eTeam GetTeam(TeamSide teamSide, int gameNumber)
        {
            return GetTeam(Level.GetTeamPostseasonSide(teamSide, gameNumber));
        }

        /// <summary>
        /// Any side other than the two named ones, such as None, gives eTeam.None.
        /// </summary>
        public eTeam GetTeam(ePostseasonSeriesSide side)
        {
            if(side == ePostseasonSeriesSide.HomeFieldAdvantageTeam)
                return HomeFieldAdvantageTeam;
            else if(side == ePostseasonSeriesSide.OtherTeam)
                return OtherTeam;

            return eTeam.None;
        }
        #endregion

        /// <summary>
        /// Chooses the children from Level, League and _id, and each new child runs this again. The
        /// World Series gets American and National championship series regardless of its own
        /// League. Championship series build division series 0 and 1, and division series 0 gets
        /// one wild card child in the second slot. Any other division id, or a wild card series,
        /// has no children.
        /// </summary>
        private void InitChildSeries()
        {
            switch(Level)
            {
                case ePostseasonLevel.WorldSeries:
                    _childSeries1 = new PostseasonSeries(eLeague.American, ePostseasonLevel.ChampionshipSeries, 0);
                    _childSeries2 = new PostseasonSeries(eLeague.National, ePostseasonLevel.ChampionshipSeries, 0);
                    break;
                case ePostseasonLevel.ChampionshipSeries:
                    _childSeries1 = new PostseasonSeries(League, ePostseasonLevel.DivisionSeries, 0);
                    _childSeries2 = new PostseasonSeries(League, ePostseasonLevel.DivisionSeries, 1);
                    break;
                case ePostseasonLevel.DivisionSeries:
                    _childSeries1 = null;
                    switch(_id)
                    {
                        case 0:
                            _childSeries2 = new PostseasonSeries(League, ePostseasonLevel.WildCardSeries, 0);
                            break;
                        case 1:
                            _childSeries2 = null;
                            break;
                    }
                    break;
                case ePostseasonLevel.WildCardSeries:
                    _childSeries1 = null;
                    _childSeries2 = null;
                    break;
            }
        }
        #endregion
    }
}
