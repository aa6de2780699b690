/*
 * Builds the roster list screen from MenuContext plus a main-menu transition component and a
 * ManageRosterListComponent created from nextContext and a ManageRosterListView screen mode. The
 * enter pairs link the transition to the menu and the menu to the list component, and the leave
 * pairs list them reversed. Unlike most sibling contexts, the component field is private, so
 * subclasses cannot reach it.
 */
namespace Game
{
    using GFAsyncLib;
    using GFContextLib;

    public class ManageRosterListContext : MenuContext
    {
        #region Private Fields

        private ManageRosterListComponent _manageRosterListComponent;

        #endregion

        #region Private Methods

        public ManageRosterListContext(GFAsyncTaskMgr aAsyncTaskMgr,
                                      string uiLayerName,
                                      UIScreenID uiScreenId,
                                      GameFlowContextMgr.ContextUid nextContext,
                                       ManageRosterListView.eScreenMode mode)
            : base(aAsyncTaskMgr, uiLayerName, uiScreenId)
        {
            var transTask = new TransitionMainMenusComponent();
            AddContextComponent(transTask);
            // Create the context components
            _manageRosterListComponent = new ManageRosterListComponent(nextContext, mode);
            // nextContext and mode are passed straight to the component and are not kept by the
            // context.
            AddContextComponent(_manageRosterListComponent);

            // transTask opens the enter chain here, and the last leave pair below closes the leave
            // chain with it.
            AddContextComponentDependency(GFContextAction.eEnter, transTask, MenuComponent);

            AddContextComponentDependency(GFContextAction.eEnter,
                                          MenuComponent,
                                          _manageRosterListComponent);

            AddContextComponentDependency(GFContextAction.eLeave,
                                          _manageRosterListComponent,
                                          MenuComponent);

            AddContextComponentDependency(GFContextAction.eLeave,
                                          MenuComponent,
                                          transTask);
        }

        #endregion Private Methods
    }
}
