/*
 * Supplies user-interface text by key. Every string property calls Localization.Get with a fixed
 * key each time it is read, so nothing is kept here and each read is a fresh lookup. The exception
 * is kLocalizedGameEvents, a dictionary that pairs LocalizedMessage values with strings fetched
 * once, through those same properties, when the class's static fields are initialized.
 * GetEventMessage reads only that dictionary and returns the stored string, null for None, or an
 * empty string for any message without an entry. Most keys equal the property name without its
 * leading k, but several differ. The literal passed to Localization.Get, not the property name, is
 * the key that must exist in the localization data.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Game {
    /// <summary>
    /// Holds no instance state and cannot be instantiated. Its only mutable shared data is the
    /// public kLocalizedGameEvents field. All other members are get-only properties that forward to
    /// Localization.Get, plus the one lookup method at the end.
    /// </summary>
    public static class UILocalization {
    
        /// <summary>
        /// The enum has 21 values. The first 16, None through Walk, have entries in
        /// kLocalizedGameEvents. The last five, AutoPitchWarning through PauseTimeForfeit_Loser,
        /// have none, so GetEventMessage returns string.Empty for them. A value added here without
        /// a matching dictionary entry behaves the same way.
        /// </summary>
        public enum LocalizedMessage {
            /// <summary>
            /// Its dictionary entry holds null rather than an empty string. GetEventMessage(None)
            /// therefore returns null, while unmapped values return string.Empty, and a caller that
            /// uses the result as a string must allow for both.
            /// </summary>
            None,
            Out,
            DoublePlay,
            TriplePlay,
            Safe,
            /// <summary>
            /// Its entry is filled from kMilesPerHour. That is a unit label fetched through the
            /// same path as the play results around it.
            /// </summary>
            MilesPerHour,
            Ball,
            Foul,
            Strike,
            StrikeOut,
            Homerun,
            /// <summary>
            /// The enum spells this Homerun. Its dictionary entry is filled from the property
            /// kHomeRun, whose key is "HomeRun".
            /// </summary>
            GroundRuleDouble,
            HitByPitch,
            GrandSlam,
            InFieldFly,
            Walk,
            /// <summary>
            /// This value and the four after it have no dictionary entry. No property in this class
            /// reads a key for them either, so GetEventMessage yields string.Empty for all five.
            /// </summary>
            AutoPitchWarning,
            AutoPitchForfeit_Winner,
            AutoPitchForfeit_Loser,
            PauseTimeForfeit_Winner,
            PauseTimeForfeit_Loser
        };

        /// <summary>
        /// The static field initializer fills this once by reading each listed property, so each
        /// stored value is whatever Localization.Get returned at that moment. The properties
        /// re-read on every access; the dictionary does not, and its stored text does not follow
        /// later changes. The properties are methods, so it does not matter that they are declared
        /// below this field. If any of these getters throws during initialization, the runtime
        /// raises TypeInitializationException, and UILocalization cannot be used at all after that.
        /// The field is public and not readonly, so other code can replace entries or the whole
        /// dictionary, and GetEventMessage will see those changes.
        /// </summary>
        public static Dictionary<LocalizedMessage, string> kLocalizedGameEvents = new Dictionary<LocalizedMessage, string>() {
            { LocalizedMessage.None, null },
            { LocalizedMessage.Out, kOut },
            { LocalizedMessage.DoublePlay, kDoublePlay },
            { LocalizedMessage.TriplePlay, kTriplePlay },
            { LocalizedMessage.Safe, kSafe },
            { LocalizedMessage.MilesPerHour, kMilesPerHour },
            { LocalizedMessage.Ball, kBall },
            { LocalizedMessage.Foul, kFoul },
            { LocalizedMessage.Strike, kStrike },
            { LocalizedMessage.StrikeOut, kStrikeOut  },
            { LocalizedMessage.Homerun, kHomeRun },
            { LocalizedMessage.GroundRuleDouble, kGroundRuleDouble },
            { LocalizedMessage.HitByPitch, kHitByPitch },
            { LocalizedMessage.GrandSlam, kGrandSlam },
            { LocalizedMessage.InFieldFly, kInFieldFly },
            { LocalizedMessage.Walk, kWalk },
        };

        /// <summary>
        /// No getter in this class caches its result. Code that reads a property every frame
        /// performs a lookup every frame. Copying the value into a variable avoids the repeated
        /// call, but the copy keeps that text even if a later Localization.Get call would return
        /// something else.
        /// </summary>
        public static string kStartButton
        {
            get
            {
                // What a key absent from the loaded data returns is decided by Localization.Get.
                // This getter adds no fallback and no null check of its own, and neither do the
                // other getters.
                return Localization.Get("StartButton");
            }
        }

        /// <summary>
        /// The prompt getters from here through kPromptDelete read keys equal to the property name
        /// without the k. The lookup uses only the string literal, so renaming a property leaves
        /// its key unchanged.
        /// </summary>
        public static string  kPromptSelect
        {
            get
            {
                return Localization.Get("PromptSelect");
            }
        }

        public static string kPromptStartGame
        {
            get
            {
                return Localization.Get("PromptStartGame");
            }
        }

        /// <summary>
        /// This is a separate key from kPopupAnswerOk further down, which reads "PopupAnswerOk", so
        /// the two OK texts can be translated differently.
        /// </summary>
        public static string kPromptOK
        {
            get
            {
                return Localization.Get("PromptOK");
            }
        }

        /// <summary>
        /// This key is shared by no other property. A back prompt elsewhere in the file, such as
        /// kUpsellBackToGame, reads its own key.
        /// </summary>
        public static string kPromptBack
        {
            get
            {
                return Localization.Get("PromptBack");
            }
        }

        public static string kPromptCancel
        {
            get
            {
                return Localization.Get("PromptCancel");
            }
        }
        
        /// <summary>
        /// This key differs from those of kPromptSwapPlayer and kPromptSwapPosition below, which
        /// read "PromptSwapPlayer" and "PromptSwapPosition".
        /// </summary>
        public static string kPromptSwap
        {
            get
            {
                return Localization.Get("PromptSwap");
            }
        }

        /// <summary>
        /// This one reads "PromptUniform". kCalendarPromptsUniform and kPostSeasonPromptsUniform
        /// read their own keys, so each screen's uniform prompt has a separate entry.
        /// </summary>
        public static string kPromptUniform
        {
            get { return Localization.Get("PromptUniform"); }
        }

        /// <summary>
        /// Writing the accessor on one line changes nothing in behavior. It is a separate key from
        /// kPauseMenuQuitGameLabel, kQuitGameTitle and kUpsellQuit.
        /// </summary>
        public static string kPromptQuit { get { return Localization.Get("PromptQuit"); } }

        /// <summary>
        /// The property name starts with a lowercase p while its key is "PromptGamepadControls",
        /// and callers must use the name exactly as written. kControls_Prompt_GamepadControls reads
        /// a different key, "Controls_Prompt_GamepadControls".
        /// </summary>
        public static string kpromptGamepadControls
        {
            get
            {
                return Localization.Get("PromptGamepadControls");
            }
        }

        /// <summary>
        /// This is separate from kOptionsLabel and kPauseMenuOptionsLabel, which read
        /// "OptionsLabel" and "PauseMenuOptionsLabel".
        /// </summary>
        public static string kPromptGameOptions
        {
            get
            {
                return Localization.Get("PromptGameOptions");
            }
        }

        /// <summary>
        /// This one and kPromptDelete read plain Prompt keys. The roster popups further down, such
        /// as kPopupLoadRosterConfirmation and kPopupDeleteRosterConfirmation, use their own keys.
        /// </summary>
        public static string kPromptLoad
        {
            get
            {
                return Localization.Get("PromptLoad");
            }
        }

        public static string kPromptDelete
        {
            get { return Localization.Get("PromptDelete"); }
        }

        /// <summary>
        /// This and kSavingLabel read keys ending in Label, and the property names keep that
        /// suffix, so name and key match after dropping the k.
        /// </summary>
        public static string kLoadingLabel
        {
            get
            {
                return Localization.Get("LoadingLabel");
            }
        }

        public static string kSavingLabel
        {
            get
            {
                return Localization.Get("SavingLabel");
            }
        }

        /// <summary>
        /// The label and the description for a mode are separate keys and separate lookups.
        /// kExhibitionDescription further down reads "ExhibitionDescription".
        /// </summary>
        public static string kExhibitionLabel
        {
            get
            {
                return Localization.Get("ExhibitionLabel");
            }
        }

        /// <summary>
        /// This is distinct from kFullSeasonLabel, kSeasonLength and kSeasonStandingTitle, which
        /// each read their own key.
        /// </summary>
        public static string kSeasonLabel
        {
            get
            {
                return Localization.Get("SeasonLabel");
            }
        }


        /// <summary>
        /// It has a matching description getter, kFranchiseDescription, declared further down with
        /// the key "FranchiseDescription".
        /// </summary>
        public static string kFranchiseLabel
        {
            get
            {
                return Localization.Get("FranchiseLabel");
            }
        }

        /// <summary>
        /// The key adds a Label suffix the property name lacks, "ContinueFranchiseLabel". Searching
        /// the data for "ContinueFranchise" alone finds only the description key below.
        /// </summary>
        public static string kContinueFranchise
        {
            get
            {
                return Localization.Get("ContinueFranchiseLabel");
            }
        }

        /// <summary>
        /// Unlike the getter above, this key matches the property name without the k.
        /// </summary>
        public static string kContinueFranchiseDescription
        {
            get
            {
                return Localization.Get("ContinueFranchiseDescription");
            }
        }

        /// <summary>
        /// This one and kNewFranchiseDescription read keys that keep their Label and Description
        /// suffixes in the property names.
        /// </summary>
        public static string kNewFranchiseLabel
        {
            get
            {
                return Localization.Get("NewFranchiseLabel");
            }
        }

        public static string kNewFranchiseDescription
        {
            get
            {
                return Localization.Get("NewFranchiseDescription");
            }
        }

        /// <summary>
        /// This is separate from kOnlineDescription, kOnlineID and kOnlineViewGamerCard, each of
        /// which reads a different key.
        /// </summary>
        public static string kOnlineLabel
        {
            get
            {
                return Localization.Get("OnlineLabel");
            }
        }

        /// <summary>
        /// This is a separate key from kPauseMenuOptionsLabel, so the options entry can read
        /// differently in the main menu and in the pause menu.
        /// </summary>
        public static string kOptionsLabel
        {
            get
            {
                return Localization.Get("OptionsLabel");
            }
        }
        
        /// <summary>
        /// The description getters from here through kOptionsDescription mirror the label getters
        /// above by key name. Nothing in code links a label to its description, so callers pair
        /// them.
        /// </summary>
        public static string kExhibitionDescription
        {
            get
            {
                return Localization.Get("ExhibitionDescription");
            }
        }

        public static string kSeasonDescription
        {
            get
            {
                return Localization.Get("SeasonDescription");
            }
        }

        public static string kFranchiseDescription
        {
            get
            {
                return Localization.Get("FranchiseDescription");
            }
        }

        public static string kOnlineDescription
        {
            get
            {
                return Localization.Get("OnlineDescription");
            }
        }
        
        public static string kOptionsDescription
        {
            get
            {
                return Localization.Get("OptionsDescription");
            }
        }
        
        /// <summary>
        /// This is distinct from kFullPostSeasonLabel and kNewPostSeasonLabel, which read their own
        /// keys.
        /// </summary>
        public static string kFullSeasonLabel
        {
            get
            {
                return Localization.Get("FullSeasonLabel");
            }
        }

        /// <summary>
        /// It shares its key stem with kFullSeasonExistingDataDescriptionFormat below. Which of the
        /// two a screen uses is decided by callers, not here.
        /// </summary>
        public static string kFullSeasonNoDataDescription
        {
            get
            {
                return Localization.Get("FullSeasonNoDataDescription");
            }
        }

        /// <summary>
        /// The getter returns the looked-up text raw and applies no arguments, so any placeholders
        /// are filled by the caller. If that caller uses string.Format and an entry has more
        /// placeholders than the arguments passed, string.Format throws FormatException.
        /// </summary>
        public static string kFullSeasonExistingDataDescriptionFormat
        {
            get
            {
                return Localization.Get("FullSeasonExistingDataDescriptionFormat");
            }
        }

        /// <summary>
        /// This key is separate from kFullPostSeasonFinished and kPostSeasonTitle.
        /// </summary>
        public static string kFullPostSeasonLabel
        {
            get
            {
                return Localization.Get("FullPostSeasonLabel");
            }
        }

        public static string kFullPostSeasonDescription
        {
            get
            {
                return Localization.Get("FullPostSeasonDescription");
            }
        }

        /// <summary>
        /// This and kRankedMatchLabel read Label keys. Their descriptions read Description keys on
        /// the getters that follow each one.
        /// </summary>
        public static string kFriendlyMatchLabel
        {
            get
            {
                return Localization.Get("FriendlyMatchLabel");
            }
        }

        public static string kFriendlyMatchDescription
        {
            get
            {
                return Localization.Get("FriendlyMatchDescription");
            }
        }

        public static string kRankedMatchLabel
        {
            get
            {
                return Localization.Get("RankedMatchLabel");
            }
        }

        public static string kRankedMatchDescription
        {
            get
            {
                return Localization.Get("RankedMatchDescription");
            }
        }

        /// <summary>
        /// This is separate from kOptionsLabel even if the two display the same word, because each
        /// reads its own key.
        /// </summary>
        public static string kSettingsLabel
        {
            get
            {
                return Localization.Get("SettingsLabel");
            }
        }

        /// <summary>
        /// This property keeps the key's underscores after the k prefix. The key is the property
        /// name minus the k, "Settings_Prompt_ApplyExit".
        /// </summary>
        public static string kSettings_Prompt_ApplyExit
        {
            get
            {
                return Localization.Get("Settings_Prompt_ApplyExit");
            }
        }

        /// <summary>
        /// This title and the text getter below are two lookups. Nothing here combines them into
        /// one message.
        /// </summary>
        public static string kSettings_ConfirmGraphics_PopUpTitle
        {
            get
            {
                return Localization.Get("Settings_ConfirmGraphics_PopUpTitle");
            }
        }

        public static string kSettings_ConfirmGraphics_PopUpText
        {
            get
            {
                return Localization.Get("Settings_ConfirmGraphics_PopUpText");
            }
        }

        /// <summary>
        /// This is distinct from kPlayLabel-like keys elsewhere such as kSeasonHubPlayGame and
        /// kCalendarPromptsPlayNext, which read their own entries.
        /// </summary>
        public static string kPlayLabel
        {
            get
            {
                return Localization.Get("PlayLabel");
            }
        }

        /// <summary>
        /// This is separate from kManageRostersBenchListTitle, kManageRostersBullpenListTitle and
        /// kManageRostersReservesListTitle, which read list-title keys.
        /// </summary>
        public static string kManageRostersLabel
        {
            get
            {
                return Localization.Get("ManageRostersLabel");
            }
        }

        /// <summary>
        /// This key is not the one read by kFullSubsLabel near the end, which reads
        /// "FullSubsLabel". The two are independent entries.
        /// </summary>
        public static string kFullSubstitutionsLabel
        {
            get
            {
                return Localization.Get("FullSubstitutionsLabel");
            }
        }

        /// <summary>
        /// kTrophies, the next getter, reads the bare key "Trophies" with no Label suffix, unlike
        /// this one.
        /// </summary>
        public static string kAchievementsLabel
        {
            get
            {
                return Localization.Get("AchievementsLabel");
            }
        }

        public static string kTrophies
        {
            get
            {
                return Localization.Get("Trophies");
            }
        }

        /// <summary>
        /// This is separate from kLeaderboardTitle and kRankedLeaderBoardTitle, which read
        /// "LeaderboardTitle" and "RankedLeaderboardTitle".
        /// </summary>
        public static string kLeaderboardsLabel
        {
            get
            {
                return Localization.Get("LeaderboardsLabel");
            }
        }

        /// <summary>
        /// This one reads "DownloadContentLabel". The roster-download getters further down,
        /// kCheckDownloadableRosters and its variants, read different keys.
        /// </summary>
        public static string kDownloadContentLabel
        {
            get
            {
                return Localization.Get("DownloadContentLabel");
            }
        }

        /// <summary>
        /// This is distinct from kPromptQuit, kQuitGameTitle and kUpsellQuit.
        /// </summary>
        public static string kExitLabel
        {
            get
            {
                return Localization.Get("ExitLabel");
            }
        }

        /// <summary>
        /// The key is "MainMenuHelp", which does not follow the property name kMainHelpLabel.
        /// </summary>
        public static string kMainHelpLabel
        {
            get
            {
                return Localization.Get("MainMenuHelp");
            }
        }

        /// <summary>
        /// The key is "PauseMenuHelp", not "PauseHelpLabel".
        /// </summary>
        public static string kPauseHelpLabel
        {
            get
            {
                return Localization.Get("PauseMenuHelp");
            }
        }

        /// <summary>
        /// The key reverses the word order of the property name: it is "ProfileSwitch".
        /// </summary>
        public static string kSwitchProfileLabel
        {
            get
            {
                return Localization.Get("ProfileSwitch");
            }
        }

        /// <summary>
        /// This is separate from kXboxLiveBuyFullGame, kNeedFullGame and the Upsell getters, each
        /// with its own key.
        /// </summary>
        public static string kUnlockFullVersionLabel
        {
            get
            {
                return Localization.Get("UnlockFullVersionLabel");
            }
        }
        
        /// <summary>
        /// Three near-synonyms read separate keys: this one, kSeasonFinished ("SeasonFinished") and
        /// kSeasonHubSeasonFinishedTitle.
        /// </summary>
        public static string kFullSeasonFinished
        {
            get
            {
                return Localization.Get("FullSeasonFinished");
            }
        }

        /// <summary>
        /// This is separate from kSeasonHubPlayoffsFinishedTitle and
        /// kSeasonHubPostseasonFinishedHeader.
        /// </summary>
        public static string kFullPostSeasonFinished
        {
            get
            {
                return Localization.Get("FullPostSeasonFinished");
            }
        }

        /// <summary>
        /// It is raw like the format getter above. The caller supplies any arguments, and
        /// string.Format raises FormatException when the entry uses more placeholders than the
        /// arguments supplied.
        /// </summary>
        public static string kFullSeasonExistingDataAwayDescriptionFormat
        {
            get
            {
                return Localization.Get("FullSeasonExistingDataAwayDescriptionFormat");
            }
        }

        /// <summary>
        /// This reads the key "P1", and kP2 below reads "P2". Both are plain lookups with no player
        /// index applied in code.
        /// </summary>
        public static string kP1
        {
            get { return Localization.Get("P1"); }
        }

        public static string kP2
        {
            get { return Localization.Get("P2"); }
        }

        /// <summary>
        /// This is distinct from kReadyLabel further down, which reads "ReadyLabel".
        /// </summary>
        public static string kPromptReady
        {
            get { return Localization.Get("PromptReady"); }
        }

        /// <summary>
        /// This and kTeamAway read "TeamHome" and "TeamAway". Calendar and standings screens use
        /// other keys, such as kCalendarHome and kSeasonStandingHOME.
        /// </summary>
        public static string kTeamHome
        {
            get { return Localization.Get("TeamHome"); }
        }

        public static string kTeamAway
        {
            get { return Localization.Get("TeamAway"); }
        }
        
        /// <summary>
        /// This one and kCPUName are plain lookups. No player or team name is inserted by these
        /// getters.
        /// </summary>
        public static string kPlayerName
        {
            get { return Localization.Get("PlayerName"); }
        }

        public static string kCPUName
        {
            get { return Localization.Get("CPUName"); }
        }

        /// <summary>
        /// This is a separate key from kInnings and kSeasonLength, so the setting name and its unit
        /// words can be translated independently.
        /// </summary>
        public static string kGameLength
        {
            get { return Localization.Get("GameLength"); }
        }

        public static string kSeasonLength
        {
            get { return Localization.Get("SeasonLength"); }
        }

        public static string kTeamSelection
        {
            get { return Localization.Get("TeamSelection"); }
        }

        /// <summary>
        /// This is distinct from kPromptUniform and the five uniform-label getters that follow
        /// shortly.
        /// </summary>
        public static string kUniformSelection
        {
            get { return Localization.Get("UniformSelection"); }
        }

        /// <summary>
        /// This reads "Join". P2Join and P2JoinKeyboard further down read their own keys.
        /// </summary>
        public static string kJoin
        {
            get { return Localization.Get("Join"); }
        }

        /// <summary>
        /// This reads the plural key "Innings". kInning further down reads the singular "Inning" as
        /// a separate entry.
        /// </summary>
        public static string kInnings
        {
            get { return Localization.Get("Innings"); }
        }

        public static string kGames
        {
            get { return Localization.Get("Games"); }
        }

        /// <summary>
        /// This is distinct from kPostSeasonPromptsRandomize, which reads
        /// "PostSeasonPromptsRandomize".
        /// </summary>
        public static string kRandomizeTeam
        {
            get { return Localization.Get("RandomizeTeam"); }
        }
        
        /// <summary>
        /// There are five uniform label getters: Home, Away, Alternate, Alternate02 and Retro. Each
        /// is its own lookup, and no index or list ties them together here.
        /// </summary>
        public static string kHomeUniformLabel
        {
            get { return Localization.Get("HomeUniformLabel"); }
        }

        public static string kAwayUniformLabel
        {
            get { return Localization.Get("AwayUniformLabel"); }
        }

        public static string kAlternateUniformLabel
        {
            get { return Localization.Get("AlternateUniformLabel"); }
        }

        public static string kAlternate02UniformLabel
        {
            get { return Localization.Get("Alternate02UniformLabel"); }
        }

        public static string kRetroUniformLabel
        {
            get { return Localization.Get("RetroUniformLabel"); }
        }

        /// <summary>
        /// This getter is read once by the kLocalizedGameEvents initializer and again on every
        /// direct access, so editing this key affects both paths.
        /// </summary>
        public static string kStrike
        {
            get { return Localization.Get("Strike"); }
        }
        /// <summary>
        /// It is also read once into the dictionary's StrikeOut entry. Direct reads of this
        /// property still perform new lookups afterwards.
        /// </summary>
        public static string kStrikeOut
        {
            get { return Localization.Get("StrikeOut"); }
        }
        /// <summary>
        /// It feeds the Ball entry of kLocalizedGameEvents as well as direct reads.
        /// </summary>
        public static string kBall
        {
            get { return Localization.Get("Ball"); }
        }
        /// <summary>
        /// It feeds the Walk entry, the last one the dictionary defines.
        /// </summary>
        public static string kWalk
        {
            get { return Localization.Get("Walk"); }
        }

        /// <summary>
        /// This is distinct from kBatterStatsHBP near the end, which reads "BatterStatsHBP".
        /// </summary>
        public static string kHitByPitch
        {
            get { return Localization.Get("HitByPitch"); }
        }

        /// <summary>
        /// It feeds the InFieldFly entry of the dictionary. The key matches the enum value's
        /// spelling, "InFieldFly".
        /// </summary>
        public static string kInFieldFly
        {
            get { return Localization.Get("InFieldFly"); }
        }

        /// <summary>
        /// It feeds the Foul entry of the dictionary.
        /// </summary>
        public static string kFoul
        {
            get { return Localization.Get("Foul"); }
        }
        /// <summary>
        /// No LocalizedMessage value maps to this property, so GetEventMessage never returns its
        /// text. The same holds for kTriple below.
        /// </summary>
        public static string kDouble
        {
            get { return Localization.Get("Double"); }
        }
        /// <summary>
        /// It feeds the GroundRuleDouble entry of the dictionary, unlike the plain kDouble above.
        /// </summary>
        public static string kGroundRuleDouble
        {
            get { return Localization.Get("GroundRuleDouble"); }
        }

        /// <summary>
        /// Like kDouble, it has no enum value and no dictionary entry. Only direct reads reach it.
        /// </summary>
        public static string kTriple
        {
            get { return Localization.Get("Triple"); }
        }

        /// <summary>
        /// It feeds the DoublePlay entry of kLocalizedGameEvents, and kTriplePlay feeds TriplePlay.
        /// </summary>
        public static string kDoublePlay
        {
            get { return Localization.Get("DoublePlay"); }
        }

        public static string kTriplePlay
        {
            get { return Localization.Get("TriplePlay"); }
        }
        /// <summary>
        /// It is referenced by the Homerun entry of kLocalizedGameEvents despite the difference in
        /// capitalization between the enum value and this property.
        /// </summary>
        public static string kHomeRun
        {
            get { return Localization.Get("HomeRun"); }
        }
        /// <summary>
        /// It feeds the GrandSlam entry of the dictionary.
        /// </summary>
        public static string kGrandSlam
        {
            get { return Localization.Get("GrandSlam"); }
        }
        /// <summary>
        /// It feeds the Out entry of the dictionary. It is separate from kSavedGameOuts, which
        /// reads "SavedGameOuts".
        /// </summary>
        public static string kOut
        {
            get { return Localization.Get("Out"); }
        }

        /// <summary>
        /// It feeds the Safe entry of the dictionary.
        /// </summary>
        public static string kSafe
        {
            get { return Localization.Get("Safe"); }
        }

        /// <summary>
        /// It feeds the MilesPerHour entry of the dictionary. Any number shown with this unit is
        /// combined by the caller, not here.
        /// </summary>
        public static string kMilesPerHour
        {
            get { return Localization.Get("MilesPerHour"); }
        }

        /// <summary>
        /// The text is returned unformatted, like every getter here. It is a separate key from
        /// kPitcherStatsFormat below, so batter and pitcher lines can use different layouts in each
        /// language.
        /// </summary>
        public static string kBatterStatsFormat
        {
            get { return Localization.Get("BatterStatsFormat"); }
        }
        
        public static string kPitcherStatsFormat
        {
            get { return Localization.Get("PitcherStatsFormat"); }
        }

        /// <summary>
        /// Each batting and pitching stat caption from here to kPitcherStatsWhip is its own key.
        /// These differ from the LeaderboardStat, NewsPaper and PlayerStats keys for similar
        /// statistics.
        /// </summary>
        public static string kBatterStatsAvg
        {
            get
            {
                return Localization.Get("BatterStatsAvg");
            }
        }

        public static string kBatterStatsHr
        {
            get
            {
                return Localization.Get("BatterStatsHr");
            }
        }

        public static string kBatterStatsSb
        {
            get
            {
                return Localization.Get("BatterStatsSb");
            }
        }

        public static string kPitcherStatsEra
        {
            get
            {
                return Localization.Get("PitcherStatsEra");
            }
        }

        public static string kPitcherStatsSo
        {
            get
            {
                return Localization.Get("PitcherStatsSo");
            }
        }

        public static string kPitcherStatsSv
        {
            get
            {
                return Localization.Get("PitcherStatsSv");
            }
        }

        public static string kPitcherStatsWhip
        {
            get
            {
                return Localization.Get("PitcherStatsWhip");
            }
        }

        /// <summary>
        /// This and kPitcherRp read "PitcherSp" and "PitcherRp". kPitcherInitial reads a third key,
        /// and nothing here derives one from another.
        /// </summary>
        public static string kPitcherSp
        {
            get { return Localization.Get("PitcherSp"); }
        }

        public static string kPitcherRp
        {
            get { return Localization.Get("PitcherRp"); }
        }

        public static string kPitcherInitial
        {
            get { return Localization.Get("PitcherInitial"); }
        }

        /// <summary>
        /// There are three handedness getters. kSeasonHubLeftHandedPitcher and
        /// kSeasonHubRightHandedPitcher further down read separate keys.
        /// </summary>
        public static string kPlayerLeftHand
        {
            get { return Localization.Get("PlayerLeftHand"); }
        }

        public static string kPlayerRightHand
        {
            get { return Localization.Get("PlayerRightHand"); }
        }

        public static string kPlayerSwitchHand
        {
            get { return Localization.Get("PlayerSwitchHand"); }
        }

        /// <summary>
        /// The option captions that follow, for schemes, control types, running, indicators and
        /// difficulty, are independent keys. Nothing in this class maps a settings value to its
        /// caption, so callers choose the property.
        /// </summary>
        public static string kFieldingControlSchemeClassic
        {
            get { return Localization.Get("FieldingControlSchemeClassic"); }
        }

        public static string kFieldingControlSchemeModern
        {
            get { return Localization.Get("FieldingControlSchemeModern"); }
        }

        /// <summary>
        /// This reads the caption key "FieldingControlType". The three choices read keys that
        /// extend it with Manual, Assisted and Automatic.
        /// </summary>
        public static string kFieldingControlType
        {
            get { return Localization.Get("FieldingControlType"); }
        }

        public static string kFieldingControlTypeManual
        {
            get { return Localization.Get("FieldingControlTypeManual"); }
        }

        public static string kFieldingControlTypeAssisted
        {
            get { return Localization.Get("FieldingControlTypeAssisted"); }
        }

        public static string kFieldingControlTypeAutomatic
        {
            get { return Localization.Get("FieldingControlTypeAutomatic"); }
        }

        /// <summary>
        /// This caption is followed by two choice getters, Smart and Classic, which read keys built
        /// on the same stem.
        /// </summary>
        public static string kBaseRunning
        {
            get { return Localization.Get("BaseRunning"); }
        }

        public static string kBaseRunningSmart
        {
            get { return Localization.Get("BaseRunningSmart"); }
        }

        public static string kBaseRunningClassic
        {
            get { return Localization.Get("BaseRunningClassic"); }
        }

        /// <summary>
        /// This caption's choices read "IndicatorClassic", "IndicatorStatic" and "IndicatorOff",
        /// not keys built on the FlyBallIndicator stem.
        /// </summary>
        public static string kFlyBallIndicator
        {
            get { return Localization.Get("FlyBallIndicator"); }
        }

        public static string kIndicatorClassic
        {
            get { return Localization.Get("IndicatorClassic"); }
        }

        public static string kIndicatorStatic
        {
            get { return Localization.Get("IndicatorStatic"); }
        }

        public static string kIndicatorOff
        {
            get { return Localization.Get("IndicatorOff"); }
        }

        /// <summary>
        /// This caption's three choices read DifficultyEasy, DifficultyMedium and DifficultyHard.
        /// </summary>
        public static string kCpuDifficulty
        {
            get { return Localization.Get("CpuDifficulty"); }
        }

        public static string kDifficultyEasy
        {
            get { return Localization.Get("DifficultyEasy"); }
        }

        public static string kDifficultyMedium
        {
            get { return Localization.Get("DifficultyMedium"); }
        }

        public static string kDifficultyHard
        {
            get { return Localization.Get("DifficultyHard"); }
        }

        /// <summary>
        /// This is a plain caption. Team names themselves are not looked up by any getter in this
        /// class.
        /// </summary>
        public static string kFavoriteTeam
        {
            get { return Localization.Get("FavoriteTeam"); }
        }

        /// <summary>
        /// This is separate from kRosterCurrentName and kOriginalRosterName further down, which
        /// read their own keys, and from kRosterOriginal and kRosterCurrent just below.
        /// </summary>
        public static string kRoster
        {
            get { return Localization.Get("Roster"); }
        }

        public static string kRosterOriginal
        {
            get { return Localization.Get("RosterOriginal"); }
        }

        public static string kRosterCurrent
        {
            get { return Localization.Get("RosterCurrent"); }
        }


        /// <summary>
        /// This is separate from the Controls_ getters that follow, whose property names keep the
        /// key's underscores after the k.
        /// </summary>
        public static string kControls
        {
            get { return Localization.Get("Controls"); }
        }
        /// <summary>
        /// Each of the four assignment getters reads a key equal to its property name without the
        /// k.
        /// </summary>
        public static string kControls_Assignment_Title
        {
            get { return Localization.Get("Controls_Assignment_Title"); }
        }
        public static string kControls_Assignment_Player
        {
            get { return Localization.Get("Controls_Assignment_Player"); }
        }
        public static string kControls_Assignment_Keyboard
        {
            get { return Localization.Get("Controls_Assignment_Keyboard"); }
        }
        public static string kControls_Assignment_Gamepad
        {
            get { return Localization.Get("Controls_Assignment_Gamepad"); }
        }
        /// <summary>
        /// This is not the same key as kpromptGamepadControls above, which reads
        /// "PromptGamepadControls".
        /// </summary>
        public static string kControls_Prompt_GamepadControls
        {
            get { return Localization.Get("Controls_Prompt_GamepadControls"); }
        }
        public static string kControls_Prompt_RestoreDefaults
        {
            get { return Localization.Get("Controls_Prompt_RestoreDefaults"); }
        }
        public static string kControls_Prompt_Edit
        {
            get { return Localization.Get("Controls_Prompt_Edit"); }
        }

        /// <summary>
        /// The keyboard-binding captions that follow, down to kControls_Keyboard_Pause, read keys
        /// equal to their property names minus the k.
        /// </summary>
        public static string kControls_Keyboard_Title
        {
            get { return Localization.Get("Controls_Keyboard_Title"); }
        }
        public static string kControls_Keyboard_SelectInput
        {
            get { return Localization.Get("Controls_Keyboard_SelectInput"); }
        }
        public static string kControls_Keyboard_Directions
        {
            get { return Localization.Get("Controls_Keyboard_Directions"); }
        }
        public static string kControls_Keyboard_Batting
        {
            get { return Localization.Get("Controls_Keyboard_Batting"); }
        }
        public static string kControls_Keyboard_Pitching
        {
            get { return Localization.Get("Controls_Keyboard_Pitching"); }
        }
        public static string kControls_Keyboard_Fielding
        {
            get { return Localization.Get("Controls_Keyboard_Fielding"); }
        }
        public static string kControls_Keyboard_Other
        {
            get { return Localization.Get("Controls_Keyboard_Other"); }
        }
        /// <summary>
        /// These direction captions differ from the kkey_UP through kkey_RIGHT key-name getters
        /// further down, which read key_ entries.
        /// </summary>
        public static string kControls_Keyboard_Up
        {
            get { return Localization.Get("Controls_Keyboard_Up"); }
        }
        public static string kControls_Keyboard_Down
        {
            get { return Localization.Get("Controls_Keyboard_Down"); }
        }
        public static string kControls_Keyboard_Left
        {
            get { return Localization.Get("Controls_Keyboard_Left"); }
        }
        public static string kControls_Keyboard_Right
        {
            get { return Localization.Get("Controls_Keyboard_Right"); }
        }
        /// <summary>
        /// Each action caption is a separate lookup. The binding itself is not stored here.
        /// </summary>
        public static string kControls_Keyboard_Swing
        {
            get { return Localization.Get("Controls_Keyboard_Swing"); }
        }
        public static string kControls_Keyboard_Steal
        {
            get { return Localization.Get("Controls_Keyboard_Steal"); }
        }
        public static string kControls_Keyboard_Bunt
        {
            get { return Localization.Get("Controls_Keyboard_Bunt"); }
        }
        public static string kControls_Keyboard_Pitch
        {
            get { return Localization.Get("Controls_Keyboard_Pitch"); }
        }
        public static string kControls_Keyboard_Pickoff
        {
            get { return Localization.Get("Controls_Keyboard_Pickoff"); }
        }
        public static string kControls_Keyboard_Throw
        {
            get { return Localization.Get("Controls_Keyboard_Throw"); }
        }
        public static string kControls_Keyboard_Substitution
        {
            get { return Localization.Get("Controls_Keyboard_Substitution"); }
        }
        public static string kControls_Keyboard_ShowPitcherInfo
        {
            get { return Localization.Get("Controls_Keyboard_ShowPitcherInfo"); }
        }
        /// <summary>
        /// Three separate keys cover pause: this one, kControlPause ("ControlPause") and kkey_PAUSE
        /// ("key_PAUSE").
        /// </summary>
        public static string kControls_Keyboard_Pause
        {
            get { return Localization.Get("Controls_Keyboard_Pause"); }
        }

        /// <summary>
        /// This is distinct from kCreditsTitle, which reads "CreditsTitle".
        /// </summary>
        public static string kCredits
        {
            get { return Localization.Get("Credits"); }
        }

        /// <summary>
        /// This is separate from kFieldingControlType and kControlSchemeOption, each with its own
        /// key.
        /// </summary>
        public static string kControlType
        {
            get { return Localization.Get("ControlType"); }
        }
      
        public static string kControlHardcore
        {
            get { return Localization.Get("ControlHardcore"); }
        }

        public static string kControlNatural
        {
            get { return Localization.Get("ControlNatural"); }
        }
      
        /// <summary>
        /// This is only a caption. No resolution values are formatted here.
        /// </summary>
        public static string kResolutionSelection
        {
            get { return Localization.Get("ResolutionSelection"); }
        }
      
        public static string kWindowMode
        {
            get { return Localization.Get("WindowMode"); }
        }
      
        /// <summary>
        /// The key is "Fullscreen" with no WindowMode prefix, so it does not follow the property
        /// name.
        /// </summary>
        public static string kWindowModeFullscreen
        {
            get { return Localization.Get("Fullscreen"); }
        }
      
        /// <summary>
        /// The key is "Windowed", again without the WindowMode prefix.
        /// </summary>
        public static string kWindowModeWindowed
        {
            get { return Localization.Get("Windowed"); }
        }
      
        public static string kGammaCorrection
        {
            get { return Localization.Get("GammaCorrection"); }
        }
      
        /// <summary>
        /// The three volume captions read separate keys. No volume number is included by these
        /// getters.
        /// </summary>
        public static string kMusicVolume
        {
            get { return Localization.Get("MusicVolume"); }
        }
      
        public static string kSfxVolume
        {
            get { return Localization.Get("SfxVolume"); }
        }

        public static string kVoiceVolume
        {
            get { return Localization.Get("VoiceVolume"); }
        }
      
        /// <summary>
        /// This is separate from kResetSeasonTitle and kResetSeasonDescription further down.
        /// </summary>
        public static string kResetSeason
        {
            get { return Localization.Get("ResetSeason"); }
        }
      
        public static string kResetPostSeason
        {
            get { return Localization.Get("ResetPostSeason"); }
        }
      
        /// <summary>
        /// This is separate from kResetOnboardingButton, kResetOnboardingTitle and
        /// kResetOnboardingDescription, four keys in all.
        /// </summary>
        public static string kResetOnboarding
        {
            get { return Localization.Get("ResetOnboarding"); }
        }

        /// <summary>
        /// This has two companions, kCheckDownloadableRostersButton and
        /// kCheckDownloadableRostersDescription, each reading its own key.
        /// </summary>
        public static string kCheckDownloadableRosters
        {
            get { return Localization.Get("CheckDownloadableRosters"); }
        }

        /// <summary>
        /// Having the opening brace on the declaration line does not change behavior.
        /// </summary>
        public static string kResetOnboardingButton {
            get { return Localization.Get("ResetOnboardingButton"); }
        }
        
        /// <summary>
        /// This is distinct from kViewControllerScheme near the end, which reads
        /// "ViewControllerScheme".
        /// </summary>
        public static string kViewControllerSchemeButton
        {
            get { return Localization.Get("ViewControllerSchemeButton"); }
        }

        public static string kCheckDownloadableRostersButton
        {
            get { return Localization.Get("CheckDownloadableRostersButton"); }
        }

        public static string kCheckDownloadableRostersDescription {
            get { return Localization.Get("CheckDownloadableRostersDescription"); }
        }

        /// <summary>
        /// The calendar getters from here through kCalendarPromptsUniform all read keys prefixed
        /// with Calendar. They are separate from the SeasonHubCalendar keys near the end.
        /// </summary>
        public static string kCalendarTitle {
            get { return Localization.Get("CalendarTitle"); }
        }

        /// <summary>
        /// This and kCalendarRoad read "CalendarHome" and "CalendarRoad". They are not the same
        /// keys as kTeamHome and kTeamAway.
        /// </summary>
        public static string kCalendarHome {
            get { return Localization.Get("CalendarHome"); }
        }

        public static string kCalendarRoad {
            get { return Localization.Get("CalendarRoad"); }
        }

        /// <summary>
        /// The seven day getters run from Sunday to Saturday. There is no array or indexer here, so
        /// a caller turning a day number into text must pick the property itself.
        /// </summary>
        public static string kCalendarDaySunday
        {
            get { return Localization.Get("CalendarDaySunday"); }
        }

        public static string kCalendarDayMonday
        {
            get { return Localization.Get("CalendarDayMonday"); }
        }

        public static string kCalendarDayTuesday
        {
            get { return Localization.Get("CalendarDayTuesday"); }
        }

        public static string kCalendarDayWednesday
        {
            get { return Localization.Get("CalendarDayWednesday"); }
        }

        public static string kCalendarDayThursday
        {
            get { return Localization.Get("CalendarDayThursday"); }
        }

        public static string kCalendarDayFriday
        {
            get { return Localization.Get("CalendarDayFriday"); }
        }

        public static string kCalendarDaySaturday
        {
            get { return Localization.Get("CalendarDaySaturday"); }
        }

        /// <summary>
        /// These twelve month getters are independent of the twelve kNewsPaperMonth getters further
        /// down, which read their own keys, so the two sets can be translated differently.
        /// </summary>
        public static string kCalendarMonthJanuary
        {
            get { return Localization.Get("CalendarMonthJanuary"); }
        }

        public static string kCalendarMonthFebruary
        {
            get { return Localization.Get("CalendarMonthFebruary"); }
        }

        public static string kCalendarMonthMarch
        {
            get { return Localization.Get("CalendarMonthMarch"); }
        }

        public static string kCalendarMonthApril
        {
            get { return Localization.Get("CalendarMonthApril"); }
        }

        public static string kCalendarMonthMay
        {
            get { return Localization.Get("CalendarMonthMay"); }
        }

        public static string kCalendarMonthJune
        {
            get { return Localization.Get("CalendarMonthJune"); }
        }

        public static string kCalendarMonthJuly
        {
            get { return Localization.Get("CalendarMonthJuly"); }
        }

        public static string kCalendarMonthAugust
        {
            get { return Localization.Get("CalendarMonthAugust"); }
        }

        public static string kCalendarMonthSeptember
        {
            get { return Localization.Get("CalendarMonthSeptember"); }
        }

        public static string kCalendarMonthOctober
        {
            get { return Localization.Get("CalendarMonthOctober"); }
        }

        public static string kCalendarMonthNovember
        {
            get { return Localization.Get("CalendarMonthNovember"); }
        }

        public static string kCalendarMonthDecember
        {
            get { return Localization.Get("CalendarMonthDecember"); }
        }

        /// <summary>
        /// The win and loss abbreviations are separate keys from kSeasonStandingWinPrefix and
        /// kSeasonStandingLosePrefix.
        /// </summary>
        public static string kCalendarWinAbbreviation
        {
            get { return Localization.Get("CalendarWinAbbreviation"); }
        }

        public static string kCalendarLoseAbbreviation
        {
            get { return Localization.Get("CalendarLoseAbbreviation"); }
        }

        /// <summary>
        /// It is returned raw. The caller inserts opponent and score values, and the away and home
        /// formats are separate entries, so they can order their arguments differently per
        /// language.
        /// </summary>
        public static string kCalendarPlayedAwayGameInfoFormat
        {
            get { return Localization.Get("CalendarPlayedAwayGameInfoFormat"); }
        }

        /// <summary>
        /// It is the home counterpart of the away format above. Its placeholders must fit whatever
        /// arguments the caller passes to it.
        /// </summary>
        public static string kCalendarPlayedHomeGameInfoFormat
        {
            get { return Localization.Get("CalendarPlayedHomeGameInfoFormat"); }
        }

        /// <summary>
        /// It is returned unformatted. A caller formatting a score with it relies on the entry's
        /// placeholders matching the arguments it supplies.
        /// </summary>
        public static string kCalendarScoreFormat
        {
            get { return Localization.Get("CalendarScoreFormat"); }
        }

        /// <summary>
        /// This is the unplayed-game counterpart of the played formats. The home and away forms are
        /// separate keys.
        /// </summary>
        public static string kCalendarUnplayedHomeGameInfoFormat
        {
            get { return Localization.Get("CalendarUnplayedHomeGameInfoFormat"); }
        }

        public static string kCalendarUnplayedAwayGameInfoFormat
        {
            get { return Localization.Get("CalendarUnplayedAwayGameInfoFormat"); }
        }

        /// <summary>
        /// This and the away VS getter are separate keys from kSeasonHubCalendarObjectVS and
        /// kSeasonHubCalendarObjectAtVS near the end.
        /// </summary>
        public static string kCalendarUnplayedHomeGameVS
        {
            get { return Localization.Get("CalendarUnplayedHomeGameVS"); }
        }

        public static string kCalendarUnplayedAwayGameVS
        {
            get { return Localization.Get("CalendarUnplayedAwayGameVS"); }
        }

        /// <summary>
        /// The calendar prompt getters read keys prefixed CalendarPrompts. They are distinct from
        /// the general Prompt keys at the top.
        /// </summary>
        public static string kCalendarPromptsPlayNext
        {
            get { return Localization.Get("CalendarPromptsPlayNext"); }
        }

        public static string kCalendarPromptsStandings
        {
            get { return Localization.Get("CalendarPromptsStandings"); }
        }

        public static string kCalendarPromptsUniform
        {
            get { return Localization.Get("CalendarPromptsUniform"); }
        }


        /// <summary>
        /// The standings getters down to kSeasonStandingROAD read keys prefixed SeasonStanding.
        /// </summary>
        public static string kSeasonStandingTitle
        {
            get { return Localization.Get("SeasonStandingTitle"); }
        }

        /// <summary>
        /// This and kSeasonStandingNational are league captions. The division prefixes that follow
        /// are separate keys, so a division title is built by callers from two lookups.
        /// </summary>
        public static string kSeasonStandingAmerican
        {
            get { return Localization.Get("SeasonStandingAmerican"); }
        }

        public static string kSeasonStandingNational
        {
            get { return Localization.Get("SeasonStandingNational"); }
        }

        /// <summary>
        /// This prefix key pairs with the East, West and Central division-name keys below. The
        /// combining happens in the caller, not here.
        /// </summary>
        public static string kSeasonStandingAmericanDivisionPrefix
        {
            get { return Localization.Get("SeasonStandingAmericanDivisionPrefix"); }
        }

        public static string kSeasonStandingNationalDivisionPrefix
        {
            get { return Localization.Get("SeasonStandingNationalDivisionPrefix"); }
        }

        /// <summary>
        /// There are three division-name getters. kSeasonHubDivisionAlEast and its siblings near
        /// the end read complete per-division keys instead.
        /// </summary>
        public static string kSeasonStandingDivisionNameEast
        {
            get { return Localization.Get("SeasonStandingDivisionNameEast"); }
        }

        public static string kSeasonStandingDivisionNameWest
        {
            get { return Localization.Get("SeasonStandingDivisionNameWest"); }
        }

        public static string kSeasonStandingDivisionNameCentral
        {
            get { return Localization.Get("SeasonStandingDivisionNameCentral"); }
        }

        /// <summary>
        /// The three legend prefixes are single lookups each. The matching explanations come from
        /// kSeasonStandingLegendWildCard, kSeasonStandingLegendPlayoffClinch and
        /// kSeasonStandingLegendDivisionClinch further down.
        /// </summary>
        public static string kSeasonStandingLegendWPrefix
        {
            get { return Localization.Get("SeasonStandingLegendWPrefix"); }
        }

        public static string kSeasonStandingLegendXPrefix
        {
            get { return Localization.Get("SeasonStandingLegendXPrefix"); }
        }

        public static string kSeasonStandingLegendYPrefix
        {
            get { return Localization.Get("SeasonStandingLegendYPrefix"); }
        }

        /// <summary>
        /// Win prefix, percentage and lose prefix are three separate column keys.
        /// </summary>
        public static string kSeasonStandingWinPrefix
        {
            get { return Localization.Get("SeasonStandingWinPrefix"); }
        }

        public static string kSeasonStandingPct
        {
            get { return Localization.Get("SeasonStandingPct"); }
        }

        public static string kSeasonStandingLosePrefix
        {
            get { return Localization.Get("SeasonStandingLosePrefix"); }
        }
        /// <summary>
        /// This and kSeasonStandingWCGB read separate column keys. So does
        /// kSeasonHubGamesBackSpreadsheetLabel further down.
        /// </summary>
        public static string kSeasonStandingGB
        {
            get { return Localization.Get("SeasonStandingGB"); }
        }

        public static string kSeasonStandingWCGB
        {
            get { return Localization.Get("SeasonStandingWCGB"); }
        }

        public static string kSeasonStandingL10
        {
            get { return Localization.Get("SeasonStandingL10"); }
        }

        public static string kSeasonStandingLegendWildCard
        {
            get { return Localization.Get("SeasonStandingLegendWildCard"); }
        }

        public static string kSeasonStandingLegendPlayoffClinch
        {
            get { return Localization.Get("SeasonStandingLegendPlayoffClinch"); }
        }

        public static string kSeasonStandingLegendDivisionClinch
        {
            get { return Localization.Get("SeasonStandingLegendDivisionClinch"); }
        }

        /// <summary>
        /// The property names and keys here use uppercase STRK, HOME and ROAD. They are not the
        /// same entries as kLeaderboardStatSTRK or kCalendarHome.
        /// </summary>
        public static string kSeasonStandingSTRK
        {
            get { return Localization.Get("SeasonStandingSTRK"); }
        }

        public static string kSeasonStandingHOME
        {
            get { return Localization.Get("SeasonStandingHOME"); }
        }

        public static string kSeasonStandingROAD
        {
            get { return Localization.Get("SeasonStandingROAD"); }
        }

        /// <summary>
        /// This is distinct from kLeaderboardsLabel and kRankedLeaderBoardTitle.
        /// </summary>
        public static string kLeaderboardTitle
        {
            get { return Localization.Get("LeaderboardTitle"); }
        }

        /// <summary>
        /// The property name and key both read Battings with a trailing s, while the sibling
        /// getters use Fielding, Running and Pitching.
        /// </summary>
        public static string kControlsSubTitleBattings
        {
            get { return Localization.Get("ControlsSubTitleBattings"); }
        }

        public static string kControlsSubTitleFielding
        {
            get { return Localization.Get("ControlsSubTitleFielding"); }
        }

        public static string kControlsSubTitleRunning
        {
            get { return Localization.Get("ControlsSubTitleRunning"); }
        }

        public static string kControlsSubTitlePitching
        {
            get { return Localization.Get("ControlsSubTitlePitching"); }
        }

        /// <summary>
        /// The controller captions from here through kControlBattingOrPitchingY read keys that
        /// match their property names minus the k.
        /// </summary>
        public static string kControlXboxAction
        {
            get { return Localization.Get("ControlXboxAction"); }
        }

        /// <summary>
        /// The button prefixes A, B, X, Y, RB and LB are separate keys. Action descriptions such as
        /// kControlBattingA are separate keys again, so a full line is assembled by the caller.
        /// </summary>
        public static string kControlXboxAPrefix
        {
            get { return Localization.Get("ControlXboxAPrefix"); }
        }

        public static string kControlXboxBPrefix
        {
            get { return Localization.Get("ControlXboxBPrefix"); }
        }

        public static string kControlXboxXPrefix
        {
            get { return Localization.Get("ControlXboxXPrefix"); }
        }

        public static string kControlXboxYPrefix
        {
            get { return Localization.Get("ControlXboxYPrefix"); }
        }

        public static string kControlXboxRBPrefix
        {
            get { return Localization.Get("ControlXboxRBPrefix"); }
        }

        public static string kControlXboxLBPrefix
        {
            get { return Localization.Get("ControlXboxLBPrefix"); }
        }

        public static string kControlDirectionalControl
        {
            get { return Localization.Get("ControlDirectionalControl"); }
        }

        public static string kControlPause
        {
            get { return Localization.Get("ControlPause"); }
        }

        /// <summary>
        /// This and the getters after it read one key per mode and button. The button a description
        /// applies to is fixed only by the key name.
        /// </summary>
        public static string kControlFieldingA
        {
            get { return Localization.Get("ControlFieldingA"); }
        }

        public static string kControlRunningA
        {
            get { return Localization.Get("ControlRunningA"); }
        }

        public static string kControlRunningX
        {
            get { return Localization.Get("ControlRunningX"); }
        }

        public static string kControlPitchingA
        {
            get { return Localization.Get("ControlPitchingA"); }
        }

        public static string kControlPitchingX
        {
            get { return Localization.Get("ControlPitchingX"); }
        }

        public static string kControlPitchingRB
        {
            get { return Localization.Get("ControlPitchingRB"); }
        }

        public static string kControlBattingA
        {
            get { return Localization.Get("ControlBattingA"); }
        }

        public static string kControlBattingX
        {
            get { return Localization.Get("ControlBattingX"); }
        }

        public static string kControlBattingB
        {
            get { return Localization.Get("ControlBattingB"); }
        }

        public static string kControlBattingRB
        {
            get { return Localization.Get("ControlBattingRB"); }
        }

        public static string kControlBattingOrPitchingY
        {
            get { return Localization.Get("ControlBattingOrPitchingY"); }
        }

        /// <summary>
        /// This is distinct from kCredits, which reads "Credits".
        /// </summary>
        public static string kCreditsTitle
        {
            get { return Localization.Get("CreditsTitle"); }
        }

        /// <summary>
        /// The newspaper getters from here through kNewsPaperSo read keys prefixed NewsPaper with a
        /// capital P. kNewspaperTieHeader, later in the file, uses a lowercase p in both property
        /// and key.
        /// </summary>
        public static string kNewsPaperTitle
        {
            get { return Localization.Get("NewsPaperTitle"); }
        }

        public static string kNewsPaperContinue
        {
            get { return Localization.Get("NewsPaperContinue"); }
        }

        /// <summary>
        /// It is returned raw. Whatever date fields it expects are supplied by the caller, and the
        /// order of those fields is set by each language's entry.
        /// </summary>
        public static string kNewsPaperDateFormat
        {
            get { return Localization.Get("NewsPaperDateFormat"); }
        }

        /// <summary>
        /// The player and AI winner and loser formats are four separate keys. Each is returned
        /// unformatted for the caller to fill.
        /// </summary>
        public static string kNewsPaperPlayerWinnerFormat
        {
            get { return Localization.Get("NewsPaperPlayerWinnerFormat"); }
        }

        public static string kNewsPaperPlayerLoserFormat
        {
            get { return Localization.Get("NewsPaperPlayerLoserFormat"); }
        }

        public static string kNewsPaperAIWinnerFormat
        {
            get { return Localization.Get("NewsPaperAIWinnerFormat"); }
        }

        public static string kNewsPaperAILoserFormat
        {
            get { return Localization.Get("NewsPaperAILoserFormat"); }
        }

        public static string kNewsPaperPlayerWorldSeriesWin
        {
            get { return Localization.Get("NewsPaperPlayerWorldSeriesWin"); }
        }

        /// <summary>
        /// This and the elimination format below are returned raw, and the caller supplies any
        /// arguments they carry.
        /// </summary>
        public static string kNewsPaperPlayerSeriesWinFormat
        {
            get { return Localization.Get("NewsPaperPlayerSeriesWinFormat"); }
        }

        public static string kNewsPaperPlayerSeriesEliminationFormat
        {
            get { return Localization.Get("NewsPaperPlayerSeriesEliminationFormat"); }
        }

        /// <summary>
        /// The lead, tied and trail formats are separate keys. Choosing among them by series score
        /// is left to the caller.
        /// </summary>
        public static string kNewsPaperSeriesLeadFormat
        {
            get { return Localization.Get("NewsPaperSeriesLeadFormat"); }
        }

        public static string kNewsPaperSeriesTiedFormat
        {
            get { return Localization.Get("NewsPaperSeriesTiedFormat"); }
        }

        public static string kNewsPaperSeriesTrailFormat
        {
            get { return Localization.Get("NewsPaperSeriesTrailFormat"); }
        }

        /// <summary>
        /// The key spells SubTitle with a capital T, "NewsPaperAllStarGameSubTitle", while the
        /// property name spells Subtitle.
        /// </summary>
        public static string kNewsPaperAllStarGameSubtitle
        {
            get { return Localization.Get("NewsPaperAllStarGameSubTitle"); }
        }

        public static string kNewsPaperAllStarGameLossSubTitle
        {
            get { return Localization.Get("NewsPaperAllStarGameLossSubTitle"); }
        }

        /// <summary>
        /// It is returned unformatted, like the other format getters, for the caller to fill with
        /// time values.
        /// </summary>
        public static string kNewsPaperGameTimeFormat
        {
            get { return Localization.Get("NewsPaperGameTimeFormat"); }
        }

        /// <summary>
        /// These twelve month getters read NewsPaperMonth keys, independent of the Calendar month
        /// keys above. There is no index, so callers choose the property by month.
        /// </summary>
        public static string kNewsPaperMonthJanuary
        {
            get { return Localization.Get("NewsPaperMonthJanuary"); }
        }

        public static string kNewsPaperMonthFebruary
        {
            get { return Localization.Get("NewsPaperMonthFebruary"); }
        }

        public static string kNewsPaperMonthMarch
        {
            get { return Localization.Get("NewsPaperMonthMarch"); }
        }

        public static string kNewsPaperMonthApril
        {
            get { return Localization.Get("NewsPaperMonthApril"); }
        }

        public static string kNewsPaperMonthMay
        {
            get { return Localization.Get("NewsPaperMonthMay"); }
        }

        public static string kNewsPaperMonthJune
        {
            get { return Localization.Get("NewsPaperMonthJune"); }
        }

        public static string kNewsPaperMonthJuly
        {
            get { return Localization.Get("NewsPaperMonthJuly"); }
        }

        public static string kNewsPaperMonthAugust
        {
            get { return Localization.Get("NewsPaperMonthAugust"); }
        }

        public static string kNewsPaperMonthSeptember
        {
            get { return Localization.Get("NewsPaperMonthSeptember"); }
        }

        public static string kNewsPaperMonthOctober
        {
            get { return Localization.Get("NewsPaperMonthOctober"); }
        }

        public static string kNewsPaperMonthNovember
        {
            get { return Localization.Get("NewsPaperMonthNovember"); }
        }

        public static string kNewsPaperMonthDecember
        {
            get { return Localization.Get("NewsPaperMonthDecember"); }
        }

        /// <summary>
        /// The four series-name getters and kNewsPaperWorldSeries are plain lookups, and none is
        /// selected automatically here.
        /// </summary>
        public static string kNewsPaperALCS
        {
            get { return Localization.Get("NewsPaperALCS"); }
        }

        public static string kNewsPaperALDS
        {
            get { return Localization.Get("NewsPaperALDS"); }
        }

        public static string kNewsPaperNLCS
        {
            get { return Localization.Get("NewsPaperNLCS"); }
        }

        public static string kNewsPaperNLDS
        {
            get { return Localization.Get("NewsPaperNLDS"); }
        }

        public static string kNewsPaperWorldSeries
        {
            get { return Localization.Get("NewsPaperWorldSeries"); }
        }

        /// <summary>
        /// The box-score abbreviations from here to kNewsPaperSo read NewsPaper keys. They are
        /// distinct from the LeaderboardStat and PlayerStats keys for similar statistics, so each
        /// screen's abbreviations can differ.
        /// </summary>
        public static string kNewsPaperAB
        {
            get { return Localization.Get("NewsPaperAB"); }
        }

        public static string kNewsPaperH
        {
            get { return Localization.Get("NewsPaperH"); }
        }

        public static string kNewsPaper2B
        {
            get { return Localization.Get("NewsPaper2B"); }
        }

        public static string kNewsPaper3B
        {
            get { return Localization.Get("NewsPaper3B"); }
        }

        public static string kNewsPaperBB
        {
            get { return Localization.Get("NewsPaperBB"); }
        }

        public static string kNewsPaperR
        {
            get { return Localization.Get("NewsPaperR"); }
        }

        public static string kNewsPaperE
        {
            get { return Localization.Get("NewsPaperE"); }
        }

        public static string kNewsPaperSb
        {
            get { return Localization.Get("NewsPaperSb"); }
        }

        public static string kNewsPaperHr
        {
            get { return Localization.Get("NewsPaperHr"); }
        }

        public static string kNewsPaperSo
        {
            get { return Localization.Get("NewsPaperSo"); }
        }

        /// <summary>
        /// This is separate from kPromptGoToNextGame further down, which reads
        /// "PromptGoToNextGame".
        /// </summary>
        public static string kPromptNextGame
        {
            get { return Localization.Get("PromptNextGame"); }
        }

        /// <summary>
        /// The postseason getters through kPostSeasonPromptsEndFull read keys prefixed PostSeason.
        /// They are separate from the FullPostSeason keys near the top.
        /// </summary>
        public static string kPostSeasonTitle
        {
            get { return Localization.Get("PostSeasonTitle"); }
        }

        public static string kPostSeasonPromptsPlayNext
        {
            get { return Localization.Get("PostSeasonPromptsPlayNext"); }
        }

        public static string kPostSeasonPromptsPlayFirst
        {
            get { return Localization.Get("PostSeasonPromptsPlayFirst"); }
        }

        public static string kPostSeasonPromptsRandomize
        {
            get { return Localization.Get("PostSeasonPromptsRandomize"); }
        }

        public static string kPostSeasonPromptsUniform
        {
            get { return Localization.Get("PostSeasonPromptsUniform"); }
        }

        /// <summary>
        /// It is returned raw. The game number is inserted by the caller.
        /// </summary>
        public static string kPostSeasonGameNumberFormat
        {
            get { return Localization.Get("PostSeasonGameNumberFormat"); }
        }

        /// <summary>
        /// This and kPostSeasonPromptsEndFull are two separate keys. Choosing between them is up to
        /// callers.
        /// </summary>
        public static string kPostSeasonPromptsEndStandalone
        {
            get { return Localization.Get("PostSeasonPromptsEndStandalone"); }
        }

        public static string kPostSeasonPromptsEndFull
        {
            get { return Localization.Get("PostSeasonPromptsEndFull"); }
        }

        /// <summary>
        /// This and kBatterSubstitution are distinct from kPitcherSubstitutionControl and
        /// kBatterSubstitutionControl near the end.
        /// </summary>
        public static string kPitcherSubstitution
        {
            get { return Localization.Get("PitcherSubstitution"); }
        }

        public static string kBatterSubstitution
        {
            get { return Localization.Get("BatterSubstitution"); }
        }

        public static string kTodaysPitchers
        {
            get { return Localization.Get("TodaysPitchers"); }
        }

        public static string kPitcherSelection
        {
            get { return Localization.Get("PitcherSelection"); }
        }

        /// <summary>
        /// This and kPlayerUsed read "PlayerCurrent" and "PlayerUsed". They are not related to
        /// kRosterCurrent.
        /// </summary>
        public static string kPlayerCurrent
        {
            get { return Localization.Get("PlayerCurrent"); }
        }

        public static string kPlayerUsed
        {
            get { return Localization.Get("PlayerUsed"); }
        }

        /// <summary>
        /// The popup answers from here through kPopupAnswerSignIn share the PopupAnswer key prefix.
        /// So does kConfirm near the end, whose key is "PopupAnswerConfirm".
        /// </summary>
        public static string kPopupAnswerYes
        {
            get { return Localization.Get("PopupAnswerYes"); }
        }

        public static string kPopupAnswerNo
        {
            get { return Localization.Get("PopupAnswerNo"); }
        }

        public static string kPopupAnswerOk
        {
            get { return Localization.Get("PopupAnswerOk"); }
        }

        /// <summary>
        /// This is distinct from kNoStorageDevice, which reads
        /// "StorageDevice_ContinueWithoutSaving".
        /// </summary>
        public static string kPopupAnswerContinueWithoutSaving
        {
            get { return Localization.Get("PopupAnswerContinueWithoutSaving"); }
        }

        public static string kPopupAnswerSignIn
        {
            get { return Localization.Get("PopupAnswerSignIn"); }
        }

        /// <summary>
        /// The title and description getters for each reset action are separate lookups, and
        /// callers combine them.
        /// </summary>
        public static string kResetSeasonTitle
        {
            get { return Localization.Get("ResetSeasonTitle"); }
        }

        public static string kResetSeasonDescription
        {
            get { return Localization.Get("ResetSeasonDescription"); }
        }

        public static string kResetPostSeasonTitle
        {
            get { return Localization.Get("ResetPostSeasonTitle"); }
        }

        /// <summary>
        /// The key is "ResetPostDescription". It lacks the Season part that kResetPostSeasonTitle
        /// keeps in its key, "ResetPostSeasonTitle".
        /// </summary>
        public static string kResetPostDescription
        {
            get { return Localization.Get("ResetPostDescription"); }
        }

        public static string kResetOnboardingTitle
        {
            get { return Localization.Get("ResetOnboardingTitle"); }
        }

        public static string kResetOnboardingDescription
        {
            get { return Localization.Get("ResetOnboardingDescription"); }
        }

        /// <summary>
        /// The season and postseason final-state pairs read four separate keys.
        /// </summary>
        public static string kFullSeasonFinalStateTitle
        {
            get { return Localization.Get("FullSeasonFinalStateTitle"); }
        }

        public static string kFullSeasonFinalStateDescription
        {
            get { return Localization.Get("FullSeasonFinalStateDescription"); }
        }

        public static string kPostSeasonFinalStateTitle
        {
            get { return Localization.Get("PostSeasonFinalStateTitle"); }
        }

        public static string kPostSeasonFinalStateDescription
        {
            get { return Localization.Get("PostSeasonFinalStateDescription"); }
        }

        public static string kQuitGameTitle
        {
            get { return Localization.Get("QuitGameTitle"); }
        }

        public static string kQuitGameDescription
        {
            get { return Localization.Get("QuitGameDescription"); }
        }

        /// <summary>
        /// This pair and the kLostInPostSeason pair below are independent title and description
        /// keys.
        /// </summary>
        public static string kNotQualifiedTitle
        {
            get { return Localization.Get("NotQualifiedTitle"); }
        }

        public static string kNotQualifiedDescription
        {
            get { return Localization.Get("NotQualifiedDescription"); }
        }

        public static string kLostInPostSeasonTitle
        {
            get { return Localization.Get("LostInPostSeasonTitle"); }
        }

        public static string kLostInPostSeasonDescription
        {
            get { return Localization.Get("LostInPostSeasonDescription"); }
        }

        /// <summary>
        /// The filter getters are declared as Type1, Type2, Favorites, Type3. Declaration order has
        /// no effect, since each reads only its own key.
        /// </summary>
        public static string kLeaderboardFilterType1
        {
            get { return Localization.Get("LeaderboardFilterType1"); }
        }

        public static string kLeaderboardFilterType2
        {
            get { return Localization.Get("LeaderboardFilterType2"); }
        }

        public static string kLeaderboardFilterTypeFavorites
        {
            get { return Localization.Get("LeaderboardFilterTypeFavorites"); }
        }

        public static string kLeaderboardFilterType3
        {
            get { return Localization.Get("LeaderboardFilterType3"); }
        }

        /// <summary>
        /// These prompts are separate from the general Prompt keys at the top of the class.
        /// </summary>
        public static string kLeaderboardPromptSort
        {
            get { return Localization.Get("LeaderboardPromptSort"); }
        }

        public static string kLeaderboardPromptNavigation
        {
            get { return Localization.Get("LeaderboardPromptNavigation"); }
        }

        public static string kLeaderboardViewProfile
        {
            get { return Localization.Get("LeaderboardViewProfile"); }
        }

        /// <summary>
        /// This is distinct from kOnlineViewGamerCard below, whose key is "Online_ViewGamerCard".
        /// </summary>
        public static string kLeaderboardViewGamerCard
        {
            get { return Localization.Get("LeaderboardViewGamerCard"); }
        }

        /// <summary>
        /// This is separate from kRank further down, which reads "Rank".
        /// </summary>
        public static string kLeaderboardRank
        {
            get { return Localization.Get("LeaderboardRank"); }
        }

        public static string kLeaderboardGamertag
        {
            get { return Localization.Get("LeaderboardGamertag"); }
        }

        /// <summary>
        /// The key has an underscore after Online that the property name omits.
        /// </summary>
        public static string kOnlineViewGamerCard
        {
            get { return Localization.Get("Online_ViewGamerCard"); }
        }

        public static string kOnlineID
        {
            get { return Localization.Get("OnlineID"); }
        }

        public static string kLeaderboardYouTag
        {
            get { return Localization.Get("LeaderboardYouTag"); }
        }

        /// <summary>
        /// Each leaderboard statistic has a short getter and a Full getter reading separate keys,
        /// through kLeaderboardStatSoFull. More short stat keys appear near the end.
        /// </summary>
        public static string kLeaderboardStatW
        {
            get { return Localization.Get("LeaderboardStatW"); }
        }

        public static string kLeaderboardStatWFull
        {
            get { return Localization.Get("LeaderboardStatWFull"); }
        }

        public static string kLeaderboardStatPct
        {
            get { return Localization.Get("LeaderboardStatPct"); }
        }

        public static string kLeaderboardStatPctFull
        {
            get { return Localization.Get("LeaderboardStatPctFull"); }
        }

        public static string kLeaderboardStatHr
        {
            get { return Localization.Get("LeaderboardStatHr"); }
        }

        public static string kLeaderboardStatHrFull
        {
            get { return Localization.Get("LeaderboardStatHrFull"); }
        }

        public static string kLeaderboardStatR
        {
            get { return Localization.Get("LeaderboardStatR"); }
        }

        public static string kLeaderboardStatRFull
        {
            get { return Localization.Get("LeaderboardStatRFull"); }
        }

        public static string kLeaderboardStatSb
        {
            get { return Localization.Get("LeaderboardStatSb"); }
        }

        public static string kLeaderboardStatSbFull
        {
            get { return Localization.Get("LeaderboardStatSbFull"); }
        }

        public static string kLeaderboardStatAvg
        {
            get { return Localization.Get("LeaderboardStatAvg"); }
        }

        public static string kLeaderboardStatAvgFull
        {
            get { return Localization.Get("LeaderboardStatAvgFull"); }
        }

        public static string kLeaderboardStatEra
        {
            get { return Localization.Get("LeaderboardStatEra"); }
        }

        public static string kLeaderboardStatEraFull
        {
            get { return Localization.Get("LeaderboardStatEraFull"); }
        }

        public static string kLeaderboardStatSo
        {
            get { return Localization.Get("LeaderboardStatSo"); }
        }

        public static string kLeaderboardStatSoFull
        {
            get { return Localization.Get("LeaderboardStatSoFull"); }
        }

        /// <summary>
        /// The pause menu labels read PauseMenu keys. They are distinct from kPauseLabel and
        /// kPauseHelpLabel.
        /// </summary>
        public static string kPauseMenuSubstitutionLabel
        {
            get { return Localization.Get("PauseMenuSubstitutionLabel"); }
        }

        public static string kPauseMenuOptionsLabel
        {
            get { return Localization.Get("PauseMenuOptionsLabel"); }
        }

        public static string kPauseMenuQuitGameLabel
        {
            get { return Localization.Get("PauseMenuQuitGameLabel"); }
        }

        /// <summary>
        /// The two mobile input captions are plain lookups. No input mode is chosen here.
        /// </summary>
        public static string kMobileInputClassicLabel
        {
            get { return Localization.Get("MobileInputClassicLabel"); }
        }

        public static string kMobileInputTouchLabel
        {
            get { return Localization.Get("MobileInputTouchLabel"); }
        }

        /// <summary>
        /// There are three ordinal keys and one default key for inning abbreviations. Picking among
        /// them for a given inning number is left to callers.
        /// </summary>
        public static string kFirstInningAbbrv
        {
            get { return Localization.Get("FirstInningAbbrv"); }
        }

        public static string kSecondInningAbbrv
        {
            get { return Localization.Get("SecondInningAbbrv"); }
        }

        public static string kThirdInningAbbrv
        {
            get { return Localization.Get("ThirdInningAbbrv"); }
        }

        public static string kDefaultInningAbbrv
        {
            get { return Localization.Get("DefaultInningAbbrv"); }
        }

        /// <summary>
        /// The title and the choice text are separate keys. Any season lengths inside the choice
        /// text are filled by the caller.
        /// </summary>
        public static string kPopupSeasonLengthTitle
        {
            get { return Localization.Get("PopupSeasonLengthTitle"); }
        }

        public static string kPopupSeasonLengthChoice
        {
            get { return Localization.Get("PopupSeasonLengthChoice"); }
        }

        /// <summary>
        /// This is distinct from kResumeLabel near the end, which reads "ResumeLabel".
        /// </summary>
        public static string kPauseMenuResumeLabel
        {
            get { return Localization.Get("PauseMenuResumeLabel"); }
        }

        public static string kNeedFullGame
        {
            get { return Localization.Get("NeedFullGame"); }
        }

        public static string kPauseLabel
        {
            get { return Localization.Get("PauseLabel"); }
        }

        public static string kAboutRBI
        {
            get { return Localization.Get("AboutRBI"); }
        }

        /// <summary>
        /// The key capitalizes the B in "FetchingLeaderBoards", unlike the property name.
        /// </summary>
        public static string kFetchingLeaderboards
        {
            get { return Localization.Get("FetchingLeaderBoards"); }
        }

        /// <summary>
        /// This, kRBIChallengeCompleted and kRBIDaily read three independent keys.
        /// </summary>
        public static string kRBIChallenge
        {
            get { return Localization.Get("RBIChallenge"); }
        }
        
        /// <summary>
        /// The key has an underscore, "NotSignedIn_Generic", which the property name drops.
        /// </summary>
        public static string kNotSignedInGeneric
        {
            get { return Localization.Get("NotSignedIn_Generic"); }
        }

        /// <summary>
        /// The key is "NotSignedIn_Generic_SignInNow". The property name is shorter and spells
        /// SignNow.
        /// </summary>
        public static string kNotSignedInGenericSignNow
        {
            get { return Localization.Get("NotSignedIn_Generic_SignInNow"); }
        }

        /// <summary>
        /// The sign-in getters from here to kNotSignedInNoOnlineSignInNow read keys with
        /// underscores that the property names remove.
        /// </summary>
        public static string kNotSignedInXboxLiveNoOnline
        {
            get { return Localization.Get("NotSignedIn_XboxLive_NoOnline"); }
        }

        public static string kNotSignedInNoOnline
        {
            get { return Localization.Get("NotSignedIn_NoOnline"); }
        }

        public static string kNotSignedInNoOnlineSignInNow
        {
            get { return Localization.Get("NotSignedIn_NoOnline_SignInNow"); }
        }

        /// <summary>
        /// This and the stats-recording variant below are separate keys.
        /// </summary>
        public static string kOnlineSignedInRequired
        {
            get { return Localization.Get("OnlineSignedInRequired"); }
        }

        public static string kOnlineSignedInRequiredForStatsRecording
        {
            get { return Localization.Get("OnlineSignedInRequiredForStatsRecording"); }
        }

        public static string kSignedOut_NoLeaderboards
        {
            get { return Localization.Get("SignedOut_NoLeaderboards"); }
        }

        public static string kDisconnected_XboxLive_NoLeaderboards
        {
            get { return Localization.Get("Disconnected_XboxLive_NoLeaderboards"); }
        }

        /// <summary>
        /// The key is "SignedOut_Title". It is not the same entry as kSignedOutTitle near the end,
        /// which reads "SignedOutTitle".
        /// </summary>
        public static string kSignedOut_Title
        {
            get { return Localization.Get("SignedOut_Title"); }
        }

        public static string kDisconnected_Title
        {
            get { return Localization.Get("Disconnected_Title"); }
        }

        /// <summary>
        /// This is a generic title, separate from kLeaderboardsErrorTitle and
        /// kStorageDevice_Error_Title.
        /// </summary>
        public static string kErrorTitle
        {
            get { return Localization.Get("ErrorTitle"); }
        }

        public static string kRBIChallengeCompleted
        {
            get { return Localization.Get("RBIChallengeCompleted"); }
        }

        public static string kUnlocked
        {
            get { return Localization.Get("Unlocked"); }
        }

        public static string kRBIDaily
        {
            get { return Localization.Get("RBIDaily"); }
        }

        /// <summary>
        /// This is a standalone NewsPaper key, separate from the NewsPaper group above.
        /// </summary>
        public static string kNewsPaperFinal
        {
            get { return Localization.Get("NewsPaperFinal"); }
        }

        /// <summary>
        /// It is a plain lookup. Any name shown with it comes from the data, not from code.
        /// </summary>
        public static string kStatsPoweredBy
        {
            get { return Localization.Get("StatsPoweredBy"); }
        }

        public static string kPromptGoToNextGame
        {
            get { return Localization.Get("PromptGoToNextGame"); }
        }

        public static string kHowToUnlock
        {
            get { return Localization.Get("HowToUnlock"); }
        }

        /// <summary>
        /// The save-data getters read keys with underscores ("SaveData_Title" and the SubTitle
        /// keys) that the property names drop.
        /// </summary>
        public static string kSaveDataTitle
        {
            get { return Localization.Get("SaveData_Title"); }
        }

        public static string kSaveDataSettingsSubTitle
        {
            get { return Localization.Get("SaveData_Settings_SubTitle"); }
        }

        public static string kSaveDataProgressSubTitle
        {
            get { return Localization.Get("SaveData_Progress_SubTitle"); }
        }

        public static string kSaveDataRostersSubTitle
        {
            get { return Localization.Get("SaveData_Rosters_SubTitle"); }
        }

        /// <summary>
        /// The key is "NotEnoughSpace_CantSave". It is separate from kDiskFullErrorPopUpDescription
        /// further down.
        /// </summary>
        public static string kNotEnoughSpaceCantSave
        {
            get { return Localization.Get("NotEnoughSpace_CantSave"); }
        }

        public static string kWarningNotSaveDataOwner
        {
            get { return Localization.Get("Warning_NotSaveDataOwner"); }
        }

        /// <summary>
        /// This is a single key, distinct from kLeaderboardsErrorWriteTimeout.
        /// </summary>
        public static string kScoreboardErrorHasOccurred
        {
            get { return Localization.Get("ScoreboardErrorHasOccurred"); }
        }

        public static string kWarningServiceUnavailable
        {
            get { return Localization.Get("Warning_ServiceUnavailable"); }
        }

        /// <summary>
        /// This and kAutosaveIntroMessage read "Autosave_Title" and "Autosave_IntroMessage".
        /// </summary>
        public static string kAutosaveTitle
        {
            get { return Localization.Get("Autosave_Title"); }
        }

        public static string kAutosaveIntroMessage
        {
            get { return Localization.Get("Autosave_IntroMessage"); }
        }

        /// <summary>
        /// The key is "StorageDevice_Warning_Title". The property name does not mention Title.
        /// </summary>
        public static string kWarningStorageDevice
        {
            get { return Localization.Get("StorageDevice_Warning_Title"); }
        }

        /// <summary>
        /// The key is "StorageDevice_NoneSelected", which does not follow the property name.
        /// </summary>
        public static string kStorageDeviceNotSelected
        {
            get { return Localization.Get("StorageDevice_NoneSelected"); }
        }

        /// <summary>
        /// The key is "NotSignedIn_Title". It is separate from the other NotSignedIn keys.
        /// </summary>
        public static string kNotSignedIn
        {
            get { return Localization.Get("NotSignedIn_Title"); }
        }

        /// <summary>
        /// The property name keeps the key's underscores exactly, and the key is the name minus the
        /// k.
        /// </summary>
        public static string kNoInternet_X1Generic_Title
        {
            get { return Localization.Get("NoInternet_X1Generic_Title"); }
        }

        public static string kNoInternet_X1Generic
        {
            get { return Localization.Get("NoInternet_X1Generic"); }
        }

        /// <summary>
        /// Each title and message pair in the no-internet group reads two keys.
        /// </summary>
        public static string kNoInternet_RecordOnLeaderboards_Title
        {
            get { return Localization.Get("NoInternet_RecordOnLeaderboards_Title"); }
        }

        public static string kNoInternet_RecordOnLeaderboards
        {
            get { return Localization.Get("NoInternet_RecordOnLeaderboards"); }
        }

        public static string kNoInternet_AccessOnLeaderboards_Title
        {
            get { return Localization.Get("NoInternet_AccessOnLeaderboards_Title"); }
        }

        public static string kNoInternet_AccessOnLeaderboards
        {
            get { return Localization.Get("NoInternet_AccessOnLeaderboards"); }
        }

        /// <summary>
        /// The key is "XboxLive_Warning_Title". The property name drops the underscores and the
        /// word Warning's separator.
        /// </summary>
        public static string kXboxLiveWarningTitle
        {
            get { return Localization.Get("XboxLive_Warning_Title"); }
        }

        public static string kXboxLiveNoLeaderboards
        {
            get { return Localization.Get("XboxLive_NoLeaderboards"); }
        }

        public static string kXboxLiveNoInternetForRosters
        {
            get { return Localization.Get("XboxLive_NoInternetForRosters"); }
        }

        /// <summary>
        /// The property keeps one underscore from its key "XboxLive_NoRecordOnLeaderboards".
        /// </summary>
        public static string kXboxLive_NoRecordOnLeaderboards
        {
            get { return Localization.Get("XboxLive_NoRecordOnLeaderboards"); }
        }

        public static string kNotSignedInAchievements
        {
            get { return Localization.Get("NotSignedIn_Achievements"); }
        }

        /// <summary>
        /// The data-corrupted getters through kDataCorrupted_DLC read keys equal to their names
        /// minus the k. The per-file variants near the end read Options_, Rosters_ and Save_
        /// prefixed keys.
        /// </summary>
        public static string kDataCorrupted_Title
        {
            get { return Localization.Get("DataCorrupted_Title"); }
        }

        public static string kDataCorrupted_PleaseExit
        {
            get { return Localization.Get("DataCorrupted_PleaseExit"); }
        }

        public static string kDataCorrupted_Message
        {
            get { return Localization.Get("DataCorrupted_Message"); }
        }

        public static string kDataCorrupted_DLC
        {
            get { return Localization.Get("DataCorrupted_DLC"); }
        }

        /// <summary>
        /// Both property and key use a lowercase p in Newspaper. The newspaper getters above use
        /// NewsPaper with a capital P.
        /// </summary>
        public static string kNewspaperTieHeader
        {
            get { return Localization.Get("NewspaperTieHeader"); }
        }

        public static string kNewspaperTieSubHeader
        {
            get { return Localization.Get("NewspaperTieSubHeader"); }
        }

        /// <summary>
        /// The key is "NotSignedIn_MustSignInToSave". It is separate from kOnlineSignedInRequired.
        /// </summary>
        public static string kNotSignedInMustSignInToSave
        {
            get { return Localization.Get("NotSignedIn_MustSignInToSave"); }
        }
      
        /// <summary>
        /// This is the singular key. kInnings above reads the plural "Innings".
        /// </summary>
        public static string kInning
        {
            get { return Localization.Get("Inning"); }
        }

        /// <summary>
        /// The upsell getters through kUpsellText5 read plain Upsell keys.
        /// </summary>
        public static string kUpsellQuit
        {
            get { return Localization.Get("UpsellQuit"); }
        }

        public static string kUpsellBuy
        {
            get { return Localization.Get("UpsellBuy"); }
        }

        public static string kUpsellBackToGame
        {
            get { return Localization.Get("UpsellBackToGame"); }
        }

        /// <summary>
        /// There are five numbered text keys, with no count or loop here. A caller cycling through
        /// them must name each property.
        /// </summary>
        public static string kUpsellText1
        {
            get { return Localization.Get("UpsellText1"); }
        }

        public static string kUpsellText2
        {
            get { return Localization.Get("UpsellText2"); }
        }

        public static string kUpsellText3
        {
            get { return Localization.Get("UpsellText3"); }
        }

        public static string kUpsellText4
        {
            get { return Localization.Get("UpsellText4"); }
        }

        public static string kUpsellText5
        {
            get { return Localization.Get("UpsellText5"); }
        }

        /// <summary>
        /// This property lacks the k prefix that the other properties carry, except P2JoinKeyboard
        /// below, so callers refer to it as P2Join.
        /// </summary>
        public static string P2Join
        {
            get { return Localization.Get("P2Join"); }
        }

        /// <summary>
        /// It also lacks the k prefix. It reads "P2JoinKeyboard".
        /// </summary>
        public static string P2JoinKeyboard {
            get { return Localization.Get("P2JoinKeyboard"); }
        }

        /// <summary>
        /// The key is "StorageDevice_ContinueWithoutSaving", unrelated to the property name.
        /// </summary>
        public static string kNoStorageDevice
        {
            get { return Localization.Get("StorageDevice_ContinueWithoutSaving"); }
        }

        /// <summary>
        /// The key is "OnlineDisabled_Title", and the parental-controls message below reads
        /// "OnlineDisabled_ParentalControls".
        /// </summary>
        public static string kOnlineDisabledTitle
        {
            get { return Localization.Get("OnlineDisabled_Title"); }
        }

        public static string kOnlineDisabledParentalControls
        {
            get { return Localization.Get("OnlineDisabled_ParentalControls"); }
        }

        /// <summary>
        /// The key is "TrialLeaderboard_Title". kTrialLeaderboard reads "TrialLeaderboard".
        /// </summary>
        public static string kTrialLeaderboardTitle
        {
            get { return Localization.Get("TrialLeaderboard_Title"); }
        }

        public static string kTrialOnline
        {
            get { return Localization.Get("TrialOnline"); }
        }

        public static string kTrialLeaderboard
        {
            get { return Localization.Get("TrialLeaderboard"); }
        }

        /// <summary>
        /// The key is "XboxLive_BuyFullGame", separate from kUnlockFullVersionLabel.
        /// </summary>
        public static string kXboxLiveBuyFullGame
        {
            get { return Localization.Get("XboxLive_BuyFullGame"); }
        }

        /// <summary>
        /// The key keeps the underscore, "UniformUnlocked_Title".
        /// </summary>
        public static string kUniformUnlocked_Title
        {
            get { return Localization.Get("UniformUnlocked_Title"); }
        }

        /// <summary>
        /// The key is "Ranked_CurrentRostersOnly_Title", which does not follow the property name.
        /// The description reads "Ranked_CurrentRostersOnly".
        /// </summary>
        public static string kOnlineRankedModeTitle
        {
            get { return Localization.Get("Ranked_CurrentRostersOnly_Title"); }
        }

        public static string kOnlineRankedModeDescription
        {
            get { return Localization.Get("Ranked_CurrentRostersOnly"); }
        }

        /// <summary>
        /// The key is "Ranked_Searching".
        /// </summary>
        public static string kOnlineRankedLookingForOpponent
        {
            get { return Localization.Get("Ranked_Searching"); }
        }

        /// <summary>
        /// The key is "Ranked_SearchFailed_Title". The description below reads
        /// "Ranked_SearchFailed_Timeout".
        /// </summary>
        public static string kOpponentNotFoundTitle
        {
            get { return Localization.Get("Ranked_SearchFailed_Title"); }
        }

        public static string kOpponentNotFoundDescription
        {
            get { return Localization.Get("Ranked_SearchFailed_Timeout"); }
        }

        /// <summary>
        /// The key is "RankedLeaderboardTitle", with a lowercase b, while the property spells
        /// LeaderBoard.
        /// </summary>
        public static string kRankedLeaderBoardTitle
        {
            get { return Localization.Get("RankedLeaderboardTitle"); }
        }

        /// <summary>
        /// This and kPromptRankedLeaderboards are separate prompt keys.
        /// </summary>
        public static string kPrompt1PLeaderboards
        {
            get { return Localization.Get("Prompt1PLeaderboards"); }
        }

        public static string kPromptRankedLeaderboards
        {
            get { return Localization.Get("PromptRankedLeaderboards"); }
        }

        /// <summary>
        /// The key is "RosterUpdate_Title".
        /// </summary>
        public static string kRosterUpdatePopUpTitle
        {
            get { return Localization.Get("RosterUpdate_Title"); }
        }

        /// <summary>
        /// The key is "RosterUpdate_Main". The Corrupted and Invalid variants below read
        /// "DataCorrupted_RosterUpdate" and "RosterUpdate_Incompatible".
        /// </summary>
        public static string kAskRosterUpdatePopUpDescription
        {
            get { return Localization.Get("RosterUpdate_Main"); }
        }

        /// <summary>
        /// The key is "RosterServer_Unavailable".
        /// </summary>
        public static string kRosterServerOfflineDescription
        {
            get { return Localization.Get("RosterServer_Unavailable"); }
        }

        public static string kAskRosterUpdatePopUpDescriptionCorrupted
        {
            get { return Localization.Get("DataCorrupted_RosterUpdate"); }
        }

        public static string kAskRosterUpdatePopUpDescriptionInvalid
        {
            get { return Localization.Get("RosterUpdate_Incompatible"); }
        }

        /// <summary>
        /// These progress texts read "RosterUpdate_Downloading" and "RosterUpdate_Verification".
        /// </summary>
        public static string kRosterUpdatePopUpDescriptionDownload
        {
            get { return Localization.Get("RosterUpdate_Downloading"); }
        }

        public static string kRosterUpdatePopUpDescriptionVerification
        {
            get { return Localization.Get("RosterUpdate_Verification"); }
        }

        /// <summary>
        /// The result getters through kRosterUpdateResultDownloadCancelled read RosterUpdateResult_
        /// keys, one for each outcome. Matching an outcome to its text is done by callers.
        /// kRosterUpdateResultChooseActive near the end belongs to the same key family.
        /// </summary>
        public static string kRosterUpdateResultRosterUpdated
        {
            get { return Localization.Get("RosterUpdateResult_RosterUpdated"); }
        }

        public static string kRosterUpdateResultNoUpdateNeeded
        {
            get { return Localization.Get("RosterUpdateResult_NoUpdateNeeded"); }
        }

        public static string kRosterUpdateResultIncompatibleRoster
        {
            get { return Localization.Get("RosterUpdateResult_IncompatibleRoster"); }
        }

        public static string kRosterUpdateResultUserRefusedUpdate
        {
            get { return Localization.Get("RosterUpdateResult_UserRefusedUpdate"); }
        }

        public static string kRosterUpdateResultDownloadCancelled
        {
            get { return Localization.Get("RosterUpdateResult_DownloadCancelled"); }
        }

        /// <summary>
        /// This getter does not produce the text itself. It returns whatever Localization.Get
        /// yields for "BlankText".
        /// </summary>
        public static string kBlankText
        {
            get { return Localization.Get("BlankText"); }
        }

        /// <summary>
        /// The keys are "RosterUpdateFailed_Title" and "RosterUpdateFailed_Main".
        /// </summary>
        public static string kRosterUpdateFailedPopUpTitle
        {
            get { return Localization.Get("RosterUpdateFailed_Title"); }
        }

        public static string kRosterUpdateFailedPopUpDescription
        {
            get { return Localization.Get("RosterUpdateFailed_Main"); }
        }

        /// <summary>
        /// This pair reads keys that match the property names minus the k.
        /// </summary>
        public static string kNoInternetPopUpTitle
        {
            get { return Localization.Get("NoInternetPopUpTitle"); }
        }

        public static string kNoInternetPopUpDescription
        {
            get { return Localization.Get("NoInternetPopUpDescription"); }
        }

        /// <summary>
        /// The keys are "DiskFullError_Title" and "DiskFullError_Main".
        /// </summary>
        public static string kDiskFullErrorPopUpTitle
        {
            get { return Localization.Get("DiskFullError_Title"); }
        }

        public static string kDiskFullErrorPopUpDescription
        {
            get { return Localization.Get("DiskFullError_Main"); }
        }

        /// <summary>
        /// The friendly-session getters read Friendly_ keys whose underscores the property names
        /// mostly drop.
        /// </summary>
        public static string kFriendlyInviteDefaultTitle
        {
            get { return Localization.Get("Friendly_Invite_DefaultTitle"); }
        }

        public static string kFriendlyInviteDefaultText
        {
            get { return Localization.Get("Friendly_Invite_DefaultText"); }
        }
        
        public static string kFriendlyCloseSessionTitle
        {
            get { return Localization.Get("Friendly_CloseSession_Title"); }
        }

        /// <summary>
        /// The key is "Friendly_CloseSessionTeamSelect", with no underscore between Session and
        /// TeamSelect.
        /// </summary>
        public static string kFriendlyCloseSessionTeamSelect
        {
            get { return Localization.Get("Friendly_CloseSessionTeamSelect"); }
        }

        public static string kFriendlyFriendGoneTitle
        {
            get { return Localization.Get("Friendly_FriendGone_Title"); }
        }

        /// <summary>
        /// The User and Friend variants are separate keys, so the same event can read differently
        /// depending on which side left. The Friend variant appears a few getters further down.
        /// </summary>
        public static string kFriendlyFriendGoneTeamSelectUser
        {
            get { return Localization.Get("Friendly_FriendGoneTeamSelect_User"); }
        }

        public static string kFriendlyDisconnectedTitle
        {
            get { return Localization.Get("Friendly_Disconnected_Title"); }
        }

        public static string kFriendlyDisconnectedTeamSelectUser
        {
            get { return Localization.Get("Friendly_DisconnectedTeamSelect_User"); }
        }

        public static string kFriendlyQuitSessionTitle
        {
            get { return Localization.Get("Friendly_QuitSession_Title"); }
        }

        public static string kFriendlyQuitSessionTeamSelect
        {
            get { return Localization.Get("Friendly_QuitSessionTeamSelect"); }
        }

        public static string kFriendlyFriendGoneTeamSelectFriend
        {
            get { return Localization.Get("Friendly_FriendGoneTeamSelect_Friend"); }
        }

        public static string kFriendlyDisconnectedTeamSelectFriend
        {
            get { return Localization.Get("Friendly_DisconnectedTeamSelect_Friend"); }
        }

        /// <summary>
        /// The key is "Friendly_WaitingForOpponent", which does not follow the property name.
        /// </summary>
        public static string kFriendlyWaitingToJoinLobby
        {
            get { return Localization.Get("Friendly_WaitingForOpponent"); }
        }

        /// <summary>
        /// The key is "LostController_Title".
        /// </summary>
        public static string kLostControllerTitle
        {
            get { return Localization.Get("LostController_Title"); }
        }

        /// <summary>
        /// The key includes the leading k, "kLostControllerDescription". The localization data must
        /// hold an entry named with that k.
        /// </summary>
        public static string kLostControllerDescription
        {
            get { return Localization.Get("kLostControllerDescription"); }
        }

        /// <summary>
        /// This is distinct from the Ranked_Forfeit keys that follow.
        /// </summary>
        public static string kPromptForfeitOpponent
        {
            get { return Localization.Get("PromptForfeitOpponent"); }
        }

        public static string kRanked_ForfeitRisk
        {
            get { return Localization.Get("Ranked_ForfeitRisk"); }
        }

        public static string kRanked_ForfeitOpportunity
        {
            get { return Localization.Get("Ranked_ForfeitOpportunity"); }
        }

        /// <summary>
        /// The modify-lineup getters read keys equal to their names minus the k.
        /// </summary>
        public static string kPromptProceedToModifyLineup
        {
            get { return Localization.Get("PromptProceedToModifyLineup"); }
        }

        public static string kModifyLineupFielders
        {
            get { return Localization.Get("ModifyLineupFielders"); }
        }

        public static string kModifyLineupPitchers
        {
            get { return Localization.Get("ModifyLineupPitchers"); }
        }

        public static string kChoosePitcherScreenTitle
        {
            get { return Localization.Get("ChoosePitcherScreenTitle"); }
        }

        public static string kModifyLineup_LineupTitle
        {
            get { return Localization.Get("ModifyLineup_LineupTitle"); }
        }

        public static string kModifyLineupPlayerNameTitle
        {
            get { return Localization.Get("ModifyLineupPlayerNameTitle"); }
        }

        public static string kModifyLineupAverageTitle
        {
            get { return Localization.Get("ModifyLineupAverageTitle"); }
        }

        public static string kModifyLineupHomeRunTitle
        {
            get { return Localization.Get("ModifyLineupHomeRunTitle"); }
        }

        public static string kModifyLineupRunsBattedInTitle
        {
            get { return Localization.Get("ModifyLineupRunsBattedInTitle"); }
        }

        public static string kModifyLineupStolenBasesTitle
        {
            get { return Localization.Get("ModifyLineupStolenBasesTitle"); }
        }

        /// <summary>
        /// The choose-pitcher column captions read ChoosePitcher keys. kChooseStrikesOutTitle and
        /// kChooseWHIPTitle use a shorter Choose prefix in both name and key.
        /// </summary>
        public static string kChoosePitcherStaminaTitle
        {
            get { return Localization.Get("ChoosePitcherStaminaTitle"); }
        }

        public static string kChoosePitcherGamesPlayedTitle
        {
            get { return Localization.Get("ChoosePitcherGamesPlayedTitle"); }
        }

        public static string kChoosePitcherInningsPitchedTitle
        {
            get { return Localization.Get("ChoosePitcherInningsPitchedTitle"); }
        }

        public static string kChoosePitcherEarnedRunsAverageTitle
        {
            get { return Localization.Get("ChoosePitcherEarnedRunsAverageTitle"); }
        }

        public static string kChooseStrikesOutTitle
        {
            get { return Localization.Get("ChooseStrikesOutTitle"); }
        }

        public static string kChooseWHIPTitle
        {
            get { return Localization.Get("ChooseWHIPTitle"); }
        }

        /// <summary>
        /// This, kRosterSizeFull and kRosterSizeLabel are separate from kNewSeasonFullRosterOption
        /// and kNewSeasonClassicRosterOption further down.
        /// </summary>
        public static string kRosterSizeClassic
        {
            get { return Localization.Get("RosterSizeClassic"); }
        }

        public static string kRosterSizeFull
        {
            get { return Localization.Get("RosterSizeFull"); }
        }

        public static string kRosterSizeLabel
        {
            get { return Localization.Get("RosterSizeLabel"); }
        }

        /// <summary>
        /// The popup captions read Popup keys. They are distinct from the PopupAnswer keys above.
        /// </summary>
        public static string kPopupTitlePitcherSelected
        {
            get { return Localization.Get("PopupTitlePitcherSelected"); }
        }

        public static string kPopupLabelStartGame
        {
            get { return Localization.Get("PopupLabelStartGame"); }
        }

        public static string kPopupLabelModifyLineup
        {
            get { return Localization.Get("PopupLabelModifyLineup"); }
        }

        public static string kPopupTitleConfirm
        {
            get { return Localization.Get("PopupTitleConfirm"); }
        }

        public static string kModifyLineupScreenTitle
        {
            get { return Localization.Get("ModifyLineupScreenTitle"); }
        }

        /// <summary>
        /// This and the column headers below are plain lookups.
        /// </summary>
        public static string kLineupSlashRotationColumnHeader
        {
            get { return Localization.Get("LineupSlashRotationColumnHeader"); }
        }

        public static string kPlayerNameColumnHeader
        {
            get { return Localization.Get("PlayerNameColumnHeader"); }
        }

        public static string kAverageColumnHeader
        {
            get { return Localization.Get("AverageColumnHeader"); }
        }

        /// <summary>
        /// The property name spells Colun, while the key it reads is "HomeRunColumnHeader". Callers
        /// must use the property spelling.
        /// </summary>
        public static string kHomeRunColunHeader
        {
            get { return Localization.Get("HomeRunColumnHeader"); }
        }

        public static string kRunsBattedInColumnHeader
        {
            get { return Localization.Get("RunsBattedInColumnHeader"); }
        }

        public static string kStolenBasesColumnHeader
        {
            get { return Localization.Get("StolenBasesColumnHeader"); }
        }

        /// <summary>
        /// Five numbered filter keys, with no index here. This group is separate from the
        /// LeaderboardFilterType keys.
        /// </summary>
        public static string kLineupFilterType1
        {
            get { return Localization.Get("LineupFilterType1"); }
        }

        public static string kLineupFilterType2
        {
            get { return Localization.Get("LineupFilterType2"); }
        }

        public static string kLineupFilterType3
        {
            get { return Localization.Get("LineupFilterType3"); }
        }

        public static string kLineupFilterType4
        {
            get { return Localization.Get("LineupFilterType4"); }
        }

        public static string kLineupFilterType5
        {
            get { return Localization.Get("LineupFilterType5"); }
        }

        /// <summary>
        /// These are separate from kPromptSwap near the top.
        /// </summary>
        public static string kPromptSwapPlayer
        {
            get { return Localization.Get("PromptSwapPlayer"); }
        }

        public static string kPromptSwapPosition
        {
            get { return Localization.Get("PromptSwapPosition"); }
        }

        public static string kChangeTeam
        {
            get { return Localization.Get("ChangeTeam"); }
        }

        public static string kSortColumn
        {
            get { return Localization.Get("SortColumn"); }
        }

        public static string kBattingPitchingStats
        {
            get { return Localization.Get("BattingPitchingStats"); }
        }

        public static string kCareerSeasonStats
        {
            get { return Localization.Get("CareerSeasonStats"); }
        }

        /// <summary>
        /// This is distinct from kLeaderboardRank, which reads "LeaderboardRank".
        /// </summary>
        public static string kRank
        {
            get { return Localization.Get("Rank"); }
        }

        public static string kPosition
        {
            get { return Localization.Get("Position"); }
        }

        public static string kPlayerStatsTitle
        {
            get { return Localization.Get("PlayerStatsTitle"); }
        }

        /// <summary>
        /// The pitcher and batter column headers read separate keys for similar statistics.
        /// </summary>
        public static string kInningsPitchedColumnHeader
        {
            get { return Localization.Get("InningsPitchedColumnHeader"); }
        }

        public static string kPitcherStrikeOutColumnHeader
        {
            get { return Localization.Get("PitcherStrikeOutColumnHeader"); }
        }

        public static string kPitcherHomeRunColumnHeader
        {
            get { return Localization.Get("PitcherHomeRunColumnHeader"); }
        }

        public static string kBatterRunColumnHeader
        {
            get { return Localization.Get("BatterRunColumnHeader"); }
        }

        public static string kBatterHomeRunColumnHeader
        {
            get { return Localization.Get("BatterHomeRunColumnHeader"); }
        }

        public static string kBatterStrikeOutColumnHeader
        {
            get { return Localization.Get("BatterStrikeOutColumnHeader"); }
        }

        /// <summary>
        /// The bench and bullpen titles for Manage Rosters and Full Substitutions are four separate
        /// keys.
        /// </summary>
        public static string kManageRostersBenchListTitle
        {
            get { return Localization.Get("ManageRostersBenchListTitle"); }
        }

        public static string kManageRostersBullpenListTitle
        {
            get { return Localization.Get("ManageRostersBullpenListTitle"); }
        }

        public static string kFullSubstitutionsBenchListTitle
        {
            get { return Localization.Get("FullSubstitutionsBenchListTitle"); }
        }

        public static string kFullSubstitutionsBullpenListTitle
        {
            get { return Localization.Get("FullSubstitutionsBullpenListTitle"); }
        }

        /// <summary>
        /// The season hub getters read keys prefixed SeasonHub.
        /// </summary>
        public static string kSeasonHubTitle
        {
            get { return Localization.Get("SeasonHubTitle"); }
        }

        public static string kSeasonHubPlayGame
        {
            get { return Localization.Get("SeasonHubPlayGame"); }
        }

        public static string kSeasonHubCalendar
        {
            get { return Localization.Get("SeasonHubCalendar"); }
        }

        public static string kSeasonHubMyRoster
        {
            get { return Localization.Get("SeasonHubMyRoster"); }
        }

        public static string kSeasonHubTeamStats
        {
            get { return Localization.Get("SeasonHubTeamStats"); }
        }

        public static string kSeasonHubLeagueLeaders
        {
            get { return Localization.Get("SeasonHubLeagueLeaders"); }
        }

        public static string kSeasonHubStandings
        {
            get { return Localization.Get("SeasonHubStandings"); }
        }

        /// <summary>
        /// The win, loss and games-back spreadsheet labels are separate from the standings column
        /// keys above.
        /// </summary>
        public static string kSeasonHubWinSpreadsheetLabel
        {
            get { return Localization.Get("SeasonHubWinSpreadsheetLabel"); }
        }

        public static string kSeasonHubLossSpreadsheetLabel
        {
            get { return Localization.Get("SeasonHubLossSpreadsheetLabel"); }
        }

        public static string kSeasonHubGamesBackSpreadsheetLabel
        {
            get { return Localization.Get("SeasonHubGamesBackSpreadsheetLabel"); }
        }

        /// <summary>
        /// Each division here has its own complete key. The SeasonStanding getters above build
        /// division titles from a league prefix plus a name.
        /// </summary>
        public static string kSeasonHubDivisionAlEast
        {
            get { return Localization.Get("SeasonHubDivisionAlEast"); }
        }

        public static string kSeasonHubDivisionAlWest
        {
            get { return Localization.Get("SeasonHubDivisionAlWest"); }
        }

        public static string kSeasonHubDivisionAlCentral
        {
            get { return Localization.Get("SeasonHubDivisionAlCentral"); }
        }

        public static string kSeasonHubDivisionNlEast
        {
            get { return Localization.Get("SeasonHubDivisionNlEast"); }
        }

        public static string kSeasonHubDivisionNlCentral
        {
            get { return Localization.Get("SeasonHubDivisionNlCentral"); }
        }

        public static string kSeasonHubDivisionNlWest
        {
            get { return Localization.Get("SeasonHubDivisionNlWest"); }
        }

        /// <summary>
        /// This is separate from kPitcherWin and kPitcherLoss near the end.
        /// </summary>
        public static string kSeasonHubPitcherWinLoss
        {
            get { return Localization.Get("SeasonHubPitcherWinLoss"); }
        }

        public static string kSeasonHubLeftHandedPitcher
        {
            get { return Localization.Get("SeasonHubLeftHandedPitcher"); }
        }

        public static string kSeasonHubRightHandedPitcher
        {
            get { return Localization.Get("SeasonHubRightHandedPitcher"); }
        }

        public static string kSeasonHubPostSeasonBracket
        {
            get { return Localization.Get("SeasonHubPostSeasonBracket"); }
        }

        /// <summary>
        /// This is distinct from kPauseMenuQuitGameLabel.
        /// </summary>
        public static string kPauseMenuSaveAndQuitLabel
        {
            get { return Localization.Get("PauseMenuSaveAndQuitLabel"); }
        }

        /// <summary>
        /// The continue, restart and save-and-quit getters read keys matching their names minus the
        /// k.
        /// </summary>
        public static string kContinueGameInProgressPopupTitle
        {
            get { return Localization.Get("ContinueGameInProgressPopupTitle"); }
        }

        public static string kContinueGameInProgressButtonLabel
        {
            get { return Localization.Get("ContinueGameInProgressButtonLabel"); }
        }

        public static string kRestartGameButtonLabel
        {
            get { return Localization.Get("RestartGameButtonLabel"); }
        }

        public static string kSaveAndQuitPopupTitle
        {
            get { return Localization.Get("SaveAndQuitPopupTitle"); }
        }

        public static string kSaveAndQuitPopupDescription
        {
            get { return Localization.Get("SaveAndQuitPopupDescription"); }
        }

        /// <summary>
        /// This pair is separate from kGameReadyPopupTitle and kGameReadyPopupDescription further
        /// down.
        /// </summary>
        public static string kGameInProgressReadyPopupTitle
        {
            get { return Localization.Get("GameInProgressReadyPopupTitle"); }
        }

        public static string kGameInProgressReadyPopupDescription
        {
            get { return Localization.Get("GameInProgressReadyPopupDescription"); }
        }


        /// <summary>
        /// These setup captions from here to kTeamSelectionNext read Label-suffixed keys matching
        /// their names.
        /// </summary>
        public static string kFullLabel
        {
            get { return Localization.Get("FullLabel"); }
        }

        public static string kReadyLabel
        {
            get { return Localization.Get("ReadyLabel"); }
        }

        public static string kSelectTeamLabel
        {
            get { return Localization.Get("SelectTeamLabel"); }
        }

        public static string kSetupGameLabel
        {
            get { return Localization.Get("SetupGameLabel"); }
        }

        public static string kPressStartLabel
        {
            get { return Localization.Get("PressStartLabel"); }
        }

        public static string kClassicLabel
        {
            get { return Localization.Get("ClassicLabel"); }
        }

        public static string kTimeOfDayLabel
        {
            get { return Localization.Get("TimeOfDayLabel"); }
        }

        public static string kMercyRuleLabel
        {
            get { return Localization.Get("MercyRuleLabel"); }
        }

        /// <summary>
        /// This and kDayLabel are plain captions. No time of day is chosen here.
        /// </summary>
        public static string kNightLabel
        {
            get { return Localization.Get("NightLabel"); }
        }

        public static string kDayLabel
        {
            get { return Localization.Get("DayLabel"); }
        }

        public static string kPitcherLineupLabel
        {
            get { return Localization.Get("PitcherLineupLabel"); }
        }

        public static string kEmptyLineupLabel
        {
            get { return Localization.Get("EmptyLineupLabel"); }
        }

        public static string kTeamSelectionNext
        {
            get { return Localization.Get("TeamSelectionNext"); }
        }

        public static string kNewPostSeasonLabel
        {
            get { return Localization.Get("NewPostSeasonLabel"); }
        }

        /// <summary>
        /// The manage-roster warnings are separate keys. None inserts values in code.
        /// </summary>
        public static string kManageRosterEmptySlotFound
        {
            get { return Localization.Get("ManageRosterEmptySlotFound"); }
        }

        public static string kManageRosterMinFieldersWarning
        {
            get { return Localization.Get("ManageRosterMinFieldersWarning"); }
        }

        public static string kManageRosterSavePrompt
        {
            get { return Localization.Get("ManageRosterSavePrompt"); }
        }

        /// <summary>
        /// The player stats captions through kPlayerStatsAllPlayers read PlayerStats keys. They are
        /// separate from the column headers and leaderboard statistics.
        /// </summary>
        public static string kPlayerStatsGamesPlayed
        {
            get { return Localization.Get("PlayerStatsGamesPlayed"); }
        }

        public static string kPlayerStatsAtBats
        {
            get { return Localization.Get("PlayerStatsAtBats"); }
        }

        public static string kPlayerStatsRuns
        {
            get { return Localization.Get("PlayerStatsRuns"); }
        }

        public static string kPlayerStatsHits
        {
            get { return Localization.Get("PlayerStatsHits"); }
        }

        public static string kPlayerStatsDoubles
        {
            get { return Localization.Get("PlayerStatsDoubles"); }
        }

        public static string kPlayerStatsTriples
        {
            get { return Localization.Get("PlayerStatsTriples"); }
        }

        public static string kPlayerStatsHomeRuns
        {
            get { return Localization.Get("PlayerStatsHomeRuns"); }
        }

        public static string kPlayerStatsRunsBattedIn
        {
            get { return Localization.Get("PlayerStatsRunsBattedIn"); }
        }

        public static string kPlayerStatsBaseOnBalls
        {
            get { return Localization.Get("PlayerStatsBaseOnBalls"); }
        }

        public static string kPlayerStatsStrikeOut
        {
            get { return Localization.Get("PlayerStatsStrikeOut"); }
        }

        public static string kPlayerStatsStolenBases
        {
            get { return Localization.Get("PlayerStatsStolenBases"); }
        }

        public static string kPlayerStatsCaughtStealing
        {
            get { return Localization.Get("PlayerStatsCaughtStealing"); }
        }

        public static string kPlayerStatsBattingAvg
        {
            get { return Localization.Get("PlayerStatsBattingAvg"); }
        }

        public static string kPlayerStatsOnBasePercent
        {
            get { return Localization.Get("PlayerStatsOnBasePercent"); }
        }

        public static string kPlayerStatsOnBaseSlug
        {
            get { return Localization.Get("PlayerStatsOnBaseSlug"); }
        }

        public static string kPlayerStatsGamesStart
        {
            get { return Localization.Get("PlayerStatsGamesStart"); }
        }

        public static string kPlayerStatsWins
        {
            get { return Localization.Get("PlayerStatsWins"); }
        }

        public static string kPlayerStatsLosses
        {
            get { return Localization.Get("PlayerStatsLosses"); }
        }

        public static string kPlayerStatsSaves
        {
            get { return Localization.Get("PlayerStatsSaves"); }
        }

        public static string kPlayerStatsInningPitched
        {
            get { return Localization.Get("PlayerStatsInningPitched"); }
        }

        public static string kPlayerStatsEarnedRunAvg
        {
            get { return Localization.Get("PlayerStatsEarnedRunAvg"); }
        }

        public static string kPlayerStatsWalkHitIP
        {
            get { return Localization.Get("PlayerStatsWalkHitIP"); }
        }

        public static string kPlayerStatsEarnedRuns
        {
            get { return Localization.Get("PlayerStatsEarnedRuns"); }
        }

        public static string kPlayerStatsPitching
        {
            get { return Localization.Get("PlayerStatsPitching"); }
        }

        public static string kPlayerStatsAllPlayers
        {
            get { return Localization.Get("PlayerStatsAllPlayers"); }
        }

        /// <summary>
        /// This is distinct from kShowPlayerInfoCard, which reads "ShowPlayerCardInfo".
        /// </summary>
        public static string kPlayerCard
        {
            get { return Localization.Get("PlayerCard"); }
        }

        /// <summary>
        /// There are ten attribute captions. Attribute values are not formatted here.
        /// </summary>
        public static string kAttributePower
        {
            get { return Localization.Get("AttributePower"); }
        }

        public static string kAttributeContact
        {
            get { return Localization.Get("AttributeContact"); }
        }

        public static string kAttributeSpeed
        {
            get { return Localization.Get("AttributeSpeed"); }
        }

        public static string kAttributeFielding
        {
            get { return Localization.Get("AttributeFielding"); }
        }

        public static string kAttributeArm
        {
            get { return Localization.Get("AttributeArm"); }
        }

        public static string kAttributeMaxStamina
        {
            get { return Localization.Get("AttributeMaxStamina"); }
        }

        public static string kAttributeVelocity
        {
            get { return Localization.Get("AttributeVelocity"); }
        }

        public static string kAttributeCurve
        {
            get { return Localization.Get("AttributeCurve"); }
        }

        public static string kAttributeDrop
        {
            get { return Localization.Get("AttributeDrop"); }
        }

        public static string kAttributeSpeedDiff
        {
            get { return Localization.Get("AttributeSpeedDiff"); }
        }

        /// <summary>
        /// The key reverses the order of the last two words, "ShowPlayerCardInfo".
        /// </summary>
        public static string kShowPlayerInfoCard
        {
            get { return Localization.Get("ShowPlayerCardInfo"); }
        }

        /// <summary>
        /// The roster-name getters read separate keys. kRosterCurrentName is not the same as
        /// kRosterCurrent above.
        /// </summary>
        public static string kOriginalRosterName
        {
            get { return Localization.Get("OriginalRosterName"); }
        }

        public static string kDownloadedRosterName
        {
            get { return Localization.Get("DownloadedRosterName"); }
        }

        public static string kRosterCreateNewName
        {
            get { return Localization.Get("RosterCreateNewName"); }
        }

        public static string kRosterDefaultName
        {
            get { return Localization.Get("RosterDefaultName"); }
        }

        public static string kRosterCurrentName
        {
            get { return Localization.Get("RosterCurrentName"); }
        }

        /// <summary>
        /// It is returned raw. The caller applies it to a date, so each language's entry decides
        /// field order.
        /// </summary>
        public static string kRosterDateFormat
        {
            get { return Localization.Get("RosterDateFormat"); }
        }

        /// <summary>
        /// The list titles for save, load/delete and select are separate keys.
        /// </summary>
        public static string kManageRosterListSaveTitle
        {
            get { return Localization.Get("ManageRosterListSaveTitle"); }
        }

        public static string kManageRosterListLoadDeleteTitle
        {
            get { return Localization.Get("ManageRosterListLoadDeleteTitle"); }
        }

        public static string kManageRosterListSelectTitle
        {
            get { return Localization.Get("ManageRosterListSelectTitle"); }
        }

        /// <summary>
        /// The roster popups through kPopupRosterLimitReached read keys matching their names minus
        /// the k. Any roster name they mention is inserted by callers.
        /// </summary>
        public static string kPopupOverwriteRosterConfirmation
        {
            get { return Localization.Get("PopupOverwriteRosterConfirmation"); }
        }

        public static string kPopupDeleteRosterConfirmation
        {
            get { return Localization.Get("PopupDeleteRosterConfirmation"); }
        }

        public static string kPopupLoadRosterConfirmation
        {
            get { return Localization.Get("PopupLoadRosterConfirmation"); }
        }

        public static string kPopupLoadRosterWarning
        {
            get { return Localization.Get("PopupLoadRosterWarning"); }
        }

        public static string kPopupUnableToDeleteRosterMessage
        {
            get { return Localization.Get("PopupUnableToDeleteRosterMessage"); }
        }

        public static string kPopupRosterNameAlreadyExistMessage
        {
            get { return Localization.Get("PopupRosterNameAlreadyExistMessage"); }
        }

        public static string kPopupSaveNewRosterConfirmation
        {
            get { return Localization.Get("PopupSaveNewRosterConfirmation"); }
        }

        public static string kPopupRosterLimitReached
        {
            get { return Localization.Get("PopupRosterLimitReached"); }
        }

        public static string kAll
        {
            get { return Localization.Get("All"); }
        }

        public static string kCYVERA
        {
            get { return Localization.Get("CYVERA"); }
        }

        public static string kLeagueLeadersTitle
        {
            get { return Localization.Get("LeagueLeadersTitle"); }
        }

        /// <summary>
        /// The new-season roster options are separate keys from the RosterSize getters.
        /// </summary>
        public static string kNewSeasonChooseRosterSize
        {
            get { return Localization.Get("NewSeasonChooseRosterSize"); }
        }

        public static string kNewSeasonFullRosterOption
        {
            get { return Localization.Get("NewSeasonFullRosterOption"); }
        }

        public static string kNewSeasonClassicRosterOption
        {
            get { return Localization.Get("NewSeasonClassicRosterOption"); }
        }

        /// <summary>
        /// The bench and lineup headers read keys that end in Title.
        /// </summary>
        public static string kBenchHeaderTitle
        {
            get { return Localization.Get("BenchHeaderTitle"); }
        }

        public static string kLineupHeaderTitle
        {
            get { return Localization.Get("LineupHeaderTitle"); }
        }

        /// <summary>
        /// The double-switch and designated-hitter title and description pairs read four separate
        /// keys.
        /// </summary>
        public static string kFullSubstitutionsDoubleSwitchTitle
        {
            get { return Localization.Get("FullSubstitutionsDoubleSwitchTitle"); }
        }

        public static string kFullSubstitutionsDoubleSwitchDescription
        {
            get { return Localization.Get("FullSubstitutionsDoubleSwitchDescription"); }
        }

        public static string kFullSubstitutionsDesignatedHitterSwitchTitle
        {
            get { return Localization.Get("FullSubstitutionsDesignatedHitterSwitchTitle"); }
        }

        public static string kFullSubstitutionsDesignatedHitterSwitchDescription
        {
            get { return Localization.Get("FullSubstitutionsDesignatedHitterSwitchDescription"); }
        }

        public static string kSavedGameOuts
        {
            get { return Localization.Get("SavedGameOuts"); }
        }

        /// <summary>
        /// The Newspaper_ keys keep their underscores, and the property names keep them too.
        /// </summary>
        public static string kNewspaper_Sub_Forfeit
        {
            get { return Localization.Get("Newspaper_Sub_Forfeit"); }
        }

        public static string kNewspaper_Sub_OpponentForfeit
        {
            get { return Localization.Get("Newspaper_Sub_OpponentForfeit"); }
        }

        public static string kNewspaper_Header_NoWinner
        {
            get { return Localization.Get("Newspaper_Header_NoWinner"); }
        }

        public static string kNewspaper_Sub_NoWinner
        {
            get { return Localization.Get("Newspaper_Sub_NoWinner"); }
        }

        /// <summary>
        /// The Ranked_Disconnected getters here and further down read Ranked_ keys matching their
        /// names minus the k.
        /// </summary>
        public static string kRanked_Disconnected_Title
        {
            get { return Localization.Get("Ranked_Disconnected_Title"); }
        }

        public static string kRanked_Disconnected_TeamSelect
        {
            get { return Localization.Get("Ranked_Disconnected_TeamSelect"); }
        }

        /// <summary>
        /// The popup season-hub getters are separate from the SeasonHub captions, each with its own
        /// key.
        /// </summary>
        public static string kPopupSeasonHubStats
        {
            get { return Localization.Get("PopupSeasonHubStats"); }
        }

        public static string kPopupSeasonHubTeamStats
        {
            get { return Localization.Get("PopupSeasonHubTeamStats"); }
        }

        public static string kPopupSeasonHubLeagueLeaders
        {
            get { return Localization.Get("PopupSeasonHubLeagueLeaders"); }
        }

        public static string kPopupSeasonHubStandings
        {
            get { return Localization.Get("PopupSeasonHubStandings"); }
        }

        public static string kSeasonHubStats
        {
            get { return Localization.Get("SeasonHubStats"); }
        }

        /// <summary>
        /// There is one start-button key per input device. Choosing among them is done by callers.
        /// </summary>
        public static string kTitleScreen_StartButton_PC
        {
            get { return Localization.Get("TitleScreen_StartButton_PC"); }
        }

        public static string kTitleScreen_StartButton_Mac
        {
            get { return Localization.Get("TitleScreen_StartButton_Mac"); }
        }

        public static string kTitleScreen_StartButton_X360Controller
        {
            get { return Localization.Get("TitleScreen_StartButton_X360Controller"); }
        }

        public static string kTitleScreen_StartButton_XOneController
        {
            get { return Localization.Get("TitleScreen_StartButton_XOneController"); }
        }

        public static string kTitleScreen_StartButton_PS4Controller
        {
            get { return Localization.Get("TitleScreen_StartButton_PS4Controller"); }
        }

        public static string kRanked_Disconnected_Dual
        {
            get { return Localization.Get("Ranked_Disconnected_Dual"); }
        }

        public static string kRanked_Disconnected_User
        {
            get { return Localization.Get("Ranked_Disconnected_User"); }
        }

        public static string kRanked_OpponentGone_Title
        {
            get { return Localization.Get("Ranked_OpponentGone_Title"); }
        }

        public static string kRanked_OpponentGone
        {
            get { return Localization.Get("Ranked_OpponentGone"); }
        }

        public static string kRanked_QuitGame
        {
            get { return Localization.Get("Ranked_QuitGame"); }
        }

        public static string kRanked_OpponentQuit_Title
        {
            get { return Localization.Get("Ranked_OpponentQuit_Title"); }
        }

        public static string kRanked_OpponentQuit
        {
            get { return Localization.Get("Ranked_OpponentQuit"); }
        }

        public static string kstatic
        {
            get { return Localization.Get("static public string"); }
        }

        /// <summary>
        /// Key-name getters: each kkey_X reads "key_X" with the key's case preserved, so letters
        /// use lowercase and named keys use uppercase. No KeyCode-to-label mapping exists here, so
        /// a caller picks the property for each key.
        /// </summary>
        public static string kkey_ESC
        {
            get { return Localization.Get("key_ESC"); }
        }

        public static string kkey_F1
        {
            get { return Localization.Get("key_F1"); }
        }

        public static string kkey_F2
        {
            get { return Localization.Get("key_F2"); }
        }

        public static string kkey_F3
        {
            get { return Localization.Get("key_F3"); }
        }

        public static string kkey_F4
        {
            get { return Localization.Get("key_F4"); }
        }

        public static string kkey_F5
        {
            get { return Localization.Get("key_F5"); }
        }

        public static string kkey_F6
        {
            get { return Localization.Get("key_F6"); }
        }

        public static string kkey_F7
        {
            get { return Localization.Get("key_F7"); }
        }

        public static string kkey_F8
        {
            get { return Localization.Get("key_F8"); }
        }

        public static string kkey_F9
        {
            get { return Localization.Get("key_F9"); }
        }

        public static string kkey_F10
        {
            get { return Localization.Get("key_F10"); }
        }

        public static string kkey_F11
        {
            get { return Localization.Get("key_F11"); }
        }

        public static string kkey_F12
        {
            get { return Localization.Get("key_F12"); }
        }

        public static string kkey_PRINT_SCREEN
        {
            get { return Localization.Get("key_PRINT_SCREEN"); }
        }

        public static string kkey_SCROLL_LOCK
        {
            get { return Localization.Get("key_SCROLL_LOCK"); }
        }

        public static string kkey_PAUSE
        {
            get { return Localization.Get("key_PAUSE"); }
        }

        public static string kkey_TAB
        {
            get { return Localization.Get("key_TAB"); }
        }

        public static string kkey_CAPS_LOCK
        {
            get { return Localization.Get("key_CAPS_LOCK"); }
        }

        public static string kkey_NUM_LOCK
        {
            get { return Localization.Get("key_NUM_LOCK"); }
        }

        public static string kkey_F_LOCK
        {
            get { return Localization.Get("key_F_LOCK"); }
        }

        public static string kkey_L_SHIFT
        {
            get { return Localization.Get("key_L_SHIFT"); }
        }

        public static string kkey_R_SHIFT
        {
            get { return Localization.Get("key_R_SHIFT"); }
        }

        public static string kkey_L_CTRL
        {
            get { return Localization.Get("key_L_CTRL"); }
        }

        public static string kkey_R_CTRL
        {
            get { return Localization.Get("key_R_CTRL"); }
        }

        public static string kkey_L_ALT
        {
            get { return Localization.Get("key_L_ALT"); }
        }

        public static string kkey_R_ALT
        {
            get { return Localization.Get("key_R_ALT"); }
        }

        public static string kkey_SPACE
        {
            get { return Localization.Get("key_SPACE"); }
        }

        public static string kkey_ENTER
        {
            get { return Localization.Get("key_ENTER"); }
        }

        public static string kkey_BACKSPACE
        {
            get { return Localization.Get("key_BACKSPACE"); }
        }

        public static string kkey_INSERT
        {
            get { return Localization.Get("key_INSERT"); }
        }

        public static string kkey_DELETE
        {
            get { return Localization.Get("key_DELETE"); }
        }

        public static string kkey_HOME
        {
            get { return Localization.Get("key_HOME"); }
        }

        public static string kkey_END
        {
            get { return Localization.Get("key_END"); }
        }

        public static string kkey_PAGE_UP
        {
            get { return Localization.Get("key_PAGE_UP"); }
        }

        public static string kkey_PAGE_DOWN
        {
            get { return Localization.Get("key_PAGE_DOWN"); }
        }

        public static string kkey_MENU
        {
            get { return Localization.Get("key_MENU"); }
        }

        public static string kkey_UP
        {
            get { return Localization.Get("key_UP"); }
        }

        public static string kkey_DOWN
        {
            get { return Localization.Get("key_DOWN"); }
        }

        public static string kkey_LEFT
        {
            get { return Localization.Get("key_LEFT"); }
        }

        public static string kkey_RIGHT
        {
            get { return Localization.Get("key_RIGHT"); }
        }

        public static string kkey_PAD_DIVIDE
        {
            get { return Localization.Get("key_PAD_DIVIDE"); }
        }

        public static string kkey_PAD_MULTIPLY
        {
            get { return Localization.Get("key_PAD_MULTIPLY"); }
        }

        public static string kkey_PAD_MINUS
        {
            get { return Localization.Get("key_PAD_MINUS"); }
        }

        public static string kkey_PAD_PLUS
        {
            get { return Localization.Get("key_PAD_PLUS"); }
        }

        public static string kkey_PAD_DOT
        {
            get { return Localization.Get("key_PAD_DOT"); }
        }

        public static string kkey_PAD_ENTER
        {
            get { return Localization.Get("key_PAD_ENTER"); }
        }

        /// <summary>
        /// The keypad digit getters read key_PAD_ entries. They are separate from the top-row
        /// digits below.
        /// </summary>
        public static string kkey_PAD_0
        {
            get { return Localization.Get("key_PAD_0"); }
        }

        public static string kkey_PAD_1
        {
            get { return Localization.Get("key_PAD_1"); }
        }

        public static string kkey_PAD_2
        {
            get { return Localization.Get("key_PAD_2"); }
        }

        public static string kkey_PAD_3
        {
            get { return Localization.Get("key_PAD_3"); }
        }

        public static string kkey_PAD_4
        {
            get { return Localization.Get("key_PAD_4"); }
        }

        public static string kkey_PAD_5
        {
            get { return Localization.Get("key_PAD_5"); }
        }

        public static string kkey_PAD_6
        {
            get { return Localization.Get("key_PAD_6"); }
        }

        public static string kkey_PAD_7
        {
            get { return Localization.Get("key_PAD_7"); }
        }

        public static string kkey_PAD_8
        {
            get { return Localization.Get("key_PAD_8"); }
        }

        public static string kkey_PAD_9
        {
            get { return Localization.Get("key_PAD_9"); }
        }

        public static string kkey_BACKTICK
        {
            get { return Localization.Get("key_BACKTICK"); }
        }

        /// <summary>
        /// The top-row digits are declared 1 through 9 and then 0. Declaration order has no effect
        /// on the lookups.
        /// </summary>
        public static string kkey_1
        {
            get { return Localization.Get("key_1"); }
        }

        public static string kkey_2
        {
            get { return Localization.Get("key_2"); }
        }

        public static string kkey_3
        {
            get { return Localization.Get("key_3"); }
        }

        public static string kkey_4
        {
            get { return Localization.Get("key_4"); }
        }

        public static string kkey_5
        {
            get { return Localization.Get("key_5"); }
        }

        public static string kkey_6
        {
            get { return Localization.Get("key_6"); }
        }

        public static string kkey_7
        {
            get { return Localization.Get("key_7"); }
        }

        public static string kkey_8
        {
            get { return Localization.Get("key_8"); }
        }

        public static string kkey_9
        {
            get { return Localization.Get("key_9"); }
        }

        public static string kkey_0
        {
            get { return Localization.Get("key_0"); }
        }

        public static string kkey_MINUS
        {
            get { return Localization.Get("key_MINUS"); }
        }

        public static string kkey_EQUAL
        {
            get { return Localization.Get("key_EQUAL"); }
        }

        /// <summary>
        /// The letter getters are declared in keyboard row order, and each reads a lowercase key.
        /// </summary>
        public static string kkey_q
        {
            get { return Localization.Get("key_q"); }
        }

        public static string kkey_w
        {
            get { return Localization.Get("key_w"); }
        }

        public static string kkey_e
        {
            get { return Localization.Get("key_e"); }
        }

        public static string kkey_r
        {
            get { return Localization.Get("key_r"); }
        }

        public static string kkey_t
        {
            get { return Localization.Get("key_t"); }
        }

        public static string kkey_y
        {
            get { return Localization.Get("key_y"); }
        }

        public static string kkey_u
        {
            get { return Localization.Get("key_u"); }
        }

        public static string kkey_i
        {
            get { return Localization.Get("key_i"); }
        }

        public static string kkey_o
        {
            get { return Localization.Get("key_o"); }
        }

        public static string kkey_p
        {
            get { return Localization.Get("key_p"); }
        }

        public static string kkey_L_BRACKET
        {
            get { return Localization.Get("key_L_BRACKET"); }
        }

        public static string kkey_R_BRACKET
        {
            get { return Localization.Get("key_R_BRACKET"); }
        }

        public static string kkey_a
        {
            get { return Localization.Get("key_a"); }
        }

        public static string kkey_s
        {
            get { return Localization.Get("key_s"); }
        }

        public static string kkey_d
        {
            get { return Localization.Get("key_d"); }
        }

        public static string kkey_f
        {
            get { return Localization.Get("key_f"); }
        }

        public static string kkey_g
        {
            get { return Localization.Get("key_g"); }
        }

        public static string kkey_h
        {
            get { return Localization.Get("key_h"); }
        }

        public static string kkey_j
        {
            get { return Localization.Get("key_j"); }
        }

        public static string kkey_k
        {
            get { return Localization.Get("key_k"); }
        }

        public static string kkey_l
        {
            get { return Localization.Get("key_l"); }
        }

        public static string kkey_SEMI_COLON
        {
            get { return Localization.Get("key_SEMI_COLON"); }
        }

        /// <summary>
        /// Both the property and the key use the spelling APOSTRAPHE, so the data entry must be
        /// named that way.
        /// </summary>
        public static string kkey_APOSTRAPHE
        {
            get { return Localization.Get("key_APOSTRAPHE"); }
        }

        public static string kkey_BACKSLASH
        {
            get { return Localization.Get("key_BACKSLASH"); }
        }

        public static string kkey_z
        {
            get { return Localization.Get("key_z"); }
        }

        public static string kkey_x
        {
            get { return Localization.Get("key_x"); }
        }

        public static string kkey_c
        {
            get { return Localization.Get("key_c"); }
        }

        public static string kkey_v
        {
            get { return Localization.Get("key_v"); }
        }

        public static string kkey_b
        {
            get { return Localization.Get("key_b"); }
        }

        public static string kkey_n
        {
            get { return Localization.Get("key_n"); }
        }

        public static string kkey_m
        {
            get { return Localization.Get("key_m"); }
        }

        public static string kkey_COMMA
        {
            get { return Localization.Get("key_COMMA"); }
        }

        public static string kkey_PERIOD
        {
            get { return Localization.Get("key_PERIOD"); }
        }

        public static string kkey_FORWARD_SLASH
        {
            get { return Localization.Get("key_FORWARD_SLASH"); }
        }

        /// <summary>
        /// These modifier-key getters read keys separate from kkey_L_CTRL and kkey_L_ALT above.
        /// </summary>
        public static string kkey_FN
        {
            get { return Localization.Get("key_FN"); }
        }

        public static string kkey_L_COMMAND
        {
            get { return Localization.Get("key_L_COMMAND"); }
        }

        public static string kkey_R_COMMAND
        {
            get { return Localization.Get("key_R_COMMAND"); }
        }

        public static string kkey_L_OPTION
        {
            get { return Localization.Get("key_L_OPTION"); }
        }

        public static string kkey_R_OPTION
        {
            get { return Localization.Get("key_R_OPTION"); }
        }

        public static string kkey_CONTROL
        {
            get { return Localization.Get("key_CONTROL"); }
        }

        /// <summary>
        /// The friendly invite and session getters that follow read Friendly_ keys whose
        /// underscores the property names keep.
        /// </summary>
        public static string kFriendly_InviteFriendWarning_Title
        {
            get { return Localization.Get("Friendly_InviteFriendWarning_Title"); }
        }

        /// <summary>
        /// The key adds a suffix, "Friendly_InviteFriendWarning_MultipleInvites", which the
        /// property name omits.
        /// </summary>
        public static string kFriendly_InviteFriendWarning
        {
            get { return Localization.Get("Friendly_InviteFriendWarning_MultipleInvites"); }
        }

        public static string kFriendly_SessionUnavailable_Title
        {
            get { return Localization.Get("Friendly_SessionUnavailable_Title"); }
        }

        public static string kFriendly_SessionUnavailable_AutoDecline
        {
            get { return Localization.Get("Friendly_SessionUnavailable_AutoDecline"); }
        }

        public static string kFriendly_SessionUnavailable_Full
        {
            get { return Localization.Get("Friendly_SessionUnavailable_Full"); }
        }

        public static string kFriendly_AcceptInvite_Title
        {
            get { return Localization.Get("Friendly_AcceptInvite_Title"); }
        }

        public static string kFriendly_AcceptLocalProgress
        {
            get { return Localization.Get("Friendly_AcceptLocalProgress"); }
        }

        /// <summary>
        /// The User and Friend variants of each in-game event are separate keys. The Dual variants
        /// further down read a third set.
        /// </summary>
        public static string kFriendly_FriendGoneInGame_User
        {
            get { return Localization.Get("Friendly_FriendGoneInGame_User"); }
        }

        public static string kFriendly_DisconnectedInGame_User
        {
            get { return Localization.Get("Friendly_DisconnectedInGame_User"); }
        }

        public static string kFriendly_FriendGoneInGame_Friend
        {
            get { return Localization.Get("Friendly_FriendGoneInGame_Friend"); }
        }

        public static string kFriendly_DisconnectedInGame_Friend
        {
            get { return Localization.Get("Friendly_DisconnectedInGame_Friend"); }
        }

        public static string kFriendly_AlreadyConnected_Title
        {
            get { return Localization.Get("Friendly_AlreadyConnected_Title"); }
        }

        public static string kFriendly_AlreadyConnected
        {
            get { return Localization.Get("Friendly_AlreadyConnected"); }
        }

        public static string kFriendly_SessionUnavailable
        {
            get { return Localization.Get("Friendly_SessionUnavailable"); }
        }

        public static string kFriendly_InviteAccepted_Title
        {
            get { return Localization.Get("Friendly_InviteAccepted_Title"); }
        }

        public static string kFriendly_AcceptedInGame
        {
            get { return Localization.Get("Friendly_AcceptedInGame"); }
        }

        /// <summary>
        /// This and kRosterUpdateFailed_Online are separate from the roster-update popup keys
        /// above.
        /// </summary>
        public static string kRosterUpdate_Online
        {
            get { return Localization.Get("RosterUpdate_Online"); }
        }

        public static string kRosterUpdateFailed_Online
        {
            get { return Localization.Get("RosterUpdateFailed_Online"); }
        }

        /// <summary>
        /// This title and message pair reads "RosterMismatch_Title" and "RosterMismatch".
        /// </summary>
        public static string kRosterMismatch_Title
        {
            get { return Localization.Get("RosterMismatch_Title"); }
        }

        public static string kRosterMismatch
        {
            get { return Localization.Get("RosterMismatch"); }
        }

        /// <summary>
        /// The invite-failure keys keep their underscores, "Friendly_InviteFailed_Title" and so on,
        /// while the property names drop them.
        /// </summary>
        public static string kFriendlyInviteFailedTitle
        {
            get { return Localization.Get("Friendly_InviteFailed_Title"); }
        }

        public static string kFriendlyInviteFailed
        {
            get { return Localization.Get("Friendly_InviteFailed"); }
        }

        public static string kFriendlyInviteFailedNoInternet
        {
            get { return Localization.Get("Friendly_InviteFailed_NoInternet"); }
        }

        public static string kFriendlyInviteFailedNoXboxLive
        {
            get { return Localization.Get("Friendly_InviteFailed_NoXboxLive"); }
        }

        /// <summary>
        /// The Dual variants of the disconnect texts read keys matching their names minus the k.
        /// </summary>
        public static string kFriendly_DisconnectedTeamSelect_Dual
        {
            get { return Localization.Get("Friendly_DisconnectedTeamSelect_Dual"); }
        }

        public static string kFriendly_DisconnectedInGame_Dual
        {
            get { return Localization.Get("Friendly_DisconnectedInGame_Dual"); }
        }

        public static string kFriendly_DisconnectedInGameEnd_Dual
        {
            get { return Localization.Get("Friendly_DisconnectedInGameEnd_Dual"); }
        }

        public static string kNoPrivilege_Multiplayer_Title
        {
            get { return Localization.Get("NoPrivilege_Multiplayer_Title"); }
        }

        public static string kNoPrivilege_Multiplayer
        {
            get { return Localization.Get("NoPrivilege_Multiplayer"); }
        }

        /// <summary>
        /// The key is "StorageDevice_Error_Title". The roster variant below reads
        /// "StorageDevice_RosterUpdate_Unavailable".
        /// </summary>
        public static string kStorageDevice_Error_Title
        {
            get { return Localization.Get("StorageDevice_Error_Title"); }
        }

        public static string kStorageDevice_RosterUpdate_Unavailable
        {
            get { return Localization.Get("StorageDevice_RosterUpdate_Unavailable"); }
        }

        /// <summary>
        /// The key is "GenericOpponnentName", which adds Name. The _Capital variant reads its own
        /// key, so capitalization comes from the data, not from code.
        /// </summary>
        public static string kGenericOpponnent
        {
            get { return Localization.Get("GenericOpponnentName"); }
        }

        public static string kGenericOpponnent_Capital
        {
            get { return Localization.Get("GenericOpponnentName_Capital"); }
        }

        /// <summary>
        /// The keys keep underscores, "Leaderboards_Error_Title" and
        /// "Leaderboards_Error_WriteTimeout".
        /// </summary>
        public static string kLeaderboardsErrorTitle
        {
            get { return Localization.Get("Leaderboards_Error_Title"); }
        }

        public static string kLeaderboardsErrorWriteTimeout
        {
            get { return Localization.Get("Leaderboards_Error_WriteTimeout"); }
        }
        /// <summary>
        /// This pair is separate from kGameInProgressReadyPopupTitle and its description.
        /// </summary>
        public static string kGameReadyPopupTitle
        {
            get { return Localization.Get("GameReadyPopupTitle"); }
        }

        public static string kGameReadyPopupDescription
        {
            get { return Localization.Get("GameReadyPopupDescription"); }
        }
        /// <summary>
        /// The box-score footer getters read keys matching their names minus the k.
        /// </summary>
        public static string kStatsTotal
        {
            get { return Localization.Get("StatsTotal"); }
        }

        public static string kVenue
        {
            get { return Localization.Get("Venue"); }
        }

        public static string kDuration
        {
            get { return Localization.Get("Duration"); }
        }

        public static string kStatsFooter
        {
            get { return Localization.Get("StatsFooter"); }
        }

        /// <summary>
        /// The rotation and bullpen labels are separate from the ManageRosters and
        /// FullSubstitutions list titles.
        /// </summary>
        public static string kChoosePitcherRotationLabel
        {
            get { return Localization.Get("ChoosePitcherRotationLabel"); }
        }

        public static string kChoosePitcherBullpenLabel
        {
            get { return Localization.Get("ChoosePitcherBullpenLabel"); }
        }

        /// <summary>
        /// The getters from here on are written on one line each. The layout has no effect on
        /// behavior.
        /// </summary>
        public static string kALWildCard { get { return Localization.Get("ALWildCard"); } }

        public static string kNLWildCard { get { return Localization.Get("NLWildCard"); } }

        public static string kComingUpNext { get { return Localization.Get("ComingUpNext"); } }

        /// <summary>
        /// The win, loss and save captions are separate from kPlayerStatsWins and its siblings.
        /// </summary>
        public static string kPitcherWin { get { return Localization.Get("PitcherWin"); } }

        public static string kPitcherLoss { get { return Localization.Get("PitcherLoss"); } }

        public static string kPitcherSave { get { return Localization.Get("PitcherSave"); } }

        /// <summary>
        /// The biography captions read keys matching their names. The values shown beside them come
        /// from callers.
        /// </summary>
        public static string kBirthplace { get { return Localization.Get("Birthplace"); } }

        public static string kHeightWeight { get { return Localization.Get("HeightWeight"); } }

        public static string kBatThrowHandedness { get { return Localization.Get("BatThrowHandedness"); } }

        public static string kSecondPosition { get { return Localization.Get("SecondPosition"); } }

        public static string kRosterListChromeLabel { get { return Localization.Get("RosterListChromeLabel"); } }

        public static string kViewControllerScheme { get { return Localization.Get("ViewControllerScheme"); } }

        /// <summary>
        /// The control-screen titles are separate keys for each scheme and phase.
        /// </summary>
        public static string kBaseRunningControlsTitle { get { return Localization.Get("BaseRunningControlsTitle"); } }

        public static string kBattingControlsTitle { get { return Localization.Get("BattingControlsTitle"); } }

        public static string kClassicFieldingControlsTitle { get { return Localization.Get("ClassicFieldingControlsTitle"); } }

        public static string kModernFieldingControlsTitle { get { return Localization.Get("ModernFieldingControlsTitle"); } }

        public static string kClassicPitchingControlsTitle { get { return Localization.Get("ClassicPitchingControlsTitle"); } }

        public static string kModernPitchingControlsTitle { get { return Localization.Get("ModernPitchingControlsTitle"); } }

        /// <summary>
        /// The throw captions, one per base plus cutoff, are independent keys.
        /// </summary>
        public static string kThrowPitch { get { return Localization.Get("ThrowPitch"); } }

        public static string kThrowToFirst { get { return Localization.Get("ThrowToFirst"); } }

        public static string kThrowToSecond { get { return Localization.Get("ThrowToSecond"); } }

        public static string kThrowToThird { get { return Localization.Get("ThrowToThird"); } }

        public static string kThrowToHome { get { return Localization.Get("ThrowToHome"); } }

        public static string kPitchingStickClassicControl { get { return Localization.Get("PitchingStickClassicControl"); } }

        public static string kPitchingStickModernControl { get { return Localization.Get("PitchingStickModernControl"); } }

        public static string kPitcherSubstitutionControl { get { return Localization.Get("PitcherSubstitutionControl"); } }

        public static string kBatterSubstitutionControl { get { return Localization.Get("BatterSubstitutionControl"); } }

        public static string kThrowToCutoff { get { return Localization.Get("ThrowToCutoff"); } }

        public static string kReturnAllRunners { get { return Localization.Get("ReturnAllRunners"); } }

        public static string kAdvanceAllRunners { get { return Localization.Get("AdvanceAllRunners"); } }

        /// <summary>
        /// The keyboard and stick variants of running controls read separate keys.
        /// </summary>
        public static string kReturnBaseKeyboard { get { return Localization.Get("ReturnBaseKeyboard"); } }

        public static string kAdvanceBaseKeyboard { get { return Localization.Get("AdvanceBaseKeyboard"); } }

        public static string kRunningStickControl { get { return Localization.Get("RunningStickControl"); } }

        public static string kFieldingWSADKeys { get { return Localization.Get("FieldingWSADKeys"); } }

        public static string kFieldingStickControl { get { return Localization.Get("FieldingStickControl"); } }

        public static string kFieldingStickControlModern { get { return Localization.Get("FieldingStickControlModern"); } }

        public static string kBattingStickControl { get { return Localization.Get("BattingStickControl"); } }

        public static string kBattingStealController { get { return Localization.Get("BattingStealController"); } }

        public static string kBattingStealKeyboard { get { return Localization.Get("BattingStealKeyboard"); } }

        public static string kBaseSelection { get { return Localization.Get("BaseSelection"); } }

        public static string kFakeThrow { get { return Localization.Get("FakeThrow"); } }

        /// <summary>
        /// These short leaderboard statistics extend the LeaderboardStat group above without Full
        /// counterparts.
        /// </summary>
        public static string kLeaderboardStatSTRK { get { return Localization.Get("LeaderboardStatSTRK"); } }

        public static string kLeaderboardStatH { get { return Localization.Get("LeaderboardStatH"); } }

        public static string kLeaderboardStat2B { get { return Localization.Get("LeaderboardStat2B"); } }

        public static string kLeaderboardStat3B { get { return Localization.Get("LeaderboardStat3B"); } }

        public static string kLeaderboardStatBB { get { return Localization.Get("LeaderboardStatBB"); } }

        public static string kLeaderboardStatCS { get { return Localization.Get("LeaderboardStatCS"); } }

        public static string kLeaderboardStatSLG { get { return Localization.Get("LeaderboardStatSLG"); } }

        public static string kLeaderboardStatWHIP { get { return Localization.Get("LeaderboardStatWHIP"); } }

        /// <summary>
        /// This is distinct from kHitByPitch, which reads "HitByPitch" and also feeds the event
        /// dictionary.
        /// </summary>
        public static string kBatterStatsHBP { get { return Localization.Get("BatterStatsHBP"); } }

        public static string kLastSeason { get { return Localization.Get("LastSeason"); } }

        public static string kToday { get { return Localization.Get("Today"); } }

        /// <summary>
        /// The unit abbreviation is separate from kDistance. Any distance number is combined by
        /// callers.
        /// </summary>
        public static string kFeetAbbreviation { get { return Localization.Get("FeetAbbreviation"); } }

        public static string kDistance { get { return Localization.Get("Distance"); } }

        public static string kClassicControlsTitle { get { return Localization.Get("ClassicControlsTitle"); } }

        public static string kModernControlsTitle { get { return Localization.Get("ModernControlsTitle"); } }

        public static string kControlSchemeOption { get { return Localization.Get("ControlSchemeOption"); } }

        /// <summary>
        /// The finished titles are separate from kFullSeasonFinished and
        /// kSeasonHubPostseasonFinishedHeader.
        /// </summary>
        public static string kSeasonHubSeasonFinishedTitle { get { return Localization.Get("SeasonHubSeasonFinishedTitle"); } }

        public static string kSeasonHubPlayoffsFinishedTitle { get { return Localization.Get("SeasonHubPlayoffsFinishedTitle"); } }

        public static string kAdvanceToPostseason { get { return Localization.Get("AdvanceToPostseason"); } }

        public static string kAdvanceToSeason { get { return Localization.Get("AdvanceToSeason"); } }

        public static string kAttributeHeader { get { return Localization.Get("AttributeHeader"); } }

        public static string kInfoCardYearHeader { get { return Localization.Get("InfoCardYearHeader"); } }

        public static string kFullSubstitutionsInvalidSubTitle { get { return Localization.Get("FullSubstitutionsInvalidSubTitle"); } }

        public static string kFullSubstitutionsEmptyBullpenDescription { get { return Localization.Get("FullSubstitutionsEmptyBullpenDescription"); } }

        public static string kManageRostersReservesListTitle { get { return Localization.Get("ManageRostersReservesListTitle"); } }

        /// <summary>
        /// This and kBottom read "Top" and "Bottom", separate from the inning-abbreviation keys.
        /// </summary>
        public static string kTop { get { return Localization.Get("Top"); } }

        public static string kBottom { get { return Localization.Get("Bottom"); } }

        public static string kFullSubstitutionsMoundListTitle { get { return Localization.Get("FullSubstitutionsMoundListTitle"); } }

        public static string kFullSubstitutionsEmptyBenchDescription { get { return Localization.Get("FullSubstitutionsEmptyBenchDescription"); } }

        public static string kFullSubstitutionsEmptyMoundDescription { get { return Localization.Get("FullSubstitutionsEmptyMoundDescription"); } }

        /// <summary>
        /// This reads "SignedOutTitle", not the "SignedOut_Title" read by kSignedOut_Title.
        /// </summary>
        public static string kSignedOutTitle { get { return Localization.Get("SignedOutTitle"); } }

        public static string kSignedOutDescription { get { return Localization.Get("SignedOutDescription"); } }

        /// <summary>
        /// The key keeps the underscore, "RosterUpdateResult_ChooseActive".
        /// </summary>
        public static string kRosterUpdateResultChooseActive { get { return Localization.Get("RosterUpdateResult_ChooseActive"); } }

        public static string kAbandonGameLabel { get { return Localization.Get("AbandonGameLabel"); } }

        /// <summary>
        /// The key is "EquippedLabel". The property name drops the Label suffix.
        /// </summary>
        public static string kEquipped { get { return Localization.Get("EquippedLabel"); } }

        /// <summary>
        /// The property names keep the key's underscores for the three rating prompts.
        /// </summary>
        public static string kRateMyApp_Title { get { return Localization.Get("RateMyApp_Title"); } }

        public static string kRateMyApp_Body { get { return Localization.Get("RateMyApp_Body"); } }

        public static string kRateMyApp_Later { get { return Localization.Get("RateMyApp_Later"); } }

        public static string kGameVersion { get { return Localization.Get("GameVersion"); } }

        /// <summary>
        /// The key is "Options_DataCorrupted_Message". The roster and save variants below use
        /// Rosters_ and Save_ prefixes.
        /// </summary>
        public static string kOptionsDataCorrupted_Message { get { return Localization.Get("Options_DataCorrupted_Message"); } }

        public static string kRostersDataCorrupted_Message { get { return Localization.Get("Rosters_DataCorrupted_Message"); } }

        public static string kSaveDataCorrupted_Message { get { return Localization.Get("Save_DataCorrupted_Message"); } }

        /// <summary>
        /// This and kDisabled are plain captions. No setting value is inspected here.
        /// </summary>
        public static string kEnabled { get { return Localization.Get("Enabled"); } }

        public static string kDisabled { get { return Localization.Get("Disabled"); } }

        public static string kMaxFps { get { return Localization.Get("MaxFps"); } }

        public static string kVerticalSync { get { return Localization.Get("VerticalSync"); } }

        /// <summary>
        /// This is distinct from kSim near the end, which reads "SimLabel".
        /// </summary>
        public static string kSimGame { get { return Localization.Get("SimGame"); } }

        public static string kConfirmSimSingleGame { get { return Localization.Get("ConfirmSimSingleGame"); } }

        /// <summary>
        /// The key is "PopupAnswerConfirm", which groups it with the PopupAnswer keys although the
        /// property name does not show that.
        /// </summary>
        public static string kConfirm { get { return Localization.Get("PopupAnswerConfirm"); } }

        /// <summary>
        /// The key reverses the word order, "CalendarSimConfirm".
        /// </summary>
        public static string kConfirmCalendarSim { get { return Localization.Get("CalendarSimConfirm"); } }

        public static string kSeasonFinished { get { return Localization.Get("SeasonFinished"); } }

        public static string kFullSubstitutionsMustFaceBatterDescription { get { return Localization.Get("FullSubstitutionsMustFaceBatterDescription"); } }

        public static string kFullSubstitutionsMustChoosePitcherDescription { get { return Localization.Get("FullSubstitutionsMustChoosePitcherDescription"); } }

        /// <summary>
        /// The W and L score formats are returned raw. The caller fills them with scores.
        /// </summary>
        public static string kSeasonHubCalendarObjectScoreFormatW { get { return Localization.Get("SeasonHubCalendarObjectScoreFormatW"); } }

        public static string kSeasonHubCalendarObjectScoreFormatL { get { return Localization.Get("SeasonHubCalendarObjectScoreFormatL"); } }

        public static string kSeasonHubCalendarObjectVS { get { return Localization.Get("SeasonHubCalendarObjectVS"); } }

        /// <summary>
        /// The key ends in a lowercase s, "SeasonHubCalendarObjectAtVs", while the property ends in
        /// VS.
        /// </summary>
        public static string kSeasonHubCalendarObjectAtVS { get { return Localization.Get("SeasonHubCalendarObjectAtVs"); } }

        public static string kResumeLabel { get { return Localization.Get("ResumeLabel"); } }

        public static string kSimulateGameInProgressTitle { get { return Localization.Get("SimulateGameInProgressTitle"); } }

        public static string kSimulateGameInProgressDesc { get { return Localization.Get("SimulateGameInProgressDesc"); } }

        /// <summary>
        /// It is a plain lookup. The game number is added by callers if the text needs one.
        /// </summary>
        public static string kPostSeasonCalendarObjectGame { get { return Localization.Get("PostSeasonCalendarObjectGame"); } }

        public static string kPostSeasonIfNecessaryLabel { get { return Localization.Get("PostSeasonIfNecessaryLabel"); } }

        public static string kOutFieldAbbreviation { get { return Localization.Get("OutFieldAbbreviation"); } }

        public static string kResizeScreen { get { return Localization.Get("ResizeScreen"); } }

        public static string kResizeScreenDescription { get { return Localization.Get("ResizeScreenDescription"); } }

        public static string kExtrasLabel { get { return Localization.Get("ExtrasLabel"); } }

        public static string kInstallLabel { get { return Localization.Get("InstallLabel"); } }

        /// <summary>
        /// This title and description pair reads keys matching the names minus the k.
        /// </summary>
        public static string kGameNotUpdatedTitle { get { return Localization.Get("GameNotUpdatedTitle"); } }

        public static string kGameNotUpdatedDesc { get { return Localization.Get("GameNotUpdatedDesc"); } }

        public static string kGenericConnectionError { get { return Localization.Get("GenericConnectionError"); } }

        public static string kNonDescriptiveConnectivityError { get { return Localization.Get("NonDescriptiveConnectivityError"); } }

        public static string kSeasonHubPostseasonFinishedHeader { get { return Localization.Get("SeasonHubPostseasonFinishedHeader"); } }

        /// <summary>
        /// This key and the two QoS keys below include the leading k. The localization data must
        /// hold entries named with that k.
        /// </summary>
        public static string kInviteCouldNotBeProcessed { get { return Localization.Get("kInviteCouldNotBeProcessed"); } }

        public static string kDisconnectedForQoSRanked { get { return Localization.Get("kDisconnectedForQoSRanked"); } }

        public static string kDisconnectedForQoSFriendly { get { return Localization.Get("kDisconnectedForQoSFriendly"); } }

        /// <summary>
        /// The three legal-document captions are plain lookups.
        /// </summary>
        public static string kTermsOfUse { get { return Localization.Get("TermsOfUse"); } }

        public static string kAdditionalTerms { get { return Localization.Get("AdditionalTerms"); } }

        public static string kPrivacyPolicy { get { return Localization.Get("PrivacyPolicy"); } }

        /// <summary>
        /// The key is "FullSubsLabel", independent of kFullSubstitutionsLabel near the top.
        /// </summary>
        public static string kFullSubsLabel { get { return Localization.Get("FullSubsLabel"); } }

        /// <summary>
        /// The key is "SimLabel". The property name is shorter than the key.
        /// </summary>
        public static string kSim { get { return Localization.Get("SimLabel"); } }

        /// <summary>
        /// Looks up message in kLocalizedGameEvents. For Strike it returns the text kStrike
        /// produced during static initialization. For AutoPitchWarning, which has no entry, it
        /// returns string.Empty. For None, whose entry holds null, it returns null. An integer cast
        /// to LocalizedMessage outside the declared values finds no entry and also yields
        /// string.Empty.
        /// </summary>
        public static string GetEventMessage(LocalizedMessage message) {
            // The ContainsKey check keeps the indexer from throwing KeyNotFoundException for
            // unmapped values. The value returned is the stored one, not a fresh Localization.Get
            // lookup.
            return kLocalizedGameEvents.ContainsKey(message) ? kLocalizedGameEvents[message] : string.Empty;
        }
    }
}
