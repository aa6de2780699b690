/*
 * Parses downloaded bytes into an Archive and checks each entry in it. An entry must lie inside
 * the buffer and begin with a 4-byte hash equal to the Jenkins96 hash of the Length bytes after
 * it. The callback gets true and the archive only when every entry passes; otherwise it gets false
 * and null. The work completes in a single execute step.
 */
using System;
using GameFramework;
using GameFramework.Hash;
using UnityEngine;

namespace Game
{
	public class ValidateRosterTask : GameFramework.Task
	{
		private byte[]					_roster;
		private int						_rosterLength;
		private Action<bool, Archive>	_resultCallback;


		public ValidateRosterTask(byte[] roster, int rosterLength, Action<bool, Archive> resultCallback)
		{
			_roster				= roster;
			_rosterLength		= rosterLength;
			_resultCallback		= resultCallback;
		}

		protected override Status DoExecute( float deltaTime )
		{
			base.DoExecute(deltaTime);

			Archive.ErrorCode errorCode;
			Archive archive;

			errorCode = Archive.Create(_roster, 0, _rosterLength, out archive);
			if (errorCode == Archive.ErrorCode.Success)
			{
				for( int i = 0; i < archive.FileCount; ++i)
				{
					Archive.FileInfo fileInfo = archive.GetFileInfo(i);
					// The entry needs 4 hash bytes plus Length payload bytes inside the buffer.
					// For example, Offset 100 and Length 50 need a buffer of at least 154 bytes.
					if (fileInfo.Offset >= archive.Buffer.Length || fileInfo.Offset + 4 + fileInfo.Length > archive.Buffer.Length)
					{
						DispatchResult(false, null);
						// The task reports Succeeded even for invalid data; validity reaches the
						// caller only through the callback.
						return Status.Succeeded;
					}

					int hashFromFile = BitConverter.ToInt32(archive.Buffer, fileInfo.Offset);
					int computedHash = Jenkins96.ComputeHash(archive.Buffer, fileInfo.Offset + 4, fileInfo.Length);

					if (hashFromFile != computedHash)
					{
						DispatchResult(false, null);
						return Status.Succeeded;
					}
				}

				DispatchResult(true, archive);
			}
			else
			{
				DispatchResult(false, null);
			}

			return Status.Succeeded;
		}

		private void DispatchResult(bool success, Archive archive) 
		{
			if (_resultCallback != null)
			{
				_resultCallback(success, archive);
			}
		}
	}
}
