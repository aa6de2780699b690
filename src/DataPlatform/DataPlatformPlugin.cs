/*
 * Exposes a native telemetry library, looked up by the name "DataPlatform", to managed code
 * through one static extern method per event kind. Each method sends its event's fields as flat
 * arguments and returns a ulong from the native side. Nothing is buffered or validated here: each
 * call goes straight across the interop boundary, so the first call throws DllNotFoundException if
 * the library cannot be loaded on the running platform. Several events come in start/end or
 * start/pause/resume/end families that share a leading set of identifiers.
 */
using System;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using UnityEngine;

namespace DataPlatform
{
    /// <summary>
    /// Holds no state and has only static members. Strings cross as null-terminated UTF-16 because
    /// of the per-parameter MarshalAs, and each ref Guid is passed as a pointer to the caller's
    /// value.
    /// </summary>
    public class DataPlatformPlugin
    {
        /// <summary>
        /// Arguments are matched to the native export by position, not by name, so the order and
        /// widths here must stay identical to it; two swapped Int32 values would still marshal
        /// without error and simply land in each other's fields.
        /// </summary>
        [DllImport("DataPlatform")]
        public static extern ulong SendEventAchievementCompatibility([MarshalAs(UnmanagedType.LPWStr)] string UserId, ref Guid PlayerSessionId, Int32 AchievementId);
        [DllImport("DataPlatform")]
        public static extern ulong SendEventBoardCount([MarshalAs(UnmanagedType.LPWStr)] string UserId, ref Guid PlayerSessionId, Int32 BoardId);
        /// <summary>
        /// SectionId precedes PlayerSessionId here, and EnemyWeaponId comes after the three
        /// location floats, whereas SendEventPlayerDefeated places EnemyWeaponId before them;
        /// copying one declaration's order into the other would shift every value after it.
        /// </summary>
        [DllImport("DataPlatform")]
        public static extern ulong SendEventEnemyDefeated([MarshalAs(UnmanagedType.LPWStr)] string UserId, Int32 SectionId, ref Guid PlayerSessionId, [MarshalAs(UnmanagedType.LPWStr)] string MultiplayerCorrelationId, Int32 GameplayModeId, Int32 DifficultyLevelId, ref Guid RoundId, Int32 PlayerRoleId, Int32 PlayerWeaponId, Int32 EnemyRoleId, Int32 KillTypeId, float LocationX, float LocationY, float LocationZ, Int32 EnemyWeaponId);
        /// <summary>
        /// CompletionPercent is passed as a float exactly as the caller supplies it; no range is
        /// enforced here.
        /// </summary>
        [DllImport("DataPlatform")]
        public static extern ulong SendEventGameProgress([MarshalAs(UnmanagedType.LPWStr)] string UserId, ref Guid PlayerSessionId, float CompletionPercent);
        [DllImport("DataPlatform")]
        public static extern ulong SendEventHeroStats([MarshalAs(UnmanagedType.LPWStr)] string UserId, ref Guid PlayerSessionId, Int32 GlobalHomeRuns, Int32 GlobalWins, Int32 GlobalStrikeOuts);
        /// <summary>
        /// Counts cross as 64-bit integers and rates (WinPer, BattingAvg, SluggingPer,
        /// InningsPitched, Era, Whip) as doubles. None are derived here, so the caller computes
        /// them, for example 30 hits over 100 at-bats passed as BattingAvg 0.3.
        /// </summary>
        [DllImport("DataPlatform")]
        public static extern ulong SendEventLeaderboardStats([MarshalAs(UnmanagedType.LPWStr)] string UserId, ref Guid PlayerSessionId, Int64 Wins, Int64 Losses, double WinPer, Int64 WinStreak, Int64 Runs, Int64 Hits, Int64 Doubles, Int64 Triples, Int64 HomeRuns, Int64 Walks, Int64 StolenBases, Int64 CaughtStealing, Int64 AtBats, Int64 HitsAgainst, Int64 WalksAgainst, Int64 HitsByPitch, Int64 SacFly, Int64 Strikeouts, Int64 Outs, double BattingAvg, double SluggingPer, Int64 EarnedRuns, double InningsPitched, double Era, double Whip, Int64 FavTeam);
        /// <summary>
        /// Unlike the other events, this one takes no PlayerSessionId. The session is identified by
        /// AppSessionId and a start time passed as a string, so any date formatting is the
        /// caller's. Lengths and positions are unsigned 64-bit millisecond counts, and the two
        /// PlaybackIs flags travel as Int32 rather than bool.
        /// </summary>
        [DllImport("DataPlatform")]
        public static extern ulong SendEventMediaUsage([MarshalAs(UnmanagedType.LPWStr)] string AppSessionId, [MarshalAs(UnmanagedType.LPWStr)] string AppSessionStartDateTime, UInt32 UserIdType, [MarshalAs(UnmanagedType.LPWStr)] string UserId, [MarshalAs(UnmanagedType.LPWStr)] string SubscriptionTierType, [MarshalAs(UnmanagedType.LPWStr)] string SubscriptionTier, [MarshalAs(UnmanagedType.LPWStr)] string MediaType, [MarshalAs(UnmanagedType.LPWStr)] string ProviderId, [MarshalAs(UnmanagedType.LPWStr)] string ProviderMediaId, [MarshalAs(UnmanagedType.LPWStr)] string ProviderMediaInstanceId, ref Guid BingId, UInt64 MediaLengthMs, UInt32 MediaControlAction, float PlaybackSpeed, UInt64 MediaPositionMs, UInt64 PlaybackDurationMs, [MarshalAs(UnmanagedType.LPWStr)] string AcquisitionType, [MarshalAs(UnmanagedType.LPWStr)] string AcquisitionContext, [MarshalAs(UnmanagedType.LPWStr)] string AcquisitionContextType, [MarshalAs(UnmanagedType.LPWStr)] string AcquisitionContextId, Int32 PlaybackIsStream, Int32 PlaybackIsTethered, [MarshalAs(UnmanagedType.LPWStr)] string MarketplaceLocation, [MarshalAs(UnmanagedType.LPWStr)] string ContentLocale, float TimeZoneOffset, UInt32 ScreenState);
        /// <summary>
        /// Shares its leading parameters with SendEventMultiplayerRoundStart and adds TimeInSeconds
        /// and ExitStatusId. RoundId sits right after UserId here, but after DifficultyLevelId in
        /// the defeat events.
        /// </summary>
        [DllImport("DataPlatform")]
        public static extern ulong SendEventMultiplayerRoundEnd([MarshalAs(UnmanagedType.LPWStr)] string UserId, ref Guid RoundId, Int32 SectionId, ref Guid PlayerSessionId, [MarshalAs(UnmanagedType.LPWStr)] string MultiplayerCorrelationId, Int32 GameplayModeId, Int32 MatchTypeId, Int32 DifficultyLevelId, float TimeInSeconds, Int32 ExitStatusId);
        [DllImport("DataPlatform")]
        public static extern ulong SendEventMultiplayerRoundStart([MarshalAs(UnmanagedType.LPWStr)] string UserId, ref Guid RoundId, Int32 SectionId, ref Guid PlayerSessionId, [MarshalAs(UnmanagedType.LPWStr)] string MultiplayerCorrelationId, Int32 GameplayModeId, Int32 MatchTypeId, Int32 DifficultyLevelId);
        /// <summary>
        /// Same parameters as SendEventObjectiveStart plus a trailing ExitStatusId.
        /// </summary>
        [DllImport("DataPlatform")]
        public static extern ulong SendEventObjectiveEnd([MarshalAs(UnmanagedType.LPWStr)] string UserId, Int32 SectionId, ref Guid PlayerSessionId, [MarshalAs(UnmanagedType.LPWStr)] string MultiplayerCorrelationId, Int32 GameplayModeId, Int32 DifficultyLevelId, Int32 ObjectiveId, Int32 ExitStatusId);
        [DllImport("DataPlatform")]
        public static extern ulong SendEventObjectiveStart([MarshalAs(UnmanagedType.LPWStr)] string UserId, Int32 SectionId, ref Guid PlayerSessionId, [MarshalAs(UnmanagedType.LPWStr)] string MultiplayerCorrelationId, Int32 GameplayModeId, Int32 DifficultyLevelId, Int32 ObjectiveId);
        [DllImport("DataPlatform")]
        public static extern ulong SendEventPageAction([MarshalAs(UnmanagedType.LPWStr)] string UserId, ref Guid PlayerSessionId, Int32 ActionTypeId, Int32 ActionInputMethodId, [MarshalAs(UnmanagedType.LPWStr)] string Page, [MarshalAs(UnmanagedType.LPWStr)] string TemplateId, [MarshalAs(UnmanagedType.LPWStr)] string DestinationPage, [MarshalAs(UnmanagedType.LPWStr)] string Content);
        [DllImport("DataPlatform")]
        public static extern ulong SendEventPageView([MarshalAs(UnmanagedType.LPWStr)] string UserId, ref Guid PlayerSessionId, [MarshalAs(UnmanagedType.LPWStr)] string Page, [MarshalAs(UnmanagedType.LPWStr)] string RefererPage, Int32 PageTypeId, [MarshalAs(UnmanagedType.LPWStr)] string PageTags, [MarshalAs(UnmanagedType.LPWStr)] string TemplateId, [MarshalAs(UnmanagedType.LPWStr)] string Content);
        [DllImport("DataPlatform")]
        public static extern ulong SendEventPlayerDefeated([MarshalAs(UnmanagedType.LPWStr)] string UserId, Int32 SectionId, ref Guid PlayerSessionId, [MarshalAs(UnmanagedType.LPWStr)] string MultiplayerCorrelationId, Int32 GameplayModeId, Int32 DifficultyLevelId, ref Guid RoundId, Int32 PlayerRoleId, Int32 PlayerWeaponId, Int32 EnemyRoleId, Int32 EnemyWeaponId, float LocationX, float LocationY, float LocationZ);
        /// <summary>
        /// Completes the session family formed with Start, Pause and Resume. Pause carries only the
        /// user, session and correlation ids, while Start and Resume also repeat mode and
        /// difficulty.
        /// </summary>
        [DllImport("DataPlatform")]
        public static extern ulong SendEventPlayerSessionEnd([MarshalAs(UnmanagedType.LPWStr)] string UserId, ref Guid PlayerSessionId, [MarshalAs(UnmanagedType.LPWStr)] string MultiplayerCorrelationId, Int32 GameplayModeId, Int32 DifficultyLevelId, Int32 ExitStatusId);
        [DllImport("DataPlatform")]
        public static extern ulong SendEventPlayerSessionPause([MarshalAs(UnmanagedType.LPWStr)] string UserId, ref Guid PlayerSessionId, [MarshalAs(UnmanagedType.LPWStr)] string MultiplayerCorrelationId);
        [DllImport("DataPlatform")]
        public static extern ulong SendEventPlayerSessionResume([MarshalAs(UnmanagedType.LPWStr)] string UserId, ref Guid PlayerSessionId, [MarshalAs(UnmanagedType.LPWStr)] string MultiplayerCorrelationId, Int32 GameplayModeId, Int32 DifficultyLevelId);
        [DllImport("DataPlatform")]
        public static extern ulong SendEventPlayerSessionStart([MarshalAs(UnmanagedType.LPWStr)] string UserId, ref Guid PlayerSessionId, [MarshalAs(UnmanagedType.LPWStr)] string MultiplayerCorrelationId, Int32 GameplayModeId, Int32 DifficultyLevelId);
        /// <summary>
        /// Pairs with SendEventSectionStart, adding only ExitStatusId.
        /// </summary>
        [DllImport("DataPlatform")]
        public static extern ulong SendEventSectionEnd([MarshalAs(UnmanagedType.LPWStr)] string UserId, Int32 SectionId, ref Guid PlayerSessionId, [MarshalAs(UnmanagedType.LPWStr)] string MultiplayerCorrelationId, Int32 GameplayModeId, Int32 DifficultyLevelId, Int32 ExitStatusId);
        [DllImport("DataPlatform")]
        public static extern ulong SendEventSectionStart([MarshalAs(UnmanagedType.LPWStr)] string UserId, Int32 SectionId, ref Guid PlayerSessionId, [MarshalAs(UnmanagedType.LPWStr)] string MultiplayerCorrelationId, Int32 GameplayModeId, Int32 DifficultyLevelId);
        /// <summary>
        /// All three identifiers are Guids passed by ref, so the caller must supply assignable
        /// variables, not properties or temporaries.
        /// </summary>
        [DllImport("DataPlatform")]
        public static extern ulong SendEventViewOffer([MarshalAs(UnmanagedType.LPWStr)] string UserId, ref Guid PlayerSessionId, ref Guid OfferGuid, ref Guid ProductGuid);
    }
}
