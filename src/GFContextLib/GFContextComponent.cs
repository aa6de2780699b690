using System.Collections.Generic;
using GFAsyncLib;

namespace GFContextLib
{
	/// <summary>
	/// One part of a context. For each context action it runs a fixed number of numbered tasks
	/// (see ActionTaskCount): the context calls Load, Unload, Enter, Leave, Unfocus or Focus once
	/// per task uid, each call starting when the tasks it depends on have finished, and the action
	/// is over when every returned task has finished. Run is called each frame while the context is
	/// in one of the states named by the run scope (a component that runs when entered does so once
	/// its own enter tasks have finished, while the others may still enter).
	/// </summary>
	public abstract class GFContextComponent
	{
		/// <summary>
		/// How many numbered tasks the component runs for each action.
		/// </summary>
		public class ActionTaskCount
		{
			private readonly uint[] _counts;

			/// <summary>
			/// Counts in GFContextAction order: load and unload (entering and exiting the loaded
			/// state), enter and leave (the component's screen gaining and losing its place), unfocus
			/// and focus (sleeping under an overlay and waking again).
			/// </summary>
			public ActionTaskCount(uint aNumEnterActions, uint aNumExitActions, uint aNumFocusActions,
			                       uint aNumUnfocusActions, uint aNumSleepActions, uint aNumWakeActions)
			{
				_counts = new uint[] { aNumEnterActions, aNumExitActions, aNumFocusActions,
				                       aNumUnfocusActions, aNumSleepActions, aNumWakeActions };
			}

			/// <summary>
			/// Load, unload, enter and leave counts, for a component with no focus tasks.
			/// </summary>
			public ActionTaskCount(uint aLoadTask, uint aUnloadTask, uint aActionTask, uint aMaxAction)
				: this(aLoadTask, aUnloadTask, aActionTask, aMaxAction, 0u, 0u)
			{
			}

			internal uint GetCount(GFContextAction aAction)
			{
				return _counts[(int)aAction];
			}
		}

		/// <summary>
		/// Task aDependentTaskUid of an action starts only when task aTaskUid has finished.
		/// </summary>
		internal struct TaskDependency
		{
			public GFContextAction Action;
			public uint TaskUid;
			public uint DependentTaskUid;
		}

		private readonly ActionTaskCount _taskCount;
		private readonly GFContextRunScope _runScope;
		private readonly List<TaskDependency> _taskDependencies = new List<TaskDependency>();
		private GFContext _context;

		/// <summary>
		/// With no task counts given, the component runs one enter task and one leave task; with no
		/// run scope given, it runs while the context is active (entering, entered or leaving).
		/// </summary>
		protected GFContextComponent(ActionTaskCount aTaskCount = null,
		                             GFContextRunScope aRunScope = GFContextRunScope.eRunWhenActive)
		{
			_taskCount = aTaskCount ?? new ActionTaskCount(0u, 0u, 1u, 1u);
			_runScope = aRunScope;
		}

		public GFContext Context
		{
			get { return _context; }
		}

		public GFContextMgr ContextMgr
		{
			get { return _context != null ? _context.ContextMgr : null; }
		}

		public GFContextSystem ContextSystem
		{
			get { return _context != null ? _context.ContextSystem : null; }
		}

		public GFAsyncTaskMgr AsyncTaskMgr
		{
			get { return _context != null ? _context.AsyncTaskMgr : null; }
		}

		/// <summary>
		/// The enter status of the component's context.
		/// </summary>
		public GFContextEnterStatus EnterStatus
		{
			get { return _context != null ? _context.EnterStatus : GFContextEnterStatus.eNotEntered; }
		}

		internal GFContextRunScope RunScope
		{
			get { return _runScope; }
		}

		internal List<TaskDependency> TaskDependencies
		{
			get { return _taskDependencies; }
		}

		internal uint GetTaskCount(GFContextAction aAction)
		{
			return _taskCount.GetCount(aAction);
		}

		/// <summary>
		/// Task aDependentTaskUid of aAction waits until task aTaskUid of the same action has
		/// finished.
		/// </summary>
		protected void AddTaskDependency(GFContextAction aAction, uint aTaskUid, uint aDependentTaskUid)
		{
			TaskDependency dependency;
			dependency.Action = aAction;
			dependency.TaskUid = aTaskUid;
			dependency.DependentTaskUid = aDependentTaskUid;
			_taskDependencies.Add(dependency);
		}

		internal void AddToContext(GFContext aContext)
		{
			_context = aContext;
			OnAddedToContext();
		}

		/// <summary>
		/// Starts task aActionTaskUid of aAction and returns it.
		/// </summary>
		internal GFAsyncTask StartTask(GFContextAction aAction, uint aActionTaskUid)
		{
			switch (aAction)
			{
				case GFContextAction.eLoad:
					return Load(aActionTaskUid);
				case GFContextAction.eUnload:
					return Unload(aActionTaskUid);
				case GFContextAction.eEnter:
					return Enter(aActionTaskUid);
				case GFContextAction.eLeave:
					return Leave(aActionTaskUid);
				case GFContextAction.eUnfocus:
					return Unfocus(aActionTaskUid);
				case GFContextAction.eFocus:
					return Focus(aActionTaskUid);
			}

			return AsyncTaskMgr.FailedInstance;
		}

		internal void RunComponent(float aDeltaTime)
		{
			Run(aDeltaTime);
		}

		/// <summary>
		/// Called once the component belongs to its context (from the context's constructor).
		/// </summary>
		protected virtual void OnAddedToContext()
		{
		}

		protected virtual GFAsyncTask Load(uint aActionTaskUid)
		{
			return AsyncTaskMgr.DoneInstance;
		}

		protected virtual GFAsyncTask Unload(uint aActionTaskUid)
		{
			return AsyncTaskMgr.DoneInstance;
		}

		protected virtual GFAsyncTask Enter(uint aActionTaskUid)
		{
			return AsyncTaskMgr.DoneInstance;
		}

		protected virtual GFAsyncTask Leave(uint aActionTaskUid)
		{
			return AsyncTaskMgr.DoneInstance;
		}

		protected virtual GFAsyncTask Unfocus(uint aActionTaskUid)
		{
			return AsyncTaskMgr.DoneInstance;
		}

		protected virtual GFAsyncTask Focus(uint aActionTaskUid)
		{
			return AsyncTaskMgr.DoneInstance;
		}

		protected virtual void Run(float aDeltaTime)
		{
		}
	}
}
