/*
 * Builds the pause menu screen as a MenuContext with one PauseMenuComponent, created without
 * arguments. The enter pair links MenuComponent to the pause menu component, and the leave pair
 * swaps the two. It adds no transition component, unlike InGameContext, whose separate
 * PauseComponent is a different type.
 */
namespace Game
{
    using GFAsyncLib;
    using GFContextLib;

    public class PauseMenuContext : MenuContext
    {
        #region Private Fields

        protected PauseMenuComponent _pauseMenuComponent;

        #endregion

        #region Private Methods

        public PauseMenuContext(GFAsyncTaskMgr aAsyncTaskMgr,
                                string uiLayerName,
                                UIScreenID uiScreenId)
            : base(aAsyncTaskMgr, uiLayerName, uiScreenId)
        {
            _pauseMenuComponent = new PauseMenuComponent();
            AddContextComponent(_pauseMenuComponent);

            AddContextComponentDependency(GFContextAction.eEnter,
                                          MenuComponent,
                                          _pauseMenuComponent);

            AddContextComponentDependency(GFContextAction.eLeave,
                                          _pauseMenuComponent,
                                          MenuComponent);
        }

        #endregion Private Methods
    }
}
