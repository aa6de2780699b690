/*
 * Loads one bundle's bytes through a FileReader, either directly from its own file or out of an
 * archive. For an archive it reads the file count at byte 12, then the whole header sized from
 * that count, validates it with Archive.Create, finds the entry whose relative path matches the
 * bundle and reads just that slice. Each read's callback goes through ValidateFileReaderResult,
 * which sets the status that DoExecute returns while it pumps the reader every frame.
 */
using System;
using UnityEngine;
using System.IO;

namespace GameFramework.Bundle
{
	public class FileLoadTask: Task, IFileLoaderResultProvider
	{
		BundlePath _bundlePath;
		FileReader _fileLoader;
		FileReaderResult _fileLoaderResult;
		Status _status;
		
		public bool Succeeded { get { return _fileLoaderResult != null && _fileLoaderResult.Error == FileReaderResult.ErrorCode.Success; } }

		public FileLoadTask(BundlePath bundlePath)
		{
			_bundlePath = bundlePath;
			_fileLoader = new FileReader();
			_fileLoaderResult = null;
		}
		
		public byte[] Data { get { return _fileLoaderResult == null ? null : _fileLoaderResult.Data; } }
		public int Length { get { return _fileLoaderResult == null ? 0 : _fileLoaderResult.Data.Length; } }

		protected override void DoStart ()
		{
			base.DoStart ();
			
			_status = Status.Running;
			if ( _bundlePath.IsArchive )
			{
				// Only the four-byte file count is read first, because it is needed to size the
				// header read.
				_fileLoader.Read(_bundlePath.FilePath, false, OnArchiveFileCountRead, Archive.kFileCountOffset, 4);
			}
			else
			{
				// read a skipped bits file we test
				string fileExtension = Path.GetExtension( _bundlePath.FilePath );
				// Files with the .rtcheck extension pass true as the reader's second argument, as
				// archive entries do.
				bool isSkippedBitsFile = ( fileExtension == ".rtcheck" ); 
				
				_fileLoader.Read (_bundlePath.FilePath, isSkippedBitsFile, OnBundleFileLoaded, 0, -1);
			}
		}

		protected override Status DoExecute (float deltaTime)
		{
			base.DoExecute(deltaTime);
			_fileLoader.Execute(deltaTime);
		    return _status;
		}
		
		// Archives are zipped and prepended with a file header

		private void OnArchiveFileCountRead(FileReaderResult result)
		{
			ValidateFileReaderResult(result, false);

			if(_status != Status.Failed)
            {
                // Despite its name, this value is the archive's file count; for example 2 files
                // give a 16 + 2 * 136 = 304-byte header read.
                int dataOffset = BitConverter.ToInt32(result.Data, 0);

                int headerSize = Archive.GetHeaderSize(dataOffset);
                _fileLoader.Read(_bundlePath.FilePath, false, OnArchiveHeaderRead, 0, headerSize);
            }

        }

		private void OnArchiveHeaderRead(FileReaderResult result)
		{
			ValidateFileReaderResult(result, false);

			if(_status != Status.Failed)
            {
                Archive archive;
                Archive.ErrorCode errorCode = Archive.Create(result.Data, 0, result.Data.Length, out archive);
                
                if(errorCode == Archive.ErrorCode.Success)
                {
                    for(int i = 0; i < archive.FileCount; ++i)
					{
						Archive.FileInfo info = archive.GetFileInfo(i);
						if(info.RelativePath.Equals(_bundlePath.BundleRelativePath))
						{
                            _fileLoader.Read(_bundlePath.FilePath, true, OnBundleFileLoaded, info.Offset, info.Length);
							return;
						}
					}
                }

				// A failed header check, or a path with no matching entry, ends the task as Failed
				// with no data.
				_fileLoaderResult = new FileReaderResult(_bundlePath.FullPath, null, FileReaderResult.ErrorCode.Failure);
                SetResult(Status.Failed);
            }
        }

		private void OnBundleFileLoaded(FileReaderResult result)
		{
			ValidateFileReaderResult(result, true);
		}

		private void ValidateFileReaderResult(FileReaderResult result, bool lastStep)
		{
			_fileLoaderResult = result;
			if( result.Error != FileReaderResult.ErrorCode.Success)
			{
				SetResult(Status.Failed);
			}
			else
			{
				SetResult(lastStep ? Status.Succeeded : Status.Running);
			}
		}

		private void SetResult(Status status)
		{
			// The reader is disposed after every step, including intermediate Running ones.
			_status = status;
			_fileLoader.Dispose();
		}
	}
}
