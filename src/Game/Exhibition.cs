/*
 * Holds the settings for one exhibition game (user team, mercy rule, roster type and size, innings
 * count and an optional saved roster) and stores them as a flat byte record after the
 * AutosaveGameType data. SerializeToBuffer and the byte[] constructor must use the same field
 * order: user team, mercy flag, roster-present flag, roster record if present, roster type, roster
 * size, innings. Setup records the player's choices and takes the innings count from the global
 * GameSetup. PrepareGame loads or creates the roster, then passes the mercy rule, teams and
 * innings on to that shared GameSetup.
 */
using System;
using Game.SaveGame;
using UnityEngine;

namespace Game
{
    [System.Serializable]
    public class Exhibition : AutosaveGameType
    {
        /// <summary>
        /// Number of int fields written after the base data: user team, roster type, roster size
        /// and innings; GetObjectSize multiplies it by sizeof(int).
        /// </summary>
        private static readonly int kExhibitionIntParams = 4;

        private int _userTeam;
        private bool _isMercy;

        public RBIRoster ActiveRoster;
        private int _rosterType;
        private int _numberOfInnings;

        public Exhibition()
        {
            ActiveRoster = null;
            Clear();
        }

        /// <summary>
        /// Reads fields in the order SerializeToBuffer writes them, moving ptr past each one, so on
        /// return ptr points just after the innings count.
        /// </summary>
        public Exhibition(byte[] data, ref int ptr) : base(data, ref ptr)
        {
            _userTeam = BitConverter.ToInt32(data, ptr);
            ptr += sizeof(int);

            _isMercy = BitConverter.ToBoolean(data, ptr);
            ptr += sizeof(bool);

            // When this flag is false no roster bytes follow, and the next four bytes are the
            // roster type.
            bool useActiveRoster = BitConverter.ToBoolean(data, ptr);
            ptr += sizeof(bool);

            if (useActiveRoster)
            {
                ActiveRoster = new RBIRoster(data, ref ptr);
            }
            else
            {
                ActiveRoster = null;
            }

            _rosterType = BitConverter.ToInt32(data, ptr);
            ptr += sizeof(int);

            RosterSize = BitConverter.ToInt32(data, ptr);
            ptr += sizeof(int);

            _numberOfInnings = BitConverter.ToInt32(data, ptr);
            ptr += sizeof(int);
        }

        public override string AutosaveFileName
        {
            get { return "exhibition"; }
        }

        public override Session.SaveSlot AutosaveSaveSlot
        {
            get { return Session.SaveSlot.Exhibition; }
        }

        public override eGameMode GameMode
        {
            get { return eGameMode.Exhibition; }
        }

        public bool IsUserHometeam
        {
            get { return UserTeam == HomeTeam; }
        }

        public eTeam UserTeam
        {
            get { return (eTeam)_userTeam; }
            private set { _userTeam = (int)value; }
        }

        public bool IsMercy
        {
            get { return _isMercy; }
            set { _isMercy = value; }
        }

        public int RosterSize { get; set; }

        public eRosterType RosterType
        {
            get { return (eRosterType)this._rosterType; }
            private set { this._rosterType = (int)value; }
        }

        public int NumberOfInnings
        {
            get { return this._numberOfInnings; }
            set { this._numberOfInnings = value; }
        }

        /// <summary>
        /// The innings count comes from GameSetup.NbInnings, so it replaces the default of 9 that
        /// Clear sets.
        /// </summary>
        public void Setup(eTeam userTeam, eRosterType rosterType, int rosterSize)
        {
            this.UserTeam = userTeam;
            this.RosterType = rosterType;
            RosterSize = rosterSize;

            GameSetup gameSetup = ManagerSingleton<GlobalData>.Instance.GameSetup;
            this._numberOfInnings = gameSetup.NbInnings;
        }

        /// <summary>
        /// With these defaults, the roster type stays Invalid and the user team stays None until
        /// Setup runs.
        /// </summary>
        public override void Clear()
        {
            this.RosterType = eRosterType.Invalid;
            RosterSize = 25;
            this._numberOfInnings = 9;
            this.UserTeam = eTeam.None;

            this.IsMercy = true;
        }

        /// <summary>
        /// Returns the offset just past the innings field; buffer must already be large enough,
        /// since Buffer.BlockCopy throws rather than growing it.
        /// </summary>
        public int SerializeToBuffer(ref byte[] buffer, int ptr)
        {
            ptr = base.SerializeToBuffer(ref buffer, ptr);
		
            System.Buffer.BlockCopy(BitConverter.GetBytes(_userTeam), 0, buffer, ptr, sizeof(int));
            ptr += sizeof(int);

            System.Buffer.BlockCopy(BitConverter.GetBytes(_isMercy), 0, buffer, ptr, sizeof(bool));
            ptr += sizeof(bool);

            bool useActiveRoster = ActiveRoster != null;
            System.Buffer.BlockCopy(BitConverter.GetBytes(useActiveRoster), 0, buffer, ptr, sizeof(bool));
            ptr += sizeof(bool);

            if (useActiveRoster)
            {
                ptr = ActiveRoster.SerializeToBuffer(ref buffer, ptr);
            }

            System.Buffer.BlockCopy(BitConverter.GetBytes(_rosterType), 0, buffer, ptr, sizeof(int));
            ptr += sizeof(int);

            System.Buffer.BlockCopy(BitConverter.GetBytes(RosterSize), 0, buffer, ptr, sizeof(int));
            ptr += sizeof(int);

            System.Buffer.BlockCopy(BitConverter.GetBytes(_numberOfInnings), 0, buffer, ptr, sizeof(int));
            ptr += sizeof(int);

            return ptr;
        }

        /// <summary>
        /// Always counts a full RBIRoster record, so this is the largest size; a record written
        /// with no roster is shorter by that amount.
        /// </summary>
        public static int GetObjectSize()
        {
            int ret = 0;
		
            ret = AutosaveGameType.GetObjectSize() + 
                  kExhibitionIntParams * sizeof(int) +
                  sizeof(bool) +
                  sizeof(bool) +
                  RBIRoster.GetObjectSize();

            return ret;
        }

        /// <summary>
        /// A new roster is built from the current team list when none is saved or createNew is
        /// true; otherwise the saved roster type is copied into the user's options and the saved
        /// team list is handed to the simulation manager.
        /// </summary>
        public void LoadSavedRoster(bool createNew = false)
        {
            if (ActiveRoster == null || createNew)
            {
                ActiveRoster = ManagerSingleton<SimulationDataManager>.Instance.CreateRosterFromCurrentTeamList(
                    ManagerSingleton<GlobalData>.Instance.GameSetup.GameMode.ToString(), ManagerSingleton<GlobalData>.Instance.Session.MainUser.Options.RosterType);
            }
            else
            {
                ManagerSingleton<GlobalData>.Instance.Session.MainUser.Options.RosterType = RosterType;
                ManagerSingleton<SimulationDataManager>.Instance.SetRBITeamList(ActiveRoster.TeamList, RosterType);
            }
        }

        public override void PrepareGame(bool continueGame)
        {
            GameSetup gameSetup = ManagerSingleton<GlobalData>.Instance.GameSetup;

            // Runs before GameSetup.PrepareGame, so the saved or new roster is already in place
            // when the game is set up.
            LoadSavedRoster();

            gameSetup.SetMercyRule(IsMercy);
            gameSetup.PrepareGame(this.HomeTeam, this.AwayTeam, this.IsUserHometeam, NumberOfInnings, continueGame);
        }
    }
}
