/*
 * Builds the controls screen on top of MenuContext by adding a main-menu transition component and
 * a ControlsComponent created with true. The enter pairs chain the transition component,
 * MenuComponent and the controls component in that argument order. The leave pairs list the same
 * links with each pair swapped, so transTask comes last on leave.
 */
namespace Game
{
    using GFAsyncLib;
    using GFContextLib;

    public class ControlsContext : MenuContext
    {
        #region Private Fields

        protected ControlsComponent _controlsComponent;

        #endregion

        public ControlsContext(GFAsyncTaskMgr aAsyncTaskMgr,
                                       string uiLayerName,
                                       UIScreenID uiScreenId)
            : base(aAsyncTaskMgr, uiLayerName, uiScreenId)
        {
            var transTask =  new TransitionMainMenusComponent();
            AddContextComponent(transTask);

            // Create the context components
            _controlsComponent = new ControlsComponent(true);
            // ControlsComponent gets true here, while ControlsInGameContext passes false and adds
            // no transition component.
            AddContextComponent(_controlsComponent);

            // MenuComponent is already set at this point because the MenuContext base constructor
            // runs before this body.
            AddContextComponentDependency(GFContextAction.eEnter,
                                          transTask,
                                          MenuComponent);

            AddContextComponentDependency(GFContextAction.eEnter,
                                          MenuComponent,
                                          _controlsComponent);

            AddContextComponentDependency(GFContextAction.eLeave,
                                          _controlsComponent,
                                          MenuComponent);

            AddContextComponentDependency(GFContextAction.eLeave,
                                          MenuComponent,
                                          transTask);
        }
    }
}
