using System.Collections.Generic;

namespace GFAsyncLib
{
	/// <summary>
	/// Runs the runnables that have started running, once per Run, in the order they started.
	/// </summary>
	public class GFRunnableMgr
	{
		private readonly List<GFRunnable> _runnables = new List<GFRunnable>();
		private readonly List<GFRunnable> _runList = new List<GFRunnable>();

		internal void Add(GFRunnable aRunnable)
		{
			if (!_runnables.Contains(aRunnable))
			{
				_runnables.Add(aRunnable);
			}
		}

		internal void Remove(GFRunnable aRunnable)
		{
			_runnables.Remove(aRunnable);
		}

		/// <summary>
		/// A runnable may stop itself or start others while it runs: it works on a copy of the
		/// list, and skips runnables stopped earlier in the same pass.
		/// </summary>
		internal void Run()
		{
			_runList.Clear();
			_runList.AddRange(_runnables);

			for (int i = 0; i < _runList.Count; ++i)
			{
				GFRunnable runnable = _runList[i];
				if (_runnables.Contains(runnable))
				{
					runnable.Run();
				}
			}

			_runList.Clear();
		}
	}
}
