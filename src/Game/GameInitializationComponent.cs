/*
 * Runs scene initialization as the context's Enter task. Load hooks the force-end event and Unload
 * unhooks it. Enter resets the ball game state and creates an InitializationTask that Run ticks
 * each frame until Leave clears it. A forced end that arrives while no task exists makes the next
 * Enter return an already-done task instead.
 */
using GFAsyncLib;

namespace Game
{
    public class GameInitializationComponent : GFContextLib.GFContextComponent
    {
        #region Data Members

        private InitializationTask  _initilizationTask;

        private bool                _sessionEnded;

        #endregion
        #region Public Functions
        
        /// <summary>
        /// One load, one unload and one action task, with at most one action.
        /// </summary>
        public GameInitializationComponent()
        : base(new ActionTaskCount(aLoadTask: 1, aUnloadTask: 1, aActionTask: 1, aMaxAction: 1), GFContextLib.GFContextRunScope.eRunWhenActive)
        {
            
        }
        
        #endregion
        #region Event Handlers

        protected override GFAsyncTask Load(uint aActionTaskUid)
        {
            base.Load(aActionTaskUid);
            
            _initilizationTask = null;
            ManagerSingleton<BootManager>.Instance.OnForceContextEnd += OnForceContextEnd;

            return AsyncTaskMgr.DoneInstance;
        }     

        protected override GFAsyncTask Unload(uint aActionTaskUid)
        {
            base.Unload(aActionTaskUid);
            
            _sessionEnded = false;
            ManagerSingleton<BootManager>.Instance.OnForceContextEnd -= OnForceContextEnd;

            return AsyncTaskMgr.DoneInstance;
        }

        protected override GFAsyncTask Enter(uint aActionTask)
        {
            // The game state is reset even when the session has ended and initialization is
            // skipped.
            ManagerSingleton<BallGameModel>.Instance.State = eBallGameState.Uninitialized;

            if(!_sessionEnded)
            {
                _initilizationTask = new InitializationTask(AsyncTaskMgr, "SceneInitialization");
                return _initilizationTask;
            }
            else
            {
                return AsyncTaskMgr.DoneInstance;
            }
        }

        protected override GFAsyncTask Leave(uint aActionTask)
        {
            // Clearing the task stops Run from ticking it, and clearing the flag lets the next
            // entry initialize again.
            _initilizationTask  = null;
            _sessionEnded       = false;

            return base.Leave(aActionTask);
        }

        protected override void Run(float aDeltaTime)
        {
            if(_initilizationTask != null)
            {
                _initilizationTask.Run();
            }
        }

        private void OnForceContextEnd()
        {
            // A force-end arriving while initialization is running is ignored; only an idle
            // component records it.
            if (_initilizationTask == null)
            {
                _sessionEnded = true;
            }
        }

        #endregion
    }
}
