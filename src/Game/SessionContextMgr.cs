/*
 * Keeps the Session given to the constructor and passes that same reference to each SessionContext
 * it creates for eSessionContext = 1. Any other uid yields null.
 */
using UnityEngine;
using GFContextLib;
using GFAsyncLib;

namespace Game
{
	public class SessionContextMgr : GFContextMgr
	{
		public enum ContextUid : uint
		{
			eSessionContext = (uint)0x0001,
		}

		Session _session;

		public SessionContextMgr( GFAsyncTaskMgr asyncTaskMgr, Session session): base(asyncTaskMgr)
		{
			// Assigned before registration, so the field is set before any context can be created
			// from it.
			_session = session;
			RegisterContextUid( (uint)ContextUid.eSessionContext, false );
		}

		protected override GFContext CreateContext( uint aContextUid )
		{
			switch( ( ContextUid )aContextUid )
			{
				case ContextUid.eSessionContext:
					return new SessionContext( AsyncTaskMgr, _session );

			}

			return null;
		}
	}
}
