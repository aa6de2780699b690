/*
 * Builds the player stats screen from MenuContext plus a main-menu transition component and a
 * PlayerStatsComponent that receives prevContext, a game flow context id. The enter pairs run from
 * the transition to the menu, then from the menu to the stats component. The leave pairs list the
 * stats component to the menu, then the menu to the transition, the reverse of enter.
 */
namespace Game
{
    using GFAsyncLib;
    using GFContextLib;

    public class PlayerStatsContext : MenuContext
    {
        #region Private Fields

        protected PlayerStatsComponent _playerStatsComponent;

        #endregion

        #region Private Methods

        public PlayerStatsContext(GFAsyncTaskMgr aAsyncTaskMgr,
                                    string uiLayerName,
                                    UIScreenID uiScreenId,
                                    GameFlowContextMgr.ContextUid prevContext)
            : base(aAsyncTaskMgr, uiLayerName, uiScreenId)
        {
            var transTask = new TransitionMainMenusComponent();
            AddContextComponent(transTask);

            // Create the context components
            _playerStatsComponent = new PlayerStatsComponent(prevContext);
            // prevContext reaches only the component, and the context keeps no copy of it.
            AddContextComponent(_playerStatsComponent);

            AddContextComponentDependency(GFContextAction.eEnter,
                                          transTask,
                                          MenuComponent);
            AddContextComponentDependency(GFContextAction.eEnter,
                                          MenuComponent,
                                          _playerStatsComponent);

            AddContextComponentDependency(GFContextAction.eLeave,
                                          _playerStatsComponent,
                                          MenuComponent);
            // Ending the leave pairs with transTask mirrors its first place on enter.
            AddContextComponentDependency(GFContextAction.eLeave,
                                          MenuComponent,
                                          transTask);
        }

        #endregion Private Methods
    }
}
