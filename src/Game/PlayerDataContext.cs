/*
 * Wraps a single PlayerDataComponent in a plain GFContext, with no menu component and no
 * dependency pairs.
 */
namespace Game
{
    using GFAsyncLib;
    using GFContextLib;

    public class PlayerDataContext : GFContext
    {
        protected PlayerDataComponent mPlayerDataComponent;

        public PlayerDataContext(GFAsyncTaskMgr aAsyncTaskMgr)
            : base(aAsyncTaskMgr)
        {
            mPlayerDataComponent = new PlayerDataComponent();
            AddContextComponent(mPlayerDataComponent);
        }
    }
}
