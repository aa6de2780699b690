/*
 * A DownloadFileTask whose URL is the roster server base URL (for the given server type and the
 * configured roster server) followed by the file name, and whose target is the shared
 * RosterWorkBuffer. Each override calls the base behaviour first and then writes a file-download
 * log line.
 */
using GameFramework;
using GameFramework.debug;
using System;

namespace Game
{
    public class DownloadRosterFileTask : DownloadFileTask
    {
        public DownloadRosterFileTask(eRosterServerType serverType, string filename, Action<FileDownloaderResult> resultCallback, 
                                        Action<DownloadFileTask> startDownloadWatch, Action onDownloadEnd = null)
            : base(RosterServerTypeExt.GetUrl(serverType, ManagerSingleton<GlobalData>.Instance.RosterUpdateSettings.RosterServer) + filename,
            RosterWorkBuffer.Buffer, resultCallback, startDownloadWatch, onDownloadEnd)
        {
            Log.FileDownload("DownloadFileTask " + RosterServerTypeExt.GetUrl(serverType, ManagerSingleton<GlobalData>.Instance.RosterUpdateSettings.RosterServer) + filename);
        }

        protected override void DoStart()
        {
            base.DoStart();
            Log.FileDownload("DoStart");
        }

        protected override void OnDownloadEnd()
        {
            base.OnDownloadEnd();
            Log.FileDownload("OnDownloadEnd " + DownloadStatus);
        }

        protected override void OnFileDownloaded(FileDownloaderResult result)
        {
            base.OnFileDownloaded(result);
            Log.FileDownload("OnFileDownloaded " + result.Error);
        }
    }
}
