/*
 * Runs the front-end main menu screen. It builds a vertical scroll list of buttons from
 * CommonButtonData, gives the unlocked ones to the focus controller, and routes selections to
 * OnItemSelected. Showing and hiding are tied to animations. The 2D intro starts from
 * SetMainMenuDB or when the 3D stadium's doors open, and its finish event enables the buttons and
 * input. Hide starts the outro, and base.Hide and OnLeft only run once the outro reports finished.
 * Input is accepted only from the session main user's device. SetMainMenuDB must run before focus
 * or scroll handling, since it creates _scrollList and _mainMenuNav.
 */
using UnityEngine;

using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Game
{
	public class XblaMainMenuView : UIScreenView
	{
		public XblaMainMenuView(UIScreenID uiScreenId, UnityEngine.Object prefab, GameObject destObj) : base(uiScreenId, prefab, destObj) { }

		/// <summary>
		/// Alpha given to locked buttons in SetMainMenuDB; locked buttons are also left out of
		/// navigation and _mainMenuInfos.
		/// </summary>
		protected const float kLockedAlpha = 0.3f;
		/// <summary>
		/// The focus save and clear loops cover devices from UnityInputDevice1 whose enum value is
		/// below this.
		/// </summary>
		private const int kMaxInputDevices = 4;

		protected XblaMainMenuVariables _menuVariables;
		/// <summary>
		/// Maps each unlocked button's GameObject to its data; locked buttons have no entry.
		/// </summary>
		protected Dictionary<GameObject, CommonButtonData> _mainMenuInfos;
		protected UIScrollList<CommonButtonData> _scrollList;
		/// <summary>
		/// Navigation grid for the focus controller, with one single-element row per unlocked
		/// button, so movement is purely vertical.
		/// </summary>
		protected List<List<GameObject>> _mainMenuNav;
		/// <summary>
		/// Offset between consecutive button renderers in the scroll list: each sits 98 units below
		/// the previous one.
		/// </summary>
		protected readonly Vector3 kButtonDelta = new Vector3(0.0f, -98.0f, 0.0f);
		public bool OptionsIsOpen = false;
		private bool _transitionToControllerScreen;
		private bool _transitionToResizeScreen;

		public bool TransitionToControllerScreen
		{
			get
			{
				return _transitionToControllerScreen;
			}
		}

		public bool TransitionToResizeScreen
		{
			get
			{
				return _transitionToResizeScreen;
			}
		}

		public int FocusedButton { get; private set; }

		/// <summary>
		/// The getter reads the session's main user on every access; the setter stores nothing.
		/// </summary>
		public override GameFramework.Device PrimaryDevice
		{
			get
			{
				return ManagerSingleton<GlobalData>.Instance.Session.MainUser.Device;
			}
			set
			{

			}
		}

		/// <summary>
		/// Show subscribes to 3D-scene animation events and this screen's UI events, and Hide
		/// unsubscribes both, so Show and Hide must stay paired or the handlers will be added
		/// twice.
		/// </summary>
		public override void Show()
		{
			OptionsIsOpen = false;

			base.Show();
			SetCommonBackgroundVisibility(false);

			ManagerSingleton<FrontEndSceneManager>.Instance.On3dSceneAnimationFinished += On3dSceneAnimationFinished;
			UIScreenFactory.XblaMainMenuViewInstance.OnUIScreenViewEvent += OnUICallback;

			OnEntered();
		}

		/// <summary>
		/// Input listeners, focus and prompts are torn down at once, but the screen stays up. Only
		/// the Outro finish callback calls base.Hide and OnLeft. If PlayScreenAnimation finds no
		/// animator, no Outro finish arrives.
		/// </summary>
		public override void Hide()
		{
			RemoveInputGenericListener();
			RemoveInputBackListener();

			UIScreenViewMgr.Instance.FocusController.Deactivate();
			ResetFocus();
			ManagerSingleton<FrontEndSceneManager>.Instance.On3dSceneAnimationFinished -= On3dSceneAnimationFinished;
			UIScreenFactory.XblaMainMenuViewInstance.OnUIScreenViewEvent -= OnUICallback;
			ManagerSingleton<PromptsManager>.Instance.Clear();

			PlayScreenAnimation(XblaMainMenuVariables.eAnimationControllerType.XBLAMainMenu2D, XblaMainMenuVariables.eAnimationList.Outro);
		}

		/// <summary>
		/// Coroutine that starts buttonAnim on each renderer in turn, waiting delay seconds after
		/// each one. It then polls every frame until no renderer reports IsAnimating, and plays the
		/// given screen animation. For example, 5 buttons with a delay of 0.1 take 0.5 s before the
		/// polling begins.
		/// </summary>
		private IEnumerator PlayButtonAnimation(UICommonRenderer.eButtonSwipeAnimations buttonAnim, XblaMainMenuVariables.eAnimationControllerType controllerType, XblaMainMenuVariables.eAnimationList animationType, float delay)
		{
			bool isAButtonAnimating = false;

			// play first animation
			for (int i = 0; i < _scrollList.Renderers.Count; i++)
			{
				UICommonRenderer renderer = _scrollList.Renderers[i].GetComponent<UICommonRenderer>();
				if (renderer != null)
				{
					renderer.PlayAnimation(buttonAnim);
				}

				yield return new WaitForSeconds(delay);
			}

			// check all the animations have finished
			while (true)
			{
				isAButtonAnimating = false;

				for (int i = 0; i < _scrollList.Renderers.Count; i++)
				{
					UICommonRenderer renderer = _scrollList.Renderers[i].GetComponent<UICommonRenderer>();
					if (renderer.IsAnimating)
					{
						isAButtonAnimating = true;
					}
				}

				if (isAButtonAnimating == false)
				{
					PlayScreenAnimation(controllerType, animationType);

					yield break;
				}

				yield return null;
			}
		}

		/// <summary>
		/// Other devices and key releases are ignored; a press on the primary device calls
		/// OnBackSelected with null.
		/// </summary>
		protected void OnBackInput(bool isDown, GameFramework.Device device)
		{
			if (device != PrimaryDevice)
			{
				return;
			}

			if (isDown)
			{
				OnBackSelected(null);
			}
		}

		/// <summary>
		/// Events are dropped while a video plays or the session is not ready. On eScreenFocused,
		/// focus moves to the main menu only if the primary device has none, so existing focus is
		/// kept.
		/// </summary>
		private void OnUICallback(UIEventID eventId, object obj)
		{
			if (ManagerSingleton<GlobalData>.Instance.IsVideoPlaying || ManagerSingleton<GlobalData>.Instance.Session.IsReady == false)
			{
				return;
			}

			switch (eventId)
			{
				case UIEventID.eScreenFocused:
					if (UIScreenViewMgr.Instance.FocusController.GetFocus(PrimaryDevice) == null)
					{
						FocusMainMenu(0);
					}
					break;
			}
		}

		/// <summary>
		/// The enums are used as ints: controllerType picks the animator and animationType is the
		/// value handed to PlayAnimation (Intro2 becomes 20). Nothing plays if the array is
		/// missing, too short, or the slot is null.
		/// </summary>
		private void PlayScreenAnimation(XblaMainMenuVariables.eAnimationControllerType controllerType, XblaMainMenuVariables.eAnimationList animationType)
		{
			int controllerIndex = (int)controllerType;
			int animationOrder = (int)animationType;

			if (_menuVariables.AnimationController != null &&
				_menuVariables.AnimationController.Length > controllerIndex &&
				_menuVariables.AnimationController[controllerIndex] != null)
			{
				PlayAnimation(_menuVariables.AnimationController[controllerIndex], animationOrder);
			}
		}

		/// <summary>
		/// Intro's finish enables the buttons, adds the input listeners and activates focus. Intro2
		/// only re-enables the buttons and leaves the listeners alone. Outro completes the hide
		/// begun in Hide.
		/// </summary>
		private void OnAnimationFinished(XblaMainMenuVariables.eAnimationList clip)
		{
			switch (clip)
			{
				case XblaMainMenuVariables.eAnimationList.Intro:
					EnableButtons(true);

					AddInputGenericListener(new UIFocusController.InputGenericReceived(OnGenericInput));
					AddInputBackListener(new UIFocusController.InputBackReceived(OnBackInput));
					UIScreenViewMgr.Instance.FocusController.Activate();
					if (UIScreenViewMgr.Instance.FocusController.GetFocus(PrimaryDevice) == null)
					{
						FocusMainMenu(0);
					}
					break;
				case XblaMainMenuVariables.eAnimationList.Outro:
					// Matches the subscription made in FocusMainMenu.
					_scrollList.OnScrollListEvent -= OnScrollListEvent;
					base.Hide();
					OnLeft();
					break;
				case XblaMainMenuVariables.eAnimationList.Intro2:
					EnableButtons(true);
					break;
			}
		}

		/// <summary>
		/// The stadium's own intro ending is forwarded as eStadiumIntroFinished, and the end of
		/// DoorsOpen starts the 2D menu intro.
		/// </summary>
		private void On3dSceneAnimationFinished(FrontEndSceneManager.eAnimationList clip)
		{
			switch (clip)
			{
				case FrontEndSceneManager.eAnimationList.Intro:
					DispatchEvent(UIEventID.eStadiumIntroFinished, this);
					break;
				case FrontEndSceneManager.eAnimationList.DoorsOpen:
					PlayScreenAnimation(XblaMainMenuVariables.eAnimationControllerType.XBLAMainMenu2D, XblaMainMenuVariables.eAnimationList.Intro);
					break;
			}
		}

		/// <summary>
		/// Detaches the onItemPressed handler from every mapped button before dropping the map,
		/// then clears the navigation grid.
		/// </summary>
		protected override void Reset()
		{
			base.Reset();

			if (_mainMenuInfos != null)
			{
				foreach (GameObject button in _mainMenuInfos.Keys)
				{
					UIEventDeviceListener.Get(button).onItemPressed -= OnMainMenuSelect;
				}

				_mainMenuInfos = null;
			}

			_mainMenuNav = null;
		}

		/// <summary>
		/// Only the main user updates the gamer tag; a null profile name shows the literal text
		/// NullProfile.
		/// </summary>
		private void OnNewAddUser(User user, bool isMainUser)
		{
			if (isMainUser)
			{
				if (user.Profile.Name != null)
				{
					_menuVariables.GamerTag.text = user.Profile.Name;
				}
				else
				{
					_menuVariables.GamerTag.text = "NullProfile";
				}
			}
		}

		/// <summary>
		/// Caches the variables component and subscribes to its animation events, which Destroy
		/// releases. If the component is absent, GetComponent returns null and the subscription
		/// throws.
		/// </summary>
		protected override void ResolveAssets()
		{
			_menuVariables = uiObject.GetComponent<XblaMainMenuVariables>();
			_menuVariables.OnAnimationFinished += OnAnimationFinished;

			Transform frontPanel = uiObject.transform.FindChild("XblaMainMenuFrontPanel");

			// Initial setting of the API prompts
			SetPrompts();

			// Frontend Camera/Lighting manager
			GameObject frontEndStadium = GameObject.FindGameObjectWithTag("MainMenusStadium");
		}

		public void SetPrompts()
		{
			List<ButtonPrompt> prompts = new List<ButtonPrompt>();

			ManagerSingleton<PromptsManager>.Instance.Set(prompts, true);
		}

		/// <summary>
		/// Looks up source in _mainMenuInfos, whose only keys are unlocked buttons, so an unmapped
		/// source throws KeyNotFoundException.
		/// </summary>
		protected void OnMainMenuSelect(GameObject source, GameFramework.Device device)
		{
			if (device != PrimaryDevice)
			{
				return;
			}

			OnItemSelected(_mainMenuInfos[source], device, _mainMenuInfos[source].IsLocked, true);
		}

		protected void OnGenericInput(UIFocusController.GenericInputs input, bool isDown, GameFramework.Device device)
		{
			if (OptionsIsOpen)
			{
				return;
			}
		}

		/// <summary>
		/// Reset runs first so button handlers are removed while the map still exists. The
		/// animation subscription from ResolveAssets is then released before the reference is
		/// dropped.
		/// </summary>
		public override void Destroy()
		{
			Reset();
			_menuVariables.OnAnimationFinished -= OnAnimationFinished;
			_menuVariables = null;
			base.Destroy();
		}

		/// <summary>
		/// Only sets the flag, which is read through TransitionToControllerScreen and never cleared
		/// in this class.
		/// </summary>
		public void PrepForTransitionToControllerScreen()
		{
			_transitionToControllerScreen = true;
		}

		public void PrepForTransitionToResizeScreen()
		{
			_transitionToResizeScreen = true;
		}

		/// <summary>
		/// Rebuilds the list, map and grid from scratch, with renderer i showing data entry i.
		/// Locked entries are dimmed and left out of both the grid and the map; each unlocked entry
		/// gets its own row. For example, data [A, B locked, C] gives the grid [[A], [C]] and dims
		/// B to 0.3.
		/// </summary>
		public void SetMainMenuDB(List<CommonButtonData> mainMenuData, bool playIntroAnim = true)
		{

			_mainMenuNav = new List<List<GameObject>>() { new List<GameObject>() };

			_mainMenuInfos = new Dictionary<GameObject, CommonButtonData>();

			_scrollList = new UIScrollList<CommonButtonData>(_menuVariables.XBLAMainMenuContainer, _menuVariables.XBLAMainMenuRenderer, mainMenuData.Count, kButtonDelta, false);
			if (mainMenuData.Count > 0)
			{
				_scrollList.SetData(mainMenuData);
			}
			_mainMenuNav = new List<List<GameObject>>();
			for (int i = 0; i < mainMenuData.Count; ++i)
			{
				if (mainMenuData[i].IsLocked)
				{
					_scrollList.Renderers[i].GetComponent<UIObjectAlpha>().Alpha = kLockedAlpha;
				}
				else
				{
					_mainMenuNav.Add(new List<GameObject>() { _scrollList.Renderers[i].gameObject });
					_mainMenuInfos.Add(_scrollList.Renderers[i].gameObject, mainMenuData[i]);
				}
			}

			if (mainMenuData.Count > 0)
			{
				UIScreenViewMgr.Instance.FocusController.SetFocusGroup(_mainMenuNav, PrimaryDevice, UINavigation.eLoopType.Vertical, UISound.SoundEvent.eGeneric, true, false);
			}

			// this is the main way we could screw up the intro animation
			if (ManagerSingleton<FrontEndSceneManager>.Instance.GetCurrentAnimatorState(FrontEndSceneManager.eAnimationControllerType.Stadium) == FrontEndSceneManager.eAnimationList.InitState ||
				ManagerSingleton<FrontEndSceneManager>.Instance.GetCurrentAnimatorState(FrontEndSceneManager.eAnimationControllerType.Stadium) == FrontEndSceneManager.eAnimationList.DoorsOpen)
			{
				// Inside InitState or DoorsOpen the buttons stay disabled until the Intro or
				// Intro2 finish re-enables them. With playIntroAnim false, Intro2 does not add the
				// input listeners. Outside those states nothing starts here, and a later DoorsOpen
				// finish plays Intro.
				EnableButtons(false);

				if (playIntroAnim)
				{
					PlayScreenAnimation(XblaMainMenuVariables.eAnimationControllerType.XBLAMainMenu2D, XblaMainMenuVariables.eAnimationList.Intro);
				}
				else
				{
					PlayScreenAnimation(XblaMainMenuVariables.eAnimationControllerType.XBLAMainMenu2D, XblaMainMenuVariables.eAnimationList.Intro2);
				}
			}
		}

		/// <summary>
		/// Reinstalls the grid for the primary device and reattaches the scroll handler;
		/// SetMainMenuDB must have created both first.
		/// </summary>
		public void FocusMainMenu(int selectedIndex)
		{
			UIScreenViewMgr.Instance.FocusController.SetFocusGroup(_mainMenuNav, PrimaryDevice, UINavigation.eLoopType.Vertical, UISound.SoundEvent.eGeneric, true, false);

			// Removing first keeps a single handler however often focus is restored.
			_scrollList.OnScrollListEvent -= OnScrollListEvent;
			_scrollList.OnScrollListEvent += OnScrollListEvent;
		}

		/// <summary>
		/// Saves the current focus data for each device that has any; a device without focus keeps
		/// whatever was stored earlier. HasFocus is cleared even when there is no focus controller.
		/// </summary>
		protected override void SuspendFocus()
		{
			if (UIConfig.HasUIFocusController)
			{
				for (GameFramework.Device device = GameFramework.Device.UnityInputDevice1; (int)device < kMaxInputDevices; ++device)
				{
					FocusData focus = UIScreenViewMgr.Instance.FocusController.GetCurrentFocusData(device);
					if (focus != null)
						_suspendedFocusData[device] = focus;
				}
			}
			HasFocus = false;
		}

		/// <summary>
		/// Keeps each saved FocusData entry but nulls its Focus.
		/// </summary>
		public override void Unfocus()
		{
			base.Unfocus();

			for (GameFramework.Device device = GameFramework.Device.UnityInputDevice1; (int)device < kMaxInputDevices; ++device)
			{
				if (_suspendedFocusData[device] != null)
					_suspendedFocusData[device].Focus = null;
			}
		}

		protected override void ResumeFocus()
		{
			base.ResumeFocus();

			OptionsIsOpen = false;
		}

		/// <summary>
		/// Clears all focus and device mapping, then installs the grid for PrimaryDevice.
		/// </summary>
		public void SetPrimaryDevice(GameFramework.Device primaryDevice)
		{
			PrimaryDevice = primaryDevice;
			ResetFocus();
			UIScreenViewMgr.Instance.FocusController.SetFocusGroup(_mainMenuNav, PrimaryDevice, UINavigation.eLoopType.Vertical, UISound.SoundEvent.eGeneric, true, false);
		}

		/// <summary>
		/// Clears focus, then the device mapping, then the focus group of UnityInputDevice1 only.
		/// </summary>
		private void ResetFocus()
		{
			UIScreenViewMgr.Instance.FocusController.UnsetFocus();
			UIScreenViewMgr.Instance.FocusController.ResetDevicesMapping();
			UIScreenViewMgr.Instance.FocusController.ResetFocusGroup(GameFramework.Device.UnityInputDevice1);
		}

		/// <summary>
		/// While options are open, only ItemSelected gets through, and it closes the options first;
		/// other events are dropped. obj is the item's index in scrollList.Data. A selection finds
		/// its button by matching the data against the values in _mainMenuInfos, so the selected
		/// entry must be an unlocked one.
		/// </summary>
		protected void OnScrollListEvent(eScrollListEvents scrollListEvent, UIScrollList<CommonButtonData> scrollList, GameFramework.Device device, object obj)
		{
			if (OptionsIsOpen)
			{
				if (scrollListEvent == eScrollListEvents.ItemSelected)
				{
					OptionsIsOpen = false;
				}
				else
				{
					return;
				}
			}

			if (scrollListEvent == eScrollListEvents.ItemSelected)
			{
				CommonButtonData buttonData = scrollList.Data[(int)obj];
				GameObject obtainedGameObject = _mainMenuInfos.Where(x => x.Value == buttonData).FirstOrDefault().Key;
				OnItemSelected(_mainMenuInfos[obtainedGameObject], device, _mainMenuInfos[obtainedGameObject].IsLocked, true);
			}
			else if (scrollListEvent == eScrollListEvents.ItemFocused)
			{
				// Records the focused item's Uid, which is exposed as FocusedButton.
				FocusedButton = scrollList.Data[(int)obj].Uid;
			}
		}

		/// <summary>
		/// Does nothing before SetMainMenuDB. It sets every UIButton on every renderer, locked ones
		/// included, to enabled and Normal or to disabled and Disabled, and refreshes the color
		/// immediately.
		/// </summary>
		private void EnableButtons(bool enable)
		{
			if (_scrollList == null)
			{
				return;
			}

			int count = _scrollList.Renderers.Count;
			for (int i = 0; i < count; ++i)
			{
				UIButton[] buttons = _scrollList.Renderers[i].GetComponents<UIButton>();
				foreach (UIButton button in buttons)
				{
					button.isEnabled = enable;
					button.SetState((enable) ? UIButtonColor.State.Normal : UIButtonColor.State.Disabled, true);
					button.UpdateColor(true);
				}
			}
		}
	}
}
