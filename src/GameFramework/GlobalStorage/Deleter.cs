/*
 * Deletes files under the application's persistent data path through the queued storage pipeline.
 * Deleter.Delete wraps its arguments in a DeleteRequest and queues it. When BaseStorage.Execute
 * reaches the request, a DeleteTask performs the delete in a single step. The task stores a
 * success result, passes it to the request's callback and returns Succeeded, so the queue moves
 * on. The device ID is kept on the request but not read by the task.
 */
using UnityEngine;
using System;
using System.IO;

//------------------------------------------------------------------------------
namespace GameFramework.GlobalStorage
{
	//--------------------------------------------------------------------------
	public class DeleteRequest : BaseStorageRequest
	{
		//----------------------------------------------------------------------
		public DeleteRequest(string fileName, int deviceID, Action<DeleteResult> resultCallback)
			: base(fileName)
		{
			DeviceID = deviceID;
			ResultCallback = resultCallback;
		}

		//----------------------------------------------------------------------
		public int DeviceID { get; private set; }

		//----------------------------------------------------------------------
		public Action<DeleteResult> ResultCallback { get; private set; }
	}

	//--------------------------------------------------------------------------
	public class DeleteResult : BaseStorageResult
	{
		//----------------------------------------------------------------------
		public DeleteResult(bool succeeded, eError error)
			: base(succeeded, error)
		{
		}
	}

	//--------------------------------------------------------------------------
	public class DeleteTask : BaseStorageTask
	{
		//----------------------------------------------------------------------
		public DeleteTask(DeleteRequest request)
			: base(request)
		{
		}

		//----------------------------------------------------------------------
		public DeleteRequest DeleteRequest
		{
			get { return (DeleteRequest)Request; }
		}

		//----------------------------------------------------------------------
		protected override Status DoExecute(float deltaTime)
		{
			base.DoExecute(deltaTime);
			

			// The path joins persistentDataPath and the file name with "/", so "save.dat" targets
			// persistentDataPath/save.dat. File.Delete does not throw for an absent file, so a
			// missing file still ends in a success result.
			File.Delete ( Application.persistentDataPath + "/" + Request.FileName );

			// The result is fixed as success with no error. Any exception from File.Delete leaves
			// DoExecute before this line.
			DeleteResult result = new DeleteResult(true, DeleteResult.eError.None);
			Result = result;

			// The callback runs synchronously inside the Execute call that ran the task, after
			// Result has been set.
			DeleteRequest.ResultCallback(result);

			return Status.Succeeded;
		}
	}

	//--------------------------------------------------------------------------
	public class Deleter : BaseStorage
	{
		//----------------------------------------------------------------------
		public Deleter()
		{
		}

		//----------------------------------------------------------------------
		public void Delete(string fileName, int deviceID, Action<DeleteResult> resultcallback)
		{
			// This only queues the request; nothing is deleted until the owner calls Execute.
			AddRequest(new DeleteRequest(fileName, deviceID, resultcallback));
		}
	}
}
