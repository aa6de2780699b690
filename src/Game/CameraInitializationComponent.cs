/*
 * Context component whose Enter creates a camera InitializationTask and returns it as the Enter
 * task. Each Run frame advances that task until Leave drops it, after which Run does nothing.
 */
using GFAsyncLib;
using GFContextLib;
using UnityEngine;

namespace Game
{
	public class CameraInitializationComponent : GFContextComponent
	{
		public CameraInitializationComponent()
			: base(new ActionTaskCount(0, 0, 1, 1, 0, 0), GFContextRunScope.eRunWhenActive)
		{
		}

		protected override GFAsyncTask Enter(uint aActionTask)
		{
			_initilizationTask = new InitializationTask(AsyncTaskMgr, "CameraInitialization");

			return _initilizationTask;
		}

		protected override GFAsyncTask Leave(uint aActionTask)
		{
			_initilizationTask = null;
			return AsyncTaskMgr.DoneInstance;
		}

		protected override void Run(float aDeltaTime)
		{
			if(_initilizationTask != null)
			{
				_initilizationTask.Run();
			}
		}

		private InitializationTask _initilizationTask;
	}
}
