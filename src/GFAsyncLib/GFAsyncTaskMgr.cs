namespace GFAsyncLib
{
	/// <summary>
	/// Owns the shared finished tasks and the runnables. Update is called once per frame, before
	/// the contexts are updated, so that work pumped by runnables is seen by the contexts in the
	/// same frame.
	/// </summary>
	public class GFAsyncTaskMgr
	{
		private readonly GFAsyncTask _doneInstance;
		private readonly GFAsyncTask _failedInstance;
		private readonly GFRunnableMgr _runnableMgr;

		public GFAsyncTaskMgr()
		{
			_doneInstance = new GFAsyncTask(this, GFAsyncTask.Status.eDone);
			_failedInstance = new GFAsyncTask(this, GFAsyncTask.Status.eFailed);
			_runnableMgr = new GFRunnableMgr();
		}

		/// <summary>
		/// A task that is already done, returned by actions that finish at once.
		/// </summary>
		public GFAsyncTask DoneInstance
		{
			get { return _doneInstance; }
		}

		/// <summary>
		/// A task that has already failed, returned by actions that cannot be carried out.
		/// </summary>
		public GFAsyncTask FailedInstance
		{
			get { return _failedInstance; }
		}

		public GFRunnableMgr RunnableMgr
		{
			get { return _runnableMgr; }
		}

		/// <summary>
		/// Runs every running runnable once.
		/// </summary>
		public void Update()
		{
			_runnableMgr.Run();
		}
	}
}
