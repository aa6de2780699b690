using System;

namespace GameFramework.GlobalStorage
{
	/// <summary>
	/// Schedule writes to Global Storage.
	/// </summary>
	public class Writer : BaseStorage
	{

		/// <summary>
		/// Write the specified fileName, buffer, length, deviceID and resultCallback.
		/// </summary>
		/// <param name='fileName'>
		/// The name of the file (without any folder path!).
		/// </param>
		/// <param name='buffer'>
		/// The buffer that contains the data to write to file.
		/// </param>
		/// <param name='length'>
		/// The length of the data to copy from the buffer.
		/// </param>
		/// <param name='deviceID'>
		/// Not currently used (for future multi-device platforms).
		/// </param>
		/// <param name='resultCallback'>
		/// Will be called when the write has finished.
		/// </param>
		public void Write( string fileName, byte[] buffer, int length, int deviceID, Action<WriteResult> resultCallback )
        {
            // Only queues the request. The callback runs when the write task finishes, and its
            // result tells whether the disk was full.
            AddRequest(new WriteRequest(fileName, buffer, length, deviceID, resultCallback));
        }
	}
}
