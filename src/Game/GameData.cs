namespace Game
{
    using System;
    using System.Text;
    using UnityEngine;

    /// <summary>
    ///     @class GameSchedule GameData.cs "Assets/Scripts/Game/GameData.cs"
    ///     @brief Keeps track of the items needed to start #SimulationController
    /// </summary>
    [Serializable]
    public class
        GameSchedule
    {
        private const int _kNightGameHourThreshold = 18;
        [SerializeField]
        private eTeam _homeTeam;
        [SerializeField]
        private eTeam _awayTeam;
        [SerializeField]
        private string _dateString;
        [SerializeField]
        private string _timeString;
        [SerializeField]
        private int _currentYear;


        /// <summary>
        ///     @property HomeTeam
        ///     @brief Gets the home team of the game 
        /// </summary>
        public eTeam HomeTeam
        {
            get { return _homeTeam; }
        }


        /// <summary>
        ///     @property AwayTeam
        ///     @brief Gets the away team of the game
        /// </summary>
        public eTeam AwayTeam
        {
            get { return _awayTeam; }
        }


        /// <summary>
        ///     @property DateString
        ///     @brief Determines the date for the game.
        /// </summary>
        public string DateString
        {
            get { return _dateString; }
            set { _dateString = value; }
        }


        /// <summary>
        ///     @property TimeString
        ///     @brief Determines the time of day to play the game
        /// </summary>
        public string TimeString
        {
            get { return _timeString; }
            set { _timeString = value; }
        }


        /// <summary>
        ///     @property CurrentYear
        ///     @brief Determines the year the game occurs.
        /// 
        ///     Because we store date information as a string with only month and day, it has to be supplied seperately. 
        /// </summary>
        public int
            CurrentYear
        {
            get { return _currentYear; }

            // Date is recomputed only when the year is assigned. Set DateString and TimeString
            // first, because changing them later does not touch Date until CurrentYear is set
            // again.
            set
            {
                _currentYear = value;

                // Only the last two digits of the year are kept because both parse formats use
                // "yy". For example, 2017 gives "/17", so "4/05" and "19:10" become "4/05/17
                // 19:10".
                string yearString = "/" + (_currentYear % 100);
                string dateAndTime = _dateString + yearString + " " + _timeString;

                // "M/dd/yy" needs a two-digit day, so "4/05" parses here. A one-digit day such as
                // "4/5" fails and falls through to the "M/d/yy" attempt below.
                bool result =
                    DateTime.TryParseExact(dateAndTime, "M/dd/yy H:mm", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None,
                        out _date);
                // When neither format matches, the failed TryParseExact leaves _date as
                // default(DateTime). That default has hour 0, so IsDayGame then reports true.
                if (result == false)
                {
                    // Try again, different format
                    result = DateTime.TryParseExact(dateAndTime, "M/d/yy H:mm", System.Globalization.CultureInfo.InvariantCulture,
                        System.Globalization.DateTimeStyles.None, out _date);
                    if (result == false)
                    {
                        Debug.Log("Can't parse date: " + dateAndTime);
                    }
                }
            }
        }

        private DateTime _date;


        /// <summary>
        ///     @property Date
        ///     @brief Parsed date info from _dateString and _timeString
        /// </summary>
        public DateTime
            Date
        {
            get { return _date; }
            set { _date = value; }
        }


        /// <summary>
        ///     @property IsAllStarGame
        ///     @brief Whether or not the game is an all-star game
        /// <returns> @typename System.Boolean </returns>
        /// </summary>
        public bool
            IsAllStarGame
        {
            // Whether a game is all-star is decided by the home team alone; the away team is not
            // checked.
            get { return _homeTeam.IsAllStar(); }
        }

        public bool
            IsDayGame
        {
            // The hour is on a 24-hour clock. Any start before 18:00 is a day game, so 17:59 is a
            // day game and 18:00 is a night game.
            get { return (this.Date.Hour < _kNightGameHourThreshold); }
        }

        public TeamSide GetPlayerSide(eTeam playerTeam)
        {
            // A team that is neither home nor away gets TeamSide.None.
            TeamSide playerSide = TeamSide.None;
            if (playerTeam == _homeTeam)
            {
                playerSide = TeamSide.Home;
            }
            else if (playerTeam == _awayTeam)
            {
                playerSide = TeamSide.Away;
            }

            return playerSide;
        }

        public TeamSide GetOpponentSide(eTeam playerTeam)
        {
            TeamSide playerSide = GetPlayerSide(playerTeam);
            // Any side other than Home, including None for a team not in this game, maps to Home
            // as the opponent.
            TeamSide opponentSide = (TeamSide.Home == playerSide) ? TeamSide.Away : TeamSide.Home;
            return opponentSide;
        }

        public eTeam GetTeam(TeamSide side)
        {
            switch (side)
            {
                case TeamSide.Home:
                    {
                        return _homeTeam;
                    }

                case TeamSide.Away:
                    {
                        return _awayTeam;
                    }

                // For any side other than Home or Away, eTeam.Count is returned as an out-of-range
                // marker. Callers must check for it before using the team.
                default:
                    {
                        // Error, the caller should be handling this eventuality
                        return eTeam.Count;
                    }
            }
        }
    }

    /// <summary>
    ///     @class LWGameScore
    ///     @brief Class that holds a game score and is sent to LW when in between game states
    /// </summary>
    [Serializable]
    public class
        LWGameScore : IGameResult
    {
        private int _homeTeamRuns;
        private int _awayTeamRuns;
        private bool _wasSimmed;

        public LWGameScore(int homeTeamRuns, int awayTeamRuns, bool wasSimmed = false)
        {
            _homeTeamRuns = homeTeamRuns;
            _awayTeamRuns = awayTeamRuns;
            _wasSimmed = wasSimmed;
        }

        /// <summary>
        /// The read order must match SerializeToBuffer exactly: home runs, away runs, then one byte
        /// for the simmed flag. ptr is advanced past the record so that records can follow one
        /// another in the same buffer.
        /// </summary>
        public LWGameScore(byte[] data, ref int ptr)
        {
            _homeTeamRuns = BitConverter.ToInt32(data, ptr);
            ptr += sizeof(int);

            _awayTeamRuns = BitConverter.ToInt32(data, ptr);
            ptr += sizeof(int);

            // Any nonzero byte reads as true.
            _wasSimmed = Convert.ToBoolean(data[ptr]);
            ptr += sizeof(bool);
        }

        public bool WasGameSimmed
        {
            get { return _wasSimmed; }
        }

        public TeamSide WinningSide
        {
            // A tie has no home win, so equal runs report Away as the winner.
            get { return (_homeTeamRuns > _awayTeamRuns) ? TeamSide.Home : TeamSide.Away; }
        }

        /// <summary>
        /// This writes GetObjectSize() bytes, which is 4 + 4 + 1 = 9 bytes, starting at ptr, and
        /// returns the offset just past them. The buffer must already have room for all of them.
        /// </summary>
        public int SerializeToBuffer(ref byte[] buffer, int ptr)
        {
            Buffer.BlockCopy(BitConverter.GetBytes(_homeTeamRuns), 0, buffer, ptr, sizeof(int));
            ptr += sizeof(int);
            Buffer.BlockCopy(BitConverter.GetBytes(_awayTeamRuns), 0, buffer, ptr, sizeof(int));
            ptr += sizeof(int);
            Buffer.BlockCopy(BitConverter.GetBytes(_wasSimmed), 0, buffer, ptr, sizeof(bool));
            ptr += sizeof(bool);

            return ptr;
        }

        /// <summary>
        /// The size must stay in step with the fields written by SerializeToBuffer and read by the
        /// byte constructor.
        /// </summary>
        public static int GetObjectSize()
        {
            int size = 0;
            size = sizeof(bool) + 2 * sizeof(int);
            return size;
        }

        public int GetTeamRuns(TeamSide side)
        {
            switch (side)
            {
                case TeamSide.Home:
                    return _homeTeamRuns;

                case TeamSide.Away:
                    return _awayTeamRuns;

                // Any other side reads as zero runs.
                default:
                    return 0;
            }
        }
    }

    [Serializable]
    public class
        PlayerStats
    {
        private int _id;
        private float _savedStamina;
        private float _maxStamina;
        private int[] _regularStats;
        private int[] _simmedStats;

        public PlayerStats()
        {
            // An id of -1 marks an unused record. The TeamPlayerStats copy constructor skips
            // records with this id.
            _id = -1;
            _regularStats = new int[(int) eStats.ArrayStatCount];
            _simmedStats = new int[(int) eStats.ArrayStatCount];
        }

        /// <summary>
        /// The layout is the id, then 27 interleaved pairs of (regular, simmed) ints, then saved
        /// stamina and max stamina. That is 4 + 27*8 + 8 = 228 bytes. It must match
        /// SerializeToBuffer field for field.
        /// </summary>
        public PlayerStats(byte[] data, ref int ptr)
        {
            _regularStats = new int[(int) eStats.ArrayStatCount];
            _simmedStats = new int[(int) eStats.ArrayStatCount];

            _id = BitConverter.ToInt32(data, ptr);
            ptr += sizeof (int);

            for (int i = 0; i < (int) eStats.ArrayStatCount; i++)
            {
                _regularStats[i] = BitConverter.ToInt32(data, ptr);
                ptr += sizeof (int);
                _simmedStats[i] = BitConverter.ToInt32(data, ptr);
                ptr += sizeof (int);
            }
            _savedStamina = BitConverter.ToSingle(data, ptr);
            ptr += sizeof (float);
            _maxStamina = BitConverter.ToSingle(data, ptr);
            ptr += sizeof (float);
        }


        /// <summary>
        /// Every value from BatterGames to Saves is an index into the stat arrays. Entries must
        /// stay contiguous from 0, and ArrayStatCount must stay equal to the count. Adding or
        /// reordering stats changes the serialized layout and GetObjectSize.
        /// </summary>
        public enum eStats
        {
           /// <summary>
           /// This is an alias of 0, the index at which stat iteration starts.
           /// </summary>
           FirstStat = BatterGames,

           // Batting
           BatterGames = 0,
           AtBats = 1,
           Runs = 2,
           Hits = 3,
           RunsBattedIn = 4,
           Doubles = 5,
           Triples = 6,
           HomeRuns = 7,
           StrikeOuts = 8,
           StolenBases = 9,
           CaughtStealing = 10,
           Walks = 11,
           HitByPitch = 12,
           SacFly = 13,

           // Pitching
           PitcherGames = 14,
           GamesStarted = 15,
           OutsRecorded = 16,
           StrikeOutsThrown = 17,
           HitsAgainst = 18,
           HomeRunsAgainst = 19,
           RunsAgainst = 20,
           AtBatsAgainst = 21,
           WalksAgainst = 22,
           EarnedRuns = 23,
           Wins = 24,
           Losses = 25,
           Saves = 26,

           ArrayStatCount = 27
        }

        /// <summary>
        /// Each entry names which array an operation touches. eNormal uses the regular stats,
        /// eSimulated uses the simmed stats, and eBoth uses both. eOverwrite is acted on only by
        /// TeamPlayerStats.UpdatePlayerStats.
        /// </summary>
        public enum eStatUpdateMode
        {
            eNormal,
            eSimulated,
            eOverwrite,
            eBoth
        }
        /// <summary>
        ///     @property Id
        ///     @brief gets the player associated with the stats
        /// <returns> @typename System.Int32 </returns>
        /// </summary>
        public int
            Id
        {
            get { return _id; }
        }


        /// <summary>
        ///     @property SavedStamina
        ///      @brief gets the player's saved stamina
        /// <returns> @typename System.Single </returns>
        /// </summary>
        public float
            SavedStamina
        {
            get { return _savedStamina; }
            set { _savedStamina = value; }
        }


        /// <summary>
        ///     @property MaxStamina
        ///      @brief gets the player's max stamina
        /// <returns> @typename System.Single </returns>
        /// </summary>
        public float
            MaxStamina
        {
            get { return _maxStamina; }
            set { _maxStamina = value; }
        }


        /// <summary>
        /// @method GetERA
        /// @brief Get this pitcher's ERA
        /// </summary>
        public float GetERA()
        {
            int outsRecorded = GetTotalStat(eStats.OutsRecorded);
            int earnedRuns = GetTotalStat(eStats.EarnedRuns);
            // With no outs recorded, any earned run makes the ERA infinite, and no runs make it 0.
            if (0 == outsRecorded)
            {
                if (earnedRuns > 0)
                {
                    return float.PositiveInfinity;
                }
                else
                {
                    return 0.0f;
                }
            }
            // Outs are turned into innings before scaling to nine innings. For example, 2 earned
            // runs over 27 outs, which is 9 innings, gives 2 / 9 * 9 = 2.00.
            return ((1.0f*earnedRuns)/(outsRecorded/3.0f))*9.0f;
        }

        /// <summary>
        /// @method GetERAasString
        /// @brief Get this pitcher's era formatted to two decimal places
        /// </summary>
        public string GetERAasString()
        {
            // This repeats GetERA's infinite case so that it prints as "INF" instead of the
            // float's own infinity text.
            if ((0 == GetTotalStat(eStats.OutsRecorded)) && (GetTotalStat(eStats.EarnedRuns) > 0))
            {
                return "INF";
            }
            else
            {
                return GetERA().ToString("0.00");
            }
        }

       public float GetInningsPitched()
        {
            return GetTotalStat(eStats.OutsRecorded) / 3;
        }

        /// <summary>
        ///     @method GetInningsPitchedAsString
        ///      @brief Get's the player's innings pitched as a formatted string
        /// <returns> @typename System.String </returns>
        /// </summary>
        public string GetInningsPitchedAsString()
        {
            int ogOuts = GetTotalStat(eStats.OutsRecorded);
            // The fraction shows leftover outs, not tenths of an inning. For example, 20 outs
            // prints as "6.2", meaning 6 innings and 2 outs.
            string inningsPitched = (ogOuts / 3).ToString() + "." + (ogOuts % 3).ToString();
            return inningsPitched;
        }


        /// <summary>
        ///     @method GetPitchingAvg
        ///      @brief Get's the player's pitching average
        /// <returns> @typename System.Single </returns>
        /// </summary>
        public float GetPitchingAvg()
        {
            int totalAtBatsAgainst = GetTotalStat(eStats.AtBatsAgainst);

            if (0 == totalAtBatsAgainst)
            {
                return 0.0f;
            }
            return ((float) GetTotalStat(eStats.HitsAgainst)/(float) (totalAtBatsAgainst));
        }


        public string GetPitchingAvgAsString()
        {
            // The "#" leaves out a leading zero, so 0.25 prints ".250" and 0 prints ".000".
            return GetPitchingAvg().ToString("#.000");
        }


        /// <summary>
        ///     @method GetWHIP
        ///      @brief Get's the player's walk and hit per inning pitched
        /// <returns> @typename System.Single </returns>
        /// </summary>
        public float GetWHIP()
        {
            int outsRecorded = GetTotalStat(eStats.OutsRecorded);
            int hitsAndWalks = GetTotalStat(eStats.HitsAgainst) + GetTotalStat(eStats.WalksAgainst);

            if (0 == outsRecorded)
            {
                if (hitsAndWalks > 0)
                {
                    return float.PositiveInfinity;
                }
                else
                {
                    return 0.0f;
                }
            }
            // For example, 5 hits plus walks over 18 outs, which is 6 innings, gives 5 / 6, about
            // 0.83.
            return ((1.0f*hitsAndWalks)/(outsRecorded/3.0f));
        }

        public string GetWHIPasString()
        {
            int hitsAndWalks = GetTotalStat(eStats.HitsAgainst) + GetTotalStat(eStats.WalksAgainst);
            if ((0 == GetTotalStat(eStats.OutsRecorded)) && (hitsAndWalks > 0))
            {
                return "INF";
            }
            else
            {
                return GetWHIP().ToString("0.00");
            }
        }


        /// <summary>
        ///     @method GetOBP
        ///      @brief Get's the player's on base percentage
        /// <returns> @typename System.Single </returns>
        /// </summary>
        public float GetOBP()
        {
            int totalWalks = (GetTotalStat(eStats.Walks));
            int totalHBP = (GetTotalStat(eStats.HitByPitch));
            // Sacrifice flies count in the denominator but not in the numerator.
            int OBPdenominator = (GetTotalStat(eStats.AtBats) + totalWalks + totalHBP + (GetTotalStat(eStats.SacFly)));

            if (OBPdenominator == 0)
            {
                return 0.0f;
            }
            return ((float) (GetTotalStat(eStats.Hits) + totalWalks + totalHBP)/(float) (OBPdenominator));
        }


        public string GetOBPasString()
        {
            return GetOBP().ToString("#.000");
        }


        /// <summary>
        ///      @method GetOPS
        ///      @brief Get's the player's on base plus slugging
        /// <returns> @typename System.Single </returns>
        /// </summary>
        public float GetOPS()
        {
            int totalAtBats = (GetTotalStat(eStats.AtBats));
            int totalDoubles = (GetTotalStat(eStats.Doubles));
            int totalTriples = (GetTotalStat(eStats.Triples));
            int totalHR = (GetTotalStat(eStats.HomeRuns));
            if (totalAtBats == 0)
            {
                return 0.0f;
            }
            // Each extra-base hit is first removed from hits and then added back at its base
            // value. This leaves total bases: singles, plus 2 per double, 3 per triple and 4 per
            // home run.
            float SLGnumerator = (int) (GetTotalStat(eStats.Hits)) - totalDoubles - totalTriples - totalHR +
                                 (totalDoubles*2) + (totalTriples*3) + (totalHR*4);
            // OPS is this record's OBP plus slugging. An at-bat total of zero returns 0 even when
            // walks would give a nonzero OBP.
            return GetOBP() + SLGnumerator/totalAtBats;
        }

        /// <summary>
        ///     Get's the player's on base plus slugging as a formatted string
        /// <returns> @typename System.String </returns>
        /// </summary>
        public string GetOPSasString()
        {
            return GetOPS().ToString("#.000");
        }


        /// <summary>
        ///      @method GetSLG
        ///      @brief Get's the player's slugging percentage
        /// <returns> @typename System.Single </returns>
        /// </summary>
        public float GetSLG()
        {
            int totalAtBats = (GetTotalStat(eStats.AtBats));
            int totalDoubles = (GetTotalStat(eStats.Doubles));
            int totalTriples = (GetTotalStat(eStats.Triples));
            int totalHR = (GetTotalStat(eStats.HomeRuns));
            if (totalAtBats == 0)
            {
                return 0.0f;
            }
            float SLGnumerator = (int) (GetTotalStat(eStats.Hits)) - totalDoubles - totalTriples - totalHR +
                                 (totalDoubles*2) + (totalTriples*3) + (totalHR*4);
            return SLGnumerator/totalAtBats;
        }


        public string GetSLGasString()
        {
            return GetSLG().ToString("#.000");
        }


        /// <summary>
        ///     @method GetAVG
        ///      @brief Get's the player's batting average
        /// <returns> @typename System.Single </returns>
        /// </summary>
        public float GetAVG()
        {
            int totalAtBats = (GetTotalStat(eStats.AtBats));
            if (totalAtBats == 0)
            {
                return 0.0f;
            }
            return (((float) (GetTotalStat(eStats.Hits)/(float) (totalAtBats))));
        }


        public string GetAVGasString()
        {
            return GetAVG().ToString("#.000");
        }


        /// <summary>
        ///     @method InitRecord
        ///      @brief Sets this stats record for a player
        /// <returns> @typename System.Void </returns>
        /// </summary>
        public void InitRecord(int playerId, float maxStamina)
        {
            // This resets both arrays to zero and starts saved stamina at its maximum.
            _id = playerId;
            for (int i = 0; i < (int) eStats.ArrayStatCount; i++)
            {
                _regularStats[i] = 0;
                _simmedStats[i] = 0;
            }
            _savedStamina = maxStamina;
            _maxStamina = maxStamina;
        }


        /// <summary>
        ///     @method UpdatePlayerStats
        ///     @brief Adds stats from a game into the stat record for this player
        /// <returns> @typename System.Void </returns>
        /// </summary>
        public void UpdatePlayerStats(PlayerStats statsFromGame, eStatUpdateMode updateMode = eStatUpdateMode.eNormal, bool forceSum = false)
        {
            // forceSum lets a record with a different id be added in anyway. Any other mode, such
            // as eOverwrite, adds nothing here but still copies the saved stamina.
            if (statsFromGame.Id == _id || forceSum)
            {
                // add stats from game
                if (eStatUpdateMode.eNormal == updateMode)
                {
                    for (int i = 0; i < (int) eStats.ArrayStatCount; i++)
                    {
                        _regularStats[i] += statsFromGame._regularStats[i];
                    }
                }
                else if (updateMode == PlayerStats.eStatUpdateMode.eSimulated)
                {
                    for (int i = 0; i < (int)eStats.ArrayStatCount; i++)
                    {
                        _simmedStats[i] += statsFromGame._simmedStats[i];
                    }
                }
                else if (updateMode == eStatUpdateMode.eBoth)
                {
                    for (int i = 0; i< (int)eStats.ArrayStatCount; i++)
                    {
                        _regularStats[i] += statsFromGame._regularStats[i];
                        _simmedStats[i] += statsFromGame._simmedStats[i];
                    }
                }
                // Stamina is replaced, not summed, so the game's value becomes the current one.
                _savedStamina = statsFromGame._savedStamina;
            }
        }


        /// <summary>
        ///     @method SetPlayerStats
        ///      @brief Sets the stats from a game into the stat record for this player
        /// <returns> @typename System.Void </returns>
        /// </summary>
        public void SetPlayerStats(PlayerStats statsFromGame)
        {
            // This overwrites both arrays and the saved stamina, but only when the ids match. Max
            // stamina and the id are left as they are.
            if (statsFromGame.Id == _id)
            {
                // add stats from game
                for (int i = 0; i < (int) eStats.ArrayStatCount; i++)
                {
                    _regularStats[i] = statsFromGame._regularStats[i];
                    _simmedStats[i] = statsFromGame._simmedStats[i];
                }
                _savedStamina = statsFromGame._savedStamina;
            }
        }


        /// <summary>
        ///     @method UpdatePlayerStat
        ///      @brief Updates the record with the supplied qty of the stat supplied
        /// <returns> @typename System.Void </returns>
        /// </summary>
        public void UpdatePlayerStat(eStats stat, eStatUpdateMode updateMode, int qty = 1)
        {
            // Only eNormal and eSimulated change a stat here. eBoth and eOverwrite are ignored.
            if (stat >= 0 && stat < eStats.ArrayStatCount)
            {
                if (updateMode == eStatUpdateMode.eNormal)
                {
                    _regularStats[(int) stat] += qty;
                }
                if (updateMode == eStatUpdateMode.eSimulated)
                {
                    _simmedStats[(int) stat] += qty;
                }
            }
        }


        /// <summary>
        ///     @method SetPlayerStat
        ///      @brief Updates the record with the supplied qty of the stat supplied
        /// <returns> @typename System.Void </returns>
        /// </summary>
        public void SetPlayerStat(eStats stat, eStatUpdateMode updateMode, int qty)
        {
            if (stat >= 0 && stat < eStats.ArrayStatCount)
            {
                if (updateMode == eStatUpdateMode.eNormal)
                {
                    _regularStats[(int) stat] = qty;
                }
                if (updateMode == eStatUpdateMode.eSimulated)
                {
                    _simmedStats[(int) stat] = qty;
                }
            }
        }

        public static int GetObjectSize()
        {
            int size = 0;
            // 27 stats * 2 arrays * 4 bytes, plus 4 for the id and 8 for the stamina values, is
            // 228 bytes.
            size = (int) eStats.ArrayStatCount*2*sizeof (int) + // statistics data * number of stats
                   sizeof (int) + // id
                   2*sizeof (float); // saved and max stamina
            return size;
        }

        public int SerializeToBuffer(ref byte[] buffer, int ptr)
        {
            Buffer.BlockCopy(BitConverter.GetBytes(_id), 0, buffer, ptr, sizeof (int));
            ptr += sizeof (int);

            for (int i = 0; i < (int) eStats.ArrayStatCount; i++)
            {
                Buffer.BlockCopy(BitConverter.GetBytes(_regularStats[i]), 0, buffer, ptr, sizeof (int));
                ptr += sizeof (int);
                Buffer.BlockCopy(BitConverter.GetBytes(_simmedStats[i]), 0, buffer, ptr, sizeof (int));
                ptr += sizeof (int);
            }
            Buffer.BlockCopy(BitConverter.GetBytes(_savedStamina), 0, buffer, ptr, sizeof (float));
            ptr += sizeof (float);
            Buffer.BlockCopy(BitConverter.GetBytes(_maxStamina), 0, buffer, ptr, sizeof (float));
            ptr += sizeof (float);

            return ptr;
        }

        /// <summary>
        ///     @method GetStat
        ///      @brief Gets the player's value of the supplied stat for the record
        /// <returns> @typename System.Int32 </returns>
        /// </summary>
        public int GetStat(eStats stat, eStatUpdateMode updateMode = eStatUpdateMode.eNormal)
        {
            if (stat >= 0 && stat < eStats.ArrayStatCount)
            {
                if (updateMode == eStatUpdateMode.eNormal)
                {
                    return _regularStats[(int)stat];
                }
                else if (updateMode == eStatUpdateMode.eSimulated)
                {
                    return _simmedStats[(int) stat];
                }
            }
            // -1 is returned for an out-of-range stat, and also for modes other than eNormal or
            // eSimulated.
            return -1;
        }

        public int GetTotalStat(eStats stat)
        {
            // This is the sum of the regular and simmed values. A stat outside the array range
            // gives -1. All of the derived averages are built on these totals.
            return (stat >= 0 && stat < eStats.ArrayStatCount) ? _regularStats[(int)stat] + _simmedStats[(int)stat] : -1;
        }
    }

    /// <summary>
    ///     @class TeamPlayerStats GameData.cs "Assets/Scripts/Game/GameData.cs"
    ///     @brief Keeps track of a team's player statistics
    /// </summary>
    public class
        TeamPlayerStats
    {
        public TeamPlayerStats(int teamSize)
        {
            _teamId = eTeam.None;
            _playerStatsRecords = new PlayerStats[teamSize];
            for (int i = 0; i < teamSize; ++i)
            {
                _playerStatsRecords[i] = new PlayerStats();
            }
        }

        /// <summary>
        /// Each copy is a fresh PlayerStats rather than a shared reference, so changes to the copy
        /// do not reach otherStats. Records with id -1 stay empty.
        /// </summary>
        public TeamPlayerStats(TeamPlayerStats otherStats)
        {
            _teamId = otherStats.TeamId;
            _rosterType = otherStats.RosterType;

            int otherStatsCount = otherStats.PlayerStatRecords.Length;
            _playerStatsRecords = new PlayerStats[otherStatsCount];

            for (int i = 0; i < otherStatsCount; i++)
            {
                _playerStatsRecords[i] = new PlayerStats();
                // InitRecord must run before SetPlayerStats, because SetPlayerStats copies only
                // when the ids already match.
                if (otherStats.PlayerStatRecords[i].Id != -1)
                {
                    _playerStatsRecords[i].InitRecord(otherStats.PlayerStatRecords[i].Id, otherStats.PlayerStatRecords[i].MaxStamina);
                    _playerStatsRecords[i].SetPlayerStats(otherStats.PlayerStatRecords[i]);
                }
            }
        }

        /// <summary>
        /// This reads the team, the roster type, a record count, and then that many PlayerStats
        /// records, in the order SerializeToBuffer writes them.
        /// </summary>
        public TeamPlayerStats(byte[] data, ref int ptr)
        {
            _teamId = (eTeam) (BitConverter.ToInt32(data, ptr));
            ptr += sizeof (int);

            _rosterType = (eRosterType)BitConverter.ToInt32(data, ptr);
            ptr += sizeof(int);

            int count = BitConverter.ToInt32(data, ptr);
            ptr += sizeof(int);

            _playerStatsRecords = new PlayerStats[count];
            for (int i = 0; i < count; i++)
            {
                _playerStatsRecords[i] = new PlayerStats(data, ref ptr);
            }
        }

        /// <summary>
        ///     @property RosterType
        ///     @brief Gets and Sets the StatRecord's RosterType
        /// </summary>
        /// 
        public eRosterType RosterType
        {
            get { return _rosterType; }
            set { _rosterType = value; }
        }

        /// <summary>
        ///     @property PlayerStatRecords
        ///     @brief Gets the StatRecord for the array of players
        /// </summary>
        public PlayerStats[]
            PlayerStatRecords
        {
            get { return _playerStatsRecords; }
        }


        /// <summary>
        ///     @property TeamID
        ///     @brief Gets the team the StatRecord belongs to
        /// </summary>
        public eTeam TeamId
        {
            get { return _teamId; }
        }

        private eRosterType   _rosterType;
        private PlayerStats[] _playerStatsRecords;
        private eTeam         _teamId;


        /// <summary>
        ///     @method InitLineupStats
        ///     @brief Sets up a stats tracking record for this team's lineup
        /// </summary>
        public void InitLineupStats(eTeam team, RBITeam.RosterData teamRoster, eRosterType rosterType, bool usingDH)
        {
            _teamId = team;
            _rosterType = rosterType;

            // Without a DH, the pitchers start one slot earlier. Their first record then
            // overwrites the last fielder slot, which is where the pitcher bats.
            int fieldersOffset = teamRoster.Fielders.Count;
            if (!usingDH)
            {
                fieldersOffset -= 1;
            }

            int loadedPlayersCount = 0;

            for (int i = 0; i < teamRoster.Fielders.Count; i++)
            {
                int id = teamRoster.Fielders[i].PlayerId;

                if (id != -1)
                {
                    // The array must already be large enough for fielders, pitchers and reserves,
                    // because the constructor fixes its length.
                    _playerStatsRecords[i + loadedPlayersCount].InitRecord(id, 0.0f);
                }
                else
                {
                    // Every fielder with id -1 shifts the later fielders back one slot, so that
                    // valid ids are packed together.
                    loadedPlayersCount--;
                }
            }

            for (int i = fieldersOffset; i < fieldersOffset + teamRoster.Pitchers.Count; i++)
            {
                int pitcherID = teamRoster.Pitchers[i - fieldersOffset].PlayerId;
                 
                // Pitcher stamina comes from the player list of this roster type. A player with no
                // PitchingStats starts at 0.
                PitchingStats pitcherStats = ManagerSingleton<SimulationDataManager>.Instance.GetPlayerList(_rosterType).GetPlayer(pitcherID).PitchingStats;
                float stamina = 0.0f;
                
                if (pitcherStats != null)
                 {
                    stamina = pitcherStats.Stamina;
                }

                _playerStatsRecords[i].InitRecord(pitcherID, stamina);
              
            }

            if (teamRoster.Reserves != null)
            {
                int reserveOffset = fieldersOffset + teamRoster.Pitchers.Count;
                for (int i = reserveOffset; i < reserveOffset + teamRoster.Reserves.Count; i++)
                {
                    int reserveID = teamRoster.Reserves[i - reserveOffset];
                    
                    float stamina = 0.0f;
                    PlayerData reserve = ManagerSingleton<SimulationDataManager>.Instance.GetPlayerList(_rosterType).GetPlayer(reserveID);
                     // Only reserves whose natural position is pitcher get a stamina value.
                     // Everyone else starts at 0.
                     if (reserve.NaturalPosition.IsPitcher())
                     {
                         stamina = reserve.PitchingStats.Stamina;
                     }
                    _playerStatsRecords[i].InitRecord(reserveID, stamina);
                    
                }
            }
        }

        public static int GetObjectSize()
        {
            int size = 0;
            // The size assumes kDefaultMaxPlayersPerTeam records. It is 12 bytes of header plus
            // that count times 228.
            size = sizeof (int) + // 'team count var
                   2 * sizeof(int) + // RosterType, TeamId
                   GlobalData.kDefaultMaxPlayersPerTeam * PlayerStats.GetObjectSize(); // player stat records
            return size;
        }

        public int SerializeToBuffer(ref byte[] buffer, int ptr)
        {
            Buffer.BlockCopy(BitConverter.GetBytes((int) _teamId), 0, buffer, ptr, sizeof (int));
            ptr += sizeof (int);

            Buffer.BlockCopy(BitConverter.GetBytes((int) _rosterType), 0, buffer, ptr, sizeof(int));
            ptr += sizeof(int);

            // The actual record count is written so that the byte constructor knows how many
            // records to read back.
            Buffer.BlockCopy(BitConverter.GetBytes(_playerStatsRecords.Length), 0, buffer, ptr, sizeof (int));
            ptr += sizeof (int);

            for (int i = 0; i < _playerStatsRecords.Length; i++)
            {
                // Each record returns the offset just past itself, so the records are laid end to
                // end.
                ptr = _playerStatsRecords[i].SerializeToBuffer(ref buffer, ptr);
            }

            return ptr;
        }

        /// <summary>
        ///     @method GetPlayerStatsRecord
        ///      @brief Gets a player's stat record for the supplied player id
        /// <returns> @typename Game.PlayerStats </returns>
        /// </summary>
        public PlayerStats
            GetPlayerStatsRecord(int playerId)
        {
            // The search is linear by id, and the first match wins. null is returned when no
            // record has that id.
            for (int i = _playerStatsRecords.Length, j = 0; j < i; j++)
            {
                if (_playerStatsRecords[j] != null)
                {
                    if (_playerStatsRecords[j].Id == playerId)
                    {
                        return _playerStatsRecords[j];
                    }
                }
            }
            return null;
        }

        /// <summary>
        ///     @method UpdatePlayerStats
        ///     @brief Adds stats from a game into the stat record for the supplied team
        /// </summary>
        public void UpdatePlayerStats(TeamPlayerStats gameStats, PlayerStats.eStatUpdateMode updateMode = PlayerStats.eStatUpdateMode.eNormal)
        {
            foreach (var playerStats in gameStats.PlayerStatRecords)
            {
                if (playerStats != null)
                {
                    if (updateMode == PlayerStats.eStatUpdateMode.eOverwrite)
                    {
                        // eOverwrite copies the game's records in place of the stored ones. Every
                        // other mode adds them. A player id with no record here makes
                        // GetPlayerStatsRecord return null before the call.
                        GetPlayerStatsRecord(playerStats.Id).SetPlayerStats(playerStats);
                    }
                    else
                    {
                        GetPlayerStatsRecord(playerStats.Id).UpdatePlayerStats(playerStats, updateMode);
                    }
                }
            }
        }
    }
}
