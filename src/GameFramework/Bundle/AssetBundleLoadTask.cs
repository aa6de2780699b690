using UnityEngine;

using System;

namespace GameFramework.Bundle
{
	public class AssetBundleLoadTask: Task, IAssetBundleProvider
	{
		byte[] _bundleData;
		IFileLoaderResultProvider _fileLoaderResultProvider;
		AssetBundleCreateRequest _assetBundleCreateRequest;
		
		public AssetBundle AssetBundle { get; private set; }
		
		public AssetBundleLoadTask(IFileLoaderResultProvider fileLoaderResultProvider)
		{
			_fileLoaderResultProvider = fileLoaderResultProvider;
			AssetBundle = null;
			_assetBundleCreateRequest = null;
		}
		
		protected override void DoStart ()
		{
			base.DoStart ();
			_bundleData = null;
			//The results from GZip decompression include extra bytes to avoid unwanted reallocation.
			//Check if the array is the correct length, otherwise, copy data over to a new array
			if (_fileLoaderResultProvider.Data.Length == _fileLoaderResultProvider.Length)
			{
				_bundleData = _fileLoaderResultProvider.Data;
			}
			else 
			{
				_bundleData = new byte[_fileLoaderResultProvider.Length];
				Array.Copy(_fileLoaderResultProvider.Data, 0, _bundleData, 0, _fileLoaderResultProvider.Length);
			}
			// LoadFromMemoryAsync gets an array of exactly Length bytes, copied above when the
			// source array is longer.
			_assetBundleCreateRequest = AssetBundle.LoadFromMemoryAsync(_bundleData);
		}
		
		/// <summary>
		/// AssetBundle stays null until the request is done; the byte buffer and file result are
		/// then released so their memory can be collected.
		/// </summary>
		protected override Status DoExecute (float deltaTime)
		{
			base.DoExecute  (deltaTime);
			Status ret = Status.Running;
			if ( _assetBundleCreateRequest.isDone )
			{
				_bundleData = null;
				_fileLoaderResultProvider = null;
				AssetBundle = _assetBundleCreateRequest.assetBundle;
				ret = Status.Succeeded;
			}
			return ret;
		}
	}
}
