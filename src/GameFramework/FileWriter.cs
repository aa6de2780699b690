using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.IO;
using GameFramework.Hash;

namespace GameFramework
{
	/// <summary>
	/// base class for file writer task
	/// </summary>
	public class BaseFileWriterTask : Task, IDisposable
	{
		/// <summary>
		/// Low 16 bits of the exception HRESULT that are treated as a full disk, together with the
		/// next constant.
		/// </summary>
		public const int kDiskFullErrorCode = 112;
		public const int kNotEnoughSpaceOnDiskErrorCode = 0x27;

		/// <summary>
		/// Gets the request.
		/// </summary>
		/// <value>The request.</value>
		public FileWriterRequest Request { get; private set; }

		protected FileWriterResult _result;
		/// <summary>
		/// Gets the result.
		/// </summary>
		/// <value>The result.</value>
		public FileWriterResult Result 
		{
			get 
			{
				return _result;
			}
		}

		public BaseFileWriterTask(FileWriterRequest request)
		{
			Request = request;
			// Starts as NoResult so Result is never null before the worker finishes.
			_result = FileWriterResult.NoResult;
		}

		public virtual void Dispose()
		{
		}
	}

	/// <summary>
	/// File writer.
	/// </summary>
	public class FileWriter : IDisposable
	{
		/// <summary>
		/// The pending requests.
		/// </summary>
		private Queue<FileWriterRequest> _pendingRequest;
		/// <summary>
		/// The active task.
		/// </summary>
		private BaseFileWriterTask _activeTask;

		/// <summary>
		/// Initializes a new instance of the <see cref="GameFramework.FileWriter"/> class.
		/// </summary>
		public FileWriter()
		{
			_pendingRequest = new Queue<FileWriterRequest>();
			_activeTask = null;
		}

		/// <summary>
		/// Releases all resource used by the <see cref="GameFramework.FileWriter"/> object.
		/// </summary>
		/// <remarks>Call <see cref="Dispose"/> when you are finished using the <see cref="GameFramework.FileWriter"/>. The
		/// <see cref="Dispose"/> method leaves the <see cref="GameFramework.FileWriter"/> in an unusable state. After calling
		/// <see cref="Dispose"/>, you must release all references to the <see cref="GameFramework.FileWriter"/> so the garbage
		/// collector can reclaim the memory that the <see cref="GameFramework.FileWriter"/> was occupying.</remarks>
		public void Dispose()
		{
			if (_activeTask != null)
			{
				_activeTask.Dispose();
			}
		}

		/// <summary>
		/// Write the specified file, buffer, offset, length and onFileWritten.
		/// </summary>
		/// <param name="file">File.</param>
		/// <param name="buffer">Buffer.</param>
		/// <param name="offset">Offset.</param>
		/// <param name="length">Length.</param>
		/// <param name="onFileWritten">On file written.</param>
		public void Write(string file, byte[] buffer, int offset, int length, Action<FileWriterResult> onFileWritten)
		{	
			_pendingRequest.Enqueue(
				new FileWriterRequest(file, buffer, offset, length, onFileWritten));
		}

		/// <summary>
		/// Execute the specified deltaTime.
		/// </summary>
		/// <param name="deltaTime">Delta time.</param>
		public void Execute(float deltaTime)
		{
			// Writes run one at a time in request order; the next write starts only after the
			// previous callback has run.
			if (_activeTask != null)
			{
				Task.Status status = _activeTask.Execute(deltaTime);

				debug.Log.ReadWrite("FileWriter::Execute status = " + status.ToString());

				if (status != Task.Status.Running)
				{
					// The callback fires once the worker sets the status; the outcome is carried
					// in Result, not in the status.
					_activeTask.Request.OnFileWritten(_activeTask.Result);

					_activeTask = null;
				}
			}

			if (_activeTask == null && _pendingRequest.Count > 0)
			{
				// The dequeued task starts executing on the next call.
				_activeTask = new FileWriterTask(_pendingRequest.Dequeue());
			}
		}
	}

	/// <summary>
	/// File writer request.
	/// </summary>
	public class FileWriterRequest
	{
		/// <summary>
		/// Gets the file.
		/// </summary>
		/// <value>The file.</value>
		public string File { get; private set; }
		/// <summary>
		/// Gets the buffer.
		/// </summary>
		/// <value>The buffer.</value>
		public byte[] Buffer { get; private set; }
		/// <summary>
		/// Gets the offset.
		/// </summary>
		/// <value>The offset.</value>
		public int Offset { get; private set; }
		/// <summary>
		/// Gets the length.
		/// </summary>
		/// <value>The length.</value>
		public int Length { get; private set; }
		/// <summary>
		/// Gets or sets the on file written.
		/// </summary>
		/// <value>The on file written.</value>
		public Action<FileWriterResult> OnFileWritten { get; private set; }

		/// <summary>
		/// Initializes a new instance of the <see cref="GameFramework.FileWriterRequest"/> class.
		/// </summary>
		/// <param name="file">File.</param>
		/// <param name="buffer">Buffer.</param>
		/// <param name="offset">Offset.</param>
		/// <param name="length">Length.</param>
		/// <param name="onFileWritten">On file written.</param>
		public FileWriterRequest(string file, byte[] buffer, int offset, int length, Action<FileWriterResult> onFileWritten)
		{
			File = file;
			Buffer = buffer;
			Offset = offset;
			Length = length;
			OnFileWritten = onFileWritten;
		}
	}

	/// <summary>
	/// File writer task.
	/// </summary>
	public class FileWriterTask : BaseFileWriterTask
	{
		private Status _status;

		/// <summary>
		/// Worker thread.
		/// </summary>
		private BackgroundWorker _backgroundWorker;

		/// <summary>
		/// Initializes a new instance of the <see cref="GameFramework.FileWriterTask"/> class.
		/// </summary>
		/// <param name="request">Request.</param>
		public FileWriterTask(FileWriterRequest request) : base(request)
		{

		}

		/// <summary>
		/// Raises the start event.
		/// </summary>
		protected override void DoStart ()
		{
			debug.Log.ReadWrite("FileWriterTask::DoStart");

			base.DoStart ();

			// Set before the worker starts so DoExecute reports Running until the worker finishes.
			_status = Status.Running;
			
			_backgroundWorker = new BackgroundWorker();
			_backgroundWorker.DoWork += DoWorkAsync;
			_backgroundWorker.RunWorkerAsync();
			
		}

		/// <summary>
		/// Raises the run event.
		/// </summary>
		protected override Status DoExecute(float deltaTime)
		{
			base.DoExecute(deltaTime);

			debug.Log.ReadWrite("FileWriterTask::DoExecute _status = " + _status);

			return _status;
		}

		private void DoWorkAsync(object sender, DoWorkEventArgs e)
		{
			
			// Defaults to OtherError, so an existing file or an unexpected path reports an error
			// instead of Success.
			_result = FileWriterResult.OtherError;
			
			string fullPath = Request.File;
			
			try
			{
				// Check if a file already exists
				if (!File.Exists(fullPath))
				{
					// Create the file.
					using (FileStream fs = File.OpenWrite(fullPath))
					{
						debug.Log.ReadWrite("FileWriterTask::DoWorkAsync starting write");

						// Writes Length bytes of the buffer starting at Offset; the buffer must
						// hold at least Offset plus Length bytes.
						fs.Write(Request.Buffer, Request.Offset, Request.Length);

						debug.Log.ReadWrite("FileWriterTask::DoWorkAsync write complete");

						_result = FileWriterResult.Success;
					} 
				}
				else
				{
					// maybe already renamed manually into _backup
					debug.Log.ReadWrite("File already exists, it should have been renamed for backup : " + Request.File);	
				}

			}
			catch(Exception ex)
			{
				debug.Log.ReadWrite("FileWriterTask::DoWorkAsync write exception " + ex.Message);

				int hr = Marshal.GetHRForException(ex);
				// Only the low 16 bits of the HRESULT are compared against the disk-full codes.
				int errorCode = ( hr & 0xFFFF);

				if( errorCode == kDiskFullErrorCode || errorCode == kNotEnoughSpaceOnDiskErrorCode)
				{
					debug.Log.ReadWrite("FileWriterTask::DoWorkAsync DiskIsFullError");

					_result = FileWriterResult.DiskIsFullError;
				}
				else
				{
					debug.Log.ReadWrite("FileWriterTask::DoWorkAsync OtherError");

					_result = FileWriterResult.OtherError;
				}
			}

			// The status is always Succeeded once the worker ends, even on error, so callers must
			// check Result.
			_status = Status.Succeeded;
			debug.Log.ReadWrite("FileWriterTask::DoWorkAsync setting _status to Succeeded");
			
		}
	}

}
