/*
 * Builds the in-game controls screen from MenuContext plus one ControlsComponent created with
 * false. For enter, MenuComponent is paired with the controls component, and for leave the pair is
 * swapped.
 */
namespace Game
{
    using GFAsyncLib;
    using GFContextLib;

    public class ControlsInGameContext : MenuContext
    {
        #region Private Fields

        /// <summary>
        /// This field is protected, so subclasses can reach the controls component after
        /// construction.
        /// </summary>
        protected ControlsComponent _controlsComponent;

        #endregion

        public ControlsInGameContext(GFAsyncTaskMgr aAsyncTaskMgr,
                                       string uiLayerName,
                                       UIScreenID uiScreenId)
            : base(aAsyncTaskMgr, uiLayerName, uiScreenId)
        {
            // Create the context components
            _controlsComponent = new ControlsComponent(false);
            AddContextComponent(_controlsComponent);

            AddContextComponentDependency(GFContextAction.eEnter,
                                          MenuComponent,
                                          _controlsComponent);

            AddContextComponentDependency(GFContextAction.eLeave,
                                          _controlsComponent,
                                          MenuComponent);
        }
    }
}
