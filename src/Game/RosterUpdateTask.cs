/*
 * Runs the full roster update as a growing task sequence. It starts with a local roster check, and
 * each step's callback appends the next task: load, validate, then UpdateLocalRosterTask against
 * the server, then one PictureUpdateTask per team whose picture version differs. Versions are kept
 * in lists where index 0 is the roster and index i + 1 is team i, for both local and server
 * versions. Results are written back into the user's GameProgress and saved, and the outcome is
 * broadcast through the static OnResult event.
 */
using GameFramework;
using GameFramework.GlobalStorage;
using System.Collections.Generic;
using System;

namespace Game
{
    public class RosterUpdateTask : TaskSequence
    {
    	public const string kRosterName = "UpdatedRoster";
    	public const string kRosterExtension = "archive";
		/// <summary>
		/// Resolves to the archive name that the check, load and delete tasks use whenever their
		/// team ID is -1.
		/// </summary>
		public const string kRosterFileName = kRosterName + "." + kRosterExtension;
        public const string kVersionFileName = "Version" + ".rtcheck";
        /// <summary>
        /// Used as a general -1 sentinel: for missing versions, for an unknown device ID and, in
        /// LoadLocalRosterTask, for the no-team case.
        /// </summary>
        public const int kInvalidLocalRosterVersion = -1;
		public static readonly string kRosterUpdateDirectory = UnityEngine.Application.persistentDataPath + "/";

        public delegate void OnRosterResultHandler(eRosterUpdateResult result, eRosterUpdateError error, bool isRosterValid, int deviceId, int rosterVersion, bool forceRosterSelection);
        /// <summary>
        /// Initialised with an empty delegate, so raising it with no subscribers does not throw.
        /// </summary>
        public static event OnRosterResultHandler OnResult = delegate { };

        /// <summary>
        /// Stays -1 while the roster itself is handled; during picture updates it holds the team
        /// currently being updated.
        /// </summary>
        private int _teamId = -1;
        private eRosterUpdateResult _overallResult = eRosterUpdateResult.NoUpdateNeeded;
        private bool _forcedRosterSelection = true;

        public RosterUpdateTask(IRosterUpdateListener downloadWatcher, bool requireUserPermission, bool forceRosterSelection = true) : this(requireUserPermission)
	    {
            _forcedRosterSelection = forceRosterSelection;
            _rosterUpdateListener = downloadWatcher;
        }

        private RosterUpdateTask(bool requireUserPermision) : base(new List<GameFramework.Task>(), true)
        {
            _requireUserPermission = requireUserPermision;
            _localRosterDeviceID = RosterUpdateTask.kInvalidLocalRosterVersion;
            _teamId = -1;
            _localVersionIds = new List<int>();
            // _teamId is -1 here, so the first check looks for the full roster archive rather than
            // a team picture.
            _tasks.Add(new CheckLocalRosterTask(OnLocalRosterCheckComplete, _teamId));
        }

        /// <summary>
        /// Swaps the multiplayer manager's handler for a screen's own handler;
        /// UnSubscribeScreenSpecificRosterUpdateHandler reverses the swap, so the two calls are
        /// meant to be paired.
        /// </summary>
        public static void SubscribeScreenSpecificRosterUpdateHandler(OnRosterResultHandler screenHandler)
        {
            OnResult -= ManagerSingleton<MultiplayerManager>.Instance.HandleRosterUpdateTaskOnResult;
            OnResult += screenHandler;
        }

        public static void UnSubscribeScreenSpecificRosterUpdateHandler(OnRosterResultHandler screenHandler)
        {
            OnResult -= screenHandler;
            OnResult += ManagerSingleton<MultiplayerManager>.Instance.HandleRosterUpdateTaskOnResult;
        }

        private void OnLocalRosterCheckComplete(bool localRosterExists, int deviceID)
        {
            _localRosterExists = localRosterExists;
            if(localRosterExists)
            {
                _localRosterDeviceID = deviceID;
                _tasks.Add(new LoadLocalRosterTask(_localRosterDeviceID, OnLocalRosterLoaded,_teamId));
            }
            else
            {
                // With no local file, every slot gets -1, so any team whose server version is not
                // -1 will differ and be queued for a picture update.
                for (int i = 0; i < RosterUtils.kNumTeamsOnTheRoster + 1; i++)
                {
                    _localVersionIds.Add(RosterUpdateTask.kInvalidLocalRosterVersion);
                }
                UpdateLocalRoster(eRosterUpdateReason.NoLocalRoster);
            }
        }

        private void OnLocalRosterLoaded(ReadResult result)
        {
            if (result.Suceeded)
            {
                _tasks.Add(new ValidateRosterTask(result.Buffer, result.Length, OnLocalRosterValidationComplete));
            }
            else
            {
                UpdateLocalRoster(eRosterUpdateReason.CorruptedLocalRoster);
            }
        }

        private void OnLocalRosterValidationComplete(bool valid, Archive roster)
        {
            // Saved per-team versions are only trusted when the archive format equals the
            // configured compatible format; a mismatch triggers an update with
            // InvalidLocalRosterFormat.
            int compatibleRosterFormatVersion = ManagerSingleton<GlobalData>.Instance.RosterUpdateSettings.RosterFormatVersion;
            if (valid)
            {
                if (roster.FormatVersion == compatibleRosterFormatVersion)
                {
                    for (int i = 0; i < RosterUtils.kNumTeamsOnTheRoster + 1; i++)
                    {
                        // Only filled when the local archive has the current format. Any other
                        // path leaves every entry at -1 (see UpdateLocalRoster).
                        _localVersionIds.Add(ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.LocalRosterVersions[i]);
                    }

                    UpdateLocalRoster(eRosterUpdateReason.CheckForNewRoster);
                 }
                 else
                 {
                        UpdateLocalRoster(eRosterUpdateReason.InvalidLocalRosterFormat);
                 }
            }
            else
            {
                UpdateLocalRoster(eRosterUpdateReason.CorruptedLocalRoster);
            }
        }

        private void UpdateLocalRoster(eRosterUpdateReason reason)
        {
            int compatibleRosterFormatVersion = ManagerSingleton<GlobalData>.Instance.RosterUpdateSettings.RosterFormatVersion;
            // An unknown device (-1) is replaced by device 0 for the update.
            int deviceID = _localRosterDeviceID == kInvalidLocalRosterVersion ? 0 : _localRosterDeviceID;
            // A corrupted or old-format local roster leaves the list empty: every version is then unknown.
            while (_localVersionIds.Count < RosterUtils.kNumTeamsOnTheRoster + 1) _localVersionIds.Add(kInvalidLocalRosterVersion);
            // The list object itself is passed, so the update task receives the same list that
            // GetNextTeamPictureForUpdate later compares.
            _tasks.Add(new UpdateLocalRosterTask(reason, GetRosterServerType(), _localRosterExists, _localVersionIds, compatibleRosterFormatVersion, _requireUserPermission, deviceID, OnRosterUpdateComplete, _rosterUpdateListener));
        }

        private void OnRosterUpdateComplete(eRosterUpdateResult result, eRosterUpdateError error, int deviceID, int rosterVersion, List<int> serverVersions)
        {
            _serverVersionIds = serverVersions;
            _finalRosterVersion = rosterVersion;
            // Slot 0 of the saved versions is overwritten with the returned roster version before
            // the result is checked, so a failed update still stores whatever version the update
            // task reports.
            ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.LocalRosterVersions[0] = rosterVersion;
            _finalDeviceId = deviceID;
            // The roster counts as valid whenever the reported version is not -1, even when the
            // overall result is an error.
            bool isRosterValid = ((_finalRosterVersion != kInvalidLocalRosterVersion) ? true : false);

            _overallResult = result;
            // If attempt to update teams failed, go straight to the end.
            if (_overallResult == eRosterUpdateResult.IncompatibleRoster ||
                _overallResult == eRosterUpdateResult.DownloadCancelled ||
                _overallResult == eRosterUpdateResult.Error ||
                _overallResult == eRosterUpdateResult.UserRefusedUpdate)
            {
                ManagerSingleton<GlobalData>.Instance.Session.MainUser.SaveGameProgressData();
                OnResult(_overallResult, error, isRosterValid, _finalDeviceId, _finalRosterVersion, _forcedRosterSelection);
            }
            else
            {
                // Download teams
                _teamId = GetNextTeamPictureForUpdate(0);
                if (_teamId != -1)
                {
                    // The server version is read at _teamId + 1 because slot 0 belongs to the
                    // roster.
                    _tasks.Add(new PictureUpdateTask(_teamId, _serverVersionIds[_teamId + 1], OnPictureUpdateComplete));
                }
                else
                {
                    ManagerSingleton<GlobalData>.Instance.Session.MainUser.SaveGameProgressData();
                    OnResult(_overallResult, error, isRosterValid, _finalDeviceId, _finalRosterVersion, _forcedRosterSelection);
                }
            }
        }

        private void OnPictureUpdateComplete(eRosterUpdateResult result, eRosterUpdateError error, int localPictureVersion)
        {
            bool isRosterValid = ((_finalRosterVersion != kInvalidLocalRosterVersion) ? true : false);
            ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.LocalRosterVersions[_teamId + 1] = localPictureVersion;

            if (result == eRosterUpdateResult.IncompatibleRoster ||
                result == eRosterUpdateResult.DownloadCancelled ||
                result == eRosterUpdateResult.Error ||
                result == eRosterUpdateResult.UserRefusedUpdate ||
                result == eRosterUpdateResult.RosterUpdated)
            {
                // Only these results replace the overall result, so a later team that finishes
                // without an update does not hide an earlier RosterUpdated.
                _overallResult = result;
            }

            // If attempt to update roster failed, go straight to the end.
            if (_overallResult == eRosterUpdateResult.IncompatibleRoster ||
                _overallResult == eRosterUpdateResult.DownloadCancelled ||
                _overallResult == eRosterUpdateResult.Error ||
                _overallResult == eRosterUpdateResult.UserRefusedUpdate ||
                _teamId + 1 == RosterUtils.kNumTeamsOnTheRoster)
            {
                ManagerSingleton<GlobalData>.Instance.Session.MainUser.SaveGameProgressData();
                OnResult(_overallResult, error, isRosterValid, _finalDeviceId, _finalRosterVersion, _forcedRosterSelection);
            }
            else
            {
                // The search resumes after the current team; after team 3 it starts at 4, and a
                // PictureUpdateTask is appended only for a team whose versions differ.
                _teamId = GetNextTeamPictureForUpdate(_teamId + 1);
                if (_teamId != -1)
                {
                    _tasks.Add(new PictureUpdateTask(_teamId, _serverVersionIds[_teamId + 1], OnPictureUpdateComplete));
                }
                else
                {
                    ManagerSingleton<GlobalData>.Instance.Session.MainUser.SaveGameProgressData();
                    OnResult(_overallResult, error, isRosterValid, _finalDeviceId, _finalRosterVersion, _forcedRosterSelection);
                }
            }
        }

        /// <summary>
        /// Returns the first team from startingTeam onward whose local and server versions differ,
        /// comparing slot i + 1 for team i, or -1 if all match. With two teams, local {5, 2, 2},
        /// server {6, 2, 3} and startingTeam 0: team 0 compares 2 with 2, and team 1 compares 2
        /// with 3 and is returned.
        /// </summary>
        private int GetNextTeamPictureForUpdate(int startingTeam)
        {
            int teamId = -1;
            for (int i = startingTeam; i < RosterUtils.kNumTeamsOnTheRoster; i++)
            {
                if (_localVersionIds[i + 1] != _serverVersionIds[i + 1])
                {
                    teamId = i;
                    break;
                }
            }
            return teamId;
        }

        public static eRosterServerType GetRosterServerType()
        {
            return Singleton<GameContentAcessibilityManager>.Instance.GetRosterServerType();
        }

        private bool _requireUserPermission;

        private bool _localRosterExists;
        private Archive _localRosterArchive;
        private int _localRosterDeviceID;

        private IRosterUpdateListener _rosterUpdateListener;

        private List<int> _localVersionIds;
        private List<int> _serverVersionIds;
        private int _finalRosterVersion = RosterUpdateTask.kInvalidLocalRosterVersion;
        private int _finalDeviceId = RosterUpdateTask.kInvalidLocalRosterVersion;
    }
}
