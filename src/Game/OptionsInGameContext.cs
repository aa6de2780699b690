/*
 * Holds one OptionsComponent on top of MenuContext and builds it exactly as OptionsContext does.
 * optionsType defaults to MainMenuOptions when omitted, MenuComponent is paired with the component
 * for enter, and the pair is swapped for leave. No transition component is added, and the class
 * adds no members beyond its protected field.
 */
namespace Game
{
    using GFAsyncLib;
    using GFContextLib;

    public class OptionsInGameContext : MenuContext
    {
        #region Private Fields

        protected OptionsComponent mOptionsComponent;

        #endregion

        #region Private Methods

        public OptionsInGameContext(GFAsyncTaskMgr aAsyncTaskMgr,
                                     string uiLayerName,
                                     UIScreenID uiScreenId, OptionsType optionsType = OptionsType.MainMenuOptions)
            : base(aAsyncTaskMgr, uiLayerName, uiScreenId)
        {
            mOptionsComponent = new OptionsComponent(optionsType);
            AddContextComponent(mOptionsComponent);

            AddContextComponentDependency(GFContextAction.eEnter,
                                          MenuComponent,
                                          mOptionsComponent);

            AddContextComponentDependency(GFContextAction.eLeave,
                                          mOptionsComponent,
                                          MenuComponent);
        }

        #endregion Private Methods
    }
}
