using System;
using System.Collections.Generic;
using GFAsyncLib;
using UnityEngine;

namespace GFContextLib
{
	/// <summary>
	/// Runs one flow of contexts (the game flow, the popups, the pause menu...): at most one
	/// current context at a time. Context uids are registered up front; each context is built by
	/// CreateContext the first time it is needed. Transitions are queued and run one after the
	/// other: the current context is left (its components' Leave tasks, in dependency order), then
	/// the next one is loaded if needed and entered (its Enter tasks), receiving the transition id
	/// and the user data. The contexts left on the way are kept as a history that back
	/// transitions return through. Beside these actions, the current context is unfocused while
	/// the context system says a flow above covers this one, and focused again after; a flow in
	/// the focus stack starts its transitions once the flows under it are unfocused. A failed
	/// task, or a context that cannot be found or built, is logged. Uid 0 means "no context".
	/// </summary>
	public abstract class GFContextMgr
	{
		public enum ContextTransitionId : uint
		{
			eDefault = 0
		}

		/// <summary>
		/// A requested transition. LeaveContextTask finishes when the context this transition
		/// enters is left again (at once, failed, when the transition is dropped or cannot be
		/// carried out; done at its end when it enters no context).
		/// </summary>
		public class ContextTransition
		{
			internal enum Kind
			{
				eTo,
				eBack,
				eEnd
			}

			internal enum Step
			{
				eWaiting,
				eLeaving,
				eLoading,
				eEntering
			}

			private readonly GFMasterAsyncTask _leaveContextTask;

			internal ContextTransition(GFAsyncTaskMgr aAsyncTaskMgr, Kind aKind, uint aContextUid,
			                           uint aTransitionId, object aUserData)
			{
				_leaveContextTask = new GFMasterAsyncTask(aAsyncTaskMgr);
				TransitionKind = aKind;
				ContextUid = aContextUid;
				TransitionId = aTransitionId;
				UserData = aUserData;
				TransitionStep = Step.eWaiting;
			}

			public GFAsyncTask LeaveContextTask
			{
				get { return _leaveContextTask; }
			}

			internal GFMasterAsyncTask LeaveTask
			{
				get { return _leaveContextTask; }
			}

			internal Kind TransitionKind { get; private set; }

			/// <summary>
			/// The requested uid; for a back transition, the context to go back to (0 for the
			/// previous one).
			/// </summary>
			internal uint ContextUid { get; private set; }

			internal uint TransitionId { get; private set; }

			internal object UserData { get; private set; }

			internal Step TransitionStep { get; set; }

			internal uint TargetUid { get; set; }

			internal GFContext Target { get; set; }

			internal bool LoadStarted { get; set; }

			internal bool Failed { get; set; }
		}

		private class Registration
		{
			public bool UnloadWhenLeft;
			public bool WantLoaded;
			public GFContext Context;
		}

		/// <summary>
		/// Guards against a loop of updates that never settles within one frame.
		/// </summary>
		private const int kMaxStepsPerUpdate = 1000;

		private readonly GFAsyncTaskMgr _asyncTaskMgr;
		private readonly Dictionary<uint, Registration> _registrations = new Dictionary<uint, Registration>();
		private readonly List<GFContext> _contexts = new List<GFContext>();
		private readonly List<ContextTransition> _pendingTransitions = new List<ContextTransition>();
		private readonly List<uint> _history = new List<uint>();
		private readonly HashSet<uint> _unregisteredReported = new HashSet<uint>();

		private ContextTransition _runningTransition;
		private GFContext _currentContext;
		private uint _currentContextUid;
		private uint _nextContextUid;
		private bool _focusWanted = true;

		protected GFContextMgr(GFAsyncTaskMgr aAsyncTaskMgr)
		{
			_asyncTaskMgr = aAsyncTaskMgr;
		}

		protected GFAsyncTaskMgr AsyncTaskMgr
		{
			get { return _asyncTaskMgr; }
		}

		public GFContextSystem ContextSystem { get; internal set; }

		/// <summary>
		/// The context entered or being entered, left or being left; 0 when there is none.
		/// </summary>
		public uint CurrentContextUid
		{
			get { return _currentContextUid; }
		}

		/// <summary>
		/// The context a back transition returns to: the last one left on the way here (0 when
		/// none). Setting 0 forgets the whole history; any other value replaces its last entry.
		/// </summary>
		public uint PreviousContextUid
		{
			get { return _history.Count > 0 ? _history[_history.Count - 1] : 0u; }
			set
			{
				if (value == 0u)
				{
					_history.Clear();
				}
				else if (_history.Count == 0)
				{
					_history.Add(value);
				}
				else
				{
					_history[_history.Count - 1] = value;
				}
			}
		}

		/// <summary>
		/// While the current context is being left: the context entered next (0 when the
		/// transition ends the flow). 0 otherwise.
		/// </summary>
		public uint NextContextUid
		{
			get { return _nextContextUid; }
		}

		/// <summary>
		/// Requested transitions not started yet (the one running is not counted).
		/// </summary>
		public int PendingContextTransitionCount
		{
			get { return _pendingTransitions.Count; }
		}

		/// <summary>
		/// True while the flow has a current context, which covers the flows below it.
		/// </summary>
		internal bool HasCurrentContext
		{
			get { return _currentContext != null; }
		}

		internal bool IsBusy
		{
			get { return _currentContext != null || _runningTransition != null || _pendingTransitions.Count > 0; }
		}

		/// <summary>
		/// Set by the context system: false while a flow above covers this one, so that its
		/// current context is unfocused.
		/// </summary>
		internal bool FocusWanted
		{
			get { return _focusWanted; }
			set { _focusWanted = value; }
		}

		/// <summary>
		/// Builds the context for a registered uid; null when there is none for it.
		/// </summary>
		protected abstract GFContext CreateContext(uint aContextUid);

		/// <summary>
		/// Makes aContextUid a context of this flow. aUnloadWhenLeft: the context is unloaded each
		/// time it is left; otherwise it stays loaded until UnloadContext.
		/// </summary>
		protected void RegisterContextUid(uint aContextUid, bool aUnloadWhenLeft)
		{
			if (aContextUid == 0u)
			{
				Debug.LogError(string.Format("{0}: uid 0 means no context and cannot be registered", GetType().Name));
				return;
			}

			Registration registration;
			if (!_registrations.TryGetValue(aContextUid, out registration))
			{
				registration = new Registration();
				_registrations.Add(aContextUid, registration);
			}

			registration.UnloadWhenLeft = aUnloadWhenLeft;
		}

		/// <summary>
		/// The context built for aContextUid, or null when it has not been built.
		/// </summary>
		public GFContext Get(uint aContextUid)
		{
			Registration registration;
			return _registrations.TryGetValue(aContextUid, out registration) ? registration.Context : null;
		}

		/// <summary>
		/// Builds the context if needed and loads it ahead of its first transition.
		/// </summary>
		public void LoadContext(uint aContextUid)
		{
			if (!_registrations.ContainsKey(aContextUid))
			{
				ReportUnregistered("LoadContext", aContextUid);
				return;
			}

			if (GetOrCreateContext(aContextUid) != null)
			{
				_registrations[aContextUid].WantLoaded = true;
			}
		}

		/// <summary>
		/// Unloads the context once it is not entered any more.
		/// </summary>
		public void UnloadContext(uint aContextUid)
		{
			Registration registration;
			if (!_registrations.TryGetValue(aContextUid, out registration))
			{
				ReportUnregistered("UnloadContext", aContextUid);
				return;
			}

			registration.WantLoaded = false;
		}

		/// <summary>
		/// Loading or unloading a uid this flow does not register changes nothing (a context that only
		/// some builds have, e.g. ProxyUserProfileMgrContextUid); it is logged the first time only.
		/// </summary>
		private void ReportUnregistered(string aCall, uint aContextUid)
		{
			if (_unregisteredReported.Add(aContextUid))
			{
				Debug.LogWarning(string.Format("{0}.{1}: context uid {2} is not registered (not reported again)", GetType().Name, aCall, aContextUid));
			}
		}

		/// <summary>
		/// Queues a transition to aContextUid (0 ends the flow). aOverridePending drops the
		/// transitions still waiting in the queue first, so that this one replaces them.
		/// </summary>
		public ContextTransition RequestContextTransition(uint aContextUid, uint aTransitionId = 0u,
		                                                  object aUserData = null, bool aOverridePending = false)
		{
			if (aOverridePending)
			{
				DropPendingTransitions();
			}

			ContextTransition.Kind kind = aContextUid == 0u ? ContextTransition.Kind.eEnd : ContextTransition.Kind.eTo;
			ContextTransition transition = new ContextTransition(_asyncTaskMgr, kind, aContextUid, aTransitionId, aUserData);
			_pendingTransitions.Add(transition);
			return transition;
		}

		/// <summary>
		/// Queues a transition back through the history: to the previous context, or, when
		/// aContextUid is not 0, to that context further back. While another transition waits in
		/// the queue, the flow already goes elsewhere and the back transition is dropped (a screen
		/// that pops itself once it has opened the next one or ended the flow).
		/// </summary>
		public void RequestContextBackTransition(uint aTransitionId, uint aContextUid, object aUserData)
		{
			if (_pendingTransitions.Count > 0)
			{
				return;
			}

			_pendingTransitions.Add(new ContextTransition(_asyncTaskMgr, ContextTransition.Kind.eBack,
			                                              aContextUid, aTransitionId, aUserData));
		}

		/// <summary>
		/// Queues the end of the flow: the current context is left, none is entered, and the history
		/// is forgotten.
		/// </summary>
		public void RequestContextEnd()
		{
			_pendingTransitions.Add(new ContextTransition(_asyncTaskMgr, ContextTransition.Kind.eEnd, 0u, 0u, null));
		}

		/// <summary>
		/// Moves actions and transitions on as far as they can go this frame, then runs the
		/// components of every context whose state matches their run scope.
		/// </summary>
		internal void Update(float aDeltaTime)
		{
			int steps = 0;
			bool progressed = true;

			while (progressed)
			{
				if (++steps > kMaxStepsPerUpdate)
				{
					Debug.LogError(string.Format("{0}: contexts did not settle within one update", GetType().Name));
					break;
				}

				progressed = UpdateContextActions();
				progressed |= UpdateTransition();
				progressed |= UpdateFocusAndLoads();
			}

			for (int i = 0; i < _contexts.Count; ++i)
			{
				_contexts[i].RunComponents(aDeltaTime);
			}
		}

		private bool UpdateContextActions()
		{
			bool progressed = false;

			for (int i = 0; i < _contexts.Count; ++i)
			{
				if ((_contexts[i].IsActing || _contexts[i].IsChangingFocus) && _contexts[i].UpdateAction())
				{
					progressed = true;
				}
			}

			return progressed;
		}

		private bool UpdateTransition()
		{
			if (_runningTransition == null)
			{
				if (_pendingTransitions.Count == 0 || (ContextSystem != null && !ContextSystem.IsUncovered(this)))
				{
					return false;
				}

				_runningTransition = _pendingTransitions[0];
				_pendingTransitions.RemoveAt(0);
				BeginTransition(_runningTransition);
				return true;
			}

			ContextTransition transition = _runningTransition;

			switch (transition.TransitionStep)
			{
				case ContextTransition.Step.eLeaving:
					if (_currentContext.IsActing)
					{
						return false;
					}

					transition.Failed |= _currentContext.LastActionFailed;
					OnContextLeft(_currentContext);
					SwitchContext(transition);
					return true;

				case ContextTransition.Step.eLoading:
					if (transition.Target.IsActing)
					{
						return false;
					}

					if (transition.LoadStarted)
					{
						transition.Failed |= transition.Target.LastActionFailed;
						transition.LoadStarted = false;
					}

					if (transition.Target.LoadStatus == GFContextLoadStatus.eLoaded)
					{
						transition.TransitionStep = ContextTransition.Step.eEntering;
						transition.Target.StartAction(GFContextAction.eEnter);
					}
					else
					{
						transition.LoadStarted = true;
						transition.Target.StartAction(GFContextAction.eLoad);
					}
					return true;

				case ContextTransition.Step.eEntering:
					if (transition.Target.IsActing)
					{
						return false;
					}

					transition.Failed |= transition.Target.LastActionFailed;
					CompleteTransition(transition);
					return true;
			}

			return false;
		}

		/// <summary>
		/// Finds the context to go to and starts leaving the current one. A transition whose
		/// context cannot be found or built is reported and dropped; the current context stays.
		/// </summary>
		private void BeginTransition(ContextTransition aTransition)
		{
			uint targetUid = 0u;

			switch (aTransition.TransitionKind)
			{
				case ContextTransition.Kind.eTo:
					targetUid = aTransition.ContextUid;
					break;

				case ContextTransition.Kind.eBack:
					targetUid = aTransition.ContextUid != 0u ? aTransition.ContextUid : PreviousContextUid;
					if (targetUid == 0u || !_history.Contains(targetUid))
					{
						Debug.LogWarning(string.Format("{0}: back transition from context {1} has no context {2}to return to",
						                               GetType().Name, _currentContextUid,
						                               aTransition.ContextUid != 0u ? aTransition.ContextUid + " " : string.Empty));
						DropTransition(aTransition);
						return;
					}
					break;
			}

			GFContext target = null;

			if (targetUid != 0u)
			{
				target = GetOrCreateContext(targetUid);
				if (target == null)
				{
					DropTransition(aTransition);
					return;
				}
			}

			aTransition.TargetUid = targetUid;
			aTransition.Target = target;

			if (_currentContext != null)
			{
				_nextContextUid = targetUid;
				_currentContext.SetLeavingTo(target);
				aTransition.TransitionStep = ContextTransition.Step.eLeaving;
				_currentContext.StartAction(GFContextAction.eLeave);
			}
			else
			{
				SwitchContext(aTransition);
			}
		}

		/// <summary>
		/// The current context has been left (or there was none): the history moves on and the
		/// target becomes the current context, to be loaded and entered.
		/// </summary>
		private void SwitchContext(ContextTransition aTransition)
		{
			GFContext left = _currentContext;

			switch (aTransition.TransitionKind)
			{
				case ContextTransition.Kind.eTo:
					if (left != null)
					{
						_history.Add(_currentContextUid);
					}
					break;

				case ContextTransition.Kind.eBack:
					while (_history.Count > 0)
					{
						uint uid = _history[_history.Count - 1];
						_history.RemoveAt(_history.Count - 1);
						if (uid == aTransition.TargetUid)
						{
							break;
						}
					}
					break;

				case ContextTransition.Kind.eEnd:
					_history.Clear();
					break;
			}

			_currentContext = aTransition.Target;
			_currentContextUid = aTransition.TargetUid;
			_nextContextUid = 0u;

			if (_currentContext == null)
			{
				CompleteTransition(aTransition);
				return;
			}

			_currentContext.SetEnteredFrom(left);
			_currentContext.UserData = aTransition.UserData;
			_currentContext.TransitionId = aTransition.TransitionId;
			_currentContext.LeaveTask = aTransition.LeaveTask;
			_registrations[_currentContextUid].WantLoaded = true;
			aTransition.TransitionStep = ContextTransition.Step.eLoading;
		}

		private void CompleteTransition(ContextTransition aTransition)
		{
			_runningTransition = null;

			if (aTransition.Target == null)
			{
				aTransition.LeaveTask.TerminateTask(true);
			}

			if (aTransition.Failed)
			{
				Debug.LogError(string.Format("{0}: transition to context {1} finished with failed tasks",
				                             GetType().Name, aTransition.TargetUid));
			}
		}

		private void DropTransition(ContextTransition aTransition)
		{
			if (_runningTransition == aTransition)
			{
				_runningTransition = null;
			}

			aTransition.LeaveTask.TerminateTask(false);
		}

		private void DropPendingTransitions()
		{
			foreach (ContextTransition transition in _pendingTransitions)
			{
				transition.LeaveTask.TerminateTask(false);
			}

			_pendingTransitions.Clear();
		}

		private void OnContextLeft(GFContext aContext)
		{
			if (aContext.LeaveTask != null)
			{
				aContext.LeaveTask.TerminateTask(true);
				aContext.LeaveTask = null;
			}

			Registration registration = _registrations[_currentContextUid];
			if (registration.UnloadWhenLeft)
			{
				registration.WantLoaded = false;
			}
		}

		/// <summary>
		/// The current context, while entering, entered or leaving, follows the focus the system
		/// wants for the flow. The other contexts are loaded or unloaded as LoadContext and
		/// UnloadContext asked, once they are not entered.
		/// </summary>
		private bool UpdateFocusAndLoads()
		{
			bool progressed = false;

			if (_currentContext != null && !_currentContext.IsChangingFocus &&
			    _currentContext.EnterStatus != GFContextEnterStatus.eNotEntered)
			{
				if (!_focusWanted && _currentContext.FocusStatus == GFContextFocusStatus.eFocused)
				{
					_currentContext.StartAction(GFContextAction.eUnfocus);
					progressed = true;
				}
				else if (_focusWanted && _currentContext.FocusStatus == GFContextFocusStatus.eUnfocused)
				{
					_currentContext.StartAction(GFContextAction.eFocus);
					progressed = true;
				}
			}

			foreach (Registration registration in _registrations.Values)
			{
				GFContext context = registration.Context;

				if (context == null || context == _currentContext || context.IsActing ||
				    context.EnterStatus != GFContextEnterStatus.eNotEntered ||
				    (_runningTransition != null && context == _runningTransition.Target))
				{
					continue;
				}

				if (registration.WantLoaded && context.LoadStatus == GFContextLoadStatus.eNotLoaded)
				{
					context.StartAction(GFContextAction.eLoad);
					progressed = true;
				}
				else if (!registration.WantLoaded && context.LoadStatus == GFContextLoadStatus.eLoaded)
				{
					context.StartAction(GFContextAction.eUnload);
					progressed = true;
				}
			}

			return progressed;
		}

		/// <summary>
		/// The context of a registered uid, built on first use. Reports and returns null when the
		/// uid is not registered or no context can be built for it.
		/// </summary>
		private GFContext GetOrCreateContext(uint aContextUid)
		{
			Registration registration;
			if (!_registrations.TryGetValue(aContextUid, out registration))
			{
				Debug.LogError(string.Format("{0}: context uid {1} is not registered", GetType().Name, aContextUid));
				return null;
			}

			if (registration.Context == null)
			{
				GFContext context = null;

				try
				{
					context = CreateContext(aContextUid);
				}
				catch (Exception exception)
				{
					Debug.LogException(exception);
				}

				if (context == null)
				{
					Debug.LogError(string.Format("{0}: no context could be built for uid {1}", GetType().Name, aContextUid));
					return null;
				}

				context.ContextMgr = this;
				context.ContextUid = aContextUid;
				registration.Context = context;
				_contexts.Add(context);
			}

			return registration.Context;
		}
	}
}
