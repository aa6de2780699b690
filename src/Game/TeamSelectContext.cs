/*
 * Sets up the team select menu context from a lobby transition component, the base menu component
 * and a team select component that receives the previous context uid. The enter dependencies chain
 * lobby transition, menu and team select in that order; the leave dependencies use the same pairs
 * reversed.
 */
using GameFramework;
using UnityEngine;
using GFAsyncLib;
using GFContextLib;

namespace Game
{
    public class TeamSelectContext : MenuContext
    {
        protected TeamSelectComponent _teamSelectComponent;

        public TeamSelectContext(GFAsyncTaskMgr aAsyncTaskMgr, string uiLayerName, UIScreenID uiScreenId, GameFlowContextMgr.ContextUid prevContext)
            : base(aAsyncTaskMgr, uiLayerName, uiScreenId)
        {
            TransitionMainMenusComponent lLobbyComponent = new TransitionMainMenusComponent();
            AddContextComponent(lLobbyComponent);

            _teamSelectComponent = new TeamSelectComponent(prevContext);
            AddContextComponent(_teamSelectComponent);

            AddContextComponentDependency(GFContextAction.eEnter, lLobbyComponent, MenuComponent);
            AddContextComponentDependency(GFContextAction.eEnter, MenuComponent, _teamSelectComponent);

            AddContextComponentDependency(GFContextAction.eLeave, _teamSelectComponent, MenuComponent);
            AddContextComponentDependency(GFContextAction.eLeave, MenuComponent, lLobbyComponent);
        }
    }
}
