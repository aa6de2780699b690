/*
 * Reads a whole roster file from a storage device into the shared RosterWorkBuffer and hands the
 * ReadResult to the callback. With team ID -1 it reads the full roster archive, otherwise that
 * team's picture file. The task ends Succeeded or Failed according to the read.
 */
using GameFramework;
using GameFramework.GlobalStorage;
using System;

namespace Game
{
	public class LoadLocalRosterTask : Task
	{
		public LoadLocalRosterTask(int deviceID,  Action<ReadResult> resultCallback, int teamId = -1)
		{
			_deviceID = deviceID;
			_resultCallback = resultCallback;
            _teamId = teamId;
		}

		protected override void DoStart()
		{
			base.DoStart();
			_status = Status.Running;
			// The shared buffer is zeroed first, so bytes left over from an earlier, longer file
			// cannot trail the new data.
			Array.Clear(RosterWorkBuffer.Buffer, 0, RosterWorkBuffer.Buffer.Length);
			_reader = new Reader();
			// The -1 team sentinel is compared through kInvalidLocalRosterVersion, which has the
			// same value.
			if (_teamId == RosterUpdateTask.kInvalidLocalRosterVersion)
			{
				_reader.Read(RosterUpdateTask.kRosterFileName, 0, -1, RosterWorkBuffer.Buffer, _deviceID, OnFileLoaded);
			}
			else
			{
                string fileName = RosterServerTypeExt.GetPictureFileNameOnServer((eTeam)_teamId, false);
				_reader.Read(fileName, 0, -1, RosterWorkBuffer.Buffer, _deviceID, OnFileLoaded);
			}
		}

		protected override Status DoExecute(float deltaTime)
		{
			base.DoExecute(deltaTime);
			_reader.Execute(deltaTime);
			return _status;
		}

		private void OnFileLoaded(ReadResult result)
		{
			if (result.Suceeded)
			{
				_status = Status.Succeeded;
			}
			else
			{
				_status = Status.Failed;
			}

			if (_resultCallback != null)
			{
				_resultCallback(result);
			}

			_reader.Dispose();
		}

		private int _deviceID;
		private Status _status;
		private Reader _reader;
		private Action<ReadResult> _resultCallback;
        private int _teamId;
	}
}
