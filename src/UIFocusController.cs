/*
 * Turns input from the first Unity input device into UI focus changes, presses and input events,
 * once per frame while active. Each device has its own navigation grid, focused object and repeat
 * timer, and a device can be mapped onto another so it drives that device's focus. Update calls
 * HandleInputs, which runs custom, directional, select, back and generic handling in that order,
 * and then resets shared scratch fields. Directional input moves the UINavigation cursor, and
 * ChangeFocus sends hover notifications and focus events. While TrcComponent is active, non-popup
 * focus groups, and focus when data is pending, are stored as FocusData instead of being applied.
 */
using UnityEngine;
using System.Collections.Generic;
using Game;
using System;
using GameFramework;
using BehaviorDesigner.Runtime;

public class UIFocusController : MonoBehaviour
{
	/// <summary>
	/// Message names passed to UICamera.Notify on the focused object.
	/// </summary>
	public const string OnPressMethod = "OnPress";
	public const string OnHoverMethod = "OnHover";
	public const string OnClickMethod = "OnClick";
	public const string OnDirectionalInputMethod = "OnDirectionalInput";

	private const UISound.SoundEvent kDefaultHighlightSound = UISound.SoundEvent.eNone;
	private const GameFramework.Device DefaultDevice = GameFramework.Device.UnityInputDevice1;
	/// <summary>
	/// Trigger axes count as pressed beyond 0.3 in either direction: 0.5 or -0.4 presses, and 0.2
	/// releases.
	/// </summary>
	private const float _kTriggerThreshold = 0.3f;

	#region Generic inputs
	/// <summary>
	/// Buttons run from Select (0) to Start (6), and the two trigger axes take 7 and 8. Each value
	/// indexes InputNames, which lists the same nine inputs in this order.
	/// </summary>
	public enum GenericInputs
	{
		InputsCountStart = 0,
		Select = InputsCountStart,
		Back,
		Action1,
		Action2,
		LeftBumper,
		RightBumper,
		Start,
		InputsCountEnd,

		LeftTrigger = InputsCountEnd,
		RightTrigger,
		AxisCountEnd
	}

	/// <summary>
	/// Per device number, the names of trigger axes currently held past the threshold, so that each
	/// press and release is reported once.
	/// </summary>
	private List<string>[] _triggers = new List<string>[6];
	public static readonly Game.InputUtils.eInput[] InputNames =
		{
			Game.InputUtils.eInput.UI_Select, // Select
			Game.InputUtils.eInput.UI_Back, // Back
			Game.InputUtils.eInput.UI_Action1, // Action 1
			Game.InputUtils.eInput.UI_Action2, // Action 2
			Game.InputUtils.eInput.UI_LeftBumper, // Left Bumper
			Game.InputUtils.eInput.UI_RightBumper, // Right Bumper
			Game.InputUtils.eInput.UI_Start, // Start
			Game.InputUtils.eInput.UI_LeftTrigger, // Left trigger
			Game.InputUtils.eInput.UI_RightTrigger, // Right Trigger
		};

	/// <summary>
	/// Initialized to empty delegates so they can be invoked without null checks; assigning null
	/// would make those invocations throw.
	/// </summary>
	public Action<GameObject, GameFramework.Device> OnPressEvent = (_, __) => { };
	public Action<GameObject, GameFramework.Device> OnReleaseEvent = (_, __) => { };
	public Action<GameObject, GameFramework.Device> OnUnfocusEvent = (_, __) => { };
	public Action<GameObject, GameFramework.Device> OnFocusEvent = (_, __) => { };
	public event Action<bool, GameFramework.Device> OnPause = (_, __) => { };

	#endregion
	#region Delegates

	// Input Select Received
	public delegate void InputSelectReceived(bool isDown, GameFramework.Device device);
	public event InputSelectReceived OnInputSelectReceived;

	// Input Back Received
	public delegate void InputBackReceived(bool isDown, GameFramework.Device device);
	public event InputBackReceived OnInputBackReceived;

	// Input Custom Received
	public delegate void InputCustomReceived();
	public event InputCustomReceived OnInputCustomReceived;

	// Input Generic Received
	public delegate void InputGenericReceived(GenericInputs input, bool isDown, GameFramework.Device device);
	public event InputGenericReceived OnInputGenericReceived;

	#endregion

	/// <summary>
	/// Scratch values shared by the handlers within one frame and cleared at the end of Update.
	/// </summary>
	private int deviceIndex;
	private GenericInputs input = GenericInputs.Action1;
	private float axisValue;
	private string inputName = string.Empty;

	private GameFramework.Device deviceMap = GameFramework.Device.Invalid;
	private GameObject currentFocusedObject = null;
	private string[] inputJoysticks = null;

	/// <summary>
	/// _bufferedIsActive holds the active state requested while locked, and Unlock restores it.
	/// </summary>
	private bool _isActive = false;
	private bool _bufferedIsActive = false;
	private bool _isLocked = false;
	private GameFramework.Device[] _connectedDevices;
	private bool _syncSound = true;

	/// <summary>
	/// With RepeatMode on, a held direction moves again after RepeatDelay seconds; with it off,
	/// each push moves once.
	/// </summary>
	public bool RepeatMode = true;
	public float RepeatDelay = 0.5f;
	private Dictionary<GameFramework.Device, GameObject> _currentFocus = null;
	/// <summary>
	/// _repeatCount is keyed by the physical device, while HandleDirectionalInputs looks up focus
	/// and grids through the mapped device.
	/// </summary>
	private Dictionary<GameFramework.Device, float> _repeatCount = null;
	private Dictionary<GameFramework.Device, GameFramework.Device> _deviceMapping = null;
	private Dictionary<GameFramework.Device, Game.UINavigation> _navGroup = null;
	/// <summary>
	/// Pending focus per device, filled by SetFocusGroup and SetFocus while TrcComponent is active.
	/// Null means nothing is pending.
	/// </summary>
	private Dictionary<GameFramework.Device, FocusData> _requestedFocusData = null;
	private Game.UISound.SoundEvent _highlightSound = Game.UISound.SoundEvent.eNone;
	/// <summary>
	/// Set by OnApplicationPause and consumed by the next Update that finds a main user.
	/// </summary>
	private bool _musicWillMuteOnNextUpdate = false;
	private bool _musicWillResumeOnNextUpdate = false;

	public Dictionary<GameFramework.Device, FocusData> RequestedFocusData
	{
		get
		{
			return _requestedFocusData;
		}
		set
		{
			_requestedFocusData = value;
		}
	}

	void Start()
	{
		for (int i = 0; i < 6; i++)
		{
			_triggers[i] = new List<string>();
		}

		_deviceMapping = new Dictionary<Device, Device>();
		_navGroup = new Dictionary<Device, UINavigation>();
		_repeatCount = new Dictionary<Device, float>();
		_currentFocus = new Dictionary<GameFramework.Device, GameObject>();
		_requestedFocusData = new Dictionary<Device, FocusData>();

		// Devices 0 to 5 start mapped to themselves, with idle timers and no pending focus.
		// GetDeviceMapping and the _requestedFocusData indexer rely on these keys.
		for (int deviceCounter = 0; deviceCounter < 6; deviceCounter++)
		{
			_deviceMapping[(GameFramework.Device)deviceCounter] = (GameFramework.Device)deviceCounter;
			_repeatCount[(GameFramework.Device)deviceCounter] = 0.0f;
			_requestedFocusData[(GameFramework.Device)deviceCounter] = null;
		}

		_connectedDevices = new GameFramework.Device[4];
	}

	void Update()
	{
		// The music flags are only cleared once a main user exists, so a resume before that is
		// applied later.
		if (ManagerSingleton<GlobalData>.Instance.Session.MainUser != null)
		{
			if (_musicWillMuteOnNextUpdate)
			{
				_musicWillMuteOnNextUpdate = false;
				ManagerSingleton<Game.GlobalData>.Instance.Session.MainUser.Options.RespondToExternalMusicPlaying(true);
			}
			else
				if (_musicWillResumeOnNextUpdate)
				{
					_musicWillResumeOnNextUpdate = false;
					ManagerSingleton<GlobalData>.Instance.Session.MainUser.Options.RespondToExternalMusicPlaying(false);
				}
		}

		if (_isActive)
		{
			HandleInputs();
		}

		// Clear the scratch fields so no value carries over to the next frame.
		deviceIndex = 0;
		input = GenericInputs.Action1;
		inputName = string.Empty;
		axisValue = 0.0f;
		deviceMap = GameFramework.Device.Invalid;
		currentFocusedObject = null;
	}

	public void OnApplicationPause(bool pause)
	{
		// OnPause is raised for the first device. On resume, music handling is deferred to the
		// next Update.
		this.OnPause(pause, GameFramework.Device.UnityInputDevice1);
		if (!pause)
		{
			if (GameFramework.VELDALIXAudioExtension.IsOtherMusicPlaying())
				_musicWillMuteOnNextUpdate = true;
			else
				_musicWillResumeOnNextUpdate = true;
		}
	}

	#region Input Handling methode

	private void HandleInputs()
	{
		if (OnInputCustomReceived != null)
		{
			OnInputCustomReceived();
		}

		// Only the first Unity input device is polled here.
		GameFramework.Device device = GameFramework.Device.UnityInputDevice1;

		HandleDirectionalInputs(device);
		HandleSelectionInput(device);
		HandleBackInput(device);
		HandleGenericInputs(device);
	}

	/// <summary>
	/// Reports at most one button change and one trigger change per frame, because each loop stops
	/// at the first input that went down or up. Select and Back are included, so they also reach
	/// OnInputGenericReceived besides their own events.
	/// </summary>
	private void HandleGenericInputs(GameFramework.Device device)
	{
		// Handle trigger
		for (int inputIndex = (int)GenericInputs.InputsCountStart; inputIndex < (int)GenericInputs.InputsCountEnd; inputIndex++)
		{
			GenericInputs theInput = (GenericInputs)inputIndex;

			if (GetButtonDown(theInput, device))
			{
				if (OnInputGenericReceived != null)
				{
					OnInputGenericReceived(theInput, true, device);
				}
				break;
			}
			else if (GetButtonUp(theInput, device))
			{
				if (OnInputGenericReceived != null)
				{
					OnInputGenericReceived(theInput, false, device);
				}
				break;
			}
		}

		// Handle axis triggers on a separate iteration, as it has to be frame-specific
		for (int inputIndex = (int)GenericInputs.InputsCountEnd; inputIndex < (int)GenericInputs.AxisCountEnd; inputIndex++)
		{
			// Init vars
			deviceIndex = (int)device;
			input = (GenericInputs)inputIndex;
			inputName = Game.InputUtils.GetInputName(InputNames[(uint)input], (int)device);
			axisValue = GetAxis(input, device);

			// Assign state
			if (axisValue > _kTriggerThreshold || axisValue < -_kTriggerThreshold)
			{
				// A trigger past the threshold is reported once. Its name is recorded only when a
				// listener is attached, so with no listener the press is not remembered.
				if (!_triggers[deviceIndex].Contains(inputName))
				{
					if (OnInputGenericReceived != null)
					{
						OnInputGenericReceived(input, true, device);
						_triggers[deviceIndex].Add(inputName);
					}
					break;
				}
			}
			else if (axisValue <= _kTriggerThreshold && axisValue >= -_kTriggerThreshold && _triggers[deviceIndex].Contains(inputName))
			{
				// Release is reported only for a trigger recorded as pressed, once it falls back
				// within the threshold.
				if (OnInputGenericReceived != null)
				{
					OnInputGenericReceived(input, false, device);
					_triggers[deviceIndex].Remove(inputName);
				}
				break;
			}
		}
	}

	private void HandleDirectionalInputs(GameFramework.Device device)
	{
		deviceMap = GetDeviceMapping(device);
		// Navigation needs a grid for the mapped device and an object already focused for it.
		if (_navGroup.ContainsKey(deviceMap) && _currentFocus.TryGetValue(deviceMap, out currentFocusedObject))
		{
			// When the stick returns to neutral after a move, the focused object gets a None
			// direction and the timer resets, so the next push moves at once.
			if (_repeatCount[device] > 0 && Game.InputUtils.GetInputQuadrant((int)device, false) == Game.InputUtils.eInputQuadrant.None)
			{
				UICamera.Notify(currentFocusedObject, OnDirectionalInputMethod, Game.InputUtils.eInputQuadrant.None);
				_repeatCount[device] = 0;
			}

			if (Game.InputUtils.GetInputQuadrant((int)device) != Game.InputUtils.eInputQuadrant.None && _navGroup[deviceMap] != null && _navGroup[deviceMap].HasFocus())
			{
				if (RepeatMode)
				{
					// Repeat cycle: the first frame moves and starts the timer, which accumulates
					// until RepeatDelay and is then zeroed, so the following frame moves again.
					// With a 0.5 s delay, a held stick moves about twice a second.
					if (_repeatCount[device] == 0)
					{
						_repeatCount[device] += Time.deltaTime;
						HandleNavigation(Game.InputUtils.GetInputQuadrant((int)device), deviceMap);
					}
					else if (_repeatCount[device] < RepeatDelay)
					{
						_repeatCount[device] += Time.deltaTime;
					}
					else
					{
						_repeatCount[device] = 0;
					}
				}
				else
				{
					if (_repeatCount[device] == 0)
					{
						// This nonzero marker blocks further moves until the neutral check above
						// resets it.
						_repeatCount[device] = 0.1f;
						HandleNavigation(Game.InputUtils.GetInputQuadrant((int)device), deviceMap);
					}
				}
			}
		}
	}

	private void HandleSelectionInput(GameFramework.Device device)
	{
		deviceMap = GetDeviceMapping(device);
		// InputsCountStart has the same value as Select.
		if (GetButtonDown(GenericInputs.InputsCountStart, device))
		{
			if (OnInputSelectReceived != null)
			{
				OnInputSelectReceived(true, device);
			}
			if (_currentFocus.TryGetValue(deviceMap, out currentFocusedObject))
			{
				UICamera.Notify(currentFocusedObject, OnPressMethod, true);
				OnPressEvent(currentFocusedObject, device);
			}
		}
		else if (GetButtonUp(GenericInputs.InputsCountStart, device))
		{
			if (OnInputSelectReceived != null)
			{
				OnInputSelectReceived(false, device);
			}
			// Release raises OnReleaseEvent but sends no OnPress false notification.
			if (_currentFocus.TryGetValue(deviceMap, out currentFocusedObject))
			{
				OnReleaseEvent(currentFocusedObject, device);
			}
		}
	}

	private void HandleBackInput(GameFramework.Device device)
	{
		// The else-if chain reports at most one back event per frame, and the pad button takes
		// precedence over Escape.
		if (GetButtonDown(GenericInputs.Back, device))
		{
			if (OnInputBackReceived != null)
			{
				OnInputBackReceived(true, device);
			}
		}
		else if (GetButtonUp(GenericInputs.Back, device))
		{
			if (OnInputBackReceived != null)
			{
				OnInputBackReceived(false, device);
			}
		}
		else if (Input.GetKeyDown(KeyCode.Escape))
		{
			if (OnInputBackReceived != null)
			{
				OnInputBackReceived(true, device);
			}
		}
		else if (Input.GetKeyUp(KeyCode.Escape))
		{
			if (OnInputBackReceived != null)
			{
				OnInputBackReceived(false, device);
			}
		}
	}

	private void HandleNavigation(Game.InputUtils.eInputQuadrant direction, GameFramework.Device device)
	{
		switch (direction)
		{
			case Game.InputUtils.eInputQuadrant.Down:
				_navGroup[device].NavigateDown();
				break;
			case Game.InputUtils.eInputQuadrant.Up:
				_navGroup[device].NavigateUp();
				break;
			case Game.InputUtils.eInputQuadrant.Left:
				_navGroup[device].NavigateLeft();
				break;
			case Game.InputUtils.eInputQuadrant.Right:
				_navGroup[device].NavigateRight();
				break;
		}

		// Directional input hides the mouse cursor.
		Cursor.visible = false;
		UpdateVisual(direction, device);
	}

	/// <summary>
	/// Moves abs(nbSteps) rows, down for positive and up for negative, so -3 calls NavigateUp three
	/// times. device is used as the _navGroup key without mapping, so a grid must be registered for
	/// it.
	/// </summary>
	public void HandleScrollBarNavigation(int nbSteps, GameFramework.Device device)
	{
		for (int i = 0; i < Mathf.Abs(nbSteps); i++)
		{
			if (nbSteps > 0.0f)
			{
				_navGroup[device].NavigateDown();
				UpdateVisual(Game.InputUtils.eInputQuadrant.Down, device);
			}

			if (nbSteps < 0.0f)
			{
				_navGroup[device].NavigateUp();
				UpdateVisual(Game.InputUtils.eInputQuadrant.Up, device);
			}
		}
	}

	private void UpdateVisual(Game.InputUtils.eInputQuadrant direction, GameFramework.Device device)
	{
		// The previously focused object is told the direction before focus moves to the grid's new
		// item.
		UICamera.Notify(GetFocus(device), OnDirectionalInputMethod, direction);
		currentFocusedObject = _navGroup[device].GetCurrentFocusItem();
		ChangeFocus(currentFocusedObject, device);
	}

	#endregion
	#region Focus
	/// <summary>
	/// A null map is ignored. With TrcComponent active and no popup, the grid, sound settings and
	/// current focus are stored as pending FocusData, and the live grid is left unchanged.
	/// Otherwise the grid replaces the device's current one, and the highlight sound and sync flag,
	/// shared by all devices, are overwritten.
	/// </summary>
	public void SetFocusGroup(List<List<GameObject>> mapNav, GameFramework.Device device, Game.UINavigation.eLoopType loopType = Game.UINavigation.eLoopType.None, Game.UISound.SoundEvent soundNav = Game.UISound.SoundEvent.eNone, bool syncSound = true, bool isPopupFocusGroup = false)
	{
		if (mapNav != null)
		{
			Game.UINavigation nav = new Game.UINavigation(mapNav, loopType);

			if (TrcComponent.IsActive() && !isPopupFocusGroup)
			{
				FocusData focusData = new FocusData();

				focusData.Focus = GetFocus(device);
				focusData.DeviceMapping = GetDeviceMapping(device);
				focusData.HighlightSound = soundNav;
				focusData.NavGroup = nav;
				focusData.SyncSound = syncSound;
				_requestedFocusData[device] = focusData;
			}
			else
			{
				_navGroup[device] = nav;
				_highlightSound = soundNav;
				_syncSound = syncSound;
			}
		}
	}

	public void SetFocusGroup(List<List<GameObject>> mapNav, Game.UINavigation.eLoopType loopType = Game.UINavigation.eLoopType.None, Game.UISound.SoundEvent soundNav = Game.UISound.SoundEvent.eNone)
	{
		// Shorthand for the first device, with sound sync on and no popup.
		SetFocusGroup(mapNav, GameFramework.Device.UnityInputDevice1, loopType, soundNav);
	}

	public UINavigation GetFocusGroup(GameFramework.Device device)
	{
		UINavigation navGroup = null;
		_navGroup.TryGetValue(device, out navGroup);
		return navGroup;
	}

	public void ResetFocusGroup(GameFramework.Device device = GameFramework.Device.UnityInputDevice1)
	{
		UINavigation navGroup;

		// Destroys and removes the grid. A device without one is left as is.
		if (_navGroup.TryGetValue(device, out navGroup))
		{
			navGroup.Destroy();
			_navGroup.Remove(device);
		}
	}

	public void SetFocus(GameObject go, GameFramework.Device device, bool skipSound = true, bool isPopupFocusGroup = false)
	{
		deviceMap = GetDeviceMapping(device);
		// While focus data is pending for this device, only the pending focus is updated and
		// nothing visible changes.
		if (go != null && TrcComponent.IsActive() && !isPopupFocusGroup && _requestedFocusData[device] != null)
		{
			GameFramework.debug.Log.Network("Storing focus data.");
			_requestedFocusData[device].DeviceMapping = deviceMap;
			_requestedFocusData[device].Focus = go;
			return;
		}

		if (_navGroup.Count > 0 && _navGroup.ContainsKey(device))
		{
			Game.UINavigation navGroup;
			if (_navGroup.TryGetValue(device, out navGroup))
			{
				// For a local user, a null object disables the Collider on every grid item, and
				// focusing an object whose own Collider is disabled re-enables them all. This
				// changes IsItemEnabled for later moves.
				if (DeviceExt.IsLocalUser(device))
				{
					if (go == null)
					{
						foreach (List<GameObject> goList in (navGroup as Game.UINavigation).Map)
						{
							Collider collider = null;
							{
								foreach (GameObject goInGoList in goList)
								{
									if (goInGoList != null)
									{
										collider = goInGoList.GetComponent<Collider>();
									}
									if (collider != null)
									{
										collider.enabled = false;
									}
								}
							}
						}
					}
					else if (go.GetComponent<Collider>() != null && !go.GetComponent<Collider>().enabled)
					{
						foreach (List<GameObject> goList in (navGroup as Game.UINavigation).Map)
						{
							Collider collider = null;
							{
								foreach (GameObject goInGoList in goList)
								{
									if (goInGoList != null)
									{
										collider = goInGoList.GetComponent<Collider>();
									}
									if (collider != null)
									{
										collider.enabled = true;
									}
								}
							}
						}
					}
				}

				// The grid is looked up by device, while focus below is stored under the mapped
				// device.
				navGroup.SetCurrentFocusItem(go);
			}
		}

		ChangeFocus(go, deviceMap, skipSound);
	}

	public void UnsetFocus(bool skipSound = true)
	{
		for (GameFramework.Device deviceCounter = GameFramework.Device.UnityInputDevice1; (int)deviceCounter < 6; deviceCounter++)
		{
			// Clears focus on all six devices through SetFocus, which for local users also
			// disables grid colliders. UnfocusAll below only removes focus.
			SetFocus(null, deviceCounter, skipSound);
		}
	}

	public void UnfocusAll(bool skipSound = true)
	{
		for (GameFramework.Device deviceCounter = GameFramework.Device.UnityInputDevice1; (int)deviceCounter < 6; deviceCounter++)
		{
			ChangeFocus(null, deviceCounter, skipSound);
		}
	}

	public GameObject GetFocus(GameFramework.Device device)
	{
		// TryGetValue leaves null when the device has no focus.
		_currentFocus.TryGetValue(device, out currentFocusedObject);
		return currentFocusedObject;
	}

	/// <summary>
	/// Does nothing when the object is already focused. Hover is removed only if no other device
	/// still focuses the old object, while OnUnfocusEvent fires regardless. Here the sound plays by
	/// default, whereas SetFocus skips it by default.
	/// </summary>
	private void ChangeFocus(GameObject go, GameFramework.Device device, bool skipSound = false)
	{
		_currentFocus.TryGetValue(device, out currentFocusedObject);
		if (currentFocusedObject != go)
		{
			if (currentFocusedObject != null)
			{
				if (!IsFocusedByOtherDevice(currentFocusedObject, device))
				{
					UICamera.Notify(currentFocusedObject, OnHoverMethod, false);
				}

				OnUnfocusEvent(currentFocusedObject, device);
				_currentFocus.Remove(device);
			}

			if (go != null)
			{
				_currentFocus[device] = go;
				UICamera.Notify(go, OnHoverMethod, true);

				if (!skipSound)
				{
					Game.UISound.Play(Game.UISound.SoundType.eHighlight, _highlightSound, _syncSound);
				}
				OnFocusEvent(go, device);
			}
		}
	}

	private bool IsFocusedByOtherDevice(GameObject go, GameFramework.Device currentDevice)
	{
		foreach (var element in _currentFocus)
		{
			if (element.Key != currentDevice)
			{
				if (element.Value == go)
				{
					return true;
				}
			}
		}

		return false;
	}

	#endregion
	#region Device mapping

	public void SetDeviceMapping(GameFramework.Device device1, GameFramework.Device device2)
	{
		_deviceMapping[device1] = device2;
	}

	private GameFramework.Device GetDeviceMapping(GameFramework.Device device)
	{
		// A device missing from the mapping makes the dictionary indexer throw.
		return _deviceMapping[device];
	}

	public void MapAllDeviceToDefault()
	{
		// Maps every device from UnityInputDevice1 up to value 4 onto the first device.
		// ResetDevicesMapping restores the one-to-one mapping for all six.
		for (GameFramework.Device device = GameFramework.Device.UnityInputDevice1; (int)device <= 4; device++)
		{
			SetDeviceMapping(device, DefaultDevice);
		}
	}

	public void ResetDevicesMapping()
	{
		for (int i = 0; i < 6; i++)
		{
			_deviceMapping[(GameFramework.Device)i] = (GameFramework.Device)i;
		}
	}

	#endregion

	public Game.FocusData GetCurrentFocusData(GameFramework.Device device)
	{
		// A snapshot of the live focus state, in the same shape that is stored while TrcComponent
		// is active.
		Game.FocusData focusData = new FocusData
		{
			Focus = GetFocus(device),
			DeviceMapping = GetDeviceMapping(device),
			HighlightSound = _highlightSound,
			NavGroup = GetFocusGroup(device),
			SyncSound = _syncSound
		};
		return focusData;
	}

	public static bool GetButtonDown(GenericInputs input, GameFramework.Device device)
	{
		// The enum value indexes InputNames, and InputUtils turns that entry into the per-device
		// name queried from the input layer.
		return InputManagerAbstractionLayer.Instance.GetButtonDown(Game.InputUtils.GetInputName(InputNames[(uint)input], (int)device));
	}

	public static bool GetButtonUp(GenericInputs input, GameFramework.Device device)
	{
		return InputManagerAbstractionLayer.Instance.GetButtonUp(Game.InputUtils.GetInputName(InputNames[(uint)input], (int)device));
	}

	public static float GetAxis(GenericInputs input, GameFramework.Device device)
	{
		return InputManagerAbstractionLayer.Instance.GetAxis(Game.InputUtils.GetInputName(InputNames[(uint)input], (int)device));
	}

	/// <summary>
	/// While locked, Activate and Deactivate only change the buffered state. Example: while active,
	/// Lock makes it inactive with true buffered, Deactivate buffers false, and Unlock leaves it
	/// inactive.
	/// </summary>
	public void Activate()
	{
		if (_isLocked)
		{
			_bufferedIsActive = true;
		}
		else
		{
			_isActive = true;
		}
	}

	public void Deactivate()
	{
		if (_isLocked)
		{
			_bufferedIsActive = false;
		}
		else
		{
			_isActive = false;
		}
	}

	public void Lock()
	{
		if (!_isLocked)
		{
			_isLocked = true;
			// Saves the current state and stops input handling. A second Lock is ignored, so the
			// saved value is kept.
			_bufferedIsActive = _isActive;
			_isActive = false;
		}
	}

	public void Unlock()
	{
		if (_isLocked)
		{
			_isLocked = false;
			_isActive = _bufferedIsActive;
		}
	}
}
