
/*
 * Loads and unloads main-menu assets for its context. Entering loads only when the context enters
 * the main-menus tag group from a context tagged 1. It then runs a wipe, load and delay sequence
 * as the first enter task, and the second task plays the outro wipe and ends the loading flow.
 * Leaving that group requests the main-menus loading context, stops menu music and unloads the
 * main-menu bundles. Run pumps the single stored task until it stops running. Each enter task
 * unloads the proxy profile context, and each leave reloads it.
 */
using GameFramework.Bundle;

using GFAsyncLib;
using GFContextLib;

using UnityEngine;

namespace Game
{
	/// <summary>
	/// Manages aspects of core game setup. This mostly means loading required assets.
	/// </summary>
	public class TransitionMainMenusComponent : GFContextLib.GFContextComponent
	{

		/// <summary>
		/// Tag group tested by Enter and Leave to detect crossings into or out of the main menus.
		/// </summary>
		private const uint kMainMenusTagGroup = 0;

		private enum LoadTasks
		{
			eLoadScenes,
			eLoaded,
		}

		/// <summary>
		/// With the two 1 s blade waits, the sequence adds 6 s of timers on top of the level load.
		/// </summary>
		protected const float kDelayBeforeLoadingMainMenu = 4.0f;
		protected const float kDelayAfterLoadingMainMenu = 1.0f;

		protected const float kDelayBeforeUnloading = 0.5f;

		private TaskToAsyncTaskAdapter _runnableTask;
		
		public TransitionMainMenusComponent() 

		: base( new ActionTaskCount( 0, 0, 2, 1, 0, 0 ),
		        GFContextRunScope.eRunWhenEntering | GFContextRunScope.eRunWhenLeaving )
		{
			// The loaded step waits for the scene-loading sequence to finish.
			AddTaskDependency( GFContextAction.eEnter, (uint)LoadTasks.eLoadScenes, (uint)LoadTasks.eLoaded );

		}
		
		private static readonly float BLADE_CLOSE_DELAY = 1f;

		protected override void OnAddedToContext()
		{
			Context.AddTag( kMainMenusTagGroup );
		}

		
		
		protected override GFAsyncTask Enter( uint aActionTask )
		{
			base.Enter( aActionTask );
			GameFramework.debug.Log.XboxSystem( "Enter Main Menu Transition Component: " + (LoadTasks)aActionTask  );

			// Runs on every enter task, whatever the tag check below decides; Leave loads the
			// context again.
			ContextMgr.UnloadContext( (uint)ProxyUserProfileMgrContextUid.eProxyUserProfileMgr );
			GFAsyncTask returnTask = AsyncTaskMgr.FailedInstance;
			// Loading happens only when coming from a context tagged 1; any other entry finishes
			// both tasks immediately.
			if( Context.IsEnteringTagGroup( kMainMenusTagGroup ) &&
			    ContextMgr.Get( ContextMgr.PreviousContextUid ).HasTag( 1 ) )
			{

				Utils.HasEnteredMainMenuLoadingFlow = true;
				switch( (LoadTasks)aActionTask )
				{
					case LoadTasks.eLoadScenes:
						var tasks = new GameFramework.Task[] { new GameFramework.DelegateTask( () =>
						                                                                          {
							ManagerSingleton<BladeScreenWipe>.Instance.WipeScreenToStateWithDelay( 0, BladeScreenWipe.eWipeState.Open, null );
						} ),
							new GameFramework.TimerTask( BLADE_CLOSE_DELAY, true ),
							new LoadLevelTask(
								"MainMenus",
								BundleUtils.GetMainMenuBundles(), false),
							new GameFramework.TimerTask(kDelayBeforeLoadingMainMenu, true), // buys scene creation time
							new GameFramework.DelegateTask( () =>
							                               {
							
							ManagerSingleton<BladeScreenWipe>.Instance.WipeScreenToStateWithDelay( 0, BladeScreenWipe.eWipeState.StaticClosed, null );

						} ),
							new GameFramework.TimerTask( BLADE_CLOSE_DELAY, true ) };


						_runnableTask = new TaskToAsyncTaskAdapter( AsyncTaskMgr, new GameFramework.TaskSequence( tasks ) );
						returnTask = _runnableTask;
						break;

					case LoadTasks.eLoaded:
						// Plays the outro wipe, then ends the loading flow.
						ManagerSingleton<BladeScreenWipe>.Instance.WipeScreenToStateWithDelay( 0, BladeScreenWipe.eWipeState.Outro, null );
						ContextSystem.GetContextMgr<LoadingFlowContextMgr>().RequestContextEnd();
						returnTask = AsyncTaskMgr.DoneInstance;
						break;
				}

			}else
				returnTask = AsyncTaskMgr.DoneInstance;

			return returnTask;
		}

		protected override GFAsyncTask Leave( uint aActionTask )
		{
			base.Leave( aActionTask );
			GameFramework.debug.Log.XboxSystem( "Left Main Menu Transition Component" );
			
			GFAsyncTask returnTask = AsyncTaskMgr.FailedInstance;

			if(Context.IsLeavingTagGroup(kMainMenusTagGroup))
			{
				ContextSystem.GetContextMgr<LoadingFlowContextMgr>().RequestContextTransition((uint)LoadingFlowContextMgr.ContextUid.eMainMenusLoadingContext, 0, null, true);

				SetPresence();

				ManagerSingleton<AudioScripts>.Instance.MusicMenus.Stop();

				var unloadLevelTask = new UnloadLevelTask( BundleUtils.GetMainMenuBundles());
				_runnableTask = new TaskToAsyncTaskAdapter( AsyncTaskMgr, unloadLevelTask );
				returnTask = _runnableTask;
			}else
				returnTask = AsyncTaskMgr.DoneInstance;

			// Cleared and reloaded on every leave, whether or not the tag group was crossed.
			Utils.HasEnteredMainMenuLoadingFlow = false;
			ContextMgr.LoadContext( (uint)ProxyUserProfileMgrContextUid.eProxyUserProfileMgr );
			return returnTask;
		}

		private void SetPresence()
		{
		}

		

		protected override void Run( float deltaTime )
		{
			base.Run (deltaTime);
			
			if(Context.FocusStatus != GFContextFocusStatus.eUnfocusing && Context.FocusStatus != GFContextFocusStatus.eUnfocused)
			{
				// The same field holds the load sequence during entering and the unload task
				// during leaving.
				if( _runnableTask != null && 
				   ( _runnableTask.TaskStatus == GFAsyncTask.Status.eRunning ) )
				{
					_runnableTask.Execute( deltaTime );
					if( _runnableTask.TaskStatus != GFAsyncTask.Status.eRunning )
					{
						_runnableTask = null;
					}
				}
			}
		}
	}
}
