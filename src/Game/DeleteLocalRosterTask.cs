/*
 * Deletes either the full roster archive (team ID -1) or one team's picture file from the given
 * storage device. DoStart issues the delete through a Deleter, DoExecute pumps it each frame, and
 * OnDeleteComplete maps the result to Succeeded or Failed and disposes the Deleter.
 */
using GameFramework;
using GameFramework.GlobalStorage;

namespace Game
{
    public class DeleteLocalRosterTask : Task
    {
        public DeleteLocalRosterTask(int deviceID, int teamId = -1)
        {
            _deviceID = deviceID;
            _teamId = teamId;
        }

        protected override void DoStart()
        {
            base.DoStart();
            _status = Status.Running;
            _deleter = new Deleter();
            if (_teamId == -1)
            {
                _deleter.Delete(RosterUpdateTask.kRosterFileName, _deviceID, OnDeleteComplete);
            }
            else
            {
                string fileName = RosterServerTypeExt.GetPictureFileNameOnServer((eTeam)_teamId, false);
                _deleter.Delete(fileName, _deviceID, OnDeleteComplete);
            }
        }

        protected override Status DoExecute(float deltaTime)
        {
            base.DoExecute(deltaTime);
            // _deleter is only created in DoStart, so DoExecute must not run before the task has
            // been started.
            _deleter.Execute(deltaTime);
            return _status;
        }

        private void OnDeleteComplete(DeleteResult result)
        {
            _status = (result.Suceeded ? Status.Succeeded : Status.Failed);
            _deleter.Dispose();
        }

        private int _deviceID;
        private Deleter _deleter;
        private Status _status;
        private int _teamId;
    }
}
