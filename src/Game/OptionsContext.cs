/*
 * Builds an options screen as a MenuContext with one OptionsComponent whose options type defaults
 * to MainMenuOptions when the caller passes none. The enter pair links MenuComponent to the
 * options component, and the leave pair swaps them. No transition component is added.
 */
namespace Game
{
    using GFAsyncLib;
    using GFContextLib;

    public class OptionsContext : MenuContext
    {
        #region Private Fields

        /// <summary>
        /// This field is protected, so subclasses can reach the options component.
        /// </summary>
        protected OptionsComponent mOptionsComponent;

        #endregion

        #region Private Methods

        public OptionsContext(GFAsyncTaskMgr aAsyncTaskMgr,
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
