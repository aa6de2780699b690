/*
 * Coordinates the two pitcher-selection sides. Start maps each side's device to that side, sets
 * the Back, Select and info-card prompts, creates the info-card overlay and initializes the left
 * side before the right. Per-device input is routed to the matching side; peer actions and
 * incoming roster data go to the right side, while outgoing roster data, local roster-init and
 * forced readiness go to the left. A ranked countdown starts at 15 and, while connected, ticks
 * once per second through a task that Update advances. At zero it forces the left side ready,
 * raises OnTimerElapsed and notifies the peer. ReadyToAdvance and AreAllRostersInited each need
 * both sides.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using GameFramework;

namespace Game
{
    public class ChoosePitcherVariables : MonoBehaviour
    {
		/// <summary>
		/// The countdown starts at 15 seconds and loses one per one-second tick.
		/// </summary>
		const float kRankedTimerMaxTime = 15;
		const float kRankedTimerDeltaTime = 1;

        [SerializeField]
        UILabel _screenTitle = null;

        [SerializeField]
        UILabel _rankedTimerLabel = null;

        [SerializeField]
        GameObject _rankedTimer = null;

        [SerializeField]
        GameObject _rendererPrefab;

        [SerializeField]
        ChoosePitcherSideVariables _leftVariables;

        [SerializeField]
        ChoosePitcherSideVariables _rightVariables;

        [SerializeField]
        GameObject _infoCardsPrefabTemplate;

        [SerializeField]
        GameObject _infoCardOffset;

		/// <summary>
		/// A null task means no countdown is running; Update advances it by the frame time.
		/// </summary>
		private GameFramework.Task _timerTask = null;
		private float _rankedTimerValue = 0;

		public event Action OnTimerElapsed = () => { };
		public ChoosePitcherSideVariables LeftVariables { get { return _leftVariables; } }
        public ChoosePitcherSideVariables RightVariables { get { return _rightVariables; } }

        InfoCardsOverlay _infoCardsOverlay;

        [SerializeField]
        Animator _animationController;

        public enum eAnimationList
        {
            Idle = 0,
            Intro = 1,
            Outro = 2,
        }
        public Animator AnimationController { get { return _animationController; } }
        public event Action<eAnimationList> OnAnimationFinished = (_) => { };

        /// <summary>
        /// The two sides must report different devices, since Dictionary.Add throws on a duplicate
        /// key.
        /// </summary>
        Dictionary<Device, ChoosePitcherSideVariables> _deviceToSideMap = new Dictionary<Device, ChoosePitcherSideVariables>();

        void Start()
        {
            _deviceToSideMap.Add(_leftVariables.SideDevice, _leftVariables);
            _deviceToSideMap.Add(_rightVariables.SideDevice, _rightVariables);

            List<ButtonPrompt> prompts = new List<ButtonPrompt>()
            {
                gameObject.AddComponent<ButtonPrompt>().Init(PromptType.eB_Button, UILocalization.kPromptBack),
                gameObject.AddComponent<ButtonPrompt>().Init(PromptType.eA_Button, UILocalization.kPromptSelect),
                gameObject.AddComponent<ButtonPrompt>().Init(PromptType.eY_Button, UILocalization.kShowPlayerInfoCard)
            };

            ManagerSingleton<PromptsManager>.Instance.Set(prompts);

            _screenTitle.text = UILocalization.kChoosePitcherScreenTitle;
			_rankedTimerLabel.text = string.Empty;

            GameObject infoCards = NGUITools.AddChild(_infoCardOffset, _infoCardsPrefabTemplate);
            InfoCardsOverlay overlay = infoCards.GetComponent<InfoCardsOverlay>();
            bool useScrollView = true;

            // The left side is initialized before the overlay subscribes to swipes, and the right
            // side after.
            _leftVariables.Init(_rendererPrefab, overlay.LeftInfoCard, useScrollView);
            _infoCardsOverlay = overlay;
            overlay.SubscribeSwipes();
            _rightVariables.Init(_rendererPrefab, overlay.RightInfoCard, useScrollView);
        }

        public void Destroy()
        {
			_timerTask = null;
            _infoCardsOverlay.UnsubscribeSwipes();
        }

        public void OnGenericInput(UIFocusController.GenericInputs input, Device device)
        {
            ChoosePitcherSideVariables sideVariables;
            if(_deviceToSideMap.TryGetValue(device, out sideVariables))
            {
                sideVariables.OnGenericInput(input);
            }
        }

        // True if the view should close
        public bool OnBackInput(Device device)
        {
            ChoosePitcherSideVariables sideVariables;
            if (_deviceToSideMap.TryGetValue(device, out sideVariables))
            {
                if(sideVariables.OnBackInput())
                {
                    return true;
                }
            }
            return false;
        }

        public void OnDialogCancelled()
        {
            _leftVariables.OnDialogCancelled();
            _rightVariables.OnDialogCancelled();
        }

        public bool ReadyToAdvance { get { return _leftVariables.TeamReadyToAdvance && _rightVariables.TeamReadyToAdvance; } }


        protected void Update()
		{
			if(_timerTask != null)
			{
				_timerTask.Execute(Time.deltaTime);
			}
		}

		public void SetRankedTimerVisibility(bool isVisible)
		{
			_rankedTimer.SetActive (isVisible);
		}

		/// <summary>
		/// Resets the value to 15, shows the timer and schedules the first one-second tick.
		/// </summary>
		public void StartRankedTimer()
		{
			_rankedTimerValue = kRankedTimerMaxTime;
			SetRankedTimerValue(Mathf.RoundToInt(_rankedTimerValue));
			SetRankedTimerVisibility (true);

			UpdateRankedTimer(Mathf.RoundToInt(_rankedTimerValue));
		}

		public void SetRankedTimerValue(int secondsRemaining)
		{
			_rankedTimerLabel.text = secondsRemaining.ToString();
		}

		public void StopRankedTimer()
		{
			_timerTask = null;
		}

		/// <summary>
		/// Each call builds a fresh one-shot sequence (wait one second, then tick) and broadcasts
		/// the remaining seconds. Without a connection the new task is cleared at once, so no tick
		/// follows.
		/// </summary>
		private void UpdateRankedTimer(int secondsRemaining)
		{
			_timerTask = new TaskSequence(
				new TimerTask(kRankedTimerDeltaTime, true),
				new DelegateTask(() => OnRankedTimerTick())
			);

			SetRankedTimerValue(secondsRemaining);

			if (MultiplayerManager.IsConnected)
			{
				ManagerSingleton<MultiplayerManager>.Instance.SendRPC("RPC_ChoosePitcher_UpdateRankedTimer", RPCMode.Others, secondsRemaining);
			}
			else
			{
				StopRankedTimer();
			}
		}

		/// <summary>
		/// A countdown that starts at 15 runs 14, 13 and so on down to 0. The fifteenth tick
		/// reaches 0 and triggers the expiry branch; every earlier tick reschedules the next one.
		/// </summary>
		private void OnRankedTimerTick()
		{
			_rankedTimerValue--;

			if(_rankedTimerValue <= 0)
			{
				// After expiry _timerTask is null, so the countdown stops while the timer display
				// remains usable.
				_timerTask = null;
				_rankedTimerValue = 0;
				SetRankedTimerValue(0);

				ForceSideReady();
				OnTimerElapsed();

				if (MultiplayerManager.IsConnected)
				{
					ManagerSingleton<MultiplayerManager>.Instance.SendRPC("RPC_ChoosePitcher_UpdateRankedTimer", RPCMode.Others, 0);
					ManagerSingleton<MultiplayerManager>.Instance.SendRPC("RPC_ChoosePitcher_RankedTimerFinished", RPCMode.Others);
				}
			}
			else
			{
				UpdateRankedTimer(Mathf.RoundToInt(_rankedTimerValue));
			}
		}

		/// <summary>
		/// Only the left side, the local player, is forced ready here.
		/// </summary>
		public void ForceSideReady()
		{
			if(!_leftVariables.IsSideReady())
			{
				_leftVariables.ForceSideReady();
			}
		}

        /// <summary>
        /// The remote opponent is always shown on the right side.
        /// </summary>
        public void OnlineOpponentItemSelected(bool forceDefault)
        {
            _rightVariables.OnlineOpponentItemSelected(forceDefault);
        }

        public void OnlineOpponentScrollNext()
        {
            _rightVariables.OnlineOpponentScrollNext();
        }

        public void OnlineOpponentScrollPrev()
        {
            _rightVariables.OnlineOpponentScrollPrev();
        }

        public void OnlineOpponentItemFocused(int highlightedIndex)
        {
            _rightVariables.OnlineOpponentItemFocused(highlightedIndex);
        }

        public void OnlineOpponentBackPressed()
        {
            _rightVariables.OnlineOpponentBackPressed();
        }

        public void SendRosterToOpponent(bool useDH)
        {
            _leftVariables.SendRosterToOpponent(useDH);
        }

		public void UpdateOpponentRosterData(string positions, string playerIds)
		{
			_rightVariables.UpdateOpponentRosterData(positions, playerIds);
		}

		public void SetLocalRosterInited()
		{
			_leftVariables.SetRosterInited();
		}

		public void SetOpponentRosterInited()
		{
			_rightVariables.SetRosterInited();
		}

		public bool AreAllRostersInited()
		{
			return _leftVariables.IsRosterInited && _rightVariables.IsRosterInited;
		}

        /// <summary>
        /// Animation events pass 0 for Idle, 1 for Intro and 2 for Outro.
        /// </summary>
        public void OnAnimationCallback(int animationId)
        {
            OnAnimationFinished((eAnimationList)animationId);
        }

        void Awake()
        {
        }
    }
}
