/*
 * Runs a picture update for one team as a task sequence. The sequence starts with a local roster
 * check, whose callback records whether a local picture file exists and its device ID. That
 * callback then appends an UpdateLocalPictureTask, whose result goes to the caller's callback.
 */
using System;
using System.Collections.Generic;
using GameFramework;

namespace Game
{
	public class PictureUpdateTask : TaskSequence
	{
		public const int kInvalidLocalPictureVersion = -1;

		#region Constructors
		public PictureUpdateTask(int teamId, int localPictureVersion, Action<eRosterUpdateResult, eRosterUpdateError, int> resultCallback) : this()
		{
			_resultCallback = resultCallback;
			_teamId = teamId;
			_localPictureVersion = localPictureVersion;
		}
		
		/// <summary>
		/// The check task is queued here, before the public constructor that chains into this one
		/// stores the team, version and callback.
		/// </summary>
		PictureUpdateTask() : base(new List<Task>(), true)
		{
			_localPicturesDeviceID = -1;
			_tasks.Add(new CheckLocalRosterTask(OnLocalRosterCheckComplete, kInvalidLocalPictureVersion));
		}
		#endregion Constructors
		
		#region Private methods
		void OnLocalRosterCheckComplete(bool localPictureFileExists, int deviceID)
		{
			_localPicturesExists = localPictureFileExists;
			if(localPictureFileExists) {
				_localPicturesDeviceID = deviceID;
				UpdateLocalPictures(eRosterUpdateReason.CheckForNewRoster);
			}
			else {
				UpdateLocalPictures(eRosterUpdateReason.NoLocalRoster);
			}
		}

		void UpdateLocalPictures(eRosterUpdateReason reason)
		{
			// A device ID of -1 means no local file was reported, and it is sent as 0; a check
			// that reports device 3 sends 3.
			int localPictureDeviceIDToUse = _localPicturesDeviceID == -1 ? 0 : _localPicturesDeviceID;
			_tasks.Add(new UpdateLocalPictureTask(RosterUpdateTask.GetRosterServerType(), _localPicturesExists, _teamId, _localPictureVersion, localPictureDeviceIDToUse, OnPictureUpdateComplete));
		}

		void OnPictureUpdateComplete(eRosterUpdateResult result, eRosterUpdateError error, int localPictureVersion) {
			if(_resultCallback != null) {
				_resultCallback(result, error, localPictureVersion);
			}
		}

		#endregion Private methods
		
		#region Members
		bool _localPicturesExists;
		Archive _localArchive;
		int _localPicturesDeviceID;
		
		Action<eRosterUpdateResult, eRosterUpdateError, int> _resultCallback;
		int _teamId;
		int _localPictureVersion;
		#endregion Members
	}
}
