/*
 * Base class for one UI screen: it instantiates a prefab under a parent object, keeps it inactive,
 * points its anchors at the shared UI camera and clears every input-listener slot. UIScreenViewMgr
 * drives each screen through Show, Hide, Focus, Unfocus and Destroy, while subclasses report user
 * actions through DispatchEvent, which raises OnUIScreenViewEvent. Input callbacks are stored one
 * per InputType in _inputListeners and are subscribed to the shared UIFocusController only while
 * the screen has focus. Unfocus unsubscribes them and saves each device's focus data; Focus
 * restores both. The constructor's order matters: the maps are created first, then the prefab is
 * instantiated, and Init runs last so it finds uiObject in place.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using GameFramework;
using Game.EventData;

namespace Game
{
    public class UIScreenView : IUIScreenView
    {
        public delegate void UIScreenViewEvent(UIEventID eventId, object obj);
        public event UIScreenViewEvent OnUIScreenViewEvent;

        /// <summary>
        /// Reference count kept with UIScreenViewMgr: Init sets it to 1, each repeated CreateScreen
        /// adds one, and DestroyScreen tears down only when it is 1.
        /// </summary>
        public int ScreenCount { get; set; }

        public virtual GameFramework.Device PrimaryDevice { get; set; }

        // PrimaryDevice might be LocalUserCount (i.e. all devices, which is valid for setting)
        // This gets the actual local device controlling the screen
        public GameFramework.Device LocalControllingDevice
        {
            get
            {
                // Only the LocalUserCount value is swapped for the session main user's device; any
                // other value, Invalid included, is returned unchanged.
                GameFramework.Device controllingDevice = PrimaryDevice;
                if (controllingDevice == GameFramework.Device.LocalUserCount)
                {
                    controllingDevice = ManagerSingleton<GlobalData>.Instance.Session.MainUser.Device;
                }
                return controllingDevice;
            }
        }

        /// <summary>
        /// Set true by Init and ResumeFocus and false by SuspendFocus; AddInputListener reads it to
        /// decide whether to subscribe at once.
        /// </summary>
        public bool HasFocus { get; protected set; }

        public bool IsInitialized
        {
            get { return _isInitialized; }
            set { _isInitialized = value; }
        }

        /// <summary>
        /// eSelect shares value 0 with eCountStart, and eCountEnd is the count (4), so loops cast 0
        /// to 3 to visit every slot.
        /// </summary>
        protected enum InputType
        {
            eCountStart = 0,
            eSelect = eCountStart,

            eBack,
            eCustom,
            eGeneric,

            eCountEnd
        }

        public UIScreenView(UIScreenID uiScreenId, UnityEngine.Object prefab, UnityEngine.GameObject destObj)
        {
            // Every sound type starts on the generic event; a type missing from this map plays
            // nothing.
            _soundMap = new Dictionary<UISound.SoundType, UISound.SoundEvent>()
            {
                { UISound.SoundType.eHighlight, UISound.SoundEvent.eGeneric },
                { UISound.SoundType.eSelect, UISound.SoundEvent.eGeneric },
                { UISound.SoundType.eBack, UISound.SoundEvent.eGeneric },
                { UISound.SoundType.eError, UISound.SoundEvent.eGeneric },
            };

            _inputListeners = new Dictionary<InputType, Delegate>();

            _ownedObjects = new List<UnityEngine.GameObject>();

            // An empty handler means DispatchEvent can invoke the event even when nobody has
            // subscribed.
            OnUIScreenViewEvent = delegate { };

            screenId = uiScreenId;

            // Stays Invalid until EnterScreen assigns a device; LeaveScreen sets it back.
            PrimaryDevice = GameFramework.Device.Invalid;

            // Must run before Init, because AssignMainCamera searches uiObject for anchors.
            Instantiate(prefab, destObj);

            Init();
        }

        ///// Objects

        protected void AddOwnedObject(GameObject o)
        {
            _ownedObjects.Add(o);
        }

        protected void RemoveOwnedObject(GameObject o)
        {
            _ownedObjects.Remove(o);
        }

        //// Events

        public void DispatchEvent(UIEventID eventId, object obj = null)
        {
            // Subscribers run synchronously, before DispatchEvent returns.
            OnUIScreenViewEvent(eventId, obj);
        }

        protected void PlaySoundEvent(UISound.SoundType soundType, bool syncSound = true)
        {
            if (_soundMap.ContainsKey(soundType))
            {
                UISound.Play(soundType, _soundMap[soundType], syncSound);
            }
        }

        protected void PlayAnimation(Animator animationController, int animationId)
        {
            // Requires the animator controller to define an integer parameter named Transition.
            animationController.SetInteger("Transition", animationId);
        }

        public void SetCommonBackgroundVisibility(bool isVisible)
        {
            // Requires an object tagged UIBackgroundLayer with a CommonBackground in its children;
            // otherwise a null is dereferenced below.
            GameObject bgObj = GameObject.FindGameObjectWithTag("UIBackgroundLayer");
            CommonBackground bg = bgObj.GetComponentInChildren<CommonBackground>();
            
            if( isVisible )
            {
                bg.Show();
            }
            else
            {
                bg.Hide();
            }
        }
        
        private void Instantiate(UnityEngine.Object prefab, GameObject destObj)
        {
            // Instantiate the root object of the ui prefab
            uiObject = UnityEngine.Object.Instantiate(prefab, destObj.transform.position, Quaternion.identity) as GameObject;

            // Resolve any uibundledassets used in the prefab
            ResolveAssets();

            uiObject.transform.parent = destObj.transform;
            // After reparenting, local scale is forced to one so the screen takes on the parent's
            // scale.
            uiObject.transform.localScale = new Vector3(1, 1, 1);

            // The screen stays inactive until Show.
            uiObject.SetActive(false);
        }
        
        protected void AssignMainCamera()
        {
            Camera uiCamera = UIScreenViewMgr.Instance.UIMainCamera;

            // The array is empty when there are no anchors, so the loop simply does nothing.
            UIAnchor[] anchors = uiObject.GetComponentsInChildren<UIAnchor>();

            if( anchors != null && anchors.Length > 0 )
            {
                foreach ( UIAnchor anchor in anchors )
                {
                    anchor.uiCamera = uiCamera;
                }
            }
        }

        public virtual void Show()
        {
            // Show deactivates the focus controller before activating the screen object.
            UIScreenViewMgr.Instance.FocusController.Deactivate();

            if (uiObject != null)
            {
                uiObject.SetActive(true);
            }
        }

        public virtual void Hide()
        {
            if (uiObject != null)
            {
                uiObject.SetActive(false);
            }
        }

        protected virtual void Init()
        {
            AssignMainCamera();

            // Created here, not in the constructor, so an override of Init must call the base or
            // SuspendFocus and ResumeFocus will fail.
            _suspendedFocusData = new Dictionary<Device, FocusData>();
            // Focus is set true before the slots are reset, so listeners that subclasses add after
            // Init subscribe immediately.
            HasFocus = true;
            ResetInputListeners();

            ScreenCount = 1;
        }

        protected virtual void Reset()
        {
        }

        public virtual void Focus()
        {
            // Focus is restored and listeners are re-added before the event, so subscribers see a
            // fully focused screen.
            ResumeFocus();
            ResumeInputListeners();

            OnFocused();
        }

        public virtual void Unfocus()
        {
            // Mirrors Focus: focus is saved and cleared, listeners are dropped, and then the event
            // is raised.
            SuspendFocus();
            SuspendInputListeners();

            OnUnfocused();
        }

        protected virtual void SuspendFocus()
        {
            // If there's a focus, remove it
            if (UIConfig.HasUIFocusController)
            {
                // Walks each device from UnityInputDevice1 up to LocalUserCount, saving any
                // non-null focus data and replacing what was saved earlier for that device.
                for (Device device = Device.UnityInputDevice1; (int)device < (int)Device.LocalUserCount; ++device)
                {
                    FocusData data = UIScreenViewMgr.Instance.FocusController.GetCurrentFocusData(device);
                    if (data != null)
                    {
                        _suspendedFocusData[device] = data;
                        // Focus is cleared on the controller only when something is focused; the
                        // data is saved either way.
                        if (data.Focus != null)
                        {
                            UIScreenViewMgr.Instance.FocusController.SetFocus(null, device, true, false);
                        }
                    }
                }
            }
            // Cleared even when there is no focus controller, so later AddInputListener calls only
            // store callbacks.
            HasFocus = false;
        }

        private void SuspendInputListeners()
        {
            // Unsubscribes but keeps the delegates in their slots so ResumeInputListeners can add
            // them again; RemoveInputListener, by contrast, empties the slot.
            for (uint count = 0; count < (uint)InputType.eCountEnd; ++count)
            {
                InputType inputType = (InputType)count;
                if (_inputListeners[inputType] != null)
                {
                    UnregisterInputListener(inputType);
                }
            }
        }

        protected virtual void ResumeFocus()
        {
            // If we have any focus to restore, let's do it..
            if (UIConfig.HasUIFocusController)
            {
                for (Device device = Device.UnityInputDevice1; (int)device < (int)Device.LocalUserCount; ++device)
                {
                    FocusData data;
                    // Only devices that SuspendFocus saved are restored.
                    if (_suspendedFocusData.TryGetValue(device, out data) == true)
                    {
                        // The following code assumes that this particular ScreenView was on top of the stack when it
                        // was Unfocused, freeing up the FocusController before Focus is called again. In other words,
                        // It assumes the above Unfocus/Focus scenario only works on View's that are first added or
                        // at the top of the 'screen stack'.

                        // But there may be some cases, especially in multiplayer where some streams are blocking others
                        // in the stack where it's possible that a newer View has requested focus since the last time this
                        // View had focus. Let's use that one instead.

                        if (UIScreenViewMgr.Instance.FocusController.RequestedFocusData[device] != null)
                        {
                            GameFramework.debug.Log.Network("We're using the requested focus data..");

                            data = UIScreenViewMgr.Instance.FocusController.RequestedFocusData[device];

                            // Clearing the requested slot makes the newer data apply once only.
                            UIScreenViewMgr.Instance.FocusController.RequestedFocusData[device] = null;
                        }

                        // There may be no nav group for a given device, if there are no selectables in that
                        // view for that device, for example, there's no selectables in the context of a 2p prompt
                        // but there is a nav group for the master 360 device.
                        if (data.NavGroup != null)
                        {
                            UIScreenViewMgr.Instance.FocusController.SetFocusGroup(data.NavGroup.Map,
                                device,
                                data.NavGroup.LoopType,
                                data.HighlightSound,
                                data.SyncSound,
                                false);
                        }

                        if (data.Focus != null)
                        {
                            UIScreenViewMgr.Instance.FocusController.SetFocus(data.Focus, device, true, false);
                        }

                        // The device mapping is restored for every saved device, whether or not a
                        // nav group or focus was present.
                        UIScreenViewMgr.Instance.FocusController.SetDeviceMapping(device, data.DeviceMapping);

                        // Removed so that a later ResumeFocus with no suspend in between does not
                        // replay stale data.
                        _suspendedFocusData.Remove(device);
                    }
                }
            }
            HasFocus = true;
        }

        private void ResumeInputListeners()
        {
            for (uint count = 0; count < (uint)InputType.eCountEnd; ++count)
            {
                InputType inputType = (InputType)count;
                if (_inputListeners[inputType] != null)
                {
                    // Focus and Unfocus need to alternate: each pass here adds the stored
                    // callbacks again, so two Focus calls in a row would subscribe them twice.
                    RegisterInputListener(inputType, _inputListeners[inputType]);
                }
            }
        }
        // UIBundledAssets                                
        protected virtual void ResolveAssets()
        {
        }

        //// Dispatch Events
        protected void OnEntered()
        {
            DispatchEvent(UIEventID.eScreenEntered, this);
        }

        protected void OnLeft()
        {
            // Leaving both unsubscribes and empties every listener slot, so a screen must add its
            // listeners again after it is re-entered.
            Reset();
            ResetInputListeners();
            DispatchEvent(UIEventID.eScreenLeft, this);
        }

        protected void OnFocused()
        {
            DispatchEvent(UIEventID.eScreenFocused, this);
        }

        protected void OnUnfocused()
        {
            DispatchEvent(UIEventID.eScreenUnfocused, this);
        }

        protected void OnBackSelected(object obj = null, bool syncSound = true)
        {
            // With no object given, the screen itself is sent as the event payload.
            object dispatchObj = obj == null ? this as object : obj;
            DispatchEvent(UIEventID.eNavBack, dispatchObj);
            // The back sound plays after the event handlers have run.
            PlaySoundEvent(UISound.SoundType.eBack, syncSound);
        }

        protected void OnContinueSelected(object obj = null)
        {
            object dispatchObj = obj == null ? this as object : obj;
            DispatchEvent(UIEventID.eNavContinue, dispatchObj);
        }

        protected void OnItemSelected(object obj, GameFramework.Device device, bool isLocked = false, bool syncSound = true,
            bool playSound = true)
        {
            // A locked item raises no event; it only plays the error sound, which uses the default
            // syncSound of true regardless of the argument.
            if (!isLocked)
            {
                // The payload pairs the selecting device with the chosen object.
                ItemSelectionData data = new ItemSelectionData(device, obj);
                DispatchEvent(UIEventID.eItemSelection, data);
                if (playSound)
                {
                    PlaySoundEvent(UISound.SoundType.eSelect, syncSound);
                }
            }
            else if (playSound)
            {
                PlaySoundEvent(UISound.SoundType.eError);
            }
        }

        protected void OnShowGamepadControlsSelected(object obj = null)
        {
            object dispatchObj = obj == null ? this as object : obj;
            DispatchEvent(UIEventID.eShowGamepadControls, dispatchObj);
            // Reuses the back sound for this action.
            PlaySoundEvent(UISound.SoundType.eBack);
        }

        protected void OnRestoreDefaultControlsSelected(object obj = null)
        {
            object dispatchObj = obj == null ? this as object : obj;
            DispatchEvent(UIEventID.eRestoreDefaultControls, dispatchObj);
            PlaySoundEvent(UISound.SoundType.eBack);
        }
        
        ////// Speech events

        protected virtual void OnSpeechChangeViewEvent()
        {
        }

        protected virtual void OnSpeechBackEvent()
        {
            // Speech back commands take the same path as the back button, including its event and
            // sound.
            OnBackSelected();
        }

        protected virtual void RegisterOnSpeechBackEvent()
        {
            // This is a subscription to a static event, so every registration adds one more call
            // until it is removed.
            GlobalSpeechHelper.onBack += OnSpeechBackEvent;
        }

        protected virtual void RegisterOnSpeechChangeViewEvent()
        {
            GlobalSpeechHelper.onView += OnSpeechChangeViewEvent;
        }

        protected virtual void UnegisterOnSpeechBackEvent()
        {
            GlobalSpeechHelper.onBack -= OnSpeechBackEvent;
        }

        protected virtual void UnregisterOnSpeechChangeViewEvent()
        {
            GlobalSpeechHelper.onView -= OnSpeechChangeViewEvent;
        }

        /////// Input

        //// Subscribers
        protected void AddInputSelectListener(UIFocusController.InputSelectReceived callback)
        {
            // The select callback is stored under eCountStart, the same key as eSelect.
            AddInputListener(InputType.eCountStart, callback);
        }

        protected void AddInputBackListener(UIFocusController.InputBackReceived callback)
        {
            AddInputListener(InputType.eBack, callback);
        }

        protected void AddInputCustomListener(UIFocusController.InputCustomReceived callback)
        {
            AddInputListener(InputType.eCustom, callback);
        }

        protected void AddInputGenericListener(UIFocusController.InputGenericReceived callback)
        {
            AddInputListener(InputType.eGeneric, callback);
        }

        private void AddInputListener(InputType inputType, Delegate callback)
        {
            // An occupied slot keeps its callback and ignores the new one; remove the old callback
            // first to replace it.
            if (_inputListeners[inputType] == null)
            {
                // While the screen is unfocused, the callback is only stored, and
                // ResumeInputListeners subscribes it on Focus.
                if (HasFocus)
                {
                    RegisterInputListener(inputType, callback);
                }
                _inputListeners[inputType] = callback;
            }
        }

        private void RegisterInputListener(InputType inputType, Delegate callback)
        {
            // Without a focus controller nothing is subscribed, but the delegate still stays in
            // its slot.
            if (UIConfig.HasUIFocusController)
            {
                switch (inputType)
                {
                    case InputType.eCountStart:
                        // The as cast gives null for a delegate of another type, and adding null
                        // to an event changes nothing.
                        UIScreenViewMgr.Instance.FocusController.OnInputSelectReceived += callback as UIFocusController.InputSelectReceived;
                        break;
                    case InputType.eBack:
                        UIScreenViewMgr.Instance.FocusController.OnInputBackReceived += callback as UIFocusController.InputBackReceived;
                        // Registering a back listener also hooks speech back commands.
                        RegisterOnSpeechBackEvent();
                        break;
                    case InputType.eCustom:
                        UIScreenViewMgr.Instance.FocusController.OnInputCustomReceived += callback as UIFocusController.InputCustomReceived;
                        break;
                    case InputType.eGeneric:
                        UIScreenViewMgr.Instance.FocusController.OnInputGenericReceived += callback as UIFocusController.InputGenericReceived;
                        break;
                    default:
                        break;
                }
            }
        }

        protected void RemoveInputSelectListener()
        {
            RemoveInputListener(InputType.eCountStart);
        }

        protected void RemoveInputBackListener()
        {
            RemoveInputListener(InputType.eBack);
        }

        protected void RemoveInputCustomListener()
        {
            RemoveInputListener(InputType.eCustom);
        }

        protected void RemoveInputGenericListener()
        {
            RemoveInputListener(InputType.eGeneric);
        }

        private void RemoveInputListener(InputType inputType)
        {
            // Unsubscribing must come before the slot is cleared, since UnregisterInputListener
            // reads the stored delegate.
            if (_inputListeners[inputType] != null)
            {
                UnregisterInputListener(inputType);
            }
            _inputListeners[inputType] = null;
        }

        private void UnregisterInputListener(InputType inputType)
        {
            if (UIConfig.HasUIFocusController)
            {
                switch (inputType)
                {
                    case InputType.eCountStart:
                        // Removes exactly the delegate stored in the slot, so the slot must still
                        // hold it when this runs.
                        UIScreenViewMgr.Instance.FocusController.OnInputSelectReceived -= _inputListeners[InputType.eCountStart] as UIFocusController.InputSelectReceived;
                        break;
                    case InputType.eBack:
                        UIScreenViewMgr.Instance.FocusController.OnInputBackReceived -= _inputListeners[InputType.eBack] as UIFocusController.InputBackReceived;
                        UnegisterOnSpeechBackEvent();
                        break;
                    case InputType.eCustom:
                        UIScreenViewMgr.Instance.FocusController.OnInputCustomReceived -= _inputListeners[InputType.eCustom] as UIFocusController.InputCustomReceived;
                        break;
                    case InputType.eGeneric:
                        UIScreenViewMgr.Instance.FocusController.OnInputGenericReceived -= _inputListeners[InputType.eGeneric] as UIFocusController.InputGenericReceived;
                        break;
                    default:
                        break;
                }
            }
        }

        private void ResetInputListeners()
        {
            for (uint count = 0; count < (uint)InputType.eCountEnd; ++count)
            {
                InputType inputType = (InputType)count;
                // The key check covers the first call from Init, when the dictionary is empty;
                // afterwards every type has a null slot.
                if (_inputListeners.ContainsKey(inputType))
                {
                    if (_inputListeners[inputType] != null)
                    {
                        UnregisterInputListener(inputType);
                    }
                }
                _inputListeners[(InputType)count] = null;
            }
        }



        public virtual void Destroy()
        {
            // Listeners are dropped first so the shared controller holds no callbacks into a
            // destroyed screen.
            ResetInputListeners();

            int numObjects = _ownedObjects.Count;
            for (int count = 0; count < numObjects; ++count)
            {
                // Unity's Object.Destroy defers the actual destruction until the end of the
                // current frame.
                UnityEngine.Object.Destroy(_ownedObjects[count]);
            }
            _ownedObjects.Clear();

            UnityEngine.Object.Destroy(uiObject);
            // With uiObject null, later Show and Hide calls do nothing.
            uiObject = null;
        }

        public GameObject uiObject = null;

        public UIScreenID screenId;

        /// <summary>
        /// Nothing in this class sets it; it stays false until IsInitialized is assigned.
        /// </summary>
        private bool _isInitialized = false;

        // This is focus the screen lost or had removed due to it being unfocused / covered
        // while another view is still open, therefore, it's focus is suspended until
        // re-focused.
        protected Dictionary<Device, FocusData> _suspendedFocusData;

        // Additional objects the screen view wants to manage...
        List<GameObject> _ownedObjects;

        // Effects
        protected Dictionary<UISound.SoundType, UISound.SoundEvent> _soundMap;

        // Input Listeners
        Dictionary<InputType, Delegate> _inputListeners;
    }
}
