/*
 * Sets up the post-season menu context with three components: a lobby transition component, the
 * base menu component and a post-season component built with the previous context uid. The enter
 * dependencies chain lobby transition to menu, and menu to post-season. The leave dependencies
 * list the same pairs in reverse.
 */
using GameFramework;
using UnityEngine;
using GFAsyncLib;
using GFContextLib;

namespace Game
{
    public class PostSeasonContext : MenuContext
    {
        protected PostSeasonComponent _postSeasonComponent;
        private string UILayerName;
        private UIScreenID uIScreenID;
        private GameFlowContextMgr.ContextUid contextUid; 
        public PostSeasonContext(GFAsyncTaskMgr aAsyncTaskMgr, string uiLayerName, UIScreenID uiScreenId, GameFlowContextMgr.ContextUid previousContext)
            : base(aAsyncTaskMgr, uiLayerName, uiScreenId)
        {
            TransitionMainMenusComponent lLobbyComponent = new TransitionMainMenusComponent(); 
            AddContextComponent(lLobbyComponent);

            _postSeasonComponent = new PostSeasonComponent(previousContext);
            AddContextComponent(_postSeasonComponent);

            AddContextComponentDependency(GFContextAction.eEnter, lLobbyComponent, MenuComponent);
            AddContextComponentDependency(GFContextAction.eEnter, MenuComponent, _postSeasonComponent);

            AddContextComponentDependency(GFContextAction.eLeave, _postSeasonComponent, MenuComponent);
            AddContextComponentDependency(GFContextAction.eLeave, MenuComponent, lLobbyComponent);
        }
    }
}
