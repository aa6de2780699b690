/*
 * Sets up the season standings menu context. It adds a lobby transition component and a standings
 * component that receives the previous context uid, alongside the base menu component. The enter
 * dependencies chain lobby transition to menu to standings, and the leave dependencies walk the
 * same pairs backwards.
 */
using GameFramework;
using UnityEngine;
using GFAsyncLib;
using GFContextLib;

namespace Game
{
    public class SeasonStandingContext : MenuContext
    {
        protected SeasonStandingComponent _seasonStandingComponent;        

        public SeasonStandingContext(GFAsyncTaskMgr aAsyncTaskMgr, string uiLayerName, UIScreenID uiScreenId, GameFlowContextMgr.ContextUid prevContext)
            : base(aAsyncTaskMgr, uiLayerName, uiScreenId)
        {
            TransitionMainMenusComponent lLobbyComponent = new TransitionMainMenusComponent();
            AddContextComponent(lLobbyComponent);

            _seasonStandingComponent = new SeasonStandingComponent(prevContext);
            AddContextComponent(_seasonStandingComponent);

            AddContextComponentDependency(GFContextAction.eEnter, lLobbyComponent, MenuComponent);
            AddContextComponentDependency(GFContextAction.eEnter, MenuComponent, _seasonStandingComponent);

            AddContextComponentDependency(GFContextAction.eLeave, _seasonStandingComponent, MenuComponent);
            AddContextComponentDependency(GFContextAction.eLeave, MenuComponent, lLobbyComponent);
        }
    }
}
