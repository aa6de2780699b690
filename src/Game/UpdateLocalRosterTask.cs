/*
 * Runs a roster update as a task sequence in which each completion callback appends the next task.
 * The steps are: internet check, version-file download and hash check, optional user permission,
 * roster archive download, validation, removal of an existing local roster, write, then bundle
 * reload. Every path ends in one call to the result callback with an outcome, an error code, the
 * device id, the final roster version and the 33 server versions. Any differing version slot leads
 * to a permission request, but only slot 0 decides whether the archive is downloaded.
 */
using System;
using System.Collections.Generic;
using GameFramework;
using GameFramework.GlobalStorage;
using GlobalStorage = GameFramework.GlobalStorage;
using GameFramework.debug;
using GameFramework.Hash;
using UnityEngine;

namespace Game
{
	public class UpdateLocalRosterTask : GameFramework.TaskSequence
	{
		private bool					_localRosterExists;
		private List<int>				_localVersions;
		private List<int> 				_serverVersions;
		private int						_finalRosterVersion;
		private int						_localRosterFormatVersion;
		private bool					_requireUserPermission;
		private int						_localRosterDeviceID;
		private Action<eRosterUpdateResult, eRosterUpdateError, int, int, List<int> >	_resultCallback;
		private IRosterUpdateListener	_rosterUpdateListener;
		private eRosterServerType		_serverType;
		private eRosterUpdateReason		_reason;

		public UpdateLocalRosterTask(
			eRosterUpdateReason reason,
			eRosterServerType serverType,
			bool localRosterExists,
			List<int> localVersions,
			int localRosterFormatVersion,
			bool requireUserPermission,
			int deviceID,
			Action<eRosterUpdateResult,eRosterUpdateError,int,int,List<int>> resultCallback,
			IRosterUpdateListener rosterUpdateListener)
				: base(new List<GameFramework.Task>(), true)
		{
			_reason							= reason;
			_serverType						= serverType;
			_localRosterExists				= localRosterExists;
			_localVersions					= localVersions;
			_localRosterFormatVersion		= localRosterFormatVersion;
			// Starts at local slot 0, so a run that ends without a download reports the unchanged
			// version. localVersions needs at least 33 entries, because the version check reads
			// all of them.
			_finalRosterVersion				= localVersions[0];
			_serverVersions					= new List<int>();
			// Every server slot holds -1 until the version file is parsed.
			for (int i = 0; i < 33; i++)
			{
				_serverVersions.Add(-1);
			}
			_requireUserPermission			= requireUserPermission;
			_localRosterDeviceID			= deviceID;
			_resultCallback					= resultCallback;
			_rosterUpdateListener			= rosterUpdateListener;

			// The sequence begins with only the connectivity check; each later task is appended by
			// a callback.
			_tasks.Add(new CheckDeviceInternetConnectionTask(OnDeviceConnectionTestComplete));
		}


		/// <summary>
		/// A connected device is passed straight on as reachable, so no separate server ping is
		/// queued.
		/// </summary>
		private void OnDeviceConnectionTestComplete(bool connected)
		{
			if (connected)
			{
				OnPingServerComplete(true);
			}
			else
			{
				DispatchError(eRosterUpdateError.NoInternetConnection);
			}
		}


		private void OnPingServerComplete(bool couldReachServer)
		{
			if (couldReachServer)
			{
				string versionFileName = "Version.rtcheck";
				_tasks.Add(new DownloadVersionFileTask(_serverType, versionFileName, OnVersionFileDownloadComplete));
			}
			else
			{
				DispatchError(eRosterUpdateError.RosterServerOffline);
			}
		}

		private void OnVersionFileDownloadComplete(FileDownloaderResult result)
		{
			switch(result.Error)
			{
				case FileDownloaderResult.ErrorCode.Success:

					byte[] versionFileBuffer	= result.Data;
					int versionFileBufferLength = result.Length;

					// The version file is a 4-byte hash of everything after it, then 33 pairs of
					// (version, format version) ints at 8 bytes each. That is 4 + 264 = 268 bytes
					// read in all.
					int hashFromFile = BitConverter.ToInt32(versionFileBuffer, 0);
					int computedHash = Jenkins96.ComputeHash(versionFileBuffer, 4, versionFileBufferLength - 4);

					if (computedHash == hashFromFile)
					{
						bool teamsNeedUpdate = false;
						int ptr = 4;

						for( int i = 0; i < 33; ++i )
						{
							int version       = BitConverter.ToInt32( versionFileBuffer, ptr );
							int formatVersion = BitConverter.ToInt32( versionFileBuffer, ptr + 4 );
							ptr += 8;

							_serverVersions[i] = version;
							// One mismatched format version aborts with IncompatibleRoster. Slots
							// already read keep their server values, and the later ones stay -1.
							if ( formatVersion != _localRosterFormatVersion )
							{
								DispatchResult( eRosterUpdateResult.IncompatibleRoster );
								return;
							}

							if (_serverVersions[i] != _localVersions[i])
							{
								teamsNeedUpdate = true;
							}
						}

						if( teamsNeedUpdate )
						{
							if (_requireUserPermission)
							{
								_tasks.Add(new AskUpdatePermissionTask(_reason, OnUpdatePermissionResult, _rosterUpdateListener.AskPermissionRosterUpdate ));
							}
							else
							{
								OnUpdatePermissionResult(true);
							}
						}
						else
						{
							DispatchResult(eRosterUpdateResult.NoUpdateNeeded);
						}
					}
					else
					{
						DispatchError(eRosterUpdateError.VersionFileInvalid);
					}
					break;
				// A missing version file counts as nothing to update rather than as an error.
				case FileDownloaderResult.ErrorCode.NotFound:
					DispatchResult(eRosterUpdateResult.NoUpdateNeeded);
					break;
				case FileDownloaderResult.ErrorCode.Cancelled:
					DispatchResult(eRosterUpdateResult.DownloadCancelled);
					break;
				case FileDownloaderResult.ErrorCode.Failure:
					DispatchError(eRosterUpdateError.VersionFileDownloadFailed);
					break;
				case FileDownloaderResult.ErrorCode.ServerNotFound:
					DispatchError(eRosterUpdateError.RosterServerOffline);
					break;
			}
		}

		private void OnUpdatePermissionResult(bool updateAccepted)
		{
			if (updateAccepted)
			{
				// If only slots other than 0 differ, an accepted update still ends as
				// NoUpdateNeeded.
				if (_serverVersions[0] != _localVersions[0])
				{
					Action<DownloadFileTask> task = null;
					if (_rosterUpdateListener != null)
					{
						// The download-start hook is optional; without a listener the download
						// task receives null.
						task = _rosterUpdateListener.OnRosterDownloadStart;
					}
					string rosterFileName = RosterServerTypeExt.GetRosterFileNameOnServer();
					Log.FileDownload("Starting task to download on server " + _serverType + " of " + rosterFileName );
					_tasks.Add(new DownloadRosterFileTask(_serverType, rosterFileName, OnRosterFileDownloadComplete, task ));
				}
				else
				{
					DispatchResult(eRosterUpdateResult.NoUpdateNeeded);
				}
			}
			else
			{
				DispatchResult(eRosterUpdateResult.UserRefusedUpdate);
			}
		}

		private void OnRosterFileDownloadComplete(FileDownloaderResult result)
		{
			switch(result.Error)
			{
				case FileDownloaderResult.ErrorCode.Success:
					_tasks.Add(new ValidateRosterTask(result.Data, result.Length, OnRosterFileValidationComplete));
					break;
				case FileDownloaderResult.ErrorCode.Cancelled:
					DispatchResult(eRosterUpdateResult.DownloadCancelled);
					break;
				case FileDownloaderResult.ErrorCode.Failure:
				case FileDownloaderResult.ErrorCode.NotFound:
					DispatchError(eRosterUpdateError.RosterFileDownloadFailed);
					break;
				case FileDownloaderResult.ErrorCode.ServerNotFound:
					DispatchError(eRosterUpdateError.RosterServerOffline);
					break;
			}
		}

		private void OnRosterFileValidationComplete(bool valid, Archive rosterArchive)
		{
			if (valid)
			{
				if (_localRosterExists)
				{
					// An existing local roster gets a delete task queued ahead of the write.
					_tasks.Add(new DeleteLocalRosterTask(_localRosterDeviceID, -1));
				}
				_tasks.Add(new WriteLocalRosterTask(rosterArchive, _localRosterDeviceID, OnRosterWriteComplete, -1));
			}
			else
			{
				DispatchError(eRosterUpdateError.RosterFileInvalid);
			}
		}
	
		private void OnRosterWriteComplete(GlobalStorage.WriteResult result)
		{
			// The device id is taken from the write result even when the write fails, so the
			// callback reports the device actually used.
			_localRosterDeviceID = result.DeviceID;

			if (result.Suceeded)
			{
				_tasks.Add(new RosterBundleLoadTask(BundleUtils.GetUpdatedRosterTeamInfo(),OnUpdateRosterComplete));
			}
			else
			{
				// A failed write reports -1 as the final version instead of the local version.
				_finalRosterVersion = -1;
				if (result.Error == GlobalStorage.BaseStorageResult.eError.DiskIsFull)
				{
					DispatchError(eRosterUpdateError.RosterWriteDiskIsFull);
				}
				else if (result.Error == GlobalStorage.BaseStorageResult.eError.NoDeviceSelected)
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
			// The final version becomes server slot 0 only after the bundle reload completes. The
			// current date is stored under RosterDownloadDate.
			_finalRosterVersion = _serverVersions[0];
			PlayerPrefs.SetString("RosterDownloadDate", RosterUtils.GetCurrentDateString());
			ManagerSingleton<SimulationDataManager>.Instance.UpdateUpdatedTeamList();
			DispatchResult(eRosterUpdateResult.RosterUpdated);
		}
        
		/// <summary>
		/// With no callback set, the outcome is not delivered anywhere.
		/// </summary>
		private void DispatchResult(eRosterUpdateResult resultType, eRosterUpdateError errorType = eRosterUpdateError.None)
		{
			if (_resultCallback != null)
			{
				_resultCallback(resultType, errorType, _localRosterDeviceID, _finalRosterVersion, _serverVersions);
			}
		}

		private void DispatchError(eRosterUpdateError errorType)
		{
			DispatchResult(eRosterUpdateResult.Error, errorType);
		}
	}
}
