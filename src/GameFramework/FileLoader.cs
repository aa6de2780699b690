using System;
using System.Collections.Generic;
using System.ComponentModel;
using UnityEngine;

namespace GameFramework
{
	/// <summary>
	/// File loader.
	/// </summary>
	public class FileLoader : IDisposable
	{
		/// <summary>
		/// The pending requests.
		/// </summary>
		private Queue<FileLoaderRequest> _pendingRequest;
		/// <summary>
		/// The active task.
		/// </summary>
		private BaseFileLoaderTask _activeTask;

		/// <summary>
		/// Initializes a new instance of the <see cref="GameFramework.FileLoader"/> class.
		/// </summary>
		public FileLoader()
		{
			_pendingRequest = new Queue<FileLoaderRequest>();
			_activeTask = null;
		}

		/// <summary>
		/// Releases all resource used by the <see cref="GameFramework.FileLoader"/> object.
		/// </summary>
		/// <remarks>Call <see cref="Dispose"/> when you are finished using the <see cref="GameFramework.FileLoader"/>. The
		/// <see cref="Dispose"/> method leaves the <see cref="GameFramework.FileLoader"/> in an unusable state. After calling
		/// <see cref="Dispose"/>, you must release all references to the <see cref="GameFramework.FileLoader"/> so the garbage
		/// collector can reclaim the memory that the <see cref="GameFramework.FileLoader"/> was occupying.</remarks>
		public void Dispose()
		{
			if (_activeTask != null)
			{
				_activeTask.Dispose();
			}
		}

		/// <summary>
		/// Load the specified file and onFileLoaded.
		/// </summary>
		/// <param name="file">File.</param>
		/// <param name="onFileLoaded">On file loaded.</param>
		public void Load(string file, Action<FileLoaderResult> onFileLoaded)
		{
			_pendingRequest.Enqueue(new FileLoaderRequest(file, onFileLoaded));
		}

		/// <summary>
		/// Execute the specified deltaTime.
		/// </summary>
		/// <param name="deltaTime">Delta time.</param>
		public void Execute(float deltaTime)
		{
			// Same one-at-a-time queue as the downloader: completion fires the callback and the
			// next request starts on this call.
			if (_activeTask != null)
			{
				Task.Status status = _activeTask.Execute(deltaTime);

				if (status != Task.Status.Running)
				{
					// The callback receives the result built by the worker; its Error is Success
					// or Failure only.
					_activeTask.Request.OnFileLoaded(_activeTask.Result);

					_activeTask = null;
				}
			}

			// New tasks begin executing on the following call, not the one that dequeues them.
			if (_activeTask == null && _pendingRequest.Count > 0)
			{
				_activeTask = new FileLoaderTask(_pendingRequest.Dequeue());
			}
		}
	}

	/// <summary>
	/// File loader request.
	/// </summary>
	public class FileLoaderRequest
	{
		/// <summary>
		/// Gets the file.
		/// </summary>
		/// <value>The file.</value>
		public string File { get; private set; }
		/// <summary>
		/// Gets or sets the on file loaded.
		/// </summary>
		/// <value>The on file loaded.</value>
		public Action<FileLoaderResult> OnFileLoaded { get; private set; }

		/// <summary>
		/// Initializes a new instance of the <see cref="GameFramework.FileLoaderRequest"/> class.
		/// </summary>
		/// <param name="file">File.</param>
		/// <param name="onFileLoaded">On file loaded.</param>
		public FileLoaderRequest(string file, Action<FileLoaderResult> onFileLoaded)
		{
			File = file;
			OnFileLoaded = onFileLoaded;
		}
	}

	/// <summary>
	/// File loader result.
	/// </summary>
	public class FileLoaderResult
	{
		/// <summary>
		/// Error code.
		/// </summary>
		public enum ErrorCode
		{
			/// <summary>
			/// The success.
			/// </summary>
			Success = 0, 

			/// <summary>
			/// The failure.
			/// </summary>
			Failure
		}

		/// <summary>
		/// Gets the file.
		/// </summary>
		/// <value>The file.</value>
		public string File { get; private set; }
		/// <summary>
		/// Gets the data.
		/// </summary>
		/// <value>The data.</value>
		public byte[] Data { get; private set; }
		/// <summary>
		/// Gets the error.
		/// </summary>
		/// <value>The error.</value>
		public ErrorCode Error { get; private set; }

		/// <summary>
		/// Initializes a new instance of the <see cref="GameFramework.FileLoaderResult"/> class.
		/// </summary>
		/// <param name="file">File.</param>
		/// <param name="data">Data.</param>
		/// <param name="error">Error.</param>
		public FileLoaderResult(string file, byte[] data, ErrorCode error)
		{
			File = file;
			Data = data;
			Error = error;
		}
	}

	/// <summary>
	/// File loader task.
	/// </summary>
	public class FileLoaderTask : BaseFileLoaderTask
	{
		/// <summary>
		/// Worker thread.
		/// </summary>
		private BackgroundWorker _backgroundWorker;
		/// <summary>
		/// The web request, created and polled on the main thread.
		/// </summary>
		private WWW _unpackerWWW;

		/// <summary>
		/// Initializes a new instance of the <see cref="GameFramework.FileLoaderTask"/> class.
		/// </summary>
		/// <param name="request">Request.</param>
		public FileLoaderTask(FileLoaderRequest request) : base(request)
		{
			_result = null;
		}

		/// <summary>
		/// Raises the start event.
		/// </summary>
		protected override void DoStart ()
		{
			base.DoStart ();
			_backgroundWorker = new BackgroundWorker();
			_backgroundWorker.DoWork += DoWorkAsync;
			_unpackerWWW = new WWW(Request.File);
		}

		/// <summary>
		/// Raises the run event.
		/// </summary>
		protected override Status DoExecute(float deltaTime)
		{
			base.DoExecute(deltaTime);
			Status status = Status.Running;

			if (_result == null && _unpackerWWW != null && _unpackerWWW.isDone)
			{
				DoWorkAsync(this, null);
			}

			// The result is assigned once the request finishes, so a non-null value is the only
			// completion signal.
			if(_result != null)
			{
				status = (_result.Error == FileLoaderResult.ErrorCode.Success) ? Status.Succeeded : Status.Failed;
			}

			return status;
		}

		/// <summary>
		/// Does the work async.
		/// </summary>
		/// <param name="sender">Sender.</param>
		/// <param name="e">Event.</param>
		private void DoWorkAsync(object sender, DoWorkEventArgs e)
		{
			// Runs on the main thread once the request is done; the result stays Failure with null
			// data unless the request reports no error.
			byte[] data = null;
			FileLoaderResult.ErrorCode eError = FileLoaderResult.ErrorCode.Failure;

			WWW unpackerWWW = _unpackerWWW;

			// The request is already finished when this runs, so this loop exits at once.
			while(!unpackerWWW.isDone) { }


			if (!string.IsNullOrEmpty (unpackerWWW.error)) {
				Debug.Log ("Error unpacking :" + Request.File);
			} else {
				eError = FileLoaderResult.ErrorCode.Success;
				data = unpackerWWW.bytes;
			}

			// Assigned last so the main thread never sees a result before data and error are both
			// set.
			_result = new FileLoaderResult(Request.File, data, eError);
		}
	}
}
