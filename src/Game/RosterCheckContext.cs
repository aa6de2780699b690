/*
 * Sets up the roster check menu context from a lobby transition component, the base menu component
 * and a roster check component. The enter dependencies chain lobby transition to menu, and menu to
 * roster check. The leave dependencies use the same pairs in reverse order.
 */
using GameFramework;
using GFAsyncLib;
using GFContextLib;

namespace Game
{
    public class RosterCheckContext : MenuContext
    {
        protected RosterCheckComponent _rosterCheckComponent;

        public RosterCheckContext(GFAsyncTaskMgr aAsyncTaskMgr, string uiLayerName, UIScreenID uiScreenId)
            : base(aAsyncTaskMgr, uiLayerName, uiScreenId)
        {
            TransitionMainMenusComponent lLobbyComponent = new TransitionMainMenusComponent();
            AddContextComponent(lLobbyComponent);

            _rosterCheckComponent = new RosterCheckComponent();
            AddContextComponent(_rosterCheckComponent);

            AddContextComponentDependency(GFContextAction.eEnter, lLobbyComponent, MenuComponent);
            AddContextComponentDependency(GFContextAction.eEnter, MenuComponent, _rosterCheckComponent);

            AddContextComponentDependency(GFContextAction.eLeave, _rosterCheckComponent, MenuComponent);
            AddContextComponentDependency(GFContextAction.eLeave, MenuComponent, lLobbyComponent);
        }

    }
}
