/*
 * Adds nothing to MenuContext, so its only components are the menu and popup feedback ones.
 */
namespace Game
{
    using GFAsyncLib;

    public class LoadingContext : MenuContext
    {
        public LoadingContext(GFAsyncTaskMgr aAsyncTaskMgr, string uiLayerName, UIScreenID uiScreenId)
            : base(aAsyncTaskMgr, uiLayerName, uiScreenId)
        {
        }
    }
}
