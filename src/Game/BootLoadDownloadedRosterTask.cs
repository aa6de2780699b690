/*
 * The constructor starts searching storage for the downloaded roster archive, and DoExecute pumps
 * that search each frame. Once a file is found, DoExecute drives a RosterBundleLoadTask built from
 * the updated team info. The shared RosterUtils.HasDownloadableRoster flag records whether a
 * roster was found, and it is cleared again if the bundle load ends in anything but success.
 */
using GameFramework;
using GameFramework.GlobalStorage;

namespace Game
{
    public class BootLoadDownloadedRosterTask : Task
    {
        public BootLoadDownloadedRosterTask()
        {
            _status = Status.Running;
            finder = new Finder();
            // The search is issued in the constructor rather than in DoStart, so it begins as soon
            // as the task object exists.
            finder.Find(RosterUpdateTask.kRosterFileName, OnSearchComplete);
        }

        protected override Task.Status DoExecute(float deltaTime)
	    {
            base.DoExecute(deltaTime);
            if (finder != null)
            {
                finder.Execute(deltaTime);
            }
            if (rosterBundleLoadingTask != null)
            {
                Status rosterBundleStatus = rosterBundleLoadingTask.Execute(deltaTime);
                if(rosterBundleStatus != Status.Running)
                {
                    if (rosterBundleStatus != Status.Succeeded)
                    {
                        RosterUtils.HasDownloadableRoster = false;
                        rosterBundleLoadingTask = null;
                        _status = rosterBundleStatus;
                    }
                    else if (ManagerSingleton<SimulationDataManager>.IsValid())
                    {
                        // Here we need to let know to persistent entities that we have updated team pictures
                        ManagerSingleton<SimulationDataManager>.Instance.UpdateUpdatedTeamList();

                        rosterBundleLoadingTask = null;
                        _status = Status.Succeeded;
                    }
                }
            }
            return _status;
        }

        private void OnSearchComplete(FindResult result)
        {
            // A missing file is not a failure: the task then succeeds without loading anything.
            RosterUtils.HasDownloadableRoster = result.FileExists;
            finder.Dispose();

            if(RosterUtils.HasDownloadableRoster)
            {
                rosterBundleLoadingTask = new RosterBundleLoadTask(BundleUtils.GetUpdatedRosterTeamInfo(), null);
            }
            else
            {
                _status = Status.Succeeded;
            }
        }

        private Finder finder;
        private RosterBundleLoadTask rosterBundleLoadingTask;
        private Status _status;
    }
}
