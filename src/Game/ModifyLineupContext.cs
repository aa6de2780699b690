/*
 * Builds the lineup editing screen from MenuContext plus a main-menu transition component and a
 * ModifyLineupComponent that receives prevContext, a game flow context id. The enter pairs run
 * from the transition to the menu, then from the menu to the lineup component. The leave pairs run
 * from the lineup component to the menu, then from the menu to the transition, which is the enter
 * list reversed.
 */
namespace Game
{
    using GFAsyncLib;
    using GFContextLib;

    public class ModifyLineupContext : MenuContext
    {
        #region Private Fields

        protected ModifyLineupComponent _modifyLineupComponent;

        #endregion

        #region Private Methods

        public ModifyLineupContext(
                                          GFAsyncTaskMgr aAsyncTaskMgr,
                                          string uiLayerName,
                                          UIScreenID uiScreenId,
                                          GameFlowContextMgr.ContextUid prevContext)
            : base(aAsyncTaskMgr, uiLayerName, uiScreenId)
        {
            var transTask = new TransitionMainMenusComponent();
            AddContextComponent(transTask);

            // Create the context components
            _modifyLineupComponent = new ModifyLineupComponent(prevContext);
            // prevContext is used only to construct the component, and this context stores no copy
            // of it.
            AddContextComponent(_modifyLineupComponent);

            AddContextComponentDependency(GFContextAction.eEnter,
                                          transTask,
                                          MenuComponent);

            AddContextComponentDependency(GFContextAction.eEnter,
                                          MenuComponent,
                                          _modifyLineupComponent);

            AddContextComponentDependency(GFContextAction.eLeave,
                                          _modifyLineupComponent,
                                          MenuComponent);

            // transTask is the second argument of the last leave pair, mirroring its place as the
            // first argument of the first enter pair.
            AddContextComponentDependency(GFContextAction.eLeave,
                                          MenuComponent,
                                          transTask);
        }

        #endregion Private Methods
    }
}
