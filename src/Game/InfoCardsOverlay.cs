/*
 * Shows one or two player info cards over a scrim, and hides them through one callback that runs
 * once every visible card has finished animating out. A horizontal swipe on either stats panel
 * moves both cards to the next or previous stats page together. Swipes only reach the handlers
 * after SubscribeSwipes has wired a monitor's started and ended events to them. The handlers tell
 * the two monitors apart by instance id and keep each swipe's start x until it ends.
 * UnsubscribeSwipes removes just the handlers that the last subscribe added.
 */
using UnityEngine;
using System;

namespace Game
{
	public class InfoCardsOverlay : Sellaria_GameObject
	{
		#region Inspector
		[SerializeField] private PlayerInfoCard _leftInfoCard;
		[SerializeField] private PlayerInfoCard _rightInfoCard;
		[SerializeField] private GameObject _infoCardScrim;

		[SerializeField] private UISwipeMonitor _leftStatsSwipeMonitor;
		[SerializeField] private UISwipeMonitor _rightStatsSwipeMonitor;
		#endregion


		#region Members
		public PlayerInfoCard        LeftInfoCard     { get { return _leftInfoCard;          } }
		public PlayerInfoCard        RightInfoCard    { get { return _rightInfoCard;         } }
		public GameObject            InforCardScrim   { get { return _infoCardScrim;         } }

		public UISwipeMonitor        LeftStatsSwipeMonitor    { get { return _leftStatsSwipeMonitor;      } }
		public UISwipeMonitor        RightStatsSwipeMonitor   { get { return _rightStatsSwipeMonitor;     } }

		/// <summary>
		/// X position where the current swipe on each monitor began. OnSwipeStarted sets it and
		/// OnSwipeEnded puts it back to 0.
		/// </summary>
		private float _leftStatsSwipeCache = 0.0f;
		private float _rightStatsSwipeCache = 0.0f;

		/// <summary>
		/// Stops SubscribeSwipes from adding handlers twice. While this is true, a second call does
		/// nothing even if it asks for different sides, so call UnsubscribeSwipes first to change
		/// sides.
		/// </summary>
		private bool _swipesSubscribed = false;

		/// <summary>
		/// Remembers which sides the last SubscribeSwipes attached, so UnsubscribeSwipes removes
		/// exactly those handlers.
		/// </summary>
		private bool _subscribedLeft = false;
		private bool _subscribedRight = false;
		#endregion


		#region Public
		/// <summary>
		/// The left card is always shown. The right card is shown only when rightPlayerData is
		/// non-null; otherwise its active state is left as it was. Both cards get the same device
		/// number and stat type. The last SetPlayerData argument is true for the left card and
		/// false for the right.
		/// </summary>
		public void ShowInfoCards(int deviceNumber, PlayerData leftPlayerData, eStatType statType, eRBITeamPosition position, eTeam leftTeamOverride = eTeam.None, PlayerData rightPlayerData = null, eTeam rightTeamOverride = eTeam.None, eRBITeamPosition rightPosition = eRBITeamPosition.Count)
		{
			_infoCardScrim.SetActive(true);
			_leftInfoCard.SetActive(true);
			_leftInfoCard.SetPlayerData(leftPlayerData, deviceNumber, statType, position, leftTeamOverride, true);
			_leftInfoCard.AnimateIn();

			if(rightPlayerData != null)
			{
				_rightInfoCard.SetActive(true);
				_rightInfoCard.SetPlayerData(rightPlayerData, deviceNumber, statType, rightPosition, rightTeamOverride, false);
				_rightInfoCard.AnimateIn();
			}
		}


		public void HideInfoCards(Action animateOutCallback)
		{
			_infoCardScrim.SetActive(false);
			// A card that is already inactive counts as finished, so it can't hold up the
			// callback. For example, with only the left card shown, rightAnimationDone starts true
			// and the callback fires as soon as the left out-animation completes.
			bool leftAnimationDone = !_leftInfoCard.gameObject.activeSelf;
			bool rightAnimationDone = !_rightInfoCard.gameObject.activeSelf;
			// Both completion lambdas share these captured flags, so the check passes only after
			// the later of the two animations finishes. If both cards start inactive, no
			// AnimateOut runs and animateOutCallback is not invoked.
			Action bothAnimationsDone = delegate()
			{
				if(leftAnimationDone && rightAnimationDone)
				{
					animateOutCallback();
				}
			};

			if(!leftAnimationDone)
			{
				_leftInfoCard.AnimateOut(()=>{ leftAnimationDone = true; bothAnimationsDone(); });
			}

			if(!rightAnimationDone)
			{
				_rightInfoCard.AnimateOut(()=>{ rightAnimationDone = true; bothAnimationsDone(); });
			}
		}


		public void SubscribeSwipes(bool subscribeLeft = true, bool subscribeRight = true)
		{
			if(!_swipesSubscribed)
			{
				if(subscribeLeft)
				{
					LeftStatsSwipeMonitor.OnSwipeStarted += OnSwipeStarted;
					LeftStatsSwipeMonitor.OnSwipeEnded += OnSwipeEnded;
				}

				if(subscribeRight)
				{
					RightStatsSwipeMonitor.OnSwipeStarted += OnSwipeStarted;
					RightStatsSwipeMonitor.OnSwipeEnded += OnSwipeEnded;
				}

				_swipesSubscribed = true;

				_subscribedLeft = subscribeLeft;
				_subscribedRight = subscribeRight;
			}
		}


		public void UnsubscribeSwipes()
		{
			if(_swipesSubscribed)
			{
				if(_subscribedLeft)
				{
					LeftStatsSwipeMonitor.OnSwipeStarted -= OnSwipeStarted;
					LeftStatsSwipeMonitor.OnSwipeEnded -= OnSwipeEnded;
				}

				if(_subscribedRight)
				{
					RightStatsSwipeMonitor.OnSwipeStarted -= OnSwipeStarted;
					RightStatsSwipeMonitor.OnSwipeEnded -= OnSwipeEnded;
				}

				_swipesSubscribed = false;
			}
		}


		/// <summary>
		/// Records the x where the swipe began, for whichever monitor raised it. Events from any
		/// other monitor are ignored.
		/// </summary>
		public void OnSwipeStarted(UISwipeMonitor mntr, int swipeId, Vector2 swipePos)
		{
			if(mntr.GetInstanceID() == LeftStatsSwipeMonitor.GetInstanceID())
			{
				_leftStatsSwipeCache = swipePos.x;
			}
			else if(mntr.GetInstanceID() == RightStatsSwipeMonitor.GetInstanceID())
			{
				_rightStatsSwipeCache = swipePos.x;
			}
		}


		/// <summary>
		/// Compares the end x with the cached start. A rightward swipe calls
		/// ChangeDisplayedStats(true) on both cards, a leftward one calls it with false, and an
		/// equal x changes nothing. For example, start 100 and end 40 gives false. A swipe on
		/// either panel updates both cards, so they stay on the same page. The cache is then
		/// cleared to 0.
		/// </summary>
		public void OnSwipeEnded(UISwipeMonitor mntr, int swipeId, Vector2 swipePos)
		{
			if(mntr.GetInstanceID() == LeftStatsSwipeMonitor.GetInstanceID())
			{
				if(swipePos.x > _leftStatsSwipeCache)
				{
					_leftInfoCard.ChangeDisplayedStats(true);
					_rightInfoCard.ChangeDisplayedStats(true);
				}
				else if(swipePos.x < _leftStatsSwipeCache)
				{
					_leftInfoCard.ChangeDisplayedStats(false);
					_rightInfoCard.ChangeDisplayedStats(false);
				}

				_leftStatsSwipeCache = 0.0f;
			}
			else if(mntr.GetInstanceID() == RightStatsSwipeMonitor.GetInstanceID())
			{
				if(swipePos.x > _rightStatsSwipeCache)
				{
					_leftInfoCard.ChangeDisplayedStats(true);
					_rightInfoCard.ChangeDisplayedStats(true);
				}
				else if(swipePos.x < _rightStatsSwipeCache)
				{
					_leftInfoCard.ChangeDisplayedStats(false);
					_rightInfoCard.ChangeDisplayedStats(false);
				}

				_rightStatsSwipeCache = 0.0f;
			}
		}
		#endregion


	}
}
