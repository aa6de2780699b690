/*
 * Task whose update always reports Running, so it never completes on its own.
 */
using UnityEngine;

namespace Game
{
	public class NeverEndingTask : GameFramework.Task
	{
		public NeverEndingTask()
		{}

		protected override Status DoExecute (float deltaTime)
		{
			return Status.Running;
		}
	}
}
