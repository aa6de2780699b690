/*
 * Sets up the menu context built from the base menu component and a TrcComponent, with no lobby
 * transition component. On enter the dependency pairs the menu with the TrcComponent; on leave the
 * same pair is reversed.
 */
using GameFramework;
using UnityEngine;
using GFAsyncLib;
using GFContextLib;

namespace Game
{
    public class TrcContext : MenuContext
    {
        protected TrcComponent _trcComponent;

        public TrcContext(GFAsyncTaskMgr aAsyncTaskMgr, string uiLayerName, UIScreenID uiScreenId)
            : base(aAsyncTaskMgr, uiLayerName, uiScreenId)
        {
            _trcComponent = new TrcComponent();
            AddContextComponent(_trcComponent);

            AddContextComponentDependency(GFContextAction.eEnter, MenuComponent, _trcComponent);
            AddContextComponentDependency(GFContextAction.eLeave, _trcComponent, MenuComponent);
        }
    }
}
