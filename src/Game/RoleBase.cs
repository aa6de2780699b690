/*
 * Holds the current action of a fielder role and swaps it. Assigning a new action stops the old
 * one, records its type and raises OnActionChanged with the new value. Subclasses run actions in
 * Execute and wire their own delegates through Init and Dispose. Reset clears the action.
 */
using System;
using UnityEngine;

namespace Game
{
	public abstract class RoleBase<T> : IDisposable where T : FielderAction
	{
		private T _currentAction;

		public Action<T> OnActionChanged;

		public T CurrentAction
		{
			get
			{
				return this._currentAction;
			}

			protected set
			{

				// The old action's type is kept before it is stopped and cleared below.
				this.PreviousActionType = (this._currentAction == null) ? eActionType.Undefined : this._currentAction.ActionType;

				// Reassigning the same action does not stop it, but the change event still fires
				// and PreviousActionType becomes that action's own type.
				if (this._currentAction != null && this._currentAction != value)
				{
					this._currentAction.Stop();
					this._currentAction = null;
				}

				this._currentAction = value;

				if (this.OnActionChanged != null)
				{
					this.OnActionChanged(this.CurrentAction);
				}
			}
		}

		public eActionType PreviousActionType { get; private set; }

		public void Init()
		{
			this.RegisterDelegates();
		}

		public abstract void Execute(float deltaTime);

		public void Dispose()
		{
			this.UnregisterDelegates();
			if (this.CurrentAction != null)
			{
				this.CurrentAction.Dispose();
			}
		}

		protected abstract void RegisterDelegates();

		protected abstract void UnregisterDelegates();

		public string GetCurrentAction()
		{
			if (this.CurrentAction != null)
			{
				return this.CurrentAction.GetType().ToString();
			}
			return "No Action";
		}

		public void Reset()
		{
			this.CurrentAction_OnFinished();
		}

		protected void CurrentAction_OnFinished()
		{
			this.CurrentAction = null;
		}
	}
}
