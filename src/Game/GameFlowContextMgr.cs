/*
 * Builds the main menu and game screen contexts on demand from numeric uids. The constructor
 * registers a set of ContextUid values with the GFContextMgr base. CreateContext turns a uid into
 * a new context object bound to a UI layer name and a UIScreenID. Many screens share one context
 * class, and an extra ContextUid argument tells each instance which mode or which other screen it
 * belongs to. PreloadContexts asks the base to load the logos and initial loading contexts up
 * front. Any uid that CreateContext does not handle yields null.
 */
using Facebook.Unity;
using GFAsyncLib;
using GFContextLib;
using UnityEngine;

namespace Game
{
    public class GameFlowContextMgr : GFContextMgr
    {
        /// <summary>
        /// Numeric ids for the main flow screens, cast to uint wherever they meet the base manager.
        /// After eLogosContext = 1 each member is one more than the one before, so
        /// eInitialLoadingContext is 2, eStartMenuContext is 3 and eRosterCheckContext is 73.
        /// Inserting or reordering a member shifts the value of every member after it, while
        /// appending at the end keeps existing values.
        /// </summary>
        public enum ContextUid : uint
        {
            /// <summary>
            /// Zero is never registered and has no case in CreateContext. It is passed as a
            /// ContextUid argument when a context should point at no other context, as
            /// eOptionsScreenSizeContext does.
            /// </summary>
            eNoContext = (uint)0x0000,

            /// <summary>
            /// The explicit 1 starts the implicit numbering that every later member relies on.
            /// </summary>
            eLogosContext = (uint)0x0001,
            eInitialLoadingContext,
            eStartMenuContext,
            eMainMenuContextPlay,
            eMainMenuContextExtras,
            eExhibitionModeContext,
            eSeasonModeContext,
            eNewFranchiseModeContext,
            eContinueFranchiseContext,
            eNewFranchiseContext,
            eRankedModeContext,
            eFriendlyModeContext,
            eStandAlonePostSeasonBracketsContext,
            ePostSeasonBracketsContext,
            eLeaderboardContext,
            eOptionsContext,
            eControlsContext,
            eInGameSetupContext,
            eInGameContext,
            eHomeRunSequenceContext,
            eCalendarContext,
            eFranchiseCalendarContext,
            eSeasonHubContext,
            eSeasonHubNewFranchiseContext,
            eFranchiseSeasonStandingContext,
            eNewsPaperContext,
            eStandAlonePostSeasonModeContext,
            eStandAlonePostSeasonTransitionContext,
            ePostSeasonTransitionContext,
            eFranchisePostSeasonTransitionContext,
            eSeasonTransitionContext,
            eFranchiseSeasonTransitionContext,
            eMobileControlsContext,
            eMobileClassicControlsContext,
            eMobileTouchControlsContext,
            eXblaMainMenuContext,
            eXblaMainMenuFromMainMenuContext,
            eMobileChooseControlsContext,
            eMobileTeamSelectionPart2,
            eLegalScreenContext,
            eExhibitionModifyLineupContext,
            eSeasonModifyLineupContext,
            eStandAlonePostSeasonModifyLineupContext,
            eFranchisePlayerStatsContext,
            eFranchiseLeagueLeadersContext,
            eFranchiseModifyLineupContext,
            eExhibitionChoosePitcherContext,
            eSeasonChoosePitcherContext,
            eStandAlonePostSeasonChoosePitcherContext,
            eFranchiseChoosePitcherContext,
            eFranchiseTeamSelectDisplayContext,
            eStandAlonePostSeasonSelectDisplayContext,
            eSeasonChoosePitcherToModifyLineupContext,
            eStandAlonePostSeasonChoosePitcherToModifyLineupContext,
            eFranchiseChoosePitcherToModifyLineupContext,
            eManageGlobalRostersContext,
            eManageLocalRostersContext,
            eContinueGameTransitionContext,
            eContinueGameSetupContext,
            eManageRosterListSaveContext,
            eManageRosterlistNewFranchiseContext,
            eManageRosterlistNewFranchiseModeContext,
            eManageRosterListPostSeasonRosterSelectContext,
            eManageRosterListLoadDeleteContext,
            eManageRosterListInitialContext,
            ePostGameStatsContext,
            eRankedModifyLineupContext,
            eFriendlyModifyLineupContext,
            eRankedChoosePitcherContext,
            eFriendlyChoosePitcherContext,
            eOptionsScreenSizeContext,
            eOptionsScreenSizeInitialContext,
            eRosterCheckContext, 
		}

        /// <summary>
        /// Layer name handed to nearly every context built here. Only eInGameSetupContext gets a
        /// different layer, the literal "UIPauseMenuLayer", and LogosContext gets no layer at all.
        /// </summary>
        private string UILayerName = "UIMenuLayer0";
		
        /// <summary>
        /// Registers uids with the base using the same false flag for each, so none of them is set
        /// apart by that setting. The registration order does not follow the enum order.
        /// </summary>
        public GameFlowContextMgr( GFAsyncTaskMgr aAsyncTaskMgr ) : base( aAsyncTaskMgr )
        {
            RegisterContextUid( (uint)ContextUid.eLogosContext, false );
            RegisterContextUid( (uint)ContextUid.eInitialLoadingContext, false );
            RegisterContextUid( (uint)ContextUid.eStartMenuContext, false );
            RegisterContextUid( (uint)ContextUid.eMainMenuContextPlay, false );
            RegisterContextUid( (uint)ContextUid.eMainMenuContextExtras, false );
            RegisterContextUid( (uint)ContextUid.eExhibitionModeContext, false );
            RegisterContextUid( (uint)ContextUid.eSeasonModeContext, false );
            RegisterContextUid( (uint)ContextUid.eNewFranchiseModeContext, false );
            RegisterContextUid( (uint)ContextUid.eNewFranchiseContext, false );
            RegisterContextUid( (uint)ContextUid.eRankedModeContext, false );
            RegisterContextUid( (uint)ContextUid.eFriendlyModeContext, false );
            RegisterContextUid( (uint)ContextUid.eOptionsContext, false );
            RegisterContextUid( (uint)ContextUid.eInGameSetupContext, false );
            RegisterContextUid( (uint)ContextUid.eInGameContext, false );
            RegisterContextUid( (uint)ContextUid.eHomeRunSequenceContext, false );
            RegisterContextUid( (uint)ContextUid.eCalendarContext, false );
            RegisterContextUid( (uint)ContextUid.eFranchiseCalendarContext, false );
            RegisterContextUid( (uint)ContextUid.eSeasonHubContext, false );
            RegisterContextUid( (uint)ContextUid.eSeasonHubNewFranchiseContext, false );
            RegisterContextUid( (uint)ContextUid.eFranchiseSeasonStandingContext, false );
            RegisterContextUid( (uint)ContextUid.eNewsPaperContext, false );
            RegisterContextUid( (uint)ContextUid.eLeaderboardContext, false );
            RegisterContextUid( (uint)ContextUid.eControlsContext, false );
            RegisterContextUid( (uint)ContextUid.eStandAlonePostSeasonBracketsContext, false );
            RegisterContextUid( (uint)ContextUid.ePostSeasonBracketsContext, false );
            RegisterContextUid( (uint)ContextUid.eStandAlonePostSeasonModeContext, false );
            RegisterContextUid( (uint)ContextUid.eXblaMainMenuContext, false );
            RegisterContextUid( (uint)ContextUid.eXblaMainMenuFromMainMenuContext, false );
            RegisterContextUid( (uint)ContextUid.eLegalScreenContext, false );
            RegisterContextUid( (uint)ContextUid.eExhibitionModifyLineupContext, false );
            RegisterContextUid( (uint)ContextUid.eSeasonModifyLineupContext, false );
            RegisterContextUid( (uint)ContextUid.eStandAlonePostSeasonModifyLineupContext, false );
            RegisterContextUid( (uint)ContextUid.eFranchisePlayerStatsContext, false );
            RegisterContextUid( (uint)ContextUid.eFranchiseLeagueLeadersContext, false );
            RegisterContextUid( (uint)ContextUid.eFranchiseModifyLineupContext, false );
            RegisterContextUid( (uint)ContextUid.eExhibitionChoosePitcherContext, false );
            RegisterContextUid( (uint)ContextUid.eSeasonChoosePitcherContext, false );
            RegisterContextUid( (uint)ContextUid.eStandAlonePostSeasonChoosePitcherContext, false );
            RegisterContextUid( (uint)ContextUid.eFranchiseChoosePitcherContext, false );
            RegisterContextUid( (uint)ContextUid.eFranchiseTeamSelectDisplayContext, false );
            RegisterContextUid( (uint)ContextUid.eStandAlonePostSeasonSelectDisplayContext, false );
            RegisterContextUid( (uint)ContextUid.eSeasonChoosePitcherToModifyLineupContext, false );
            RegisterContextUid( (uint)ContextUid.eStandAlonePostSeasonChoosePitcherToModifyLineupContext, false );
            RegisterContextUid( (uint)ContextUid.eFranchiseChoosePitcherToModifyLineupContext, false );
            RegisterContextUid( (uint)ContextUid.eManageGlobalRostersContext, false );
            RegisterContextUid( (uint)ContextUid.eManageLocalRostersContext, false );
            RegisterContextUid( (uint)ContextUid.eContinueGameTransitionContext, false);
            RegisterContextUid( (uint)ContextUid.eContinueGameSetupContext, false);
            RegisterContextUid( (uint)ContextUid.eManageRosterListSaveContext, false);
            RegisterContextUid( (uint)ContextUid.eManageRosterlistNewFranchiseContext, false);
            RegisterContextUid( (uint)ContextUid.eManageRosterlistNewFranchiseModeContext, false);
            RegisterContextUid( (uint)ContextUid.eManageRosterListPostSeasonRosterSelectContext, false);
            RegisterContextUid( (uint)ContextUid.eManageRosterListLoadDeleteContext, false);
            RegisterContextUid( (uint)ContextUid.eManageRosterListInitialContext, false);
            RegisterContextUid( (uint)ContextUid.ePostGameStatsContext, false);
            RegisterContextUid( (uint)ContextUid.eRankedModifyLineupContext, false);
            RegisterContextUid( (uint)ContextUid.eFriendlyModifyLineupContext, false);
            RegisterContextUid( (uint)ContextUid.eRankedChoosePitcherContext, false);
            RegisterContextUid( (uint)ContextUid.eFriendlyChoosePitcherContext, false);
            RegisterContextUid( (uint)ContextUid.eOptionsScreenSizeContext, false);
            RegisterContextUid( (uint)ContextUid.eOptionsScreenSizeInitialContext, false);
            RegisterContextUid( (uint)ContextUid.eRosterCheckContext, false);
        }

        /// <summary>
        /// Factory that the base manager calls with a registered uid. Each call builds a new
        /// context object and does not reuse an earlier one. The result for a uid is fixed by its
        /// case: a concrete context class, a layer name, a UIScreenID and, for many classes, a
        /// second ContextUid or a flag that sets the context's role.
        /// </summary>
        protected override GFContext CreateContext( uint aContextUid )
        {
            // Casting the raw uint works for any value, even one with no named member; such a
            // value matches no case and falls through to the null return.
            switch( ( ContextUid )aContextUid )
            {
                // LogosContext receives only the task manager, with no layer or screen id.
                case ContextUid.eLogosContext:
                    return new LogosContext( AsyncTaskMgr );

                case ContextUid.eLegalScreenContext:
                    return new LegalScreenContext( AsyncTaskMgr, UILayerName, UIScreenID.eLegalScreen);

                case ContextUid.eInitialLoadingContext:
                    return new InitialLoadingContext( AsyncTaskMgr, UILayerName, UIScreenID.eInitialLoading );

                case ContextUid.eStartMenuContext:
                    return new StartMenuContext( AsyncTaskMgr, UILayerName, UIScreenID.eStartMenu );

                // Play and Extras share MainMenuContext and the eMainMenu screen and differ only
                // in the final flag: true for Play, false for Extras.
                case ContextUid.eMainMenuContextPlay:
                    return new MainMenuContext( AsyncTaskMgr, UILayerName, UIScreenID.eMainMenu, true );

                case ContextUid.eMainMenuContextExtras:
                    return new MainMenuContext( AsyncTaskMgr, UILayerName, UIScreenID.eMainMenu, false );

                // One TeamSelectContext class serves every mode that starts with team selection.
                // Each case passes its own uid as the final argument, so for example
                // eSeasonModeContext builds a TeamSelectContext that was handed
                // eSeasonModeContext. The two display uids (eFranchiseTeamSelectDisplayContext and
                // eStandAlonePostSeasonSelectDisplayContext) reuse the same class and screen the
                // same way.
                case ContextUid.eExhibitionModeContext:
                    return new TeamSelectContext( AsyncTaskMgr, UILayerName, UIScreenID.eTeamSelection, ContextUid.eExhibitionModeContext);

                case ContextUid.eSeasonModeContext:
                    return new TeamSelectContext( AsyncTaskMgr, UILayerName, UIScreenID.eTeamSelection, ContextUid.eSeasonModeContext);
                
                case ContextUid.eNewFranchiseContext:
                    return new TeamSelectContext( AsyncTaskMgr, UILayerName, UIScreenID.eTeamSelection, ContextUid.eNewFranchiseContext );

                case ContextUid.eFranchiseTeamSelectDisplayContext:
                    return new TeamSelectContext( AsyncTaskMgr, UILayerName, UIScreenID.eTeamSelection, ContextUid.eFranchiseTeamSelectDisplayContext);

                case ContextUid.eStandAlonePostSeasonSelectDisplayContext:
                    return new TeamSelectContext( AsyncTaskMgr, UILayerName, UIScreenID.eTeamSelection, ContextUid.eStandAlonePostSeasonSelectDisplayContext );

                case ContextUid.eRankedModeContext:
                    return new TeamSelectContext( AsyncTaskMgr, UILayerName, UIScreenID.eTeamSelection, ContextUid.eRankedModeContext );

                case ContextUid.eFriendlyModeContext:
                    return new TeamSelectContext( AsyncTaskMgr, UILayerName, UIScreenID.eTeamSelection, ContextUid.eFriendlyModeContext );
                
                case ContextUid.eStandAlonePostSeasonModeContext:
                    return new TeamSelectContext( AsyncTaskMgr, UILayerName, UIScreenID.eTeamSelection, ContextUid.eStandAlonePostSeasonModeContext );

                case ContextUid.eOptionsContext:
                    return new OptionsContext( AsyncTaskMgr, UILayerName, UIScreenID.eOptions, OptionsType.MainMenuOptions );

                case ContextUid.eHomeRunSequenceContext:
                    return new HomeRunSequenceContext( AsyncTaskMgr, UILayerName, UIScreenID.eHomeRunSequence );

                case ContextUid.eInGameSetupContext:
                    // The only case placed on the pause menu layer rather than UILayerName.
                    return new InGameSetupContext( AsyncTaskMgr, "UIPauseMenuLayer", UIScreenID.eGameReady );

                case ContextUid.eInGameContext:
                    return new InGameContext( AsyncTaskMgr, UILayerName, UIScreenID.eHUD );

                case ContextUid.eCalendarContext:
                    return new CalendarContext( AsyncTaskMgr, UILayerName, UIScreenID.eCalendar, ContextUid.eCalendarContext);

                case ContextUid.eFranchiseCalendarContext:
                    return new CalendarContext( AsyncTaskMgr, UILayerName, UIScreenID.eCalendar, ContextUid.eFranchiseCalendarContext);

                // Both hub uids build the same SeasonHubContext and pass the incoming uid back as
                // a ContextUid, so the instance knows which of the two it was created for.
                case ContextUid.eSeasonHubContext:
                case ContextUid.eSeasonHubNewFranchiseContext:
                    return new SeasonHubContext( AsyncTaskMgr, UILayerName, UIScreenID.eSeasonHub, (ContextUid)aContextUid);

                case ContextUid.eFranchiseSeasonStandingContext:
                    return new SeasonStandingContext( AsyncTaskMgr, UILayerName, UIScreenID.eSeasonStanding, ContextUid.eFranchiseSeasonStandingContext);

                case ContextUid.eLeaderboardContext:
                    return new LeaderboardContext( AsyncTaskMgr, UILayerName, UIScreenID.eLeaderboard);

                case ContextUid.eControlsContext:
                    return new ControlsContext( AsyncTaskMgr, UILayerName, UIScreenID.eControls);

                // The bracket uid is not passed on. The standalone brackets get
                // eStandAlonePostSeasonModeContext, and the season brackets get
                // eSeasonModeContext.
                case ContextUid.eStandAlonePostSeasonBracketsContext:
                    return new PostSeasonContext( AsyncTaskMgr, UILayerName, UIScreenID.ePostSeason, ContextUid.eStandAlonePostSeasonModeContext);

                case ContextUid.ePostSeasonBracketsContext:
                    return new PostSeasonContext( AsyncTaskMgr, UILayerName, UIScreenID.ePostSeason, ContextUid.eSeasonModeContext);

                // true for eXblaMainMenuContext, false when reached through
                // eXblaMainMenuFromMainMenuContext; both use the eXbla screen.
                case ContextUid.eXblaMainMenuContext:
                    return new XblaMainMenuContext( AsyncTaskMgr, UILayerName, UIScreenID.eXbla, true);

                case ContextUid.eXblaMainMenuFromMainMenuContext:
                    return new XblaMainMenuContext( AsyncTaskMgr, UILayerName, UIScreenID.eXbla, false);

                // Each ModifyLineupContext receives a ContextUid that is not its own. The per-mode
                // cases pass the matching mode uid; for example eExhibitionModifyLineupContext
                // passes eExhibitionModeContext, and eFranchiseModifyLineupContext passes
                // eNewFranchiseModeContext.
                case ContextUid.eExhibitionModifyLineupContext:
                    return new ModifyLineupContext( AsyncTaskMgr, UILayerName, UIScreenID.eModifyLineup, ContextUid.eExhibitionModeContext);

                case ContextUid.eSeasonModifyLineupContext:
                    return new ModifyLineupContext( AsyncTaskMgr, UILayerName, UIScreenID.eModifyLineup, ContextUid.eSeasonModeContext );

                case ContextUid.eStandAlonePostSeasonModifyLineupContext:
                    return new ModifyLineupContext( AsyncTaskMgr, UILayerName, UIScreenID.eModifyLineup, ContextUid.eStandAlonePostSeasonModeContext );

                case ContextUid.eFranchisePlayerStatsContext:
                    // Player stats and league leaders both receive eSeasonHubContext as their
                    // ContextUid argument.
                    return new PlayerStatsContext( AsyncTaskMgr, UILayerName, UIScreenID.ePlayerStats, ContextUid.eSeasonHubContext);

                case ContextUid.eFranchiseLeagueLeadersContext:
                    return new LeagueLeadersContext( AsyncTaskMgr, UILayerName, UIScreenID.eLeagueLeaders, ContextUid.eSeasonHubContext);

                case ContextUid.eFranchiseModifyLineupContext:
                    return new ModifyLineupContext( AsyncTaskMgr, UILayerName, UIScreenID.eModifyLineup, ContextUid.eNewFranchiseModeContext);

                case ContextUid.eExhibitionChoosePitcherContext:
                    return new ChoosePitcherContext( AsyncTaskMgr, UILayerName, UIScreenID.eChoosePitcher, ContextUid.eExhibitionModeContext);

                case ContextUid.eSeasonChoosePitcherContext:
                    return new ChoosePitcherContext( AsyncTaskMgr, UILayerName, UIScreenID.eChoosePitcher, ContextUid.eSeasonModeContext);

                // Both uids fall into one case and build identical contexts, each given
                // eFranchiseTeamSelectDisplayContext.
                case ContextUid.eStandAlonePostSeasonChoosePitcherContext:
                case ContextUid.eFranchiseChoosePitcherContext:
                    return new ChoosePitcherContext( AsyncTaskMgr, UILayerName, UIScreenID.eChoosePitcher, ContextUid.eFranchiseTeamSelectDisplayContext );

                // The three ChoosePitcherToModifyLineup uids build a ModifyLineupContext that is
                // handed the matching ChoosePitcher uid instead of a mode uid.
                case ContextUid.eSeasonChoosePitcherToModifyLineupContext:
                    return new ModifyLineupContext( AsyncTaskMgr, UILayerName, UIScreenID.eModifyLineup, ContextUid.eSeasonChoosePitcherContext);

                case ContextUid.eStandAlonePostSeasonChoosePitcherToModifyLineupContext:
                    return new ModifyLineupContext( AsyncTaskMgr, UILayerName, UIScreenID.eModifyLineup, ContextUid.eStandAlonePostSeasonChoosePitcherContext);

                case ContextUid.eFranchiseChoosePitcherToModifyLineupContext:
                    return new ModifyLineupContext( AsyncTaskMgr, UILayerName, UIScreenID.eModifyLineup, ContextUid.eFranchiseChoosePitcherContext );
                    
                // Global and local roster screens share ManageRostersContext and
                // eXblaMainMenuContext and differ only by the final flag: true for global, false
                // for local.
                case ContextUid.eManageGlobalRostersContext:
                    return new ManageRostersContext( AsyncTaskMgr, UILayerName, UIScreenID.eManageRosters, ContextUid.eXblaMainMenuContext, true);

                case ContextUid.eManageLocalRostersContext:
                    return new ManageRostersContext( AsyncTaskMgr, UILayerName, UIScreenID.eManageRosters, ContextUid.eXblaMainMenuContext, false);

                // ManageRosterListContext instances differ by a ContextUid and an eScreenMode.
                // Save and InitialRosterCheck pass eXblaMainMenuContext, the two new franchise
                // uids and the post season uid use Select, and LoadDelete passes
                // eManageGlobalRostersContext.
                case ContextUid.eManageRosterListSaveContext:
                    return new ManageRosterListContext( AsyncTaskMgr, UILayerName, UIScreenID.eManageRosterList, ContextUid.eXblaMainMenuContext, ManageRosterListView.eScreenMode.Save);

                // This case and the next build identical contexts: eNewFranchiseContext with
                // Select mode.
                case ContextUid.eManageRosterlistNewFranchiseContext:
                    return new ManageRosterListContext( AsyncTaskMgr, UILayerName, UIScreenID.eManageRosterList, ContextUid.eNewFranchiseContext, ManageRosterListView.eScreenMode.Select);

                case ContextUid.eManageRosterlistNewFranchiseModeContext:
                    return new ManageRosterListContext( AsyncTaskMgr, UILayerName, UIScreenID.eManageRosterList, ContextUid.eNewFranchiseContext, ManageRosterListView.eScreenMode.Select);

                case ContextUid.eManageRosterListPostSeasonRosterSelectContext:
                    return new ManageRosterListContext( AsyncTaskMgr, UILayerName, UIScreenID.eManageRosterList, ContextUid.eStandAlonePostSeasonModeContext, ManageRosterListView.eScreenMode.Select);

                case ContextUid.eManageRosterListLoadDeleteContext:
                    return new ManageRosterListContext( AsyncTaskMgr, UILayerName, UIScreenID.eManageRosterList, ContextUid.eManageGlobalRostersContext, ManageRosterListView.eScreenMode.LoadDelete);

                case ContextUid.eManageRosterListInitialContext:
                    return new ManageRosterListContext( AsyncTaskMgr, UILayerName, UIScreenID.eManageRosterList, ContextUid.eXblaMainMenuContext, ManageRosterListView.eScreenMode.InitialRosterCheck);

                case ContextUid.ePostGameStatsContext:
                    return new PostGameStatsContext( AsyncTaskMgr, UILayerName, UIScreenID.ePostGameStats);

                case ContextUid.eRankedModifyLineupContext:
                    return new ModifyLineupContext( AsyncTaskMgr, UILayerName, UIScreenID.eModifyLineup, ContextUid.eRankedModeContext);

                case ContextUid.eFriendlyModifyLineupContext:
                    return new ModifyLineupContext( AsyncTaskMgr, UILayerName, UIScreenID.eModifyLineup, ContextUid.eFriendlyModeContext);

                case ContextUid.eRankedChoosePitcherContext:
                    return new ChoosePitcherContext( AsyncTaskMgr, UILayerName, UIScreenID.eChoosePitcher, ContextUid.eRankedModeContext);

                case ContextUid.eFriendlyChoosePitcherContext:
                    return new ChoosePitcherContext( AsyncTaskMgr, UILayerName, UIScreenID.eChoosePitcher, ContextUid.eFriendlyModeContext);

                // The plain screen size uid passes eNoContext, while the initial variant passes
                // eRosterCheckContext; both show eOptionsScreenSize.
                case ContextUid.eOptionsScreenSizeContext:
                    return new OptionsScreenSizeContext( AsyncTaskMgr, UILayerName, UIScreenID.eOptionsScreenSize , ContextUid.eNoContext );

                case ContextUid.eOptionsScreenSizeInitialContext:
                    return new OptionsScreenSizeContext( AsyncTaskMgr, UILayerName, UIScreenID.eOptionsScreenSize , ContextUid.eRosterCheckContext );

                case ContextUid.eRosterCheckContext:
                    return new RosterCheckContext( AsyncTaskMgr, UILayerName, UIScreenID.eRosterCheck );
            }

            // Reached for any uid without a case, including eNoContext and values outside the
            // enum.
            return null;
        }

        /// <summary>
        /// Loads the logos context and then the initial loading context through the base
        /// LoadContext, in that order, before anything requests them.
        /// </summary>
        public void PreloadContexts()
        {
            LoadContext(( uint )ContextUid.eLogosContext );
            LoadContext( ( uint )ContextUid.eInitialLoadingContext );
        }
    }
}
