/*
 * Builds the league leaders screen from MenuContext plus a main-menu transition component and a
 * LeagueLeadersComponent that receives prevContext, a game flow context id, when constructed. The
 * enter pairs link the transition to the menu and the menu to the leaders component. The leave
 * pairs list the leaders component to the menu and the menu to the transition, the reverse of
 * enter.
 */
namespace Game
{
    using GFAsyncLib;
    using GFContextLib;

    public class LeagueLeadersContext : MenuContext
    {
        #region Private Fields

        protected LeagueLeadersComponent _leagueLeadersComponent;

        #endregion

        #region Private Methods

        public LeagueLeadersContext(
                                          GFAsyncTaskMgr aAsyncTaskMgr,
                                          string uiLayerName,
                                          UIScreenID uiScreenId,
                                          GameFlowContextMgr.ContextUid prevContext)
            : base(aAsyncTaskMgr, uiLayerName, uiScreenId)
        {
            var transTask = new TransitionMainMenusComponent();
            AddContextComponent(transTask);

            // Create the context components
            _leagueLeadersComponent = new LeagueLeadersComponent(prevContext);
            // prevContext is used only to construct the component, and this context keeps no copy
            // of it.
            AddContextComponent(_leagueLeadersComponent);

            AddContextComponentDependency(GFContextAction.eEnter,
                                          transTask,
                                          MenuComponent);

            AddContextComponentDependency(GFContextAction.eEnter,
                                          MenuComponent,
                                          _leagueLeadersComponent);

            AddContextComponentDependency(GFContextAction.eLeave,
                                          _leagueLeadersComponent,
                                          MenuComponent);

            // transTask ends the leave chain just as it starts the enter chain.
            AddContextComponentDependency(GFContextAction.eLeave,
                                          MenuComponent,
                                          transTask);
        }

        #endregion Private Methods
    }
}
