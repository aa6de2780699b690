/*
 * Sets up the start menu context from a lobby transition component, the base menu component and a
 * start menu component. The enter dependencies run from lobby transition to menu to start menu,
 * and the leave dependencies reverse that chain. When a start is selected, the idle context
 * manager is asked to end its context, whatever value the callback receives.
 */
using GameFramework;
using UnityEngine;
using GFAsyncLib;
using GFContextLib;

namespace Game
{
    public class StartMenuContext : MenuContext
    {
        protected StartMenuComponent _startMenuComponent;        

        public StartMenuContext(GFAsyncTaskMgr aAsyncTaskMgr, string uiLayerName, UIScreenID uiScreenId)
            : base(aAsyncTaskMgr, uiLayerName, uiScreenId)
        {
            TransitionMainMenusComponent lLobbyComponent = new TransitionMainMenusComponent();
            AddContextComponent(lLobbyComponent);

            _startMenuComponent = new StartMenuComponent(OnStartSelected);
            AddContextComponent(_startMenuComponent);

            AddContextComponentDependency(GFContextAction.eEnter, lLobbyComponent, MenuComponent);
            AddContextComponentDependency(GFContextAction.eEnter, MenuComponent, _startMenuComponent);

            AddContextComponentDependency(GFContextAction.eLeave, _startMenuComponent, MenuComponent);
            AddContextComponentDependency(GFContextAction.eLeave, MenuComponent, lLobbyComponent);
        }

        private void OnStartSelected(bool started)
        {
            ContextSystem.GetContextMgr<IdleContextMgr>().RequestContextEnd();
        }
    }
}
