namespace GFAsyncLib
{
	/// <summary>
	/// A task that stands for work held elsewhere (a screen to close, the tasks of a context
	/// action): it stays active until its holder ends it with TerminateTask, once everything it
	/// stands for has finished.
	/// </summary>
	public class GFMasterAsyncTask : GFAsyncTask
	{
		public GFMasterAsyncTask(GFAsyncTaskMgr aAsyncTaskMgr)
			: base(aAsyncTaskMgr, Status.eActive)
		{
		}

		/// <summary>
		/// Ends the task: done when aSucceeded is true, failed otherwise. Does nothing once the task
		/// has finished.
		/// </summary>
		public void TerminateTask(bool aSucceeded)
		{
			if (aSucceeded)
			{
				SetDone();
			}
			else
			{
				SetFailed();
			}
		}
	}
}
