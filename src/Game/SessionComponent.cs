/*
 * Keeps a Session tied to its context. Enter subscribes to the session's end event and retrieves
 * profiles for the device stored in the context's UserData. Leave returns a master task that stays
 * open until Run sees the game flow reach the start menu. Run then detaches the handler, resets
 * the session and ends the task. A session end or the debug log-out command sends the game to the
 * start menu.
 */
using GFContextLib;
using GameFramework;
using GameFramework.debug;
using GameFramework.debug.control;
using GFAsyncLib;

namespace Game
{
    public class SessionComponent : GFContextComponent
    {
		private Session _session;

        /// <summary>
        /// Runs while its context is leaving (eRunWhenLeaving), which lets Run finish the leave.
        /// The debug page is added once, when the component is built.
        /// </summary>
        public SessionComponent(Session session)
            : base(new ActionTaskCount(0, 0, 1, 1, 0, 0), GFContextRunScope.eRunWhenLeaving)
        {
			_session = session;
			CreateDebugMenu();
        }

        protected override GFAsyncLib.GFAsyncTask Enter(uint actionTask)
        {
			GFAsyncTask task = base.Enter(actionTask);

			_session.OnSessionEnded += OnSessionEnded;

			// The context's UserData must be a Device; otherwise the cast throws.
			Device device = (Device)Context.UserData;
			_session.RetrieveProfiles(device);

			_leaving = false;

			return task;
		}

		protected override GFAsyncLib.GFAsyncTask Leave(uint actionTask)
		{
			base.Leave(actionTask);

			_leaving = true;
			// The returned task is ended only by Run, so leaving this context lasts until the
			// start menu is current.
			mLeaveTask = new GFMasterAsyncTask(AsyncTaskMgr);
			return mLeaveTask;
		}

		private GFMasterAsyncTask mLeaveTask;
		
		private bool _leaving;

		protected override void Run(float aDeltaTime)
        {
			base.Run(aDeltaTime);

			if (_leaving)
			{
				uint currentContext = ((GameFlowContextMgr)ContextSystem.GetContextMgr<GameFlowContextMgr>()).CurrentContextUid;
				// Checks every frame and cleans up only once the game flow manager's current
				// context is the start menu.
				if (currentContext == (uint)GameFlowContextMgr.ContextUid.eStartMenuContext)
				{
					_leaving = false;
					_session.OnSessionEnded -= OnSessionEnded;
					_session.Reset();
					mLeaveTask.TerminateTask(true);
				}
			}
        }

		private void OnSessionEnded()
        {
			GoToStartMenu();
		}

		private void GoToStartMenu()
		{
			Utils.GoToStartMenu(ContextSystem);
		}

		/// <summary>
		/// Lets the debug menu log out by sending the game to the start menu.
		/// </summary>
		[DebugMenuInvoke("No name")]
		private void Debug_LogOut()
		{
			GoToStartMenu();
		}

		private void CreateDebugMenu()
		{
            ManagerSingleton<DebugMenu>.Instance.Add(new ObjectPage("Session", this));
		}
	}
}
