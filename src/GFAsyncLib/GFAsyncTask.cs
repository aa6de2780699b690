namespace GFAsyncLib
{
	/// <summary>
	/// A piece of work that finishes later: it stays active until SetDone or SetFailed ends it.
	/// Whoever owns the task drives it (each frame, from events or through a GFRunnable); the
	/// context system only waits for it to finish.
	/// </summary>
	public class GFAsyncTask
	{
		/// <summary>
		/// State of a task. A task that has not finished yet is both active and running: the two
		/// names are the same state.
		/// </summary>
		public enum Status : uint
		{
			eActive,
			eRunning = eActive,
			eDone,
			eFailed
		}

		private Status _status;

		/// <summary>
		/// aAsyncTaskMgr is the manager the task is made for; a task needs nothing from it to run.
		/// aStatus is the state the task starts in: eActive for work still to do, eDone or eFailed
		/// for a task that is finished from the start.
		/// </summary>
		public GFAsyncTask(GFAsyncTaskMgr aAsyncTaskMgr, Status aStatus)
		{
			_status = aStatus;
		}

		public Status TaskStatus
		{
			get { return _status; }
		}

		/// <summary>
		/// True once the task has finished, whether it is done or failed.
		/// </summary>
		public bool IsDone
		{
			get { return _status != Status.eActive; }
		}

		/// <summary>
		/// Finishes the task successfully. A finished task keeps its first result.
		/// </summary>
		protected void SetDone()
		{
			if (_status == Status.eActive)
			{
				_status = Status.eDone;
			}
		}

		/// <summary>
		/// Finishes the task as failed. A finished task keeps its first result.
		/// </summary>
		protected void SetFailed()
		{
			if (_status == Status.eActive)
			{
				_status = Status.eFailed;
			}
		}
	}
}
