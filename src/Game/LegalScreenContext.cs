/*
 * Builds the legal screen as a MenuContext with one LegalScreenComponent, created without
 * arguments and without any transition component. The constructor pairs MenuComponent with the
 * legal component for enter and the legal component with MenuComponent for leave. This is the same
 * two-pair pattern the other single-screen menu contexts use.
 */
namespace Game
{
    using GFAsyncLib;
    using GFContextLib;

    public class LegalScreenContext : MenuContext
    {
        #region Private Fields

        protected LegalScreenComponent _legalScreenComponent;

        #endregion

        #region Private Methods

        public LegalScreenContext(
                                          GFAsyncTaskMgr aAsyncTaskMgr,
                                          string uiLayerName,
                                          UIScreenID uiScreenId)
            : base(aAsyncTaskMgr, uiLayerName, uiScreenId)
        {
            // Create the context components
            _legalScreenComponent = new LegalScreenComponent();
            AddContextComponent(_legalScreenComponent);

            AddContextComponentDependency(GFContextAction.eEnter,
                                          MenuComponent,
                                          _legalScreenComponent);

            AddContextComponentDependency(GFContextAction.eLeave,
                                          _legalScreenComponent,
                                          MenuComponent);
        }

        #endregion Private Methods
    }
}
