using UnityEngine;
using System.Collections;

namespace GameFramework
{
	/// <summary>
	/// Base file downloader task.
	/// </summary>
	public class BaseFileDownloaderTask : Task, System.IDisposable
	{
		/// <summary>
		/// Gets or sets the request.
		/// </summary>
		/// <value>The request.</value>
		public FileDownloaderRequest Request { get; private set; }

		protected FileDownloaderResult _result;
		/// <summary>
		/// Gets the result.
		/// </summary>
		/// <value>The result.</value>
		public FileDownloaderResult Result 
		{
			get 
			{
				return _result;
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="GameFramework.BaseFileDownloaderTask"/> class.
		/// </summary>
		/// <param name="request">Request.</param>
		public BaseFileDownloaderTask(FileDownloaderRequest request)
		{
			Request = request;
		}

		/// <summary>
		/// Dispose this instance.
		/// </summary>
		public virtual void Dispose()
		{

		}

		/// <summary>
		/// Cancel this instance.
		/// </summary>
		public virtual void Cancel()
		{

		}
	}

	/// <summary>
	/// File downloader.
	/// </summary>
	public class FileDownloader : System.IDisposable
	{
		/// <summary>
		/// The pending requests.
		/// </summary>
		private System.Collections.Generic.Queue<FileDownloaderRequest> _pendingRequest;
		/// <summary>
		/// The active task.
		/// </summary>
		private BaseFileDownloaderTask _activeTask;

		/// <summary>
		/// Initializes a new instance of the <see cref="GameFramework.FileDownloader"/> class.
		/// </summary>
		public FileDownloader()
		{
			_pendingRequest = new System.Collections.Generic.Queue<FileDownloaderRequest>();
			_activeTask = null;
		}

		/// <summary>
		/// Dispose this instance.
		/// </summary>
		public void Dispose()
		{
			// Only the active task is disposed; queued requests are left in the queue and never
			// get a callback.
			if(_activeTask != null)
			{
				_activeTask.Dispose();
			}
		}

		/// <summary>
		/// Download the specified url, buffer and onFileDownloaded.
		/// </summary>
		/// <param name="url">URL.</param>
		/// <param name="buffer">Buffer.</param>
		/// <param name="onFileDownloaded">On file downloaded.</param>
		public void Download(string url, byte[] buffer, System.Action<FileDownloaderResult> onFileDownloaded)
		{
			_pendingRequest.Enqueue(new FileDownloaderRequest(url, buffer, onFileDownloaded));
		}

		/// <summary>
		/// Execute the specified deltaTime.
		/// </summary>
		/// <param name="deltaTime">Delta time.</param>
		public void Execute(float deltaTime)
		{
			// Only one task runs at a time; when it stops running, its callback fires and the next
			// queued request is started on this same call.
			if(_activeTask != null)
			{
				Task.Status status = _activeTask.Execute(deltaTime);

				// Any non-running status ends the task, so the callback is invoked for success,
				// failure, not found and cancellation alike.
				if(status != Task.Status.Running)
				{
					// The callback is invoked without a null check, so every request must supply
					// one.
					_activeTask.Request.OnFileDownloaded(_activeTask.Result);

					_activeTask = null;
				}
			}

			// A request dequeued here is first executed on the next call, so each job takes at
			// least two calls to complete.
			if(_activeTask == null && _pendingRequest.Count > 0)
			{
				_activeTask = new FileDownloaderTask(_pendingRequest.Dequeue());
			}
		}


		/// <summary>
		/// Cancels the current task.
		/// </summary>
		public void CancelCurrentTask()
		{
			// Cancelling disposes the web request; the next Execute then reports a Cancelled
			// result through the normal callback.
			if(_activeTask != null)
			{
				_activeTask.Cancel();
			}
		}
	}

	/// <summary>
	/// File downloader request.
	/// </summary>
	public class FileDownloaderRequest
	{
		/// <summary>
		/// Gets the URL.
		/// </summary>
		/// <value>The URL.</value>
		public string Url { get; private set; }
		/// <summary>
		/// Gets the buffer.
		/// </summary>
		/// <value>The buffer.</value>
		public byte[] Buffer { get; private set; }
		/// <summary>
		/// Gets or sets the on file downloaded.
		/// </summary>
		/// <value>The on file downloaded.</value>
		public System.Action<FileDownloaderResult> OnFileDownloaded { get; private set; }

		/// <summary>
		/// Initializes a new instance of the <see cref="GameFramework.FileDownloaderRequest"/> class.
		/// </summary>
		/// <param name="url">URL.</param>
		/// <param name="buffer">Buffer.</param>
		/// <param name="onFileDownloaded">On file downloaded.</param>
		public FileDownloaderRequest(string url, byte[] buffer, System.Action<FileDownloaderResult> onFileDownloaded)
		{
			Url = url;
			// The buffer is stored but never read by the downloader task; the result carries its
			// own byte array.
			Buffer = buffer;
			OnFileDownloaded = onFileDownloaded;
		}
	}
	
	/// <summary>
	/// File downloader result.
	/// </summary>
	public class FileDownloaderResult
	{
		/// <summary>
		/// The result.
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
			Failure, 

			/// <summary>
			/// The cancelled.
			/// </summary>
			Cancelled,

			/// <summary>
			/// The not found
			/// </summary>
			NotFound,

			/// <summary>
			/// The server not found.
			/// </summary>
			ServerNotFound
		}

		/// <summary>
		/// Gets the URL.
		/// </summary>
		/// <value>The URL.</value>
		public string Url { get; private set; }
		/// <summary>
		/// Gets the data.
		/// </summary>
		/// <value>The data.</value>
		public byte[] Data { get; private set; }
		/// <summary>
		/// Gets the length.
		/// </summary>
		/// <value>The length.</value>
		public int Length { get; private set; }
		/// <summary>
		/// Gets the error.
		/// </summary>
		/// <value>The error.</value>
		public ErrorCode Error { get; private set; }

		/// <summary>
		/// Initializes a new instance of the <see cref="GameFramework.FileDownloaderResult"/> class.
		/// </summary>
		/// <param name="url">URL.</param>
		/// <param name="data">Data.</param>
		/// <param name="length">Length.</param>
		/// <param name="error">Error.</param>
		public FileDownloaderResult(string url, byte[] data, int length, ErrorCode error)
		{
			Url = url;
			Data = data;
			Length = length;
			Error = error;
		}
	}

	/// <summary>
	/// File downloader task.
	/// </summary>
	public class FileDownloaderTask : BaseFileDownloaderTask
	{
		/// <summary>
		/// The downloader.
		/// </summary>
		private WWW _downloader;

		/// <summary>
		/// Initializes a new instance of the <see cref="GameFramework.FileDownloaderTask"/> class.
		/// </summary>
		/// <param name="request">Request.</param>
		public FileDownloaderTask(FileDownloaderRequest request) : base(request)
		{

		}

		protected override void DoStart ()
		{
			base.DoStart ();
			_downloader = new WWW(Request.Url);


			debug.Log.FileDownload("FileDownloaderTask::DoStart " + Request.Url);
		}

		protected override Status DoExecute(float deltaTime)
		{
			base.DoExecute(deltaTime);

			Status status = Status.Running;

			// A null downloader here means Cancel cleared it before completion, so the result is
			// reported as Cancelled.
			if(_downloader == null)
			{
				_result = new FileDownloaderResult(Request.Url, null, 0, FileDownloaderResult.ErrorCode.Cancelled);
				status = Status.Failed;
			}
			else
			{
				if(_downloader.isDone)
				{
					FileDownloaderResult.ErrorCode eError;
					// Error classification is by substring of the error text, checked in this
					// order; a message containing "404" always wins.
					if(!string.IsNullOrEmpty(_downloader.error) && _downloader.error.Contains("404"))
					{
						eError = FileDownloaderResult.ErrorCode.NotFound;
					}
					else if(!string.IsNullOrEmpty(_downloader.error) && (_downloader.error.Contains("0x800c005") || _downloader.error.Contains("while opening")))
					{
						// no internet, could not connect to the internet to find the file.
						eError = FileDownloaderResult.ErrorCode.ServerNotFound;
					}
					else
					{
						// An empty response with no error still counts as Failure, so Success
						// always carries at least one byte.
						eError = (string.IsNullOrEmpty(_downloader.error) && _downloader.bytes.Length > 0) ? FileDownloaderResult.ErrorCode.Success : FileDownloaderResult.ErrorCode.Failure;
					}
					
					byte[] data = (eError == FileDownloaderResult.ErrorCode.Success) ? _downloader.bytes : null;
					_result = new FileDownloaderResult(Request.Url, data, (data == null) ? 0 : data.Length, eError);

					// NotFound is treated as a finished task rather than a failure, so callers
					// must inspect Error, not only the task status.
					status = (eError == FileDownloaderResult.ErrorCode.Success || eError == FileDownloaderResult.ErrorCode.NotFound) ?
						Status.Succeeded : 
							Status.Failed;

					// Clearing the downloader makes a later Cancel a no-op once the result has
					// been produced.
					_downloader = null;
				}
			}

			return status;
		}

		/// <summary>
		/// Cancel this instance.
		/// </summary>
		public override void Cancel()
		{
			if(_downloader != null && !_downloader.isDone)
			{
				_downloader.Dispose();
				_downloader = null;
			}
		}
	}
}
