/*
 * Builds the in-game context by adding a TransitionInGameComponent, a HUD, a pause component and
 * an InGameComponent on top of MenuContext. For enter, the transition component is the first
 * argument in its pairs with the menu, in-game and pause components, and MenuComponent is paired
 * with the HUD. The leave pairs swap each of these, so the transition component is the second
 * argument in every leave pair that involves it. The HUD and pause components are also kept in
 * protected properties that subclasses can use.
 */
namespace Game
{
    using GFAsyncLib;
    using GFContextLib;

    public class InGameContext : MenuContext
    {
        #region Private Methods

        public InGameContext(GFAsyncTaskMgr aAsyncTaskMgr,
                                     string uiLayerName,
                                     UIScreenID uiScreenId)
            : base(aAsyncTaskMgr, uiLayerName, uiScreenId)
        {
            // Create the subcontext of task
            TransitionInGameComponent transitionComponent = new TransitionInGameComponent();
            AddContextComponent(transitionComponent);

            // HUDComponent and PauseComponent are assigned through their protected setters, while
            // the transition and in-game components stay only in locals after construction.
            HUDComponent = new HUDComponent();
            AddContextComponent(HUDComponent);

            PauseComponent = new PauseComponent();
            AddContextComponent(PauseComponent);

            InGameComponent inGameComponent = new InGameComponent();
            AddContextComponent(inGameComponent);

            // Version with loading menu first
            AddContextComponentDependency(GFContextAction.eEnter,
                                          transitionComponent,
                                          MenuComponent);

            AddContextComponentDependency(GFContextAction.eEnter,
                                          transitionComponent,
                                          inGameComponent);

            AddContextComponentDependency(GFContextAction.eEnter,
                                          transitionComponent,
                                          PauseComponent);

            // The HUD is linked to MenuComponent rather than to the transition component, so on
            // enter its only direct pair is with the menu.
            AddContextComponentDependency(GFContextAction.eEnter,
                                          MenuComponent,
                                          HUDComponent);

            AddContextComponentDependency(GFContextAction.eLeave,
                                          HUDComponent,
                                          MenuComponent);

            AddContextComponentDependency(GFContextAction.eLeave,
                                          inGameComponent,
                                          transitionComponent);

            AddContextComponentDependency(GFContextAction.eLeave,
                                          PauseComponent,
                                          transitionComponent);

            AddContextComponentDependency(GFContextAction.eLeave,
                                          MenuComponent,
                                          transitionComponent);
        }

        #endregion Private Methods

        #region Properties

        protected HUDComponent HUDComponent { get; set; }

        protected PauseComponent PauseComponent { get; set; }

        #endregion Properties
    }
}
