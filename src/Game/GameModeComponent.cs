/*
 * Fills a context slot with one Enter and one Leave action, both of which finish immediately
 * without doing any work; the run scope is the enum's default value.
 */
using GFAsyncLib;

namespace Game
{
    public class GameModeComponent : GFContextLib.GFContextComponent
    {
        #region Public Functions
        
        public GameModeComponent()
        : base(new ActionTaskCount(0, 0, 1, 1), default(GFContextLib.GFContextRunScope))
        {
            
        }
        
        #endregion
            
        #region Event Handlers
        
        protected override GFAsyncTask Enter(uint aActionTask)
        {
            return AsyncTaskMgr.DoneInstance;
        }
        
        protected override GFAsyncTask Leave(uint aActionTask)
        {
            return AsyncTaskMgr.DoneInstance;
        }
        
        #endregion
    }
}
