/*
 * Base menu component that creates a UI screen on Enter and turns focus, unfocus and leave
 * requests into async tasks. Each request raises a counter and returns a master task. That task
 * finishes when the matching screen event reaches OnUICallback, or at once if the screen doesn't
 * exist. The leave event also destroys the screen, and static helpers choose a user's display name
 * from multiplayer state and the current context.
 */
using GameFramework;
using GFAsyncLib;
using GFContextLib;
using UnityEngine;

namespace Game
{
    // To be extended by primitive game components.  This serves as a base class for "Pages" / UIScreenView's
    public class MenuComponent : GFContextComponent
    {
	    public UIScreenID ScreenID { get; private set; }
	    protected const float kMinDelayBeforeLeaving = 0.0f;
        protected string mUILayerName;

	    private GFMasterAsyncTask mFocusTask;
	    private GFMasterAsyncTask mUnfocusTask;
	    private GFMasterAsyncTask mLeaveTask;

        /// <summary>
        /// Number of focus, unfocus and leave requests still waiting for their screen event; reset
        /// to zero on Enter.
        /// </summary>
        private int _actionRequested;

	    public MenuComponent(string uiLayerName, UIScreenID uiScreenId) :
		    base(
			    new ActionTaskCount(aNumEnterActions: 0, aNumExitActions: 0, aNumFocusActions: 1, aNumUnfocusActions: 1, aNumSleepActions: 1, aNumWakeActions: 1)
		    )
	    {
		    mUILayerName = uiLayerName;
		    ScreenID = uiScreenId;
            _actionRequested = 0;
	    }

	    /// <summary>
	    /// Resolution order: context user data that is a Device, then the first element of an
	    /// object array in user data, then the session main user's device. Device.Invalid is
	    /// returned if none applies, and the array cast throws if the first element is of another
	    /// type.
	    /// </summary>
	    public Device PrimaryDevice
	    {
		    get
		    {
				Device device = Device.Invalid;

				if (Context.UserData != null && Context.UserData is Device)
				{
					device = (Device)Context.UserData;
				}
				else if (Context.UserData != null && Context.UserData is object[])
				{
					device = (Device)((object[])Context.UserData)[0];
				}
				else if (ManagerSingleton<GlobalData>.Instance.Session != null && ManagerSingleton<GlobalData>.Instance.Session.MainUser != null)
				{
					device = ManagerSingleton<GlobalData>.Instance.Session.MainUser.Device;
				}

			    return device;
		    }
	    }

	    protected override GFAsyncTask Enter(uint aActionTask)
	    {
            // The reset means screen events arriving before the next focus, unfocus or leave
            // request are ignored.
            _actionRequested = 0;
		    UIScreenViewMgr.Instance.CreateScreen(ScreenID, mUILayerName);
		    UIScreenViewMgr.Instance.GetScreen(ScreenID).OnUIScreenViewEvent += OnUICallback;
		    UIScreenViewMgr.Instance.EnterScreen(ScreenID, PrimaryDevice);
		    return base.Enter(aActionTask);
	    }

	    protected override GFAsyncTask Unfocus( uint aActionTask )
	    {
			base.Unfocus( aActionTask );

            // The counter is raised and the task created before UnfocusScreen, so an unfocused
            // event sent during that call is already counted and has a task to finish.
            _actionRequested++;
		    mUnfocusTask = new GFMasterAsyncTask( AsyncTaskMgr );
		    if(UIScreenViewMgr.Instance.GetScreen(ScreenID) == null)
		    {
				mUnfocusTask.TerminateTask( true );
		    }
		    else
		    {
				UIScreenViewMgr.Instance.UnfocusScreen(ScreenID);
		    }

			return mUnfocusTask;
		}

	    protected override GFAsyncTask Focus( uint aActionTask )
	    {
			base.Focus( aActionTask );

            _actionRequested++;
            
			mFocusTask = new GFMasterAsyncTask( AsyncTaskMgr );
		    if(UIScreenViewMgr.Instance.GetScreen(ScreenID) == null)
		    {
				mFocusTask.TerminateTask( true );
		    }
		    else
		    {
				UIScreenViewMgr.Instance.FocusScreen(ScreenID);
		    }
		    return mFocusTask;
		}

        protected override GFAsyncTask Leave(uint aActionTask)
        {
            base.Leave(aActionTask);

            _actionRequested++;

            mLeaveTask = new GFMasterAsyncTask(AsyncTaskMgr);
            // mLeaveTask is finished in OnLeaveCompleted when eScreenLeft arrives, after the
            // screen is destroyed. Without a screen it is finished straight away.
            if (UIScreenViewMgr.Instance.GetScreen(ScreenID) == null)
            {
                mLeaveTask.TerminateTask(true);
            }
            else
            {
                UIScreenViewMgr.Instance.LeaveScreen(ScreenID);
            }
            return mLeaveTask;
        }

	    /// <summary>
	    /// Runs on eScreenLeft. The handler is detached before DestroyScreen because View reads the
	    /// screen from the manager. Then the leave task is finished and the focus tasks are
	    /// dropped.
	    /// </summary>
	    private void OnLeaveCompleted()
		{
			// Do this now that we're getting rid of the screen
			View.OnUIScreenViewEvent -= OnUICallback;
			UIScreenViewMgr.Instance.DestroyScreen(ScreenID);

			UIDrawCall.ReleaseInactive();

			mLeaveTask.TerminateTask( true );
			mFocusTask = null;
			mUnfocusTask = null;
		}

		private void OnUICallback( UIEventID eventId, object obj )
		{
            // Events arriving while no request is pending are ignored. A matching event finishes
            // its task and lowers the counter by one, while any other event leaves it unchanged.
            // For example, Focus raises it to 1, an unrelated event keeps it at 1, and
            // eScreenFocused brings it to 0.
            if (_actionRequested > 0)
            {
                int actionCount = _actionRequested - 1;

                switch (eventId)
                {
                    case UIEventID.eScreenFocused:
                        mFocusTask.TerminateTask(true);
                        break;

                    case UIEventID.eScreenUnfocused:
                        mUnfocusTask.TerminateTask(true);
                        break;

                    case UIEventID.eScreenLeft:
                        OnLeaveCompleted();
                        break;

                    default:
                        actionCount = _actionRequested;
                        break;
                }

                _actionRequested = actionCount;
            }
		}

	    protected UIScreenView View
	    {
		    get { return UIScreenViewMgr.Instance.GetScreen( ScreenID ); }
	    }

	    /// <summary>
	    /// Returns an empty string for a null user. Multiplayer setups and the ranked and friendly
	    /// contexts go through GetGamerTag, which also reads the profile name; other cases read it
	    /// directly.
	    /// </summary>
	    public static string GetUserName(User user)
	    {
	        if (user == null)
	        {
	            return string.Empty;
	        }
            GameFlowContextMgr.ContextUid gameContext = (GameFlowContextMgr.ContextUid)ManagerSingleton<BootManager>.Instance.GameContextSystem.GameFlowContextMgr.CurrentContextUid;
	        if (ManagerSingleton<GlobalData>.Instance.GameSetup.IsMultiplayer ||
	            gameContext == GameFlowContextMgr.ContextUid.eRankedModeContext ||
	            gameContext == GameFlowContextMgr.ContextUid.eFriendlyModeContext)
	        {
	            return GetGamerTag(user);
	        }
	        else
	        {
	            return user.Profile.Name;
	        }
	    }
	    
	    public static string GetDeviceName(Device device)
	    {
	        return GetUserName(ManagerSingleton<GlobalData>.Instance.Session.FindUser(device));
	    }
	    
	    public static string GetMainUserName()
	    {
	        return GetUserName(ManagerSingleton<GlobalData>.Instance.Session.MainUser);
	    }

	    private static string GetGamerTag(User user)
	    {
	        return user.Profile.Name;
	    }
    }
}
