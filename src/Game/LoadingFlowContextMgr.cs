/*
 * Builds loading screen contexts for two uids: eInGameLoadingContext = 1 and
 * eMainMenusLoadingContext = 2. Both use the same LoadingContext class on the "UIPopupLayer" layer
 * and differ only by screen id. Any other uid yields null.
 */
using UnityEngine;
using GFContextLib;
using GFAsyncLib;

namespace Game
{
    public class LoadingFlowContextMgr : GFContextMgr
    {
        public enum ContextUid : uint
        {
            eInGameLoadingContext = ( uint )0x0001,
            eMainMenusLoadingContext,
        }

        private string _uILayerName = "UIPopupLayer";

        public LoadingFlowContextMgr( GFAsyncTaskMgr aAsyncTaskMgr ) : base( aAsyncTaskMgr )
        {
            RegisterContextUid( ( uint )ContextUid.eInGameLoadingContext, false );
            RegisterContextUid( ( uint )ContextUid.eMainMenusLoadingContext, false );
        }

        protected override GFContext CreateContext( uint aContextUid )
        {
            switch( ( ContextUid )aContextUid )
            {
                // Menu loading maps to eLoadingMenus and in-game loading maps to eLoading. The
                // case order is independent of the enum order.
                case ContextUid.eMainMenusLoadingContext:
                    return new LoadingContext( AsyncTaskMgr, _uILayerName, UIScreenID.eLoadingMenus );

                case ContextUid.eInGameLoadingContext:
                    return new LoadingContext( AsyncTaskMgr, _uILayerName, UIScreenID.eLoading );

            }

            return null;
        }
    }
}
