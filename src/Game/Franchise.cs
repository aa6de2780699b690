/*
 * Tracks a multi-season franchise: the current Season, the user's team, games played, won and
 * lost, the mercy flag, an optional saved roster, and a table of per-team player stats with one
 * column per completed season. Setup starts season 1, and ApplyUserGameResult updates the counters
 * after each user game. SeasonRollover copies the finished season's stats into the table and
 * starts a new Season one year later. SerializeToBuffer and the byte[] constructor share one field
 * order. For each team they store only the first SeasonsPlayed - 1 columns, which are the ones
 * SeasonRollover has filled.
 */
using System;
using UnityEngine;
using Game.SaveGame;

namespace Game
{
    [System.Serializable]
    public class Franchise : AutosaveGameType
    {
        /// <summary>
        /// Year given to the first season; season N gets kCurrentYear + N - 1, and
        /// GetYearlyTeamPlayerStatsForTeam subtracts it to find a table column.
        /// </summary>
        public static readonly int kCurrentYear = 2017;
        /// <summary>
        /// Column count of the yearly stats table, one column per season.
        /// </summary>
        public static readonly int kMaxNumSeasons = 10;
        /// <summary>
        /// Ints written after the Season record: user team, seasons played, games played, games won
        /// and games lost.
        /// </summary>
        private static readonly int kNumFranchiseIntParams = 5;

        private int _userTeam;
        private bool _isMercy;
        
        public RBIRoster ActiveRoster;
        private TeamPlayerStats[,] _yearlyTeamPlayerStats;
        private Season _currentSeason;
        private int _seasonsPlayed;
        private int _gamesWon;
        private int _gamesLost;
        private int _gamesPlayed;

        public Franchise()
        {
            this.ActiveRoster = null;
            this.Clear();
        }

        /// <summary>
        /// Reads the Season first, then the five ints, the mercy flag, the roster flag with an
        /// optional roster, then the stats table team by team. For example, with SeasonsPlayed 3 it
        /// reads columns 0 and 1 for each of 30 teams, 60 records in all, and leaves the other
        /// cells null.
        /// </summary>
        public Franchise(byte[] data, ref int ptr) : base(data, ref ptr)
        {
            this._currentSeason = new Season(data, ref ptr);

            this._userTeam = BitConverter.ToInt32(data, ptr);
            ptr += sizeof(int);

            this._seasonsPlayed = BitConverter.ToInt32(data, ptr);
            ptr += sizeof(int);

            this._gamesPlayed = BitConverter.ToInt32(data, ptr);
            ptr += sizeof(int);

            this._gamesWon = BitConverter.ToInt32(data, ptr);
            ptr += sizeof(int);

            this._gamesLost = BitConverter.ToInt32(data, ptr);
            ptr += sizeof(int);

            this._isMercy = BitConverter.ToBoolean(data, ptr);
            ptr += sizeof(bool);

            bool useActiveRoster = BitConverter.ToBoolean(data, ptr);
            ptr += sizeof(bool);

            if (useActiveRoster)
            {
                this.ActiveRoster = new RBIRoster(data, ref ptr);
            }
            else
            {
                this.ActiveRoster = null;
            }

            // The team count of 30 must match the loops in SerializeToBuffer, Clear and
            // SeasonRollover and the factor in GetObjectSize.
            int kNumTeams = 30;
            this._yearlyTeamPlayerStats = new TeamPlayerStats[kNumTeams, kMaxNumSeasons];
            for (int i = 0; i < kNumTeams; ++i)
            {
                for (int j = 0; j < this._seasonsPlayed - 1; ++j)
                {
                    this._yearlyTeamPlayerStats[i, j] = new TeamPlayerStats(data, ref ptr);
                }
            }
        }

        public override string AutosaveFileName
        {
            get { return "franchise"; }
        }

        public override Session.SaveSlot AutosaveSaveSlot
        {
            get { return Session.SaveSlot.Franchise; }
        }

        public override eGameMode GameMode
        {
            get { return eGameMode.Franchise; }
        }

        public eTeam UserTeam
        {
            get { return (eTeam)this._userTeam; }
            private set { this._userTeam = (int)value; }
        }

        public bool IsMercy
        {
            get { return _isMercy; }
            set { _isMercy = value; }
        }

        public Season CurrentSeason
        {
            get { return this._currentSeason; }
            set { this._currentSeason = value; }
        }

        public int SeasonsPlayed
        {
            get { return this._seasonsPlayed; }
            set { this._seasonsPlayed = value; }
        }

        public int GamesWon
        {
            get { return this._gamesWon; }
            set { this._gamesWon = value; }
        }

        public int GamesLost
        {
            get { return this._gamesLost; }
            set { this._gamesLost = value; }
        }

        public int GamesPlayed
        {
            get { return this._gamesPlayed; }
            set { this._gamesPlayed = value; }
        }

        public bool Initialized { get { return this.CurrentSeason.Initialized; } }

        public bool EntireSeasonComplete
        {
            get { return this.CurrentSeason.EntireSeasonComplete; }
        }

        /// <summary>
        /// Reserves room for every table cell, a roster and a GameInProgress record, so the result
        /// is a maximum rather than the size of a given save.
        /// </summary>
        public static int GetObjectSize()
        {
            int ret = 0;
            ret = AutosaveGameType.GetObjectSize() + 
                  kNumFranchiseIntParams * sizeof(int) +
                  sizeof(bool) +
                  30 * kMaxNumSeasons * TeamPlayerStats.GetObjectSize() +
                  Season.GetObjectSize() +
                  RBIRoster.GetObjectSize() +
                  sizeof(bool) +
                  GameInProgress.GetObjectSize();
            return ret;
        }

        /// <summary>
        /// Writes the same layout the byte[] constructor reads, and returns the offset just past
        /// the last stats record.
        /// </summary>
        public int SerializeToBuffer(ref byte[] buffer, int ptr)
        {
            ptr = base.SerializeToBuffer(ref buffer, ptr);
		
            ptr = this._currentSeason.SerializeToBuffer(ref buffer, ptr);

            System.Buffer.BlockCopy(BitConverter.GetBytes(this._userTeam), 0, buffer, ptr, sizeof(int));
            ptr += sizeof(int);

            System.Buffer.BlockCopy(BitConverter.GetBytes(this._seasonsPlayed), 0, buffer, ptr, sizeof(int));
            ptr += sizeof(int);

            System.Buffer.BlockCopy(BitConverter.GetBytes(this._gamesPlayed), 0, buffer, ptr, sizeof(int));
            ptr += sizeof(int);

            System.Buffer.BlockCopy(BitConverter.GetBytes(this._gamesWon), 0, buffer, ptr, sizeof(int));
            ptr += sizeof(int);

            System.Buffer.BlockCopy(BitConverter.GetBytes(this._gamesLost), 0, buffer, ptr, sizeof(int));
            ptr += sizeof(int);

            System.Buffer.BlockCopy(BitConverter.GetBytes(this._isMercy), 0, buffer, ptr, sizeof(bool));
            ptr += sizeof(bool);

            bool useActiveRoster = this.ActiveRoster != null;
            System.Buffer.BlockCopy(BitConverter.GetBytes(useActiveRoster), 0, buffer, ptr, sizeof(bool));
            ptr += sizeof(bool);

            if (this.ActiveRoster != null)
            {
                ptr = this.ActiveRoster.SerializeToBuffer(ref buffer, ptr);
            }

            int kNumTeams = 30;
            for (int i = 0; i < kNumTeams; ++i)
            {
                for (int j = 0; j < this._seasonsPlayed - 1; ++j)
                {
                    ptr = this._yearlyTeamPlayerStats[i, j].SerializeToBuffer(ref buffer, ptr);
                }
            }

            return ptr;
        }

        /// <summary>
        /// Clear runs first, so all counters and the stats table start empty. SeasonsPlayed is set
        /// to 1 before the Season is set up, which makes the first season's year kCurrentYear. Both
        /// global flags are set so that end-of-season handling starts fresh.
        /// </summary>
        public void Setup(eSeasonType seasonType, eTeam team, eRosterType rosterType, int rosterSize)
        {
            this.Clear();
            ManagerSingleton<GlobalData>.Instance.EndOfSeasonPopupShown = false;
            ManagerSingleton<GlobalData>.Instance.ShouldCreateSeasonData = true;
            this._seasonsPlayed = 1;
		
            this._currentSeason.Setup(seasonType, team, rosterType, rosterSize, kCurrentYear + this._seasonsPlayed - 1);
            this.UserTeam = team;
        }

        /// <summary>
        /// Only the current Season's stats are initialized; the yearly table is left as it is.
        /// </summary>
        public void InitStats(int rosterSize)
        {
            this._currentSeason.InitStats();
        }

        /// <summary>
        /// Stores each team's finished-season stats in column SeasonsPlayed - 1, then increments
        /// SeasonsPlayed and builds a new Season with the old season type, user team, roster type
        /// and size. For example, at SeasonsPlayed 1 column 0 is filled, the count becomes 2, and
        /// the new season's year is kCurrentYear + 1.
        /// </summary>
        public void SeasonRollover()
        {
            var oldSeason = this._currentSeason;
            for (int i = 0; i < 30; ++i)
            {
                // Rows are indexed by the eTeam value cast from i, matching the (int)team lookup
                // in GetYearlyTeamPlayerStatsForTeam.
                TeamPlayerStats playerStats = oldSeason.GetTeamPlayerStatsForTeam((eTeam)i);
                this._yearlyTeamPlayerStats[i, this._seasonsPlayed - 1] = playerStats;
            }

            // Setup Current Season
            this._seasonsPlayed++;
            this._currentSeason = new Season();
            this._currentSeason.Setup(oldSeason.SeasonType, oldSeason.CurrentUserTeam, oldSeason.RosterType, oldSeason.RosterSize, kCurrentYear + this._seasonsPlayed - 1);
            this._currentSeason.InitStats();
        }

        public TeamPlayerStats GetYearlyTeamPlayerStatsForTeam(eTeam team, int year)
        {
            // Converts a season year into a table column; for example, kCurrentYear + 2 maps to
            // column 2, and a year outside the table returns null.
            int financialYear = year - kCurrentYear;
            if (financialYear >= 0 && financialYear < kMaxNumSeasons)
            {
                return this._yearlyTeamPlayerStats[(int)team, financialYear];
            }

            return null;
        }

        /// <summary>
        /// Every cell ends up holding an empty TeamPlayerStats, so lookups after Clear return
        /// objects rather than null.
        /// </summary>
        public override void Clear()
        {
            this.UserTeam = eTeam.None;
            this._currentSeason = new Season();
            this._gamesPlayed = 0;
            this._gamesLost = 0;
            this._gamesWon = 0;
            this._seasonsPlayed = 0;
            this._isMercy = true;
            this._yearlyTeamPlayerStats = new TeamPlayerStats[30, kMaxNumSeasons];
            for (int i = 0; i < 30; ++i)
            {
                for (int j = 0; j < kMaxNumSeasons; ++j)
                {
                    this._yearlyTeamPlayerStats[i, j] = new TeamPlayerStats(GlobalData.kDefaultMaxPlayersPerTeam);
                }
            }
        }

        /// <summary>
        /// Zeroes progress only for season-span achievements that are still below their threshold,
        /// so completed ones are kept. The global achievement list and the console achievement
        /// array are read with the same index.
        /// </summary>
        private void ResetAllSeasonSpecificAchievements()
        {
            System.Collections.Generic.List<AchievementData.Achievement> achievements = ManagerSingleton<GlobalData>.Instance.AchievementList;
            var consoleAchievements = ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.ConsoleAchievement;
            for (int i = 0; i < achievements.Count; ++i)
            {
                if (achievements[i].SpanTime == AchievementData.AchievementSpanTime.Season && consoleAchievements.Achievements[i] < achievements[i].Threshold)
                {
                    consoleAchievements.Achievements[i] = 0;
                }
            }
        }

        public void ApplyUserGameResult(LWGameScore lwGameScore)
        {
            // A completed season whose postseason has started means the game belonged to the
            // user's postseason series; otherwise it was a scheduled game.
            if(CurrentSeason.Completed && CurrentSeason.Postseason.GameHasStarted)
            {
                var userSerie = CurrentSeason.Postseason.GetUserSeries();
                // The winning side is mapped to a series side using the series level and the
                // zero-based game index, GamesPlayed - 1 within the series.
                ePostseasonSeriesSide winningSeriesSide = PostseasonLevelExt.GetTeamPostseasonSide(userSerie.Level, lwGameScore.WinningSide, userSerie.GamesPlayed-1);

                eTeam teamWithAdvntage = userSerie.GetTeam(winningSeriesSide);

                if (teamWithAdvntage == UserTeam)
                {
                    GamesWon++;
                }
                else
                {
                    GamesLost++;
                }
            }
            else
            {
                var userSchedule = CurrentSeason.UserSchedule;
                // Indexing with GamesPlayed - 1 means the Season's count must already include this
                // game when this method runs.
                GameSchedule todayGame = userSchedule[CurrentSeason.GamesPlayed-1];
            
                // In an all-star game the user's side is the all-star team linked to UserTeam, not
                // UserTeam itself.
                if (todayGame.GetTeam(lwGameScore.WinningSide) == (todayGame.IsAllStarGame ? this.UserTeam.CorrespondingAllStar() : this.UserTeam))
                {
                    GamesWon++;    
                }
                else
                {
                    GamesLost++;
                }
            }
            // Counted for wins and losses in both branches, so GamesPlayed stays equal to GamesWon
            // + GamesLost.
            GamesPlayed++;
        }

        public void LoadSavedRoster(bool createNew = false)
        {
            if (ActiveRoster == null || createNew)
            {
                ActiveRoster = ManagerSingleton<SimulationDataManager>.Instance.CreateRosterFromCurrentTeamList(
                    ManagerSingleton<GlobalData>.Instance.GameSetup.GameMode.ToString(), ManagerSingleton<GlobalData>.Instance.Session.MainUser.Options.RosterType);
            }
            else
            {
                // The roster type comes from the current Season, not from a field of this class.
                ManagerSingleton<GlobalData>.Instance.Session.MainUser.Options.RosterType = CurrentSeason.RosterType;
                ManagerSingleton<SimulationDataManager>.Instance.SetRBITeamList(ActiveRoster.TeamList, CurrentSeason.RosterType);
            }
        }

        public override void PrepareGame(bool continueGame)
        {
            GameSetup gameSetup = ManagerSingleton<GlobalData>.Instance.GameSetup;

            LoadSavedRoster();

            ISeason activeSeason = ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.ActiveSeason;

            // The innings count is fixed at 9, and the home flag is taken from the session's
            // active season user team rather than UserTeam.
            gameSetup.PrepareGame(this.HomeTeam, this.AwayTeam, activeSeason.CurrentUserTeam == this.HomeTeam, 9, continueGame);
        }
    }
}
