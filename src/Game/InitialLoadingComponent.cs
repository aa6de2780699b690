/*
 * Boots the game through three ordered Enter tasks: load the persistent assets and their follow-up
 * initialisation, load the main menus, then request the start menu context. Enter builds the work
 * for the given uid and returns it wrapped in a TaskToAsyncTaskAdapter; Run pumps that adapter
 * each frame while its status is running, and Leave drops it. The language for language bundles
 * and text comes from a Language object built at construction from the supported list, with
 * English as its default.
 */
using UnityEngine;
using GFContextLib;
using GameFramework;

namespace Game
{
    public class InitialLoadingComponent : GFContextComponent
    {
        private enum EnterTasks : int
        {
            eLoadPersistent = 0,
            eLoadMainMenu,
    		eTransition,
        }

        public static SystemLanguage[] SupportedLanguages = { SystemLanguage.English, SystemLanguage.French, SystemLanguage.Spanish, SystemLanguage.German };
        public static SystemLanguage DefaultLanguage = SystemLanguage.English;
    	
        public InitialLoadingComponent()
            : base(new ActionTaskCount(0, 0, 3, 1, 0, 0), GFContextRunScope.eRunWhenEntering)
        {
            GenerateBuiltInPrimitives();

            // The two dependencies chain the Enter tasks so persistent assets load before the main
            // menus, and the main menus before the transition.
            AddTaskDependency(GFContextAction.eEnter,	(uint)EnterTasks.eLoadPersistent,	(uint)EnterTasks.eLoadMainMenu);
            AddTaskDependency(GFContextAction.eEnter,	(uint)EnterTasks.eLoadMainMenu,	    (uint)EnterTasks.eTransition);

            __language = new Language(SupportedLanguages, DefaultLanguage);
        }

        #region Members

        private TaskToAsyncTaskAdapter _runnableTask;

        #endregion

        #region GFContextComponent Members

        protected override GFAsyncLib.GFAsyncTask Enter(uint aActionTask)
        {
            // Starting from FailedInstance means a uid outside EnterTasks logs and returns a
            // failed task.
            GFAsyncLib.GFAsyncTask returnTask = AsyncTaskMgr.FailedInstance;
            _runnableTask = null;

            switch ((EnterTasks)aActionTask)
            {
                case EnterTasks.eLoadPersistent:
                    {
                        // The language bundle path is built from CurrentLanguage, so English gives
                        // "Language/English.unity3d", and the same language is passed to
                        // LanguageLoadingTask later in the sequence.
                        _runnableTask = new TaskToAsyncTaskAdapter(
                           AsyncTaskMgr,
                           new TaskSequence(
                               new LoadLevelTask("PersistentAssets", BundleUtils.GetPersistentAssetsBundles(), false),
    							new BootstrapInitializationTask(),
                               new BundleLoadingTask("Language/" + CurrentLanguage + ".unity3d"),
                               new BundleLoadingTask("TeamAssets/OriginalTeams/OriginalTeamInfo.unity3d"),
                               new LanguageLoadingTask(CurrentLanguage),
                               new BootLoadDownloadedRosterTask()));
                        returnTask = _runnableTask;
                    }
                    break;

                case EnterTasks.eLoadMainMenu:
                    {
                        _runnableTask = new TaskToAsyncTaskAdapter(AsyncTaskMgr,
                           new LoadLevelTask("MainMenus", BundleUtils.GetMainMenuBundles(), false)
                           );
                        returnTask = _runnableTask;
                    }
                    break;
    				
    			// The transition step does its work synchronously, loading the achievement list
    			// and requesting the start menu context, so it returns DoneInstance at once.
    			case EnterTasks.eTransition:
                    {
    					ManagerSingleton<GlobalData>.Instance.LoadAchievementList();
                        ContextMgr.RequestContextTransition((uint)GameFlowContextMgr.ContextUid.eStartMenuContext, 0, null, true);
                        returnTask = AsyncTaskMgr.DoneInstance;
                    }
                    break;
                    default:
                    {
                        Debug.Log("unhandled taks");
                    }
                    break;
            }

            return returnTask;
        }

        protected override GFAsyncLib.GFAsyncTask Leave(uint aActionTask)
        {
            _runnableTask = null;
            return base.Leave(aActionTask);
        }

        protected override void Run(float deltaTime)
        {
            base.Run(deltaTime);

            // Only the adapter made by the latest Enter is pumped; once it stops running, or after
            // Leave clears it, Run does only the base work.
            if (_runnableTask != null && _runnableTask.TaskStatus == GFAsyncLib.GFAsyncTask.Status.eRunning)
            {
                _runnableTask.Execute(deltaTime);
            }
        }

        #endregion

        #region Languages

        private SystemLanguage CurrentLanguage
        {
            get 
            {
                return __language.Get();
            }
        }

        #region members
        private Language __language = null;
        
        #endregion
        #endregion

        #region Procedurally Generated Meshes

        private void GenerateBuiltInPrimitives()
        {
            // Each primitive is created and handed straight to Destroy, which Unity carries out at
            // the end of the frame, so none of the four stays in the scene.
            UnityEngine.Object.Destroy(GameObject.CreatePrimitive(PrimitiveType.Sphere));
            UnityEngine.Object.Destroy(GameObject.CreatePrimitive(PrimitiveType.Plane));
            UnityEngine.Object.Destroy(GameObject.CreatePrimitive(PrimitiveType.Cube));
            UnityEngine.Object.Destroy(GameObject.CreatePrimitive(PrimitiveType.Quad));
        }

        #endregion    
    }
}
