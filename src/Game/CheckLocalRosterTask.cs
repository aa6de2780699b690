/*
 * Looks up a roster file in global storage and reports whether it exists, together with the device
 * ID it was found on. With the default team ID of -1 it searches for the full roster archive; any
 * other value is cast to eTeam and that team's picture file is searched instead. DoExecute pumps
 * the Finder until OnSearchComplete marks the task Succeeded.
 */
using GameFramework;
using GameFramework.GlobalStorage;
using System;

namespace Game
{
    public class CheckLocalRosterTask : Task
    {
        public CheckLocalRosterTask(Action<bool, int> resultCallback, int teamId = -1)
        {
            _resultCallback = resultCallback;
            _teamId = teamId;
        }

        protected override void DoStart()
        {
            _status = Status.Running;
            _finder = new Finder();
            if (_teamId == -1)
            {
                _finder.Find(RosterUpdateTask.kRosterFileName, OnSearchComplete);
            }
            else
            {
                string fileName = RosterServerTypeExt.GetPictureFileNameOnServer((eTeam)_teamId, false);
                _finder.Find(fileName, OnSearchComplete);
            }
        }

        protected override Task.Status DoExecute(float deltaTime)
        {
            base.DoExecute(deltaTime);
            _finder.Execute(deltaTime);
            return _status;
        }

        private void OnSearchComplete(FindResult result)
        {
            if (_resultCallback != null)
            {
                _resultCallback(result.FileExists, result.DeviceID);
            }
            // The task succeeds whether or not the file was found; absence shows only through the
            // callback's bool.
            _status = Task.Status.Succeeded;
            _finder.Dispose();
        }

        private Finder _finder;
        private Action<bool, int> _resultCallback;
        private Status _status;
        private int _teamId;
    }
}
