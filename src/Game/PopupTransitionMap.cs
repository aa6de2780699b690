/*
 * Turns each popup transition identifier into a newly built PopupData for a modal dialog: title,
 * body text, whether it can be cancelled, which button starts focused, how the buttons are laid
 * out, and which typed buttons it shows. CreatePopupData is one large switch. Most cases only pick
 * strings from UILocalization. Some read live state at the moment of the call: the GlobalData
 * singleton, the season hub, roster list or calendar views, PlayerPrefs, or the sign-in state of
 * the given device. Transitions without a case yield null. A separate static dictionary lets
 * callers store one ItemSelectionData per transition with SetPopupFeedback, read it with
 * GetPopupFeedback and clear it with ResetPopupFeedback; CreatePopupData never reads or writes
 * that store.
 */
using System;
using System.Collections.Generic;
using Game.EventData;
using UnityEngine;
using GameFramework;

namespace Game
{
	/// <summary>
	/// All members are static, so callers use the class without creating instances, and the
	/// feedback dictionary is one store shared by every caller rather than per object.
	/// </summary>
	public class PopupTransitionMap
	{
		/// <summary>
		/// Identifiers for the popups this class can describe. Values are implicit, starting at 0
		/// for None and rising by one in declaration order. Inserting a member in the middle
		/// therefore shifts the numeric value of every later member, Count included, so any code
		/// that saves these numbers or compares them by range depends on the current order. The
		/// grouping comments are layout only.
		/// </summary>
		public enum ePopupTransition
		{
			/// <summary>
			/// None has no case in CreatePopupData, so requesting it returns null. It is also the
			/// value held by a default-initialized ePopupTransition field, so an unset field asks
			/// for no popup.
			/// </summary>
			None,
			/// <summary>
			/// The five reset and final-state values that start here each produce a Yes/No dialog
			/// whose DefaultFocus of 1 matches the No entry. Only their title and body strings
			/// differ.
			/// </summary>
			ResetSeason,
			ResetPostSeason,
			ResetOnboarding,
			FullSeasonFinalState,
			PostSeasonFinalState,
			QuitGame,
			SaveAndQuitGame,
			GameInProgress,
			GameInProgressRestored,
			/// <summary>
			/// Both postseason outcome values produce single-OK notices. Building the
			/// NotQualifiedForPostSeason popup also hides the season hub bounding bars as a side
			/// effect.
			/// </summary>
			LostInPostSeason,
			NotQualifiedForPostSeason,

			// States - Season Hub
			SeasonLength,                           // season hub
			SeasonStats,                            // season hub

			// States - Manage roster
			ChangeRoster,                           // manage roster
			/// <summary>
			/// ChangeRoster and ConfirmRoster have no case in CreatePopupData, so asking for either
			/// returns null.
			/// </summary>
			ConfirmRoster,                          // manage roster
			SaveIconExplained,                      // manage roster

			// States - Roster download
			AskRosterUpdate,
			AskRosterUpdateOnline,
			AskRosterUpdateCorrupted,
			AskRosterUpdateInvalid,
			/// <summary>
			/// CancelRosterDownload has no case in CreatePopupData and comes back as null.
			/// </summary>
			CancelRosterDownload,
			RosterUpdateFailed,
			RosterUpdateOnlineFailed,
			DiskIsFullError,
			NoInternet,
			RosterDownloading,
			RosterVerification,
			RosterUpdated,
			NoRosterUpdateNeeded,
			RosterServerOffline,

			RankedOpponentNotFound,

			RankedSessionDisconnected,
			/// <summary>
			/// Neither forfeit value, loser or winner, has a case in CreatePopupData; both return
			/// null.
			/// </summary>
			RankedAutoPitchForfeitLoser,
			RankedAutoPitchForfeitWinner,
			RankedSessionDualDisconnected,
			UserLoseRankedSession,
			RankedSessionLostByOpponent,			
			PauserQuitRankedSession,
			RankedSessionQuittedByOpponent,
			HostCloseFriendlySession,
			FriendlySessionClosedByHost,
			FriendlySessionDisconnectedByHost,
			HostLoseFriendlySession,
			FriendlySessionLostByHost,
			GuestQuitFriendlySession,
			FriendlySessionQuittedByGuest,
			FriendlySessionDisconnectedByGuest,
			GuestLoseFriendlySession,
			FriendlySessionLostByGuest,
			QuitRankedSession,
			AdvanceFromChoosePitcher,

			/// <summary>
			/// The empty-entry and minimum-fielders errors share one case, which picks the body
			/// text with an inner switch on the same identifier.
			/// </summary>
			ManageRosterEmptyEntryError,
			ManageRosterMinFieldersError,
			ManageRosterSave,

			NewSeasonChooseRosterSize,
			NewSeasonOverwriteWarning,
			NewPostseasonOverwriteWarning,

			ManageRosterLoadWarning,                // Manage roster list load/delete screen
			ManageRosterDeleteWarning,              // Manage roster list load/delete screen
			ManageRosterOverwriteWarning,           // Manage roster list save screen
			ManageRosterCreateNew,                  // Manage roster list save screen
			ManageRosterUnableToDeletePrompt,       // Manage roster list load/delete screen

			// Substitutions
			FullSubstitutionsDoubleSwitch,
			FullSubstitutionsDesignatedHitterSwitch,
			FullSubstitutionsInvalidSwapBullpenEmpty,
			FullSubstitutionsInvalidSwapBenchEmpty,
			FullSubstitutionsInvalidSwapMoundEmpty,
			FullSubstitutionsMustFaceBatter,
			FullSubstitutionsMustChoosePitcher,

			InviteFriendWarning,

			FriendlyAlreadyConnected,
			FriendlyRosterMismatch,
			FriendlySessionUnavailable,
			FriendlySessionIsFull,
			FriendlySessionUnavailableAutoDecline,

			FriendlyAcceptInvite,
			FriendlyInviteAccepted,
			HostLoseFriendlySessionInGame,
			FriendlySessionInGameLostByHost,
			GuestLoseFriendlySessionInGame,
			FriendlySessionInGameLostByGuest,
			FriendlyDualDisconnectionTeamSelect,

			FriendlyDualDisconnectionInGame,
			HostConnectionFailed,
			HostConnectionFailedNoInternet,
			HostConnectionFailedNoXboxLive,
			FriendlyDualDisconnectionNewsPaper,
			FriendlyCannotAcceptWhileTrial,
			ParentalControlEnabled,
			MissingPrivileges,
			NeedAccesToOnlineService,

			StorageDeviceRemoved,

			CouldntRetrieveSR,

			RankedDisconnectionInFrontEnd,

			GameReady,
			SignedOut,
			SignedOutDuringLoadFlow,
			ContinuePreviousGame,
			ForceContinuePreviousGame,

			MaxSeasonsReached,
			RateMyApp,

			/// <summary>
			/// BelowSpecs is the only case whose title, body and button label are hard-coded
			/// literals rather than UILocalization entries, so its wording does not change with the
			/// language.
			/// </summary>
			BelowSpecs,
			GameNotUpdated,

			GenericConnectionError,
			NonDescriptiveConnectivityError,
			InviteCouldNotBeProcessed,

			MobileBackQuit,

			SimSingleGame,
			CalendarSim,
			SimSingleGameInProgress,

			/// <summary>
			/// Count is not a popup. Its value equals the number of members declared before it, and
			/// that holds only while it stays last. It has no case, so CreatePopupData returns null
			/// for it.
			/// </summary>
			Count,
		}

		/// <summary>
		/// Stores feedback per transition for all callers together. Each key holds at most one
		/// ItemSelectionData, because setting a key replaces whatever was stored before. Entries
		/// stay until ResetPopupFeedback removes them; nothing else here ever clears the
		/// dictionary.
		/// </summary>
		private static Dictionary<ePopupTransition, ItemSelectionData> _feedbackData = new Dictionary<ePopupTransition, ItemSelectionData>();

		/// <summary>
		/// Builds a new PopupData on every call, so a caller may change the returned object, such
		/// as appending to its Data list, without affecting later calls. Text taken from game state
		/// is turned into strings at call time and does not follow later changes. device is read
		/// only by the four cases that ask Core whether that user is signed in. For None, Count and
		/// the other values without a case, the method returns null, so callers must check the
		/// result.
		/// </summary>
		public static PopupData CreatePopupData( ePopupTransition transitionId, Device device, object userData = null )
		{
			// Stays null unless a case below assigns it; the switch has no default section.
			PopupData popLayer = null;
			// Locals declared in a switch section without its own braces, such as season,
			// seasonKind, body and dayText, share the scope of the whole switch block. Another
			// case cannot declare a variable with one of those names unless it wraps its code in
			// braces, as the roster error case does.
			switch( transitionId )
			{
			// Yes/No confirmation. Data is an ordered list, so PositiveAnswer is entry 0 and
			// NegativeAnswer entry 1, and a DefaultFocus of 1 lines up with the No entry. The
			// Yes/No dialogs below that set focus to 1 follow the same layout.
			case ePopupTransition.ResetSeason:
				popLayer = new PopupData
				{
					PopupTitle = UILocalization.kResetSeasonTitle,
					PopupDescription = UILocalization.kResetSeasonDescription,
					IsCancelable = false,
					DefaultFocus = 1,
					SortingType = ePopupButtonSorting.Horizontal,
					Data = new List<PopupButtonData>
					{
						new PopupButtonData
						{ 
				            // Handlers tell the answers apart by Type, not by Label. Changing a
				            // label only changes the text shown, while changing a Type changes
				            // which outcome the button reports.
				            Type = PopupButtonData.eButtonType.PositiveAnswer,
				            Label = UILocalization.kPopupAnswerYes,
						},
						new PopupButtonData
						{ 
				            Type = PopupButtonData.eButtonType.NegativeAnswer,
				            Label = UILocalization.kPopupAnswerNo,
						},
		           }
				};
				break;

			// Same two-button shape and focus as ResetSeason; only the title and description keys
			// differ.
			case ePopupTransition.ResetPostSeason:
				popLayer = new PopupData
				{
					PopupTitle = UILocalization.kResetPostSeasonTitle,
					PopupDescription = UILocalization.kResetPostDescription,
					IsCancelable = false,
					DefaultFocus = 1,
					SortingType = ePopupButtonSorting.Horizontal,
					Data = new List<PopupButtonData>
					{
						new PopupButtonData
						{ 
				            Type = PopupButtonData.eButtonType.PositiveAnswer,
				            Label = UILocalization.kPopupAnswerYes,
						},
						new PopupButtonData
						{ 
				            Type = PopupButtonData.eButtonType.NegativeAnswer,
				            Label = UILocalization.kPopupAnswerNo,
						},
		           }
				};
				break;

			// Same Yes/No layout once more, with the onboarding strings and focus again on the No
			// entry.
			case ePopupTransition.ResetOnboarding:
				popLayer = new PopupData
				{
					PopupTitle = UILocalization.kResetOnboardingTitle,
					PopupDescription = UILocalization.kResetOnboardingDescription,
					IsCancelable = false,
					DefaultFocus = 1,
					SortingType = ePopupButtonSorting.Horizontal,
					Data = new List<PopupButtonData>
					{
						new PopupButtonData
						{ 
				            Type = PopupButtonData.eButtonType.PositiveAnswer,
				            Label = UILocalization.kPopupAnswerYes,
						},
						new PopupButtonData
						{ 
				            Type = PopupButtonData.eButtonType.NegativeAnswer,
				            Label = UILocalization.kPopupAnswerNo,
						},
		           }
				};
				break;

			// kFullSeasonFinalStateDescription is also the body of NewSeasonOverwriteWarning, so
			// editing that string changes both popups.
			case ePopupTransition.FullSeasonFinalState:
				popLayer = new PopupData
				{
					PopupTitle = UILocalization.kFullSeasonFinalStateTitle,
					PopupDescription = UILocalization.kFullSeasonFinalStateDescription,
					IsCancelable = false,
					DefaultFocus = 1,
					SortingType = ePopupButtonSorting.Horizontal,
					Data = new List<PopupButtonData>
					{
						new PopupButtonData
						{ 
				            Type = PopupButtonData.eButtonType.PositiveAnswer,
				            Label = UILocalization.kPopupAnswerYes,
						},
						new PopupButtonData
						{ 
				            Type = PopupButtonData.eButtonType.NegativeAnswer,
				            Label = UILocalization.kPopupAnswerNo,
						},
		           }
				};
				break;

			// kPostSeasonFinalStateDescription is reused as the body of
			// NewPostseasonOverwriteWarning, so the two popups share this wording.
			case ePopupTransition.PostSeasonFinalState:
				popLayer = new PopupData
				{
					PopupTitle = UILocalization.kPostSeasonFinalStateTitle,
					PopupDescription = UILocalization.kPostSeasonFinalStateDescription,
					IsCancelable = false,
					DefaultFocus = 1,
					SortingType = ePopupButtonSorting.Horizontal,
					Data = new List<PopupButtonData>
					{
						new PopupButtonData
						{ 
				            Type = PopupButtonData.eButtonType.PositiveAnswer,
				            Label = UILocalization.kPopupAnswerYes,
						},
						new PopupButtonData
						{ 
				            Type = PopupButtonData.eButtonType.NegativeAnswer,
				            Label = UILocalization.kPopupAnswerNo,
						},
		           }
				};
				break;

			// kQuitGameTitle is also the title of PauserQuitRankedSession and MobileBackQuit. This
			// case opens on No, while MobileBackQuit opens on its first entry.
			case ePopupTransition.QuitGame:
				popLayer = new PopupData
				{
					PopupTitle = UILocalization.kQuitGameTitle,
					PopupDescription = UILocalization.kQuitGameDescription,
					IsCancelable = false,
					DefaultFocus = 1,
					SortingType = ePopupButtonSorting.Horizontal,
					Data = new List<PopupButtonData>
					{
						new PopupButtonData
						{ 
				            Type = PopupButtonData.eButtonType.PositiveAnswer,
				            Label = UILocalization.kPopupAnswerYes,
						},
						new PopupButtonData
						{ 
				            Type = PopupButtonData.eButtonType.NegativeAnswer,
				            Label = UILocalization.kPopupAnswerNo,
						},
		           }
				};
				break;

			// kSaveAndQuitPopupDescription doubles as the body of MobileBackQuit. This case has
			// Yes/No labels, while that one labels its positive button OK.
			case ePopupTransition.SaveAndQuitGame:
				popLayer = new PopupData
				{
					PopupTitle = UILocalization.kSaveAndQuitPopupTitle,
					PopupDescription = UILocalization.kSaveAndQuitPopupDescription,
					IsCancelable = false,
					DefaultFocus = 1,
					SortingType = ePopupButtonSorting.Horizontal,
					Data = new List<PopupButtonData>
					{
						new PopupButtonData
						{ 
				            Type = PopupButtonData.eButtonType.PositiveAnswer,
				            Label = UILocalization.kPopupAnswerYes,
						},
						new PopupButtonData
						{ 
				            Type = PopupButtonData.eButtonType.NegativeAnswer,
				            Label = UILocalization.kPopupAnswerNo,
						},
					}
				};
				break;

			// The body comes from the main user's game progress, described for the game mode in
			// GameSetup, and is evaluated now. Session, MainUser and GameProgress must therefore
			// all be set when this case runs. Unlike ContinuePreviousGame, which shares this title
			// and body source, the three buttons are typed Choice1 to Choice3 instead of Positive
			// and Negative answers, so the handler must match on choice types.
			case ePopupTransition.GameInProgress:
				popLayer = new PopupData
				{
					PopupTitle = UILocalization.kContinueGameInProgressPopupTitle,
					PopupDescription = ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.GetGameInfoString(ManagerSingleton<GlobalData>.Instance.GameSetup.GameMode),
					IsCancelable = false,
					DefaultFocus = 0,
					SortingType = ePopupButtonSorting.Horizontal,
					Data = new List<PopupButtonData>
					{
						new PopupButtonData
						{ 
				            // Choice1 continues, Choice2 restarts and Choice3 cancels.
				            // DefaultFocus 0 opens the dialog on continue.
				            Type = PopupButtonData.eButtonType.Choice1,
				            Label = UILocalization.kContinueGameInProgressButtonLabel,
						},
						new PopupButtonData
						{ 
				            Type = PopupButtonData.eButtonType.Choice2,
				            Label = UILocalization.kRestartGameButtonLabel,
						},
						new PopupButtonData
						{ 
				            Type = PopupButtonData.eButtonType.Choice3,
				            Label = UILocalization.kPromptCancel,
						},
		           }
				};
				break;

			// A single Yes button acknowledges that the restored game is ready. No negative answer
			// is offered, so only a PositiveAnswer can come back from this popup's buttons.
			case ePopupTransition.GameInProgressRestored:
				popLayer = new PopupData
				{
					PopupTitle = UILocalization.kGameInProgressReadyPopupTitle,
					PopupDescription = UILocalization.kGameInProgressReadyPopupDescription,
					IsCancelable = false,
					DefaultFocus = 0,
					SortingType = ePopupButtonSorting.Horizontal,
					Data = new List<PopupButtonData>
					{
						new PopupButtonData
						{ 
				            Type = PopupButtonData.eButtonType.PositiveAnswer,
				            Label = UILocalization.kPopupAnswerYes,
						},
		           }
				};
				break;

			// SortingType is not set in this case, so it keeps whatever default PopupData gives
			// it. The same holds for AskRosterUpdateCorrupted, AskRosterUpdateInvalid,
			// RosterUpdateOnlineFailed and DiskIsFullError; the other cases set it explicitly.
			case ePopupTransition.FriendlyRosterMismatch:
				popLayer = new PopupData
				{
					PopupTitle = UILocalization.kRosterMismatch_Title,
					PopupDescription = UILocalization.kRosterMismatch,
					IsCancelable = false,
					DefaultFocus = 0,
					Data = new List<PopupButtonData>
					{
						new PopupButtonData
						{ 
				            Type = PopupButtonData.eButtonType.PositiveAnswer,
				            Label = UILocalization.kPopupAnswerOk,
						},
		           }
				};
				break;

			// The body kSignedOut_NoLeaderboards is shared with NeedAccesToOnlineService and with
			// the signed-out branch of the disconnection cases. This case differs by using the
			// kNotSignedIn title.
			case ePopupTransition.CouldntRetrieveSR:
				popLayer = new PopupData
				{
					PopupTitle = UILocalization.kNotSignedIn,
					PopupDescription = UILocalization.kSignedOut_NoLeaderboards,
					IsCancelable = false,
					DefaultFocus = 0,
					SortingType = ePopupButtonSorting.Horizontal,
					Data = new List<PopupButtonData>
					{
						new PopupButtonData
						{ 
				            Type = PopupButtonData.eButtonType.PositiveAnswer,
				            Label = UILocalization.kPopupAnswerOk,
						},
		           }
				};
				break;

			// Single OK notice. As in most one-button notices here, the lone button is typed
			// PositiveAnswer and focus starts on it at index 0.
			case ePopupTransition.StorageDeviceRemoved:
				popLayer = new PopupData
				{
					PopupTitle = UILocalization.kStorageDevice_Error_Title,
					PopupDescription = UILocalization.kStorageDevice_RosterUpdate_Unavailable,
					IsCancelable = false,
					DefaultFocus = 0,
					SortingType = ePopupButtonSorting.Horizontal,
					Data = new List<PopupButtonData>
					{
						new PopupButtonData
						{ 
				            Type = PopupButtonData.eButtonType.PositiveAnswer,
				            Label = UILocalization.kPopupAnswerOk,
						},
					}
				};
				break;

			// Parental control and missing privileges both produce plain OK notices with their own
			// title and body keys and no state lookups.
			case ePopupTransition.ParentalControlEnabled:
				popLayer = new PopupData
				{
					PopupTitle = UILocalization.kOnlineDisabledTitle,
					PopupDescription = UILocalization.kOnlineDisabledParentalControls,
					IsCancelable = false,
					DefaultFocus = 0,
					SortingType = ePopupButtonSorting.Horizontal,
					Data = new List<PopupButtonData>
					{
						new PopupButtonData
						{ 
				            Type = PopupButtonData.eButtonType.PositiveAnswer,
				            Label = UILocalization.kPopupAnswerOk,
						},
					}
				};
				break;

			case ePopupTransition.MissingPrivileges:
				popLayer = new PopupData
				{
					PopupTitle = UILocalization.kNoPrivilege_Multiplayer_Title,
					PopupDescription = UILocalization.kNoPrivilege_Multiplayer,
					IsCancelable = false,
					DefaultFocus = 0,
					SortingType = ePopupButtonSorting.Horizontal,
					Data = new List<PopupButtonData>
					{
						new PopupButtonData
						{ 
				            Type = PopupButtonData.eButtonType.PositiveAnswer,
				            Label = UILocalization.kPopupAnswerOk,
						},
					}
				};
				break;

			// The three host connection failure transitions share kFriendlyInviteFailedTitle and
			// the same single OK button. They differ only in the body string chosen for the
			// failure reason.
			case ePopupTransition.HostConnectionFailed:
				popLayer = new PopupData
				{
					PopupTitle = UILocalization.kFriendlyInviteFailedTitle,
					PopupDescription = UILocalization.kFriendlyInviteFailed,
					IsCancelable = false,
					DefaultFocus = 0,
					SortingType = ePopupButtonSorting.Horizontal,
					Data = new List<PopupButtonData>
					{
						new PopupButtonData
						{ 
				            Type = PopupButtonData.eButtonType.PositiveAnswer,
				            Label = UILocalization.kPopupAnswerOk,
						},
					}
				};
				break;

			case ePopupTransition.HostConnectionFailedNoInternet:
				popLayer = new PopupData
				{
					PopupTitle = UILocalization.kFriendlyInviteFailedTitle,
					PopupDescription = UILocalization.kFriendlyInviteFailedNoInternet,
					IsCancelable = false,
					DefaultFocus = 0,
					SortingType = ePopupButtonSorting.Horizontal,
					Data = new List<PopupButtonData>
					{
						new PopupButtonData
						{ 
				            Type = PopupButtonData.eButtonType.PositiveAnswer,
				            Label = UILocalization.kPopupAnswerOk,
						},
					}
				};
				break;

			case ePopupTransition.HostConnectionFailedNoXboxLive:
				popLayer = new PopupData
				{
					PopupTitle = UILocalization.kFriendlyInviteFailedTitle,
					PopupDescription = UILocalization.kFriendlyInviteFailedNoXboxLive,
					IsCancelable = false,
					DefaultFocus = 0,
					SortingType = ePopupButtonSorting.Horizontal,
					Data = new List<PopupButtonData>
					{
						new PopupButtonData
						{ 
				            Type = PopupButtonData.eButtonType.PositiveAnswer,
				            Label = UILocalization.kPopupAnswerOk,
						},
					}
				};
				break;

			// Same body as CouldntRetrieveSR but titled with kSignedOut_Title. Keep the two in
			// mind together when changing either string.
			case ePopupTransition.NeedAccesToOnlineService:
				popLayer = new PopupData
				{
					PopupTitle = UILocalization.kSignedOut_Title,
					PopupDescription = UILocalization.kSignedOut_NoLeaderboards,
					IsCancelable = false,
					DefaultFocus = 0,
					SortingType = ePopupButtonSorting.Horizontal,
					Data = new List<PopupButtonData>
					{
						new PopupButtonData
						{ 
				            Type = PopupButtonData.eButtonType.PositiveAnswer,
				            Label = UILocalization.kPopupAnswerOk,
						},
					}
				};
				break;

			// Trial restriction notice. Its title key is the trial leaderboard title, although the
			// body speaks of online play.
			case ePopupTransition.FriendlyCannotAcceptWhileTrial:
				popLayer = new PopupData
				{
					PopupTitle = UILocalization.kTrialLeaderboardTitle,
					PopupDescription = UILocalization.kTrialOnline,
					IsCancelable = false,
					DefaultFocus = 0,
					SortingType = ePopupButtonSorting.Horizontal,
					Data = new List<PopupButtonData>
					{
						new PopupButtonData
						{ 
				            Type = PopupButtonData.eButtonType.PositiveAnswer,
				            Label = UILocalization.kPopupAnswerOk,
						},
					}
				};
				break;

			// Hides all bounding bars on the season hub view before building the data. Merely
			// creating this popup therefore changes the hub display, even if the caller never
			// shows it. Unlike CalendarSim, this case does not check its view for null, so it
			// expects UIScreenFactory.SeasonHubViewInstance to exist.
			case ePopupTransition.NotQualifiedForPostSeason:
				UIScreenFactory.SeasonHubViewInstance.HideAllBoundingBars();

				popLayer = new PopupData
				{
					PopupTitle = UILocalization.kNotQualifiedTitle,
					PopupDescription = UILocalization.kNotQualifiedDescription,
					IsCancelable = false,
					DefaultFocus = 0,
					SortingType = ePopupButtonSorting.Horizontal,
					Data = new List<PopupButtonData>
					{
						new PopupButtonData
						{ 
				            Type = PopupButtonData.eButtonType.PositiveAnswer,
				            Label = UILocalization.kPopupAnswerOk,
						},
					}
				};
				break;

			// Plain OK notice for a postseason elimination, built only from UILocalization keys.
			case ePopupTransition.LostInPostSeason:
				popLayer = new PopupData
				{
					PopupTitle = UILocalization.kLostInPostSeasonTitle,
					PopupDescription = UILocalization.kLostInPostSeasonDescription,
					IsCancelable = false,
					DefaultFocus = 0,
					SortingType = ePopupButtonSorting.Horizontal,
					Data = new List<PopupButtonData>
					{
						new PopupButtonData
						{ 
				            Type = PopupButtonData.eButtonType.PositiveAnswer,
				            Label = UILocalization.kPopupAnswerOk,
						},
					}
				};
				break;

			// Cancelable three-way choice laid out vertically with an empty body. Each label
			// formats kPopupSeasonLengthChoice with the length SeasonTypeExt returns for one
			// season type. The mapping is Choice1 to Full, Choice2 to Half and Choice3 to Short,
			// and a handler must decode the choice in that same order.
			case ePopupTransition.SeasonLength:
				{
					popLayer = new PopupData
					{
						PopupTitle = UILocalization.kPopupSeasonLengthTitle,
						PopupDescription = string.Empty,
						IsCancelable = true,
						DefaultFocus = 0,
						SortingType = ePopupButtonSorting.Vertical,
						Data = new List<PopupButtonData>
						{
							new PopupButtonData
							{ 
								// Each template receives exactly one argument, so it may reference
								// only {0}; a higher placeholder index would make string.Format
								// throw FormatException. The same holds for every single-argument
								// string.Format below.
								Type = PopupButtonData.eButtonType.Choice1,
								Label = string.Format( UILocalization.kPopupSeasonLengthChoice, SeasonTypeExt.GetLength( eSeasonType.Full, false ) ),
							},
							new PopupButtonData
							{ 
								Type = PopupButtonData.eButtonType.Choice2,
								Label = string.Format( UILocalization.kPopupSeasonLengthChoice, SeasonTypeExt.GetLength( eSeasonType.Half, false ) ),
							},
							new PopupButtonData
							{ 
								Type = PopupButtonData.eButtonType.Choice3,
								Label = string.Format( UILocalization.kPopupSeasonLengthChoice, SeasonTypeExt.GetLength( eSeasonType.Short, false ) ),
							},
						}
					};
					break;
				}

			// Reads the active season from the main user's game progress. SeasonKind is read from
			// it at once, so ActiveSeason must be non-null whenever this popup is requested.
			case ePopupTransition.SeasonStats:
				ISeason season = ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.ActiveSeason;
				eSeasonKind seasonKind = season.SeasonKind;

					// Starts with two vertical choices, team stats and league leaders, on a
					// cancelable popup with no body text.
					popLayer = new PopupData
					{
						PopupTitle = UILocalization.kPopupSeasonHubStats,
						PopupDescription = string.Empty,
						IsCancelable = true,
						DefaultFocus = 0,
						SortingType = ePopupButtonSorting.Vertical,
						Data = new List<PopupButtonData>
						{
							new PopupButtonData
							{ 
								Type = PopupButtonData.eButtonType.Choice1,
								Label = UILocalization.kPopupSeasonHubTeamStats,
							},
							new PopupButtonData
							{ 
								Type = PopupButtonData.eButtonType.Choice2,
								Label = UILocalization.kPopupSeasonHubLeagueLeaders,
							},
						}
					};

				// Standings are offered only when the active season is not a stand-alone
				// postseason. That case gets two entries; any other season kind gets three, with
				// Choice3 last. Appending after construction works because the initializer above
				// always creates a new list.
				if( seasonKind != eSeasonKind.StandAlonePostSeason )
				{
					PopupButtonData popButtonData = new PopupButtonData
					{
						Type = PopupButtonData.eButtonType.Choice3,
						Label = UILocalization.kPopupSeasonHubStandings,
					};
					popLayer.Data.Add( popButtonData );
				}
				break;

			// One-button notice explaining the autosave icon, built from fixed localization keys
			// only.
			case ePopupTransition.SaveIconExplained:
				popLayer = new PopupData
				{
					PopupTitle = UILocalization.kAutosaveTitle,
					PopupDescription = UILocalization.kAutosaveIntroMessage,
					IsCancelable = false,
					DefaultFocus = 0,
					SortingType = ePopupButtonSorting.Horizontal,
					Data = new List<PopupButtonData>
					{
						new PopupButtonData
						{ 
							Type = PopupButtonData.eButtonType.PositiveAnswer,
							Label = UILocalization.kPopupAnswerOk,
						},
					}
				};
				break;

			// Yes/No question whose DefaultFocus of 0 opens on Yes, unlike the reset dialogs,
			// which open on No.
			case ePopupTransition.RankedOpponentNotFound:
				popLayer = new PopupData
				{
					PopupTitle = UILocalization.kOpponentNotFoundTitle,
					PopupDescription = UILocalization.kOpponentNotFoundDescription,
					IsCancelable = false,
					DefaultFocus = 0,
					SortingType = ePopupButtonSorting.Horizontal,
					Data = new List<PopupButtonData>
					{
						new PopupButtonData
						{ 
				            Type = PopupButtonData.eButtonType.PositiveAnswer,
				            Label = UILocalization.kPopupAnswerYes,
						},
						new PopupButtonData
						{ 
				            Type = PopupButtonData.eButtonType.NegativeAnswer,
				            Label = UILocalization.kPopupAnswerNo,
						},
					}
				};
				break;

			// Shares kRosterUpdatePopUpTitle with AskRosterUpdate and AskRosterUpdateInvalid. This
			// online variant starts focused on No, while the plain AskRosterUpdate starts on Yes.
			case ePopupTransition.AskRosterUpdateOnline:
				popLayer = new PopupData
				{
					PopupTitle = UILocalization.kRosterUpdatePopUpTitle,
					PopupDescription = UILocalization.kRosterUpdate_Online,
					IsCancelable = false,
					DefaultFocus = 1,
					SortingType = ePopupButtonSorting.Horizontal,
					Data = new List<PopupButtonData>
					{
						new PopupButtonData
						{ 
				            Type = PopupButtonData.eButtonType.PositiveAnswer,
				            Label = UILocalization.kPopupAnswerYes,
						},
						new PopupButtonData
						{ 
				            Type = PopupButtonData.eButtonType.NegativeAnswer,
				            Label = UILocalization.kPopupAnswerNo,
						},
					}
				};
				break;

			// Same title and buttons as the online variant, but with its own description and focus
			// on the Yes entry.
			case ePopupTransition.AskRosterUpdate:
				popLayer = new PopupData
				{
					PopupTitle = UILocalization.kRosterUpdatePopUpTitle,
					PopupDescription = UILocalization.kAskRosterUpdatePopUpDescription,
					IsCancelable = false,
					DefaultFocus = 0,
					SortingType = ePopupButtonSorting.Horizontal,
					Data = new List<PopupButtonData>
					{
						new PopupButtonData
						{ 
				            Type = PopupButtonData.eButtonType.PositiveAnswer,
				            Label = UILocalization.kPopupAnswerYes,
						},
						new PopupButtonData
						{ 
				            Type = PopupButtonData.eButtonType.NegativeAnswer,
				            Label = UILocalization.kPopupAnswerNo,
						},
					}
				};
				break;

			// Yes/No offer with focus on Yes, titled with the data-corrupted key instead of the
			// roster update title; SortingType is left at its default.
			case ePopupTransition.AskRosterUpdateCorrupted:
				popLayer = new PopupData
				{
					PopupTitle = UILocalization.kDataCorrupted_Title,
					PopupDescription = UILocalization.kAskRosterUpdatePopUpDescriptionCorrupted,
					IsCancelable = false,
					DefaultFocus = 0,
					Data = new List<PopupButtonData>
					{
						new PopupButtonData
						{ 
				            Type = PopupButtonData.eButtonType.PositiveAnswer,
				            Label = UILocalization.kPopupAnswerYes,
						},
						new PopupButtonData
						{ 
				            Type = PopupButtonData.eButtonType.NegativeAnswer,
				            Label = UILocalization.kPopupAnswerNo,
						},
					}
				};
				break;

			// Like AskRosterUpdate in title and buttons but with the invalid-roster description
			// and no SortingType, so layout comes from the PopupData default.
			case ePopupTransition.AskRosterUpdateInvalid:
				popLayer = new PopupData
				{
					PopupTitle = UILocalization.kRosterUpdatePopUpTitle,
					PopupDescription = UILocalization.kAskRosterUpdatePopUpDescriptionInvalid,
					IsCancelable = false,
					DefaultFocus = 0,
					Data = new List<PopupButtonData>
					{
						new PopupButtonData
						{ 
				            Type = PopupButtonData.eButtonType.PositiveAnswer,
				            Label = UILocalization.kPopupAnswerYes,
						},
						new PopupButtonData
						{ 
				            Type = PopupButtonData.eButtonType.NegativeAnswer,
				            Label = UILocalization.kPopupAnswerNo,
						},
					}
				};
				break;

			// Cancelable vertical choice after a pitcher is picked, with an empty body. Choice1
			// starts the game and Choice2 goes back to modify the lineup.
			case ePopupTransition.AdvanceFromChoosePitcher:
				{
					popLayer = new PopupData
					{
						PopupTitle = UILocalization.kPopupTitlePitcherSelected,
						PopupDescription = string.Empty,
						IsCancelable = true,
						DefaultFocus = 0,
						SortingType = ePopupButtonSorting.Vertical,
						Data = new List<PopupButtonData>
						{
							new PopupButtonData
							{ 
								Type = PopupButtonData.eButtonType.Choice1,
								Label = UILocalization.kPopupLabelStartGame,
							},
							new PopupButtonData
							{ 
								Type = PopupButtonData.eButtonType.Choice2,
								Label = UILocalization.kPopupLabelModifyLineup,
							},
		           }
					};
				}
				break;

			// Progress popup with no buttons. Data is a new empty list rather than null, so code
			// that iterates or appends to Data still works, but the list offers nothing to press.
			case ePopupTransition.RosterDownloading:
				popLayer = new PopupData
				{
					PopupTitle = UILocalization.kSaveDataRostersSubTitle,
					PopupDescription = UILocalization.kRosterUpdatePopUpDescriptionDownload,
					IsCancelable = false,
					DefaultFocus = 0,
					SortingType = ePopupButtonSorting.Horizontal,
					Data = new List<PopupButtonData>()
				};
				break;

			// The single button is typed Cancel and labelled with kPromptCancel, so a handler
			// waiting for PositiveAnswer will not see it from this popup.
			case ePopupTransition.RosterVerification:
				popLayer = new PopupData
				{
					PopupTitle = UILocalization.kSaveDataRostersSubTitle,
					PopupDescription = UILocalization.kRosterUpdatePopUpDescriptionVerification,
					IsCancelable = false,
					DefaultFocus = 0,
					SortingType = ePopupButtonSorting.Horizontal,
					Data = new List<PopupButtonData>
					{
						new PopupButtonData
						{ 
							Type = PopupButtonData.eButtonType.Cancel,
							Label = UILocalization.kPromptCancel,
						},
					}
				};
				break;

			// Chooses the completion message before building the popup and writes it back into
			// GameSetup, so this case changes shared state. If the stored string still equals the
			// raw kRosterUpdateResultChooseActive template, it is replaced by that template
			// formatted with the saved download date. Any other stored value is overwritten with
			// kRosterUpdateResultRosterUpdated, and that includes a message already formatted on
			// an earlier call.
			case ePopupTransition.RosterUpdated:
				if( ManagerSingleton<GlobalData>.Instance.GameSetup.RosterDownloadCompletePoupupString == UILocalization.kRosterUpdateResultChooseActive )
				{
					// Reads the string saved under the RosterDownloadDate key in Unity
					// PlayerPrefs, falling back to a question mark when the key is absent, and
					// passes it as the single format argument.
					string str = PlayerPrefs.GetString( "RosterDownloadDate", "?" );
					ManagerSingleton<GlobalData>.Instance.GameSetup.RosterDownloadCompletePoupupString = string.Format( UILocalization.kRosterUpdateResultChooseActive, str );
				}
				else
				{
					// Trace: with the template stored, a first call shows the formatted date and
					// stores it. A second call then finds a value that no longer equals the
					// template and shows the generic updated message instead.
					ManagerSingleton<GlobalData>.Instance.GameSetup.RosterDownloadCompletePoupupString = UILocalization.kRosterUpdateResultRosterUpdated;
				}

				// The body reads the value just written above, so it reflects whichever branch
				// ran. The OK button is typed Cancel, as in NoRosterUpdateNeeded, NoInternet and
				// the three error notices near the end of the switch.
				popLayer = new PopupData
				{
					PopupTitle = UILocalization.kSaveDataRostersSubTitle,
					PopupDescription = ManagerSingleton<GlobalData>.Instance.GameSetup.RosterDownloadCompletePoupupString,
					IsCancelable = false,
					DefaultFocus = 0,
					SortingType = ePopupButtonSorting.Horizontal,
					Data = new List<PopupButtonData>
					{
						new PopupButtonData
						{ 
							Type = PopupButtonData.eButtonType.Cancel,
							Label = UILocalization.kPromptOK,
						},
					}
				};
				break;

			// Notice that the roster is already current: same title and Cancel-typed OK button as
			// RosterUpdated, with a fixed body.
			case ePopupTransition.NoRosterUpdateNeeded:
				popLayer = new PopupData
				{
					PopupTitle = UILocalization.kSaveDataRostersSubTitle,
					PopupDescription = UILocalization.kRosterUpdateResultNoUpdateNeeded,
					IsCancelable = false,
					DefaultFocus = 0,
					SortingType = ePopupButtonSorting.Horizontal,
					Data = new List<PopupButtonData>
					{
						new PopupButtonData
						{ 
							Type = PopupButtonData.eButtonType.Cancel,
							Label = UILocalization.kPromptOK,
						},
					}
				};
				break;

			// No-internet notice whose single OK button is typed Cancel rather than
			// PositiveAnswer.
			case ePopupTransition.NoInternet:
				popLayer = new PopupData
				{
					PopupTitle = UILocalization.kNoInternetPopUpTitle,
					PopupDescription = UILocalization.kNoInternetPopUpDescription,
					IsCancelable = false,
					DefaultFocus = 0,
					SortingType = ePopupButtonSorting.Horizontal,
					Data = new List<PopupButtonData>
					{	
						new PopupButtonData
						{ 
							Type = PopupButtonData.eButtonType.Cancel,
							Label = UILocalization.kPromptOK,
						},
					}
				};
				break;

			// Roster update failure. Unlike the notices just above, its OK button is typed
			// PositiveAnswer, so handlers for the roster flow see different types for similar
			// single-button popups.
			case ePopupTransition.RosterUpdateFailed:
				popLayer = new PopupData
				{
					PopupTitle = UILocalization.kRosterUpdateFailedPopUpTitle,
					PopupDescription = UILocalization.kRosterUpdateFailedPopUpDescription,
					IsCancelable = false,
					DefaultFocus = 0,
					SortingType = ePopupButtonSorting.Horizontal,
					Data = new List<PopupButtonData>
					{
						new PopupButtonData
						{ 
							Type = PopupButtonData.eButtonType.PositiveAnswer,
							Label = UILocalization.kPopupAnswerOk,
						},
					}
				};
				break;

			// Server-offline notice, titled with the plain kRoster key.
			case ePopupTransition.RosterServerOffline:
				popLayer = new PopupData
				{
					PopupTitle = UILocalization.kRoster,
					PopupDescription = UILocalization.kRosterServerOfflineDescription,
					IsCancelable = false,
					DefaultFocus = 0,
					SortingType = ePopupButtonSorting.Horizontal,
					Data = new List<PopupButtonData>
					{
						new PopupButtonData
						{ 
							Type = PopupButtonData.eButtonType.PositiveAnswer,
							Label = UILocalization.kPopupAnswerOk,
						},
					}
				};
				break;

			// Shares the failure title with RosterUpdateFailed but uses the online description and
			// leaves SortingType unset.
			case ePopupTransition.RosterUpdateOnlineFailed:
				popLayer = new PopupData
				{
					PopupTitle = UILocalization.kRosterUpdateFailedPopUpTitle,
					PopupDescription = UILocalization.kRosterUpdateFailed_Online,
					IsCancelable = false,
					DefaultFocus = 0,
					Data = new List<PopupButtonData>
					{
						new PopupButtonData
						{ 
							Type = PopupButtonData.eButtonType.PositiveAnswer,
							Label = UILocalization.kPopupAnswerOk,
						},
					}
				};
				break;

			// body is declared without braces, so its name is taken for the whole switch block.
			case ePopupTransition.DiskIsFullError:
				string body = UILocalization.kDiskFullErrorPopUpDescription;
				popLayer = new PopupData
				{
					PopupTitle = UILocalization.kDiskFullErrorPopUpTitle,
					PopupDescription = body,
					IsCancelable = false,
					DefaultFocus = 0,
					Data = new List<PopupButtonData>
					{
						new PopupButtonData
						{ 
							Type = PopupButtonData.eButtonType.PositiveAnswer,
							Label = UILocalization.kPopupAnswerOk,
						},
					}
				};
				break;

			// Host-side close confirmation. The description formats the generic opponent word
			// rather than a gamer tag, and focus opens on No.
			case ePopupTransition.HostCloseFriendlySession:
				popLayer = new PopupData
				{
					PopupTitle = UILocalization.kFriendlyCloseSessionTitle,
					PopupDescription = string.Format( UILocalization.kFriendlyCloseSessionTeamSelect, UILocalization.kGenericOpponnent ),
					IsCancelable = false,
					DefaultFocus = 1,
					SortingType = ePopupButtonSorting.Horizontal,
					Data = new List<PopupButtonData>
					{
						new PopupButtonData
						{ 
							Type = PopupButtonData.eButtonType.PositiveAnswer,
							Label = UILocalization.kPopupAnswerYes,
						},
						new PopupButtonData
						{ 
							Type = PopupButtonData.eButtonType.NegativeAnswer,
							Label = UILocalization.kPopupAnswerNo,
						},
					}
				};
				break;

			// Three host-side departure events share one notice. It is told to the user with the
			// capitalized generic opponent word, and the three events cannot be told apart from
			// the resulting data.
			case ePopupTransition.FriendlySessionClosedByHost:
			case ePopupTransition.FriendlySessionDisconnectedByHost:
			case ePopupTransition.FriendlySessionLostByHost:
				popLayer = new PopupData
				{
					PopupTitle = UILocalization.kFriendlyFriendGoneTitle,
					PopupDescription = string.Format( UILocalization.kFriendlyFriendGoneTeamSelectUser, UILocalization.kGenericOpponnent_Capital ),
					IsCancelable = false,
					DefaultFocus = 0,
					SortingType = ePopupButtonSorting.Horizontal,
					Data = new List<PopupButtonData>
					{
						new PopupButtonData
						{ 
							Type = PopupButtonData.eButtonType.PositiveAnswer,
							Label = UILocalization.kPopupAnswerOk,
						},
					}
				};
				break;

			// Host-side disconnect on team select, filled with the generic opponent word and
			// dismissed with a single OK.
			case ePopupTransition.HostLoseFriendlySession:
				popLayer = new PopupData
				{
					PopupTitle = UILocalization.kFriendlyDisconnectedTitle,
					PopupDescription = string.Format( UILocalization.kFriendlyDisconnectedTeamSelectUser, UILocalization.kGenericOpponnent ),
					IsCancelable = false,
					DefaultFocus = 0,
					SortingType = ePopupButtonSorting.Horizontal,
					Data = new List<PopupButtonData>
					{
						new PopupButtonData
						{ 
							Type = PopupButtonData.eButtonType.PositiveAnswer,
							Label = UILocalization.kPopupAnswerOk,
						},
					}
				};
				break;

 			// Guest quit confirmation with the generic opponent word and focus on No;
 			// QuitRankedSession reuses this title and template.
 			case ePopupTransition.GuestQuitFriendlySession:
				popLayer = new PopupData
				{
					PopupTitle = UILocalization.kFriendlyQuitSessionTitle,
					PopupDescription = string.Format( UILocalization.kFriendlyQuitSessionTeamSelect, UILocalization.kGenericOpponnent ),
					IsCancelable = false,
					DefaultFocus = 1,
					SortingType = ePopupButtonSorting.Horizontal,
					Data = new List<PopupButtonData>
					{
						new PopupButtonData
						{ 
							Type = PopupButtonData.eButtonType.PositiveAnswer,
							Label = UILocalization.kPopupAnswerYes,
						},
						new PopupButtonData
						{ 
							Type = PopupButtonData.eButtonType.NegativeAnswer,
							Label = UILocalization.kPopupAnswerNo,
						},
					}
				};
				break;

			// Reuses the friendly quit title and template but fills in GameSetup.OpponentGamerTag,
			// read at call time. If that tag is null, string.Format treats it as empty text.
			case ePopupTransition.QuitRankedSession:
				popLayer = new PopupData
				{
					PopupTitle = UILocalization.kFriendlyQuitSessionTitle,
					PopupDescription = string.Format( UILocalization.kFriendlyQuitSessionTeamSelect, ManagerSingleton<GlobalData>.Instance.GameSetup.OpponentGamerTag ),
					IsCancelable = false,
					DefaultFocus = 1,
					SortingType = ePopupButtonSorting.Horizontal,
					Data = new List<PopupButtonData>
					{
						new PopupButtonData
						{ 
							Type = PopupButtonData.eButtonType.PositiveAnswer,
							Label = UILocalization.kPopupAnswerYes,
						},
						new PopupButtonData
						{ 
							Type = PopupButtonData.eButtonType.NegativeAnswer,
							Label = UILocalization.kPopupAnswerNo,
						},
					}
				};
				break;

			// Guest-side departure events share one notice, mirroring the host-side group but with
			// the friend template.
			case ePopupTransition.FriendlySessionQuittedByGuest:
			case ePopupTransition.FriendlySessionDisconnectedByGuest:
			case ePopupTransition.FriendlySessionLostByGuest:
				popLayer = new PopupData
				{
					PopupTitle = UILocalization.kFriendlyFriendGoneTitle,
					PopupDescription = string.Format( UILocalization.kFriendlyFriendGoneTeamSelectFriend, UILocalization.kGenericOpponnent_Capital ),
					IsCancelable = false,
					DefaultFocus = 0,
					SortingType = ePopupButtonSorting.Horizontal,
					Data = new List<PopupButtonData>
					{
						new PopupButtonData
						{ 
							Type = PopupButtonData.eButtonType.PositiveAnswer,
							Label = UILocalization.kPopupAnswerOk,
						},
					}
				};
				break;

			// Guest-side disconnect on team select, filled with the generic opponent word.
			case ePopupTransition.GuestLoseFriendlySession:
				popLayer = new PopupData
				{
					PopupTitle = UILocalization.kFriendlyDisconnectedTitle,
					PopupDescription = string.Format( UILocalization.kFriendlyDisconnectedTeamSelectFriend, UILocalization.kGenericOpponnent ),
					IsCancelable = false,
					DefaultFocus = 0,
					SortingType = ePopupButtonSorting.Horizontal,
					Data = new List<PopupButtonData>
					{
						new PopupButtonData
						{ 
							Type = PopupButtonData.eButtonType.PositiveAnswer,
							Label = UILocalization.kPopupAnswerOk,
						},
					}
				};
				break;

			// Has its own braces, so description is scoped to this case. The inner switch re-reads
			// transitionId to choose the body, and everything else about the popup is shared.
			case ePopupTransition.ManageRosterEmptyEntryError:
			case ePopupTransition.ManageRosterMinFieldersError:
			{
				// Initialized so the compiler sees it definitely assigned. The outer case labels
				// ensure that one of the two inner branches always replaces it.
				string description = string.Empty;
				switch( transitionId )
				{
				case ePopupTransition.ManageRosterEmptyEntryError:
					description = UILocalization.kManageRosterEmptySlotFound;
					break;
				case ePopupTransition.ManageRosterMinFieldersError:
					description = UILocalization.kManageRosterMinFieldersWarning;
					break;
				}

				popLayer = new PopupData
				{
					PopupTitle = UILocalization.kManageRostersLabel,
					PopupDescription = description,
					IsCancelable = false,
					DefaultFocus = 0,
					SortingType = ePopupButtonSorting.Horizontal,
					Data = new List<PopupButtonData>
					{
						new PopupButtonData
						{ 
							Type = PopupButtonData.eButtonType.PositiveAnswer,
							Label = UILocalization.kPopupAnswerOk,
						},
					}
				};
				break;
			}

			// Save confirmation with Yes/No and focus on Yes.
			case ePopupTransition.ManageRosterSave:
				popLayer = new PopupData
				{
					PopupTitle = UILocalization.kManageRostersLabel,
					PopupDescription = UILocalization.kManageRosterSavePrompt,
					IsCancelable = false,
					DefaultFocus = 0,
					SortingType = ePopupButtonSorting.Horizontal,
					Data = new List<PopupButtonData>
					{
						new PopupButtonData
						{ 
							Type = PopupButtonData.eButtonType.PositiveAnswer,
							Label = UILocalization.kPopupAnswerYes,
						},
						new PopupButtonData
						{ 
							Type = PopupButtonData.eButtonType.NegativeAnswer,
							Label = UILocalization.kPopupAnswerNo,
						},
					}
				};
				break;

			// Cancelable vertical choice with an empty body. Choice1 selects the full roster
			// option and Choice2 the classic one.
			case ePopupTransition.NewSeasonChooseRosterSize:
				{
					popLayer = new PopupData
					{
						PopupTitle = UILocalization.kNewSeasonChooseRosterSize,
						PopupDescription = string.Empty,
						IsCancelable = true,
						DefaultFocus = 0,
						SortingType = ePopupButtonSorting.Vertical,
						Data = new List<PopupButtonData>
						{
							new PopupButtonData
							{ 
								Type = PopupButtonData.eButtonType.Choice1,
								Label = UILocalization.kNewSeasonFullRosterOption,
							},
							new PopupButtonData
							{ 
								Type = PopupButtonData.eButtonType.Choice2,
								Label = UILocalization.kNewSeasonClassicRosterOption,
							}
						}
					};
				}
				break;

			// Title and body come from kFullSeasonNoDataDescription and
			// kFullSeasonFinalStateDescription. The body key is shared with FullSeasonFinalState,
			// so editing its text changes both popups. Focus opens on No.
			case ePopupTransition.NewSeasonOverwriteWarning:
				popLayer = new PopupData
				{
					PopupTitle = UILocalization.kFullSeasonNoDataDescription,
					PopupDescription = UILocalization.kFullSeasonFinalStateDescription,
					IsCancelable = false,
					DefaultFocus = 1,
					SortingType = ePopupButtonSorting.Horizontal,
					Data = new List<PopupButtonData>
					{
						new PopupButtonData
						{ 
				            Type = PopupButtonData.eButtonType.PositiveAnswer,
				            Label = UILocalization.kPopupAnswerYes,
						},
						new PopupButtonData
						{ 
				            Type = PopupButtonData.eButtonType.NegativeAnswer,
				            Label = UILocalization.kPopupAnswerNo,
						},
		           }
				};
				break;
			// Postseason counterpart of the warning above. Its body key is shared with
			// PostSeasonFinalState, and focus again opens on No.
			case ePopupTransition.NewPostseasonOverwriteWarning:
				popLayer = new PopupData
				{
					PopupTitle = UILocalization.kFullPostSeasonDescription,
					PopupDescription = UILocalization.kPostSeasonFinalStateDescription,
					IsCancelable = false,
					DefaultFocus = 1,
					SortingType = ePopupButtonSorting.Horizontal,
					Data = new List<PopupButtonData>
					{
						new PopupButtonData
						{ 
				            Type = PopupButtonData.eButtonType.PositiveAnswer,
				            Label = UILocalization.kPopupAnswerYes,
						},
						new PopupButtonData
						{ 
				            Type = PopupButtonData.eButtonType.NegativeAnswer,
				            Label = UILocalization.kPopupAnswerNo,
						},
		           }
				};
				break;

			// Load warning with Yes/No and focus on No, using the manage rosters label as the
			// title.
			case ePopupTransition.ManageRosterLoadWarning:
				popLayer = new PopupData
				{
					PopupTitle = UILocalization.kManageRostersLabel,
					PopupDescription = UILocalization.kPopupLoadRosterWarning,
					IsCancelable = false,
					DefaultFocus = 1,
					SortingType = ePopupButtonSorting.Horizontal,
					Data = new List<PopupButtonData>
					{
						new PopupButtonData
						{ 
							Type = PopupButtonData.eButtonType.PositiveAnswer,
							Label = UILocalization.kPopupAnswerYes,
						},
						new PopupButtonData
						{ 
							Type = PopupButtonData.eButtonType.NegativeAnswer,
							Label = UILocalization.kPopupAnswerNo,
						},
					}
				};
				break;

			// The body joins the confirmation text, Environment.NewLine and the roster list view's
			// SelectedRoster, read now. The line break is platform dependent. A null
			// SelectedRoster is treated as empty by concatenation, leaving the text ending in the
			// line break. The roster list view must exist when this runs.
			case ePopupTransition.ManageRosterDeleteWarning:
				popLayer = new PopupData
				{
					PopupTitle = UILocalization.kManageRosterListLoadDeleteTitle,
					PopupDescription = UILocalization.kPopupDeleteRosterConfirmation + Environment.NewLine + UIScreenFactory.ManageRosterListViewInstance.SelectedRoster,
					IsCancelable = false,
					DefaultFocus = 1,
					SortingType = ePopupButtonSorting.Horizontal,
					Data = new List<PopupButtonData>
					{
						new PopupButtonData
						{ 
							Type = PopupButtonData.eButtonType.PositiveAnswer,
							Label = UILocalization.kPopupAnswerYes,
						},
						new PopupButtonData
						{ 
							Type = PopupButtonData.eButtonType.NegativeAnswer,
							Label = UILocalization.kPopupAnswerNo,
						},
					}
				};
				break;

			// Same body pattern as the delete warning, but with the overwrite confirmation text
			// and the save title; focus opens on No.
			case ePopupTransition.ManageRosterOverwriteWarning:
				popLayer = new PopupData
				{
					PopupTitle = UILocalization.kManageRosterListSaveTitle,
					PopupDescription = UILocalization.kPopupOverwriteRosterConfirmation + Environment.NewLine + UIScreenFactory.ManageRosterListViewInstance.SelectedRoster,
					IsCancelable = false,
					DefaultFocus = 1,
					SortingType = ePopupButtonSorting.Horizontal,
					Data = new List<PopupButtonData>
					{
						new PopupButtonData
						{ 
							Type = PopupButtonData.eButtonType.PositiveAnswer,
							Label = UILocalization.kPopupAnswerYes,
						},
						new PopupButtonData
						{ 
							Type = PopupButtonData.eButtonType.NegativeAnswer,
				            Label = UILocalization.kPopupAnswerNo,
						},
					}
				};
				break;

			// Informational variant of the delete flow: the same body pattern with the selected
			// roster appended, and a single OK.
			case ePopupTransition.ManageRosterUnableToDeletePrompt:
				popLayer = new PopupData
				{
					PopupTitle = UILocalization.kManageRosterListLoadDeleteTitle,
					PopupDescription = UILocalization.kPopupUnableToDeleteRosterMessage + Environment.NewLine + UIScreenFactory.ManageRosterListViewInstance.SelectedRoster,
					IsCancelable = false,
					DefaultFocus = 0,
					SortingType = ePopupButtonSorting.Horizontal,
					Data = new List<PopupButtonData>
					{
						new PopupButtonData
						{ 
							Type = PopupButtonData.eButtonType.PositiveAnswer,
							Label = UILocalization.kPopupAnswerOk,
						},
					}
				};
				break;

			// Branches on whether the main user may still create a roster. Both branches keep
			// kManageRosterListSaveTitle, so only the body and buttons show which branch ran.
			case ePopupTransition.ManageRosterCreateNew:
				if( ManagerSingleton<GlobalData>.Instance.Session.MainUser.CanCreateNewRoster )
				{
					popLayer = new PopupData
					{
						PopupTitle = UILocalization.kManageRosterListSaveTitle,
						PopupDescription = UILocalization.kPopupSaveNewRosterConfirmation + Environment.NewLine + UIScreenFactory.ManageRosterListViewInstance.SelectedRoster,
						IsCancelable = false,
						DefaultFocus = 0,
						SortingType = ePopupButtonSorting.Horizontal,
						Data = new List<PopupButtonData>
						{
							new PopupButtonData
							{ 
								Type = PopupButtonData.eButtonType.PositiveAnswer,
								Label = UILocalization.kPopupAnswerYes,
							},
							new PopupButtonData
							{ 
								Type = PopupButtonData.eButtonType.NegativeAnswer,
								Label = UILocalization.kPopupAnswerNo,
							},
						}
					};
				}
				else
				{
					// Limit-reached variant. Its lone OK button is typed NegativeAnswer, so a
					// handler that saves on PositiveAnswer never receives that answer from this
					// popup.
					popLayer = new PopupData
					{
						PopupTitle = UILocalization.kManageRosterListSaveTitle,
						PopupDescription = UILocalization.kPopupRosterLimitReached,
						IsCancelable = false,
						DefaultFocus = 0,
						SortingType = ePopupButtonSorting.Horizontal,
						Data = new List<PopupButtonData>
						{
							new PopupButtonData
							{ 
								Type = PopupButtonData.eButtonType.NegativeAnswer,
								Label = UILocalization.kPopupAnswerOk,
							},
						}
					};
				}

				break;

			// Substitution confirmation with Yes/No and focus on No; the designated hitter switch
			// that follows has the same layout.
			case ePopupTransition.FullSubstitutionsDoubleSwitch:
				popLayer = new PopupData
				{
					PopupTitle = UILocalization.kFullSubstitutionsDoubleSwitchTitle,
					PopupDescription = UILocalization.kFullSubstitutionsDoubleSwitchDescription,
					IsCancelable = false,
					DefaultFocus = 1,
					SortingType = ePopupButtonSorting.Horizontal,
					Data = new List<PopupButtonData>
					{
						new PopupButtonData
						{ 
							Type = PopupButtonData.eButtonType.PositiveAnswer,
							Label = UILocalization.kPopupAnswerYes,
						},
						new PopupButtonData
						{ 
							Type = PopupButtonData.eButtonType.NegativeAnswer,
							Label = UILocalization.kPopupAnswerNo,
						},
					}
				};
				break;

			case ePopupTransition.FullSubstitutionsDesignatedHitterSwitch:
				popLayer = new PopupData
				{
					PopupTitle = UILocalization.kFullSubstitutionsDesignatedHitterSwitchTitle,
					PopupDescription = UILocalization.kFullSubstitutionsDesignatedHitterSwitchDescription,
					IsCancelable = false,
					DefaultFocus = 1,
					SortingType = ePopupButtonSorting.Horizontal,
					Data = new List<PopupButtonData>
					{
						new PopupButtonData
						{ 
							Type = PopupButtonData.eButtonType.PositiveAnswer,
							Label = UILocalization.kPopupAnswerYes,
						},
						new PopupButtonData
						{ 
							Type = PopupButtonData.eButtonType.NegativeAnswer,
							Label = UILocalization.kPopupAnswerNo,
						},
					}
				};
				break;

			// The five invalid-substitution notices that start here share
			// kFullSubstitutionsInvalidSubTitle and a PositiveAnswer OK button. Each differs only
			// in its description key.
			case ePopupTransition.FullSubstitutionsInvalidSwapBullpenEmpty:
				popLayer = new PopupData
				{
					PopupTitle = UILocalization.kFullSubstitutionsInvalidSubTitle,
					PopupDescription = UILocalization.kFullSubstitutionsEmptyBullpenDescription,
					IsCancelable = false,
					DefaultFocus = 0,
					SortingType = ePopupButtonSorting.Horizontal,
					Data = new List<PopupButtonData>
					{
						new PopupButtonData
						{ 
							Type = PopupButtonData.eButtonType.PositiveAnswer,
							Label = UILocalization.kPopupAnswerOk,
						},
					}
				};
				break;
			case ePopupTransition.FullSubstitutionsInvalidSwapBenchEmpty:
				popLayer = new PopupData
				{
					PopupTitle = UILocalization.kFullSubstitutionsInvalidSubTitle,
					PopupDescription = UILocalization.kFullSubstitutionsEmptyBenchDescription,
					IsCancelable = false,
					DefaultFocus = 0,
					SortingType = ePopupButtonSorting.Horizontal,
					Data = new List<PopupButtonData>
					{
						new PopupButtonData
						{ 
							Type = PopupButtonData.eButtonType.PositiveAnswer,
							Label = UILocalization.kPopupAnswerOk,
						},
					}
				};
				break;
			case ePopupTransition.FullSubstitutionsInvalidSwapMoundEmpty:
				popLayer = new PopupData
				{
					PopupTitle = UILocalization.kFullSubstitutionsInvalidSubTitle,
					PopupDescription = UILocalization.kFullSubstitutionsEmptyMoundDescription,
					IsCancelable = false,
					DefaultFocus = 0,
					SortingType = ePopupButtonSorting.Horizontal,
					Data = new List<PopupButtonData>
					{
						new PopupButtonData
						{ 
							Type = PopupButtonData.eButtonType.PositiveAnswer,
							Label = UILocalization.kPopupAnswerOk,
						},
					}
				};
				break;
			case ePopupTransition.FullSubstitutionsMustFaceBatter:
				popLayer = new PopupData
				{
					PopupTitle = UILocalization.kFullSubstitutionsInvalidSubTitle,
					PopupDescription = UILocalization.kFullSubstitutionsMustFaceBatterDescription,
					IsCancelable = false,
					DefaultFocus = 0,
					SortingType = ePopupButtonSorting.Horizontal,
					Data = new List<PopupButtonData>
					{
						new PopupButtonData
						{ 
							Type = PopupButtonData.eButtonType.PositiveAnswer,
							Label = UILocalization.kPopupAnswerOk,
						},
					}
				};
				break;
			case ePopupTransition.FullSubstitutionsMustChoosePitcher:
				popLayer = new PopupData
				{
					PopupTitle = UILocalization.kFullSubstitutionsInvalidSubTitle,
					PopupDescription = UILocalization.kFullSubstitutionsMustChoosePitcherDescription,
					IsCancelable = false,
					DefaultFocus = 0,
					SortingType = ePopupButtonSorting.Horizontal,
					Data = new List<PopupButtonData>
					{
						new PopupButtonData
						{ 
							Type = PopupButtonData.eButtonType.PositiveAnswer,
							Label = UILocalization.kPopupAnswerOk,
						},
					}
				};
				break;

			// Casts device to uint and asks Core whether that user is signed in. Signed in gives
			// the ranked team-select disconnect text; otherwise the body is the signed-out
			// leaderboard message, under the same ranked title.
			case ePopupTransition.RankedSessionDisconnected:
				popLayer = new PopupData
				{
					PopupTitle = UILocalization.kRanked_Disconnected_Title,
					PopupDescription = Core.IsUserSignedIn( (uint)device, true ) ? UILocalization.kRanked_Disconnected_TeamSelect : UILocalization.kSignedOut_NoLeaderboards,
					IsCancelable = false,
					DefaultFocus = 0,
					SortingType = ePopupButtonSorting.Horizontal,
					Data = new List<PopupButtonData>
					{
						new PopupButtonData
						{ 
							Type = PopupButtonData.eButtonType.PositiveAnswer,
							Label = UILocalization.kPopupAnswerOk,
						},
					}
				};
				break;

			// Formats the ranked user-disconnect template with the opponent gamer tag.
			// UserLoseRankedSession below builds an identical popup from the same keys.
			case ePopupTransition.RankedSessionDualDisconnected:
				popLayer = new PopupData
				{
					PopupTitle = UILocalization.kRanked_Disconnected_Title,
					PopupDescription = string.Format( UILocalization.kRanked_Disconnected_User, ManagerSingleton<GlobalData>.Instance.GameSetup.OpponentGamerTag ),
					IsCancelable = false,
					DefaultFocus = 0,
					SortingType = ePopupButtonSorting.Horizontal,
					Data = new List<PopupButtonData>
					{
						new PopupButtonData
						{ 
							Type = PopupButtonData.eButtonType.PositiveAnswer,
							Label = UILocalization.kPopupAnswerOk,
						},
					}
				};
				break;

			case ePopupTransition.UserLoseRankedSession:
				popLayer = new PopupData
				{
					PopupTitle = UILocalization.kRanked_Disconnected_Title,
					PopupDescription = string.Format( UILocalization.kRanked_Disconnected_User, ManagerSingleton<GlobalData>.Instance.GameSetup.OpponentGamerTag ),
					IsCancelable = false,
					DefaultFocus = 0,
					SortingType = ePopupButtonSorting.Horizontal,
					Data = new List<PopupButtonData>
					{
						new PopupButtonData
						{ 
							Type = PopupButtonData.eButtonType.PositiveAnswer,
							Label = UILocalization.kPopupAnswerOk,
						},
					}
				};
				break;

			// Opponent-gone notice with the gamer tag captured now, under its own ranked title.
			case ePopupTransition.RankedSessionLostByOpponent:
				popLayer = new PopupData
				{
					PopupTitle = UILocalization.kRanked_OpponentGone_Title,
					PopupDescription = string.Format( UILocalization.kRanked_OpponentGone, ManagerSingleton<GlobalData>.Instance.GameSetup.OpponentGamerTag ),
					IsCancelable = false,
					DefaultFocus = 0,
					SortingType = ePopupButtonSorting.Horizontal,
					Data = new List<PopupButtonData>
					{
						new PopupButtonData
						{ 
							Type = PopupButtonData.eButtonType.PositiveAnswer,
							Label = UILocalization.kPopupAnswerOk,
						},
					}
				};
				break;

			// Ranked quit confirmation that reuses the general quit title, with focus on No.
			case ePopupTransition.PauserQuitRankedSession:
				popLayer = new PopupData
				{
					PopupTitle = UILocalization.kQuitGameTitle,
					PopupDescription = UILocalization.kRanked_QuitGame,
					IsCancelable = false,
					DefaultFocus = 1,
					SortingType = ePopupButtonSorting.Horizontal,
					Data = new List<PopupButtonData>
					{
						new PopupButtonData
						{ 
							Type = PopupButtonData.eButtonType.PositiveAnswer,
							Label = UILocalization.kPopupAnswerYes,
						},
						new PopupButtonData
						{ 
							Type = PopupButtonData.eButtonType.NegativeAnswer,
							Label = UILocalization.kPopupAnswerNo,
						},
					}
				};
				break;

			// Opponent-quit notice with the gamer tag filled into the template.
			case ePopupTransition.RankedSessionQuittedByOpponent:
				popLayer = new PopupData
				{
					PopupTitle = UILocalization.kRanked_OpponentQuit_Title,
					PopupDescription = string.Format( UILocalization.kRanked_OpponentQuit, ManagerSingleton<GlobalData>.Instance.GameSetup.OpponentGamerTag ),
					IsCancelable = false,
					DefaultFocus = 0,
					SortingType = ePopupButtonSorting.Horizontal,
					Data = new List<PopupButtonData>
					{
						new PopupButtonData
						{ 
							Type = PopupButtonData.eButtonType.PositiveAnswer,
							Label = UILocalization.kPopupAnswerOk,
						},
					}
				};
				break;

			// Plain OK warning before inviting a friend.
			case ePopupTransition.InviteFriendWarning:
				popLayer = new PopupData
				{
					PopupTitle = UILocalization.kFriendly_InviteFriendWarning_Title,
					PopupDescription = UILocalization.kFriendly_InviteFriendWarning,
					IsCancelable = false,
					DefaultFocus = 0,
					SortingType = ePopupButtonSorting.Horizontal,
					Data = new List<PopupButtonData>
					{
						new PopupButtonData
						{ 
							Type = PopupButtonData.eButtonType.PositiveAnswer,
							Label = UILocalization.kPopupAnswerOk,
						},
					}
				};
				break;

			// Plain OK notice that a friendly connection already exists.
			case ePopupTransition.FriendlyAlreadyConnected:
				popLayer = new PopupData
				{
					PopupTitle = UILocalization.kFriendly_AlreadyConnected_Title,
					PopupDescription = UILocalization.kFriendly_AlreadyConnected,
					IsCancelable = false,
					DefaultFocus = 0,
					SortingType = ePopupButtonSorting.Horizontal,
					Data = new List<PopupButtonData>
					{
						new PopupButtonData
						{ 
							Type = PopupButtonData.eButtonType.PositiveAnswer,
							Label = UILocalization.kPopupAnswerOk,
						},
				}
				};
				break;

			// The three session-unavailable notices share kFriendly_SessionUnavailable_Title and
			// differ only in body: unavailable, full, or auto-declined.
			case ePopupTransition.FriendlySessionUnavailable:
				popLayer = new PopupData
				{
					PopupTitle = UILocalization.kFriendly_SessionUnavailable_Title,
					PopupDescription = UILocalization.kFriendly_SessionUnavailable,
					IsCancelable = false,
					DefaultFocus = 0,
					SortingType = ePopupButtonSorting.Horizontal,
					Data = new List<PopupButtonData>
					{
						new PopupButtonData
						{ 
							Type = PopupButtonData.eButtonType.PositiveAnswer,
							Label = UILocalization.kPopupAnswerOk,
						},
					}
				};
				break;

			case ePopupTransition.FriendlySessionIsFull:
				popLayer = new PopupData
				{
					PopupTitle = UILocalization.kFriendly_SessionUnavailable_Title,
					PopupDescription = UILocalization.kFriendly_SessionUnavailable_Full,
					IsCancelable = false,
					DefaultFocus = 0,
					SortingType = ePopupButtonSorting.Horizontal,
					Data = new List<PopupButtonData>
					{
						new PopupButtonData
						{ 
							Type = PopupButtonData.eButtonType.PositiveAnswer,
							Label = UILocalization.kPopupAnswerOk,
						},
					}
				};
				break;

			case ePopupTransition.FriendlySessionUnavailableAutoDecline:
				popLayer = new PopupData
				{
					PopupTitle = UILocalization.kFriendly_SessionUnavailable_Title,
					PopupDescription = UILocalization.kFriendly_SessionUnavailable_AutoDecline,
					IsCancelable = false,
					DefaultFocus = 0,
					SortingType = ePopupButtonSorting.Horizontal,
					Data = new List<PopupButtonData>
					{
						new PopupButtonData
						{ 
							Type = PopupButtonData.eButtonType.PositiveAnswer,
							Label = UILocalization.kPopupAnswerOk,
						},
				}
				};
				break;

			// Invite acceptance question with Yes/No and focus on No.
			case ePopupTransition.FriendlyAcceptInvite:
				popLayer = new PopupData
				{
					PopupTitle = UILocalization.kFriendly_AcceptInvite_Title,
					PopupDescription = UILocalization.kFriendly_AcceptLocalProgress,
					IsCancelable = false,
					DefaultFocus = 1,
					SortingType = ePopupButtonSorting.Horizontal,
					Data = new List<PopupButtonData>
					{
						new PopupButtonData
						{ 
							Type = PopupButtonData.eButtonType.PositiveAnswer,
							Label = UILocalization.kPopupAnswerYes,
						},
						new PopupButtonData
						{ 
							Type = PopupButtonData.eButtonType.NegativeAnswer,
							Label = UILocalization.kPopupAnswerNo,
						},
				}
				};
				break;

			// Accepted-while-in-game question with Yes/No but focus on Yes, the opposite of
			// FriendlyAcceptInvite.
			case ePopupTransition.FriendlyInviteAccepted:
				popLayer = new PopupData
				{
					PopupTitle = UILocalization.kFriendly_InviteAccepted_Title,
					PopupDescription = UILocalization.kFriendly_AcceptedInGame,
					IsCancelable = false,
					DefaultFocus = 0,
					SortingType = ePopupButtonSorting.Horizontal,
					Data = new List<PopupButtonData>
					{
						new PopupButtonData
						{ 
							Type = PopupButtonData.eButtonType.PositiveAnswer,
							Label = UILocalization.kPopupAnswerYes,
						},
						new PopupButtonData
						{ 
							Type = PopupButtonData.eButtonType.NegativeAnswer,
							Label = UILocalization.kPopupAnswerNo,
						},
					}
				};
				break;

			// The four in-game friendly disconnect cases that start here each format a different
			// template with the opponent gamer tag. Host and guest get disconnected or friend-gone
			// titles as named.
			case ePopupTransition.HostLoseFriendlySessionInGame:
				popLayer = new PopupData
				{
					PopupTitle = UILocalization.kFriendlyDisconnectedTitle,
					PopupDescription = string.Format( UILocalization.kFriendly_DisconnectedInGame_User, ManagerSingleton<GlobalData>.Instance.GameSetup.OpponentGamerTag ),
					IsCancelable = false,
					DefaultFocus = 0,
					SortingType = ePopupButtonSorting.Horizontal,
					Data = new List<PopupButtonData>
					{
						new PopupButtonData
						{ 
							Type = PopupButtonData.eButtonType.PositiveAnswer,
							Label = UILocalization.kPopupAnswerOk,
						},
					}
				};
				break;

			case ePopupTransition.FriendlySessionInGameLostByHost:
				popLayer = new PopupData
				{
					PopupTitle = UILocalization.kFriendlyFriendGoneTitle,
					PopupDescription = string.Format( UILocalization.kFriendly_FriendGoneInGame_User, ManagerSingleton<GlobalData>.Instance.GameSetup.OpponentGamerTag ),
					IsCancelable = false,
					DefaultFocus = 0,
					SortingType = ePopupButtonSorting.Horizontal,
					Data = new List<PopupButtonData>
					{
						new PopupButtonData
						{ 
							Type = PopupButtonData.eButtonType.PositiveAnswer,
							Label = UILocalization.kPopupAnswerOk,
						},
					}
				};
				break;

			case ePopupTransition.GuestLoseFriendlySessionInGame:
				popLayer = new PopupData
				{
					PopupTitle = UILocalization.kFriendlyDisconnectedTitle,
					PopupDescription = string.Format( UILocalization.kFriendly_DisconnectedInGame_Friend, ManagerSingleton<GlobalData>.Instance.GameSetup.OpponentGamerTag ),
					IsCancelable = false,
					DefaultFocus = 0,
					SortingType = ePopupButtonSorting.Horizontal,
					Data = new List<PopupButtonData>
					{
						new PopupButtonData
						{ 
							Type = PopupButtonData.eButtonType.PositiveAnswer,
							Label = UILocalization.kPopupAnswerOk,
						},
					}
				};
				break;

			case ePopupTransition.FriendlySessionInGameLostByGuest:
				popLayer = new PopupData
				{
					PopupTitle = UILocalization.kFriendlyFriendGoneTitle,
					PopupDescription = string.Format( UILocalization.kFriendly_FriendGoneInGame_Friend, ManagerSingleton<GlobalData>.Instance.GameSetup.OpponentGamerTag ),
					IsCancelable = false,
					DefaultFocus = 0,
					SortingType = ePopupButtonSorting.Horizontal,
					Data = new List<PopupButtonData>
					{
						new PopupButtonData
						{ 
							Type = PopupButtonData.eButtonType.PositiveAnswer,
							Label = UILocalization.kPopupAnswerOk,
						},
					}
				};
				break;

			// When signed in, the dual-disconnect team-select template is filled with the generic
			// opponent word; when signed out, the leaderboard message replaces it, under the same
			// disconnected title.
			case ePopupTransition.FriendlyDualDisconnectionTeamSelect:
				popLayer = new PopupData
				{
					PopupTitle = UILocalization.kFriendlyDisconnectedTitle,
					PopupDescription = Core.IsUserSignedIn( (uint)device, true ) ? string.Format( UILocalization.kFriendly_DisconnectedTeamSelect_Dual, UILocalization.kGenericOpponnent ) : UILocalization.kSignedOut_NoLeaderboards,
					IsCancelable = false,
					DefaultFocus = 0,
					SortingType = ePopupButtonSorting.Horizontal,
					Data = new List<PopupButtonData>
					{
						new PopupButtonData
						{ 
							Type = PopupButtonData.eButtonType.PositiveAnswer,
							Label = UILocalization.kPopupAnswerOk,
						},
					}
				};
				break;

			// Uses the same friendly dual template as FriendlyDualDisconnectionTeamSelect, but
			// fills it with the ranked opponent's gamer tag instead of the generic word.
			case ePopupTransition.RankedDisconnectionInFrontEnd:
				popLayer = new PopupData
				{
					PopupTitle = UILocalization.kFriendlyDisconnectedTitle,
					PopupDescription = Core.IsUserSignedIn( (uint)device, true ) ? string.Format( UILocalization.kFriendly_DisconnectedTeamSelect_Dual, ManagerSingleton<GlobalData>.Instance.GameSetup.OpponentGamerTag) : UILocalization.kSignedOut_NoLeaderboards,
					IsCancelable = false,
					DefaultFocus = 0,
					SortingType = ePopupButtonSorting.Horizontal,
					Data = new List<PopupButtonData>
					{
						new PopupButtonData
						{ 
							Type = PopupButtonData.eButtonType.PositiveAnswer,
							Label = UILocalization.kPopupAnswerOk,
						},
					}
				};
				break;

			// Two transitions share this case. When signed in, InGame selects
			// kFriendly_DisconnectedInGame_Dual and NewsPaper selects
			// kFriendly_DisconnectedInGameEnd_Dual, each formatted with the gamer tag. When signed
			// out, both show kSignedOut_NoLeaderboards.
			case ePopupTransition.FriendlyDualDisconnectionInGame:
			case ePopupTransition.FriendlyDualDisconnectionNewsPaper:
				popLayer = new PopupData
				{
					PopupTitle = UILocalization.kFriendlyDisconnectedTitle,
					PopupDescription = Core.IsUserSignedIn( (uint)device, true ) ? string.Format( transitionId == ePopupTransition.FriendlyDualDisconnectionInGame ? UILocalization.kFriendly_DisconnectedInGame_Dual : UILocalization.kFriendly_DisconnectedInGameEnd_Dual, ManagerSingleton<GlobalData>.Instance.GameSetup.OpponentGamerTag ) : UILocalization.kSignedOut_NoLeaderboards,
					IsCancelable = false,
					DefaultFocus = 0,
					SortingType = ePopupButtonSorting.Horizontal,
					Data = new List<PopupButtonData>
					{
						new PopupButtonData
						{ 
							Type = PopupButtonData.eButtonType.PositiveAnswer,
							Label = UILocalization.kPopupAnswerOk,
						},
					}
				};
				break;

			// Plain OK notice that the game is ready.
			case ePopupTransition.GameReady:
				popLayer = new PopupData
				{
					PopupTitle = UILocalization.kGameReadyPopupTitle,
					PopupDescription = UILocalization.kGameReadyPopupDescription,
					IsCancelable = false,
					DefaultFocus = 0,
					SortingType = ePopupButtonSorting.Horizontal,
					Data = new List<PopupButtonData>
					{
						new PopupButtonData
						{ 
							Type = PopupButtonData.eButtonType.PositiveAnswer,
							Label = UILocalization.kPopupAnswerOk,
						},
					}
				};
				break;

			// Both sign-out transitions produce the same notice, so the caller cannot tell them
			// apart from the returned data.
			case ePopupTransition.SignedOut:
			case ePopupTransition.SignedOutDuringLoadFlow:
				popLayer = new PopupData
				{
					PopupTitle = UILocalization.kSignedOutTitle,
					PopupDescription = UILocalization.kSignedOutDescription,
					SortingType = ePopupButtonSorting.Horizontal,
					IsCancelable = false,
					DefaultFocus = 0,
					Data = new List<PopupButtonData>
					{
						new PopupButtonData
						{ 
							Type = PopupButtonData.eButtonType.PositiveAnswer,
							Label = UILocalization.kPopupAnswerOk,
						},
					}
				};
				break;

			// Same title and body source as GameInProgress, but typed PositiveAnswer to continue,
			// NegativeAnswer to abandon and Choice3 to cancel.
			case ePopupTransition.ContinuePreviousGame:
				popLayer = new PopupData
				{
					PopupTitle = UILocalization.kContinueGameInProgressPopupTitle,
					PopupDescription = ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.GetGameInfoString(ManagerSingleton<GlobalData>.Instance.GameSetup.GameMode),
					IsCancelable = false,
					DefaultFocus = 0,
					SortingType = ePopupButtonSorting.Horizontal,
					Data = new List<PopupButtonData>
					{
						new PopupButtonData
						{ 
							Type = PopupButtonData.eButtonType.PositiveAnswer,
							Label = UILocalization.kContinueGameInProgressButtonLabel,
						},
						new PopupButtonData
						{ 
							Type = PopupButtonData.eButtonType.NegativeAnswer,
							Label = UILocalization.kAbandonGameLabel,
						},
						new PopupButtonData
						{ 
							Type = PopupButtonData.eButtonType.Choice3,
							Label = UILocalization.kPromptCancel,
						},
		           }
				};
				break;

			// Fixed literal texts with a single PositiveAnswer button.
			case ePopupTransition.BelowSpecs:
				popLayer = new PopupData
				{
					PopupTitle = "Below Specs",
					PopupDescription = "Below specs, will quit",
					IsCancelable = false,
					DefaultFocus = 0,
					SortingType = ePopupButtonSorting.Horizontal,
					Data = new List<PopupButtonData>
					{
						new PopupButtonData
						{ 
							Type = PopupButtonData.eButtonType.PositiveAnswer,
							Label = "Okay",
						},
					}
				};
				break;

			// Three answers: PositiveAnswer for yes, NegativeAnswer for no, and Choice3 for the
			// later option.
			case ePopupTransition.RateMyApp:
				popLayer = new PopupData
				{
					PopupTitle = UILocalization.kRateMyApp_Title,
					PopupDescription = UILocalization.kRateMyApp_Body,
					IsCancelable = false,
					DefaultFocus = 0,
					SortingType = ePopupButtonSorting.Horizontal,
					Data = new List<PopupButtonData>
					{
						new PopupButtonData
						{ 
							Type = PopupButtonData.eButtonType.PositiveAnswer,
							Label = UILocalization.kPopupAnswerYes,
						},
						new PopupButtonData
						{ 
							Type = PopupButtonData.eButtonType.NegativeAnswer,
							Label = UILocalization.kPopupAnswerNo,
						},
						new PopupButtonData
						{ 
							Type = PopupButtonData.eButtonType.Choice3,
							Label = UILocalization.kRateMyApp_Later,
						},
					}
				};
				break;

			// Like ContinuePreviousGame without the cancel entry, so the only outcomes are
			// continue or abandon.
			case ePopupTransition.ForceContinuePreviousGame:
				popLayer = new PopupData
				{
					PopupTitle = UILocalization.kContinueGameInProgressPopupTitle,
					PopupDescription = ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.GetGameInfoString(ManagerSingleton<GlobalData>.Instance.GameSetup.GameMode),
					IsCancelable = false,
					DefaultFocus = 0,
					SortingType = ePopupButtonSorting.Horizontal,
					Data = new List<PopupButtonData>
					{
						new PopupButtonData
						{ 
							Type = PopupButtonData.eButtonType.PositiveAnswer,
							Label = UILocalization.kContinueGameInProgressButtonLabel,
						},
						new PopupButtonData
						{ 
							Type = PopupButtonData.eButtonType.NegativeAnswer,
							Label = UILocalization.kAbandonGameLabel,
						},
					}
				};
				break;

			// Quit title with the save-and-quit body. The positive button is labelled OK and the
			// negative No, and focus opens on the positive entry.
			case ePopupTransition.MobileBackQuit:
				popLayer = new PopupData
				{
					PopupTitle = UILocalization.kQuitGameTitle,
					PopupDescription = UILocalization.kSaveAndQuitPopupDescription,
					IsCancelable = false,
					DefaultFocus = 0,
					SortingType = ePopupButtonSorting.Horizontal,
					Data = new List<PopupButtonData>
					{
						new PopupButtonData
						{ 
							Type = PopupButtonData.eButtonType.PositiveAnswer,
							Label = UILocalization.kPopupAnswerOk,
						},
						new PopupButtonData
						{ 
							Type = PopupButtonData.eButtonType.NegativeAnswer,
							Label = UILocalization.kPopupAnswerNo,
						},
					}
				};
				break;

			// Confirm or cancel a single simulated game, typed PositiveAnswer and NegativeAnswer.
			case ePopupTransition.SimSingleGame:
				popLayer = new PopupData
				{
					PopupTitle = UILocalization.kSimGame,
					PopupDescription = UILocalization.kConfirmSimSingleGame,
					IsCancelable = false,
					DefaultFocus = 0,
					SortingType = ePopupButtonSorting.Horizontal,
					Data = new List<PopupButtonData>
					{
						new PopupButtonData
						{ 
							Type = PopupButtonData.eButtonType.PositiveAnswer,
							Label = UILocalization.kConfirm,
						},
						new PopupButtonData
						{ 
							Type = PopupButtonData.eButtonType.NegativeAnswer,
							Label = UILocalization.kPromptCancel,
						},
					}
				};
				break;

			// Falls back to the raw kDayLabel text when there is no calendar view, so the
			// confirmation still shows without a date.
			case ePopupTransition.CalendarSim:
				string dayText = UILocalization.kDayLabel;

				if( UIScreenFactory.CalendarViewInstance != null )
				{
					// SimGameDay is read from the calendar view at call time. A day of 0 steps
					// back one day to December 31 of the previous year. The DateTime constructor
					// throws ArgumentOutOfRangeException if CurrentYear is outside 1 to 9999.
					int fbgmDay = UIScreenFactory.CalendarViewInstance.SimGameDay;
					// Converts the one-based calendar day into a date in the current season's year.
					// Day 1 gives January 1, and day 32 gives February 1 (1 January plus 31 days).
					DateTime dayToSim = new DateTime( ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.Franchise.CurrentSeason.CurrentYear, 1, 1 ).AddDays( fbgmDay -1 );
					// The month and day text comes from Season.GetMonthDayString, so its format is
					// decided there and not here.
					dayText = Season.GetMonthDayString( dayToSim );
				}

				// The body formats kConfirmCalendarSim with dayText, which is either the computed
				// date or the fallback label.
				popLayer = new PopupData
				{
					PopupTitle = UILocalization.kSimGame,
					PopupDescription = string.Format( UILocalization.kConfirmCalendarSim, dayText ),
					IsCancelable = false,
					DefaultFocus = 0,
					SortingType = ePopupButtonSorting.Horizontal,
					Data = new List<PopupButtonData>
					{
						new PopupButtonData
						{ 
							Type = PopupButtonData.eButtonType.PositiveAnswer,
							Label = UILocalization.kConfirm,
						},
						new PopupButtonData
						{ 
							Type = PopupButtonData.eButtonType.NegativeAnswer,
							Label = UILocalization.kPromptCancel,
						},
					}
				};
				break;

			// Confirm or cancel simulating the game already in progress, with its own title and
			// description keys.
			case ePopupTransition.SimSingleGameInProgress:
				popLayer = new PopupData
				{
					PopupTitle = UILocalization.kSimulateGameInProgressTitle,
					PopupDescription = UILocalization.kSimulateGameInProgressDesc,
					IsCancelable = false,
					DefaultFocus = 0,
					SortingType = ePopupButtonSorting.Horizontal,
					Data = new List<PopupButtonData>
					{
						new PopupButtonData
						{ 
							Type = PopupButtonData.eButtonType.PositiveAnswer,
							Label = UILocalization.kConfirm,
						},
						new PopupButtonData
						{ 
							Type = PopupButtonData.eButtonType.NegativeAnswer,
							Label = UILocalization.kPromptCancel,
						},
					}
				};
				break;

			// The body formats kSeasonFinished with Franchise.kMaxNumSeasons, so the number shown
			// follows that constant.
			case ePopupTransition.MaxSeasonsReached:
				popLayer = new PopupData
				{
					PopupTitle = UILocalization.kFullSeasonFinished,
					PopupDescription = string.Format( UILocalization.kSeasonFinished, Franchise.kMaxNumSeasons ),
					IsCancelable = false,
					DefaultFocus = 0,
					SortingType = ePopupButtonSorting.Horizontal,
					Data = new List<PopupButtonData>
					{
						new PopupButtonData
						{ 
							Type = PopupButtonData.eButtonType.PositiveAnswer,
							Label = UILocalization.kPopupAnswerOk,
						},
					}
				};
				break;

			// Plain OK notice that the game needs updating.
			case ePopupTransition.GameNotUpdated:
				popLayer = new PopupData
				{
					PopupTitle = UILocalization.kGameNotUpdatedTitle,
					PopupDescription = UILocalization.kGameNotUpdatedDesc,
					IsCancelable = false,
					DefaultFocus = 0,
					SortingType = ePopupButtonSorting.Horizontal,
					Data = new List<PopupButtonData>
					{
						new PopupButtonData
						{ 
							Type = PopupButtonData.eButtonType.PositiveAnswer,
							Label = UILocalization.kPopupAnswerOk,
						},
					}
				};
				break;

			// The three error notices that start here share kErrorTitle and a Cancel-typed OK
			// button, differing only in description.
			case ePopupTransition.GenericConnectionError:
				popLayer = new PopupData
				{
					PopupTitle = UILocalization.kErrorTitle,
					PopupDescription = UILocalization.kGenericConnectionError,
					IsCancelable = false,
					DefaultFocus = 0,
					SortingType = ePopupButtonSorting.Horizontal,
					Data = new List<PopupButtonData>
					{
						new PopupButtonData
						{ 
							Type = PopupButtonData.eButtonType.Cancel,
							Label = UILocalization.kPromptOK,
						},
					}
				};
				break;

			case ePopupTransition.NonDescriptiveConnectivityError:
				popLayer = new PopupData
				{
					PopupTitle = UILocalization.kErrorTitle,
					PopupDescription = UILocalization.kNonDescriptiveConnectivityError,
					IsCancelable = false,
					DefaultFocus = 0,
					SortingType = ePopupButtonSorting.Horizontal,
					Data = new List<PopupButtonData>
					{
						new PopupButtonData
						{ 
							Type = PopupButtonData.eButtonType.Cancel,
							Label = UILocalization.kPromptOK,
						},
					}
				};
				break;

			case ePopupTransition.InviteCouldNotBeProcessed:
				popLayer = new PopupData
				{
					PopupTitle = UILocalization.kErrorTitle,
					PopupDescription = UILocalization.kInviteCouldNotBeProcessed,
					IsCancelable = false,
					DefaultFocus = 0,
					SortingType = ePopupButtonSorting.Horizontal,
					Data = new List<PopupButtonData>
					{
						new PopupButtonData
						{ 
							Type = PopupButtonData.eButtonType.Cancel,
							Label = UILocalization.kPromptOK,
						},
					}
				};
				break;
			}

			// Null when no case matched, such as for None or Count.
			return popLayer;
		}		

		/// <summary>
		/// The indexer adds a new entry or replaces an existing one for the same transition.
		/// Storing null is allowed, and GetPopupFeedback then returns null exactly as if nothing
		/// had been stored.
		/// </summary>
		public static void SetPopupFeedback( ePopupTransition transitionId, ItemSelectionData feedbackData )
		{
			_feedbackData[ transitionId ] = feedbackData;
		}

		/// <summary>
		/// Dictionary.Remove returns false without throwing when the key is absent, so resetting an
		/// unset transition, or resetting twice, is harmless.
		/// </summary>
		public static void ResetPopupFeedback( ePopupTransition transitionId )
		{
			_feedbackData.Remove( transitionId );
		}

		/// <summary>
		/// Returns the stored feedback for transitionId, or null when none was set or it was reset.
		/// </summary>
		public static ItemSelectionData GetPopupFeedback( ePopupTransition transitionId )
		{
			ItemSelectionData feedbackData = null;
			// The bool result is ignored because a miss already sets feedbackData to null.
			_feedbackData.TryGetValue( transitionId, out feedbackData );

			return feedbackData;
		}
	}
}
