/*
 * Drives the season calendar screen. Enter reads the user's current season and schedule, opens the
 * month of the next unplayed game, and wires up UI and popup events; Leave unwires them and clears
 * the cached state. Month paging filters the schedule by month number and pairs played games with
 * scores. A confirmed sim-to-date runs the season simulation in a coroutine, then refreshes the
 * view through the SimulationUtilities callback.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using GFAsyncLib;
using GFContextLib;
using GameFramework;

namespace Game
{
	public class CalendarComponent : MultiplayerManagerCallbackListenerComponent
	{
		public CalendarComponent(GameFlowContextMgr.ContextUid prevContext)
		  : base(new GFContextComponent.ActionTaskCount(0, 0, 1, 1, 0, 0),
		  GFContextRunScope.eRunWhenEntered)
		{
			Reset();
			_prevContext = prevContext;

			// Runs after a simulation finishes and repeats the Enter layout, so the view moves to
			// the month of the new next game.
			_simUtils = new SimulationUtilities(() =>
			{
				GameSchedule next;
				if (!_currentSeason.AllGamesPlayed)
				{
					next = _schedule[_currentSeason.GamesPlayed];
				}
				else
				{
					next = _schedule[_currentSeason.GamesPlayed - 1];
				}
				_currentShowedMonth = next.Date.Month;
				List<GameSchedule> monthSchedule = new List<GameSchedule>();
				List<LWGameScore> monthScore = new List<LWGameScore>();
				GetMatchForMonth(_currentShowedMonth, monthSchedule, monthScore);
				UIScreenFactory.CalendarViewInstance.SetNextGameDate(next.Date.Day, _currentShowedMonth-_schedule[0].Date.Month);
				UIScreenFactory.CalendarViewInstance.SetVisualForMonth(monthSchedule, monthScore, _currentSeason.ChosenUserTeam, _currentShowedMonth - _schedule[0].Date.Month);
			});
		}

		protected override GFAsyncTask Enter(uint aActionTaskUid)
		{
			_simUtils.CreateDebugMenu();

			// Season and schedule are re-read on every Enter because Leave resets them to null.
			_currentSeason = ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.Franchise.CurrentSeason;
			_schedule = _currentSeason.UserSchedule;

			UIScreenFactory.CalendarViewInstance.OnUIScreenViewEvent += OnUICallback;
			((CalendarContext)Context).PopupUserFeedbackComponent.onTransitionCompleted += OnPopupFeedback;

			GameSchedule next;
			if (!_currentSeason.AllGamesPlayed)
			{
				next = _schedule[_currentSeason.GamesPlayed];
			}
			else
			{
				// Once every game is played, the game before index GamesPlayed is used instead.
				next = _schedule[_currentSeason.GamesPlayed - 1];
			}
			_currentShowedMonth = next.Date.Month;
			List<GameSchedule> monthSchedule = new List<GameSchedule>();
			List<LWGameScore> monthScore = new List<LWGameScore>();
			GetMatchForMonth(_currentShowedMonth, monthSchedule, monthScore);
			// The month argument is an offset from the first scheduled game's month; e.g. a
			// schedule starting in month 4 with the next game in month 6 gives page 2.
			UIScreenFactory.CalendarViewInstance.SetNextGameDate(next.Date.Day, _currentShowedMonth-_schedule[0].Date.Month);
			UIScreenFactory.CalendarViewInstance.SetVisualForMonth(monthSchedule, monthScore, _currentSeason.ChosenUserTeam, _currentShowedMonth - _schedule[0].Date.Month);

			base.Enter(aActionTaskUid);
			return AsyncTaskMgr.DoneInstance;
		}

		protected override GFAsyncTask Leave(uint aActionTaskUid)
		{
			_simUtils.DestroyDebugMenu();
			UIScreenFactory.CalendarViewInstance.OnUIScreenViewEvent -= OnUICallback;
			((CalendarContext)Context).PopupUserFeedbackComponent.onTransitionCompleted -= OnPopupFeedback;

			Reset();

			base.Leave(aActionTaskUid);
			return AsyncTaskMgr.DoneInstance;
		}

		private void Reset()
		{
			_schedule = null;
			_currentShowedMonth = -1;
			_currentSeason = null;
		}

		private void OnUICallback(UIEventID eventId, object obj)
		{
			switch (eventId)
			{
				case UIEventID.eNavBack:
					UIScreenView lView = (UIScreenView)obj;
					Device lDevice = lView.PrimaryDevice;
					// Unsubscribing before the transition request stops further view events from
					// reaching this component while the context changes.
					UIScreenFactory.CalendarViewInstance.OnUIScreenViewEvent -= OnUICallback;
					ContextMgr.RequestContextTransition((uint)GameFlowContextMgr.ContextUid.eSeasonHubContext, 0, lDevice);
					break;
				case UIEventID.eMonthDecrease:
					ChangeMonth(-1);
					break;
				case UIEventID.eMonthIncrease:
					ChangeMonth(1);
					break;
				case UIEventID.eJumpMonth:
					// Indexes the next unplayed game, or the last game once every game has
					// been played.
					GameSchedule nextGame = _schedule[_currentSeason.AllGamesPlayed ? _currentSeason.GamesPlayed - 1 : _currentSeason.GamesPlayed];
					int nextMonth = nextGame.Date.Month;
					ChangeMonth(nextMonth - _currentShowedMonth);
					break;
				case UIEventID.eSimToDate:
					// View events are ignored while the sim popup is open; OnPopupFeedback
					// subscribes again when the popup reports back.
					UIScreenFactory.CalendarViewInstance.OnUIScreenViewEvent -= OnUICallback;
					PopupTransitionMap.ePopupTransition lTransition = PopupTransitionMap.ePopupTransition.CalendarSim;
					var lContextTransition = ContextSystem.GetContextMgr<PopupFlowContextMgr>().RequestContextTransition(1, (uint)lTransition, GetDevice());
					((CalendarContext)Context).PopupUserFeedbackComponent.RunTransition(lContextTransition, lTransition);
					break;
			}
		}

		protected void OnPopupFeedback(PopupTransitionMap.ePopupTransition transitionId, PopupButtonData popupData, Device device)
		{
			// Only CalendarSim feedback matters here: either answer restores the UI subscription,
			// and only a positive answer starts a simulation.
			if((int)transitionId == (int)PopupTransitionMap.ePopupTransition.CalendarSim)
			{
				UIScreenFactory.CalendarViewInstance.OnUIScreenViewEvent += OnUICallback;
				if(popupData.Type == PopupButtonData.eButtonType.PositiveAnswer)
				{
					UIScreenFactory.CalendarViewInstance.DisableInput();
					// The target day is one lower than the view's SimGameDay, and input stays
					// disabled until SimToSeasonDay completes.
					int gameDay = UIScreenFactory.CalendarViewInstance.SimGameDay-1;
					Season currentSeason = ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.Franchise.CurrentSeason;
					ManagerSingleton<SimulationDataManager>.Instance.StartCoroutine(SimToSeasonDay(currentSeason, gameDay));
				}
			}
		}

		private IEnumerator SimToSeasonDay(Season season, int gameDay)
		{
			// Shows the saving icon for the whole simulation, then refreshes the calendar through
			// the callback before input is enabled again.
			IndependantMenuView menuView = GameObject.FindGameObjectWithTag("UIIndependantMenu").GetComponentInChildren<IndependantMenuView>();
			menuView.RequestSavingIcon(true);
			yield return ManagerSingleton<SimulationDataManager>.Instance.StartCoroutine(season.SimToSeasonDay(gameDay));
			_simUtils.OnSimulationFinished();
			menuView.RequestSavingIcon(false);
			UIScreenFactory.CalendarViewInstance.InputDisabled = false;
		}

		protected void ChangeMonth(int increment)
		{
			if(increment != 0)
			{
				_currentShowedMonth += increment;
				List<GameSchedule> monthSchedule = new List<GameSchedule>();
				List<LWGameScore> monthScore = new List<LWGameScore>();
				GetMatchForMonth(_currentShowedMonth, monthSchedule, monthScore);
				if(monthSchedule.Count > 0)
				{
					UIScreenFactory.CalendarViewInstance.SetVisualForMonth(monthSchedule, monthScore, _currentSeason.ChosenUserTeam, _currentShowedMonth - _schedule[0].Date.Month);
					if(increment >= 1)
					{
						UISound.Play(UISound.SoundType.eSelect, UISound.SoundEvent.eIncrease);
					}
					else
					{
						UISound.Play(UISound.SoundType.eSelect, UISound.SoundEvent.eDecrease);
					}
				}
				else
				{
					UISound.Play(UISound.SoundType.eError, UISound.SoundEvent.eGeneric);
					// A month with no games is not shown: the error sound plays and the previous
					// month is restored, so paging stops at the first and last months that have
					// games.
					_currentShowedMonth -= increment;
				}
			}
		}

		protected void GetMatchForMonth(int month, List<GameSchedule> monthSchedule, List<LWGameScore> monthScore)
		{
			// Scores are added only for indices below GamesPlayed, and these come first in
			// schedule order, so the scores match the first entries of monthSchedule; e.g. a month
			// holding games 10–14 with 12 played gives five schedule entries and two scores.
			for(int i=0; i < _schedule.Count; i++)
			{
				if(month == _schedule[i].Date.Month)
				{
					monthSchedule.Add(_schedule[i]);
					if( i < _currentSeason.GamesPlayed )
					{
						monthScore.Add(_currentSeason.GetGameScore(i));
					}
				}
			}
		}


		protected override Device GetDevice()
		{
			return UIScreenFactory.CalendarViewInstance.PrimaryDevice;
		}

		List<GameSchedule> _schedule;
		int _currentShowedMonth = -1;
		Season _currentSeason;
		protected GameFlowContextMgr.ContextUid _prevContext;
		private SimulationUtilities _simUtils;
	}
}
