/*
 * Drives a modal popup screen built from a PopupData. SetPopupWindow fills in the title and
 * description, builds a horizontal or vertical scroll list of buttons, and registers those buttons
 * with the shared focus controller as navigation rows. Show plays the intro animation and Hide
 * plays the outro. The real base.Hide and OnLeft run only when the outro reports finished through
 * OnAnimationFinished, or at once when no animator is assigned. Back input, scroll-list selection
 * and the yes/no focus handlers all end in OnItemSelected. A close callback and its device, stored
 * by OnTrcCloseRequested, are fired and cleared when the outro ends.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using GameFramework;

namespace Game
{
    public class GenericPopupView : UIScreenView
    {
        // Vars
        private const float kHorizontalPopupMenuInitialPositionY = -266.0f;
        private const float kHorizontalPopupMenuOffsetPositionY = -266.0f;
        private const float kVerticalPopupMenuOffsetPositionY = 0.0f;
        private const int kPromptsDepth = 202;
        private const int kTrcButtonsDepth = 330;

        /// <summary>
        /// Component taken from the instantiated UI object by ResolveAssets. Most methods read it,
        /// so it must be resolved before SetPopupWindow, Show or Hide run.
        /// </summary>
        private GenericPopupVariables _menuVariables;
        private PopupData _popupData;
        private int _buttonsCount;
        private bool _isCancelable;
        /// <summary>
        /// Rebuilt by each SetPopupWindow call and released by ResetPopupWindow. It is null until
        /// the first popup is set.
        /// </summary>
        private UIScrollList<PopupButtonData> _popupScrollList;
        /// <summary>
        /// Navigation grid handed to the focus controller. Each inner list is one row of focusable
        /// button objects. Hide sets it to null.
        /// </summary>
        private List<List<GameObject>> _nav;

        private readonly Vector3 kHorizontalPopupButtonDelta = new Vector3(30.0f, 0.0f, 0.0f);
        /// <summary>
        /// Fully opaque colour for the focused text in a vertical popup. Unfocused text uses
        /// near-white at 50% alpha.
        /// </summary>
        private readonly Color kVerticalPopupRenderFocusTextColor = new Color(23 / 255.0f, 148 / 255.0f, 1.0f, 1.0f);
        private readonly Color kVerticalPopupRenderUnFocusTextColor = new Color(0.99f, 0.99f, 0.99f, 0.50f);

        /// <summary>
        /// Device.Invalid means no close callback is pending. The outro fires onTrcDone only when
        /// this holds another device.
        /// </summary>
        private Device trcDevice = Device.Invalid;
		/// <summary>
		/// Starts as an empty delegate. OnTrcCloseRequested replaces it, and the end of the outro
		/// sets it to null.
		/// </summary>
		private event TrcComponent.TrcDone onTrcDone = delegate(GameFramework.Device a) {};

        public GenericPopupVariables MenuVariables 
        {
            get 
            {
                return _menuVariables;
            }
        }

        public GenericPopupView(UIScreenID uiScreenId, UnityEngine.Object prefab, GameObject destObj) : base(uiScreenId, prefab, destObj) { }

        protected override void Reset()
        {
            base.Reset();
            ResetPopupWindow();
        }

        public override void Show()
        {
            base.Show();

            // Back presses reach OnBackInput only while the popup is shown, because Hide removes
            // this listener.
            AddInputBackListener(OnBackInput);
            
            // The first animator drives the intro and outro. When it is missing, the intro handler
            // is called directly, so the flow does not wait for an animation event that will never
            // arrive.
            if (_menuVariables.AnimationController != null && _menuVariables.AnimationController.Length > 0 && _menuVariables.AnimationController[0] != null)
            {
                PlayAnimation(_menuVariables.AnimationController[0], (int)GenericPopupVariables.eAnimationList.Intro);
            }
            else
            {
                OnAnimationFinished(GenericPopupVariables.eAnimationList.Intro);
            }
            
            OnEntered();
        }

        public override void Hide()
        {
            _nav = null;

            // Clearing the focus and the focus group stops the controller from navigating buttons
            // that are being hidden.
            UIScreenViewMgr.Instance.FocusController.SetFocus(null, PrimaryDevice, true, true);
            UIScreenViewMgr.Instance.FocusController.ResetFocusGroup(PrimaryDevice);

            RemoveInputBackListener();

            // base.Hide is not called here. It runs from OnAnimationFinished when the outro ends,
            // or immediately through the else branch when there is no animator.
            if (_menuVariables.AnimationController != null && _menuVariables.AnimationController.Length > 0 && _menuVariables.AnimationController[0] != null)
            {
                PlayAnimation(_menuVariables.AnimationController[0], (int)GenericPopupVariables.eAnimationList.Outro);
            }
            else
            {
                OnAnimationFinished(GenericPopupVariables.eAnimationList.Outro);
            }

            ManagerSingleton<PromptsManager>.Instance.ClearPopupPrompts();
        }

        /// <summary>
        /// Only stores the callback and the device. Nothing fires until the outro finishes, so the
        /// popup still has to be hidden for the callback to run.
        /// </summary>
        public void OnTrcCloseRequested(Device device, TrcComponent.TrcDone trcDone)
        {
			onTrcDone = trcDone;
            trcDevice = device;
        }

        private void OnBackInput(bool isDown, Device device)
        {
            // Acts only on the press (isDown) of back, and only on a cancelable popup. It sends a
            // built Cancel button through the same path as a clicked button.
            if (_isCancelable && isDown)
            {
                PopupButtonData data = new PopupButtonData();
                data.Type = PopupButtonData.eButtonType.Cancel;
                OnItemSelected(data, device);
            }
        }
        
        protected override void OnSpeechBackEvent()
        {
        }

        // Event Handlers

        private void OnAnimationFinished(GenericPopupVariables.eAnimationList clip)
        {
            switch (clip)
            {
                case GenericPopupVariables.eAnimationList.Intro:
                    break;

                case GenericPopupVariables.eAnimationList.Outro:
                    // Fires the stored callback once for its device, then resets both fields so a
                    // later outro does not repeat it. The popup blocking flag is cleared in the
                    // same step.
                    if (onTrcDone != null && trcDevice != Device.Invalid)
                    {
                        onTrcDone(trcDevice);
                    }
					onTrcDone = null;
                    trcDevice = Device.Invalid;
                    TrcComponent.IsTrcPopupBlocking = false;
                    
                    // Deferred from Hide so the screen stays visible while the outro plays.
                    base.Hide();
                    OnLeft();
                    break;
            }
        }

        protected override void ResolveAssets()
        {
            // Subscribes to the animator callbacks that drive the intro and outro flow. Destroy
            // removes this handler.
            _menuVariables = uiObject.GetComponent<GenericPopupVariables>();
            _menuVariables.OnAnimationFinished += OnAnimationFinished;
        }
        
        private void SetPrompts()
        {
            // With no buttons, the prompts bar is hidden rather than given an empty list.
            if (_popupData.Data.Count == 0)
            {
                ManagerSingleton<PromptsManager>.Instance.HidePromptsBar();
                return;
            }

            // A cancelable popup shows one back prompt, and each call adds a new ButtonPrompt
            // component to the popup object. Otherwise an empty list is passed.
            List<ButtonPrompt> prompts = _isCancelable ? new List<ButtonPrompt>() { _menuVariables.gameObject.AddComponent<ButtonPrompt>().Init(PromptType.eB_Button, UILocalization.kPromptBack) } : new List<ButtonPrompt>();
            ManagerSingleton<PromptsManager>.Instance.SetPopupPrompts(prompts);
        }

        public override void Destroy()
        {
            // Unsubscribe first, then call Reset. Reset reaches ResetPopupWindow, which still
            // writes through _menuVariables, so nulling the field before Reset would throw a
            // NullReferenceException.
            _menuVariables.OnAnimationFinished -= OnAnimationFinished;

            Reset();
            _menuVariables = null;
            base.Destroy();
        }
        
        // Public Functions

        public virtual void SetPopupWindow(PopupData data)
        {
            _isCancelable = data.IsCancelable;

            _popupData = data;
            // A popup that is not cancelable stops receiving the speech back event.
            if (!_isCancelable)
            {
                UnegisterOnSpeechBackEvent();
            }
            
            // Relies on _isCancelable and _popupData being assigned above.
            SetPrompts();
                        
            // Set the ui variables.
            _menuVariables.PopupTitle.text = data.PopupTitle.ToUpper();
            _menuVariables.PopupDescription.text = data.PopupDescription;
            
            _buttonsCount = data.Data.Count;

            // Any sorting type other than Horizontal is laid out as a vertical list.
            bool isHorizontalMenu = _popupData.SortingType == ePopupButtonSorting.Horizontal;
            _menuVariables.MenuWindow.SetActive(isHorizontalMenu);

            GameObject popupMenuContainer = (isHorizontalMenu) ? _menuVariables.HorizontalMenuContainer : _menuVariables.VerticalMenuContainer;
            // Horizontal popups place renderers 30 units apart along x. Vertical ones use the y
            // step set on the variables component.
            _popupScrollList = new UIScrollList<PopupButtonData>(popupMenuContainer, (isHorizontalMenu) ? _menuVariables.HorizontalPopupRenderer : _menuVariables.MobileVerticalPopupRenderer, 3, (isHorizontalMenu) ? kHorizontalPopupButtonDelta : new Vector3(0.0f, (float)_menuVariables.MobileVerticalPopupButtonDelta), isHorizontalMenu);

            // Only a horizontal popup with an empty description is moved. For example, horizontal
            // with description "" sets the container y to kHorizontalPopupMenuInitialPositionY,
            // which is -266. Every other case keeps the current y.
            popupMenuContainer.transform.localPosition = new Vector3
                                                         (
                popupMenuContainer.transform.localPosition.x,
                (isHorizontalMenu) ? (data.PopupDescription == string.Empty) ? kHorizontalPopupMenuInitialPositionY : popupMenuContainer.transform.localPosition.y : popupMenuContainer.transform.localPosition.y,
                popupMenuContainer.transform.localPosition.z
            );

            // Data is set only when there are buttons. The list is still created and subscribed,
            // so ResetPopupWindow can tear it down later.
            if (_buttonsCount > 0) 
            {
                _popupScrollList.SetData(data.Data);
            }
            _popupScrollList.OnScrollListEvent += OnScrollListEvent;

            // Add this to focus controller.
            _nav = new List<List<GameObject>>();

            List<GameObject> tempList = new List<GameObject>();

            // Reads one renderer per button, so the scroll list must hold at least _buttonsCount
            // renderers. Three horizontal buttons become one row [[b0,b1,b2]]; three vertical
            // buttons become three rows [[b0],[b1],[b2]].
            for (int i = 0; i < _buttonsCount; ++i)
            {
                GameObject go = _popupScrollList.Renderers[i].gameObject;

                if (_popupData.SortingType == ePopupButtonSorting.Horizontal)
                {
                    tempList.Add(go);
                }
                else
                {
                    _nav.Add(new List<GameObject>() { go });
                }
            }

			if (isHorizontalMenu)
                _nav.Add(tempList);

            if (_buttonsCount > 0)
            {
                // A single button uses horizontal looping even in a vertical popup. Two or more
                // vertical buttons loop vertically.
                if (_popupData.SortingType == ePopupButtonSorting.Horizontal || _buttonsCount == 1)
                {
                    UIScreenViewMgr.Instance.FocusController.SetFocusGroup(_nav, PrimaryDevice, UINavigation.eLoopType.Horizontal, UISound.SoundEvent.eGeneric);
                }
                else
                {
                    UIScreenViewMgr.Instance.FocusController.SetFocusGroup(_nav, PrimaryDevice, UINavigation.eLoopType.Vertical, UISound.SoundEvent.eGeneric);
                }
            }
            else // TRC special case.
            {
                // With no buttons, the popup root object alone becomes the focus group without
                // looping, so focus still has a target on this popup.
                UIScreenViewMgr.Instance.FocusController.SetFocusGroup(new List<List<GameObject>>() { new List<GameObject>() { _menuVariables.gameObject } }, PrimaryDevice, UINavigation.eLoopType.None, UISound.SoundEvent.eGeneric);
            }
        }
        
        public virtual void SetPopupFocus(int btnId)
        {
            // Focuses button btnId and reactivates the focus controller; does nothing when there
            // are no buttons.
            if (_buttonsCount == 0)
            {
                return;
            }

            // btnId must be a valid renderer index, from 0 to _buttonsCount - 1.
            UIScreenViewMgr.Instance.FocusController.SetFocus(_popupScrollList.Renderers[btnId].gameObject, PrimaryDevice, true, true);
            UIScreenViewMgr.Instance.FocusController.Activate();
        }

        protected void ResetPopupWindow()
        {
            // Detaching the handler before Reset keeps the discarded list from calling back into
            // this view.
            if (_popupScrollList != null)
            {
                _popupScrollList.OnScrollListEvent -= OnScrollListEvent;
                _popupScrollList.Reset();
                _popupScrollList = null;
            }
            _menuVariables.PopupTitle.text = string.Empty;
            _menuVariables.PopupDescription.text = string.Empty;
            _buttonsCount = 0;
        }

        protected void OnScrollListEvent(eScrollListEvents scrollListEvent, UIScrollList<PopupButtonData> scrollList, Device device, object obj)
        {
            switch (scrollListEvent)
            {
                case eScrollListEvents.ItemSelected:
                    // For selection and focus events, obj carries the item index. That index
                    // points into both Data and Renderers.
                    PopupButtonData data = _popupScrollList.Data[(int)obj];
                    OnItemSelected(data, device);
                    break;
                // This is only necessary for vertical popups.
                case eScrollListEvents.ItemFocused:
                    if (_popupData.SortingType == ePopupButtonSorting.Horizontal)
                    {
                    }
                    else
                    {
                        // Focus recolours text only in vertical popups. The as cast skips
                        // renderers that are not UIPopupRenderer.
                        UIPopupRenderer renderer = _popupScrollList.Renderers[(int)obj] as UIPopupRenderer;
                        if (renderer != null)
                        {
                            renderer.SetTextColor(kVerticalPopupRenderFocusTextColor);
                        }
                    }
                    break;

                // This is only necessary for vertical popups.
                case eScrollListEvents.ItemUnfocused:
                    if (_popupData.SortingType == ePopupButtonSorting.Horizontal)
                    {
                    }
                    else
                    {
                        UIPopupRenderer renderer = _popupScrollList.Renderers[(int)obj] as UIPopupRenderer;
                        if (renderer != null)
                        {
                            // Unfocused vertical items go back to the half-transparent text
                            // colour.
                            renderer.SetTextColor(kVerticalPopupRenderUnFocusTextColor);
                        }
                    }
                    break;
            }
        }
        
        protected void OnYesButtonFocused(GameObject go, Device device)
        {
            // Focusing the yes button counts as a positive answer. It is forwarded to
            // OnItemSelected with the flag arguments shown.
            PopupButtonData data = new PopupButtonData();
            data.Type = PopupButtonData.eButtonType.PositiveAnswer;
            OnItemSelected(data, device, false, true, true);
        }
        
        protected void OnNoButtonFocused(GameObject go, Device device)
        {
            // Mirror of OnYesButtonFocused: focusing the no button is forwarded as a negative
            // answer.
            PopupButtonData data = new PopupButtonData();
            data.Type = PopupButtonData.eButtonType.NegativeAnswer;
            OnItemSelected(data, device, false, true, true);
        }

        private enum eMode
        {
            Popup,
            Trc
        }
    }
}
