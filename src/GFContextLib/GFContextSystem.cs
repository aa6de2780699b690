using System.Collections.Generic;

namespace GFContextLib
{
	/// <summary>
	/// Holds the context managers and updates them each frame, in the order they were added. The
	/// managers added as part of the focus stack are layered in that order: while a manager has a
	/// current context or a transition to run, the current contexts of the stack managers added
	/// before it are unfocused (before it enters one), and they are focused again once no manager
	/// above has one.
	/// </summary>
	public class GFContextSystem
	{
		private readonly List<GFContextMgr> _contextMgrs = new List<GFContextMgr>();
		private readonly List<GFContextMgr> _focusStack = new List<GFContextMgr>();

		/// <summary>
		/// eActive while a manager has a current context or a transition to run, eIdle otherwise.
		/// </summary>
		public GFContextSystemStatus Status
		{
			get
			{
				foreach (GFContextMgr contextMgr in _contextMgrs)
				{
					if (contextMgr.IsBusy)
					{
						return GFContextSystemStatus.eActive;
					}
				}

				return GFContextSystemStatus.eIdle;
			}
		}

		/// <summary>
		/// Adds a manager. aInFocusStack: its current context covers (unfocuses) those of the
		/// stack managers added before it, and is unfocused by those added after it.
		/// </summary>
		protected void AddContextMgr(GFContextMgr aContextMgr, bool aInFocusStack)
		{
			aContextMgr.ContextSystem = this;
			_contextMgrs.Add(aContextMgr);

			if (aInFocusStack)
			{
				_focusStack.Add(aContextMgr);
			}
		}

		/// <summary>
		/// The first manager of type T, or null when there is none.
		/// </summary>
		public T GetContextMgr<T>() where T : GFContextMgr
		{
			foreach (GFContextMgr contextMgr in _contextMgrs)
			{
				T found = contextMgr as T;
				if (found != null)
				{
					return found;
				}
			}

			return null;
		}

		/// <summary>
		/// True when the entered current contexts of the stack managers under aContextMgr are
		/// unfocused, so that it may enter a context over them (one still entering or leaving does
		/// not hold it back).
		/// </summary>
		internal bool IsUncovered(GFContextMgr aContextMgr)
		{
			for (int i = _focusStack.IndexOf(aContextMgr) - 1; i >= 0; --i)
			{
				GFContext current = _focusStack[i].Get(_focusStack[i].CurrentContextUid);
				if (current != null && current.EnterStatus == GFContextEnterStatus.eEntered &&
				    current.FocusStatus != GFContextFocusStatus.eUnfocused)
				{
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Called once per frame, after the async task manager's Update.
		/// </summary>
		public void Update(float aDeltaTime)
		{
			bool covered = false;

			for (int i = _focusStack.Count - 1; i >= 0; --i)
			{
				_focusStack[i].FocusWanted = !covered;
				covered |= _focusStack[i].IsBusy;
			}

			foreach (GFContextMgr contextMgr in _contextMgrs)
			{
				contextMgr.Update(aDeltaTime);
			}
		}
	}
}
