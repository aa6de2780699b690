/*
 * Builds the manage rosters screen from MenuContext plus a main-menu transition component and a
 * ManageRostersComponent built from prevContext and the globalRosterManagementEnabled flag. The
 * enter pairs link the transition to the menu and the menu to the rosters component. The leave
 * pairs list the same links in reverse, so transTask is first on enter and last on leave.
 */
namespace Game
{
    using GFAsyncLib;
    using GFContextLib;

    public class ManageRostersContext : MenuContext
    {
        #region Private Fields

        /// <summary>
        /// This field is protected, so subclasses can reach the rosters component after the
        /// constructor has built it.
        /// </summary>
        protected ManageRostersComponent _manageRostersComponent;

        #endregion

        #region Private Methods

        public ManageRostersContext(
                                          GFAsyncTaskMgr aAsyncTaskMgr,
                                          string uiLayerName,
                                          UIScreenID uiScreenId,
                                          GameFlowContextMgr.ContextUid prevContext,
                                          bool globalRosterManagementEnabled)
            : base(aAsyncTaskMgr, uiLayerName, uiScreenId)
        {
            var transTask = new TransitionMainMenusComponent();
            AddContextComponent(transTask);

            // Create the context components
            _manageRostersComponent = new ManageRostersComponent(prevContext, globalRosterManagementEnabled);
            // Both constructor arguments go only to the component, and the context keeps neither.
            AddContextComponent(_manageRostersComponent);

            AddContextComponentDependency(GFContextAction.eEnter,
                                          transTask,
                                          MenuComponent);

            AddContextComponentDependency(GFContextAction.eEnter,
                                          MenuComponent,
                                          _manageRostersComponent);

            AddContextComponentDependency(GFContextAction.eLeave,
                                          _manageRostersComponent,
                                          MenuComponent);

            AddContextComponentDependency(GFContextAction.eLeave,
                                          MenuComponent,
                                          transTask);
        }

        #endregion Private Methods
    }
}
