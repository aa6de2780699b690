using System.Collections.Generic;
using GFAsyncLib;
using UnityEngine;

namespace GFContextLib
{
	/// <summary>
	/// A screen, popup or step of the game: a set of components that its context manager loads,
	/// enters, unfocuses, focuses, leaves and unloads together. Each action runs the components'
	/// tasks in their dependency order; the context's status tells which action it is in.
	/// Tags put contexts in groups, so that a component can tell whether a transition enters or
	/// leaves the group.
	/// </summary>
	public class GFContext
	{
		/// <summary>
		/// During Action, the tasks of DependentComponent wait for every task of Component.
		/// </summary>
		internal struct ComponentDependency
		{
			public GFContextAction Action;
			public GFContextComponent Component;
			public GFContextComponent DependentComponent;
		}

		/// <summary>
		/// The context state each run scope bit stands for, bit by bit.
		/// </summary>
		private static readonly GFContextRunScope[] kRunScopeBits =
		{
			GFContextRunScope.eRunWhenLoaded, GFContextRunScope.eRunWhenEntered, GFContextRunScope.eRunWhenFocused,
			GFContextRunScope.eRunWhenLoading, GFContextRunScope.eRunWhenUnloading, GFContextRunScope.eRunWhenEntering,
			GFContextRunScope.eRunWhenLeaving, GFContextRunScope.eRunWhenFocusing, GFContextRunScope.eRunWhenUnfocusing
		};

		private static readonly GFContextStatusCategory[] kRunScopeCategories =
		{
			GFContextStatusCategory.eLoadStatus, GFContextStatusCategory.eEnterStatus, GFContextStatusCategory.eFocusStatus,
			GFContextStatusCategory.eLoadStatus, GFContextStatusCategory.eLoadStatus, GFContextStatusCategory.eEnterStatus,
			GFContextStatusCategory.eEnterStatus, GFContextStatusCategory.eFocusStatus, GFContextStatusCategory.eFocusStatus
		};

		private static readonly uint[] kRunScopeStatuses =
		{
			(uint)GFContextLoadStatus.eLoaded, (uint)GFContextEnterStatus.eEntered, (uint)GFContextFocusStatus.eFocused,
			(uint)GFContextLoadStatus.eLoading, (uint)GFContextLoadStatus.eUnloading, (uint)GFContextEnterStatus.eEntering,
			(uint)GFContextEnterStatus.eLeaving, (uint)GFContextFocusStatus.eFocusing, (uint)GFContextFocusStatus.eUnfocusing
		};

		private readonly GFAsyncTaskMgr _asyncTaskMgr;
		private readonly List<GFContextComponent> _components = new List<GFContextComponent>();
		private readonly List<ComponentDependency> _componentDependencies = new List<ComponentDependency>();
		private readonly List<uint> _tags = new List<uint>();

		private GFContextActionRun _actionRun;
		private GFContextActionRun _focusRun;
		private GFContext _enteredFrom;
		private GFContext _leavingTo;

		public GFContext(GFAsyncTaskMgr aAsyncTaskMgr)
		{
			_asyncTaskMgr = aAsyncTaskMgr;
		}

		public GFAsyncTaskMgr AsyncTaskMgr
		{
			get { return _asyncTaskMgr; }
		}

		public GFContextMgr ContextMgr { get; internal set; }

		public GFContextSystem ContextSystem
		{
			get { return ContextMgr != null ? ContextMgr.ContextSystem : null; }
		}

		/// <summary>
		/// The uid the context manager built it for.
		/// </summary>
		internal uint ContextUid { get; set; }

		/// <summary>
		/// The user data of the transition that entered the context.
		/// </summary>
		public object UserData { get; internal set; }

		/// <summary>
		/// The transition id of the transition that entered the context.
		/// </summary>
		public uint TransitionId { get; internal set; }

		public GFContextLoadStatus LoadStatus { get; private set; }

		public GFContextEnterStatus EnterStatus { get; private set; }

		/// <summary>
		/// eFocused (the default) unless an overlay above has unfocused the context.
		/// </summary>
		public GFContextFocusStatus FocusStatus { get; private set; }

		/// <summary>
		/// The task that finishes when the context that the entering transition brought in is left.
		/// </summary>
		internal GFMasterAsyncTask LeaveTask { get; set; }

		/// <summary>
		/// True while a load, unload, enter or leave action is in progress.
		/// </summary>
		internal bool IsActing
		{
			get { return _actionRun != null; }
		}

		/// <summary>
		/// True while a focus or unfocus action is in progress. Focus changes run beside the other
		/// actions: a context can be unfocused while it is entering or leaving.
		/// </summary>
		internal bool IsChangingFocus
		{
			get { return _focusRun != null; }
		}

		/// <summary>
		/// Whether a task of the last finished load, unload, enter or leave action failed.
		/// </summary>
		internal bool LastActionFailed { get; private set; }

		public void AddTag(uint aTag)
		{
			if (!_tags.Contains(aTag))
			{
				_tags.Add(aTag);
			}
		}

		public bool HasTag(uint aTag)
		{
			return _tags.Contains(aTag);
		}

		/// <summary>
		/// True when the transition that enters this context comes into the group of contexts
		/// tagged aTag: this context has the tag and the one left for it (if any) has not.
		/// </summary>
		public bool IsEnteringTagGroup(uint aTag)
		{
			return HasTag(aTag) && (_enteredFrom == null || !_enteredFrom.HasTag(aTag));
		}

		/// <summary>
		/// True when the transition that leaves this context goes out of the group of contexts
		/// tagged aTag: this context has the tag and the one entered next (if any) has not.
		/// </summary>
		public bool IsLeavingTagGroup(uint aTag)
		{
			return HasTag(aTag) && (_leavingTo == null || !_leavingTo.HasTag(aTag));
		}

		protected void AddContextComponent(GFContextComponent aComponent)
		{
			_components.Add(aComponent);
			aComponent.AddToContext(this);
		}

		/// <summary>
		/// During aAction, the tasks of aDependentComponent wait until every task of aComponent has
		/// finished.
		/// </summary>
		protected void AddContextComponentDependency(GFContextAction aAction, GFContextComponent aComponent,
		                                             GFContextComponent aDependentComponent)
		{
			ComponentDependency dependency;
			dependency.Action = aAction;
			dependency.Component = aComponent;
			dependency.DependentComponent = aDependentComponent;
			_componentDependencies.Add(dependency);
		}

		/// <summary>
		/// Remembers the context that the transition entering this one comes from, for the tag
		/// groups.
		/// </summary>
		internal void SetEnteredFrom(GFContext aEnteredFrom)
		{
			_enteredFrom = aEnteredFrom;
		}

		/// <summary>
		/// Remembers the context that the transition leaving this one goes to (null for none), for
		/// the tag groups.
		/// </summary>
		internal void SetLeavingTo(GFContext aLeavingTo)
		{
			_leavingTo = aLeavingTo;
		}

		/// <summary>
		/// Starts aAction: the context takes the matching in-progress status and the components'
		/// first tasks start.
		/// </summary>
		internal void StartAction(GFContextAction aAction)
		{
			GFContextActionRun run = new GFContextActionRun(this, aAction, _components, _componentDependencies);

			switch (aAction)
			{
				case GFContextAction.eLoad:
					LoadStatus = GFContextLoadStatus.eLoading;
					break;
				case GFContextAction.eUnload:
					LoadStatus = GFContextLoadStatus.eUnloading;
					break;
				case GFContextAction.eEnter:
					EnterStatus = GFContextEnterStatus.eEntering;
					break;
				case GFContextAction.eLeave:
					EnterStatus = GFContextEnterStatus.eLeaving;
					break;
				case GFContextAction.eUnfocus:
					FocusStatus = GFContextFocusStatus.eUnfocusing;
					break;
				case GFContextAction.eFocus:
					FocusStatus = GFContextFocusStatus.eFocusing;
					break;
			}

			if (aAction == GFContextAction.eUnfocus || aAction == GFContextAction.eFocus)
			{
				_focusRun = run;
			}
			else
			{
				_actionRun = run;
			}

			run.Update();
		}

		/// <summary>
		/// Moves the actions in progress on; returns true when something changed. When an action
		/// finishes, the context takes its final status, also when a task failed: the failure is
		/// logged (and kept in LastActionFailed), and the action is over. Once the context is
		/// left, it counts as focused again, and a focus change still in progress is dropped.
		/// </summary>
		internal bool UpdateAction()
		{
			bool progressed = false;

			if (_focusRun != null)
			{
				progressed |= _focusRun.Update();

				if (_focusRun.IsFinished)
				{
					FocusStatus = _focusRun.Action == GFContextAction.eUnfocus ? GFContextFocusStatus.eUnfocused
					                                                            : GFContextFocusStatus.eFocused;
					_focusRun = null;
					progressed = true;
				}
			}

			if (_actionRun == null)
			{
				return progressed;
			}

			progressed |= _actionRun.Update();

			if (!_actionRun.IsFinished)
			{
				return progressed;
			}

			LastActionFailed = _actionRun.HasFailed;

			switch (_actionRun.Action)
			{
				case GFContextAction.eLoad:
					LoadStatus = GFContextLoadStatus.eLoaded;
					break;
				case GFContextAction.eUnload:
					LoadStatus = GFContextLoadStatus.eNotLoaded;
					break;
				case GFContextAction.eEnter:
					EnterStatus = GFContextEnterStatus.eEntered;
					break;
				case GFContextAction.eLeave:
					EnterStatus = GFContextEnterStatus.eNotEntered;
					FocusStatus = GFContextFocusStatus.eFocused;
					_focusRun = null;
					break;
			}

			_actionRun = null;
			return true;
		}

		internal uint GetStatus(GFContextStatusCategory aCategory)
		{
			switch (aCategory)
			{
				case GFContextStatusCategory.eLoadStatus:
					return (uint)LoadStatus;
				case GFContextStatusCategory.eEnterStatus:
					return (uint)EnterStatus;
				default:
					return (uint)FocusStatus;
			}
		}

		/// <summary>
		/// True when the context is in one of the states that aRunScope names. Focus states count
		/// only while the context is entered, entering or leaving.
		/// </summary>
		internal bool IsInRunScope(GFContextRunScope aRunScope)
		{
			for (int i = 0; i < kRunScopeBits.Length; ++i)
			{
				if ((aRunScope & kRunScopeBits[i]) != 0 &&
				    GetStatus(kRunScopeCategories[i]) == kRunScopeStatuses[i] &&
				    (kRunScopeCategories[i] != GFContextStatusCategory.eFocusStatus ||
				     EnterStatus != GFContextEnterStatus.eNotEntered))
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Runs, in the order they were added, the components whose run scope matches the
		/// context's state; while the context enters, a component whose own enter tasks have
		/// finished counts as entered (a popup's feedback is read while the others still enter),
		/// and one whose enter tasks wait for another component's has not begun to enter and does
		/// not run (the season hub's waits for the menus' scene and its view).
		/// An exception in one component is logged and does not stop the others.
		/// </summary>
		internal void RunComponents(float aDeltaTime)
		{
			for (int i = 0; i < _components.Count; ++i)
			{
				GFContextComponent component = _components[i];
				bool entering = _actionRun != null && _actionRun.Action == GFContextAction.eEnter;

				if ((IsInRunScope(component.RunScope) && (!entering || _actionRun.IsStartedFor(component))) ||
				    (entering && (component.RunScope & GFContextRunScope.eRunWhenEntered) != 0 && _actionRun.IsFinishedFor(component)))
				{
					try
					{
						component.RunComponent(aDeltaTime);
					}
					catch (System.Exception exception)
					{
						Debug.LogException(exception);
					}
				}
			}
		}
	}
}
