/*
 * Builds the context that prepares a match before play. After the in-game transition and the menu,
 * it chains GameReadyComponent, GameInitializationComponent and a TransitToComponent targeting
 * eInGameContext with false. The enter pairs form one line from the transition component through
 * the menu to the transit component. The leave pairs cover only mGameReady with the menu and the
 * menu with the transition component, each swapped from its enter order.
 */
using GFAsyncLib;
using GFContextLib;

namespace Game
{
    public class InGameSetupContext : MenuContext
    {
        private GameReadyComponent mGameReady;
        private GameInitializationComponent mGameInitializationComponent;
        /// <summary>
        /// This component is created with eInGameContext, so the last enter step names the in-game
        /// context as its target.
        /// </summary>
        private TransitToComponent mSwitchToNextContext;

        public InGameSetupContext(GFAsyncTaskMgr aAsyncTaskMgr,
                                     string uiLayerName,
                                     UIScreenID uiScreenId)
            : base(aAsyncTaskMgr, uiLayerName, uiScreenId)
        {
            // Create the subcontext of task
            TransitionInGameComponent transitionComponent = new TransitionInGameComponent();
            AddContextComponent(transitionComponent);

            mGameReady = new GameReadyComponent();
            AddContextComponent(mGameReady);

            mGameInitializationComponent = new GameInitializationComponent();
            AddContextComponent(mGameInitializationComponent);

            mSwitchToNextContext = new TransitToComponent(GameFlowContextMgr.ContextUid.eInGameContext, false);
            AddContextComponent(mSwitchToNextContext);

            // Version with loading menu first
            AddContextComponentDependency(GFContextAction.eEnter,
                                          transitionComponent,
                                          MenuComponent);

            AddContextComponentDependency(GFContextAction.eEnter,
                                          MenuComponent,
                                          mGameReady);

            if (mGameInitializationComponent == null)
            {
                AddContextComponentDependency(GFContextAction.eEnter,
                                              mGameReady,
                                              mSwitchToNextContext);
            }
            else
            {
                // When an initialization component is present, it sits between mGameReady and the
                // transit component, so the transit component is paired only with initialization.
                AddContextComponentDependency(GFContextAction.eEnter,
                                              mGameReady,
                                              mGameInitializationComponent);

                AddContextComponentDependency(GFContextAction.eEnter,
                                              mGameInitializationComponent,
                                              mSwitchToNextContext);
            }

            // These leave pairs list the first two enter links in swapped order.
            AddContextComponentDependency(GFContextAction.eLeave,
                                          mGameReady,
                                          MenuComponent);

            AddContextComponentDependency(GFContextAction.eLeave,
                                          MenuComponent,
                                          transitionComponent);
        }
    }
}
