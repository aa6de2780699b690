/*
 * Wraps a single LogosComponent in a plain GFContext, with no menu component and no dependency
 * pairs.
 */
namespace Game
{
    using GFAsyncLib;
    using GFContextLib;

    public class LogosContext : GFContext
    {
        protected LogosComponent mLogosComponent;

        public LogosContext(GFAsyncTaskMgr aAsyncTaskMgr)
            : base(aAsyncTaskMgr)
        {
            // Create the context components
            mLogosComponent = new LogosComponent();
            AddContextComponent(mLogosComponent);
        }
    }
}
