/*
 * Registers one uid, eIdleContext = 1, and builds a new IdleContext for it; any other uid yields
 * null.
 */
using UnityEngine;
using GFContextLib;
using GFAsyncLib;

namespace Game
{
    public class IdleContextMgr : GFContextMgr
    {
        public enum ContextUid : uint
        {
            eIdleContext = (uint)0x0001,
        }


        public IdleContextMgr( GFAsyncTaskMgr aAsyncTaskMgr ) : base( aAsyncTaskMgr )
        {

            RegisterContextUid( (uint)ContextUid.eIdleContext, false );

        }

        protected override GFContext CreateContext( uint aContextUid )
        {
            switch( ( ContextUid )aContextUid )
            {
                case ContextUid.eIdleContext:
                    // IdleContext is given only the task manager, with no layer or screen id.
                    return new IdleContext( AsyncTaskMgr );

            }

            return null;
        }
    }
}
