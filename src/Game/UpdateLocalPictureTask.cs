/*
 * Updates one team's picture file as a task sequence. The constructor queues a download of the
 * team's picture from the roster server, and each callback appends the next step: validation,
 * deletion of the old local file when one exists, then the write. Every ending goes through
 * DispatchResult, which passes the result, an error code and _finalPictureVersion to the callback.
 */
using GameFramework;
using GameFramework.debug;
using GameFramework.GlobalStorage;
using System.Collections.Generic;
using System;

namespace Game
{
    public class UpdateLocalPictureTask : TaskSequence
    {
        public UpdateLocalPictureTask(eRosterServerType serverType, bool localRosterExists, int teamId, int localVersion, int deviceID, Action<eRosterUpdateResult, eRosterUpdateError, int> resultCallback)
            : base(new List<Task>(), true)
        {
            Log.FileDownload("UpdateLocalPictureTask " + (eTeam)teamId);
            _serverType = serverType;
            _localRosterExists = localRosterExists;
            _teamId = teamId;
            // The caller's local version is returned unchanged on every outcome except a failed
            // write, which resets it to -1; no path here sets it to a server version.
            _finalPictureVersion = localVersion;
            _localRosterDeviceID = deviceID;
            _resultCallback = resultCallback;

            // The download passes true to GetPictureFileNameOnServer, whereas the local check,
            // load and delete tasks pass false for the same team.
            _tasks.Add(new DownloadRosterFileTask(_serverType, RosterServerTypeExt.GetPictureFileNameOnServer((eTeam)_teamId, true), OnRosterFileDownloadComplete, null, null));
        }

        private void OnRosterFileDownloadComplete(FileDownloaderResult result)
        {
            Log.FileDownload("UpdateLocalPictureTask::OnRosterFileDownloadComplete " + result.Error);

            // Error codes outside these three cases fall through without dispatching any result.
            switch (result.Error)
            {
                case FileDownloaderResult.ErrorCode.Success:
                {
                    _tasks.Add(new ValidateRosterTask(result.Data, result.Length, OnRosterFileValidationComplete));
                    break;
                }
                case FileDownloaderResult.ErrorCode.Cancelled:
                {
                    DispatchResult(eRosterUpdateResult.DownloadCancelled);
                    break;
                }
                case FileDownloaderResult.ErrorCode.Failure:
                {
                    DispatchError(eRosterUpdateError.RosterFileDownloadFailed);
                    break;
                }
            }
        }

        private void OnRosterFileValidationComplete(bool valid, Archive rosterArchive)
        {
            Log.FileDownload("UpdateLocalPictureTask::OnRosterFileValidationComplete " + valid);
            
            if (valid)
            {
                if (_localRosterExists)
                {
                    // When a local roster exists, the delete is appended before the write, so it
                    // comes first in the sequence.
                    _tasks.Add(new DeleteLocalRosterTask(_localRosterDeviceID, _teamId));
                }
                _tasks.Add(new WriteLocalRosterTask(rosterArchive, _localRosterDeviceID, OnRosterWriteComplete, _teamId));
            }
            else
            {
                DispatchError(eRosterUpdateError.RosterFileInvalid);
            }
        }

        private void OnRosterWriteComplete(WriteResult result)
        {
            // The device ID reported by the write is kept even when the write failed.
            _localRosterDeviceID = result.DeviceID;

            if (result.Suceeded)
            {
                OnUpdateRosterComplete();
            }
            else
            {
                _finalPictureVersion = RosterUpdateTask.kInvalidLocalRosterVersion;
                // Disk-full and no-device write failures get their own error codes; every other
                // storage error becomes RosterWriteOtherError.
                if (result.Error == BaseStorageResult.eError.DiskIsFull)
                {
                    DispatchError(eRosterUpdateError.RosterWriteDiskIsFull);
                }
                else if (result.Error == BaseStorageResult.eError.NoDeviceSelected)
                {
                    DispatchError(eRosterUpdateError.RosterWriteNoDeviceSelected);
                }
                else
                {
                    DispatchError(eRosterUpdateError.RosterWriteOtherError);
                }
            }
        }

        private void OnUpdateRosterComplete()
        {
            Log.FileDownload("UpdateLocalPictureTask::OnUpdateRosterComplete");
            // Records the download date in PlayerPrefs before the success result goes out.
            UnityEngine.PlayerPrefs.SetString("RosterDownloadDate", RosterUtils.GetCurrentDateString());

            // Here we need to let know to persistent entities that we have updated team pictures
            ManagerSingleton<SimulationDataManager>.Instance.UpdateUpdatedTeamList();

            DispatchResult(eRosterUpdateResult.RosterUpdated);
        }

        private void DispatchResult(eRosterUpdateResult resultType, eRosterUpdateError errorType = eRosterUpdateError.None)
        {
            Log.FileDownload("UpdateLocalPictureTask::DispatchResult " + resultType + ", " + errorType);
            if (_resultCallback != null)
            {
                _resultCallback(resultType, errorType, _finalPictureVersion);
            }
        }

        /// <summary>
        /// Every error is reported with the Error result type plus the specific error code.
        /// </summary>
        private void DispatchError(eRosterUpdateError errorType)
        {
            Log.FileDownload("UpdateLocalPictureTask::DispatchError " + errorType);
            DispatchResult(eRosterUpdateResult.Error, errorType);
        }

        private bool _localRosterExists;
        private int _localRosterDeviceID;
        private int _teamId;
        private int _finalPictureVersion;
        private Action<eRosterUpdateResult, eRosterUpdateError, int> _resultCallback;
        private eRosterServerType _serverType;
        private eRosterUpdateReason _reason;
    }
}
