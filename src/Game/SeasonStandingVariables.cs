/*
 * Holds the serialized widget references for the season standings screen and exposes them through
 * read-only properties that SeasonStandingView reads and fills. The prefab's animation events call
 * OnAnimationCallback with an int, which is cast to eAnimationList and raised through
 * OnAnimationFinished. SeasonStandingView subscribes to that event in Show and waits for Outro
 * before it finishes hiding. ChangeLeague lets a UI button do what a trigger press does, through
 * the factory's standings view instance.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

namespace Game {

	///<summary>
	/// Access to common fields in the uiObject for Menu View
	///</summary>.
	public class SeasonStandingVariables : MonoBehaviour
	{
		/// <summary>
		/// Animation event ints map to these by value: 0 is Idle, 1 Intro and 2 Outro.
		/// </summary>
		public enum eAnimationList
		{
			Idle = 0,
			Intro,
			Outro
		}
		/// <summary>
		/// Starts with an empty handler, so raising it never hits null even with no subscribers.
		/// </summary>
		public event Action<eAnimationList> OnAnimationFinished = a => { };

		#region Fileds

		[SerializeField]
		private UILabel _screenTitle;
		[SerializeField]
		private UILabel _leagueName;
		[SerializeField]
		private UITexture _leagueBackground;
		[SerializeField]
		private UILabel _eastDivisionName;
		[SerializeField]
		private UILabel _westDivisionName;
		[SerializeField]
		private UILabel _centralDivisionName;
		[SerializeField]
		private List<SeasonStandingView.DivisionLabels> _teamLabels;
		[SerializeField]
		private GameObject _ltPrompt;
		[SerializeField]
		private GameObject _rtPrompt;
		[SerializeField]
		private UISwipeMonitor _leagueSwipeMonitor;
		/// <summary>
		/// ResolveAssets loops to Wins.Length and uses the same index on this array and the eight
		/// after it, so each of them needs at least as many entries.
		/// </summary>
		[SerializeField]
		private UILabel[] _wins;
		[SerializeField]
		private UILabel[] _losses;
		[SerializeField]
		private UILabel[] _pct;
		[SerializeField]
		private UILabel[] _gB;
		[SerializeField]
		private UILabel[] _wCGB;
		[SerializeField]
		private UILabel[] _l10;
		[SerializeField]
		private UILabel[] _strk;
		[SerializeField]
		private UILabel[] _home;
		[SerializeField]
		private UILabel[] _road;
		/// <summary>
		/// Hide plays Outro on this Animator, and its animation event drives the view's final hide.
		/// </summary>
		[SerializeField]
		private Animator _animationController;

		#endregion
		
		#region Properties

		public UILabel ScreenTitle
		{
			get { return _screenTitle; }
		}

		public UILabel LeagueName
		{
			get { return _leagueName; }
		}

		public UITexture LeagueBackground
		{
			get { return _leagueBackground; }
		}

		public UILabel EastDivisionName
		{
			get { return _eastDivisionName;}
		}

		public UILabel WestDivisionName
		{
			get { return _westDivisionName; }
		}

		public UILabel CentralDivisionName
		{
			get { return _centralDivisionName; }
		}

		public List<SeasonStandingView.DivisionLabels> TeamInfoLabels
		{
			get { return _teamLabels; }
		}

		public GameObject LtPrompt
		{
			get { return _ltPrompt; }
		}

		public GameObject RtPrompt
		{
			get { return _rtPrompt; }
		}

		public UISwipeMonitor LeagueSwipeMonitor
		{
			get {return _leagueSwipeMonitor;}
		}

		public UILabel[] Wins
		{
			get { return _wins; }
		}

		public UILabel[] Losses
		{
			get { return _losses; }
		}

		public UILabel[] Pct
		{
			get { return _pct; }
		}

		public UILabel[] GB
		{
			get { return _gB; }
		}

		public UILabel[] WCGB
		{
			get { return _wCGB; }
		}

		public UILabel[] L10
		{
			get { return _l10; }
		}

		public UILabel[] Strk
		{
			get { return _strk; }
		}

		public UILabel[] Home
		{
			get { return _home; }
		}

		public UILabel[] Road
		{
			get { return _road; }
		}

		public Animator AnimationController
		{
			get { return _animationController; }
		}


		#endregion

		/// <summary>
		/// Callback for the animation in the prefab.
		/// </summary>
		/// <param name="animationId"></param>
		public void OnAnimationCallback(int animationId)
		{
			// The cast is not range-checked, so an int outside 0 to 2 arrives as an unnamed enum
			// value.
			OnAnimationFinished((eAnimationList)animationId);
		}

		private void Awake()
		{
		}

		/// <summary>
		/// Has the same effect as the right trigger: it plays the increase sound and dispatches
		/// eChangeLeague, provided the factory instance is a SeasonStandingView.
		/// </summary>
		public void ChangeLeague(){
			UISound.Play( UISound.SoundType.eSelect, UISound.SoundEvent.eIncrease, true );
			(UIScreenFactory.SeasonStandingViewInstance as SeasonStandingView).DispatchEvent( UIEventID.eChangeLeague, null );
		}
	}
}
