using System.Collections.Generic;
using UnityEngine;
using GameFramework;

namespace Game
{
	/// <summary>
	/// First-run screen where the player picks the classic (buttons) or the touch control scheme.
	/// The choice is reported as eClassicInput or eTouchInput with the choosing device as a boxed
	/// int, which MobileChooseControlsComponent saves before moving on.
	/// </summary>
	public class MobileChooseControlsView : UIScreenView
	{
		private GameObject _classicButton;
		private GameObject _touchButton;

		public MobileChooseControlsView(UIScreenID uiScreenId, Object prefab, GameObject destObj) : base(uiScreenId, prefab, destObj)
		{
		}

		public override void Show()
		{
			base.Show();

			UIEventDeviceListener.Get(_classicButton).onItemPressed += OnButtonPressed;
			UIEventDeviceListener.Get(_touchButton).onItemPressed += OnButtonPressed;

			List<List<GameObject>> nav = new List<List<GameObject>>() { new List<GameObject>() { _classicButton, _touchButton } };
			UIScreenViewMgr.Instance.FocusController.SetFocusGroup(nav, PrimaryDevice, UINavigation.eLoopType.Horizontal, UISound.SoundEvent.eGeneric);
			UIScreenViewMgr.Instance.FocusController.SetFocus(_classicButton, PrimaryDevice);
			UIScreenViewMgr.Instance.FocusController.Activate();

			OnEntered();
		}

		public override void Hide()
		{
			UIEventDeviceListener.Get(_classicButton).onItemPressed -= OnButtonPressed;
			UIEventDeviceListener.Get(_touchButton).onItemPressed -= OnButtonPressed;

			UIScreenViewMgr.Instance.FocusController.SetFocus(null, PrimaryDevice, true, false);
			UIScreenViewMgr.Instance.FocusController.ResetFocusGroup(PrimaryDevice);

			base.Hide();
			OnLeft();
		}

		private void OnButtonPressed(GameObject go, Device device)
		{
			DispatchEvent(go == _classicButton ? UIEventID.eClassicInput : UIEventID.eTouchInput, (int)device);
			PlaySoundEvent(UISound.SoundType.eSelect);
		}

		/// <summary>
		/// The prefab holds the two choices as children named "ClassicButton" and "TouchButton".
		/// </summary>
		protected override void ResolveAssets()
		{
			_classicButton = uiObject.transform.FindChild("ClassicButton").gameObject;
			_touchButton = uiObject.transform.FindChild("TouchButton").gameObject;
		}
	}
}
