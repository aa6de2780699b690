/*
 * Runs the main menu screen. Enter sets the game phase and user presence, subscribes to license,
 * main-user, popup-feedback and UI events, and fills the view with four buttons; Leave removes
 * those subscriptions and stops the theme music. OnUICallback turns a selected button into a
 * context transition and sets _leavingScreen, which ignores further UI events until something
 * resets it. Settings instead opens an options popup whose lifetime Run tracks through the
 * Triggered, Open and Closed states before it picks a follow-up screen or restores prompts. Back
 * shows a quit popup, and a positive answer quits the application.
 */
using System;
using Game;
using UnityEngine;


using GFAsyncLib;
using GFContextLib;




using GameFramework;
using Device = GameFramework.Device;

namespace Game
{
	public class XblaMainMenuComponent : MultiplayerManagerCallbackListenerComponent
	{
		/// <summary>
		/// Blocks UI handling once a transition has been requested; Enter clears it and a closed
		/// options popup without a follow-up screen clears it.
		/// </summary>
		private bool _leavingScreen = false;
		/// <summary>
		/// Passed to the view when the buttons are set, to choose whether the intro animation
		/// plays.
		/// </summary>
		private bool _playIntroAnim = false;

		#region button data

		/// <summary>
		/// Values double as button Uids; InitScreen adds buttons only for Play, ManageRosters,
		/// Settings and Extras.
		/// </summary>
		public enum eSection
		{
			Play,
			ManageRosters,
			Settings,
			Extras,
			Exit,
			Count,
		}

		#endregion

		/// <summary>
		/// Count is the idle state in which Run does nothing.
		/// </summary>
		public enum eOptionsPopupState
		{
			Triggered,
			Open,
			Closed,
			Count
		}
		/// <summary>
		/// Runs only while the context is active, so the popup state machine pauses otherwise.
		/// </summary>
		public XblaMainMenuComponent( bool playIntroAnim)

			:base( new ActionTaskCount( 0, 0, 1, 1, 0, 0 )

		,GFContextRunScope.eRunWhenActive )
		{
			_playIntroAnim = playIntroAnim;
		}

		private CommonButtonData _playButtonData = new CommonButtonData
		{
			Uid = (int)eSection.Play,
			Label = UILocalization.kPlayLabel,
			IsLocked = false,
			IsVisible = true
		};

		private CommonButtonData _manageRosterButtonData = new CommonButtonData
		{
			Uid = (int)eSection.ManageRosters,
			Label = UILocalization.kManageRostersLabel,
			IsLocked = false,
			IsVisible = true
		};

		private CommonButtonData _settingsButtonData = new CommonButtonData
		{
			Uid = (int)eSection.Settings,
			Label = UILocalization.kSettingsLabel,
			IsLocked = false,
			IsVisible = true
		};

		private CommonButtonData _extrasButtonData = new CommonButtonData
		{
			Uid = (int)eSection.Extras,
			Label = UILocalization.kExtrasLabel,
			IsLocked = false,
			IsVisible = true
		};
		
		/// <summary>
		/// Starts idle; only the Settings selection moves it out of Count.
		/// </summary>
		private eOptionsPopupState _optionsPopupState = eOptionsPopupState.Count;
		
		
		protected override GFAsyncTask Enter( uint aActionTask )
		{
			
			GameFramework.debug.Log.XboxSystem( "Entered XblaMain Menu" );
			_leavingScreen = false;
			

			ManagerSingleton<GlobalData>.Instance.GamePhase = eGamePhase.IN_MENUS;
			Core.OnTitleLicenseChanged += OnTitleLicenseChanged;
			// Four user slots: the main user's device gets menu presence and the rest idle; with
			// no main user all are idle.
			for( uint userIndex = 0; userIndex < 4u; ++userIndex )
			{
				if (ManagerSingleton<GlobalData>.Instance.Session.MainUser != null)
				{
					if (userIndex == (uint)ManagerSingleton<GlobalData>.Instance.Session.MainUser.Device)
					{
						Utils.SetPresenceMenus(userIndex);
					}
					else
					{
						Utils.SetPresenceIdle(userIndex);
					}
				}
				else
				{
					Utils.SetPresenceIdle(userIndex);
					Debug.Log("[*]XblaMainMenuComponent.Enter() ::: Player is null");
				}
			}
			

			ManagerSingleton<GlobalData>.Instance.Session.ProfileCollection.OnMainUserChanged += OnMainUserChanged;
			
			((XblaMainMenuContext)Context).PopupUserFeedbackComponent.onTransitionCompleted += OnPopupFeedback;

			UIScreenFactory.XblaMainMenuViewInstance.OnUIScreenViewEvent += OnUICallback;

			base.Enter( aActionTask );

			InitScreen();

			return AsyncTaskMgr.DoneInstance;
		}

		protected override GFAsyncTask Leave( uint aActionTask )
		{
			UIScreenFactory.XblaMainMenuViewInstance.OnUIScreenViewEvent -= OnUICallback;

			base.Leave( aActionTask );

			GameFramework.debug.Log.XboxSystem( "Left XblaMain Menu" );

			((XblaMainMenuContext)Context).PopupUserFeedbackComponent.onTransitionCompleted -= OnPopupFeedback;
			Core.OnTitleLicenseChanged -= OnTitleLicenseChanged;
			// Main-user profile changes are disallowed once the menu is left.
			ManagerSingleton<GlobalData>.Instance.Session.ProfileCollection.IsMainUserProfileChangeAllowed = false;
			
			ManagerSingleton<GlobalData>.Instance.Session.ProfileCollection.OnMainUserChanged -= OnMainUserChanged;
			
			ManagerSingleton<GlobalData>.Instance.Session.OnReady -= OnSessionReady;

			ManagerSingleton<AudioScripts>.Instance.MusicTheme.Stop();
			
			return AsyncTaskMgr.DoneInstance;
		}

        protected void DisplayPopup(PopupTransitionMap.ePopupTransition popupType)
        {
            // The main user's device travels as the popup's user data, and the feedback component
            // later reports the chosen button to OnPopupFeedback.
            GFContextMgr.ContextTransition contextTransition =  ContextSystem.GetContextMgr<PopupFlowContextMgr>().RequestContextTransition((uint)PopupFlowContextMgr.ContextUid.eGenericPopupContext,
				(uint)popupType, 
				ManagerSingleton<GlobalData>.Instance.Session.MainUser.Device,
				true );
			((XblaMainMenuContext)Context).PopupUserFeedbackComponent.RunTransition( contextTransition, popupType );
        }

		

		protected override void Run( float aDeltaTime )
		{

			base.Run (aDeltaTime);
			// A typical pass: Settings sets Triggered, the state becomes Open once the options
			// manager leaves eNoContext, Closed when it returns to eNoContext, and the next frame
			// picks the follow-up and returns to Count.
			switch ( _optionsPopupState )
			{
			case eOptionsPopupState.Triggered:
			{
				if (ContextSystem.GetContextMgr<OptionsFlowContextMgr>().CurrentContextUid != (uint)OptionsFlowContextMgr.ContextUid.eNoContext)
				{
					_optionsPopupState = eOptionsPopupState.Open;
				}
			}
			break;
			case eOptionsPopupState.Open:
			{
				if (ContextSystem.GetContextMgr<OptionsFlowContextMgr>().CurrentContextUid == (uint)OptionsFlowContextMgr.ContextUid.eNoContext)
				{
                    _optionsPopupState = eOptionsPopupState.Closed;
				}
			}
			break;

			case eOptionsPopupState.Closed:
			{

                // The view flags decide whether closing options leads to the controls or the
                // screen-size screen.
                if (UIScreenFactory.XblaMainMenuViewInstance.TransitionToControllerScreen == true)
                {
                    //popup closed, run our update logic
                    ContextMgr.RequestContextTransition((uint)GameFlowContextMgr.ContextUid.eControlsContext, 0, GetDevice(), true);
                }
                else if (UIScreenFactory.XblaMainMenuViewInstance.TransitionToResizeScreen == true)
                {
					ContextMgr.RequestContextTransition((uint)GameFlowContextMgr.ContextUid.eOptionsScreenSizeContext, 0, GetDevice(), true);
                }
				else
				{
				    UIScreenFactory.XblaMainMenuViewInstance.SetPrompts();

                    // Without a follow-up screen the menu stays, so input is accepted again.
                    _leavingScreen = false;
				}

				
				_optionsPopupState = eOptionsPopupState.Count;
			}
			break;
			}

			
			
		}

		private void OnUICallback(UIEventID eventId, object obj) 
		{
			// Ignores all UI events until the session is ready, and while a transition is under
			// way.
			if( !ManagerSingleton<GlobalData>.Instance.Session.IsReady || _leavingScreen )
			{
				return;
			}
			
			switch( eventId )
			{
				case UIEventID.eItemSelection:
                    {
						// Expects the event's object to carry a CommonButtonData whose Uid maps to
						// eSection.
						Game.EventData.ItemSelectionData itemSelectionData = (Game.EventData.ItemSelectionData)obj;
                        CommonButtonData button = itemSelectionData.Object as CommonButtonData;
						eSection section = (eSection)button.Uid;

	                    GameFramework.Device device = itemSelectionData.Device;
	                    switch( section )
	                    {
	                        case eSection.Play:
	                        {
								_leavingScreen = true;

								ContextMgr.RequestContextTransition((uint)GameFlowContextMgr.ContextUid.eMainMenuContextPlay, 0, (object)device, true );
	                        }
	                            break;

	                        case eSection.ManageRosters:
	                        {
	                            ManagerSingleton<GlobalData>.Instance.GameSetup.GameMode = eGameMode.None;
								_leavingScreen = true;

	                            ContextMgr.RequestContextTransition((uint)GameFlowContextMgr.ContextUid.eManageGlobalRostersContext, 0, (object)device, true );
							}
	                            break;

	                        case eSection.Settings:
	                        {
								_leavingScreen = true;

								// Settings stays on this screen, so prompts are cleared and the
								// options popup is opened; Run later handles its closing.
								UIScreenFactory.XblaMainMenuViewInstance.OptionsIsOpen = true;

								_optionsPopupState = eOptionsPopupState.Triggered;

								ManagerSingleton<PromptsManager>.Instance.Clear();

								ContextSystem.GetContextMgr<OptionsFlowContextMgr>().RequestContextTransition((uint)OptionsFlowContextMgr.ContextUid.eGeneralOptionsPopupContext,  0, (object)device, true );

								UISound.Play( UISound.SoundType.eSelect, UISound.SoundEvent.eOpen, true );
								
							}
	                            break;

	                        case eSection.Extras:
	                        {
								_leavingScreen = true;
	                            ContextMgr.RequestContextTransition((uint)GameFlowContextMgr.ContextUid.eMainMenuContextExtras, 0, (object)device, true );
	                        }
	                            break;

	                        case eSection.Exit:
								Application.Quit();

	                            break;
	                        default:
	                            break;
	                    }

                    }
                    break;
				case UIEventID.eOpenScreenSizeOptions:
				{
					_leavingScreen = true;
					// Here the event object itself is the device passed on.
					ContextMgr.RequestContextTransition((uint)GameFlowContextMgr.ContextUid.eOptionsScreenSizeContext, 0, (Device)obj, true);
				}
					break;

				case UIEventID.eNavBack:
				{
					// Back does not leave; it asks via popup, and OnPopupFeedback quits on a
					// positive answer.
					DisplayPopup(PopupTransitionMap.ePopupTransition.MobileBackQuit);

				}
					break;


				case UIEventID.eMobileShowLeaderboards:
				{
				}
					break;

			}
			
		}

		private void DisableInputForLoading( bool disable )
		{
			if( disable )
			{
				UIScreenViewMgr.Instance.FocusController.Deactivate();
			}
			else
			{
				UIScreenViewMgr.Instance.FocusController.Activate();
			}
		}
		
		void OnPopupFeedback( PopupTransitionMap.ePopupTransition transitionId, PopupButtonData popupData, Device device )
		{
			// Only a positive answer to the back-quit popup quits; every other answer is ignored.
			if(transitionId == PopupTransitionMap.ePopupTransition.MobileBackQuit && popupData.Type == PopupButtonData.eButtonType.PositiveAnswer)
			{
				Application.Quit();
			}
		}
		#region INIT
		

		/// <summary>
		/// List order sets button order on screen: Play, ManageRosters, Settings, Extras.
		/// </summary>
		private void InitScreen()
		{

			//Assigning button data
			System.Collections.Generic.List<CommonButtonData> data = new System.Collections.Generic.List<CommonButtonData>();
			data.Add(_playButtonData);
			data.Add(_manageRosterButtonData);
			data.Add(_settingsButtonData);
			data.Add(_extrasButtonData);

            UIScreenFactory.XblaMainMenuViewInstance.SetMainMenuDB(data, _playIntroAnim);
		}

		/// <summary>
		/// Returns the list index of the button with the given Uid; with the InitScreen order,
		/// Settings gives 2, and an absent Exit falls back to 0, the same index as Play.
		/// </summary>
		private int GetButtonId( System.Collections.Generic.List<CommonButtonData> buttons, eSection buttonType )
		{
			int defaultIndex = 0;
			
			for( int i = 0; i < buttons.Count; i++ )
			{
				if( buttons[i].Uid == (int)buttonType )
				{
					return i;
				}
			}
			return defaultIndex;
		}
		

		#endregion

		private void DisplaySignInMessage(string title,string message)
		{
		}


		private void OnTitleLicenseChanged()
		{
			
		}
		
		private void OnMainUserChanged( Device device )
		{
		}

		/// <summary>
		/// One-shot handler that unsubscribes itself, then hooks main-user changes and sets the
		/// view's primary device from the main user.
		/// </summary>
		void OnSessionReady()
		{
			ManagerSingleton<GlobalData>.Instance.Session.ProfileCollection.OnMainUserChanged += OnMainUserChanged;
			ManagerSingleton<GlobalData>.Instance.Session.OnReady -= OnSessionReady;
            UIScreenFactory.XblaMainMenuViewInstance.SetPrimaryDevice((Device)(int)ManagerSingleton<GlobalData>.Instance.Session.MainUser.Device);
		}

        /// <summary>
        /// Transitions use the view's primary device as their user data.
        /// </summary>
        protected override Device GetDevice()
        {
            return UIScreenFactory.XblaMainMenuViewInstance.PrimaryDevice;
        }
	}
}
