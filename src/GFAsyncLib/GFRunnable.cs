using System;

namespace GFAsyncLib
{
	/// <summary>
	/// Code run once per frame by its runnable manager, between StartRunning and StopRunning.
	/// </summary>
	public abstract class GFRunnable
	{
		private GFRunnableMgr _runnableMgr;
		private bool _running;

		/// <summary>
		/// The manager that runs it; set before StartRunning. Changing it while running moves the
		/// runnable to the new manager.
		/// </summary>
		public GFRunnableMgr RunnableMgr
		{
			get { return _runnableMgr; }
			set
			{
				if (_running && _runnableMgr != null)
				{
					_runnableMgr.Remove(this);
				}

				_runnableMgr = value;

				if (_running && _runnableMgr != null)
				{
					_runnableMgr.Add(this);
				}
			}
		}

		public void StartRunning()
		{
			if (_runnableMgr == null)
			{
				throw new InvalidOperationException("GFRunnable.StartRunning: no RunnableMgr set");
			}

			_running = true;
			_runnableMgr.Add(this);
		}

		public void StopRunning()
		{
			_running = false;

			if (_runnableMgr != null)
			{
				_runnableMgr.Remove(this);
			}
		}

		public abstract void Run();
	}
}
