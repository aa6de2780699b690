/*
 * Holds context entry back: Enter returns a timed async task built from TIME_BEFORE_START_TO_LOAD,
 * and Leave drops that task and finishes at once.
 */
namespace Game
{
    using GameFramework;

    public class DelayComponent : GFContextLib.GFContextComponent
    {
        protected AsyncDelayedTask _delayedTask;
        protected const float TIME_BEFORE_START_TO_LOAD = 0.5f;

        /// <summary>
        /// Runs while entered; only Enter and Leave do any work.
        /// </summary>
        public DelayComponent()
            : base(new GFContextLib.GFContextComponent.ActionTaskCount(0u, 0u, 1u, 1u, 0u, 0u), GFContextLib.GFContextRunScope.eRunWhenEntered)
        {
        }

        protected override GFAsyncLib.GFAsyncTask Enter(uint aActionTask)
        {
            _delayedTask = new AsyncDelayedTask(TIME_BEFORE_START_TO_LOAD, AsyncTaskMgr);
            return _delayedTask;
        }

        protected override GFAsyncLib.GFAsyncTask Leave(uint aActionTask)
        {
            _delayedTask = null;
            return AsyncTaskMgr.DoneInstance;
        }
    }
}
