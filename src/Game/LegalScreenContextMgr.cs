/*
 * Builds a LegalScreenContext on the "UITRCLayer" layer for its single registered uid,
 * eLegalContext = 1. GameFlowContextMgr builds the same class on its menu layer instead. Any other
 * uid yields null.
 */
using UnityEngine;
using GFContextLib;
using GFAsyncLib;

namespace Game
{
	public class LegalScreenContextMgr : GFContextMgr
	{
		public enum ContextUid : uint
		{
			eLegalContext = (uint)0x0001,
		}

        private string _uILayerName = "UITRCLayer";

		public LegalScreenContextMgr( GFAsyncTaskMgr aAsyncTaskMgr ) : base( aAsyncTaskMgr )
		{
			RegisterContextUid( (uint)ContextUid.eLegalContext, false );
		}

		protected override GFContext CreateContext( uint aContextUid )
		{
			switch( ( ContextUid )aContextUid )
			{
				case ContextUid.eLegalContext:
					return new LegalScreenContext( AsyncTaskMgr, _uILayerName, UIScreenID.eLegalScreen);
			}

			return null;
		}
	}
}
