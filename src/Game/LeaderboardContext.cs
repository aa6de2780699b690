/*
 * Builds the leaderboard screen from MenuContext plus a main-menu transition component and a
 * LeaderboardComponent. The enter pairs run from the transition to the menu, then from the menu to
 * the leaderboard. The leave pairs list the leaderboard to the menu, then the menu to the
 * transition, which is the enter chain in reverse.
 */
namespace Game
{
    using GFAsyncLib;
    using GFContextLib;

    public class LeaderboardContext : MenuContext
    {
        protected LeaderboardComponent _leaderboardComponent;

        #region Private Methods

        public LeaderboardContext(GFAsyncTaskMgr aAsyncTaskMgr,
                                  string uiLayerName,
                                  UIScreenID uiScreenId)
            : base(aAsyncTaskMgr, uiLayerName, uiScreenId)
        {
            var transTask = new TransitionMainMenusComponent();
            AddContextComponent(transTask);

            // Create the context components
            _leaderboardComponent = new LeaderboardComponent();
            AddContextComponent(_leaderboardComponent);

            // As written, transTask is first in the enter chain and last in the leave chain, and
            // MenuComponent sits between it and the leaderboard component both ways.
            AddContextComponentDependency(GFContextAction.eEnter,
                                          transTask,
                                          MenuComponent);

            AddContextComponentDependency(GFContextAction.eEnter,
                                          MenuComponent,
                                          _leaderboardComponent);

            AddContextComponentDependency(GFContextAction.eLeave,
                                          _leaderboardComponent,
                                          MenuComponent);

            AddContextComponentDependency(GFContextAction.eLeave,
                                          MenuComponent,
                                          transTask);
        }

        #endregion Private Methods
    }
}
