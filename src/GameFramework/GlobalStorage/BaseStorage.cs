/*
 * Runs storage requests one at a time from a first-in, first-out queue. Subclasses queue requests
 * through AddRequest, and Execute is called each tick with the frame's delta time. Each Execute
 * call advances at most one task. When that task reports any status other than Running, it is
 * dropped, and in the same call the next request is dequeued. CreateTask turns that request into a
 * write, read, delete or find task by its runtime type. A newly created task first runs on the
 * following Execute call, not the one that created it. Results carry a success flag and an eError
 * code.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace GameFramework.GlobalStorage
{
	//--------------------------------------------------------------------------
	public abstract class BaseStorage : IDisposable
	{
		//----------------------------------------------------------------------
		public BaseStorage()
		{
			mPendingRequest = new Queue <BaseStorageRequest> ();
			mActiveTask = null;
		}

		//----------------------------------------------------------------------
		private static BaseStorageTask CreateTask(BaseStorageRequest request)
		{
			// A request of any other type yields null. Execute stores that null as the active
			// task, so the request is dropped and the next one is dequeued on the following call.
			if (request is WriteRequest)
				return new WriteTask((WriteRequest)request);
			else if (request is ReadRequest)
				return new ReadTask((ReadRequest)request);
			else if (request is DeleteRequest)
				return new DeleteTask((DeleteRequest)request);
			else if (request is FindRequest)
				return new FindTask((FindRequest)request);
			else
				return null;
		}

		//----------------------------------------------------------------------
		public virtual void Dispose()
		{
			// Only the running task is disposed. Queued requests never became tasks, so clearing
			// the queue discards them without their callbacks ever running.
			if (mActiveTask != null)
				mActiveTask.Dispose();

			mPendingRequest.Clear();
		}

		//----------------------------------------------------------------------
		protected void AddRequest(BaseStorageRequest request)
		{
			mPendingRequest.Enqueue(request);
		}

		//----------------------------------------------------------------------
		public virtual void Execute(float deltaTime)
		{
			if (mActiveTask != null)
			{
				 Task.Status status = mActiveTask.Execute(deltaTime);

				// Both success and failure end the task here. Delivering the outcome is left to
				// the task itself, for example through its request's callback.
				if (status != Task.Status.Running)
					mActiveTask = null;
			}

            // This check runs after the status check so a finished task is replaced in the same
            // call. With two queued requests, the first Execute creates task A. The second runs A
            // and, if A finishes, creates B.
            if ((mActiveTask == null) && (mPendingRequest.Count > 0))
				mActiveTask = CreateTask(mPendingRequest.Dequeue());
		}

        //----------------------------------------------------------------------
        private Queue<BaseStorageRequest> mPendingRequest;
        private BaseStorageTask mActiveTask;

		public const int kAnyDeviceID = 0;
		/// <summary>
		/// FindTask reports this same value, -1, as the device ID of every find result.
		/// </summary>
		public const int kInvalidDeviceID = -1;
	}

	//--------------------------------------------------------------------------
	public abstract class BaseStorageRequest
	{
		//----------------------------------------------------------------------
		public BaseStorageRequest(string fileName)
		{
			FileName = fileName;
		}

		//----------------------------------------------------------------------
		public string FileName { get; private set; }
	}

	//--------------------------------------------------------------------------
	public abstract class BaseStorageResult
	{
		//----------------------------------------------------------------------
		public enum eError
		{
			None,
			NoDeviceSelected,
			DeviceNotFound,
			FileNameTooLong,
			FileExists,
			FileNotFound,
			DiskIsFull,
			Other,
			CorruptedFile
		}

		//----------------------------------------------------------------------
		public BaseStorageResult(bool succeeded, eError error)
		{
			Suceeded = succeeded;
			Error = error;
		}

		//----------------------------------------------------------------------
		public bool Suceeded { get; private set; }
		
		//----------------------------------------------------------------------
		public eError Error { get; private set; }
	}

	//--------------------------------------------------------------------------
	public abstract class BaseStorageTask : Task, IDisposable
	{
		//----------------------------------------------------------------------
		public BaseStorageTask(BaseStorageRequest request)
		{
			Request = request;
		}

		//----------------------------------------------------------------------
		public virtual void Dispose()
		{
		}

		//----------------------------------------------------------------------
		public BaseStorageRequest Request { get; private set; }

		//----------------------------------------------------------------------
		public BaseStorageResult Result { get; protected set; }
	}
}
