/*
 * Downloads one URL into a caller-supplied buffer through a FileDownloader. DoStart creates the
 * downloader, passes this task to the start watcher (which can use the public Cancel), and begins
 * the download. DoExecute pumps the downloader and, once OnFileDownloaded has moved DownloadStatus
 * away from Running, fires the end callback. Subclasses override the virtual hooks to add
 * behaviour.
 */
using GameFramework;
using System;

namespace Game
{
    public class DownloadFileTask : Task
    {
        public DownloadFileTask(string url, byte[] buffer, Action<FileDownloaderResult> resultCallback,
                    Action<DownloadFileTask> startDownloadWatch, Action onDownloadEnd)
        {
            _url = url;
            _buffer = buffer;
            _resultCallback = resultCallback;
            _onDownloadStart = startDownloadWatch;
            _onDownloadEnd = onDownloadEnd;

        }

        protected override void DoStart()
        {
            base.DoStart();
            DownloadStatus = Status.Running;
            _fileDownloader = new FileDownloader();
            
            if(_onDownloadStart != null)
            {
                _onDownloadStart(this);
            }

            _fileDownloader.Download(_url, _buffer, OnFileDownloaded);
        }

        protected override Status DoExecute(float deltaTime)
        {
            base.DoExecute(deltaTime);
            _fileDownloader.Execute(deltaTime);
            if(DownloadStatus != Status.Running)
            {
                // This runs in the same DoExecute call that returns the final status, after the
                // downloader has delivered its result.
                OnDownloadEnd();
            }
            return DownloadStatus;
        }

        protected virtual void OnDownloadEnd()
        {
            if (_onDownloadEnd != null)
            {
                _onDownloadEnd();
            }
        }

        protected virtual void OnFileDownloaded(FileDownloaderResult result)
        {
            // Any completion, including a cancelled or failed download, sets Succeeded; the
            // outcome is carried only by result.Error, which the result callback has to inspect.
            DownloadStatus = Status.Succeeded;
            _fileDownloader.Dispose();
            _resultCallback(result);
        }

        public void Cancel()
        {
            _fileDownloader.CancelCurrentTask();
        }
        public Task.Status DownloadStatus
        {
            get;
            private set;
        }

        private string _url;
        private byte[] _buffer;
        private Action<FileDownloaderResult> _resultCallback;
        private Action<DownloadFileTask> _onDownloadStart;
        private Action _onDownloadEnd;
        private FileDownloader _fileDownloader;
    }
}
