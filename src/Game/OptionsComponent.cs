/*
 * Drives the in-game options screen: it fills the shared options view with sliders, steppers and
 * buttons from the session's user options, reacts to their changes, and writes them back when the
 * screen closes. Enter subscribes to view events and builds the controls. The view then calls back
 * into slider, stepper and selection handlers, which set _aSettingHasChanged. Back navigation and
 * the controller-scheme button call SaveOptions, which copies every control's value into the user
 * options, saves them and, in Friendly games, sends the new settings to the other players. Roster
 * checks and onboarding resets detach from view events while a popup or download runs, and
 * reattach when OnPopupFeedback handles the popup's answer.
 */
using GFAsyncLib;
using GFContextLib;
using GameFramework;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Game
{
	public class OptionsComponent : MultiplayerManagerCallbackListenerComponent, IRosterUpdateListener
	{
		/// <summary>
		/// CountStart and CountEnd bound the for-loops that walk every slider; CountEnd takes the
		/// implicit value 3, one past VoiceVolume.
		/// </summary>
		public enum eOptionSlider : int
		{
			CountStart = 0,
			MusicVolume = CountStart,
			SfxVolume = 1,
			VoiceVolume = 2,
			CountEnd
		}

		/// <summary>
		/// The values run from 0 to 4 without gaps, so the CountStart to CountEnd loops visit each
		/// stepper exactly once and the switch default is never reached.
		/// </summary>
		public enum eOptionStepper : int
		{
			CountStart = 0,
			FavoriteTeam = CountStart,
			FieldingType = 1,
			FieldingScheme = 2,
			FlyBallIndicator = 3,
			CpuDifficulty = 4,
			CountEnd = 5,
		}

		/// <summary>
		/// Each value matches the Uid of the button data of the same name, which is how
		/// OnUICallback tells the selected button apart.
		/// </summary>
		public enum eOptionButton : int
		{
			CountStart = 0,
			ResetOnboarding = CountStart,
			CheckDownloadableRosters = 1,
			ViewControllerScheme = 2,
			CountEnd = 3,
		}

		/// <summary>
		/// Stepper choice lists. Each entry's Uid is the option's enum value, and the option value
		/// itself is used as the stepper index, so array position has to match the enum value.
		/// </summary>
		private readonly CommonButtonData[] _fieldingTypeStepperData = new CommonButtonData[]
		{
			new CommonButtonData() { Uid = (int)eFielderControlType.Manual, Label = UILocalization.kFieldingControlTypeManual },
			new CommonButtonData() { Uid = (int)eFielderControlType.Assisted, Label = UILocalization.kFieldingControlTypeAssisted },
			new CommonButtonData() { Uid = (int)eFielderControlType.Automatic, Label = UILocalization.kFieldingControlTypeAutomatic }
		};

		private readonly CommonButtonData[] _fieldingSchemeStepperData = new CommonButtonData[]
		{
			new CommonButtonData() { Uid = (int)eFielderControlScheme.Classic, Label = UILocalization.kFieldingControlSchemeClassic },
			new CommonButtonData() { Uid = (int)eFielderControlScheme.Modern, Label = UILocalization.kFieldingControlSchemeModern },
		};

		private readonly CommonButtonData[] _flyBallIndicatorStepperData = new CommonButtonData[]
		{
			new CommonButtonData() { Uid = (int)eBallHeightIndicator.Off, Label = UILocalization.kIndicatorOff },
			new CommonButtonData() { Uid = (int)eBallHeightIndicator.Classic, Label = UILocalization.kIndicatorClassic },
			new CommonButtonData() { Uid = (int)eBallHeightIndicator.Static, Label = UILocalization.kIndicatorStatic }
		};

		private readonly CommonButtonData[] _cpuDifficultyStepperData = new CommonButtonData[]
		{
			new CommonButtonData() { Uid = (int)eAiDifficulty.Easy, Label = UILocalization.kDifficultyEasy },
			new CommonButtonData() { Uid = (int)eAiDifficulty.Medium, Label = UILocalization.kDifficultyMedium },
			new CommonButtonData() { Uid = (int)eAiDifficulty.Hard, Label = UILocalization.kDifficultyHard }
		};

		/// <summary>
		/// Built on first use by InitFavoriteTeamStepper; entry i holds the team at sort index i,
		/// which SaveOptionSteppers maps back with GetTeamFromSortIndex.
		/// </summary>
		private CommonButtonData[] _favoriteTeamStepperData;

		/// <summary>
		/// The Uid values 0, 2 and 1 of these three button data objects are compared directly in
		/// OnUICallback's eItemSelection branch.
		/// </summary>
		private CommonButtonData _resetOnboardingButtonData = new CommonButtonData()
		{
			Uid = 0,
			Label = UILocalization.kResetOnboarding,
			LabelButton = UILocalization.kResetOnboardingButton
		};

		private CommonButtonData _viewControllerSchemeButtonData = new CommonButtonData()
		{
			Uid = 2,
			Label = UILocalization.kViewControllerScheme,
			LabelButton = UILocalization.kViewControllerSchemeButton
		};

		private CommonButtonData _checkDownloadableRostersButtonData = new CommonButtonData()
		{
			Uid = 1,
			Label = UILocalization.kCheckDownloadableRosters,
			LabelButton = UILocalization.kCheckDownloadableRostersButton
		};

		/// <summary>
		/// Device that opened the screen, read from Context.UserData; the fielding options and the
		/// final save target the user found by this device.
		/// </summary>
		GameFramework.Device _currentDevice;
		bool _isMainUser;
		/// <summary>
		/// Set by every slider or stepper handler and by a confirmed onboarding reset; SaveOptions
		/// does nothing while it is false.
		/// </summary>
		private bool _aSettingHasChanged = false;
		private bool _heldAtZeroOrOneHundred = false;
		
		/// <summary>
		/// _currentlySaving, _currentlySavingGameProgress and _quitOnLoadFinish together drive the
		/// exit sequence in Run after SaveOptions has been called.
		/// </summary>
		private bool _currentlySaving = false;
		private bool _currentlySavingGameProgress;
		private bool _quitOnLoadFinish = false;

		/// <summary>
		/// Keeps the 30-entry favorite team list from being rebuilt on each Enter of the same
		/// component instance.
		/// </summary>
		private bool _favoriteTeamStepperInitialized = false;

		/// <summary>
		/// Set only when a roster download starts from this screen, so OnDownloadTaskEnd ends the
		/// context just for downloads this screen started.
		/// </summary>
		private bool _waitingForRosterDownload = false;
		/// <summary>
		/// Filled in Enter with PlayerPrefs keys, which are removed on a confirmed onboarding reset
		/// and checked to decide whether the reset button is shown.
		/// </summary>
		private string _batterMiniMapTutorialKey = "";
		private string _batterTutorialKey = "";
		private string _pitcherTutorialKey = "";
		private string _pitcherShootKey = "";

		/// <summary>
		/// Main menu or pause menu variant; it decides which controls are enabled and whether some
		/// values are forced.
		/// </summary>
		OptionsType _optionsType;

		private UnityEngine.Resolution[] _resolutions;

		public OptionsComponent(OptionsType optionsType)
			: base(new ActionTaskCount(0, 0, 1, 1, 0, 0), GFContextRunScope.eRunWhenActive)
		{
			// The action task counts and run scope above are handed straight to the base listener
			// component.
			_optionsType = optionsType;
		}

		/// <summary>
		/// Shorthand for the GlobalData singleton; every access goes through ManagerSingleton, so
		/// it always returns the current instance.
		/// </summary>
		private GlobalData GlobalData
		{
			get
			{
				return ManagerSingleton<GlobalData>.Instance;
			}
		}

		protected override GFAsyncTask Enter(uint aActionTask)
		{
			// Subscribed before the controls are built; Leave, the popup paths and the exit paths
			// take it off again.
			UIScreenFactory.OptionsViewInstance.OnUIScreenViewEvent += OnUICallback;

			_batterMiniMapTutorialKey = "tutotial_BatterMinimapMobileHardcoreiPadController";
			_batterTutorialKey = "tutotial_BatterMobileHardcoreiPadController";
			_pitcherTutorialKey = "tutotial_PitcherMobileHardcoreiPadController";
			_pitcherShootKey = "tutotial_Shoot Control";

			// InitScreen reads Context.UserData, so Enter needs the context to carry the user's
			// device.
			InitScreen();

			// The flags are cleared after InitScreen, so a previous visit's pending save or quit
			// state cannot end this visit early in Run.
			_aSettingHasChanged = false;
			_currentlySaving = false;
			_currentlySavingGameProgress = false;
			_quitOnLoadFinish = false;

			((OptionsContext)Context).PopupUserFeedbackComponent.onTransitionCompleted += OnPopupFeedback; // important: be sure to deregister at the end

			// Setup is synchronous, so the already completed task is returned.
			return AsyncTaskMgr.DoneInstance;
		}

		/// <summary>
		/// Coroutine that drives a RosterUpdateTask one frame at a time. It subscribes the result
		/// handler, shows the saving icon with its label, and calls Execute with the frame's delta
		/// time until the status leaves Running. It then hides the icon, clears both saving flags,
		/// invokes the optional callback and unsubscribes. The saving flags stay set for the whole
		/// download.
		/// </summary>
		private IEnumerator RunRosterUpdateTask(Action onFinishCallback)
		{
			GameFramework.debug.Log.Network("OptionsComponent.RunRosterUpdateTask");
			RosterUpdateTask.SubscribeScreenSpecificRosterUpdateHandler(HandleRosterUpdateTaskOnResult);

			_currentlySavingGameProgress = true;
			_currentlySaving = true;

			// Looks the menu view up by tag each run, so a UIIndependantMenu object with an
			// IndependantMenuView child has to exist in the scene.
			var mv = GameObject.FindGameObjectWithTag("UIIndependantMenu").GetComponentInChildren<IndependantMenuView>();
			mv.RequestSavingIcon(true);
			
			var loadingIcon = mv.SavingIcon.GetComponentInChildren<LoadingIcon>();
			loadingIcon.ShowLoadingLabel = true;

			RosterUpdateTask t = new RosterUpdateTask(this, true, true);
			GameFramework.Task.Status status = GameFramework.Task.Status.Running;

			// The task is polled from here only, and yield return null gives one Execute call per
			// frame.
			while (status == GameFramework.Task.Status.Running)
			{
				status = t.Execute(UnityEngine.Time.deltaTime);
				yield return null;
			}

			loadingIcon.ShowLoadingLabel = false;

			mv.RequestSavingIcon(false);
			_currentlySavingGameProgress = false;
			_currentlySaving = false;

			if (onFinishCallback != null)
			{
				onFinishCallback();
			}

			// The handler is unsubscribed only after the loop, so results reported while the task
			// ran reach HandleRosterUpdateTaskOnResult.
			RosterUpdateTask.UnSubscribeScreenSpecificRosterUpdateHandler(HandleRosterUpdateTaskOnResult);
		}

		protected override GameFramework.Device GetDevice()
		{
			return UIScreenFactory.OptionsViewInstance.PrimaryDevice;
		}

		/// <summary>
		/// Answer callback kept from the last permission request; OnPopupFeedback calls it with
		/// true or false when the player answers an AskRosterUpdate popup.
		/// </summary>
		Action<bool> rosterUpdateResponseCallback;
		public override void AskPermissionRosterUpdate(eRosterUpdateReason reason, Action<bool> userResponseCallback)
		{
			GameFramework.debug.Log.Network("OptionsComponent.AskPermissionRosterUpdate");
			rosterUpdateResponseCallback = userResponseCallback;
			base.AskPermissionRosterUpdate(reason, userResponseCallback);
		}

		/// <summary>
		/// Shows the downloading popup and marks the download so that OnDownloadTaskEnd ends this
		/// context when the download finishes.
		/// </summary>
		public void OnRosterDownloadStart(DownloadFileTask downloadTask)
		{
			GameFramework.debug.Log.Network("OptionsComponent.OnRosterDownloadStart");
			_waitingForRosterDownload = true;
			DisplayPopup(PopupTransitionMap.ePopupTransition.RosterDownloading);
		}

		public void OnVersionVerificationStart(DownloadFileTask downloadTask)
		{
			//Do nothing, no popup here.
		}

		public void OnDownloadTaskEnd()
		{
			// Clearing the flag first means a second end notification does not request a second
			// context end.
			if (_waitingForRosterDownload)
			{
				_waitingForRosterDownload = false;
				ContextMgr.RequestContextEnd();
			}
		}

		/// <summary>
		/// Maps each roster update result to a feedback popup: IncompatibleRoster and any error
		/// other than RosterServerOffline both show RosterUpdateFailed. Results not listed show no
		/// popup and leave the screen detached from view events.
		/// </summary>
		private void HandleRosterUpdateTaskOnResult(eRosterUpdateResult result, eRosterUpdateError error, bool isRosterValid, int deviceId, int rosterVersion, bool forceRosterSelection)
		{
			switch (result)
			{
				case eRosterUpdateResult.RosterUpdated:
					DisplayPopup(PopupTransitionMap.ePopupTransition.RosterUpdated);
					break;

				case eRosterUpdateResult.NoUpdateNeeded:
					DisplayPopup(PopupTransitionMap.ePopupTransition.NoRosterUpdateNeeded);
					break;
				case eRosterUpdateResult.IncompatibleRoster:
					DisplayPopup(PopupTransitionMap.ePopupTransition.RosterUpdateFailed);
					break;

				case eRosterUpdateResult.DownloadCancelled:
					DisplayPopup(PopupTransitionMap.ePopupTransition.CancelRosterDownload);
					break;

				case eRosterUpdateResult.Error:
					if (error == eRosterUpdateError.RosterServerOffline)
					{
						DisplayPopup(PopupTransitionMap.ePopupTransition.RosterServerOffline);
					}
					else
					{
						DisplayPopup(PopupTransitionMap.ePopupTransition.RosterUpdateFailed);
					}
					break;
			}
		}
		protected override GFAsyncTask Leave(uint aActionTask)
		{
			// Undoes the registrations made in Enter and InitScreen. The three volume sliders and
			// five steppers listed here are the same ones registered in InitOptionSliders and
			// InitOptionSteppers.
			UIScreenFactory.OptionsViewInstance.OnUIScreenViewEvent -= OnUICallback;

			UIScreenFactory.OptionsViewInstance.UnregisterOnSliderValueChangedMobile(eOptionSlider.MusicVolume, OnMusicVolumeChanged, OnMusicVolumeChangeFinish);
			UIScreenFactory.OptionsViewInstance.UnregisterOnSliderValueChangedMobile(eOptionSlider.SfxVolume, OnSfxVolumeChanged, OnSfxVolumeChangeFinish);
			UIScreenFactory.OptionsViewInstance.UnregisterOnSliderValueChangedMobile(eOptionSlider.VoiceVolume, OnVoiceVolumeChanged, OnVoiceVolumeChangeFinish);

			UIScreenFactory.OptionsViewInstance.UnregisterOnStepperValueChanged(eOptionStepper.FavoriteTeam, OnStepperValueChanged);
			UIScreenFactory.OptionsViewInstance.UnregisterOnStepperValueChanged(eOptionStepper.FieldingType, OnStepperValueChanged);
			UIScreenFactory.OptionsViewInstance.UnregisterOnStepperValueChanged(eOptionStepper.FieldingScheme, OnStepperValueChanged);
			UIScreenFactory.OptionsViewInstance.UnregisterOnStepperValueChanged(eOptionStepper.FlyBallIndicator, OnStepperValueChanged);
			UIScreenFactory.OptionsViewInstance.UnregisterOnStepperValueChanged(eOptionStepper.CpuDifficulty, OnStepperValueChanged);

			// Resetting the device and saving state means a later Enter starts from InitScreen's
			// values, with no pending exit.
			_currentDevice = GameFramework.Device.Invalid;
			_isMainUser = false;
			_currentlySaving = false;
			_currentlySavingGameProgress = false;
			_quitOnLoadFinish = false;

			((OptionsContext)Context).PopupUserFeedbackComponent.onTransitionCompleted -= OnPopupFeedback;

		    return AsyncTaskMgr.DoneInstance;
		}

		/// <summary>
		/// Requests the popup transition on the popup flow manager, always for the main user's
		/// device, and hands it to the feedback component; when that transition completes,
		/// onTransitionCompleted calls OnPopupFeedback with the same popup type.
		/// </summary>
		protected void DisplayPopup(PopupTransitionMap.ePopupTransition popupType)
		{
			GFContextMgr.ContextTransition transition = ContextSystem.GetContextMgr<PopupFlowContextMgr>().RequestContextTransition(1, (uint)popupType, ManagerSingleton<GlobalData>.Instance.Session.MainUser.Device, true);
			((OptionsContext)Context).PopupUserFeedbackComponent.RunTransition(transition, popupType);
		}

		/// <summary>
		/// Resumes the screen after a popup. Each branch that returns to the options re-subscribes
		/// OnUICallback and gives focus back, because the code that opened the popup unsubscribed
		/// it.
		/// </summary>
		protected void OnPopupFeedback(PopupTransitionMap.ePopupTransition transitionId, PopupButtonData popupData, GameFramework.Device device)
		{
			switch (transitionId)
			{
				case PopupTransitionMap.ePopupTransition.AskRosterUpdate:
				case PopupTransitionMap.ePopupTransition.AskRosterUpdateCorrupted:
				case PopupTransitionMap.ePopupTransition.AskRosterUpdateInvalid:

					// For roster permission popups only the positive and negative buttons are
					// handled; the screen is resumed on a negative answer, while a positive answer
					// goes on to the roster update itself.
					if (popupData.Type == PopupButtonData.eButtonType.PositiveAnswer)
					{
						if (rosterUpdateResponseCallback != null)
						{
							rosterUpdateResponseCallback(true);
						}
					}
					else if (popupData.Type == PopupButtonData.eButtonType.NegativeAnswer)
					{
						if (rosterUpdateResponseCallback != null)
						{
							rosterUpdateResponseCallback(false);
						}
						UIScreenFactory.OptionsViewInstance.OnUIScreenViewEvent += OnUICallback; // Get the screen back into active mode
						UIScreenFactory.OptionsViewInstance.ReturnOptionsFocus();
					}
					break;

				case PopupTransitionMap.ePopupTransition.RosterUpdateFailed:
				case PopupTransitionMap.ePopupTransition.RosterUpdateOnlineFailed:
				case PopupTransitionMap.ePopupTransition.NoRosterUpdateNeeded:
				case PopupTransitionMap.ePopupTransition.RosterServerOffline:

					UIScreenFactory.OptionsViewInstance.OnUIScreenViewEvent += OnUICallback; // Get the screen back into active mode
					UIScreenFactory.OptionsViewInstance.ReturnOptionsFocus();
					break;

				case PopupTransitionMap.ePopupTransition.RosterUpdated:
					// _shouldForceRosterSelection is read here and then always set to true below.
					// When it is set, the default roster flag is raised, this context ends and the
					// game flow manager gets transition 64.
					if (this._shouldForceRosterSelection)
					{
						GlobalData.GameSetup.DefaultToDownloadRoster = true;
						ContextMgr.RequestContextEnd();
						ManagerSingleton<BootManager>.Instance.GameContextSystem.GetContextMgr<GameFlowContextMgr>().RequestContextTransition(64, 0, GetDevice(), true);
					}
					else
					{
						UIScreenFactory.OptionsViewInstance.OnUIScreenViewEvent += OnUICallback; // Get the screen back into active mode
						UIScreenFactory.OptionsViewInstance.ReturnOptionsFocus();
						ManagerSingleton<MultiplayerManager>.Instance.DisableInputForLoading(true);
					}
					_shouldForceRosterSelection = true;
					break;

				case PopupTransitionMap.ePopupTransition.ResetOnboarding:
					if (popupData.Type == PopupButtonData.eButtonType.PositiveAnswer)
					{
						// A confirmed reset zeroes both onboarding progress values, saves the game
						// progress and deletes the tutorial keys. The reset button is then
						// disabled, because InitOptionButtons only enables it while a tutorial key
						// exists.
						_aSettingHasChanged = true;
						GlobalData.Session.MainUser.GameProgress.OnboardingCompletion = 0;
                        GlobalData.Session.MainUser.GameProgress.OnboardingModernCompletion = 0;
						GlobalData.Session.MainUser.SaveGameProgressData();
						// Setting this flag without _quitOnLoadFinish means Run ignores it until
						// SaveOptions has started the exit sequence.
						_currentlySavingGameProgress = true;

						if (PlayerPrefs.HasKey(_batterMiniMapTutorialKey))
						{
							PlayerPrefs.DeleteKey(_batterMiniMapTutorialKey);
						}

						if (PlayerPrefs.HasKey(_batterTutorialKey))
						{
							PlayerPrefs.DeleteKey(_batterTutorialKey);
						}

						if (PlayerPrefs.HasKey(_pitcherTutorialKey))
						{
							PlayerPrefs.DeleteKey(_pitcherTutorialKey);
						}

						if (PlayerPrefs.HasKey(_pitcherShootKey))
						{
							PlayerPrefs.DeleteKey(_pitcherShootKey);
						}
						
						UIScreenFactory.OptionsViewInstance.SetButtonActive(eOptionButton.ResetOnboarding, false);
					}

					UIScreenFactory.OptionsViewInstance.OnUIScreenViewEvent += OnUICallback; // Get the screen back into active mode
					UIScreenFactory.OptionsViewInstance.ReturnOptionsFocus();
					break;
			}
		}

		/// <summary>
		/// Finishes the exit started by SaveOptions. With _quitOnLoadFinish set and either saving
		/// flag up: if only the game progress flag is set, it is cleared and SaveOptions runs again
		/// when a setting changed, returning so that the next frame ends the context. Otherwise
		/// both flags are cleared and the context end is requested. Example: after a confirmed
		/// reset and then back, SaveOptions sets both flags, so the first frame ends the context.
		/// </summary>
		protected override void Run(float aDeltaTime)
		{
			if (_quitOnLoadFinish)
			{
				if (_currentlySaving == true || _currentlySavingGameProgress == true)
				{
					if (_currentlySavingGameProgress == true && _currentlySaving == false)
					{
						_currentlySavingGameProgress = false;

						if (_aSettingHasChanged)
						{
							SaveOptions();
							return;
						}
					}

					_currentlySaving = false;
					this.ContextMgr.RequestContextEnd();
				}
			}
		}

		private void InitScreen()
		{
			// The cast requires Context.UserData to hold a GameFramework.Device; _isMainUser gates
			// most controls so only the main user edits shared options.
			_currentDevice = (GameFramework.Device)Context.UserData;
			_isMainUser = _currentDevice == this.GlobalData.Session.MainUser.Device;

			UIScreenFactory.OptionsViewInstance.SetScreenState(_optionsType);
			UIScreenFactory.OptionsViewInstance.InitGameVersion();

			// Steppers are filled first; their registration also hooks OnStepperValueChanged,
			// which Leave removes.
			InitOptionSteppers();
			InitOptionSliders();
			InitOptionButtons();

			UIScreenFactory.OptionsViewInstance.ResetNavFocus();
		}

		private void InitOptionButtons()
		{
			// Sets data and visibility for each button in enum order; the mode checks below are
			// recomputed on each pass.
			for (int i = (int)eOptionButton.CountStart; i < (int)eOptionButton.CountEnd; i++)
			{
				eOptionButton button = (eOptionButton)i;

				CommonButtonData data;
				bool buttonActive = true;

				bool isPauseMenu = (_optionsType == OptionsType.PauseMenuOptions);

				// True in the pause menu during Friendly or Ranked games, where the controller
				// scheme button is disabled.
				bool isLogHardModeGame = isPauseMenu && (GlobalData.GameSetup.GameMode == eGameMode.Friendly || GlobalData.GameSetup.GameMode == eGameMode.Ranked);

				switch (button)
				{
                    case eOptionButton.ResetOnboarding:
						data = _resetOnboardingButtonData;
						// Shown only in the main menu for the main user, and only while the batter
						// minimap, batter or pitcher tutorial key is still stored.
						buttonActive = _optionsType == OptionsType.MainMenuOptions && _isMainUser && 
						               (PlayerPrefs.HasKey(_batterMiniMapTutorialKey) || PlayerPrefs.HasKey(_batterTutorialKey) || PlayerPrefs.HasKey(_pitcherTutorialKey));
						break;

					case eOptionButton.CheckDownloadableRosters:
						data = _checkDownloadableRostersButtonData;
						buttonActive = _optionsType == OptionsType.MainMenuOptions;
						break;

					case eOptionButton.ViewControllerScheme:
						data = _viewControllerSchemeButtonData;
						buttonActive = !isLogHardModeGame;
						break;

					default:
						data = null;
						buttonActive = true;
						break;
				}

				UIScreenFactory.OptionsViewInstance.SetButtonData(button, data);
				UIScreenFactory.OptionsViewInstance.SetButtonActive(button, buttonActive);
			}
		}

		private void InitOptionSteppers()
		{
            // The team list does not depend on the screen state, so it is built once per component
            // instance.
            if (!_favoriteTeamStepperInitialized)
            {
                InitFavoriteTeamStepper();
                _favoriteTeamStepperInitialized = true;
            }

			// For each stepper it picks the label, choice list, current index and enabled state,
			// then registers the change handler and pushes all four into the view. The view gets
			// its data before its value.
			for (int i = (int)eOptionStepper.CountStart; i < (int)eOptionStepper.CountEnd; i++)
			{
				eOptionStepper stepper = (eOptionStepper)i;

				string description;
				CommonButtonData[] data;
				int index;
				bool isStepperActive = true;

                UIStepper.ValueChanged OnValueChanged = null;

				switch (stepper)
				{
					case eOptionStepper.FieldingType:
						description = UILocalization.kFieldingControlType;
                        data = _fieldingTypeStepperData;
                        // Read from the user on the opening device, not the main user, so a second
                        // player edits their own fielding type.
                        index = (int)GlobalData.Session.FindUser(_currentDevice).Options.FieldingControlType;

						// In the main menu it is always enabled; in the pause menu only before the
						// pitch starts and never in Ranked.
						isStepperActive = (_optionsType == OptionsType.MainMenuOptions) ||                                                                                                        // For XML enable it if in the Main Menu
                                          (CanChangeFieldingType() && !(GlobalData.GameSetup.GameMode == eGameMode.Ranked));    // For Pause menu enable if not ranked and pitch has not started yet
                        OnValueChanged = OnStepperValueChanged;
                        break;

					case eOptionStepper.FieldingScheme:
						description = UILocalization.kControlSchemeOption;
						data = _fieldingSchemeStepperData;
						index = (int)GlobalData.Session.FindUser(_currentDevice).Options.FieldingControlScheme;

						isStepperActive = true;
						OnValueChanged = OnStepperValueChanged;

						break;

					case eOptionStepper.FlyBallIndicator:

						// Despite its name this is true when the mode is Ranked or Friendly;
						// outside the main menu such games display Classic and, in the pause menu,
						// lock the stepper.
						bool isNotFriendlyOrRannkedGame = (GlobalData.GameSetup.GameMode == eGameMode.Ranked || GlobalData.GameSetup.GameMode == eGameMode.Friendly);

						int flyBallIndicator = (int)GlobalData.Session.MainUser.Options.BallHeightIndicator;
						if ((_optionsType != OptionsType.MainMenuOptions) && isNotFriendlyOrRannkedGame)
						{
							// for Friendly o Ranked games set to classic
							flyBallIndicator = (int)eBallHeightIndicator.Classic;
						}

						description = UILocalization.kFlyBallIndicator;
						data = _flyBallIndicatorStepperData;
						index = flyBallIndicator;
						// Because SaveOptionSteppers reads every stepper back, a locked stepper
						// still writes its shown value, such as the forced Classic, into the main
						// user's options on save.
						isStepperActive = (_optionsType == OptionsType.PauseMenuOptions && isNotFriendlyOrRannkedGame) ? false : _isMainUser;
						OnValueChanged = OnStepperValueChanged;

						break;

					case eOptionStepper.CpuDifficulty:

						// Ranked games outside the main menu display Medium regardless of the
						// saved difficulty.
						int currentDifficulty = (int)GlobalData.Session.MainUser.Options.CpuDifficulty;
						if ((_optionsType != OptionsType.MainMenuOptions) && ManagerSingleton<GlobalData>.Instance.GameSetup.GameMode == eGameMode.Ranked) 
						{
							currentDifficulty = (int)eAiDifficulty.Medium;
						}

						description = UILocalization.kCpuDifficulty;
						data = _cpuDifficultyStepperData;
						index = currentDifficulty;
						isStepperActive = _isMainUser && ((_optionsType == OptionsType.MainMenuOptions) || (_optionsType == OptionsType.PauseMenuOptions && !(ManagerSingleton<GlobalData>.Instance.GameSetup.GameMode == eGameMode.Ranked)));
						OnValueChanged = OnStepperValueChanged;
						break;

					case eOptionStepper.FavoriteTeam:
						description = UILocalization.kFavoriteTeam;
						data = _favoriteTeamStepperData;
						// The stepper index is the team's sort index, which lines up with the Uid
						// i given to each entry by InitFavoriteTeamStepper.
						index = GlobalData.Session.MainUser.Options.FavoriteTeam.GetSortIndexFromTeam();
						isStepperActive = (_optionsType == OptionsType.MainMenuOptions) && _isMainUser;
						OnValueChanged = OnStepperValueChanged;
						break;

					default:
						description = string.Empty;
						data = null;
						index = -1;
						break;
				}

				UIScreenFactory.OptionsViewInstance.RegisterOnStepperValueChanged(stepper, OnValueChanged);
				UIScreenFactory.OptionsViewInstance.SetStepperData(stepper, description, data);
				UIScreenFactory.OptionsViewInstance.SetStepperValue(stepper, index);
				UIScreenFactory.OptionsViewInstance.SetStepperActive(stepper, isStepperActive);
			}
		}

        private void InitFavoriteTeamStepper()
        {
            // Fixed size of 30: the first 30 teams of the ordered list, excluding all-star teams,
            // become entries 0 to 29. A shorter list would throw on indexing.
            _favoriteTeamStepperData = new CommonButtonData[30];

            List<eTeam> teamOrderedList = new List<eTeam>();
            teamOrderedList = eTeamExtension.GetAllTeamsOrderedExceptAllStars();

            for (int i = 0; i < 30; i++)
            {
                CommonButtonData newCommonData = new CommonButtonData();
                newCommonData.Uid = i;

                // Each label is the name from the simulation data team info for that team.
                newCommonData.Label = ManagerSingleton<SimulationDataManager>.Instance.GetCYVERATeamInfo(teamOrderedList[i]).Name; 

                _favoriteTeamStepperData[i] = newCommonData;
            }
        }

		/// <summary>
		/// Blocks the change only in the pause menu once IsValidSubstitutionTiming is false, which
		/// this code treats as the pitch having started; the main menu always allows it.
		/// </summary>
		private bool CanChangeFieldingType()
		{
			bool checkForPauseMenu = _optionsType == OptionsType.PauseMenuOptions;
			bool isPitchStarted = !ManagerSingleton<BallGameModel>.Instance.IsValidSubstitutionTiming;
			if (checkForPauseMenu && isPitchStarted)
			{
				// pitch has started, can't change the fielding type
				return false;
			}

			return true;
		}

		private void InitOptionSliders()
		{
			// The three volume sliders all show and store the main user's values, and only the
			// main user can move them.
			for (int i = (int)eOptionSlider.CountStart; i < (int)eOptionSlider.CountEnd; i++)
			{
				eOptionSlider slider = (eOptionSlider)i;

				string description;
				float value;
				bool isSliderActive = true;

				UISettingSlider.ValueChanged OnValueChanged = null;
				UIProgressBar.OnDragFinished OnDragFinished = null;

				switch (slider)
				{
					case eOptionSlider.MusicVolume:
						description = UILocalization.kMusicVolume;
						value = GlobalData.Session.MainUser.Options.MusicVolumeValue;
						isSliderActive = _isMainUser;
						OnValueChanged = OnMusicVolumeChanged;
						OnDragFinished = OnMusicVolumeChangeFinish;
						break;

					case eOptionSlider.SfxVolume:
						description = UILocalization.kSfxVolume;
						value = GlobalData.Session.MainUser.Options.SfxVolumeValue;
						isSliderActive = _isMainUser;
						OnValueChanged = OnSfxVolumeChanged;
						OnDragFinished = OnSfxVolumeChangeFinish;
						break;

					case eOptionSlider.VoiceVolume:
						description = UILocalization.kVoiceVolume;
						value = GlobalData.Session.MainUser.Options.VoiceVolumeValue;
						isSliderActive = _isMainUser;
						OnValueChanged = OnVoiceVolumeChanged;
						OnDragFinished = OnVoiceVolumeChangeFinish;
						break;

					default:
						description = string.Empty;
						value = 0f;
						isSliderActive = true;
						break;
				}

				// Registers both the live change handler and the drag-finished handler; Leave
				// removes the same pairs.
				UIScreenFactory.OptionsViewInstance.RegisterOnSliderValueChangedMobile(slider, OnValueChanged, OnDragFinished);
				UIScreenFactory.OptionsViewInstance.SetSliderDescription(slider, description);
				UIScreenFactory.OptionsViewInstance.SetSliderValue(slider, value);
				UIScreenFactory.OptionsViewInstance.SetSliderActive(slider, isSliderActive);
			}
		}

		/// <summary>
		/// Does nothing unless a setting changed. Otherwise it arms the exit in Run, copies every
		/// control into the user options and saves them through the user found by _currentDevice,
		/// then marks saving. It can run more than once per visit, for example from OnUICallback
		/// and again from Run.
		/// </summary>
		private void SaveOptions()
		{
			if (_aSettingHasChanged)
			{
				_quitOnLoadFinish = true;
				SaveOptionSteppers();
				SaveOptionSliders();
				GlobalData.Session.FindUser(_currentDevice).SaveOptionsData();
				_currentlySaving = true;

				// Send RPC for for option changes
				bool isFriendlyGame = GlobalData.GameSetup.GameMode == eGameMode.Friendly;
				// Friendly games broadcast fielding type, ball height indicator and CPU difficulty
				// as ints to the other peers; the values are read from the current device's user
				// after saving.
				if (isFriendlyGame)
				{
					ManagerSingleton<MultiplayerManager>.Instance.SendRPC("RPC_UpdateSettings", RPCMode.Others,
						(int)GlobalData.Session.FindUser(_currentDevice).Options.FieldingControlType,
						(int)GlobalData.Session.FindUser(_currentDevice).Options.BallHeightIndicator,
						(int)GlobalData.Session.FindUser(_currentDevice).Options.CpuDifficulty);
				}
			}
		}

		private void SaveOptionSteppers()
		{
			// Reads each stepper's index back from the view and casts it to the matching enum.
			// Fielding type and scheme go to the current device's user; the rest go to the main
			// user.
			for (int i = (int)eOptionStepper.CountStart; i < (int)eOptionStepper.CountEnd; i++)
			{
				eOptionStepper stepper = (eOptionStepper)i;

				int value = UIScreenFactory.OptionsViewInstance.GetStepperValue(stepper, false);


                switch (stepper)
				{
					case eOptionStepper.FieldingType:
						GlobalData.Session.FindUser(_currentDevice).Options.FieldingControlType = (eFielderControlType)value;
						break;

					case eOptionStepper.FieldingScheme:
						GlobalData.Session.FindUser(_currentDevice).Options.FieldingControlScheme = (eFielderControlScheme)value;
						break;

					case eOptionStepper.FlyBallIndicator:
						GlobalData.Session.MainUser.Options.BallHeightIndicator = (eBallHeightIndicator)value;
						break;

					case eOptionStepper.CpuDifficulty:
						
						// The analytics action fires only when the value differs from the game
						// model's difficulty; Enum.GetName turns value 2 into "Set Difficulty:
						// Hard" if Hard is 2 in eAiDifficulty.
						if (ManagerSingleton<BallGameModel>.Instance.DifficultyContext.Difficulty != value)
						{
						    string difficultyLevel = Enum.GetName(typeof(eAiDifficulty), (eAiDifficulty)value);
                        
						    com.adobe.mobile.ADBMobile.TrackAction("Set Difficulty: " + difficultyLevel, null);
						}
						// The live game model's difficulty is updated as well as the stored
						// option, so the change applies to the current game too.
						ManagerSingleton<BallGameModel>.Instance.DifficultyContext.Difficulty = value;
						GlobalData.Session.MainUser.Options.CpuDifficulty = (eAiDifficulty)value;
						break;

					case eOptionStepper.FavoriteTeam:
						GlobalData.Session.MainUser.Options.FavoriteTeam = eTeamExtension.GetTeamFromSortIndex(value);
						break;

				}
			}
		}

		private void SaveOptionSliders()
		{
			// Copies each slider into the main user's options, sending an analytics action only
			// for volumes that actually changed.
			for (int i = (int)eOptionSlider.CountStart; i < (int)eOptionSlider.CountEnd; i++)
			{
				eOptionSlider slider = (eOptionSlider)i;

				float value = UIScreenFactory.OptionsViewInstance.GetSliderValue(slider);

				switch (slider)
				{
					case eOptionSlider.MusicVolume:
						if (GlobalData.Session.MainUser.Options.MusicVolumeValue != value)
						    com.adobe.mobile.ADBMobile.TrackAction("Changed Music Volume", null);

						GlobalData.Session.MainUser.Options.MusicVolumeValue = value;
						break;

					case eOptionSlider.SfxVolume:
						if (GlobalData.Session.MainUser.Options.SfxVolumeValue != value)
						   com.adobe.mobile.ADBMobile.TrackAction("Changed SFX Volume", null);

						GlobalData.Session.MainUser.Options.SfxVolumeValue = value;
						break;

					case eOptionSlider.VoiceVolume:
						if (GlobalData.Session.MainUser.Options.VoiceVolumeValue != value)
						    com.adobe.mobile.ADBMobile.TrackAction("Changed Voice Volume", null);

						GlobalData.Session.MainUser.Options.VoiceVolumeValue = value;
						break;
				}
			}
		}

		/// <summary>
		/// Maps the slider value linearly to a gamma value: 0 gives 0.75, 0.5 gives 1.0 and 1 gives
		/// 1.25. It sets that gamma on four camera instances, then on every GammaCorrectionEffect
		/// found in the scene.
		/// </summary>
		private void OnGammaSliderChanged(float newValue)
		{
			_aSettingHasChanged = true;

			float gammaSliderValue = newValue / 2.0f + 0.75f;

			if (ManagerSingleton<CameraManager>.Instance != null)
			{
				ManagerSingleton<CameraManager>.Instance.GetCamera(CameraManager.CameraInstance.Main).GetComponent<GammaCorrectionEffect>().Gamma = gammaSliderValue;
				ManagerSingleton<CameraManager>.Instance.GetCamera(CameraManager.CameraInstance.FirstBase).GetComponent<GammaCorrectionEffect>().Gamma = gammaSliderValue;
				ManagerSingleton<CameraManager>.Instance.GetCamera(CameraManager.CameraInstance.ThirdBase).GetComponent<GammaCorrectionEffect>().Gamma = gammaSliderValue;
				ManagerSingleton<CameraManager>.Instance.GetCamera(CameraManager.CameraInstance.Cutscene).GetComponent<GammaCorrectionEffect>().Gamma = gammaSliderValue;
			}

			GammaCorrectionEffect[] usedGammaEffects = UnityEngine.GameObject.FindObjectsOfType<GammaCorrectionEffect>();
			foreach (GammaCorrectionEffect gammaEffect in usedGammaEffects)
			{
				gammaEffect.Gamma = gammaSliderValue;
			}
		}

		/// <summary>
		/// The volume handlers apply each change to the audio category at once; the value is stored
		/// only when SaveOptions runs.
		/// </summary>
		private void OnMusicVolumeChanged(float newValue)
		{
			_aSettingHasChanged = true;
			ManagerSingleton<AudioScripts>.Instance.SetCategoryVolume(AudioScripts.VolumeCategory.Music, newValue);
		}

		private void OnSfxVolumeChanged(float newValue)
		{
			_aSettingHasChanged = true;
			ManagerSingleton<AudioScripts>.Instance.SetCategoryVolume(AudioScripts.VolumeCategory.SFX, newValue);
		}

		private void OnVoiceVolumeChanged(float newValue)
		{
			_aSettingHasChanged = true;
			ManagerSingleton<AudioScripts>.Instance.SetCategoryVolume(AudioScripts.VolumeCategory.VO, newValue);

			// Tracks whether the voice slider sits at either end of its 0 to 1 range; any value in
			// between clears the flag.
			if (newValue == 1.0f || newValue == 0.0f)
			{
				if (_heldAtZeroOrOneHundred == false)
				{
					_heldAtZeroOrOneHundred = true;
				}
			}

			if (newValue != 1.0f && newValue != 0.0f)
			{
				_heldAtZeroOrOneHundred = false;
			}
		}

		private void OnGammaSliderChangeFinish()
		{
		}

		private void OnMusicVolumeChangeFinish()
		{
		}

		private void OnSfxVolumeChangeFinish()
		{
		}

		/// <summary>
		/// When the drag ends, plays the umpire voice sample as a preview of the new voice volume,
		/// unless it is already playing.
		/// </summary>
		private void OnVoiceVolumeChangeFinish()
		{
			if (ManagerSingleton<AudioScripts>.Instance.VoUmpirePlayBallSound.IsPlaying() == false)
			{
				ManagerSingleton<AudioScripts>.Instance.VoUmpirePlayBallSound.Play();
			}
		}

		/// <summary>
		/// Steppers only mark the screen as changed; their values are read from the view when
		/// SaveOptions runs.
		/// </summary>
		private void OnStepperValueChanged()
		{
			_aSettingHasChanged = true;
		}

		private void OnUICallback(UIEventID eventId, object obj)
		{
			switch (eventId)
			{
				case UIEventID.eNavBack:
					SaveOptions();
					
					// When the defensive user leaves the pause menu, the fielder and onboarding
					// control schemes are reset so that a changed fielding scheme takes effect.
					if (_optionsType == OptionsType.PauseMenuOptions && _currentDevice == GlobalData.GameSetup.GetUserDefense().Device)
					{
						ManagerSingleton<BallGameModel>.Instance.FielderDispatcher.ResetControlScheme();
						ManagerSingleton<OnboardingPanel>.Instance.ResetControlScheme();
					}

					UIScreenFactory.OptionsViewInstance.HideScrim();
					// Unsubscribing before ending the context stops further view events from
					// reaching this component while it leaves.
					UIScreenFactory.OptionsViewInstance.OnUIScreenViewEvent -= OnUICallback;
					ContextMgr.RequestContextEnd();
					break;

				case UIEventID.eItemSelection:
					Game.EventData.ItemSelectionData itemSelectionData = (Game.EventData.ItemSelectionData)obj;
					CommonButtonData button = itemSelectionData.Object as CommonButtonData;
					// Uid 2 is the controller scheme button: whichever menu view exists is
					// prepared for the controller screen, then options are saved and this context
					// ends.
					if (button.Uid == 2)
					{
						if (UIScreenFactory.XblaMainMenuViewInstance != null)
						{
							UIScreenFactory.XblaMainMenuViewInstance.PrepForTransitionToControllerScreen();
						}
						else if (UIScreenFactory.PauseMenuViewInstance != null)
						{
							UIScreenFactory.PauseMenuViewInstance.PrepForTransitionToControllerScreen();
						}

						SaveOptions();
						UIScreenFactory.OptionsViewInstance.OnUIScreenViewEvent -= OnUICallback;
						ContextMgr.RequestContextEnd();
					}
					else if (button.Uid == 1)
					{
						// Uid 1 starts the roster check on SimulationDataManager's coroutine
						// runner; view events stay off until a roster popup is answered in
						// OnPopupFeedback.
						UIScreenFactory.OptionsViewInstance.OnUIScreenViewEvent -= OnUICallback;
						ManagerSingleton<SimulationDataManager>.Instance.StartCoroutine(RunRosterUpdateTask(null));
					}
					else if (button.Uid == 0)
					{
						// Uid 0 asks for confirmation first; the actual reset happens in
						// OnPopupFeedback's ResetOnboarding branch.
						DisplayPopup(PopupTransitionMap.ePopupTransition.ResetOnboarding);
						UIScreenFactory.OptionsViewInstance.OnUIScreenViewEvent -= OnUICallback;
					}		
					break;
			}
		}

		/// <summary>
		/// Both branches look up the same menu view by tag, toggle its fetching icon and switch the
		/// focus controller, so the effects are symmetric in the two directions.
		/// </summary>
		private void DisableInputForLoading(bool disable)
		{
			if (disable == true)
			{
				var mv = GameObject.FindGameObjectWithTag("UIIndependantMenu").GetComponentInChildren<IndependantMenuView>();
				mv.ShowFetchingLeaderboardIcon(true);

				UIScreenViewMgr.Instance.FocusController.Deactivate();
			}
			else
			{
				var mv = GameObject.FindGameObjectWithTag("UIIndependantMenu").GetComponentInChildren<IndependantMenuView>();
				mv.ShowFetchingLeaderboardIcon(false);

				UIScreenViewMgr.Instance.FocusController.Activate();
			}
		}

		/// <summary>
		/// Saving already applies volumes live and steppers at save time, so this only delegates to
		/// SaveOptions.
		/// </summary>
		private void SaveAndApply()
		{
			SaveOptions();
		}
	}
}
