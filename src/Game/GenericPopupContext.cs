/*
 * Builds a popup screen as a MenuContext with one GenericPopupComponent, which is constructed
 * without arguments. For enter it pairs MenuComponent with the popup component, and for leave it
 * pairs the same two in swapped order, following the pattern of the other single-component menu
 * contexts.
 */
namespace Game
{
    using GFAsyncLib;
    using GFContextLib;

    public class GenericPopupContext : MenuContext
    {
        #region Private Fields

        protected GenericPopupComponent _popupComponent;

        #endregion

        public GenericPopupContext(GFAsyncTaskMgr aAsyncTaskMgr,
                                      string uiLayerName,
                                      UIScreenID uiScreenId)
            : base(aAsyncTaskMgr, uiLayerName, uiScreenId)
        {
            // Create the context components
            _popupComponent = new GenericPopupComponent();
            AddContextComponent(_popupComponent);

            AddContextComponentDependency(GFContextAction.eEnter,
                                          MenuComponent,
                                          _popupComponent);

            AddContextComponentDependency(GFContextAction.eLeave,
                                          _popupComponent,
                                          MenuComponent);
        }
    }
}
