/*
 * Checks whether a file exists under persistentDataPath through the queued storage pipeline.
 * Finder.Find queues a FindRequest, and a FindTask answers it in one Execute step. The result
 * always reports success with no error, carries the existence flag and uses -1 as its device ID.
 * It is stored as the task's Result and passed to the callback before the task returns Succeeded.
 */
using UnityEngine;
using System;

//------------------------------------------------------------------------------
namespace GameFramework.GlobalStorage
{
//--------------------------------------------------------------------------
public class FindRequest : BaseStorageRequest
{
    /// <summary>
    /// This is a public field, unlike the other requests' private-set properties, so it can be
    /// replaced after construction. The task reads it only when it executes.
    /// </summary>
    public Action<FindResult> ResultCallback;

	//----------------------------------------------------------------------
	public FindRequest(string fileName, Action<FindResult> resultCallback)
		: base(fileName)
	{
		ResultCallback = resultCallback;
	}
}

//--------------------------------------------------------------------------
public class FindResult : BaseStorageResult
{
	//----------------------------------------------------------------------
	public FindResult(bool succeeded, eError error, bool fileExists, int deviceID)
		: base(succeeded, error)
	{
		FileExists = fileExists;
		DeviceID = deviceID;
	}

	//----------------------------------------------------------------------
	public bool FileExists { get; private set; }

	//----------------------------------------------------------------------
	public int DeviceID { get; private set; }
}

//--------------------------------------------------------------------------
public class FindTask : BaseStorageTask
{
	//----------------------------------------------------------------------
	public FindTask(FindRequest request)
		: base(request)
	{

	}

	//----------------------------------------------------------------------
	public FindRequest FindRequest
	{
		get { return (FindRequest)Request; }
	}

	//----------------------------------------------------------------------
	protected override Status DoExecute(float deltaTime)
	{
		base.DoExecute(deltaTime);

        // File.Exists returns false instead of throwing for a missing or invalid path. Such a case
        // yields a successful result with FileExists false.
        bool fileExists = System.IO.File.Exists( UnityEngine.Application.persistentDataPath + "/" + Request.FileName );

		// -1 equals BaseStorage.kInvalidDeviceID.
		FindResult result = new FindResult(true, FindResult.eError.None, fileExists, -1);
		Result = result;

		FindRequest.ResultCallback(result);

		return Status.Succeeded;
	}
}

//--------------------------------------------------------------------------
public class Finder : BaseStorage
{
	//----------------------------------------------------------------------
	public Finder()
	{
	}

	//----------------------------------------------------------------------
	public void Find(string fileName, Action<FindResult> resultCallback)
	{
		// The request is processed only when Execute later dequeues it.
		AddRequest(new FindRequest(fileName, resultCallback));
	}
}
}
