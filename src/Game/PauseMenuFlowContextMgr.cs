/*
 * Builds the pause menu screens, all on the "UIPauseMenuLayer" layer, from six uids numbered 1 to
 * 6. Each call to CreateContext makes a new context, and any uid without a case yields null. One
 * substitution class handles pitcher and batter selection, chosen by a PlayerSubtitutionType. The
 * full substitutions screen receives a uid from this manager's own enum that marks where it was
 * opened from.
 */
using UnityEngine;
using GFContextLib;
using GFAsyncLib;

namespace Game
{
	public class PauseMenuFlowContextMgr : GFContextMgr
	{
		public enum ContextUid : uint
		{
			/// <summary>
			/// The explicit 1 starts the numbering, so ePitcherSelectContext is 2 and
			/// eControlsInGameContext is 6; inserting a member shifts every later value.
			/// </summary>
			ePauseMenuContext = (uint)0x0001,
			ePitcherSelectContext,
			eBatterSelectContext,
			eFullSubstitutionsFromPauseMenuContext,
			eFullSubstitutionsFromQuickSubsContext,
            eControlsInGameContext,
		}

        private string _uILayerName = "UIPauseMenuLayer";

		public PauseMenuFlowContextMgr( GFAsyncTaskMgr aAsyncTaskMgr ) : base( aAsyncTaskMgr )
		{
			RegisterContextUid( (uint)ContextUid.ePauseMenuContext, false );
			RegisterContextUid( (uint)ContextUid.ePitcherSelectContext, false );
			RegisterContextUid( (uint)ContextUid.eBatterSelectContext, false );
			RegisterContextUid( (uint)ContextUid.eFullSubstitutionsFromPauseMenuContext, false );
			RegisterContextUid( (uint)ContextUid.eFullSubstitutionsFromQuickSubsContext, false );
			RegisterContextUid( (uint)ContextUid.eControlsInGameContext, false );
		}

		protected override GFContext CreateContext( uint aContextUid )
		{
			switch( ( ContextUid )aContextUid )
			{
				case ContextUid.ePauseMenuContext:
					return new PauseMenuContext( AsyncTaskMgr, _uILayerName, UIScreenID.ePauseMenu );

				case ContextUid.ePitcherSelectContext:
					// Pitcher and batter selection share the ePlayerSubstitution screen and differ
					// only by the PlayerSubtitutionType argument.
					return new PlayerSubstitutionContext( AsyncTaskMgr, _uILayerName, UIScreenID.ePlayerSubstitution, PlayerSubtitutionType.Pitcher );

				case ContextUid.eBatterSelectContext:
					return new PlayerSubstitutionContext( AsyncTaskMgr, _uILayerName, UIScreenID.ePlayerSubstitution, PlayerSubtitutionType.Batter );

				// Both full substitution uids pass a value from this manager's enum, not from
				// GameFlowContextMgr: ePauseMenuContext for the pause menu entry and
				// ePitcherSelectContext for the quick subs entry.
				case ContextUid.eFullSubstitutionsFromPauseMenuContext:
					return new FullSubstitutionsContext( AsyncTaskMgr, _uILayerName, UIScreenID.eFullSubstitutions, ContextUid.ePauseMenuContext );

				case ContextUid.eFullSubstitutionsFromQuickSubsContext:
					return new FullSubstitutionsContext( AsyncTaskMgr, _uILayerName, UIScreenID.eFullSubstitutions, ContextUid.ePitcherSelectContext );

				case ContextUid.eControlsInGameContext:
					// Uses the same eControls screen id as the main menu ControlsContext, but
					// through the separate ControlsInGameContext class.
					return new ControlsInGameContext( AsyncTaskMgr, _uILayerName, UIScreenID.eControls );
			}

			return null;
		}
	}
}
