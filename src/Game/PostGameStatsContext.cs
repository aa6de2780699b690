/*
 * Builds the post-game stats screen from MenuContext plus a TransitionInGameComponent and a
 * PostGameStatsComponent. It follows the same four-pair pattern as the main-menu screens but uses
 * the in-game transition type. For enter, the pairs run from the transition to the menu, then from
 * the menu to the stats component, and leave uses the reverse.
 */
namespace Game
{
    using GFAsyncLib;
    using GFContextLib;

    public class PostGameStatsContext : MenuContext
    {
        protected PostGameStatsComponent _postGameStatsComponent;

        #region Private Methods

        public PostGameStatsContext(GFAsyncTaskMgr aAsyncTaskMgr,
                                    string uiLayerName,
                                    UIScreenID uiScreenId)
            : base(aAsyncTaskMgr, uiLayerName, uiScreenId)
        {
            // Create the subcontext of task
            TransitionInGameComponent transitionComponent = new TransitionInGameComponent();
            // This is the same in-game transition type that InGameContext and InGameSetupContext
            // use, rather than TransitionMainMenusComponent.
            AddContextComponent(transitionComponent);

            // Create the context components
            _postGameStatsComponent = new PostGameStatsComponent();
            AddContextComponent(_postGameStatsComponent);

            AddContextComponentDependency(GFContextAction.eEnter,
                                          transitionComponent,
                                          MenuComponent);

            AddContextComponentDependency(GFContextAction.eEnter,
                                          MenuComponent,
                                          _postGameStatsComponent);

            AddContextComponentDependency(GFContextAction.eLeave,
                                          _postGameStatsComponent,
                                          MenuComponent);

            // The transition component is the second argument of the last leave pair.
            AddContextComponentDependency(GFContextAction.eLeave,
                                          MenuComponent,
                                          transitionComponent);
        }

        #endregion Private Methods
    }
}
