using System;
using System.Collections.Generic;
using GameFramework.Hash;
using System.ComponentModel;
using UnityEngine;

namespace GameFramework
{

	public abstract class BaseFileReaderTask : Task, IDisposable
	{
		/// <summary>
		/// Gets the request.
		/// </summary>
		/// <value>The request.</value>
		public FileReaderRequest Request { get; private set; }

		protected FileReaderResult _result;
		/// <summary>
		/// Gets the result.
		/// </summary>
		/// <value>The result.</value>
		public FileReaderResult Result 
		{
			get 
			{
				return _result;
			}
		}

		public BaseFileReaderTask(FileReaderRequest request)
		{
			Request = request;
		}

		public virtual void Dispose()
		{
		}
	}

	/// <summary>
	/// File reader.
	/// </summary>
	public class FileReader : IDisposable
	{
		/// <summary>
		/// Sentinel length meaning "read to the end of the file, minus the hash prefix when
		/// validating".
		/// </summary>
		public const int kReadCompleteFileLenght = -1;

		/// <summary>
		/// The pending requests.
		/// </summary>
		private Queue<FileReaderRequest> _pendingRequest;
		/// <summary>
		/// The active task.
		/// </summary>
		private BaseFileReaderTask _activeTask;

		/// <summary>
		/// Initializes a new instance of the <see cref="GameFramework.FileReader"/> class.
		/// </summary>
		public FileReader()
		{
			_pendingRequest = new Queue<FileReaderRequest>();
			_activeTask = null;
		}

		/// <summary>
		/// Releases all resource used by the <see cref="GameFramework.FileReader"/> object.
		/// </summary>
		/// <remarks>Call <see cref="Dispose"/> when you are finished using the <see cref="GameFramework.FileReader"/>. The
		/// <see cref="Dispose"/> method leaves the <see cref="GameFramework.FileReader"/> in an unusable state. After calling
		/// <see cref="Dispose"/>, you must release all references to the <see cref="GameFramework.FileReader"/> so the garbage
		/// collector can reclaim the memory that the <see cref="GameFramework.FileReader"/> was occupying.</remarks>
		public void Dispose()
		{
			if (_activeTask != null)
			{
				_activeTask.Dispose();
			}
		}

		/// <summary>
		/// Raises the complete read file event.
		/// </summary>
		/// <param name="file">File.</param>
		/// <param name="validate">If set to <c>true</c> validate.</param>
		/// <param name="onFileLoaded">On file loaded.</param>
		/// <param name="offset">Offset.</param>
		/// <param name="length">Length.</param>
		public void Read(string file, bool validate, Action<FileReaderResult> onFileLoaded, int offset = 0, int length = kReadCompleteFileLenght)
		{
			// Offset defaults to 0 and length to the whole-file sentinel, so a bare call reads the
			// complete file.
			_pendingRequest.Enqueue(new FileReaderRequest(file, offset, length, validate, onFileLoaded));
		}

		/// <summary>
		/// Execute the specified deltaTime.
		/// </summary>
		/// <param name="deltaTime">Delta time.</param>
		public void Execute(float deltaTime)
		{
			if (_activeTask != null)
			{
				Task.Status status = _activeTask.Execute(deltaTime);

				if (status != Task.Status.Running)
				{
					// The callback always runs when the task stops, with null Data whenever
					// loading or validation failed.
					_activeTask.Request.OnFileLoaded(_activeTask.Result);

					_activeTask = null;
				}
			}

			if (_activeTask == null && _pendingRequest.Count > 0)
			{
				_activeTask = new FileReaderTask(_pendingRequest.Dequeue());
			}
		}
	}

	/// <summary>
	/// File reader request.
	/// </summary>
	public class FileReaderRequest
	{
		/// <summary>
		/// Gets the file.
		/// </summary>
		/// <value>The file.</value>
		public string File { get; private set; }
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
		/// Gets the validate.
		/// </summary>
		/// <value>The validate.</value>
		public bool Validate { get; private set; }
		/// <summary>
		/// Gets or sets the on file loaded.
		/// </summary>
		/// <value>The on file loaded.</value>
		public Action<FileReaderResult> OnFileLoaded { get; private set; }

		/// <summary>
		/// Initializes a new instance of the <see cref="GameFramework.FileReaderRequest"/> class.
		/// </summary>
		/// <param name="file">File.</param>
		/// <param name="offset">Offset.</param>
		/// <param name="length">Length.</param>
		/// <param name="validate">If set to <c>true</c> validate.</param>
		/// <param name="onFileLoaded">On file loaded.</param>
		public FileReaderRequest(string file, int offset, int length, bool validate, Action<FileReaderResult> onFileLoaded)
		{
			File = file;
			Offset = offset;
			Length = length;
			Validate = validate;
			OnFileLoaded = onFileLoaded;
		}
	}

	/// <summary>
	/// File reader result.
	/// </summary>
	public class FileReaderResult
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
		/// Initializes a new instance of the <see cref="GameFramework.FileReaderResult"/> class.
		/// </summary>
		/// <param name="file">File.</param>
		/// <param name="data">Data.</param>
		/// <param name="error">Error.</param>
		public FileReaderResult(string file, byte[] data, ErrorCode error)
		{
			File = file;
			Data = data;
			Error = error;
		}
	}

	/// <summary>
	/// File reader task.
	/// </summary>
	public class FileReaderTask : BaseFileReaderTask
	{
		/// <summary>
		/// The unpacker www
		/// </summary>
		private WWW _unpackerWWW;

		/// <summary>
		/// Initializes a new instance of the <see cref="GameFramework.FileReaderTask"/> class.
		/// </summary>
		/// <param name="request">Request.</param>
		public FileReaderTask(FileReaderRequest request) : base(request)
		{
			_result = null;
		}

		/// <summary>
		/// Raises the start event.
		/// </summary>
		protected override void DoStart ()
		{
			base.DoStart ();
			_unpackerWWW = new WWW(Request.File);
		}

		/// <summary>
		/// Raises the run event.
		/// </summary>
		protected override Status DoExecute(float deltaTime)
		{
			base.DoExecute(deltaTime);
			Status status = Status.Running;
			// ReadFile runs on the main thread once the request completes, which sets the result
			// and ends the task on this same call.
			if(_unpackerWWW.isDone)
			{
				ReadFile();
			}

			if(_result != null)
			{
				status = (_result.Error == FileReaderResult.ErrorCode.Success) ? Status.Succeeded : Status.Failed;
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
			ReadFile();
		}

		/// <summary>
		/// Reads the file.
		/// </summary>
		private void ReadFile()
		{
				
			// Success depends only on the validation outcome; a request error leaves it false and
			// the result is Failure with null content.
			byte[] content = null;
			FileReaderResult.ErrorCode error = FileReaderResult.ErrorCode.Failure;

			string fileName = Request.File;

			bool validationSucceeded = false;

			content = ReadFile(fileName, Request.Offset, Request.Length, Request.Validate, out validationSucceeded);

			error = validationSucceeded ? FileReaderResult.ErrorCode.Success : FileReaderResult.ErrorCode.Failure;

			_result = new FileReaderResult(Request.File, content, error);
		}

		/// <summary>
		/// Reads the file.
		/// </summary>
		/// <returns>The file.</returns>
		/// <param name="fileName">File name.</param>
		/// <param name="offset">Offset.</param>
		/// <param name="lenght">Lenght.</param>
		/// <param name="validate">If set to <c>true</c> validate.</param>
		/// <param name="validationSucceeded">If set to <c>true</c> validation succeeded.</param>
		private byte[] ReadFile(string fileName, int offset, int lenght, bool validate, out bool validationSucceeded)
		{
			byte[] content = null;
			validationSucceeded = false;


			// On a request error content stays null and validation stays false, so the caller gets
			// Failure.
			if (!string.IsNullOrEmpty (_unpackerWWW.error)) {
				// Error occured
			} else {

				byte[] fileData = _unpackerWWW.bytes;
				byte[] hash = null;

				int hashSize = 0;
				if(validate)
				{
					// When validating, the first 4 bytes at the offset hold the expected hash and
					// the content follows them.
					hashSize = 4;
					hash = new byte[hashSize];
				}

				// With the sentinel length the content is everything after the hash, e.g. a
				// 104-byte file with validation gives 100 bytes of content.
				int contentLength = (lenght == FileReader.kReadCompleteFileLenght) ? fileData.Length - offset - hashSize : lenght;

				content = new byte[contentLength];

				// retrieve hash and file content to hash
				for(int i = 0; i < contentLength + hashSize; i++)
				{
					// Bytes are read starting at offset; for example offset 8 with validation
					// takes the hash from bytes 8 to 11 and content from byte 12 on.
					if(i < hashSize)
					{
						hash[i] = fileData[i + offset];
					}
					else
					{
						content[i - hashSize] = fileData[i + offset];
					}
				}

				if(validate)
				{
					// compute hash and compare the result
					int hashInt = System.BitConverter.ToInt32(hash, 0);
					ValidateContent(ref validationSucceeded, ref content, hashInt);
				}
				else
				{
					// Without validation any successfully fetched data counts as success.
					validationSucceeded = true;
				}
			}

			return content;
		}

		/// <summary>
		/// Validates the content.
		/// </summary>
		/// <param name="validationSucceeded">If set to <c>true</c> validation succeeded.</param>
		/// <param name="content">Content.</param>
		/// <param name="hash">Hash.</param>
		private static void ValidateContent(ref bool validationSucceeded, ref byte[] content, int hash)
		{
			// The hash covers only the content bytes, not the 4-byte hash prefix.
			int contentHash = Jenkins96.ComputeHash(content);

			validationSucceeded = (contentHash == hash);

			// A mismatch drops the content, so callers never receive unvalidated data flagged as
			// Failure.
			if(!validationSucceeded)
			{
				content = null;
			}
		}
	}
}
