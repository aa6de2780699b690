/*
 * Drives a game-ready screen whose scene-side component exposes a single title label.
 * GameReadyView resets its state after showing, reports OnLeft after hiding, and resets again
 * before being destroyed.
 */
using System;

using GameFramework;

using UnityEngine;

namespace Game
{
    public class GameReadyVariables : MonoBehaviour
    {

        [SerializeField]
        private UILabel _screenTitle;
        public UILabel ScreenTitle
        {
            get { return _screenTitle; }
        }


        private void Awake()
        {
        }
    }

    public class GameReadyView : UIScreenView
    {

        /// <summary>
        /// Public flag other code can set; nothing in this class reads it.
        /// </summary>
        public bool IsObserver = false;

        public GameReadyView(UIScreenID uiScreenId, UnityEngine.Object prefab, GameObject destObj)
            : base(uiScreenId, prefab, destObj)
        {
        }

        /// <summary>
        /// Reads the multiplayer setting from the global game setup each time it is accessed.
        /// </summary>
        bool IsMultiplayer
        {
            get { return ManagerSingleton<GlobalData>.Instance.GameSetup.IsMultiplayer; }
        }

        public override void Show()
        {
            base.Show();
            // Reset runs after base.Show, so the screen is reset each time it becomes visible.
            Reset();  
        }

        public override void Hide()
        {
            base.Hide();
            OnLeft();
        }

        protected override void Init()
        {
            base.Init();

        }

        protected override void Reset()
        {
            base.Reset();
        }

        protected override void ResolveAssets()
        {
            base.ResolveAssets();
            Transform frontPanel = uiObject.transform.FindChild("GameReadyFrontPanel");
        }

        public override void Destroy()
        {
            Reset();
            base.Destroy();
        }
    }
}
