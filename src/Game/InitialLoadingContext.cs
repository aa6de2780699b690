/*
 * Builds the initial loading screen as a MenuContext holding one InitialLoadingComponent, created
 * without arguments. Unlike the empty LoadingContext, it adds this component, pairs MenuComponent
 * with it for enter and uses the swapped pair for leave. It adds no transition component.
 */
namespace Game
{
    using GFAsyncLib;
    using GFContextLib;

    public class InitialLoadingContext : MenuContext
    {
        #region Private Fields

        protected InitialLoadingComponent _initialLoadingComponent;

        #endregion

        public InitialLoadingContext(GFAsyncTaskMgr aAsyncTaskMgr,
                                             string uiLayerName,
                                             UIScreenID uiScreenId)
            : base(aAsyncTaskMgr, uiLayerName, uiScreenId)
        {
            // Create the context components
            _initialLoadingComponent = new InitialLoadingComponent();
            AddContextComponent(_initialLoadingComponent);

            AddContextComponentDependency(GFContextAction.eEnter,
                                          MenuComponent,
                                          _initialLoadingComponent);

            AddContextComponentDependency(GFContextAction.eLeave,
                                          _initialLoadingComponent,
                                          MenuComponent);
        }
    }
}
