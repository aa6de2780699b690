/*
 * Task that, on start, passes its stored message, empty when built without one, to the static
 * ShowMemoryUsage.
 */
using UnityEngine;

namespace Game
{
	public class ShowMemoryUsageTask : GameFramework.Task
	{
		string message;

		public ShowMemoryUsageTask()
			: this(string.Empty)
		{
		}

		public ShowMemoryUsageTask(string message)
		{
			this.message = message;
		}

		public static void ShowMemoryUsage(string message)
		{
		}
		protected override void DoStart ()
		{
			base.DoStart ();
			ShowMemoryUsage (message);
		}
	}
}
