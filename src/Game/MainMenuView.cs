/*
 * Drives the main menu screen, which is a vertical scroll list of buttons with an optional sub
 * menu that opens under a chosen button. SetMainMenuDB builds the main list and its focus group,
 * and SetSubMenuDB with FocusSubMenu opens a sub menu by pushing lower buttons down.
 * OnSubMenuClosed and ClearSubMenu undo that shift. Hiding is deferred: Hide starts an outro or
 * screen wipe, and base.Hide runs only once that finishes. The 2D intro starts when the 3D stadium
 * reports DoorsOpen, or right away if the stadium is already in that state, and its end enables
 * back input, focus and prompts.
 */
using GameFramework;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Game
{
    public class MainMenuView : UIScreenView
    {
        protected const int kNumberOfVisibleItems   = 6;
        protected const int kSubMenuButtonsMin      = 2;
        protected const float kLockedAlpha = 0.3f;
        protected const float kFullAlpha = 1.0f;
        protected const float kReflectionLockedAlpha = 0.1f;
        protected const float kReflectionFullAlpha = 0.3f;
        private const float _kPS4PromptsSpacing = 75.0f;

        /// <summary>
        /// Scene-side holder for containers, renderer prefab, title label and animation
        /// controllers; set in ResolveAssets and cleared in Destroy, so most methods need
        /// ResolveAssets to have run first.
        /// </summary>
        protected MainMenuVariables _menuVariables;
        /// <summary>
        /// Maps each unlocked main-menu renderer's GameObject to its button data; locked entries
        /// are never added.
        /// </summary>
        protected Dictionary<GameObject, CommonButtonData> _mainMenuInfos;
        private UIScrollList<CommonButtonData> _scrollList;
        private UIScrollList<CommonButtonData> _subScrollList;
        private bool _isLeaderboardsButtonVisible;
        /// <summary>
        /// Focus group for the main list: one inner list per unlocked button, each holding a single
        /// GameObject, which gives a one-column vertical navigation.
        /// </summary>
        protected List<List<GameObject>> _mainMenuNav;
        protected Dictionary<GameObject, CommonButtonData> _subMenuInfos;
        protected List<List<GameObject>> _subMenuNav;
        /// <summary>
        /// Set when the 2D intro finishes; WaitForIntroThenAnimateSubMenu polls it every frame.
        /// </summary>
        protected bool _introAnimFinished;
        private bool _goingIntoGame;

        protected readonly Vector3 kButtonDelta             = new Vector3(0, -98, 0);
        protected readonly Vector3 kSubMenuDelta            = new Vector3(0, -98, 0);
        protected readonly Vector3 kSubMenuOrigin           = new Vector3(-450, 350, 0);
        protected readonly Vector3 kAnimOffset              = new Vector3( 40, 0, 0 );
        protected readonly string kFocusedButtonSprite      = "menu_selectedButton";
        protected float kLowAlpha                           = 0.2f;

        protected MainMenuComponent.ePlayMainMenuSection _currentPlaySelection      = MainMenuComponent.ePlayMainMenuSection.NoSelection;
        protected MainMenuComponent.eExtrasMainMenuSection _currentExtrasSelection  = MainMenuComponent.eExtrasMainMenuSection.NoSelection;
        /// <summary>
        /// Starts true; FocusSubMenu clears it and FocusMainMenu or OnSubMenuClosed set it again.
        /// </summary>
        protected bool _subMenuClosed                                               = true;

        public MainMenuView( UIScreenID uiScreenId, UnityEngine.Object prefab, GameObject destObj ) : base(uiScreenId, prefab, destObj) { }

        public bool IsLeaderboardsButtonVisible { get { return _isLeaderboardsButtonVisible; } }
        public bool SubMenuClosed               { get { return _subMenuClosed; } }
        public bool GoingIntoGame               { get { return _goingIntoGame; } set { _goingIntoGame = value; } }

        public override void Show()
        {
            // The active roster is loaded and the stadium-animation handler attached before
            // OnEntered, so a DoorsOpen event reaching On3dSceneAnimationFinished can start the 2D
            // intro.
            base.Show();
            
            ManagerSingleton<SimulationDataManager>.Instance.LoadAndSetActiveRoster();
            SetCommonBackgroundVisibility(false);
            ManagerSingleton<FrontEndSceneManager>.Instance.On3dSceneAnimationFinished += On3dSceneAnimationFinished;
            OnEntered();
        }

        public override void Hide()
        {
            RemoveInputBackListener();
            UIScreenViewMgr.Instance.FocusController.Deactivate();
            UIScreenViewMgr.Instance.FocusController.UnsetFocus(true);
            UIScreenViewMgr.Instance.FocusController.ResetDevicesMapping();
            UIScreenViewMgr.Instance.FocusController.ResetFocusGroup(GameFramework.Device.UnityInputDevice1);
            // On the normal path only the outro is started here; base.Hide and OnLeft run later
            // from OnAnimationFinished when the Outro clip ends.
            if ( !GoingIntoGame )
            {
                PlayScreenAnimation( MainMenuVariables.eAnimationControllerType.Menu2D, MainMenuVariables.eAnimationList.Outro );
            }
            else
            {
                // When entering a game, the screen is hidden only after the wipe reaches Closed,
                // so the menu stays drawn under the wipe until it is covered.
                ManagerSingleton<BladeScreenWipe>.Instance.WipeScreenToStateWithDelay( 0, BladeScreenWipe.eWipeState.Closed, () =>
                {
                    base.Hide();
                    OnLeft();
                } );
            }
            // Detached right away, even though hiding completes later, so stadium animations after
            // this point no longer drive the menu.
            ManagerSingleton<FrontEndSceneManager>.Instance.On3dSceneAnimationFinished -= On3dSceneAnimationFinished;
            ManagerSingleton<PromptsManager>.Instance.Clear();
        }

        /// <summary>
        /// Coroutine that starts the swipe animation on each renderer in turn, waiting delay
        /// seconds after each, then checks all renderers once per frame. The screen animation is
        /// played only when no renderer reports IsAnimating. For example, 4 renderers and a 0.1
        /// delay take 0.4 seconds to start, and then the coroutine waits for the slowest one to
        /// finish.
        /// </summary>
        private IEnumerator PlayButtonAnimation( UICommonRenderer.eButtonSwipeAnimations buttonAnim, MainMenuVariables.eAnimationControllerType controllerType, MainMenuVariables.eAnimationList animationType, float delay )
        {
            bool isAButtonAnimating = false;
            UICommonRenderer renderer;
            for (int i = 0; i < _scrollList.Renderers.Count; i++)
            {
                renderer = _scrollList.Renderers[i].GetComponent<UICommonRenderer>();
                if( renderer != null )
                {
                    renderer.PlayAnimation(buttonAnim);
                }
                yield return new WaitForSeconds(delay);
            }
            while (true)
            {
                isAButtonAnimating = false;
                for (int j = 0; j < _scrollList.Renderers.Count; j++)
                {
                    renderer = _scrollList.Renderers[j].GetComponent<UICommonRenderer>();
                    if( renderer != null && renderer.IsAnimating )
                    {
                        isAButtonAnimating = true;
                    }
                }
                if (!isAButtonAnimating)
                {
                    PlayScreenAnimation(controllerType, animationType);
                    yield break;
                }
                yield return null;
            }
        }

        private void CloseSubMenuAnim()
        {
            // Slides the sub container back by kAnimOffset, 40 units to the left, undoing the
            // slide added in SetSubMenuDB.
            Vector3 toPosition  = _menuVariables.SubMenuContainer.gameObject.transform.localPosition - kAnimOffset;
            // The second argument is the tween duration, so this reuses the 0.1 value for a 0.1
            // second slide.
            TweenPosition tween = TweenPosition.Begin(_menuVariables.SubMenuContainer, kReflectionLockedAlpha, toPosition);
            tween.PlayForward();
            // The true flag registers OnSubMenuClosed as a one-shot callback, so it runs once when
            // this tween ends.
            EventDelegate.Add(tween.onFinished, OnSubMenuClosed, true);
        }

        private void OnSubMenuClosed()
        {
            _subMenuClosed      = true;
            // kButtonDelta.y is -98, so this height is negative: 3 sub items give -294.
            // Subtracting it moves every main button below the parent section up by 294, reversing
            // the push done in SetSubMenuDB.
            float subListHeight = _subScrollList.Renderers.Count * kButtonDelta.y;
            for (int i = (int)_currentPlaySelection + 1; i < _scrollList.Renderers.Count; i++)
            {
                _scrollList.Renderers[i].gameObject.transform.localPosition -= new Vector3(0, subListHeight, 0);
            }
            ClearSubMenu();
            UIScreenViewMgr.Instance.FocusController.UnsetFocus(true);
            UIScreenViewMgr.Instance.FocusController.ResetDevicesMapping();
            UIScreenViewMgr.Instance.FocusController.ResetFocusGroup(GameFramework.Device.UnityInputDevice1);
            // Closing the sub menu also plays the 2D outro, and its completion hides the screen
            // through OnAnimationFinished.
            PlayScreenAnimation( MainMenuVariables.eAnimationControllerType.Menu2D, MainMenuVariables.eAnimationList.Outro );
        }

        /// <summary>
        /// Coroutine that delays opening a sub menu until the 2D intro has finished, so its layout
        /// and focus group are not replaced by the intro's setup.
        /// </summary>
        public IEnumerator WaitForIntroThenAnimateSubMenu( MainMenuComponent.ePlayMainMenuSection parentSection, List<CommonButtonData> subMenuData, int subSection )
        {
            while( !_introAnimFinished )
            {
                yield return null;
            }
            SetSubMenuDB( parentSection, subMenuData );
            FocusSubMenu( (int)parentSection, subSection );
        }

        private void PlayScreenAnimation( MainMenuVariables.eAnimationControllerType controllerType, MainMenuVariables.eAnimationList animationType )
        {
            int cont = (int)controllerType;
            int type = (int)animationType;
            // If the controller array is missing, too short for this index, or holds null there,
            // the finish handler is called at once, so Intro and Outro side effects still happen
            // without an animation.
            if( _menuVariables.AnimationController != null && _menuVariables.AnimationController.Length > cont && _menuVariables.AnimationController[cont] != null )
            {
                PlayAnimation( _menuVariables.AnimationController[cont], type );
            }
            else
            {
                OnAnimationFinished( animationType );
            }
        }

        private void OnAnimationFinished( MainMenuVariables.eAnimationList clip )
        {
            switch( clip )
            {
                case MainMenuVariables.eAnimationList.Intro:
                    {
                        // Once set, this unblocks any WaitForIntroThenAnimateSubMenu coroutine on
                        // its next frame.
                        _introAnimFinished = true;
                        AddInputBackListener(OnBackInput);
                        UIScreenViewMgr.Instance.FocusController.Activate();
                        DispatchEvent( UIEventID.eIntroAnimationComplete, PrimaryDevice );
                        // Adds a fresh ButtonPrompt component to the variables object and makes it
                        // the only prompt, a B button labelled Back.
                        List<ButtonPrompt> prompts = new List<ButtonPrompt>() { _menuVariables.gameObject.AddComponent<ButtonPrompt>().Init( PromptType.eB_Button, UILocalization.kPromptBack ) };
                        ManagerSingleton<PromptsManager>.Instance.Set( prompts, true );
                    }
                    break;
                
                case MainMenuVariables.eAnimationList.Outro:
                    {
                        // Completes the hide deferred by Hide or OnSubMenuClosed.
                        base.Hide();
                        OnLeft();
                    }
                    break;
                
                case MainMenuVariables.eAnimationList.SubMenuOutro:
                case MainMenuVariables.eAnimationList.RefreshAnimationCallback:
                default:
                    break;
            }
        }

        private void On3dSceneAnimationFinished( FrontEndSceneManager.eAnimationList clip )
        {
            switch( clip )
            {
                case FrontEndSceneManager.eAnimationList.Intro:
                    {
                        DispatchEvent( UIEventID.eStadiumIntroFinished, this );
                    }
                    break;
                
                case FrontEndSceneManager.eAnimationList.DoorsOpen:
                    {
                        // The stadium doors opening is the trigger for the 2D menu intro.
                        PlayScreenAnimation( MainMenuVariables.eAnimationControllerType.Menu2D, MainMenuVariables.eAnimationList.Intro );
                    }
                    break;
            }
        }

        public void SetLeaderboardPromptStatus( bool usable )
        {
            // Stores the flag for IsLeaderboardsButtonVisible and marks the Y button prompt as
            // usable or not.
            _isLeaderboardsButtonVisible = usable;
            ManagerSingleton<PromptsManager>.Instance.SetPromptUsable( PromptType.eY_Button, usable );
        }

        protected override void Reset()
        {
            base.Reset();
            if ( _mainMenuInfos != null )
            {
                // Handlers are detached from each button before the map is dropped, so later
                // releases on these objects no longer reach this view.
                foreach (GameObject key in _mainMenuInfos.Keys)
                {
                    UIEventDeviceListener.Get(key).onItemReleased -= OnMainMenuSelect;
                }
                _mainMenuInfos = null;
            }
            _mainMenuNav = null;
            ResetSubMenu();
        }

        private void ResetSubMenu()
        {
            if (_subMenuInfos != null)
            {
                foreach (GameObject key in _subMenuInfos.Keys)
                {
                    // Detaches OnSubMenuSelect from each sub button's press event before the map
                    // is dropped.
                    UIEventDeviceListener.Get(key).onItemPressed -= OnSubMenuSelect;
                }
                _subMenuInfos = null;
            }
            _subMenuNav = null;
        }

        protected override void ResolveAssets()
        {
            _menuVariables      = uiObject.GetComponent<MainMenuVariables>();
            GameObject stadium  = GameObject.FindGameObjectWithTag( "MainMenusStadium" );
            Transform frontPanel= uiObject.transform.FindChild("MainMenuFrontPanel");
            // The leaderboard prompt state follows Utils.CanDisplayLeaderboards, set once when
            // assets resolve.
            if ( !Utils.CanDisplayLeaderboards() )
            {
                SetLeaderboardPromptStatus(false);
            }
            else if( Utils.CanDisplayLeaderboards() )
            {
                SetLeaderboardPromptStatus(true);
            }
            // Routes the animation callbacks from the menu variables to OnAnimationFinished;
            // Destroy removes this subscription.
            _menuVariables.OnAnimationFinished += OnAnimationFinished;
        }

        protected void OnMainMenuSelect( GameObject source, Device device )
        {
            // Input from any device other than the primary one is ignored.
            if( device == PrimaryDevice )
            {
                if( !_subMenuClosed )
                {
                    // An open sub menu is backed out of first, then the selection is reported with
                    // its lock flag. source must be a key of _mainMenuInfos, or the dictionary
                    // lookup throws.
                    OnBackSelected(null, true);
                }
                OnItemSelected( _mainMenuInfos[source], device, _mainMenuInfos[source].IsLocked );
            }
        }
        
        protected void OnSubMenuSelect( GameObject source, Device device )
        {
            if( device == PrimaryDevice )
            {
                // A null source, meaning no matching sub button, is handled like a locked item and
                // plays the error sound.
                if( source != null && !_subMenuInfos[source].IsLocked )
                {
                    EventData.ItemSelectionData data = new EventData.ItemSelectionData( device, _subMenuInfos[source] );
                    DispatchEvent( UIEventID.eSubMenuItemSelection, data );
                    PlaySoundEvent( UISound.SoundType.eSelect, true );
                }
                else
                {
                    PlaySoundEvent( UISound.SoundType.eError, true );
                }
            }
        }

        protected void OnBackInput( bool isDown, Device device )
        {
            // Only a press (isDown) on the primary device counts as back, so releases do nothing.
            if( device == PrimaryDevice && isDown )
            {
                OnBackSelected(null, true);
            }
        }

        protected override void SuspendFocus()
        {
            if( UIConfig.HasUIFocusController )
            {
                FocusData data;
                // Walks devices from UnityInputDevice1 while the enum's integer value is below 4,
                // saving each device's current focus data. Devices with no focus keep their
                // earlier saved entry.
                for( Device device = Device.UnityInputDevice1; (int)device < 4; device++ )
                {
                    data = UIScreenViewMgr.Instance.FocusController.GetCurrentFocusData( device );
                    if( data != null )
                    {
                        _suspendedFocusData[device] = data;
                    }
                }
            }
            HasFocus = false;
        }
        
        public override void Unfocus()
        {
            base.Unfocus();

            // Clears the focused object in each saved entry but keeps the entries in
            // _suspendedFocusData.
            for( Device device = Device.UnityInputDevice1; (int)device < 4; device++ )
            {
                if( _suspendedFocusData[device] != null )
                {
                    _suspendedFocusData[device].Focus = null;
                }
            }
        }
        
        public override void Destroy()
        {
            // Reset runs first because it still reads the button maps, and the animation handler
            // is removed before _menuVariables is cleared.
            Reset();
            _menuVariables.OnAnimationFinished -= OnAnimationFinished;
            _menuVariables = null;
            base.Destroy();
        }

        public void SetMainMenuDB( List<CommonButtonData> mainMenuData, bool usePlayMenu )
        {
            // The title shows the Play label when usePlayMenu is true and the Extras label
            // otherwise.
            _menuVariables.MenuTitle.text = usePlayMenu ? UILocalization.kPlayLabel : UILocalization.kExtrasLabel;
            _currentPlaySelection = MainMenuComponent.ePlayMainMenuSection.NoSelection;
            _mainMenuNav = new List<List<GameObject>>() { new List<GameObject>() { } };
            _mainMenuInfos = new Dictionary<GameObject, CommonButtonData>();
            // Both scroll lists share the same renderer prefab, show up to 6 items and use a
            // 98-unit downward step.
            _scrollList = new UIScrollList<CommonButtonData>(_menuVariables.MenuContainer, _menuVariables.MainMenuRenderer, kNumberOfVisibleItems, kButtonDelta );
            _subScrollList = new UIScrollList<CommonButtonData>(_menuVariables.SubMenuContainer, _menuVariables.MainMenuRenderer, kNumberOfVisibleItems, kButtonDelta );
            if( mainMenuData.Count > 0 )
            {
                _scrollList.SetData(mainMenuData);
            }
            _mainMenuNav = new List<List<GameObject>>();
            // Renderer i is assumed to belong to data item i, so the list must have at least as
            // many renderers as data items.
            for (int i = 0; i < mainMenuData.Count; i++)
            {
                if( mainMenuData[i].IsLocked )
                {
                    // A locked button is drawn at 0.2 alpha and is kept out of the nav group and
                    // the info map. Focus skips it, and a scroll-list selection of it reaches
                    // OnItemSelected with the locked flag.
                    _scrollList.Renderers[i].GetComponent<UIObjectAlpha>().Alpha = kLowAlpha;
                }
                else
                {
                    _mainMenuNav.Add(new List<GameObject>() { _scrollList.Renderers[i].gameObject });
                    _mainMenuInfos.Add(_scrollList.Renderers[i].gameObject, mainMenuData[i]);

                    UIButtonColor[] buttons = _scrollList.Renderers[i].GetComponents<UIButtonColor>();
                    if( buttons != null )
                    {
                        for( int j = 0; j < buttons.Length; j++ )
                        {
                            buttons[j].alwaysRefreshColor = true;
                        }
                    }
                }
            }
            // With no data, no focus group is set and the previous group stays in place.
            if( mainMenuData.Count > 0 )
            {
                UIScreenViewMgr.Instance.FocusController.SetFocusGroup( _mainMenuNav, PrimaryDevice, UINavigation.eLoopType.Vertical, UISound.SoundEvent.eGeneric, true, false );
            }
            // If the stadium is already in InitState or DoorsOpen, no DoorsOpen event will arrive
            // to start the intro, so it is played here.
            if ( ManagerSingleton<FrontEndSceneManager>.Instance.GetCurrentAnimatorState( FrontEndSceneManager.eAnimationControllerType.Stadium ) == FrontEndSceneManager.eAnimationList.InitState ||
                 ManagerSingleton<FrontEndSceneManager>.Instance.GetCurrentAnimatorState( FrontEndSceneManager.eAnimationControllerType.Stadium ) == FrontEndSceneManager.eAnimationList.DoorsOpen )
            {
                PlayScreenAnimation( MainMenuVariables.eAnimationControllerType.Menu2D, MainMenuVariables.eAnimationList.Intro );
            }
        }

        public void SetSubMenuDB( MainMenuComponent.ePlayMainMenuSection parentSection, List<CommonButtonData> subMenuData )
        {
            _currentPlaySelection = parentSection;
            _subMenuNav = new List<List<GameObject>>();
            _subMenuInfos = new Dictionary<GameObject, CommonButtonData>();

            // The container is reset to its origin before the offset below is added, so repeated
            // calls do not add up.
            _menuVariables.SubMenuContainer.gameObject.transform.localPosition = kSubMenuOrigin;

            if( subMenuData.Count > 0 )
            {
                _subScrollList.SetData(subMenuData);
            }

            GameObject renderer   = _scrollList.Renderers[(int)parentSection].gameObject;
            // Places the sub menu one row below the parent button. For example, a parent at
            // (0,-98,0) puts the container at (-450, 350-98-98, 0) = (-450,154,0).
            _menuVariables.SubMenuContainer.gameObject.transform.localPosition += renderer.transform.localPosition + kSubMenuDelta;

            // The tween then slides it 40 units to the right from that spot; CloseSubMenuAnim
            // reverses the slide.
            Vector3 toPosition  = _menuVariables.SubMenuContainer.gameObject.transform.localPosition + kAnimOffset;
            TweenPosition tween = TweenPosition.Begin(_menuVariables.SubMenuContainer, kReflectionLockedAlpha, toPosition);
            // Negative height, -98 per sub renderer; adding it pushes every main button after the
            // parent down to make room, and OnSubMenuClosed subtracts the same amount.
            float subListHeight = _subScrollList.Renderers.Count * kButtonDelta.y;
            for (int i = (int)_currentPlaySelection + 1; i < _scrollList.Renderers.Count; i++)
            {
                _scrollList.Renderers[i].gameObject.transform.localPosition += new Vector3(0, subListHeight, 0);
            }

            _subMenuNav = new List<List<GameObject>>();
            // Locked sub items are dimmed and left out of navigation and the info map, as in
            // SetMainMenuDB.
            for (int i = 0; i < subMenuData.Count; i++)
            {
                if( subMenuData[i].IsLocked )
                {
                    _subScrollList.Renderers[i].GetComponent<UIObjectAlpha>().Alpha = kLowAlpha;
                }
                else
                {
                    _subMenuNav.Add(new List<GameObject>() { _subScrollList.Renderers[i].gameObject });
                    _subMenuInfos.Add(_subScrollList.Renderers[i].gameObject, subMenuData[i]);
                }
            }
            if (subMenuData.Count > 0)
            {
                UIScreenViewMgr.Instance.FocusController.SetFocusGroup(_subMenuNav, PrimaryDevice, UINavigation.eLoopType.Vertical, UISound.SoundEvent.eGeneric, true, false);
            }
        }

        public void ClearSubMenu()
        {
            // Puts the sub container back on the main container and lays the main buttons out
            // again at i times the step, so index 3 sits at (0,-294,0) whatever shifts came
            // before.
            _menuVariables.SubMenuContainer.gameObject.transform.localPosition = _menuVariables.MenuContainer.transform.localPosition;
            _subScrollList.Reset();
            for (int i = 0; i < _scrollList.Renderers.Count; i++)
            {
                _scrollList.Renderers[i].gameObject.transform.localPosition = i * kButtonDelta;
            }
            if (_subMenuInfos != null)
            {
                _subMenuInfos.Clear();
            }
        }

        public void FocusMainMenu( int selectedIndex )
        {
            // Returns focus to the main list, routes scroll events from it instead of the sub
            // list, and removes the release handlers that FocusSubMenu added.
            UIScreenViewMgr.Instance.FocusController.SetFocusGroup(_mainMenuNav, PrimaryDevice, UINavigation.eLoopType.Vertical, UISound.SoundEvent.eGeneric, true, false );
            _subScrollList.OnScrollListEvent -= OnScrollListEvent;
            _scrollList.OnScrollListEvent += OnScrollListEvent;
            foreach (GameObject key in _mainMenuInfos.Keys)
            {
                UIEventDeviceListener.Get(key).onItemReleased -= OnMainMenuSelect;
            }
            if ( _subMenuInfos != null )
            {
                _subMenuInfos.Clear();
            }
            _subMenuClosed                              = true;
        }

        public void FocusSubMenu( int mainSectionIndex, int selectedIndex )
        {
            UIScreenViewMgr.Instance.FocusController.SetFocusGroup( _subMenuNav, PrimaryDevice, UINavigation.eLoopType.Vertical, UISound.SoundEvent.eGeneric, true, false );
            // Sends a release OnPress to the parent button, then styles it with the selected
            // sprite and a black label, so it still looks chosen while focus is in the sub list.
            UICamera.Notify( _mainMenuNav[mainSectionIndex][0], "OnPress", false);
            _mainMenuNav[mainSectionIndex][0].GetComponentInChildren<UISprite>().spriteName = kFocusedButtonSprite;
            _mainMenuNav[mainSectionIndex][0].GetComponentInChildren<UILabel>().color = Color.black;
            _subScrollList.OnScrollListEvent += OnScrollListEvent;
            _scrollList.OnScrollListEvent -= OnScrollListEvent;
            // While a sub menu is open, releasing any unlocked main button calls OnMainMenuSelect,
            // which closes the sub menu before reporting the new choice.
            foreach( GameObject key in _mainMenuInfos.Keys )
            {
                UIEventDeviceListener.Get( key ).onItemReleased += OnMainMenuSelect;
            }
            _subMenuClosed                              = false;
        }

        protected void OnScrollListEvent( eScrollListEvents scrollListEvent, UIScrollList<CommonButtonData> scrollList, Device device, object obj )
        {
            switch( scrollListEvent )
            {
                case eScrollListEvents.ItemSelected:
                    {
                        // For ItemSelected, obj is the index of the chosen item in that list's
                        // data.
                        CommonButtonData buttonData = scrollList.Data[((int)obj)];
                        if( scrollList == _subScrollList )
                        {
                            // The button is found by scanning the map for an entry whose value is
                            // == buttonData. With no match, Key is null and OnSubMenuSelect plays
                            // the error sound.
                            OnSubMenuSelect( _subMenuInfos.FirstOrDefault( x => x.Value == buttonData ).Key, device );
                        }
                        else if( scrollList == _scrollList )
                        {
                            // Locked main buttons are not in the map, so a null key means a locked
                            // or unmapped item, which is reported directly with its lock flag if
                            // it came from the primary device.
                            GameObject mainKey = _mainMenuInfos.FirstOrDefault( x => x.Value == buttonData ).Key;
                            if( mainKey != null )
                            {
                                OnMainMenuSelect( mainKey, device );
                            }
                            else if( device == PrimaryDevice )
                            {
                                OnItemSelected( buttonData, device, buttonData.IsLocked );
                            }
                        }
                    }
                    break;
                
                case eScrollListEvents.ItemFocused:
                    break;
                
                case eScrollListEvents.ItemUnfocused:
                    break;
            }
        }
    }
}
