/*
 * Sets up the main menu context from a lobby transition component, the base menu component and a
 * main menu component that is told whether to play the intro animation. The enter dependencies
 * chain lobby transition to menu to main menu, and the leave dependencies reverse each pair.
 */
using GameFramework;
using UnityEngine;
using GFAsyncLib;
using GFContextLib;

namespace Game
{
    public class XblaMainMenuContext : MenuContext
    {
        protected XblaMainMenuComponent _xblaMainMenuComponent;

        public XblaMainMenuContext(GFAsyncTaskMgr aAsyncTaskMgr, string uiLayerName, UIScreenID uiScreenId, bool playIntroAnim)
            : base(aAsyncTaskMgr, uiLayerName, uiScreenId)
        {
            TransitionMainMenusComponent lLobbyComponent = new TransitionMainMenusComponent();
            AddContextComponent(lLobbyComponent);

            _xblaMainMenuComponent = new XblaMainMenuComponent(playIntroAnim);
            AddContextComponent(_xblaMainMenuComponent);

            AddContextComponentDependency(GFContextAction.eEnter, lLobbyComponent, MenuComponent);
            AddContextComponentDependency(GFContextAction.eEnter, MenuComponent, _xblaMainMenuComponent);

            AddContextComponentDependency(GFContextAction.eLeave, _xblaMainMenuComponent, MenuComponent);
            AddContextComponentDependency(GFContextAction.eLeave, MenuComponent, lLobbyComponent);
        }
    }
}
