/*
 * Guards an in-game context against states that must pause or end play. Entering resets the
 * forced-end and back-end loading flags, subscribes to the boot manager's force-end event and the
 * multiplayer disconnect event, and sends a non-demo game without a ready session to the start
 * menu; leaving removes both subscriptions. OnResourceAvailabilityChanged pauses or resumes an
 * offline game when the console reports resource constraints, and _forceContextEnd stops it from
 * pausing once the context is being ended.
 */
using UnityEngine;
using GFContextLib;
using GameFramework.debug;

namespace Game
{
    public class InGameComponent : GFContextComponent
    {
        private bool _forceContextEnd;

    	#region Task

    	public InGameComponent()
    		: base(new ActionTaskCount(0, 0, 1, 1, 0, 0), GFContextRunScope.eRunWhenEntered)
    	{

    	}
    	
    	#region GFContextComponent members
    	protected override GFAsyncLib.GFAsyncTask Enter(uint aActionTask)
    	{
    		_forceContextEnd = false;
    		Utils.HasEnteredBackEndLoadingFlow = false;
    		ManagerSingleton<BootManager>.Instance.OnForceContextEnd += OnForceContextEnd;

            if (ManagerSingleton<GlobalData>.Instance.GameSetup.GameMode != eGameMode.Demo && !ManagerSingleton<GlobalData>.Instance.Session.IsReady)
            {
               // A non-demo game whose session is not ready cannot go on, so the start menu is
               // requested and the forced-end flag is set at once, which makes later constrained
               // events skip their pause handling.
               Utils.GoToStartMenu(ContextSystem);
    		   OnForceContextEnd();
            }

            ManagerSingleton<MultiplayerManager>.Instance.onDisconnected += OnDisconnected;

    		return base.Enter(aActionTask);
    	}

    	protected override GFAsyncLib.GFAsyncTask Leave(uint aActionTask)
    	{
    		base.Leave(aActionTask);
    		ManagerSingleton<MultiplayerManager>.Instance.onDisconnected -= OnDisconnected;

    		ManagerSingleton<BootManager>.Instance.OnForceContextEnd -= OnForceContextEnd;
            // base.Leave runs for its side effects, but the task handed back is a DestroyTask
            // created on AsyncTaskMgr.
            return new DestroyTask(AsyncTaskMgr);
    	}

        #endregion

    	#endregion

        #region Events

    	private void OnResourceAvailabilityChanged(bool amConstrained)
        {
    		Log.XboxSystem("XBox One Constrain event recieved. Constrained: " + amConstrained + " forceContextEnd: " + _forceContextEnd  + 
    			" Current Context Uid: " + ContextSystem.GetContextMgr<PauseMenuFlowContextMgr>().CurrentContextUid + " Is Online Game: " + MultiplayerManager.IsOnlineGame);

    		if (!MultiplayerManager.IsOnlineGame)
    		{
    			// Pausing needs a constrained event, no forced end and pause-menu context uid 0; a
    			// constrained event that fails either of the other checks does nothing, since the
    			// branch below only handles amConstrained false.
    			if (amConstrained && !_forceContextEnd && ContextSystem.GetContextMgr<PauseMenuFlowContextMgr>().CurrentContextUid == 0)
    			{
                    // When the blades are not open, the scoreboard is showing or a home run
                    // sequence is playing, play is frozen with Time.timeScale 0 rather than by
                    // opening the pause menu.
                    if (!ManagerSingleton<BladeScreenWipe>.Instance.AreBladesOpen())
                    {
    					Log.XboxSystem("XBox One Constrained while blades are closed or closing.");
                        ManagerSingleton<SimulationManager>.Instance.SetPause(true);
                        Time.timeScale = 0.0f;
                    }
                    else if (UIScreenFactory.HUDMenuViewInstance != null && UIScreenFactory.HUDMenuViewInstance.IsScoreboardVisible)
                    {
    					Log.XboxSystem("XBox One Constrained during the between innings display, while the scoreboard is up.");
                        ManagerSingleton<SimulationManager>.Instance.SetPause(true);
                        Time.timeScale = 0.0f;
                    }
                    else if (ManagerSingleton<BallGameModel>.Instance.IsHomeRunSequencePlaying)
                    {
    					Log.XboxSystem("XBox One Constrained during home run sequence");
                        ManagerSingleton<SimulationManager>.Instance.SetPause(true);
                        Time.timeScale = 0.0f;
                    }
    				else
    				{
    					Log.XboxSystem("XBox One Constrained while blades are open or closing.");
    					ManagerSingleton<SimulationManager>.Instance.SetPause(true);
    					PauseComponent.OnConstrainedPause();
    				}
    			}
    			else if (!amConstrained)
    			{
    				// Resuming restores timeScale 1 whichever branch paused, then gives focus back
    				// to an existing pause menu only while the pause-menu context uid is 0.
    				Time.timeScale = 1f;
    				ManagerSingleton<SimulationManager>.Instance.SetPause(false);

                    if (UIScreenFactory.PauseMenuViewInstance != null && ContextSystem.GetContextMgr<PauseMenuFlowContextMgr>().CurrentContextUid == 0)
    				{
    					Log.XboxSystem("XBox One unconstrained, giving focus back to pause menu.");
    					UIScreenFactory.PauseMenuViewInstance.Focus();
    				}
    			}
    		}
        }

        private void OnDisconnected()
        {
            // A disconnect pauses the simulation unless the disconnection status is
            // CancelConnection.
            if (ManagerSingleton<GlobalData>.Instance.DisconnectionStatus != GlobalData.eDisconnectionStatus.CancelConnection)
            {
                ManagerSingleton<SimulationManager>.Instance.SetPause(true);
            }
        }

        private void OnForceContextEnd()
        {
            _forceContextEnd = true;
        }

        #endregion
    }
}
