/*
 * Declares the enumerations shared across the Game namespace: fielding positions and bases, catch,
 * throw, tag and hit classifications, AI difficulty tuning keys, match and animation states, UI
 * event and screen identifiers, roster, season and postseason settings, and player appearance
 * options. Nothing here runs; other code gives these values meaning. Two conventions recur: a None
 * member set to -1 so the first real member is 0, and a trailing Count member whose value equals
 * the number of real members before it. Most values are implicit and positional, so inserting or
 * reordering a member renumbers everything after it, including any Count.
 */
using System;

namespace Game
{
    /// <summary>
    /// With None at -1, a default-initialized eHandedness field is Left (0), not None, because enum
    /// defaults are 0; code that needs an unset value must assign None explicitly. The same holds
    /// for every enum here that puts None at -1.
    /// </summary>
    public enum eHandedness
    {
        None = -1,
        Left,
        Right,
        Switch,
    }

    /// <summary>
    /// Count equals 4, the number of arm slots declared before it.
    /// </summary>
    public enum ePitchingArmSlot
    {
        Overhand,
        ThreeQuarter,
        Sidearm,
        Asian,
        Count,
    }

    /// <summary>
    /// Unlike the -1 convention, None is 0 here, so a default-initialized role is None.
    /// </summary>
    public enum eRole
    {
        None,
        Cover,
        Cutoff,
        Support,
        BaseBackup,
        MoveToBase,
        ChaseBall,
    }

    /// <summary>
    /// SlowUp through Overrun run 0 to 4, and Count is 5.
    /// </summary>
    public enum eApproachType
    {
        None = -1,
        SlowUp,
        StretchStep,
        Dive,
        Slide,
        Overrun,
        Count,
    }

    /// <summary>
    /// Values rise with the names, so Low (0) &lt; Medium (1) &lt; High (2) compares as expected,
    /// with None (-1) below all of them.
    /// </summary>
    public enum eApproachUrgency
    {
        None = -1,
        Low,
        Medium,
        High,
        Count,
    }

    /// <summary>
    /// Left, Middle and Right run 0 to 2; eThrowArea lists its columns in the opposite order, Right
    /// before Left, so the two cannot be mapped onto each other by value alone.
    /// </summary>
    public enum eCatchSide
    {
        None = -1,
        Left,
        Middle,
        Right,
        Count,
    }

    /// <summary>
    /// Six heights from Ground (0) to Jump (5); Count is 6.
    /// </summary>
    public enum eCatchHeight
    {
        None = -1,
        Ground,
        Low,
        Medium,
        High,
        Reaching,
        Jump,
        Count,
    }

    /// <summary>
    /// Values rise with pace, from Stand (0) to Run (3); Count is 4.
    /// </summary>
    public enum eCatchRunSpeed
    {
        None = -1,
        Stand,
        Walk,
        Jog,
        Run,
        Count,
    }

    /// <summary>
    /// Seven catch types run 0 to 6, and Count is 7.
    /// </summary>
    public enum eCatchType
    {
        None = -1,
        General,
        Reaching,
        Diving,
        Jumping,
        Chasing,
        Comebacker,
        Fake,
        Count,
    }

    public enum eCatchZoneType
    {
        None = -1,
        Dive,
        Normal,
        Jump,
        Count,
    }

    /// <summary>
    /// There is no -1 sentinel: None is 3, sitting between DivisionOrWildCard and Eliminated, and
    /// the default value 0 is Division, so an uninitialized status reads as a division clinch
    /// rather than None.
    /// </summary>
    public enum eClinchingStatus
    {
        Division,
        WildCard,
        DivisionOrWildCard,
        None,
        Eliminated,
    }

    public enum eCoverType
    {
        None = -1,
        Closest,
        Furtest,
        OnBase,
        Tagging,
    }

    public enum eCutsceneEvent
    {
        None,
        HomeRun,
    }

    public enum eDeadBallType
    {
        None = -1,
        Foul,
        HomeRun,
        GroundRuleDouble,
        HitByPitch,
    }

    /// <summary>
    /// East, Central and West are 0 to 2 and NormalDivisionCount is 3; AllStar is explicitly set to
    /// 3 as well, so it compares equal to NormalDivisionCount, and a switch cannot carry case
    /// labels for both names.
    /// </summary>
    public enum eDivision
    {
        None = -1,
        East,
        Central,
        West,
        NormalDivisionCount,
        AllStar = 3,
    }

    /// <summary>
    /// Nine fielding positions, ke_Pitcher (0) through ke_RightField (8), with ke_Count at 9;
    /// eOffensePosition and the first nine members of eRBITeamPosition follow the same order and
    /// values.
    /// </summary>
    public enum eDefensePosition
    {
        ke_None = -1,
        ke_Pitcher,
        ke_Catcher,
        ke_FirstBase,
        ke_SecondBase,
        ke_ThirdBase,
        ke_Shortstop,
        ke_LeftField,
        ke_CenterField,
        ke_RightField,
        ke_Count,
    }

    /// <summary>
    /// None is 0 here, followed by Primary and Secondary, so Count is 3 and includes None in its
    /// tally.
    /// </summary>
    public enum eDefensePositionHistory
    {
        None,
        Primary,
        Secondary,
        Count,
    }

    /// <summary>
    /// Unknown is 0, so a default value names neither controller.
    /// </summary>
    public enum eDefensiveAnimationControllers
    {
        Unknown,
        PlayerController_Defense_LH,
        PlayerController_Defense_RH,
    }

    /// <summary>
    /// Keys for difficulty tuning values: eNone is -1 and the 37 constants run from 0
    /// (eGlobalAiFieldingReactionDelayFactor) to 36 (eDoubleCurveChance). There is no Count member,
    /// so the size 37 is not available as a named value, and inserting a key mid-list shifts the
    /// value of every key after it.
    /// </summary>
    public enum eDifficultyConstantType
    {
        eNone = -1,
        eGlobalAiFieldingReactionDelayFactor,
        eGlobalAiDivingCatchFactor,
        eGlobalAiFieldingSpeedFactor,
        eGlobalAiThrowingSpeedFactor,
        eGlobalAiBaserunningSpeedFactor,
        eRunnerOnHitReactionDelay,
        eAdvancePlaySafeLimit,
        eAdvancePlayOutLimit,
        eClosePlaySafeLimit,
        eClosePlayOutLimit,
        eTurnAroundDelay,
        eOutOpportunityThrowToHomeCloseSafeTime,
        eOutOpportunityThrowToHomeCloseOutTime,
        eChanceOfThrowingToHomeOnCloseCalls,
        ePriorityToProtectHomePlateForThisManyLastInnings,
        eGlobalStealFrequency,
        eGlobalAiZoneFactor,
        eGlobalAiZSwingFactor,
        eGlobalAiOSwingFactor,
        eGlobalAiSpeedOffBatFactor,
        ePositioningOffsetStandardDeviation,
        eSwingTimingOffsetStandardDeviation,
        eRunnerStealJumpTimeQuickFactor,
        eRunnerStealJumpTimeSlowFactor,
        ePitcherReactionDelay,
        ePitchToOppositeSidePourcentage,
        ePitchGlobalHardPourcentage,
        ePitcherStatsDividerToGetPourcentage,
        eBattingSweetspotModifier,
        ePitchingCurveMin,
        ePitchingCurveMax,
        ePitchingSpeedMin,
        ePitchingSpeedMax,
        ePitchingDropChance,
        eThrowAccuracy,
        eSwingGoodHitWindowTiming,
        eDoubleCurveChance,
    }

    /// <summary>
    /// Matches the first five members of eHitType value for value (SlowGroundBall 0 through
    /// Popup/PopUp 4) but has no None and no Bunt, so Count is 5 here against 6 in eHitType.
    /// </summary>
    public enum eExportedHitTypes
    {
        SlowGroundBall,
        FastGroundBall,
        LineDrive,
        FlyBall,
        Popup,
        Count,
    }

    public enum eBaseLine
    {
        None = -1,
        FirstBase,
        ThirdBase,
    }

    public enum eBaseRunningType
    {
        Smart,
        Classic,
    }

    /// <summary>
    /// ke_FirstBase (0) to ke_HomePlate (3), with ke_Count at 4; eThrowLocation reuses these four
    /// values before adding its own targets.
    /// </summary>
    public enum eBaseType
    {
        ke_None = -1,
        ke_FirstBase,
        ke_SecondBase,
        ke_ThirdBase,
        ke_HomePlate,
        ke_Count,
    }

    /// <summary>
    /// None is 0, so a default game mode is None.
    /// </summary>
    public enum eGameMode
    {
        None,
        Exhibition,
        Franchise,
        Postseason,
        Ranked,
        Friendly,
        Demo,
    }

    /// <summary>
    /// Bunt (5) follows the five values shared with eExportedHitTypes, and Count is 6.
    /// </summary>
    public enum eHitType
    {
        None = -1,
        SlowGroundBall,
        FastGroundBall,
        LineDrive,
        FlyBall,
        PopUp,
        Bunt,
        Count,
    }

    public enum eTagType
    {
        None = -1,
        Standing,
        Running,
        Absorb,
        Jogging,
        Count,
    }

    /// <summary>
    /// Only two heights, Low (0) and Medium (1), so Count is 2; eBattingHeight runs the other way,
    /// starting from High.
    /// </summary>
    public enum eTagHeight
    {
        None = -1,
        Low,
        Medium,
        Count,
    }

    /// <summary>
    /// Twelve areas laid out as four rows (Head, Chest, Thigh, Ground) by three columns (Right,
    /// Center, Left), so value = row * 3 + column. For example ChestLeft is row 1, column 2: 1 * 3
    /// + 2 = 5. Count is 12.
    /// </summary>
    public enum eThrowArea
    {
        None = -1,
        HeadRight,
        HeadCenter,
        HeadLeft,
        ChestRight,
        ChestCenter,
        ChestLeft,
        ThighRight,
        ThighCenter,
        ThighLeft,
        GroundRight,
        GroundCenter,
        GroundLeft,
        Count,
    }

    /// <summary>
    /// The first four values equal those of eBaseType (ke_FirstBase 0 to ke_HomePlate 3); ke_Cutoff
    /// is 4, ke_PitchOut is 5, and the terminator, spelled ke_count, is 6.
    /// </summary>
    public enum eThrowLocation
    {
        ke_None = -1,
        ke_FirstBase,
        ke_SecondBase,
        ke_ThirdBase,
        ke_HomePlate,
        ke_Cutoff,
        ke_PitchOut,
        ke_count,
    }

    /// <summary>
    /// None is 0 here rather than -1, so a default throw type is None.
    /// </summary>
    public enum eThrowType
    {
        None,
        OutAttempt,
        FastOutAttempt,
        PickOff,
        RunDownAttempt,
        FakeThrow,
    }

    /// <summary>
    /// Count is 5, one past Fair (4).
    /// </summary>
    public enum eUmpireCall
    {
        None = -1,
        Out,
        FlyOut,
        Safe,
        Foul,
        Fair,
        Count,
    }

    public enum eServer
    {
        HBInternal,
        AWSExternal,
    }

    /// <summary>
    /// There is no None member; the default is Easy (0), and values rise from Easy to Hard (2).
    /// </summary>
    public enum eAiDifficulty
    {
        Easy,
        Medium,
        Hard,
    }

    /// <summary>
    /// Undefined is 0 and is the default; the nine branch kinds run 1 to 9, Pitch through Rundown.
    /// </summary>
    public enum eBTBranchType
    {
        Undefined,
        Pitch,
        Pickoff,
        Catch,
        Move,
        Throw,
        Cover,
        Support,
        Tag,
        Rundown,
    }

    /// <summary>
    /// None is 0; Pitcher through Runner are 1 to 5.
    /// </summary>
    public enum eBTType
    {
        None,
        Pitcher,
        Fielder,
        Catcher,
        Batter,
        Runner,
    }

    /// <summary>
    /// Uninitialized is 0, so a default-initialized state value is Uninitialized.
    /// </summary>
    public enum eBallGameState
    {
        Uninitialized,
        Play,
        Instantiation,
        Intro,
        Outro,
        BetweenHalfInning,
        BetweenInning,
        Reset,
        RestoreInProgressGame,
        Destruction,
        Over,
    }

    /// <summary>
    /// Undefined is 0 and the default; the rest follow declaration order from FielderAction (1) to
    /// GoToHalfwayTarget (21).
    /// </summary>
    public enum eActionType
    {
        Undefined,
        FielderAction,
        EmptyAction,
        CatchPitch,
        Cover,
        Cutoff,
        Idle,
        RunDownCover,
        RunningToPosition,
        RunTask,
        ScriptedEvent,
        Support,
        TagIncomingRunner,
        TagRunner,
        ThrowBall,
        ApproachBase,
        RunToBase,
        RunToTarget,
        StealBase,
        UpToBat,
        VeerAroundBase,
        GoToHalfwayTarget,
    }

    /// <summary>
    /// Values rise from None (0) to Finished (4), so later entries in the list compare greater.
    /// </summary>
    public enum eAnimationStatus
    {
        None,
        Started,
        Running,
        CanTransition,
        Finished,
    }

    public enum UpdateGroups
    {
        Cover,
        Ai,
        Camera,
    }

    public enum eStateStatus
    {
        None,
        Entering,
        Running,
        Exiting,
    }

    /// <summary>
    /// Ten pitch types, FourSeamFastBall (0) through Splitter (9), with Count at 10 and None at -1.
    /// </summary>
    public enum eAiPitchType
    {
        None = -1,
        FourSeamFastBall,
        TwoSeamFastBall,
        Cutter,
        Changeup,
        Slider,
        Curveball,
        Sinker,
        SlowKnuckleball,
        MediumKnuckleball,
        Splitter,
        Count,
    }

    /// <summary>
    /// Backed by uint rather than int, so no member can be negative and there is no None;
    /// eScreenEntered is 0 and each later ID is one more than the one before. Appending new IDs at
    /// the end keeps existing numbers stable, while an insertion shifts every ID below it.
    /// </summary>
    public enum UIEventID : uint
    {
        eScreenEntered,
        eScreenLeft,
        eScreenFocused,
        eScreenUnfocused,
        eItemSelection,
        eNavBack,
        eNavContinue,
        eNavQuit,
        ePlayerJoined,
        eTeamSideSwapped,
        eTeamSideUpdated,
        eGameLengthIncreased,
        eGameLengthDecreased,
        eGameLengthUpdated,
        ePlayerUnready,
        eSubMenuItemSelection,
        eJumpMonth,
        eMonthIncrease,
        eMonthDecrease,
        eShowStandings,
        eShowUniformPanel,
        eRandomizeStandings,
        eChangeLeague,
        eLeaderboardFilterTypeDecreased,
        eLeaderboardFilterTypeIncreased,
        eLeaderboardSortingStats,
        eLeaderboardShowGamerCard,
        eRBIYouthProgram,
        eClassicInput,
        eTouchInput,
        eNextPage,
        ePreviousPage,
        eMobileOptionResume,
        eMobileOptionSubstitution,
        eMobileOptionOptions,
        eMobileOptionQuit,
        eMobileShowLeaderboards,
        eShowLeaderboards,
        eShowPlayerStats,
        ePlayerStatsFilterTypeIncreased,
        ePlayerStatsFilterTypeDecreased,
        ePlayerStatsYearIncreased,
        ePlayerStatsYearDecreased,
        eRestorePurchase,
        eSwitchLeaderboards,
        ePlayerStatsSortingStats,
        eChoosePitcherFilterTypeDecreased,
        eChoosePitcherFilterTypeIncreased,
        eManageRostersTeamDecreased,
        eManageRostersTeamIncreased,
        eManageRostersPlayerSwapMade,
        eManageRostersSwitchToBenchList,
        eManageRostersOpenLoadDeleteScreen,
        eFullSubstitutionsPlayerSwapMade,
        eFullSubstitutionsSwitchToBenchList,
        eFullSubstitutionsSwitchToBullpenList,
        ePlayerInfoCardShow,
        ePlayerInfoCardHide,
        eManageRostersSwitchToLineupList,
        eManageRostersMinFieldersReached,
        eFullSubstitutionsSwitchToLineupList,
        eFullSubstitutionsMinFieldersReached,
        eFullSubstitutionsSwitchNavBlockForSwap,
        eFullSubstitutionsSwitchNav,
        eFullSubstitutionsUpdateNav,
        eFullSubstitutionsShowDoubleSwitch,
        eFullSubstitutionsShowDesignatedHitterSwitch,
        eGotoFullSubstitutions,
        eOpenGameOptions,
        eOpenScreenSizeOptions,
        eLeagueLeadersLeagueIncreased,
        eLeagueLeadersLeagueDecreased,
        eLeagueLeadersPositionIncreased,
        eLeagueLeadersPositionDecreased,
        eLeagueLeadersSortingStats,
        eManageRosterListDeleteRoster,
        eManageRosterListDeleteDownloadedRoster,
        eManageRosterListDeleteDefaultRoster,
        eManageRosterListSaveRoster,
        eManageRosterListCreateNew,
        eManageRosterListOverwriteRoster,
        eManageRosterWarnAbortingSave,
        eSetRosterType,
        eSetOtherPlayerRosterVersion,
        eShowGamepadControls,
        eRestoreDefaultControls,
        eSetOtherPlayerUseAlumniDLC,
        eShowInvites,
        eNewsPaperIntroCompleted,
        eOnlineRostersInited,
        eOnlineRostersSynced,
        eHomeRunSequenceComplete,
        eStartMenuCameraBackAnimComplete,
        eInvalidPitcherSubEmptyBullpen,
        eInvalidPitcherSubEmptyBench,
        eInvalidPitcherSubEmptyMound,
        eInvalidPitcherSubMustFaceBatter,
        eFullSubstitutionsMustChoosePitcher,
        eSwitchDisplayStatsType,
        eIntroAnimationComplete,
        eMaxSeasonReached,
        eQuickSubsToPause,
        eOptionScreenSizeIncreased,
        eOptionScreenSizeDecreased,
        eSeasonAdvanceButton,
        eSimSingleGame,
        eSimToDate,
        eGameSavedOnExitPostGame,
        ePauseAttempt,
        eSubstitutionAttempt,
        eOpenPlayerSubstitution,
        eOpenPauseMenu,
        eOpenLocalPauseMenu,
        eLeaderboardRequest,
        eOnlineWarningPopup,
        eForfeitRankedMatch,
        eClosePopups,
        ePitcherPanelDisplay,
        ePitcherCalloutDisplay,
        ePitcherCalloutDisplayNoBaserunners,
        eLeavePostGameScoreboard,
        eStadiumIntroFinished,
        eStadiumDoorsClosedFinished,
        eShowMarketPlace,
        eSwitchProfile,
        eCheckProfileStatus,
        eShowSignOutPopup,
        eForcePause,
        eMobileTeamSelectNextPressed,
        eSeasonHubCurrentGamePressed,
        ePostSeasonHubCurrentGamePressed,
        eSeasonHubCalendarPressed,
        ePostSeasonHubCalendarPressed,
        eSimSingleGameInProgress,
        eSeasonHubStatsPressed,
        eButtonSwipe1Finished,
        eButtonSwipe2Finished,
    }

    /// <summary>
    /// Also uint-backed and positional, with no Count: eDefaultMenu is 0 and eRosterCheck, the
    /// last, is 39.
    /// </summary>
    public enum UIScreenID : uint
    {
        eDefaultMenu,
        eDebugMenu,
        eInitialLoading,
        eStartMenu,
        eMainMenu,
        eLoading,
        eTeamSelection,
        eHUD,
        eHomeRunSequence,
        eLoadingMenus,
        ePauseMenu,
        eOptions,
        ePlayerSubstitution,
        eCalendar,
        eSeasonStanding,
        eFranchiseMode,
        eSeasonHub,
        eLeaderboard,
        eControls,
        eMobileControlsChoice,
        eMobileControlsDetails,
        eMobileChooseControls,
        eCredits,
        eGenericPopup,
        eTrc,
        ePostSeason,
        eXbla,
        eLegalScreen,
        eModifyLineup,
        ePlayerStats,
        eLeagueLeaders,
        eChoosePitcher,
        eManageRosters,
        eGameOptions,
        eFullSubstitutions,
        eManageRosterList,
        eGameReady,
        ePostGameStats,
        eOptionsScreenSize,
        eRosterCheck,
    }

    /// <summary>
    /// VerticalAndHorizontal is the plain value 2, not Vertical | Horizontal, which would give 0 |
    /// 1 = 1; the enum is not a flags type.
    /// </summary>
    public enum ePopupButtonSorting
    {
        Vertical,
        Horizontal,
        VerticalAndHorizontal,
    }

    /// <summary>
    /// Two overlapping ranges: the four infield positions are 0 to 3 with
    /// WithoutOutfieldUmpireCount at 4, and LeftField is explicitly 4, reusing that value, so
    /// RightField is 5 and WithOutfieldUmpireCount is 6. Each count therefore equals the number of
    /// positions declared before it.
    /// </summary>
    public enum eUmpirePosition
    {
        None = -1,
        FirstBase,
        SecondBase,
        ThirdBase,
        HomePlate,
        WithoutOutfieldUmpireCount,
        /// <summary>
        /// LeftField and WithoutOutfieldUmpireCount compare equal, so a switch cannot list both as
        /// case labels.
        /// </summary>
        LeftField = 4,
        RightField,
        WithOutfieldUmpireCount,
    }

    /// <summary>
    /// All is 3, which equals Ai | User bitwise (1 | 2), though the enum carries no Flags
    /// attribute; None is 0 and the default.
    /// </summary>
    public enum eControllerType
    {
        None,
        Ai,
        User,
        All,
    }

    /// <summary>
    /// Both is 2, a separate value rather than Classic | Modern, which would be 1 because Classic
    /// is 0.
    /// </summary>
    public enum eFielderControlScheme
    {
        Classic,
        Modern,
        Both,
    }

    public enum eFielderControlType
    {
        Manual,
        Assisted,
        Automatic,
    }

    public enum eFielderDispatchType
    {
        Hit,
        FailedCatch,
        BadThrow,
        ManualSwap,
        AutomaticSwap,
    }

    /// <summary>
    /// None is 0, so a default offense event is None.
    /// </summary>
    public enum eOffenseEvent
    {
        None,
        Walk,
        Single,
        Double,
        Triple,
        HomeRun,
        GroundRuleDouble,
        HitByPitch,
        GrandSlam,
    }

    /// <summary>
    /// Same order and values as eDefensePosition except that slot 0 is PitcherOrDH rather than only
    /// the pitcher; Count is 9.
    /// </summary>
    public enum eOffensePosition
    {
        None = -1,
        PitcherOrDH,
        Catcher,
        FirstBase,
        SecondBase,
        ThirdBase,
        Shortstop,
        LeftField,
        CenterField,
        RightField,
        Count,
    }

    public enum eOutType
    {
        None = -1,
        ForceOut,
        TagOut,
        FlyOut,
        StrikeOut,
        InfieldFlyOut,
    }

    public enum eParseVectorType
    {
        Velocity,
        Offset,
        StartPos,
    }

    public enum ePitchSide
    {
        None = -1,
        PitcherSide,
        Opposite,
    }

    /// <summary>
    /// Four rounds in order from WildCardSeries (0) to WorldSeries (3); Count is 4.
    /// </summary>
    public enum ePostseasonLevel
    {
        WildCardSeries,
        DivisionSeries,
        ChampionshipSeries,
        WorldSeries,
        Count,
    }

    public enum ePostseasonSeriesSide
    {
        None,
        HomeFieldAdvantageTeam,
        OtherTeam,
    }

    /// <summary>
    /// The three division slots are 0 to 2 in the same order as the East, Central and West values
    /// of eDivision, followed by WildCard1 (3) and WildCard2 (4); Count is 5.
    /// </summary>
    public enum ePostseasonSlot
    {
        EastDivision,
        CentralDivision,
        WestDivision,
        WildCard1,
        WildCard2,
        Count,
    }

    /// <summary>
    /// StartingPitcher (0) through RightField (8) line up with eDefensePosition; DesignatedHitter,
    /// OutFielder, ReliefPitcher and BenchPlayer follow as 9 to 12, and Count is 13.
    /// </summary>
    public enum eRBITeamPosition
    {
        StartingPitcher,
        Catcher,
        FirstBase,
        SecondBase,
        ThirdBase,
        Shortstop,
        LeftField,
        CenterField,
        RightField,
        DesignatedHitter,
        OutFielder,
        ReliefPitcher,
        BenchPlayer,
        Count,
    }

    public enum eResolutionSelection
    {
        Small,
        Large,
    }

    public enum eRosterServerType
    {
        Dev,
        QA,
        Stage,
        Live,
        Count,
    }

    /// <summary>
    /// Invalid is -1, so Original (0) is the default value; Count is 3.
    /// </summary>
    public enum eRosterType
    {
        Invalid = -1,
        Original,
        Current,
        Custom,
        Count,
    }

    /// <summary>
    /// None is 0, so a default-initialized value means no error; the other nine entries run 1 to 9.
    /// </summary>
    public enum eRosterUpdateError
    {
        None,
        NoInternetConnection,
        RosterServerOffline,
        VersionFileInvalid,
        VersionFileDownloadFailed,
        RosterFileInvalid,
        RosterFileDownloadFailed,
        RosterWriteDiskIsFull,
        RosterWriteNoDeviceSelected,
        RosterWriteOtherError,
    }

    /// <summary>
    /// NoLocalRoster is 0 and therefore the default reason.
    /// </summary>
    public enum eRosterUpdateReason
    {
        NoLocalRoster,
        CorruptedLocalRoster,
        InvalidLocalRosterFormat,
        CheckForNewRoster,
    }

    public enum eScrollListEvents
    {
        ItemFocused,
        ItemSelected,
        ScrollingNext,
        ScrollingPrev,
        ScrollDown,
        ScrollUp,
        ItemUnfocused,
    }

    public enum eSeasonType
    {
        Full,
        Half,
        Short,
        Count,
    }

    public enum eSkinTone
    {
        Caucasian,
        LightHispanic,
        DarkerHispanic,
        Black,
        Asian,
        Count,
    }

    /// <summary>
    /// Forty-five stat keys with no None and no Count: G is 0 and ArmDisplay, the last, is 44, so G
    /// is also the default value.
    /// </summary>
    public enum eStats
    {
        G,
        SO,
        H,
        R,
        HR,
        BB,
        Avg,
        Speed,
        AB,
        Doubles,
        Triples,
        RBI,
        SB,
        CS,
        OBP,
        OPS,
        Pwr_Pull,
        Pwr_Center,
        Pwr_Opp,
        Contact,
        Stealing,
        AvgVertLaunchAngle,
        ZSwing,
        OSwing,
        GS,
        W,
        L,
        SV,
        IP,
        ERA,
        WHIP,
        ER,
        BAA,
        Stamina,
        Pitch_Slow,
        Pitch_Medium,
        Pitch_Fast,
        Sink,
        Curve,
        SpeedDiff,
        StrikeZoneProb,
        Fielding,
        ArmStrength,
        ArmAccuracy,
        ArmDisplay,
    }

    /// <summary>
    /// Thirty teams, Arizona (0) through Washington (29); NormalTeamCount is 30 and AL_AllStar is
    /// explicitly 30 too, so the two all-star teams take 30 and 31 and Count is 32. Because
    /// AL_AllStar equals NormalTeamCount, a loop bounded below NormalTeamCount visits only the
    /// thirty regular teams.
    /// </summary>
    public enum eTeam
    {
        None = -1,
        Arizona,
        Atlanta,
        Baltimore,
        Boston,
        Chicago_C,
        Cincinnati,
        Cleveland,
        Colorado,
        Chicago_W,
        Detroit,
        Houston,
        KansasCity,
        LosAngeles_A,
        LosAngeles_D,
        Miami,
        Milwaukee,
        Minnesota,
        NewYork_M,
        NewYork_Y,
        Oakland,
        Philadelphia,
        Pittsburgh,
        SanDiego,
        Seattle,
        SanFrancisco,
        StLouis,
        TampaBay,
        Texas,
        Toronto,
        Washington,
        NormalTeamCount,
        AL_AllStar = 30,
        NL_AllStar,
        Count,
    }

    public enum eTeamControl
    {
        User,
        AI,
    }

    /// <summary>
    /// Left is 0, Right is 1, and Count is 2.
    /// </summary>
    public enum eTeamSelectSide
    {
        Left,
        Right,
        Count,
    }

    public enum eFoulTrigger
    {
        None,
        CrossFirstBaseLine,
        CrossThirdBaseLine,
        TouchGroundFenceOrOutOfPlay,
        LandedFoulEndInFair,
    }

    public enum eCurveType
    {
        None,
        ThrowingSide,
        GloveSideLight,
        GloveSideHeavy,
    }

    public enum eThrowVariability
    {
        None = -1,
        DistanceFactor,
        AccuracyFactor,
        CloseOutFactor,
        Count,
    }

    /// <summary>
    /// Off is 0 and therefore the default.
    /// </summary>
    public enum eBallHeightIndicator
    {
        Off,
        Classic,
        Static,
    }

    /// <summary>
    /// Ordered High (0) to Low (2), the reverse of eTagHeight, which starts at Low (0).
    /// </summary>
    public enum eBattingHeight
    {
        High,
        Middle,
        Low,
        Count,
    }

    /// <summary>
    /// AiDecision is 0 and therefore the default.
    /// </summary>
    public enum eBattingPracticeAISwingDecision
    {
        AiDecision,
        AlwaysSwing,
        OnlyBunt,
        LetBallPass,
    }

    /// <summary>
    /// DefaultOutMode is -1, and LockNoneOut, LockOneOut and LockTwoOut are 0, 1 and 2, so for the
    /// three lock modes the value equals the number in the name.
    /// </summary>
    public enum eBattingPracticeOutMode
    {
        DefaultOutMode = -1,
        LockNoneOut,
        LockOneOut,
        LockTwoOut,
        UnlimitedStrikes,
        NoOutsNoBalls,
    }

    public enum eBattingStance
    {
        Closed,
        Squared,
        Open,
        ExtremeOpen,
        Count,
    }

    /// <summary>
    /// None is 0 and the ten styles run 1 to 10, so Count is 11 and includes None in its tally.
    /// </summary>
    public enum eFacialHairType
    {
        None,
        ThinMoustache,
        ThickMoustache,
        Thin,
        Thicker,
        Chinstrap,
        ThinGoatee,
        ThickGoateee,
        SoulPatch,
        NoMoustacheThickGoatee,
        NoMoustacheThinGoatee,
        Count,
    }

    public enum eHairColor
    {
        Blonde,
        Red,
        LightBrown,
        DarkBrown,
        Black,
        Gray,
        Count,
    }

    /// <summary>
    /// Bald is 0 and the default; Count is 7.
    /// </summary>
    public enum eHairType
    {
        Bald,
        Short,
        Medium,
        LongStraight,
        LongBraids,
        PonytailStraight,
        PonytailBraids,
        Count,
    }

    /// <summary>
    /// American is 0, National is 1, and Count is 2.
    /// </summary>
    public enum eLeague
    {
        None = -1,
        American,
        National,
        Count,
    }

    /// <summary>
    /// Values are ordinals 0 to 4, not frame rates; Disabled is 0 and the default.
    /// </summary>
    public enum eMaxFpsType
    {
        Disabled,
        Thirty,
        Sixty,
        OneTwenty,
        TwoForty,
    }

    public enum eMobileControlType
    {
        Hardcore,
        Natural,
        Count,
    }

    /// <summary>
    /// None is 0, so a default movement type is None.
    /// </summary>
    public enum eMovementType
    {
        None,
        Position,
        Transform,
        UserInput,
    }

    /// <summary>
    /// None is 0 and counts toward Count, which is 3.
    /// </summary>
    public enum eMustache
    {
        None,
        Thin,
        Thick,
        Count,
    }

    /// <summary>
    /// NonOverhead is 0 and the default; Count is 2.
    /// </summary>
    public enum ePitchingWindup
    {
        NonOverhead,
        Overhead,
        Count,
    }
}
