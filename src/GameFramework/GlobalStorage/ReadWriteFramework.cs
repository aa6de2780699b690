/*
 * Defines the request and result types for reads. A ReadRequest names a file, a byte range given
 * as an offset and a length, a caller-supplied buffer, a device ID and a callback that receives a
 * ReadResult. The result adds a buffer and a byte count to the shared success flag and error code.
 * BaseStorage.CreateTask turns each ReadRequest into a ReadTask.
 */
using UnityEngine;
using System;


//------------------------------------------------------------------------------
namespace GameFramework.GlobalStorage
{
	//--------------------------------------------------------------------------
	public class ReadRequest : BaseStorageRequest
	{
		/// <summary>
		/// This is stored in Length like any other value, and its value is -1.
		/// </summary>
		public const int kFullLength = -1;

		//----------------------------------------------------------------------
		public ReadRequest(
			string fileName, 
			int offset, 
			int length, 
			byte[] buffer, 
			int deviceID, 
			Action<ReadResult> resultCallback)
				: base(fileName)
		{
			Offset = offset;
			Length = length;
			// Arrays are reference types, so the request holds the caller's own array, not a copy.
			Buffer = buffer;
			DeviceID = deviceID;
			ResultCallback = resultCallback;
		}

		//----------------------------------------------------------------------
		public int Offset { get; private set; }

		//----------------------------------------------------------------------
		public int Length { get; private set; }

		//----------------------------------------------------------------------
		public byte[] Buffer { get; private set; }

		//----------------------------------------------------------------------
		public int DeviceID { get; private set; }

		//----------------------------------------------------------------------
		public Action<ReadResult> ResultCallback { get; private set; }
	}

	//--------------------------------------------------------------------------
	public class ReadResult : BaseStorageResult
	{
		//----------------------------------------------------------------------
		public ReadResult(bool suceeded, eError error, byte[] buffer, int length)
			: base(suceeded, error)
		{
			Buffer = buffer;
			// Length is kept apart from Buffer.Length, so the reported count can be smaller than
			// the array.
			Length = length;
		}

		//----------------------------------------------------------------------
		public byte[] Buffer { get; private set; }

		//----------------------------------------------------------------------
		public int Length { get; private set; }
	}
}
