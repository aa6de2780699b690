/*
 * Runs the setup and teardown of in-game play for its context. Entering runs three chained enter
 * tasks: a scene-loading sequence, then camera initialization, then a final loaded step that ends
 * the loading flow. Leaving requests the in-game loading context and unloads the in-game bundles.
 * Both only do real work when the context crosses the in-game tag group; otherwise they return an
 * already-done task. Run pumps whichever task Enter or Leave stored in the shared fields and
 * clears each one once it stops running. It also initializes rosters after loading, and it holds
 * and then blends ambient light toward the stadium's color.
 */
using System;


using GameFramework.Bundle;

using GFAsyncLib;
using GFContextLib;

using UnityEngine;
using UnityEngine.SceneManagement;

namespace Game
{
	/// <summary>
	/// Manages aspects of core game setup and transition into actual gameplay. This mostly means loading required assets,
	/// initializing Managers, fades, etc.
	/// </summary>    
	public class TransitionInGameComponent : GFContextLib.GFContextComponent
	{
		/// <summary>
		/// Enter and Leave test tag-group crossings against this value, and the main-menu component
		/// checks the previous context for the same value 1.
		/// </summary>
		private const uint kInGameTagGroup = 1;

		/// <summary>
		/// The values are the enter task ids handled by the switch in Enter; the constructor chains
		/// them 0 then 1 then 2 through task dependencies.
		/// </summary>
		private enum LoadTasks
		{
			eLoadScenes,
			eCameraInitialization,
			eLoaded,
		}

		/// <summary>
		/// Together these time the post-load light sequence in Run: hold for 0.5 s, wait 3 s more,
		/// then blend over 0.5 s, so the blend ends 4 s after loading completes.
		/// </summary>
		private const float TIME_TO_SHOW_VS_SCREEN_AFTER_LOADED		= 3.0f;
		private const float TIME_TO_SET_OUT_LIGHT					= 0.5f;
		private const float TIME_TO_FADE_OUT						= 0.5f;

		/// <summary>
		/// Holds Time.time from the eLoaded step, and -1 before it; Run measures the light sequence
		/// from this.
		/// </summary>
		private float _loadedAtTime = -1.0f;
		/// <summary>
		/// Set by eLoaded and cleared by Run once the light sequence has finished.
		/// </summary>
		private bool _isLoadingCompleted;
		/// <summary>
		/// False only in Demo mode; Run then skips the timed blend and the pre-load light hold.
		/// </summary>
		private bool _showVSScreen;

		/// <summary>
		/// Ambient color captured at the first enter task; Run forces it while the stadium loads
		/// and blends away from it afterwards.
		/// </summary>
		private Color _initialSceneColor;
		/// <summary>
		/// Target of the blend: the ambient color read the first time the active scene's name
		/// contains "stadium_".
		/// </summary>
		private Color _nextlSceneColor;
		/// <summary>
		/// Ensures the stadium color is captured only once per load.
		/// </summary>
		private bool _lightIsSaved;
		/// <summary>
		/// Set once blending starts, which stops Run from forcing the initial color again.
		/// </summary>
		private bool _lightIsRestored;

		/// <summary>
		/// Holds the load sequence during entering and the unload task during leaving; Run executes
		/// it and sets it to null when done.
		/// </summary>
		private TaskToAsyncTaskAdapter _runnableTask;
		private InitializationTask _cameraInitilizationTask;

		/// <summary>
		/// The run scope covers entering and leaving, the only phases in which Run pumps the stored
		/// tasks.
		/// </summary>
		public TransitionInGameComponent()
			: base(new ActionTaskCount(0, 0, 3, 1, 0, 0),
				   GFContextRunScope.eRunWhenEntering | GFContextRunScope.eRunWhenLeaving)
		{
			// Camera initialization depends on the level being loaded. (Cameras are loaded as part of the Stadium Scenes)
			AddTaskDependency(GFContextAction.eEnter, (uint)LoadTasks.eLoadScenes, (uint)LoadTasks.eCameraInitialization); 

			// The loaded step waits for the camera initialization.
			AddTaskDependency(GFContextAction.eEnter, (uint)LoadTasks.eCameraInitialization, (uint)LoadTasks.eLoaded); 
		}

		/// <summary>
		/// Seconds waited after each blade wipe in the load sequence.
		/// </summary>
		private static readonly float BLADE_CLOSE_DELAY = 1f;

		protected override void OnAddedToContext()
		{
			// Tagging the context lets IsEnteringTagGroup and IsLeavingTagGroup detect crossings
			// into and out of the in-game group.
			Context.AddTag(kInGameTagGroup);
		}

		// we must activate the (sky) box after all the stadium assets were loaded
		private void OnLevelLoadingFinished(string levelName)
		{
			// Only the "Skyboxes" level triggers anything; every other finished level is ignored.
			switch (levelName)
			{
				case "Skyboxes":
					ActivateSkybox();
					ActivateMainCameraSkybox(false);
					break;
				default:
					break;
			}
		}

		private void ActivateSkybox()
		{
		}

		private void ActivateMainCameraSkybox(bool activate)
		{
		}

		protected override GFAsyncTask Enter(uint aActionTask)
		{
			// The base result is discarded because the task returned is chosen below; an id
			// outside the three enter values leaves FailedInstance.
			base.Enter(aActionTask);

			GFAsyncTask returnTask = AsyncTaskMgr.FailedInstance;

			// When this entry does not cross into the in-game tag group, every enter task finishes
			// at once and nothing is reloaded.
			if (Context.IsEnteringTagGroup(kInGameTagGroup))
			{
				Utils.HasEnteredBackEndLoadingFlow = true;
				
				_showVSScreen = (ManagerSingleton<GlobalData>.Instance.GameSetup.GameMode == eGameMode.Demo) ? false : true;
				// Capturing only at the first task keeps later tasks from overwriting the pre-load
				// color with light changed by newly loaded scenes.
				if ((LoadTasks)aActionTask == LoadTasks.eLoadScenes)
				{
					_initialSceneColor = RenderSettings.ambientLight;
					_lightIsSaved = false;
					_lightIsRestored = false;
				}

				switch ((LoadTasks)aActionTask)
				{
					case LoadTasks.eLoadScenes:
						_isLoadingCompleted = false;

						// The home team's info yields a stadium id, which is looked up again as a
						// team to get the abbreviation used in scene names.
						eTeam teamId = (eTeam)ManagerSingleton<SimulationDataManager>.Instance.GetCYVERATeamInfo(ManagerSingleton<GlobalData>.Instance.GameSetup.GetTeam(TeamSide.Home)).Stadium;
							
							//New stadiums to load
							string timeOfDayName;
							// For an abbreviation XYZ in daytime this gives level "Stadium_XYZ_D"
							// and crowd file "Stadium_XYZ_CrowdLocators".
							if (ManagerSingleton<GlobalData>.Instance.GameSetup.GetDayTime())
							{
								timeOfDayName = "_D";
							}
							else
							{
								timeOfDayName = "_N";
							}
							
							string tempStadiumName = "Stadium_" + ManagerSingleton<SimulationDataManager>.Instance.GetCYVERATeamInfo(teamId).Abbreviation;
							string levelName = tempStadiumName + timeOfDayName;
							Crowd.CrowdLocatorFileName = tempStadiumName + "_CrowdLocators";
							
							GameSetup gameSetup = ManagerSingleton<GlobalData>.Instance.GameSetup; 
							
							// Steps run in order: open wipe, wait, load the stadium with the
							// in-game bundles, load GameManager and Skyboxes, close wipe, wait,
							// then attach colliders.
							var tasks = new System.Collections.Generic.List<GameFramework.Task>();
							
							var home = gameSetup.GetRosterType( TeamSide.Home );
							var away = gameSetup.GetRosterType( TeamSide.Away );

							// Subscribed before loading starts so that the Skyboxes finish is
							// observed; Leave removes the handler.
							UnityService<LevelLoader>.Instance.LevelLoadingFinished += OnLevelLoadingFinished;
							tasks.Add( new GameFramework.DelegateTask( () => 
							                                          {
								ManagerSingleton<BladeScreenWipe>.Instance.WipeScreenToStateWithDelay( 0, BladeScreenWipe.eWipeState.Open, null );
							}) );

							tasks.Add( new GameFramework.TimerTask( BLADE_CLOSE_DELAY, true ) );
							tasks.Add( new LoadLevelTask( levelName, BundleUtils.GetInGameAssetsBundles(home, away), false ) );
							tasks.Add( new LoadLevelTask( "GameManager", true ) );
							tasks.Add( new LoadLevelTask( "Skyboxes", true ) );
							tasks.Add( new GameFramework.DelegateTask( () => 
							                                          {
								ManagerSingleton<BladeScreenWipe>.Instance.WipeScreenToStateWithDelay( 0f, BladeScreenWipe.eWipeState.StaticClosed, null );
							}) );

							tasks.Add( new GameFramework.TimerTask( BLADE_CLOSE_DELAY, true ) );
							tasks.Add( new GameFramework.DelegateTask( () =>
																	  {
								// apply wall collider
								
								var teamAbbreviation = ManagerSingleton<SimulationDataManager>.Instance.GetCYVERATeamInfo(teamId).Abbreviation;
								// Requires the loaded stadium to contain an object named after the
								// team abbreviation plus "_Wall_Collider"; this is why the step
								// comes after the level loads.
								var wall = GameObject.Find(teamAbbreviation + "_Wall_Collider");
								var detection = wall.AddComponent<FenceSimpleCollisionDetection>();
								detection.Init();
								ManagerSingleton<BallGameModel>.Instance.fenceCollisionSystem = detection;


								// add foul bases

								GameObject firstBaseFoulCollider;
								GameObject thirdBaseFoulCollider;
								FoulDetector.GetFoulPoleCollider( out firstBaseFoulCollider, out thirdBaseFoulCollider );
								ManagerSingleton<BallGameModel>.Instance.FirstBaseColliderGameObject  = firstBaseFoulCollider;
								ManagerSingleton<BallGameModel>.Instance.ThirdBaseColliderGameObject = thirdBaseFoulCollider;
							}));
							
							// The adapter exposes the sequence as an async task that the framework
							// waits on while Run executes it.
							var taskSequence = new GameFramework.TaskSequence( tasks, false );
							_runnableTask = new TaskToAsyncTaskAdapter( AsyncTaskMgr, taskSequence );
							returnTask = _runnableTask;

						break;
						
					case LoadTasks.eCameraInitialization:
						// Run calls this task's Run each frame until its status leaves eRunning,
						// then drops it.
						_cameraInitilizationTask = new InitializationTask(AsyncTaskMgr, "CameraInitialization");
						returnTask = _cameraInitilizationTask;
						break;
						
					case LoadTasks.eLoaded:
						// Ends the loading flow and starts the light timer that Run reads.
						ContextSystem.GetContextMgr<LoadingFlowContextMgr>().RequestContextEnd();
						
						_isLoadingCompleted = true;
						_loadedAtTime = Time.time;

						returnTask = AsyncTaskMgr.DoneInstance;
						break;
				}
			}
			else
			{
				returnTask = AsyncTaskMgr.DoneInstance;
			}

			return returnTask;
		}

		/// <summary>
		/// Unsubscribing before the tag check removes the handler even when leaving within the
		/// in-game group.
		/// </summary>
		protected override GFAsyncTask Leave(uint aActionTask)
		{
			// remove skybox unload event
			UnityService<LevelLoader>.Instance.LevelLoadingFinished -= OnLevelLoadingFinished;

			base.Leave(aActionTask);

			GFAsyncTask returnTask = AsyncTaskMgr.FailedInstance;

			if (Context.IsLeavingTagGroup(kInGameTagGroup))
			{
				// On leaving the in-game group, requests the in-game loading context and unloads
				// the bundle set for the current home and away roster types, the same call
				// eLoadScenes used.
				ContextSystem.GetContextMgr<LoadingFlowContextMgr>().RequestContextTransition((int)LoadingFlowContextMgr.ContextUid.eInGameLoadingContext, 0, null, true);

				// Four user slots: the main user's device index gets menu presence and the others
				// idle; with no session or main user all four are idle.
				for (var userIndex = 0u; userIndex < 4u; ++userIndex)
				{
					if (ManagerSingleton<GlobalData>.Instance.Session != null && ManagerSingleton<GlobalData>.Instance.Session.MainUser != null && userIndex == (uint)ManagerSingleton<GlobalData>.Instance.Session.MainUser.Device)
					{
						Utils.SetPresenceMenus(userIndex);    
					}
					else
					{
						Utils.SetPresenceIdle(userIndex);
					}
				}

				var gameSetup = ManagerSingleton<GlobalData>.Instance.GameSetup;
				var home = gameSetup.GetRosterType( TeamSide.Home );
				var away = gameSetup.GetRosterType( TeamSide.Away );

				var bundlesToUnload = new System.Collections.Generic.List<BundlePath>();
				bundlesToUnload.AddRange( BundleUtils.GetInGameAssetsBundles(home, away) );

				var unloadLevelTask = new UnloadLevelTask( bundlesToUnload );
				_runnableTask = new TaskToAsyncTaskAdapter( AsyncTaskMgr, unloadLevelTask );
				returnTask = _runnableTask;
			}
			else
			{
				returnTask = AsyncTaskMgr.DoneInstance;
			}

			return returnTask;
		}

		protected override void Run(float deltaTime)
		{
			base.Run(deltaTime);

			// Nothing advances while the context is losing focus or is unfocused.
			if ((Context.FocusStatus != GFContextFocusStatus.eUnfocusing) &&
				(Context.FocusStatus != GFContextFocusStatus.eUnfocused))
			{
				if (Context.EnterStatus == GFContextEnterStatus.eEntering)
				{
					if (_cameraInitilizationTask != null)
					{
						Debug.Log("Running Run Function " + _cameraInitilizationTask.TaskStatus);
						_cameraInitilizationTask.Run();

						if (_cameraInitilizationTask.TaskStatus != GFAsyncTask.Status.eRunning)
						{
							_cameraInitilizationTask = null;
						}
					}
					
					if ((_runnableTask != null) && (_runnableTask.TaskStatus == GFAsyncTask.Status.eRunning))
					{
						_runnableTask.Execute(deltaTime);

						// Rosters and lineup are initialized exactly once, on the frame the load
						// sequence reports done.
						if (_runnableTask.TaskStatus == GFAsyncTask.Status.eDone)
						{
							ManagerSingleton<SimulationDataManager>.Instance.InitRosters();

							ManagerSingleton<GlobalData>.Instance.GameSetup.InitLineup();
							_runnableTask = null;
						}
					}

					// Example with loading at 10 s: at 10.3 and 12 it returns early; at 13.75 lerp
					// is 0.25/0.5 = 0.5, halfway; at 14.1 it falls through.
					if (_isLoadingCompleted)
					{
						if (_showVSScreen)
						{
							if (Time.time - _loadedAtTime < TIME_TO_SET_OUT_LIGHT)
							{
								return;
							}
							else if (Time.time - _loadedAtTime - TIME_TO_SET_OUT_LIGHT < TIME_TO_SHOW_VS_SCREEN_AFTER_LOADED)
							{
								return;
							}
							else if (Time.time - _loadedAtTime - TIME_TO_SET_OUT_LIGHT - TIME_TO_SHOW_VS_SCREEN_AFTER_LOADED < TIME_TO_FADE_OUT)
							{
								_lightIsRestored = true;

								float lerp = (Time.time - _loadedAtTime - TIME_TO_SET_OUT_LIGHT - TIME_TO_SHOW_VS_SCREEN_AFTER_LOADED) / TIME_TO_FADE_OUT;
								// Only RGB is blended, so the initial color's alpha is kept.
								Color diff = new Color(_nextlSceneColor.r - _initialSceneColor.r, _nextlSceneColor.g - _initialSceneColor.g, _nextlSceneColor.b - _initialSceneColor.b);
								Color lerpedColor = _initialSceneColor + new Color(lerp * diff.r, lerp * diff.g, lerp * diff.b);
								RenderSettings.ambientLight = lerpedColor;

								return;
							}
						}

						// After the blend window, or at once when the VS screen is off, the
						// stadium color becomes the base and the sequence stops.
						_initialSceneColor = _nextlSceneColor;
						_isLoadingCompleted = false;
					}
					else if (!_lightIsRestored && _showVSScreen)
					{
						// Until loading completes, the pre-load color is forced every frame, and
						// the stadium's own color is saved once its scene becomes active.
						if (SceneManager.GetActiveScene().name.ToLower().Contains("stadium_") && !_lightIsSaved)
						{
							_lightIsSaved = true;
							_nextlSceneColor = RenderSettings.ambientLight;
						}

						RenderSettings.ambientLight = _initialSceneColor;
					}
				}
				else if ((Context.EnterStatus == GFContextEnterStatus.eLeaving) && 
						 (_runnableTask != null) &&
						 (_runnableTask.TaskStatus == GFAsyncTask.Status.eRunning))
				{
					// While leaving, only the unload task is pumped; none of the light logic runs.
					_runnableTask.Execute(deltaTime);

					if (_runnableTask.TaskStatus != GFAsyncTask.Status.eRunning)
					{
						_runnableTask = null;
					}
				}
			}
		}
	}
}
