using UnityEngine;

namespace Game
{
	/// <summary>
	/// Per-object relay of the focus controller's focus, unfocus, press and release events: each
	/// delegate fires only for the object this component sits on, with the device that acted.
	/// Get adds the component on first use, like NGUI's UIEventListener.
	/// </summary>
	public class UIEventDeviceListener : MonoBehaviour
	{
		public delegate void DeviceDelegate(GameObject go, GameFramework.Device device);

		public DeviceDelegate onItemFocused;
		public DeviceDelegate onItemUnfocused;
		public DeviceDelegate onItemPressed;
		public DeviceDelegate onItemReleased;

		private GameObject _owner;
		private UIFocusController _focusController;

		/// <summary>
		/// Returns the object's listener, adding it when missing. The listener starts relaying at
		/// once, even while the object is inactive.
		/// </summary>
		public static UIEventDeviceListener Get(GameObject go)
		{
			UIEventDeviceListener listener = go.GetComponent<UIEventDeviceListener>();
			if (listener == null)
			{
				listener = go.AddComponent<UIEventDeviceListener>();
			}
			listener.Subscribe(go);
			return listener;
		}

		private void Subscribe(GameObject go)
		{
			if (_focusController != null)
			{
				return;
			}

			_owner = go;
			if (UIScreenViewMgr.Instance != null && UIScreenViewMgr.Instance.FocusController != null)
			{
				_focusController = UIScreenViewMgr.Instance.FocusController;
				_focusController.OnFocusEvent += OnFocusEvent;
				_focusController.OnUnfocusEvent += OnUnfocusEvent;
				_focusController.OnPressEvent += OnPressEvent;
				_focusController.OnReleaseEvent += OnReleaseEvent;
			}
		}

		private void Unsubscribe()
		{
			if (_focusController != null)
			{
				_focusController.OnFocusEvent -= OnFocusEvent;
				_focusController.OnUnfocusEvent -= OnUnfocusEvent;
				_focusController.OnPressEvent -= OnPressEvent;
				_focusController.OnReleaseEvent -= OnReleaseEvent;
				_focusController = null;
			}
		}

		/// <summary>
		/// False once this component has been destroyed; the relay then detaches itself.
		/// </summary>
		private bool IsAlive()
		{
			if (this == null)
			{
				Unsubscribe();
				return false;
			}
			return true;
		}

		private void OnFocusEvent(GameObject go, GameFramework.Device device)
		{
			if (go == _owner && IsAlive() && onItemFocused != null)
			{
				onItemFocused(go, device);
			}
		}

		private void OnUnfocusEvent(GameObject go, GameFramework.Device device)
		{
			if (go == _owner && IsAlive() && onItemUnfocused != null)
			{
				onItemUnfocused(go, device);
			}
		}

		private void OnPressEvent(GameObject go, GameFramework.Device device)
		{
			if (go == _owner && IsAlive() && onItemPressed != null)
			{
				onItemPressed(go, device);
			}
		}

		private void OnReleaseEvent(GameObject go, GameFramework.Device device)
		{
			if (go == _owner && IsAlive() && onItemReleased != null)
			{
				onItemReleased(go, device);
			}
		}

		private void OnDestroy()
		{
			Unsubscribe();
		}
	}
}
