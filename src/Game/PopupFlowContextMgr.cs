/*
 * Builds popup contexts on the "UIPopupLayer" layer for four uids numbered 1 to 4. Any other uid,
 * including eNoContext, yields null.
 */
using UnityEngine;
using GFContextLib;
using GFAsyncLib;

namespace Game
{
	public class PopupFlowContextMgr : GFContextMgr
	{
		public enum ContextUid : uint
		{
			/// <summary>
			/// No popup: zero is never registered.
			/// </summary>
			eNoContext = (uint)0x0000,
			eGenericPopupContext = (uint)0x0001,
			eGameOptionsPopupContext,
			ePauseOptionsPopupContext,
			eHomeRunSequencePopupContext,
		}

        private string _uILayerName = "UIPopupLayer";

		public PopupFlowContextMgr( GFAsyncTaskMgr aAsyncTaskMgr ) : base( aAsyncTaskMgr )
		{
			RegisterContextUid( (uint)ContextUid.eGenericPopupContext, false );
			RegisterContextUid( (uint)ContextUid.eGameOptionsPopupContext, false );
			RegisterContextUid( (uint)ContextUid.ePauseOptionsPopupContext, false );
			RegisterContextUid( (uint)ContextUid.eHomeRunSequencePopupContext, false );
		}

		protected override GFContext CreateContext( uint aContextUid )
		{
			switch( ( ContextUid )aContextUid )
			{
				case ContextUid.eGenericPopupContext:
					return new GenericPopupContext( AsyncTaskMgr, _uILayerName, UIScreenID.eGenericPopup );

				// Game options get their own GameOptionsContext and eGameOptions screen, while
				// pause options reuse OptionsContext with PauseMenuOptions.
				case ContextUid.eGameOptionsPopupContext:
					return new GameOptionsContext( AsyncTaskMgr, _uILayerName, UIScreenID.eGameOptions );

				case ContextUid.ePauseOptionsPopupContext:
					return new OptionsContext( AsyncTaskMgr, _uILayerName, UIScreenID.eOptions, OptionsType.PauseMenuOptions );

				// HomeRunSequenceContext is also built by GameFlowContextMgr on the menu layer, so
				// the same class can appear on either layer depending on which manager creates it.
				case ContextUid.eHomeRunSequencePopupContext:
					return new HomeRunSequenceContext( AsyncTaskMgr, _uILayerName, UIScreenID.eHomeRunSequence );
			}

			return null;
		}
	}
}
