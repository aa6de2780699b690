/*
 * Runs the start screen. ResolveAssets subscribes to the panel's animation event and the 3D
 * scene's animation event, and Destroy removes both. Input does nothing until
 * SetStartButtonActive(true); then a Start press dispatches eNavContinue.
 * RequestStartButtonOutroAnimation hides the button and plays the front panel Outro. When that
 * ends, the 3D camera is sent to CameraBack, and its completion dispatches
 * eStartMenuCameraBackAnimComplete.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;


namespace Game
{
	public class StartMenuView : UIScreenView
	{
		/// <summary>
		/// Set in ResolveAssets and cleared in Destroy; every other method needs it set.
		/// </summary>
		private StartMenuVariables _menuVariables;
        private List<List<GameObject>> _navigation = null;
		/// <summary>
		/// Gates OnGenericInput; it is false from Init until SetStartButtonActive(true).
		/// </summary>
		private bool _activeInputs;

		/// <summary>
		/// Set true when the 3D Intro or DoorsOpen clip ends; set false in Init and when the panel
		/// Outro ends.
		/// </summary>
		public bool IsAnimationComplete { get; private set; }

		/// <summary>
		/// Show resets it to false, so it must be set after Show and before Hide for the wipe to
		/// run.
		/// </summary>
		public bool ContinuingGame { get; set; }

        public StartMenuView(UIScreenID uiScreenId, UnityEngine.Object prefab, GameObject destObj)
            : base(uiScreenId, prefab, destObj)
        {
        }

		public override void Show()
		{
			base.Show();

			ContinuingGame = false;
			SetCommonBackgroundVisibility(false);
            UIScreenViewMgr.Instance.FocusController.Activate();
            AddInputGenericListener(OnGenericInput);

			OnEntered();
		}

		public override void Hide()
		{
            RemoveInputGenericListener();

			if(ContinuingGame)
			{
				// With a zero delay, base.Hide and OnLeft still wait for the wipe's callback at
				// Closed.
				ManagerSingleton<BladeScreenWipe>.Instance.WipeScreenToStateWithDelay(0f, BladeScreenWipe.eWipeState.Closed, () =>
				{
					base.Hide();
					OnLeft();
				});
			}
			else
			{
				base.Hide();
				OnLeft();
			}
		}

		private void PlayScreenAnimation(StartMenuVariables.eAnimationControllerType controllerType, StartMenuVariables.eAnimationList animationType)
		{
			int eAnimationPanelIdx = (int)controllerType;
			int eAnimationType = (int)animationType;
			// FrontPanel gives index 0. With a null or empty array, or a null entry, the clip is
			// reported finished at once, so the Outro's camera step still happens.
			if (_menuVariables.AnimationController != null && _menuVariables.AnimationController.Length > eAnimationPanelIdx && _menuVariables.AnimationController[eAnimationPanelIdx] != null)
			{
				PlayAnimation(_menuVariables.AnimationController[eAnimationPanelIdx], eAnimationType);
			}
			else
			{
				OnAnimationFinished(animationType);
			}
			
		}
		private void OnAnimationFinished(StartMenuVariables.eAnimationList clip)
		{
			switch (clip)
			{
				case StartMenuVariables.eAnimationList.Intro:
					break;
				case StartMenuVariables.eAnimationList.Outro:
					IsAnimationComplete = false;
					// Control comes back through On3dSceneAnimationFinished with CameraBack.
					ManagerSingleton<FrontEndSceneManager>.Instance.SetFrontEndState(FrontEndSceneManager.eAnimationList.CameraBack, false);
					break;
				default:
					break;
			}
		}

		protected override void Init()
		{
			_activeInputs  = false;
			IsAnimationComplete = false;
			// _menuVariables must already be set by ResolveAssets here.
			_menuVariables.StartButtonLabel.text = UILocalization.kStartButton;
			base.Init();
			// Remaps the eSelect entry, which OnGenericInput plays on a Start press.
			_soundMap[UISound.SoundType.eSelect] = UISound.SoundEvent.eStartMenu;
		}

		public void SetStartButtonActive(bool isActive)
		{
			_activeInputs = isActive;
            _menuVariables.StartButton.SetActive(isActive);
		}

		public void RequestStartButtonOutroAnimation()
		{
			_menuVariables.StartButton.SetActive(false);
			PlayScreenAnimation(StartMenuVariables.eAnimationControllerType.FrontPanel, StartMenuVariables.eAnimationList.Outro);
		}

		public void SetFullScreenCurtain(bool isVisible)
		{
			_menuVariables.FullScreenCurtain.gameObject.SetActive(isVisible);
		}

        private void OnGenericInput(UIFocusController.GenericInputs input, bool isDown, GameFramework.Device device)
        {
            if (_activeInputs)
            {
                switch (input)
                {
                    // Both inputs count as a start press.
                    case UIFocusController.GenericInputs.InputsCountStart:
                    case UIFocusController.GenericInputs.Start:
                        PlaySoundEvent(UISound.SoundType.eSelect, true);
                        DispatchEvent(UIEventID.eNavContinue, device);
                        break;
                }
            }
        }

		protected override void ResolveAssets()
		{
			_menuVariables = uiObject.GetComponent<StartMenuVariables>();
			_menuVariables.OnAnimationFinished += OnAnimationFinished;
			ManagerSingleton<FrontEndSceneManager>.Instance.On3dSceneAnimationFinished += On3dSceneAnimationFinished;
		}

		public override void Destroy()
		{
			ManagerSingleton<FrontEndSceneManager>.Instance.On3dSceneAnimationFinished -= On3dSceneAnimationFinished;
			_menuVariables.OnAnimationFinished -= OnAnimationFinished;
			_menuVariables = null;
			base.Destroy();
		}



        #region Private Methods

        /// <summary>
        /// Coroutine that shows the install percentage each frame until the application is fully
        /// installed, hides the label, waits one more frame, then enables the start button and its
        /// input.
        /// </summary>
        private IEnumerator InstallationBlockRoutine()
        {
            _menuVariables.StreamingInstallLabel.gameObject.SetActive(true);
            _menuVariables.StreamingInstallLabel.text = String.Format(UILocalization.kInstallLabel,
                                                                      ManagerSingleton<StreamingInstallUtil>.Instance.
                                                                          GetInstallationPercentage());
            while (!ManagerSingleton<StreamingInstallUtil>.Instance.IsApplicationFullyInstalled)
            {
                _menuVariables.StreamingInstallLabel.text = String.Format(UILocalization.kInstallLabel,
                                                                          ManagerSingleton<StreamingInstallUtil>.
                                                                              Instance.GetInstallationPercentage());
                yield return null;
            }
            _menuVariables.StreamingInstallLabel.gameObject.SetActive(false);

            yield return null;
            SetStartButtonActive(true);
        }

        #endregion

		private void On3dSceneAnimationFinished(FrontEndSceneManager.eAnimationList clip)
		{
			switch (clip)
			{
				// Sends this view as the event payload.
				case FrontEndSceneManager.eAnimationList.Intro:
					DispatchEvent(UIEventID.eStadiumIntroFinished, this);
					IsAnimationComplete = true;
					break;
				case FrontEndSceneManager.eAnimationList.DoorsOpen:
					IsAnimationComplete = true;
					break;
				case FrontEndSceneManager.eAnimationList.CameraBack:
					DispatchEvent(UIEventID.eStartMenuCameraBackAnimComplete, this);
					break;
			}
		}
	}
}
