/*
 * Uses the same URL and shared-buffer setup as the roster download, but without the logging
 * overrides. The start watcher is also optional, so a version check can run with only a result
 * callback.
 */
using GameFramework;
using System;

namespace Game
{
    public class DownloadVersionFileTask : DownloadFileTask
    {
        public DownloadVersionFileTask(eRosterServerType serverType, string filename, Action<FileDownloaderResult> resultCallback,
                                        Action<DownloadFileTask> startDownloadWatch = null, Action onDownloadEnd = null)
            : base(RosterServerTypeExt.GetUrl(serverType, ManagerSingleton<GlobalData>.Instance.RosterUpdateSettings.RosterServer) + filename,
            RosterWorkBuffer.Buffer, resultCallback, startDownloadWatch, onDownloadEnd)
        {
        }
    }
}
