/*
 * Drives a roster picker screen whose rows and button actions depend on a mode that is set before
 * the screen opens. PopulateScreen fixes where the default, downloaded and create-new rows sit,
 * then asks the main user to reload rosters. The callback LoadRosterListData builds the rows,
 * binds them to the scroll list and focus navigation, and re-enables input. ActivateWaitIcon and
 * DeactivateWaitIcon bracket each asynchronous load, save or delete by detaching and reattaching
 * the input and scroll listeners. Focus changes update _index, and button releases map _index back
 * to a row kind through _rosterTypeIndexPosition to load, select, save or delete.
 */
using System;
using System.Collections.Generic;
using GameFramework;
using UnityEngine;
using Game.SaveGame;

namespace Game
{
	public class ManageRosterListView : UIScreenView
	{
		/// <summary>
		/// Chooses the row layout, prompts, title and button behaviour. In None mode no special
		/// rows are reserved, so user rosters start at row 0, and Back is the only prompt added.
		/// </summary>
		public enum eScreenMode
		{
			None,
			LoadDelete,
			Save,
			Select,
			InitialRosterCheck,
		}
		/// <summary>
		/// Picks which of the two indicator objects ActivateWaitIcon shows; deleting a roster also
		/// uses Save.
		/// </summary>
		public enum eWaitIconType
		{
			Load,
			Save,
		}
		/// <summary>
		/// Kinds of row. Each value indexes _rosterTypeIndexPosition, and Count equals that array's
		/// length of 4.
		/// </summary>
		private enum eRosterGroupType
		{
			DefaultRoster,
			DownloadedRoster,
			CreateNewRoster,
			UserRosters,
			Count,
		}

		private ManageRosterListView.eScreenMode _screenMode;
		/// <summary>
		/// Name of the roster the last button release acted on. OnGenericInput sets it from the
		/// focused row, or to a generated unique name when a new roster is created. The save and
		/// delete methods read it.
		/// </summary>
		private string _selectedRoster;
		/// <summary>
		/// Scroll list bound to _rosterData. It is created in Init, so Init must run before any
		/// method that touches it.
		/// </summary>
		private UIScrollList<RosterData> _rosterList;
		protected ManageRosterListVariables _menuVariables;

		/// <summary>
		/// At most 12 row renderers are shown, each placed 60 units below the previous one by
		/// _kRosterListButtonDelta.
		/// </summary>
		private static readonly int _kNumberOfVisibleItems = 12;
		private static readonly Vector3 _kRosterListButtonDelta = new Vector3(0f, -60f, 0f);
		/// <summary>
		/// One single-object row per renderer, which gives the focus controller a vertical list.
		/// </summary>
		private List<List<GameObject>> _rosterNav;
		/// <summary>
		/// Row index of the focused entry, -1 until LoadRosterListData runs. It is compared against
		/// _rosterTypeIndexPosition to tell what kind of row is focused.
		/// </summary>
		private int _index = -1;
		/// <summary>
		/// Rows in display order: special rows are inserted at their reserved positions ahead of
		/// the user rosters.
		/// </summary>
		private List<RosterData> _rosterData = new List<RosterData>();
		/// <summary>
		/// Row index of each eRosterGroupType, or -1 when that row is absent in the current mode.
		/// Slot 3 holds the first user roster row.
		/// </summary>
		private int[] _rosterTypeIndexPosition = new int[4];

		public ManageRosterListView(UIScreenID uiScreenId, UnityEngine.Object prefab, GameObject destObj) : base(uiScreenId, prefab, destObj)
		{
		}

		/// <summary>
		/// Returns -1 for a row kind not shown in this mode, so comparing it with any row index of
		/// 0 or more fails.
		/// </summary>
		private int GetIndexPosForType(ManageRosterListView.eRosterGroupType type)
		{
			return this._rosterTypeIndexPosition[(int)type];
		}

		/// <summary>
		/// Must be set before Preload and PopulateScreen run, because both read it to choose
		/// prompts, title and row layout.
		/// </summary>
		public ManageRosterListView.eScreenMode CurrentScreenMode
		{
			get
			{
				return this._screenMode;
			}
			set
			{
				this._screenMode = value;
			}
		}

		public string SelectedRoster
		{
			get
			{
				return this._selectedRoster;
			}
			private set
			{
				this._selectedRoster = value;
			}
		}

		public ManageRosterListVariables MenuVariables
		{
			get
			{
				return this._menuVariables;
			}
		}

		/// <summary>
		/// True for user roster rows. With positions [0, 1, -1, 2], rows 2 and above qualify.
		/// </summary>
		private bool EditableIndex(int index)
		{
			return index >= this._rosterTypeIndexPosition[3];
		}

		/// <summary>
		/// Marks every row kind absent by setting all four slots to -1; SetupListIndexes then
		/// assigns the slots this mode uses.
		/// </summary>
		private void InitializeRosterIndexList()
		{
			this._rosterTypeIndexPosition = Array.ConvertAll<int, int>(this._rosterTypeIndexPosition, (int x) => { return -1; } );
		}

		/// <summary>
		/// Makes the selected name the active roster and saves the current team list under it with
		/// the current roster type. This method does not call DeactivateWaitIcon, so input stays
		/// detached until something else does.
		/// </summary>
		public void SaveSelectedRosterWithCurrentList(Action callback)
		{
			ActivateWaitIcon(ManageRosterListView.eWaitIconType.Save);
			string selectedRoster = this.SelectedRoster;
			ManagerSingleton<GlobalData>.Instance.Session.MainUser.SetActiveRosterName(selectedRoster);
			ManagerSingleton<GlobalData>.Instance.Session.MainUser.SaveCurrentTeamListAsRoster(selectedRoster, ManagerSingleton<GlobalData>.Instance.Session.MainUser.Options.RosterType, callback);
		}

		/// <summary>
		/// Detaches the scroll list and input handlers so no row can be picked while an
		/// asynchronous operation runs, then shows the wait indicator with either the load or the
		/// save icon. DeactivateWaitIcon undoes each step, so calls should be paired so that each
		/// handler stays attached exactly once.
		/// </summary>
		private void ActivateWaitIcon(ManageRosterListView.eWaitIconType iconType)
		{
			this._rosterList.OnScrollListEvent -= new UIScrollList<RosterData>.ScrollListEvent(this.OnScrollListEvent);
			RemoveInputBackListener();
			RemoveInputGenericListener();
			_menuVariables.WaitIcon.SetActive(true);
			if (iconType == ManageRosterListView.eWaitIconType.Load)
			{
				_menuVariables.LoadIcon.SetActive(true);
				_menuVariables.SaveIcon.SetActive(false);
				return;
			}
			_menuVariables.LoadIcon.SetActive(false);
			_menuVariables.SaveIcon.SetActive(true);
		}

		public void DeactivateWaitIcon()
		{
			this._menuVariables.WaitIcon.SetActive(false);
			AddInputBackListener(new UIFocusController.InputBackReceived(OnBackInput));
			AddInputGenericListener(new UIFocusController.InputGenericReceived(OnGenericInput));
			this._rosterList.OnScrollListEvent += new UIScrollList<RosterData>.ScrollListEvent(this.OnScrollListEvent);
		}

		/// <summary>
		/// Reserves row positions for the current mode and records where user rosters begin. In
		/// Select with a downloadable roster, Default is row 0, Downloaded is row 1 and user
		/// rosters start at 2. In Save, CreateNew is row 0 and user rosters start at 1.
		/// </summary>
		private void SetupListIndexes()
		{
			this.InitializeRosterIndexList();
			int nextIndex = 0;
			if (this.CurrentScreenMode == ManageRosterListView.eScreenMode.Select || this.CurrentScreenMode == ManageRosterListView.eScreenMode.LoadDelete || this.CurrentScreenMode == ManageRosterListView.eScreenMode.InitialRosterCheck)
			{
				this._rosterTypeIndexPosition[0] = nextIndex++;
				if (RosterUtils.HasDownloadableRoster)
				{
					this._rosterTypeIndexPosition[1] = nextIndex++;
				}
			}
			else if (this.CurrentScreenMode == ManageRosterListView.eScreenMode.Save)
			{
				this._rosterTypeIndexPosition[2] = nextIndex++;
			}
			// Always set, so user roster rows have a start position even in None mode, where it is
			// 0.
			this._rosterTypeIndexPosition[3] = nextIndex;
		}

		/// <summary>
		/// Shows the load icon and asks the main user to reload rosters; LoadRosterListData runs as
		/// the completion callback and hides the icon again.
		/// </summary>
		private void ReloadUserRosterList()
		{
			this.ActivateWaitIcon(ManageRosterListView.eWaitIconType.Load);
			ManagerSingleton<GlobalData>.Instance.Session.MainUser.ReloadRosters(new Action(this.LoadRosterListData));
		}

		/// <summary>
		/// Adds the user rosters first, then inserts special rows at their reserved positions.
		/// Default is inserted before Downloaded, so inserting at 0 and then at 1 gives that order.
		/// Each row is flagged active by comparing its name with the stored active roster name.
		/// </summary>
		private void CreateRosterNameList()
		{
			this._rosterData = new List<RosterData>();
			string activeRosterName = ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.ActiveRosterName;

			foreach (RBIRoster roster in ManagerSingleton<GlobalData>.Instance.Session.MainUser.Rosters.UserRosters)
			{
				this._rosterData.Add(new RosterData(roster.Name, roster.Name == activeRosterName, roster.SaveDate));
			}
			if (this.CurrentScreenMode == ManageRosterListView.eScreenMode.Select || this.CurrentScreenMode == ManageRosterListView.eScreenMode.LoadDelete || this.CurrentScreenMode == ManageRosterListView.eScreenMode.InitialRosterCheck)
			{
				int indexPosForType = this.GetIndexPosForType(ManageRosterListView.eRosterGroupType.DefaultRoster);
				if (indexPosForType > -1)
				{
					// The default row counts as active when no active roster name is stored, which
					// is the state ResetRosterToDefault leaves.
					this._rosterData.Insert(indexPosForType, new RosterData(UILocalization.kOriginalRosterName, activeRosterName == null));
				}
				int indexPosForType2 = this.GetIndexPosForType(ManageRosterListView.eRosterGroupType.DownloadedRoster);
				if (indexPosForType2 > -1)
				{
					// Active when the stored name equals the downloaded-roster label, which is the
					// name SetRostersToDownloadedRoster stores.
					this._rosterData.Insert(indexPosForType2, new RosterData(UILocalization.kDownloadedRosterName, UILocalization.kDownloadedRosterName == activeRosterName));
				}
			}
			else if (this.CurrentScreenMode == ManageRosterListView.eScreenMode.Save)
			{
				int indexPosForType3 = this.GetIndexPosForType(ManageRosterListView.eRosterGroupType.CreateNewRoster);
				if (indexPosForType3 > -1)
				{
					// In Save mode the create-new row is built from its label alone, with no
					// active flag or save date.
					this._rosterData.Insert(indexPosForType3, UILocalization.kRosterCreateNewName);
				}
			}
		}

		/// <summary>
		/// Starts the intro transition and attaches input. The focus controller is activated only
		/// when the intro finishes, in OnAnimationFinished.
		/// </summary>
		public override void Show()
		{
			base.Show();
			base.SetCommonBackgroundVisibility(true);
			this._menuVariables.OnAnimationFinished += new Action<ManageRosterListVariables.eManageRostersListTransitions>(this.OnAnimationFinished);
			this._menuVariables.AnimatorController.SetInteger("Transition", 0);
			this.AddInputBackListener(new UIFocusController.InputBackReceived(this.OnBackInput));
			this.AddInputGenericListener(new UIFocusController.InputGenericReceived(this.OnGenericInput));
			base.OnEntered();
		}

		/// <summary>
		/// Detaches input and focus at once. Outside InitialRosterCheck it starts the outro
		/// transition and clears prompts, and the base Hide and OnLeft calls happen when the outro
		/// finishes. In InitialRosterCheck the screen is hidden immediately.
		/// </summary>
		public override void Hide()
		{
			this._rosterList.OnScrollListEvent -= new UIScrollList<RosterData>.ScrollListEvent(this.OnScrollListEvent);
			RemoveInputBackListener();
			RemoveInputGenericListener();
			UIScreenViewMgr.Instance.FocusController.Deactivate();
			if (this.CurrentScreenMode != ManageRosterListView.eScreenMode.InitialRosterCheck)
			{
				this._menuVariables.AnimatorController.SetInteger("Transition", 1);
				ManagerSingleton<PromptsManager>.Instance.Clear();
				return;
			}
			base.Hide();
			base.OnLeft();
		}

		/// <summary>
		/// Caches the variables component from the root of the UI object. Init and most other
		/// methods rely on _menuVariables being set here.
		/// </summary>
		protected override void ResolveAssets()
		{
			Transform transform = this.uiObject.transform.FindChild("ManageRosterListFrontPanel");
			this._menuVariables = this.uiObject.GetComponent<ManageRosterListVariables>();
		}

		/// <summary>
		/// Acts only on a press from the primary device. In Save mode it raises a confirmation
		/// event instead of leaving.
		/// </summary>
		private void OnBackInput(bool isDown, Device device)
		{
			if (isDown && device == PrimaryDevice)
			{
				if (this.CurrentScreenMode == ManageRosterListView.eScreenMode.Save)
				{
					DispatchEvent(UIEventID.eManageRosterWarnAbortingSave);
					return;
				}
				OnBackSelected(null, true);
			}
		}

		/// <summary>
		/// Drops the reference to the variables component between the base Reset and base Destroy
		/// calls.
		/// </summary>
		public override void Destroy()
		{
			base.Reset();
			this._menuVariables = null;
			base.Destroy();
		}

		/// <summary>
		/// Builds the scroll list from the container and renderer prefab in _menuVariables and
		/// subscribes to its events. Show does not subscribe again, while Hide and ActivateWaitIcon
		/// unsubscribe.
		/// </summary>
		protected override void Init()
		{
			base.Init();
			this._rosterList = new UIScrollList<RosterData>(this._menuVariables.RosterListContainer, this._menuVariables.MobileRendererPrefab, ManageRosterListView._kNumberOfVisibleItems, ManageRosterListView._kRosterListButtonDelta, false);
			this._rosterList.OnScrollListEvent += new UIScrollList<RosterData>.ScrollListEvent(this.OnScrollListEvent);
		}

		/// <summary>
		/// Adds one ButtonPrompt component per prompt to the variables object and passes them to
		/// the prompts manager, then sets a title for the mode. Back is always present. Save,
		/// Select and InitialRosterCheck add Select, and LoadDelete adds Load and Delete. None gets
		/// only Back and keeps the existing title.
		/// </summary>
		public void Preload()
		{
			List<ButtonPrompt> prompts;
			List<ButtonPrompt> buttonPrompts = new List<ButtonPrompt>();
			buttonPrompts.Add(this._menuVariables.gameObject.AddComponent<ButtonPrompt>().Init(PromptType.eB_Button, UILocalization.kPromptBack));
			prompts = buttonPrompts;
			if (this.CurrentScreenMode == ManageRosterListView.eScreenMode.Save || this.CurrentScreenMode == ManageRosterListView.eScreenMode.Select || this.CurrentScreenMode == ManageRosterListView.eScreenMode.InitialRosterCheck)
			{
				prompts.Add(this._menuVariables.gameObject.AddComponent<ButtonPrompt>().Init(PromptType.eA_Button, UILocalization.kPromptSelect));
			}
			else if (this.CurrentScreenMode == ManageRosterListView.eScreenMode.LoadDelete)
			{
				prompts.Add(this._menuVariables.gameObject.AddComponent<ButtonPrompt>().Init(PromptType.eA_Button, UILocalization.kPromptLoad));
				prompts.Add(this._menuVariables.gameObject.AddComponent<ButtonPrompt>().Init(PromptType.eX_Button, UILocalization.kPromptDelete));
			}
			if (this.CurrentScreenMode == ManageRosterListView.eScreenMode.Select || this.CurrentScreenMode == ManageRosterListView.eScreenMode.InitialRosterCheck)
			{
				this._menuVariables.ScreenTitle.text = UILocalization.kManageRosterListSelectTitle;
			}
			else if (this.CurrentScreenMode == ManageRosterListView.eScreenMode.LoadDelete)
			{
				this._menuVariables.ScreenTitle.text = UILocalization.kManageRosterListLoadDeleteTitle;
			}
			else if (this.CurrentScreenMode == ManageRosterListView.eScreenMode.Save)
			{
				this._menuVariables.ScreenTitle.text = UILocalization.kManageRosterListSaveTitle;
			}
			ManagerSingleton<PromptsManager>.Instance.Set(prompts, true, null);
		}

		/// <summary>
		/// Row positions must be fixed before the reload callback builds rows from them.
		/// </summary>
		public void PopulateScreen()
		{
			this.SetupListIndexes();
			this.ReloadUserRosterList();
		}

		/// <summary>
		/// Rebuilds rows and navigation after each reload or delete. Focus starts on the row whose
		/// name matches the active roster, or on row 0 when none matches, for instance when no
		/// active name is stored and row 0 is the default row. Row positions from SetupListIndexes
		/// are reused, not recomputed.
		/// </summary>
		public void LoadRosterListData()
		{
			this._index = 0;
			this.CreateRosterNameList();
			this._rosterList.ReleaseData();
			this._rosterList.SetData(this._rosterData);
			for (int i = 0; i < this._rosterData.Count; i++)
			{
				if (this._rosterData[i].RosterName == ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.ActiveRosterName)
				{
					this._index = i;
					break;
				}
			}
			this.CheckIsRosterDeletable();
			ManagerSingleton<GlobalData>.Instance.GameSetup.DefaultToDownloadRoster = false;
			// Each renderer becomes its own one-item row, so up and down move between roster
			// entries and navigation does not wrap past the ends.
			this._rosterNav = new List<List<GameObject>>();
			foreach (UIRenderer<RosterData> current in this._rosterList.Renderers)
			{
				List<List<GameObject>> rosterNav = this._rosterNav;
				List<GameObject> navRow = new List<GameObject>();
				navRow.Add(current.gameObject);
				rosterNav.Add(navRow);
			}
			UIScreenViewMgr.Instance.FocusController.SetFocusGroup(this._rosterNav, this.PrimaryDevice, UINavigation.eLoopType.None, UISound.SoundEvent.eGeneric, true, false);
			UIScreenViewMgr.Instance.FocusController.SetFocus(this._rosterNav[this._index][0], this.PrimaryDevice, true, false);
			// Input is re-enabled last, after the data and focus are in place.
			this.DeactivateWaitIcon();
		}

		/// <summary>
		/// Ignores a null or empty selection. Shows the save icon while deleting, and on completion
		/// reloads the rows through LoadRosterListData, which also restores input.
		/// </summary>
		public void DeleteSelectedRoster()
		{
			if (this.SelectedRoster != null && this.SelectedRoster.Length > 0)
			{
				this.ActivateWaitIcon(ManageRosterListView.eWaitIconType.Save);
				ManagerSingleton<GlobalData>.Instance.Session.MainUser.DeleteRoster(this.SelectedRoster, new Action(this.LoadRosterListData));
			}
		}

		/// <summary>
		/// Only ItemFocused from the primary device matters. Its payload is the focused row index,
		/// which updates _index and the Delete prompt.
		/// </summary>
		protected void OnScrollListEvent(eScrollListEvents scrollListEvent, UIScrollList<RosterData> scrollList, Device device, object obj)
		{
			if (device == this.PrimaryDevice)
			{
				eScrollListEvents eScrollListEvents = scrollListEvent;
				if (eScrollListEvents != eScrollListEvents.ItemFocused)
				{
					return;
				}
				this._index = (int)obj;
				this.CheckIsRosterDeletable();
			}
		}

		/// <summary>
		/// Delete is usable unless the focused row is the default or downloaded row. In Save mode
		/// both positions are -1, so any row at 0 or above enables it.
		/// </summary>
		public void CheckIsRosterDeletable()
		{
			bool canDeleteRoster = this._index != this.GetIndexPosForType(ManageRosterListView.eRosterGroupType.DefaultRoster) && this._index != this.GetIndexPosForType(ManageRosterListView.eRosterGroupType.DownloadedRoster);
			ManagerSingleton<PromptsManager>.Instance.SetPromptUsable(PromptType.eX_Button, canDeleteRoster);
		}

		private void DefaultRosterIsLoaded()
		{
			ManagerSingleton<GlobalData>.Instance.Session.MainUser.Options.RosterType = eRosterType.Original;
			this.PostRosterLoaded();
		}

		private void SelectedRosterIsLoaded()
		{
			ManagerSingleton<GlobalData>.Instance.Session.MainUser.Options.RosterType = eRosterType.Current;
			this.PostRosterLoaded();
		}

		/// <summary>
		/// Shared tail of both load callbacks: it adopts the loaded roster as the team list,
		/// reports the selection and restores input.
		/// </summary>
		private void PostRosterLoaded()
		{
			ManagerSingleton<SimulationDataManager>.Instance.SetLoadedRosterAsTeamList();
			DispatchEvent(UIEventID.eItemSelection);
			DeactivateWaitIcon();
		}

		/// <summary>
		/// Runs synchronously. It clears the active name so the default row shows as active on the
		/// next list build, loads the default roster and switches to the original team list.
		/// </summary>
		public void ResetRosterToDefault()
		{
			ManagerSingleton<GlobalData>.Instance.Session.MainUser.Options.RosterType = eRosterType.Original;
			ManagerSingleton<GlobalData>.Instance.Session.MainUser.SetActiveRosterName(null);
			ManagerSingleton<GlobalData>.Instance.Session.MainUser.LoadDefaultRoster();
			ManagerSingleton<SimulationDataManager>.Instance.SetOriginalTeamList();
		}

		/// <summary>
		/// Stores the downloaded-roster label as the active name, which CreateRosterNameList later
		/// compares against to mark that row active.
		/// </summary>
		public void SetRostersToDownloadedRoster()
		{
			ManagerSingleton<SimulationDataManager>.Instance.SetUpdatedTeamList();
			ManagerSingleton<SimulationDataManager>.Instance.UpdateUpdatedTeamList();
			ManagerSingleton<GlobalData>.Instance.Session.MainUser.SetActiveRosterName(UILocalization.kDownloadedRosterName);
			ManagerSingleton<GlobalData>.Instance.Session.MainUser.LoadCurrentRoster();
			ManagerSingleton<GlobalData>.Instance.Session.MainUser.Options.RosterType = eRosterType.Current;
		}

		/// <summary>
		/// When the intro finishes, focus is turned on, matching Show. When the outro finishes,
		/// this handler removes itself, so a later Show must subscribe again. It then either
		/// finishes hiding or, in InitialRosterCheck, plays the pull-back camera without hiding.
		/// </summary>
		private void OnAnimationFinished(ManageRosterListVariables.eManageRostersListTransitions clip)
		{
			if (clip == ManageRosterListVariables.eManageRostersListTransitions.Intro)
			{
				UIScreenViewMgr.Instance.FocusController.Activate();
			}
			else if (clip == ManageRosterListVariables.eManageRostersListTransitions.Outro)
			{
				this._menuVariables.OnAnimationFinished -= new Action<ManageRosterListVariables.eManageRostersListTransitions>(this.OnAnimationFinished);
				if (this.CurrentScreenMode == ManageRosterListView.eScreenMode.InitialRosterCheck)
				{
					ManagerSingleton<FrontEndSceneManager>.Instance.PlayPullBackCamera();
					return;
				}
				base.Hide();
				base.OnLeft();
			}
		}

		/// <summary>
		/// Handles button releases from the primary device. SelectedRoster is refreshed from the
		/// focused row first, or set to null when _index is out of range, so every branch below
		/// sees the current row.
		/// </summary>
		private void OnGenericInput(UIFocusController.GenericInputs input, bool isDown, Device device)
		{
			if (device == this.PrimaryDevice && !isDown)
			{
				if (this._rosterData != null && this._index >= 0 && this._index < this._rosterData.Count && this._rosterData[this._index] != null)
				{
					this.SelectedRoster = this._rosterData[this._index].RosterName;
				}
				else
				{
					this.SelectedRoster = null;
				}
				bool inputHandled = false;
				switch (input)
				{
				// Acts on the focused row according to the mode. With Default at row 0, Downloaded
				// at row 1 and user rosters from row 2, a release on row 3 starts an asynchronous
				// load of the user roster in that row.
				case UIFocusController.GenericInputs.InputsCountStart:
					if (this.CurrentScreenMode == ManageRosterListView.eScreenMode.LoadDelete || this.CurrentScreenMode == ManageRosterListView.eScreenMode.InitialRosterCheck)
					{
						if (this._index == this.GetIndexPosForType(ManageRosterListView.eRosterGroupType.DefaultRoster))
						{
							inputHandled = true;
							this.ResetRosterToDefault();
							DispatchEvent(UIEventID.eItemSelection);
						}
						else if (RosterUtils.HasDownloadableRoster && this._index == this.GetIndexPosForType(ManageRosterListView.eRosterGroupType.DownloadedRoster))
						{
							inputHandled = true;
							this.SetRostersToDownloadedRoster();
							DispatchEvent(UIEventID.eItemSelection);
						}
						else if (this._index >= this.GetIndexPosForType(ManageRosterListView.eRosterGroupType.UserRosters))
						{
							this.ActivateWaitIcon(ManageRosterListView.eWaitIconType.Load);
							inputHandled = true;
							ManagerSingleton<GlobalData>.Instance.Session.MainUser.SetActiveRosterName(this.SelectedRoster);
							ManagerSingleton<GlobalData>.Instance.Session.MainUser.LoadRoster(this.SelectedRoster, new Action(this.SelectedRosterIsLoaded));
						}
						// Game progress is saved in every case of this branch, straight after a
						// user roster load is started rather than after it completes.
						ManagerSingleton<GlobalData>.Instance.Session.MainUser.SaveGameProgressData();
					}
					else if (this.CurrentScreenMode == ManageRosterListView.eScreenMode.Select)
					{
						// Captured so the stored active name can be put back straight after the
						// branch, including after the null that ResetRosterToDefault sets.
						string activeRosterName = ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.ActiveRosterName;
						if (this._index == this.GetIndexPosForType(ManageRosterListView.eRosterGroupType.DefaultRoster))
						{
							this.ActivateWaitIcon(ManageRosterListView.eWaitIconType.Load);
							inputHandled = true;
							this.ResetRosterToDefault();
							this.DefaultRosterIsLoaded();
						}
						else if (RosterUtils.HasDownloadableRoster && this._index == this.GetIndexPosForType(ManageRosterListView.eRosterGroupType.DownloadedRoster))
						{
							this.ActivateWaitIcon(ManageRosterListView.eWaitIconType.Load);
							inputHandled = true;
							this.SetRostersToDownloadedRoster();
							DispatchEvent(UIEventID.eItemSelection);
						}
						else if (this._index >= this.GetIndexPosForType(ManageRosterListView.eRosterGroupType.UserRosters))
						{
							this.ActivateWaitIcon(ManageRosterListView.eWaitIconType.Load);
							inputHandled = true;
							ManagerSingleton<GlobalData>.Instance.Session.MainUser.SetActiveRosterName(this.SelectedRoster);
							ManagerSingleton<GlobalData>.Instance.Session.MainUser.LoadRoster(this.SelectedRoster, new Action(this.SelectedRosterIsLoaded));
						}
						ManagerSingleton<GlobalData>.Instance.Session.MainUser.SetActiveRosterName(activeRosterName);
					}
					else if (this.CurrentScreenMode == ManageRosterListView.eScreenMode.Save)
					{
						if (this._index == this.GetIndexPosForType(ManageRosterListView.eRosterGroupType.CreateNewRoster))
						{
							inputHandled = true;
							// A generated unique name becomes SelectedRoster, so the create-new
							// flow has a name to save under.
							this.SelectedRoster = ManagerSingleton<GlobalData>.Instance.Session.MainUser.GetUniqueRosterName();
							DispatchEvent(UIEventID.eManageRosterListCreateNew);
						}
						else if (this._index >= this.GetIndexPosForType(ManageRosterListView.eRosterGroupType.UserRosters))
						{
							inputHandled = true;
							// SelectedRoster already holds the focused user roster's name, set at
							// the start of this method.
							DispatchEvent(UIEventID.eManageRosterListOverwriteRoster);
						}
					}
					// The select sound plays on every release of this input, whether or not a row
					// was acted on.
					UISound.Play(UISound.SoundType.eSelect, UISound.SoundEvent.eGeneric, true);
					return;
				// Only LoadDelete responds. Rows at or past the first user roster dispatch a
				// delete event and play the select sound. Rows before it, the default and
				// downloaded ones, play the error sound.
				case UIFocusController.GenericInputs.Action1:
					if (this.CurrentScreenMode == ManageRosterListView.eScreenMode.LoadDelete)
					{
						if (this._index >= this._rosterTypeIndexPosition[3])
						{
							if (this._index == this.GetIndexPosForType(ManageRosterListView.eRosterGroupType.DefaultRoster))
							{
								inputHandled = true;
								DispatchEvent(UIEventID.eManageRosterListDeleteDefaultRoster);
							}
							else if (this._index == this.GetIndexPosForType(ManageRosterListView.eRosterGroupType.DownloadedRoster))
							{
								inputHandled = true;
								DispatchEvent(UIEventID.eManageRosterListDeleteDownloadedRoster);
							}
							else if (this._index >= this.GetIndexPosForType(ManageRosterListView.eRosterGroupType.UserRosters))
							{
								inputHandled = true;
								DispatchEvent(UIEventID.eManageRosterListDeleteRoster);
							}
							UISound.Play(UISound.SoundType.eSelect, UISound.SoundEvent.eGeneric, true);
						}
						else
						{
							UISound.Play(UISound.SoundType.eError, UISound.SoundEvent.eGeneric, true);
						}
					}
					break;
				// All other inputs are ignored.
				default:
					return;
				}
			}
		}
	}
}
