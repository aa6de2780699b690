/*
 * Builds the screen size options screen from MenuContext plus a main-menu transition component and
 * an OptionsScreenSizeComponent created with true and nextContext. The enter pairs link the
 * transition to the menu and the menu to the screen size component, and the leave pairs list them
 * in reverse.
 */
namespace Game
{
    using GFAsyncLib;
    using GFContextLib;

    public class OptionsScreenSizeContext : MenuContext
    {
        #region Private Fields

        protected OptionsScreenSizeComponent _OptionsScreenSizeComponent;

        #endregion

        #region Private Methods

        /// <summary>
        /// When nextContext is omitted, the component receives
        /// default(GameFlowContextMgr.ContextUid).
        /// </summary>
        public OptionsScreenSizeContext(GFAsyncTaskMgr aAsyncTaskMgr,
                              string uiLayerName,
                              UIScreenID uiScreenId,
                                            GameFlowContextMgr.ContextUid nextContext = default(GameFlowContextMgr.ContextUid))
            : base(aAsyncTaskMgr, uiLayerName, uiScreenId)
        {
            var transTask = new TransitionMainMenusComponent();
            AddContextComponent(transTask);

            // Create the context components
            _OptionsScreenSizeComponent = new OptionsScreenSizeComponent(true, nextContext);
            // The true argument is fixed here, so every instance builds its component the same way
            // apart from nextContext.
            AddContextComponent(_OptionsScreenSizeComponent);

            AddContextComponentDependency(GFContextAction.eEnter,
                                          transTask,
                                          MenuComponent);

            AddContextComponentDependency(GFContextAction.eEnter,
                                          MenuComponent,
                                          _OptionsScreenSizeComponent);

            AddContextComponentDependency(GFContextAction.eLeave,
                                          _OptionsScreenSizeComponent,
                                          MenuComponent);

            // transTask closes the leave pairs just as it opens the enter pairs.
            AddContextComponentDependency(GFContextAction.eLeave,
                                          MenuComponent,
                                          transTask);
        }

        #endregion Private Methods
    }
}
