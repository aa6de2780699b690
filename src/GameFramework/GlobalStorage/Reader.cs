using System;
using UnityEngine;

namespace GameFramework.GlobalStorage
{
	/// <summary>
	/// Schedule reads from the global storage.
	/// </summary>
	public class Reader : BaseStorage
	{
		/// <summary>
		/// Read the specified fileName, offset, length, buffer, deviceID and resultCallback.
		/// </summary>
		/// <param name='fileName'>
		/// The name of the file (without any folder path!).
		/// </param>
		/// <param name='offset'>The offset to start reading from (in bytes)</param>
		/// <param name='length'>The lenght to read (in bytes)</param>
		/// <param name='buffer'>The buffer to read into (will continue on from provided offset!)</param>
		/// <param name='deviceID'>
		/// Not currently used (for future multi-device platforms).
		/// </param>
		/// <param name='resultCallback'>
		/// Will be called when the write has finished.
		/// </param>
		public void Read(string fileName, int offset, int length, byte[] buffer, int deviceID, Action<ReadResult> resultCallback)
		{
			// Only queues the request. The read starts when the storage runs its task, and the
			// callback fires once that task completes.
			AddRequest(new ReadRequest(fileName, offset, length, buffer, deviceID, resultCallback));
		}
	}
}
