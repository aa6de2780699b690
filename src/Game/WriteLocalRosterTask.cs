/*
 * Writes an archive's bytes to local storage through a GlobalStorage writer, either as the roster
 * file or, when a team id is given, as that team's picture archive. DoStart begins the write.
 * DoExecute drives the writer each frame and returns Running until the write callback fires. That
 * callback passes the result on, marks the task Succeeded and disposes the writer.
 */
using System;
using Game;
using GameFramework;
using GameFramework.GlobalStorage;
using GlobalStorage = GameFramework.GlobalStorage;
using GameFramework.debug;

namespace Game
{
	public class WriteLocalRosterTask : GameFramework.Task
	{
		private int				_deviceID;
		private Archive			_roster;
		private Task.Status		_status;
		private Writer			_storageWriter	= null;
		private Action<GameFramework.GlobalStorage.WriteResult>	_resultCallback;
		private int				_teamId;

		/// <summary>
		/// teamId -1 selects the roster file; any other value is cast to eTeam to form the picture
		/// file name.
		/// </summary>
		public WriteLocalRosterTask(Archive roster, int deviceID, Action<GameFramework.GlobalStorage.WriteResult> resultCallback, int teamId = -1)
		{
			Log.ReadWrite("WriteLocalRosterTask");
			_deviceID = deviceID;
			_roster = roster;
			_teamId = teamId;
			_resultCallback		= resultCallback;
		}

		protected override void DoStart()
		{
			base.DoStart();
			_status					= Status.Running;
			_storageWriter			= new GlobalStorage.Writer();

			if (_teamId == -1)
			{
				Log.ReadWrite("WriteLocalRosterTask::DoStart UpdatedRoster.archive");
				// This name matches the one returned by
				// RosterServerTypeExt.GetRosterFileNameOnServer.
				_storageWriter.Write("UpdatedRoster.archive", _roster.Buffer, _roster.Length, _deviceID, OnFileWriteComplete);
			}
			else
			{
				string path = RosterServerTypeExt.GetPictureFileNameOnServer((eTeam)_teamId, false);
				Log.ReadWrite("WriteLocalRosterTask::DoStart " + path );
				_storageWriter.Write(path, _roster.Buffer, _roster.Length, _deviceID, OnFileWriteComplete);
			}
		}

		protected override Status DoExecute( float deltaTime )
		{
			base.DoExecute(deltaTime);

			_storageWriter.Execute(deltaTime);

			return _status;
		}

		private void OnFileWriteComplete(GameFramework.GlobalStorage.WriteResult result)
		{
			Log.ReadWrite("WriteLocalRosterTask::OnFileWriteComplete " + result.Error.ToString() );
			if (_resultCallback != null)
			{
				_resultCallback(result);
			}
			// The task succeeds whatever result.Error holds, so callers must read failure from the
			// WriteResult.
			_status	= Task.Status.Succeeded;
			_storageWriter.Dispose();
		}
	}
}
