/*
 * Runs the post-game stats screen. On Show it stacks the pitching lists under the taller batting
 * list, fills venue, duration, date and footer, starts the intro animations, and sets focus and
 * the continue prompt. When the intro finishes, a coroutine resizes the scroll backing to the
 * content and resets the scroll view, and only then starts listening for select input. Leaving
 * plays the outro; when it completes, the screen dispatches the save-on-exit event and hides
 * behind a screen wipe. If an animator is missing, PlayScreenAnimation calls the completion
 * handler directly, so the flow does not wait on absent animations.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using Game;

using BehaviorDesigner.Runtime;

namespace Game
{
	public class PostGameStatsView : UIScreenView 
	{
		/// <summary>
		/// Extra height added below the footer when sizing the scroll backing.
		/// </summary>
		private static readonly int kBottomFooterDelta = 70;
		
		#region Variables

		protected PostGameStatsVariables _menuVariables = null;

		public bool CanContinue;
		private GameStatistic _lastGameResults;
		/// <summary>
		/// Guards LeavePostGameStats so the outro and exit run once per showing; Show resets it.
		/// </summary>
		private bool _leaving = false;
		#endregion

		#region Constructors
		public PostGameStatsView(UIScreenID uiScreenId, UnityEngine.Object prefab, GameObject destObj) : base(uiScreenId, prefab, destObj) { }
		#endregion

		protected override void Reset()
		{
			base.Reset();
		}

		public override void Show()
		{
			base.Show();
			
			_lastGameResults = ManagerSingleton<GlobalData>.Instance.LastGameStatistics;
			_leaving = false;
			
			// Both pitching lists are pushed down by the taller batting list, so the two columns
			// start level; heights 300 and 270 move both by 300.
			float battingListHeight1 = _menuVariables.BattingStatsLists[0].GetListSize();
			float battingListHeight2 = _menuVariables.BattingStatsLists[1].GetListSize();
			if(battingListHeight1 > battingListHeight2)
			{
				_menuVariables.PitchingStatsLists[0].PositionList(battingListHeight1);
				_menuVariables.PitchingStatsLists[1].PositionList(battingListHeight1);
			}
			else
			{
				_menuVariables.PitchingStatsLists[0].PositionList(battingListHeight2);
				_menuVariables.PitchingStatsLists[1].PositionList(battingListHeight2);
			}
					
			_menuVariables.VenueLabel = UILocalization.kVenue + ": " + ManagerSingleton<SimulationDataManager>.Instance.GetCYVERATeamInfo(_lastGameResults.GetTeam(TeamSide.Home)).StadiumName;
			_menuVariables.DurationLabel = UILocalization.kDuration + ": " + string.Format("{0}:{1}", ManagerSingleton<BallGameModel>.Instance.GetElapsedHour(), ManagerSingleton<BallGameModel>.Instance.GetElapsedMinutes());
			
			// The date prefix comes from the active season only in franchise and postseason games;
			// other modes show no date.
			if(ManagerSingleton<GlobalData>.Instance.GameSetup.GameMode == eGameMode.Franchise || ManagerSingleton<GlobalData>.Instance.GameSetup.GameMode == eGameMode.Postseason)
			{
				_menuVariables.Date = ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.GetActiveSeason(true).GetGamePrefixString(true);
			}
			else
			{
				_menuVariables.Date = string.Empty;
			}
			
			_menuVariables.Footer = UILocalization.kStatsFooter;

			PlayScreenAnimation(PostGameStatsVariables.eAnimationControllerType.FrontPanel, PostGameStatsVariables.eAnimationList.Intro);
			PlayScreenAnimation(PostGameStatsVariables.eAnimationControllerType.MobileGenericSection, PostGameStatsVariables.eAnimationList.Intro);
			OnEntered();

			UIScreenViewMgr.Instance.FocusController.Activate();
			List<List<GameObject>> focusGroups = new List<List<GameObject>> { new List<GameObject> { _menuVariables.gameObject } };
			UIScreenViewMgr.Instance.FocusController.SetFocusGroup(focusGroups, PrimaryDevice, UINavigation.eLoopType.None, UISound.SoundEvent.eGeneric, true, false);
			UIScreenViewMgr.Instance.FocusController.SetFocus(_menuVariables.gameObject, PrimaryDevice, true, false);
			CanContinue = true;

			if (CanContinue)
			{
				CreatePromptBar(ManagerSingleton<GlobalData>.Instance.GameSetup.GameMode);
			}
		}

		/// <summary>
		/// Waits one frame and then the end of that frame before reading positions.
		/// </summary>
		private IEnumerator WaitUntilStatsLoadedThenResizeCollider()
		{
			yield return null;
			yield return new WaitForEndOfFrame();
			
			// The backing height is the vertical distance from the list top to the footer plus
			// kBottomFooterDelta: a top at 0 and a footer at -900 gives 970.
			float dY = _menuVariables.ListTopPosition.transform.localPosition.y - _menuVariables.FooterLabel.gameObject.transform.localPosition.y;
			dY = Mathf.Abs(dY);
			_menuVariables.ScrollViewBacking.SetDimensions((int)_menuVariables.ScrollViewBacking.localSize.x, (int)dY + kBottomFooterDelta);
			
			yield return null;
			
			_menuVariables.MobileScrollView.ResetPosition();
			
			UIScreenViewMgr.Instance.FocusController.Activate();
			
			// Select input is only wired up here, after the intro has finished and the backing is
			// sized.
			AddInputSelectListener(OnSelectInput);
		}
		
		/// <summary>
		/// Does not call base.Hide; the base hide runs only after the outro's screen wipe closes.
		/// </summary>
		public override void Hide()
		{
			UIScreenViewMgr.Instance.FocusController.Deactivate();
			SetCommonBackgroundVisibility(true);
		}

		public void LeavePostGameStats()
		{
			if (_leaving)
			{
				return;
			}
			_leaving = true;
			
			// A guest in a Friendly game keeps its select listener; every other case stops taking
			// select input once leaving starts.
			if (ManagerSingleton<GlobalData>.Instance.GameSetup.GameMode != eGameMode.Friendly || !MultiplayerManager.IsGuest)
			{
				// host and offline games can exit here immediately
				RemoveInputSelectListener();
			}
			PlayScreenAnimation(PostGameStatsVariables.eAnimationControllerType.FrontPanel, PostGameStatsVariables.eAnimationList.Outro);
			
			ManagerSingleton<PromptsManager>.Instance.Clear();
			ManagerSingleton<PromptsManager>.Instance.HidePromptsBar();
		}

		#region Private Functions
		/// <summary>
		/// The enum values index the animator array. A null array, an out-of-range index or a null
		/// slot skips playback and reports the clip finished at once.
		/// </summary>
		private void PlayScreenAnimation(PostGameStatsVariables.eAnimationControllerType controllerType, PostGameStatsVariables.eAnimationList animationType)
		{
			int _animationController = ((int)controllerType);
			int _animationClip = ((int)animationType);
			
			if(_menuVariables.AnimationController != null && _menuVariables.AnimationController.Length > _animationController && _menuVariables.AnimationController[_animationController] != null)
			{
				PlayAnimation(_menuVariables.AnimationController[_animationController], _animationClip);
			}
			else
			{
				OnAnimationFinished(animationType);
			}
		}

		// Menu Variables Callbacks
		private void OnAnimationFinished(PostGameStatsVariables.eAnimationList clip)
		{
			switch (clip)
			{
			case PostGameStatsVariables.eAnimationList.Intro:
				_menuVariables.StartCoroutine(WaitUntilStatsLoadedThenResizeCollider());
				break;
			// After the outro, the save-on-exit event goes out, and base.Hide and OnLeft run only
			// once the wipe has closed.
			case PostGameStatsVariables.eAnimationList.Outro:
				DispatchEvent(UIEventID.eGameSavedOnExitPostGame, PrimaryDevice);
				ManagerSingleton<BladeScreenWipe>.Instance.WipeScreenToStateWithDelay(0.0f, BladeScreenWipe.eWipeState.Closed, 
					delegate { 
						base.Hide(); 
						OnLeft(); 
					} );
				break;
			}
		}

		public void CreatePromptBar(eGameMode gameMode)
		{
			switch(gameMode)
			{
			// Demo mode gets no prompt bar; every other mode gets a single continue prompt on the
			// A button.
			case eGameMode.Demo:
			{
				break;
			}
			default:
			{
				List<ButtonPrompt> name = new List<ButtonPrompt>()
				{
					_menuVariables.gameObject.AddComponent<ButtonPrompt>().Init(PromptType.eA_Button, UILocalization.kNewsPaperContinue),
				};
				ManagerSingleton<PromptsManager>.Instance.Set(name, true); 
				break;
			}
			}
		}
		
		protected override void ResolveAssets() 
		{

			// Subscribes to the variables' animation event; Destroy removes the same handler, so
			// the two must stay paired.
			_menuVariables = uiObject.GetComponent<PostGameStatsVariables>();
			_menuVariables.OnAnimationFinished += OnAnimationFinished;
		}
		

		

		private void OnSelectInput(bool isDown, GameFramework.Device device)
		{
			// Only presses, not releases, from the primary device continue, and only while
			// CanContinue is set.
			if(CanContinue && device == PrimaryDevice && isDown)
			{
				HandleSelection();
			}
		}

		public void HandleSelection()
		{
			PlaySoundEvent(UISound.SoundType.eSelect, false);
			// Fades out all three crowd loops before continuing.
			ManagerSingleton<AudioScripts>.Instance.CrowdDefaultLowSound.StopWithFade();
			ManagerSingleton<AudioScripts>.Instance.CrowdDefaultMediumSound.StopWithFade();
			ManagerSingleton<AudioScripts>.Instance.CrowdDefaultStrongSound.StopWithFade();
			

			OnContinueSelected(null);
		}

		/// <summary>
		/// Runs the same steps as HandleSelection, as a separate entry point.
		/// </summary>
		public void OnlineContinue()
		{
			PlaySoundEvent(UISound.SoundType.eSelect, false);
			ManagerSingleton<AudioScripts>.Instance.CrowdDefaultLowSound.StopWithFade();
			ManagerSingleton<AudioScripts>.Instance.CrowdDefaultMediumSound.StopWithFade();
			ManagerSingleton<AudioScripts>.Instance.CrowdDefaultStrongSound.StopWithFade();
			

			OnContinueSelected(null);	
		}
		
		public override void Destroy()
		{
			_menuVariables.OnAnimationFinished -= OnAnimationFinished;
			_menuVariables = null;
			
			base.Destroy();
		}

		
	#endregion
	}
}
