/*
 * Screen view for the controls menu that wraps ControlsVariables: InitScreen hands it the driving
 * device to build the content, and Show activates focus, sets the trigger prompt atlases and adds
 * input listeners. Back and generic input are passed on only when they come from the driving
 * device.
 */
using UnityEngine;

using System;
using GameFramework.debug;
using Log = GameFramework.debug.Log;

namespace Game
{
    public class ControlsView : UIScreenView
    {

        private ControlsVariables _menuVariables;

        public ControlsView(UIScreenID uiScreenId, UnityEngine.Object prefab, GameObject destObj)
            : base(uiScreenId, prefab, destObj)
        {
        }

        protected override void ResolveAssets()
        {
            // Show and every input handler use _menuVariables, so it must be resolved before they
            // run.
            _menuVariables = uiObject.GetComponent<ControlsVariables>();
        }

        public override void Show()
        {
            base.Show();
            this.OnEntered();
            UIScreenViewMgr.Instance.FocusController.Activate();

            // Both trigger prompts take their sprite atlas from PromptsManager, so their sprites
            // come from the same atlas as the other prompts.
            _menuVariables.LtPrompt.GetComponent<UISprite>().atlas = PromptsManager.Instance.PromptAtlas;
            _menuVariables.RtPrompt.GetComponent<UISprite>().atlas = PromptsManager.Instance.PromptAtlas;
            AddInputBackListener(OnBackInput);
            AddInputGenericListener(OnGenericInput);
        }

        public void InitScreen(GameFramework.Device drivingDevice)
        {
            _menuVariables.SetVariableData(drivingDevice);
        }

        private void OnBackInput(bool isDown, GameFramework.Device device)
        {
            
            // Input from other devices is ignored, so only the player who opened the screen can
            // leave it.
            if (isDown && device == _menuVariables.DrivingDevice)
            {
                OnBackSelected(null, false);
            }
        }

        private void OnGenericInput(UIFocusController.GenericInputs input, bool isDown, GameFramework.Device device)
        {
            if (device == _menuVariables.DrivingDevice)
            {
                _menuVariables.OnGenericInput(input, isDown);
            }
        }

        public override void Hide()
        {
            RemoveInputBackListener();
            RemoveInputGenericListener();
            UIScreenViewMgr.Instance.FocusController.Deactivate();
            // Listeners and focus are removed and prompts cleared before the base hide and OnLeft.
            PromptsManager.Instance.Clear();
            base.Hide();
            OnLeft();
        }
        
        public override void Destroy()
        {
            _menuVariables = null;
            base.Destroy();
        }
    }
}
