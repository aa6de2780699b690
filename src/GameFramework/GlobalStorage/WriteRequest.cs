using System;

namespace GameFramework.GlobalStorage
{
    using debug;

	/// <summary>
	/// The request created when you call Writer::Write
	/// </summary>
    public class WriteRequest : BaseStorageRequest
    {
        /// <summary>
        /// Only the first Length bytes of Buffer are written, starting at index 0.
        /// </summary>
        public byte[]               Buffer          { get; private set; }
        public int                  Length          { get; private set; }
        public int                  DeviceID        { get; private set; }
		public System.Action<WriteResult>	ResultCallback	{ get; private set; }

		/// <summary>
		/// Initializes a new instance of the <see cref="GameFramework.GlobalStorage.WriteRequest"/> class.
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
		public WriteRequest( string fileName, byte[] buffer, int length, int deviceID, Action<WriteResult> resultCallback) : base(fileName)
        {
            // Logged when the request is created, before the write is queued or started.
            Log.ReadWrite("WriteRequest " + fileName);

            Buffer = buffer;
            Length = length;
            DeviceID = deviceID;
            ResultCallback = resultCallback;
        }
    }
}
