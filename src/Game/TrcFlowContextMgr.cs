/*
 * Builds a TrcContext on the "UITRCLayer" layer, the layer LegalScreenContextMgr also uses, for
 * its single uid eTrcContext = 1. Any other uid yields null.
 */
using UnityEngine;
using GFContextLib;
using GFAsyncLib;

namespace Game
{
	public class TrcFlowContextMgr : GFContextMgr
	{
		public enum ContextUid : uint
		{
			eTrcContext = (uint)0x0001,
		}

		private string _uILayerName = "UITRCLayer";

		public TrcFlowContextMgr( GFAsyncTaskMgr aAsyncTaskMgr ) : base( aAsyncTaskMgr )
		{
			RegisterContextUid( ( uint )ContextUid.eTrcContext, false );
		}

		protected override GFContext CreateContext( uint aContextUid )
		{
			switch( ( ContextUid )aContextUid )
			{
			case ContextUid.eTrcContext:
				return new TrcContext( AsyncTaskMgr, _uILayerName, UIScreenID.eTrc );
			}

			return null;
		}
	}
}
