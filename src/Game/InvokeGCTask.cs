using UnityEngine;
using System;

// This task is necessary to invoke the Garbage Collector in Unity
namespace Game
{
	/// <summary>
	/// DoStart runs GC.Collect invokeCount times; zero or a negative count collects nothing.
	/// </summary>
	public class InvokeGCTask : GameFramework.Task
	{
		private int invokeCount;

		public InvokeGCTask (int count)
		{
			invokeCount = count;
		}

		protected override void DoStart ()
		{
			base.DoStart ();
			for (int i = 0; i < invokeCount; i++) 
			{
				GC.Collect ();
			}
		}
	}
}
