/*
 * Builds the game options screen as a MenuContext holding one GameOptionsComponent. The
 * constructor adds the component, pairs MenuComponent with it for enter and uses the swapped pair
 * for leave. MenuComponent can be used here because the base constructor has already created it.
 */
namespace Game
{
    using GFAsyncLib;
    using GFContextLib;

    public class GameOptionsContext : MenuContext
    {
        #region Private Fields

        protected GameOptionsComponent _gameOptionsComponent;

        #endregion

        public GameOptionsContext(GFAsyncTaskMgr aAsyncTaskMgr,
                                                 string uiLayerName,
                                                 UIScreenID uiScreenId)
            : base(aAsyncTaskMgr, uiLayerName, uiScreenId)
        {
            // Create the context components
            _gameOptionsComponent = new GameOptionsComponent();
            AddContextComponent(_gameOptionsComponent);

            AddContextComponentDependency(GFContextAction.eEnter,
                                          MenuComponent,
                                          _gameOptionsComponent);

            AddContextComponentDependency(GFContextAction.eLeave,
                                          _gameOptionsComponent,
                                          MenuComponent);
        }
    }
}
