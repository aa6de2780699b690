/*
 * Turns a screen ID into a live UI view object and keeps a static handle to it. A static table
 * maps each ID to a prefab resource name. CreateScreenFromID uses that name to load the prefab
 * from Resources, then builds the view class that matches the ID, giving it the ID, the prefab and
 * the destination GameObject. The new view is stored in that screen's static property before it is
 * returned, so other code can reach it without holding its own reference. DestroyScreenFromID only
 * sets that property back to null. All of this state is static, so every caller in the process
 * shares one slot per screen ID.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace Game
{
    public class UIScreenFactory
    {
        /// <summary>
        /// Maps each screen ID to a prefab name under UIConfig.uiPrefabPath. CreateScreenFromID
        /// refuses any ID missing from this table. Several IDs share one name; for example
        /// eInitialLoading, eLoading and eLoadingMenus all load "M_LoadingPrefab". Entries are
        /// added through the collection initializer, so a repeated key would throw during static
        /// initialization and make the whole class unusable.
        /// </summary>
        static Dictionary<UIScreenID, string> screenInfos = new Dictionary<UIScreenID, string> 
        {
            {UIScreenID.eInitialLoading, "M_LoadingPrefab"},
            {UIScreenID.eMainMenu, "M_MainMenuPrefab"},
            {UIScreenID.eHUD, "M_HUDPrefab"},
            {UIScreenID.eStartMenu, "M_StartMenuPrefab"},
            {UIScreenID.ePostGameStats, "M_PostGameStatsPrefab"},
            {UIScreenID.eLoading, "M_LoadingPrefab"},
            {UIScreenID.eTeamSelection, "M_TeamSelectionPrefab"},
            {UIScreenID.eHomeRunSequence, "HomeRunSequencePrefab"},
			{UIScreenID.eMobileChooseControls, "MobileChooseControlsPrefab"},
			{UIScreenID.eLoadingMenus, "M_LoadingPrefab"},
            {UIScreenID.ePauseMenu, "M_PauseMenuPrefab"},
            {UIScreenID.eOptions, "M_OptionsPrefab"},
            {UIScreenID.ePlayerSubstitution, "M_PlayerSubstitutionPrefab"},
            {UIScreenID.eCalendar, "M_CalendarPrefab"},
            {UIScreenID.eSeasonStanding, "M_SeasonStandingPrefab"},
            {UIScreenID.eSeasonHub, "M_SeasonHubPrefab"},
            {UIScreenID.eLeaderboard, "LeaderboardPrefab"},
            {UIScreenID.eControls, "M_ControlsPrefab"},
			{UIScreenID.eMobileControlsChoice, "MobileControlsChoicePrefab"},
			{UIScreenID.eMobileControlsDetails, "MobileControlsDetailsPrefab"},
			{UIScreenID.eCredits, "CreditsPrefab"},
            {UIScreenID.eGenericPopup, "GenericPopupPrefab"},
            {UIScreenID.eTrc, "TrcPrefab"},
            {UIScreenID.ePostSeason, "M_PostSeasonPrefab"},
            {UIScreenID.eXbla, "M_XblaMainMenuPrefab"},
            {UIScreenID.eLegalScreen, "M_LegalScreenPrefab"},
            {UIScreenID.eModifyLineup, "M_ModifyLineupPrefab"},
            {UIScreenID.ePlayerStats, "M_PlayerStatsPrefab"},
            {UIScreenID.eLeagueLeaders, "M_LeagueLeadersPrefab"},
            {UIScreenID.eChoosePitcher, "M_ChoosePitcherPrefab"},
            {UIScreenID.eManageRosters, "M_ManageRosters"},
            {UIScreenID.eGameOptions, "M_GameOptionsPrefab"},
            {UIScreenID.eFullSubstitutions, "M_FullSubstitutions"},
            {UIScreenID.eManageRosterList, "ManageRosterListPrefab"},
            {UIScreenID.eGameReady, "GameReadyPrefab"},
            {UIScreenID.eRosterCheck, "RosterCheckPrefab"},
            {UIScreenID.eOptionsScreenSize, "M_OptionsScreenSizePrefab"},
        };

        /// <summary>
        /// Like each ...Instance property below, holds the view most recently built by
        /// CreateScreenFromID for its ID. It is null before the first build and again after
        /// DestroyScreenFromID for that ID. The private setter means only those two methods change
        /// it.
        /// </summary>
        public static StartMenuView StartMenuViewInstance
        {
            get; 
            private set;
        }

        public static MainMenuView MainMenuViewInstance
        {
            get;
            private set;
        }

        /// <summary>
        /// The three LoadingView properties are built from the same prefab but are separate slots.
        /// A view for eLoading never replaces or clears the one for eInitialLoading or
        /// eLoadingMenus.
        /// </summary>
        public static LoadingView InitialLoadingViewInstance
        {
            get; 
            private set;
        }

        public static LoadingView LoadingViewInstance
        {
            get; 
            private set;
        }

        public static LoadingView LoadingMenusViewInstance
        {
            get; 
            private set;
        }

        public static TeamSelectionView TeamSelectionViewInstance
        {
            get;
            private set;
        }

        public static SeasonHubView SeasonHubViewInstance
        {
            get;
            private set;
        }

        public static PostSeasonView PostSeasonViewInstance
        {
            get;
            private set;
        }

        public static HUDView HUDMenuViewInstance
        {
            get;
            private set;
        }

		public static HomeRunSequenceView HomeRunSequenceViewInstance
		{
			get;
			private set;
		}

        public static PauseMenuView PauseMenuViewInstance
        {
            get;
            private set;
        }

        public static OptionsView OptionsViewInstance
        {
            get;
            private set;
        }

        public static PlayerSubstitutionView PlayerSubstitutionViewInstance
        {
            get;
            private set;
        }

        public static CalendarView CalendarViewInstance
        {
            get;
            private set;
        }

        public static SeasonStandingView SeasonStandingViewInstance
        {
            get;
            private set;
        }

        public static LeaderboardView LeaderboardViewInstance
        {
            get;
            private set;
        }

        public static ControlsView ControlsViewInstance
        {
            get;
            private set;
        }

        public static CreditsView CreditsViewInstance
        {
            get;
            private set;
        }

        public static GenericPopupView GenericPopupViewInstance
        {
            get;
            private set;
        }

        /// <summary>
        /// Typed as GenericPopupView but filled only for eTrc from "TrcPrefab". It is kept apart
        /// from GenericPopupViewInstance, so one popup of each kind can be held at once.
        /// </summary>
        public static GenericPopupView TrcViewInstance
        {
            get;
            private set;
        }

        public static XblaMainMenuView XblaMainMenuViewInstance
        {
            get;
            private set;
        }

		public static MobileChooseControlsView MobileChooseControlsMenuViewInstance
		{
			get;
			private set;
		}

        public static LegalScreenView LegalScreenViewInstance
        {
            get;
            private set;
        }

        public static ModifyLineupView ModifyLineupViewInstance
        {
            get;
            private set;
        }

        public static PlayerStatsView PlayerStatsViewInstance
        {
            get;
            private set;
        }

        public static LeagueLeadersView LeagueLeadersViewInstance
        {
            get;
            private set;
        }

        public static ChoosePitcherView ChoosePitcherViewInstance
        {
            get;
            private set;
        }

        public static ManageRostersView ManageRostersViewInstance
        {
            get;
            private set;
        }

        public static GameOptionsView GameOptionsViewInstance
        {
            get;
            private set;
        }

        public static FullSubstitutionsView FullSubstitutionsViewInstance
        {
            get;
            private set;
        }

        public static ManageRosterListView ManageRosterListViewInstance
        {
            get;
            private set;
        }

        public static GameReadyView GameReadyViewInstance
        {
            get;
            private set;
        }

        public static PostGameStatsView PostGameStatsViewInstance
        {
            get;
            private set;
        }

        public static OptionsScreenSizeView OptionsScreenSizeViewInstance
        {
            get;
            private set;
        }

        public static RosterCheckView RosterCheckViewInstance
        {
            get;
            private set;
        }

        /// <summary>
        /// Returns the new view, or null when the ID has no table entry or no case in the switch.
        /// Calling it again for the same ID builds a fresh view and overwrites the stored property.
        /// The earlier view loses this class's reference, but nothing here tears it down.
        /// </summary>
        public static UIScreenView CreateScreenFromID(UIScreenID screenId, GameObject destObj)
        {
            // This check guarantees that RetrievePrefab's dictionary indexer below never sees a
            // missing key, which would otherwise throw KeyNotFoundException.
            if (!screenInfos.ContainsKey(screenId))
            {
                return null;
            }

            // The prefab is loaded before the switch, so the load happens for any ID in the table,
            // including one that later falls to default. If Resources finds nothing at the path,
            // screenPrefab is null and is still passed to the view constructor.
            UnityEngine.Object screenPrefab = RetrievePrefab(screenId);
            // Each case writes the matching static property first and then returns that same
            // object, so the stored handle and the returned value are always one instance.
            switch (screenId)
            {
                case UIScreenID.eStartMenu:
                    StartMenuViewInstance = new StartMenuView(screenId, screenPrefab, destObj);
                    return StartMenuViewInstance;
                case UIScreenID.eMainMenu:
                    MainMenuViewInstance = new MainMenuView(screenId, screenPrefab, destObj);
                    return MainMenuViewInstance;
                case UIScreenID.eInitialLoading:
                    // Passing the literal eInitialLoading is the same as passing screenId, because
                    // this case runs only when the two are equal. The same holds for the HUD,
                    // season standing and season hub cases.
                    InitialLoadingViewInstance = new LoadingView(UIScreenID.eInitialLoading, screenPrefab, destObj);
                    return InitialLoadingViewInstance;
                case UIScreenID.eLoading:
                    LoadingViewInstance = new LoadingView(screenId, screenPrefab, destObj);
                    return LoadingViewInstance;
                case UIScreenID.eLoadingMenus:
                    LoadingMenusViewInstance = new LoadingView(screenId, screenPrefab, destObj);
                    return LoadingMenusViewInstance;
                case UIScreenID.eTeamSelection:
                    TeamSelectionViewInstance = new TeamSelectionView(screenId, screenPrefab, destObj);
                    return TeamSelectionViewInstance;
                case UIScreenID.eHUD:
                    HUDMenuViewInstance = new HUDView(UIScreenID.eHUD, screenPrefab, destObj);
                    return HUDMenuViewInstance;
                case UIScreenID.eHomeRunSequence:
                    HomeRunSequenceViewInstance = new HomeRunSequenceView(screenId, screenPrefab, destObj);
                    return HomeRunSequenceViewInstance;
				case UIScreenID.eMobileChooseControls:
					MobileChooseControlsMenuViewInstance = new MobileChooseControlsView(screenId, screenPrefab, destObj);
					return MobileChooseControlsMenuViewInstance;
                case UIScreenID.ePauseMenu:
                    PauseMenuViewInstance = new PauseMenuView(screenId, screenPrefab, destObj);
                    return PauseMenuViewInstance;
                case UIScreenID.eOptions:
                    OptionsViewInstance = new OptionsView(screenId, screenPrefab, destObj);
                    return OptionsViewInstance;
                case UIScreenID.ePlayerSubstitution:
                    PlayerSubstitutionViewInstance = new PlayerSubstitutionView(screenId, screenPrefab, destObj);
                    return PlayerSubstitutionViewInstance;
                case UIScreenID.eCalendar:
                    CalendarViewInstance = new CalendarView(screenId, screenPrefab, destObj);
                    return CalendarViewInstance;
                case UIScreenID.eSeasonStanding:
                    SeasonStandingViewInstance = new SeasonStandingView(UIScreenID.eSeasonStanding, screenPrefab, destObj);
                    return SeasonStandingViewInstance;
                case UIScreenID.eSeasonHub:
                    SeasonHubViewInstance = new SeasonHubView(UIScreenID.eSeasonHub, screenPrefab, destObj);
                    return SeasonHubViewInstance;
                case UIScreenID.eLeaderboard:
                    LeaderboardViewInstance = new LeaderboardView(screenId, screenPrefab, destObj);
                    return LeaderboardViewInstance;
                case UIScreenID.eControls:
                    ControlsViewInstance = new ControlsView(screenId, screenPrefab, destObj);
                    return ControlsViewInstance;
                case UIScreenID.eCredits:
                    CreditsViewInstance = new CreditsView(screenId, screenPrefab, destObj);
                    return CreditsViewInstance;
                case UIScreenID.eGenericPopup:
                    GenericPopupViewInstance = new GenericPopupView(screenId, screenPrefab, destObj);
                    return GenericPopupViewInstance;
                case UIScreenID.eTrc:
                    // Uses the generic popup view class with the eTrc ID and its own prefab. The
                    // result is stored only in TrcViewInstance and leaves GenericPopupViewInstance
                    // unchanged.
                    TrcViewInstance = new GenericPopupView(screenId, screenPrefab, destObj);
                    return TrcViewInstance;
                case UIScreenID.eLegalScreen:
                    LegalScreenViewInstance = new LegalScreenView(screenId, screenPrefab, destObj);
                    return LegalScreenViewInstance;
                case UIScreenID.ePostSeason:
                    PostSeasonViewInstance = new PostSeasonView(screenId, screenPrefab, destObj);
                    return PostSeasonViewInstance;
                case UIScreenID.eXbla:
                    XblaMainMenuViewInstance = new XblaMainMenuView(screenId, screenPrefab, destObj);
                    return XblaMainMenuViewInstance;
                case UIScreenID.eModifyLineup:
                    ModifyLineupViewInstance = new ModifyLineupView(screenId, screenPrefab, destObj);
                    return ModifyLineupViewInstance;
                case UIScreenID.ePlayerStats:
                    PlayerStatsViewInstance = new PlayerStatsView(screenId, screenPrefab, destObj);
                    return PlayerStatsViewInstance;
                case UIScreenID.eLeagueLeaders:
                    LeagueLeadersViewInstance = new LeagueLeadersView(screenId, screenPrefab, destObj);
                    return LeagueLeadersViewInstance;
                case UIScreenID.eChoosePitcher:
                    ChoosePitcherViewInstance = new ChoosePitcherView(screenId, screenPrefab, destObj);
                    return ChoosePitcherViewInstance;
                case UIScreenID.eManageRosters:
                    ManageRostersViewInstance = new ManageRostersView(screenId, screenPrefab, destObj);
                    return ManageRostersViewInstance;
                case UIScreenID.eGameOptions:
                    GameOptionsViewInstance = new GameOptionsView(screenId, screenPrefab, destObj);
                    return GameOptionsViewInstance;
                case UIScreenID.eFullSubstitutions:
                    FullSubstitutionsViewInstance = new FullSubstitutionsView(screenId, screenPrefab, destObj);
                    return FullSubstitutionsViewInstance;
                case UIScreenID.eManageRosterList:
                    ManageRosterListViewInstance = new ManageRosterListView(screenId, screenPrefab, destObj);
                    return ManageRosterListViewInstance;
                case UIScreenID.ePostGameStats:
                    PostGameStatsViewInstance = new PostGameStatsView(screenId, screenPrefab, destObj);
                    return PostGameStatsViewInstance;
                case UIScreenID.eGameReady:
                    GameReadyViewInstance = new GameReadyView(screenId, screenPrefab, destObj);
                    return GameReadyViewInstance;
                case UIScreenID.eOptionsScreenSize:
                    OptionsScreenSizeViewInstance = new OptionsScreenSizeView(screenId, screenPrefab, destObj);
                    return OptionsScreenSizeViewInstance;
                case UIScreenID.eRosterCheck:
                    RosterCheckViewInstance = new RosterCheckView(screenId, screenPrefab, destObj);
                    return RosterCheckViewInstance;
                // Reached by IDs that pass the table check but have no case above. They get null
                // back after their prefab has been loaded, and no property is set.
                default:
                    return null;
            }
        }

        /// <summary>
        /// Clears the static handle for the given ID so the matching ...Instance property reads
        /// null afterwards. It does not touch the view object or its GameObject; freeing those is
        /// left to whoever called CreateScreenFromID. Calling it twice, or for an ID never created,
        /// is harmless because it only writes null.
        /// </summary>
        public static void DestroyScreenFromID(UIScreenID screenId)
        {
            // Each case clears exactly the property its counterpart in CreateScreenFromID assigns.
            // For example, eTrc clears TrcViewInstance and leaves GenericPopupViewInstance set.
            switch (screenId)
            {
                case UIScreenID.eStartMenu:
                    StartMenuViewInstance = null;
                    break;
                case UIScreenID.eMainMenu:
                    MainMenuViewInstance = null;
                    break;
                case UIScreenID.eInitialLoading:
                    InitialLoadingViewInstance = null;
                    break;
                case UIScreenID.eLoading:
                    LoadingViewInstance = null;
                    break;
                case UIScreenID.eLoadingMenus:
                    LoadingMenusViewInstance = null;
                    break;
				case UIScreenID.eMobileChooseControls:
					MobileChooseControlsMenuViewInstance = null;
					break;
                case UIScreenID.eTeamSelection:
                    TeamSelectionViewInstance = null;
                    break;
                case UIScreenID.eHUD:
                    HUDMenuViewInstance = null;
                    break;
                case UIScreenID.eHomeRunSequence:
                    HomeRunSequenceViewInstance = null;
                    break;
                case UIScreenID.ePauseMenu:
                    PauseMenuViewInstance = null;
                    break;
                case UIScreenID.eOptions:
                    OptionsViewInstance = null;
                    break;
                case UIScreenID.ePlayerSubstitution:
                    PlayerSubstitutionViewInstance = null;
                    break;
                case UIScreenID.eCalendar:
                    CalendarViewInstance = null;
                    break;
                case UIScreenID.eSeasonStanding:
                    SeasonStandingViewInstance = null;
                    break;
                case UIScreenID.eSeasonHub:
                    SeasonHubViewInstance = null;
                    break;
                case UIScreenID.eLeaderboard:
                    LeaderboardViewInstance = null;
                    break;
                case UIScreenID.eControls:
                    ControlsViewInstance = null;
                    break;
                case UIScreenID.eCredits:
                    CreditsViewInstance = null;
                    break;
                case UIScreenID.eGenericPopup:
                    GenericPopupViewInstance = null;
                    break;
                case UIScreenID.eTrc:
                    TrcViewInstance = null;
                    break;
                case UIScreenID.eLegalScreen:
                    LegalScreenViewInstance = null;
                    break;
                case UIScreenID.ePostSeason:
                    PostSeasonViewInstance = null;
                    break;
                case UIScreenID.eXbla:
                    XblaMainMenuViewInstance = null;
                    break;
                case UIScreenID.eModifyLineup:
                    ModifyLineupViewInstance = null;
                    break;
                case UIScreenID.ePlayerStats:
                    PlayerStatsViewInstance = null;
                    break;
                case UIScreenID.eLeagueLeaders:
                    LeagueLeadersViewInstance = null;
                    break;
                case UIScreenID.eChoosePitcher:
                    ChoosePitcherViewInstance = null;
                    break;
                case UIScreenID.eManageRosters:
                    ManageRostersViewInstance = null;
                    break;
                case UIScreenID.eGameOptions:
                    GameOptionsViewInstance = null;
                    break;
                case UIScreenID.eFullSubstitutions:
                    FullSubstitutionsViewInstance = null;
                    break;
                case UIScreenID.eManageRosterList:
                    ManageRosterListViewInstance = null;
                    break;
                case UIScreenID.eGameReady:
                    GameReadyViewInstance = null;
                    break;
                case UIScreenID.ePostGameStats:
                    PostGameStatsViewInstance = null;
                    break;
                case UIScreenID.eOptionsScreenSize:
                    OptionsScreenSizeViewInstance = null;
                    break;
                case UIScreenID.eRosterCheck:
                    RosterCheckViewInstance = null;
                    break;
                // IDs without a case fall through with no effect, matching CreateScreenFromID,
                // which never stores a property for them.
                default:
                    break;
            }
        }

        /// <summary>
        /// Resolves an ID to its prefab name through the table and loads that prefab. The lookup
        /// uses the indexer and throws for an unknown ID, so callers must check the table first, as
        /// CreateScreenFromID does.
        /// </summary>
        private static UnityEngine.Object RetrievePrefab(UIScreenID screenId)
        {
            string prefabName = screenInfos[screenId];
            UnityEngine.Object screenPrefab = null;
            // The null assignment above is immediately replaced by the result of LoadPrefab, so
            // the method returns whatever Resources.Load gives, including null.
            screenPrefab = LoadPrefab(prefabName);
            return screenPrefab;
        }

        /// <summary>
        /// Loads a prefab by name from Unity's Resources folders. The full path is the configured
        /// UI prefab folder followed by the name.
        /// </summary>
        private static UnityEngine.Object LoadPrefab(string prefabName)
        {
            // Plain string concatenation adds no separator, so any slash between folder and name
            // has to be part of UIConfig.uiPrefabPath. For example, a path of "UI/" and the name
            // "M_HUDPrefab" give "UI/M_HUDPrefab". Resources.Load returns null rather than
            // throwing when nothing is found at that path.
            return UnityEngine.Resources.Load(UIConfig.uiPrefabPath + prefabName);
        }

        /// <summary>
        /// Builds the tag used for searching by prefixing "UI" with nothing in between; for example
        /// "M_HUDPrefab" becomes "UIM_HUDPrefab".
        /// </summary>
        private static string GetTagFromName(string prefabName)
        {
            return "UI" + prefabName;
        }

        /// <summary>
        /// Looks up an already registered prefab by tag instead of loading it from Resources. The
        /// tag comes from GetTagFromName, and the search goes through the shared PrefabCollection
        /// manager. It returns the first match or null.
        /// </summary>
        private static UnityEngine.Object FindPrefab(string prefabName)
        {
            string prefabTag = GetTagFromName(prefabName);
            // Queries the PrefabCollection instance held by ManagerSingleton for every object
            // carrying the derived tag. The result is a read-only collection, which is only read
            // here.
            System.Collections.ObjectModel.ReadOnlyCollection<UnityEngine.Object> prefabs = ManagerSingleton<PrefabCollection>.Instance.FindAllWithTag(prefabTag);
            UnityEngine.Object returnValue = null;
            // When several objects share the tag, only the one at index 0 is used, so which one
            // wins depends on the order the collection keeps.
            if (prefabs.Count > 0)
            {
                returnValue = prefabs[0];
            }
            else
            {
            }
            // Stays null when the tag matched nothing; the empty else branch changes nothing.
            return returnValue;
        }
    }
}
