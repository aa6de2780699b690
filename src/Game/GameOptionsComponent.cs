/*
 * Drives the game-options screen. On entry it subscribes to the view's events and fills five
 * steppers (roster size, game length, mercy rule, time of day and control scheme) from the global
 * setup and the entering user's options. Roster size and game length are marked inactive where the
 * mode or the team-selection screen fixes them. Nothing is written back while the player edits.
 * Only the back-navigation event reads the steppers, converts and stores the values, refreshes
 * team-selection labels, saves exhibition progress or notifies peers, then unsubscribes and ends
 * the context.
 */
using System.Linq;
using UnityEngine;
using GFContextLib;
using GFAsyncLib;

namespace Game
{
	public class GameOptionsComponent : GFContextComponent
	{
		/// <summary>
		/// Stepper keys in display order. InitScreen loops from 0 up to Count, so a new key must
		/// sit before Count and have a case in InitScreen's switch; otherwise its buttonData stays
		/// null and it is never set up.
		/// </summary>
		public enum eGameOptionsStepper
		{
			RosterSize,
			GameLength,
			MercyRule,
			TimeOfDay,
			ControlScheme,
            Count
		}
		
		public enum eRosterSizeStepperIndex
		{
			Classic,
			Full
		}
		
		/// <summary>
		/// In the roster, game-length, mercy and time-of-day arrays, each entry's Uid equals its
		/// array position, so InitScreen can pass a Uid-derived number as the stepper index.
		/// </summary>
		private CommonButtonData[] _rosterSizeStepperData = new CommonButtonData[]
		{
			new CommonButtonData() { Uid = (int)eRosterSizeStepperIndex.Classic, Label = UILocalization.kClassicLabel },
			new CommonButtonData() { Uid = (int)eRosterSizeStepperIndex.Full, Label = UILocalization.kFullLabel }
		};
		// One entry a game length, from one to nine innings.
		private CommonButtonData[] _gameLengthStepperData = Enumerable.Range(1, kSeasonInnings)
			.Select(innings => new CommonButtonData() { Uid = innings - 1, Label = innings + " " + UILocalization.kInnings }).ToArray();
		/// <summary>
		/// Uid 0 means disabled and 1 means enabled. This matches Convert.ToBoolean on
		/// back-navigation (nonzero is true) and Convert.ToInt32 of the stored bool in InitScreen.
		/// </summary>
		private CommonButtonData[] _mercyRuleStepperData = new CommonButtonData[]
		{
			new CommonButtonData() { Uid = 0, Label = UILocalization.kDisabled },
			new CommonButtonData() { Uid = 1, Label = UILocalization.kEnabled }
		};
		/// <summary>
		/// Night is 0 and day is 1, so a true GetDayTime selects Day, and a Day selection stores
		/// true through SetDayTime.
		/// </summary>
		private CommonButtonData[] _timeOfDayStepperData = new CommonButtonData[]
		{
			new CommonButtonData() { Uid = 0, Label = UILocalization.kNightLabel },
			new CommonButtonData() { Uid = 1, Label = UILocalization.kDayLabel }
		};
		/// <summary>
		/// The Uids are the enum values themselves; the selected value is cast straight back to
		/// eFielderControlScheme on back-navigation.
		/// </summary>
		private CommonButtonData[] _controlSchemeStepperData = new CommonButtonData[]
		{
			new CommonButtonData() { Uid = (int)eFielderControlScheme.Classic, Label = UILocalization.kFieldingControlSchemeClassic },
			new CommonButtonData() { Uid = (int)eFielderControlScheme.Modern, Label = UILocalization.kFieldingControlSchemeModern }
		};
		
		/// <summary>
		/// Sets the number of game-length entries (Uids 0 to 8) and the index shown in Franchise
		/// mode, 9 - 1 = 8, whatever NbInnings holds.
		/// </summary>
		private static readonly int kSeasonInnings = 9;
		
		/// <summary>
		/// Only eNavBack is handled; any other event leaves the screen open.
		/// </summary>
		private void OnUICallback(UIEventID eventId, object obj)
		{
			GameOptionsView GameOptionsView;
			int rosterSize;
			int nbInnings;
			eGameMode gameMode;
			bool mercyRule;
			bool timeOfDay;
			eFielderControlScheme controlScheme;
			GameFramework.Device user;
			
			switch (eventId)
			{
				case UIEventID.eNavBack:

					GameOptionsView = UIScreenFactory.GameOptionsViewInstance;
					
					nbInnings = ManagerSingleton<GlobalData>.Instance.GameSetup.NbInnings;
					rosterSize = ManagerSingleton<GlobalData>.Instance.RosterSize;
					
					// Classic maps to 16 players and any other value to 25. InitScreen does the
					// reverse, selecting Classic only when RosterSize is exactly 16.
					if (GameOptionsView.GetStepperValue(eGameOptionsStepper.RosterSize) == (int)eRosterSizeStepperIndex.Classic)
					{
						rosterSize = 16;	
					}
					else
					{
						rosterSize = 25;	
					}
					
					gameMode = ManagerSingleton<GlobalData>.Instance.GameSetup.GameMode;
					// Franchise and Postseason keep the stored inning count, matching the inactive
					// stepper there. Other modes take the stepper value plus one, e.g. value 6
					// gives 7 innings.
					if (gameMode != eGameMode.Franchise && gameMode != eGameMode.Postseason)
					{
                        nbInnings = GameOptionsView.GetStepperValue(eGameOptionsStepper.GameLength) + 1;
					}

                    mercyRule = System.Convert.ToBoolean(GameOptionsView.GetStepperValue(eGameOptionsStepper.MercyRule));
					timeOfDay = System.Convert.ToBoolean(GameOptionsView.GetStepperValue(eGameOptionsStepper.TimeOfDay));

					controlScheme = (eFielderControlScheme)GameOptionsView.GetStepperValue(eGameOptionsStepper.ControlScheme);
					// Context.UserData is read as the device of the user this screen belongs to.
					// The control scheme is stored in that user's options, not in GameSetup.
					user = (GameFramework.Device)Context.UserData;
					ManagerSingleton<GlobalData>.Instance.Session.FindUser(user).Options.FieldingControlScheme = controlScheme;
					
					// These writes come before UpdateGameSetupLabels so that the refreshed labels
					// can pick up the new values.
					ManagerSingleton<GlobalData>.Instance.RosterSize = rosterSize;
					ManagerSingleton<GlobalData>.Instance.GameSetup.NbInnings = nbInnings;
                    ManagerSingleton<GlobalData>.Instance.GameSetup.SetMercyRule(mercyRule);
					ManagerSingleton<GlobalData>.Instance.GameSetup.SetDayTime(timeOfDay);

					UIScreenFactory.TeamSelectionViewInstance.UpdateGameSetupLabels();

					// Only exhibition games copy the mercy rule and innings into the main user's
					// progress and save it at once.
					if (gameMode == eGameMode.Exhibition) {
						ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.Exhibition.IsMercy = mercyRule;
						ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.Exhibition.NumberOfInnings = nbInnings;
						ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.UpdateAutosaveTime(eGameMode.Exhibition);
						ManagerSingleton<GlobalData>.Instance.Session.MainUser.SaveGameProgressData();
					}
					
					// In a connected friendly match, peers receive roster size, innings, mercy
					// rule and time of day in this order. The control scheme stays local.
					if (MultiplayerManager.IsConnected && gameMode == eGameMode.Friendly)
					{
                        ManagerSingleton<MultiplayerManager>.Instance.SendRPC("RPC_TeamSelection_UpdateGameOptions", RPCMode.Others, new object[]
						{
							rosterSize,
							nbInnings,
                            mercyRule,
							timeOfDay
						});
					}
					
					// Leave removes the same handler again. That is harmless, because removing a
					// delegate that is not subscribed does nothing.
					UIScreenFactory.GameOptionsViewInstance.OnUIScreenViewEvent -= new UIScreenView.UIScreenViewEvent(this.OnUICallback);
					ContextMgr.RequestContextEnd();
					
					break;
			}
		}
		
		protected override GFAsyncTask Enter(uint aActionTask)
		{
            UIScreenFactory.GameOptionsViewInstance.OnUIScreenViewEvent += new UIScreenView.UIScreenViewEvent(this.OnUICallback);
			this.InitScreen();
			return AsyncTaskMgr.DoneInstance;
		}

		protected override GFAsyncTask Leave(uint aActionTask)
		{
            GameOptionsView gameOptionsViewInstance = UIScreenFactory.GameOptionsViewInstance;
            gameOptionsViewInstance.OnUIScreenViewEvent -= new UIScreenView.UIScreenViewEvent(this.OnUICallback);
			return AsyncTaskMgr.DoneInstance;
		}

		protected override void Run(float aDeltaTime)
		{
            base.Run(aDeltaTime);
		}

		private void InitScreen()
		{
			eGameOptionsStepper key;
			
			GameOptionsView gameOptionsViewInstance = UIScreenFactory.GameOptionsViewInstance;
			for (int i = 0; i < (int)GameOptionsComponent.eGameOptionsStepper.Count; i++)
			{
                key = (eGameOptionsStepper)i;
				string title = string.Empty;
				CommonButtonData[] buttonData = null;
				int index = -1;
				bool active = true;
				
				switch (key)
				{
					case GameOptionsComponent.eGameOptionsStepper.RosterSize:
						title = UILocalization.kRosterSizeLabel;
						buttonData = this._rosterSizeStepperData;
						index = ((ManagerSingleton<GlobalData>.Instance.RosterSize == 16) ? 0 : 1);
						// Roster size is locked while team selection is in the franchise or
						// standalone postseason display context.
						active = (UIScreenFactory.TeamSelectionViewInstance.ScreenState != GameFlowContextMgr.ContextUid.eFranchiseTeamSelectDisplayContext && !(UIScreenFactory.TeamSelectionViewInstance.ScreenState == GameFlowContextMgr.ContextUid.eStandAlonePostSeasonSelectDisplayContext));
						break;
					case GameOptionsComponent.eGameOptionsStepper.GameLength:
						title = UILocalization.kGameLength;
						buttonData = this._gameLengthStepperData;
						// Franchise always shows nine innings. Other modes show NbInnings - 1,
						// e.g. 5 innings selects index 4.
						index = ((ManagerSingleton<GlobalData>.Instance.GameSetup.GameMode != eGameMode.Franchise) ? (ManagerSingleton<GlobalData>.Instance.GameSetup.NbInnings - 1) : (GameOptionsComponent.kSeasonInnings - 1));
						active = (ManagerSingleton<GlobalData>.Instance.GameSetup.GameMode != eGameMode.Franchise && !(ManagerSingleton<GlobalData>.Instance.GameSetup.GameMode == eGameMode.Postseason));
						break;
					case GameOptionsComponent.eGameOptionsStepper.MercyRule:
						title = UILocalization.kMercyRuleLabel;
						buttonData = this._mercyRuleStepperData;
                        index = System.Convert.ToInt32(ManagerSingleton<GlobalData>.Instance.GameSetup.GetMercyRule());
						active = true;
						break;
					case GameOptionsComponent.eGameOptionsStepper.TimeOfDay:
						title = UILocalization.kTimeOfDayLabel;
						buttonData = this._timeOfDayStepperData;
                        index = System.Convert.ToInt32(ManagerSingleton<GlobalData>.Instance.GameSetup.GetDayTime());
						active = true;
						break;
					case GameOptionsComponent.eGameOptionsStepper.ControlScheme:
						title = UILocalization.kControlSchemeOption;
						buttonData = this._controlSchemeStepperData;
						GameFramework.Device user = (GameFramework.Device)Context.UserData;
						index = (int)ManagerSingleton<GlobalData>.Instance.Session.FindUser(user).Options.FieldingControlScheme;
						active = true;
						break;
				}
				
				// Skips any key that has no case in the switch above.
				if (buttonData != null)
				{
					gameOptionsViewInstance.SetStepperData(key, title, buttonData);
					gameOptionsViewInstance.SetStepperValue(key, index);
					gameOptionsViewInstance.SetStepperActive(key, active);
				}
			}
		}
	}
}
