/*
 * Builds the full substitutions screen as a MenuContext with one FullSubstitutionsComponent. The
 * prevContext value, a pause menu flow context id, is handed to the component at construction, and
 * this context keeps no copy of it. The enter pair links MenuComponent to the component, and the
 * leave pair swaps the two.
 */
namespace Game
{
    using GFAsyncLib;
    using GFContextLib;

    public class FullSubstitutionsContext : MenuContext
    {
        #region Private Fields

        protected FullSubstitutionsComponent _fullSubstitutionsComponent;

        #endregion

        public FullSubstitutionsContext(
            GFAsyncTaskMgr aAsyncTaskMgr,
            string uiLayerName,
            UIScreenID uiScreenId,
            PauseMenuFlowContextMgr.ContextUid prevContext)
            : base(aAsyncTaskMgr, uiLayerName, uiScreenId)
        {
            // Create the context components
            _fullSubstitutionsComponent = new FullSubstitutionsComponent(prevContext);
            AddContextComponent(_fullSubstitutionsComponent);

            AddContextComponentDependency(GFContextAction.eEnter,
                                          MenuComponent,
                                          _fullSubstitutionsComponent);

            AddContextComponentDependency(GFContextAction.eLeave,
                                          _fullSubstitutionsComponent,
                                          MenuComponent);
        }
    }
}
