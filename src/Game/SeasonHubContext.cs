/*
 * Sets up the season hub menu context from a lobby transition component, the base menu component
 * and a season hub component that is given the previous context uid. The enter dependencies chain
 * lobby transition, menu and hub; the leave dependencies reverse each pair.
 */
using GFContextLib;
using GFAsyncLib;
using GameFramework;
using UnityEngine;

namespace Game
{
    public class SeasonHubContext : MenuContext
    {
        public SeasonHubContext(GFAsyncTaskMgr aAsyncTaskMgr, string uiLayerName, UIScreenID uiScreenId, GameFlowContextMgr.ContextUid prevContext) 
            : base(aAsyncTaskMgr, uiLayerName, uiScreenId)
        {
            TransitionMainMenusComponent lLobbyComponent = new TransitionMainMenusComponent();
            AddContextComponent(lLobbyComponent);

            SeasonHubComponent lSeasonHubCompoenent = new SeasonHubComponent(prevContext);
            AddContextComponent(lSeasonHubCompoenent);

            AddContextComponentDependency(GFContextAction.eEnter, lLobbyComponent, MenuComponent);
            AddContextComponentDependency(GFContextAction.eEnter, MenuComponent, lSeasonHubCompoenent);

            AddContextComponentDependency(GFContextAction.eLeave, lSeasonHubCompoenent, MenuComponent);
            AddContextComponentDependency(GFContextAction.eLeave, MenuComponent, lLobbyComponent);
        }
    }
}
