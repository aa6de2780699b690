/*
 * Builds the main menu screen from MenuContext plus a main-menu transition component and a
 * MainMenuComponent that receives the showPlayMenu flag. The enter pairs chain the transition, the
 * menu and the main menu component in that argument order. The leave pairs list the same links
 * reversed and end with the transition component.
 */
namespace Game
{
    using GFAsyncLib;
    using GFContextLib;

    public class MainMenuContext : MenuContext
    {
        #region Private Fields

        protected MainMenuComponent _mainMenuComponent;

        #endregion

        #region Private Methods

        public MainMenuContext(GFAsyncTaskMgr aAsyncTaskMgr,
                               string uiLayerName,
                               UIScreenID uiScreenId,
                               bool showPlayMenu)
            : base(aAsyncTaskMgr, uiLayerName, uiScreenId)
        {            
            var transTask = new TransitionMainMenusComponent();
            AddContextComponent(transTask);

            // Create the context components
            _mainMenuComponent = new MainMenuComponent(showPlayMenu);
            // showPlayMenu reaches only the component, and the context keeps no copy of the flag.
            AddContextComponent(_mainMenuComponent);

            AddContextComponentDependency(GFContextAction.eEnter,
                                          transTask,
                                          MenuComponent);

            AddContextComponentDependency(GFContextAction.eEnter,
                                          MenuComponent,
                                          _mainMenuComponent);

            AddContextComponentDependency(GFContextAction.eLeave,
                                          _mainMenuComponent,
                                          MenuComponent);

            // Leave closes with the transition component, mirroring its first place on enter.
            AddContextComponentDependency(GFContextAction.eLeave,
                                          MenuComponent,
                                          transTask);
        }

        #endregion Private Methods
    }
}
