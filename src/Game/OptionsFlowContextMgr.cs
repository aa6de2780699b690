/*
 * Builds an OptionsContext with MainMenuOptions on the "UIPopupLayer" layer for
 * eGeneralOptionsPopupContext = 1. GameFlowContextMgr builds the same options type on its menu
 * layer instead. Any other uid, including eNoContext, yields null.
 */
using UnityEngine;
using GFContextLib;
using GFAsyncLib;

namespace Game
{
	public class OptionsFlowContextMgr : GFContextMgr
	{
		public enum ContextUid : uint
		{
			/// <summary>
			/// No options popup: zero is never registered.
			/// </summary>
			eNoContext = (uint)0x0000,
			eGeneralOptionsPopupContext = (uint)0x0001,
		}

        private string _uILayerName = "UIPopupLayer";

		public OptionsFlowContextMgr( GFAsyncTaskMgr aAsyncTaskMgr ) : base( aAsyncTaskMgr )
		{
			RegisterContextUid( (uint)ContextUid.eGeneralOptionsPopupContext, false );
		}

		protected override GFContext CreateContext( uint aContextUid )
		{
			switch( ( ContextUid )aContextUid )
			{
				case ContextUid.eGeneralOptionsPopupContext:
					return new OptionsContext( AsyncTaskMgr, _uILayerName, UIScreenID.eOptions, OptionsType.MainMenuOptions );
			}

			return null;
		}
	}
}
