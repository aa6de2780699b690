/*
 * Wraps a GameFramework task as an active GFAsyncTask. Each Execute call steps the wrapped task
 * while this task is still active, and a Failed or Succeeded result marks this task failed or
 * done. Any other result leaves the task active, so later calls step the wrapped task again.
 */
namespace Game
{
    public class TaskToAsyncTaskAdapter : GFAsyncLib.GFAsyncTask
    {
        GameFramework.Task _task;

        public TaskToAsyncTaskAdapter(GFAsyncLib.GFAsyncTaskMgr taskMgr, GameFramework.Task task) : base(taskMgr, Status.eActive)
        {
            _task = task;
        }

        public void Execute(float deltaTime)
        {
            if (TaskStatus == Status.eActive)
            {
                GameFramework.Task.Status status = _task.Execute(deltaTime);

                if (status == GameFramework.Task.Status.Failed)
                {
                    SetFailed();
                }
                else if (status == GameFramework.Task.Status.Succeeded)
                {
                    SetDone();
                }
            }
        }
    }
}
