/*
 * Drives the choose-pitcher screen by forwarding local input and online-match events to the
 * ChoosePitcherVariables on the UI object. The override of Show does nothing, and Display does the
 * actual showing: it subscribes to timer and animation events and, for a hosted ranked game,
 * starts the ranked timer. Hide plays the outro, first closing a screen wipe when going into the
 * game; the Outro-finished callback then does the real hide and calls OnLeft. Intro-finished turns
 * on focus and input. Several paths call OnContinueSelected once ReadyToAdvance is true: generic
 * input, timer elapsed or finished, and opponent selection.
 */
using System;
using UnityEngine;
using GameFramework.debug;
using Log = GameFramework.debug.Log;

namespace Game
{
	public class ChoosePitcherView : UIScreenView 
	{
		#region Private fields
		
		private ChoosePitcherVariables _menuVariables;
		/// <summary>
		/// Chooses the Hide path, wipe then outro versus a plain outro; Display resets it to false
		/// and outside code sets it through GoingIntoGame.
		/// </summary>
		private bool _goingIntoGame;
		#endregion
		
		#region Public properties
		/// <summary>
		/// One slot for each list side, indexed by the eListSide value.
		/// </summary>
		public ManageRostersRenderer[]	SelectedPlayer = new ManageRostersRenderer[2];
		public bool GoingIntoGame { get { return _goingIntoGame; } set { _goingIntoGame = value; } }
		#endregion
		
		public ChoosePitcherView(UIScreenID uiScreenId, UnityEngine.Object prefab, GameObject destObj) : base(uiScreenId, prefab, destObj)
		{
		}
		
		/// <summary>
		/// Both side selections are cleared before the base Init runs.
		/// </summary>
		protected override void Init ()
		{
			SelectedPlayer[0] = null;
			SelectedPlayer[1] = null;
			base.Init ();
		}
		
		/// <summary>
		/// Showing happens through Display instead.
		/// </summary>
		public override void Show()
		{
		}
		
		public void Display()
		{
			base.Show();
			
			SetCommonBackgroundVisibility(true);
			this.OnEntered();
			_goingIntoGame = false;
			
			if (MultiplayerManager.IsConnected && MultiplayerManager.IsRankedGame && MultiplayerManager.IsHost)
			{
				// Removing the handler before adding it keeps a repeated Display from subscribing
				// OnRankedTimerElapsed twice.
				_menuVariables.OnTimerElapsed -= OnRankedTimerElapsed;
				_menuVariables.OnTimerElapsed += OnRankedTimerElapsed;
				StartRankedTimer();
			}
			// This subscription is removed when the Outro finishes.
			_menuVariables.OnAnimationFinished += OnAnimationFinished;
		}
		
		public override void Hide()
		{
			RemoveInputBackListener();
            RemoveInputSelectListener();
			RemoveInputGenericListener();
			UIScreenViewMgr.Instance.FocusController.Deactivate();
			
			if (_goingIntoGame)
			{
				PromptsManager.Instance.RemoveAllPrompts();
				PromptsManager.Instance.HidePromptsBar();
				// A zero-delay wipe to Closed; the outro plays only in its callback, after the
				// screen is covered.
				BladeScreenWipe.Instance.WipeScreenToStateWithDelay(0f, BladeScreenWipe.eWipeState.Closed, () =>
				{
					PlayAnimation(_menuVariables.AnimationController, (int)ChoosePitcherVariables.eAnimationList.Outro);
				});
			}
			else
			{
				PromptsManager.Instance.Clear();
				PlayAnimation(_menuVariables.AnimationController, (int)ChoosePitcherVariables.eAnimationList.Outro);
			}
		}
		
		protected override void ResolveAssets()
		{
			// Every other member reads _menuVariables, so assets must be resolved before Display
			// or any input arrives.
			_menuVariables = uiObject.GetComponent<ChoosePitcherVariables>();
		}
		
		
		#region Input Events 
		
		private void OnBackInput(bool isDown, GameFramework.Device device)
		{
			// The back action happens only on press, and only when the variables accept the back
			// press for that device.
			if (isDown && _menuVariables.OnBackInput(device))
			{
				OnBackSelected (null, true);
			}
		}

        public void OnDialogCancelled()
        {
            _menuVariables.OnDialogCancelled();
        }
		
		private void OnGenericInput(UIFocusController.GenericInputs input, bool isDown, GameFramework.Device device)
		{
			if (isDown)
			{
				// Only presses reach the variables; after each press the screen advances as soon
				// as ReadyToAdvance is true.
				_menuVariables.OnGenericInput(input, device);
				if (_menuVariables.ReadyToAdvance)
				{
                    GameFramework.debug.Log.Network("OnGenericInput->OnContinueSelected()");
					OnContinueSelected(null);
				}
			}
		}
		
		#endregion 
		
		
		private void OnAnimationFinished(ChoosePitcherVariables.eAnimationList clip)
		{
			switch (clip)
			{
				case ChoosePitcherVariables.eAnimationList.Outro:
					// Unsubscribing here pairs with the subscription added in Display.
					_menuVariables.OnAnimationFinished -= OnAnimationFinished;
					base.Hide();
					OnLeft();
					break;
				case ChoosePitcherVariables.eAnimationList.Intro:
					UIScreenViewMgr.Instance.FocusController.Activate();
					// Input listeners are attached only after the intro finishes, so input during
					// the intro is not handled.
					AddInputBackListener(OnBackInput);
					AddInputGenericListener(OnGenericInput);
					// An AI-controlled right side is marked ready at once, since no player will
					// confirm it.
					if (_menuVariables.RightVariables.SideDevice == GameFramework.Device.Ai)
					{
						_menuVariables.RightVariables.SetSideReady();
					}
					break;
			}
		}
		
		public override void Destroy()
		{
			// Resets the base first, then destroys and drops the variables, and destroys the base
			// last.
			base.Reset();
			_menuVariables.Destroy();
			_menuVariables = null;
			base.Destroy();
		}
		
		public void SetFocusedPlayer(ManageRostersRenderer focusedPlayer, eListSide side)
		{
			int s = (int)side;

			// Only a different earlier selection on the same side is unselected; focusing the same
			// renderer again just highlights it again.
			if (SelectedPlayer[s] != null && SelectedPlayer[s] != focusedPlayer)
			{
				SelectedPlayer[s].SetUnselected();
			}

			focusedPlayer.SetHighlighted();
			SelectedPlayer[s] = focusedPlayer;
				
			UISound.Play(UISound.SoundType.eHighlight, UISound.SoundEvent.eGeneric);
		}
		
		public void StartRankedTimer()
		{
			_menuVariables.StartRankedTimer();
		}
		
		public void StopRankedTimer()
		{
			_menuVariables.StopRankedTimer();
		}
		
		public void SetRankedTimerValue(int secondsRemaining)
		{
			_menuVariables.SetRankedTimerVisibility(true);
			_menuVariables.SetRankedTimerValue(secondsRemaining);
		}
		
		public void OnRankedTimerElapsed()
		{
			// Open popups are closed before the screen tries to advance.
			this.DispatchEvent(UIEventID.eClosePopups, this);
			
			if (_menuVariables.ReadyToAdvance)
			{
				Log.Network("OnRankedTimerElapsed->OnContinueSelected()");
				OnContinueSelected(null);
			}
		}
		
		public void OnRankedTimerFinished()
		{
			Log.Network("OnRankedTimerFinished");
			this.DispatchEvent(UIEventID.eClosePopups, this);
			// Forcing the sides ready lets ReadyToAdvance become true when the timer runs out.
			_menuVariables.ForceSideReady();
			if (_menuVariables.ReadyToAdvance)
			{
				Log.Network("OnRankedTimerFinished->OnContinueSelected()");
				OnContinueSelected(null);
			}
			
		}
		
		public void UpdateOpponentRosterData(string positions, string playerIds)
		{
			_menuVariables.UpdateOpponentRosterData(positions, playerIds);
			// The opponent's roster is applied locally first; OnOnlineRostersSynced fires when the
			// sync barrier completes.
			MultiplayerManager.NewBarrier(MultiplayerManager.BarrierId.ChoosePitcherSyncRoster, OnOnlineRostersSynced);
		}
		
		public void DisplayPopupSessionTerminated(bool terminatedByHost)
		{
			this.DispatchEvent(UIEventID.eOnlineWarningPopup, this);
			if (MultiplayerManager.IsConnected)
			{
				// Records the disconnection reason before tearing down the connection.
				GlobalData.Instance.DisconnectionStatus = GlobalData.eDisconnectionStatus.RequestedByHost;
				MultiplayerManager.Instance.StartDestroyConnection();
			}
		}
	
		void OnOnlineRostersSynced (System.Object obj)
		{
			this.DispatchEvent(UIEventID.eOnlineRostersSynced, this);
		}
		
		public void OnlineOpponentItemSelected(bool forceDefault)
		{
			_menuVariables.OnlineOpponentItemSelected(forceDefault);
			if (_menuVariables.ReadyToAdvance)
			{
				GameFramework.debug.Log.Network("OnlineOpponentItemSelected->OnContinueSelected()");
				OnContinueSelected(null);
			}
		}
		
		public void OnlineOpponentScrollNext()
		{
			_menuVariables.OnlineOpponentScrollNext();
		}
		
		public void OnlineOpponentScrollPrev()
		{
			_menuVariables.OnlineOpponentScrollPrev();
		}
		
		public void OnlineOpponentItemFocused(int highlightedIndex)
		{
			_menuVariables.OnlineOpponentItemFocused(highlightedIndex);
		}
		
		public void OnlineOpponentBackPressed()
		{
			_menuVariables.OnlineOpponentBackPressed();
		}
		
		public void SendRosterToOpponent(bool useDH)
		{
			_menuVariables.SendRosterToOpponent(useDH);
		}
		
		public void SetLocalRosterInited()
		{
			_menuVariables.SetLocalRosterInited();
		}
		
		public void OpponentRostersInited()
		{
			_menuVariables.SetOpponentRosterInited();
			
			// The inited event is sent only once both the local and the opponent rosters are
			// inited.
			if (_menuVariables.AreAllRostersInited())
			{
				this.DispatchEvent(UIEventID.eOnlineRostersInited, this);
			}
		}
	}
}
