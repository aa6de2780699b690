/*
 * Wraps a single GameModeComponent in a plain GFContext, with no menu component and no dependency
 * pairs.
 */
namespace Game
{
    using GFAsyncLib;
    using GFContextLib;

    public class GameModeContext : GFContext
    {
        protected GameModeComponent mGameModeComponent;

        public GameModeContext(GFAsyncTaskMgr aAsyncTaskMgr)
            : base(aAsyncTaskMgr)
        {
            // Create the context components
            mGameModeComponent = new GameModeComponent();

            AddContextComponent(mGameModeComponent);
        }
    }
}
