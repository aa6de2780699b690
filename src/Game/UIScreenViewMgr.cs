/*
 * Lazily created singleton that owns every loaded UIScreenView, keyed by screen ID, and records
 * which screens are shown. Screens are built through UIScreenFactory under the object tagged with
 * the given layer name and are reference-counted through ScreenCount, so a screen is destroyed
 * only when DestroyScreen matches its last CreateScreen. EnterScreen, LeaveScreen, FocusScreen and
 * UnfocusScreen forward to the screen's own methods and ignore IDs that were never created. The
 * focus controller and UI camera are looked up once at construction, and every screen view reads
 * them through Instance.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using GameFramework;
using Game;
using Game.EventData;

namespace Game
{
    // Container for UIScreenViews
    public class UIScreenViewMgr
    {
        private Dictionary<UIScreenID, UIScreenView> loadedScreens = null;

        public delegate void UIEvent(UIEventID eventId, object obj);

        public event UIEvent OnUIEvent = delegate {};

        private static UIScreenViewMgr instance;

        public Camera UIMainCamera { get; private set; }

        public UIFocusController FocusController { get; private set; }

        public static UIScreenViewMgr Instance
        {
            get
            {
                // The constructor stores itself in instance, so the new object is not assigned
                // here.
                if (instance == null)
                    new UIScreenViewMgr();
                return instance;
            }
        }

        public UIScreenViewMgr()
        {
            // A later construction returns at once and stays uninitialized, so callers use
            // Instance rather than new.
            if (instance != null)
                return;
            instance = this;
            Initialize();
        }

        public List<UIScreenID> VisibleScreens
        {
            // Returns a copy, so callers cannot change the internal list.
            get { return new List<UIScreenID>(_visibleScreens); }
        }

        void Initialize()
        {
            loadedScreens = new Dictionary<UIScreenID, UIScreenView>();
            _visibleScreens = new List<UIScreenID>();

            if (UIConfig.HasUIFocusController)
            {
                UIRoot root = UnityEngine.Object.FindObjectOfType(typeof(UIRoot)) as UIRoot;
                // Without a UIRoot, initialization stops here, leaving both FocusController and
                // UIMainCamera null.
                if (root == null)
                {
                    return;
                }

                FocusController = root.GetComponent<UIFocusController>();
            }

            GameObject cameraTag = GameObject.FindGameObjectWithTag("UIMainCamera");

            // A missing UIMainCamera tag leaves UIMainCamera null, and screens then assign null to
            // their anchors.
            if (cameraTag == null)
            {
                return;
            }

            UIMainCamera = cameraTag.GetComponent<Camera>();
        }

        public void CreateScreen(UIScreenID screenId, string UILayer)
        {
            UIScreenView screen = null;

            if (!loadedScreens.ContainsKey(screenId))
            {
                // If no object carries the layer tag, the factory receives a null parent.
                GameObject screenParent = GameObject.FindGameObjectWithTag(UILayer);
                screen = UIScreenFactory.CreateScreenFromID(screenId, screenParent);

                loadedScreens.Add(screenId, screen);
            }
            else
            {
                screen = loadedScreens[screenId];
                // Repeat creation reuses the existing screen. For example, creating it twice makes
                // the count 2, the first DestroyScreen lowers it to 1, and the second destroys it.
                ++screen.ScreenCount;
            }
        }

        public void DestroyScreen(UIScreenID screenId)
        {
            if (loadedScreens.ContainsKey(screenId))
            {
                if (loadedScreens[screenId].ScreenCount > 1)
                {
                    --loadedScreens[screenId].ScreenCount;
                }
                else
                {
                    UIScreenView screen = loadedScreens[screenId];
                    if (screen != null)
                    {
                        // The screen is torn down before its entry and the factory's record are
                        // removed.
                        screen.Destroy();
                        loadedScreens.Remove(screenId);
                        UIScreenFactory.DestroyScreenFromID(screenId);
                    }
                }
            }
        }

        public void EnterScreen(UIScreenID screenId, GameFramework.Device primaryDevice)
        {
            if (loadedScreens.ContainsKey(screenId))
            {
                UIScreenView screen = loadedScreens[screenId];
                if (screen != null)
                {
                    screen.PrimaryDevice = primaryDevice;
                    screen.Show();

                    // Keep track of visible screens.
                    _visibleScreens.Add(screenId);
                }
            }
        }

        public void LeaveScreen(UIScreenID screenId)
        {
            // This may or may not be correct, we don't want to reset the PrimaryDevice
            // for every screen that is left. We only want to reset the primary device
            // for top level screens.
            if (loadedScreens.ContainsKey(screenId))
            {
                UIScreenView screen = loadedScreens[screenId];
                if (screen != null)
                {
                    screen.Hide();
                    screen.PrimaryDevice = GameFramework.Device.Invalid;
                    // Keep track of visible screens.
                    _visibleScreens.Remove(screenId);
                }
            }
        }

        public void FocusScreen(UIScreenID screenId)
        {
            if (loadedScreens.ContainsKey(screenId))
            {
                UIScreenView screen = loadedScreens[screenId];
                if (screen != null)
                {
                    screen.Focus();
                }
            }
        }

        public void UnfocusScreen(UIScreenID screenId)
        {
            if (loadedScreens.ContainsKey(screenId))
            {
                UIScreenView screen = loadedScreens[screenId];
                if (screen != null)
                {
                    screen.Unfocus();
                }
            }
        }

        public UIScreenView GetScreen(UIScreenID screenId)
        {
            if (loadedScreens.ContainsKey(screenId))
            {
                UIScreenView screen = loadedScreens[screenId];
                return screen;
            }
            return null;
        }

        public void DispatchEvent(UIEventID eventId, object obj)
        {
            // OnUIEvent starts with an empty handler, so raising it with no subscribers is valid.
            OnUIEvent(eventId, obj);
        }

        /// <summary>
        /// Screen IDs in the order they were entered.
        /// </summary>
        List<UIScreenID> _visibleScreens;
    }
}
