/*
 * Unity component that holds the Inspector-assigned widgets of a league leaders screen and exposes
 * them through getters, so other code can reach the titles, button prompts, swipe monitors,
 * fifteen stat headers, five bar-and-label pairs and scrollbar parts without finding them in the
 * hierarchy. In Awake it creates the info-cards overlay under its offset object and starts it
 * inactive. It also turns integer animation callbacks into typed events that subscribers use to
 * learn when the intro, outro or idle animation ends.
 */
using System;
using UnityEngine;

namespace Game
{
	public class LeagueLeadersVariables : MonoBehaviour
	{
		[SerializeField] private UILabel _screenTitle;
		public UILabel ScreenTitle { get { return _screenTitle; } }
		
		[SerializeField] private GameObject _menuContainer;
		public GameObject MenuContainer { get { return _menuContainer; } }
		
		/// <summary>
		/// Array of column backgrounds whose length comes from the Inspector, so callers should
		/// check its length rather than assume a count.
		/// </summary>
		[SerializeField] private UISprite[] _columnBackgrounds;
		public UISprite[] ColumnBackgrounds { get { return _columnBackgrounds; } }
				
		[SerializeField] private UILabel _currentLeagueTitle;
		public UILabel CurrentLeagueTitle { get { return _currentLeagueTitle; } }
		
		[SerializeField] private UILabel _currentPositionTitle;
		public UILabel CurrentPositionTitle { get { return _currentPositionTitle; } }
		
		[SerializeField] private GameObject _ltPrompt;
		public GameObject LtPrompt { get { return _ltPrompt; } }
		
		[SerializeField] private GameObject _rtPrompt;
		public GameObject RtPrompt { get { return _rtPrompt; } }
		
		[SerializeField] private GameObject _lbPrompt;
		public GameObject LbPrompt { get { return _lbPrompt; } }
		
		[SerializeField] private GameObject _rbPrompt;
		public GameObject RbPrompt { get { return _rbPrompt; } }
		
		[SerializeField] private UISwipeMonitor _leagueSwipeMonitor;
		public UISwipeMonitor LeagueSwipeMonitor { get { return _leagueSwipeMonitor; } }
		
		[SerializeField] private UISwipeMonitor _positionSwipeMonitor;
		public UISwipeMonitor PositionSwipeMonitor { get { return _positionSwipeMonitor; } }
		
		[SerializeField] private UILabel _stat1Title;
		public UILabel Stat1Title { get { return _stat1Title; } }
		
		[SerializeField] private UILabel _stat2Title;
		public UILabel Stat2Title { get { return _stat2Title; } }
		
		[SerializeField] private UILabel _stat3Title;
		public UILabel Stat3Title { get { return _stat3Title; } }
		
		[SerializeField] private UILabel _stat4Title;
		public UILabel Stat4Title { get { return _stat4Title; } }
		
		[SerializeField] private UILabel _stat5Title;
		public UILabel Stat5Title { get { return _stat5Title; } }
		
		[SerializeField] private UILabel _stat6Title;
		public UILabel Stat6Title { get { return _stat6Title; } }
		
		[SerializeField] private UILabel _stat7Title;
		public UILabel Stat7Title { get { return _stat7Title; } }
		
		[SerializeField] private UILabel _stat8Title;
		public UILabel Stat8Title { get { return _stat8Title; } }
		
		[SerializeField] private UILabel _stat9Title;
		public UILabel Stat9Title { get { return _stat9Title; } }
		
		[SerializeField] private UILabel _stat10Title;
		public UILabel Stat10Title { get { return _stat10Title; } }
		
		[SerializeField] private UILabel _stat11Title;
		public UILabel Stat11Title { get { return _stat11Title; } }
		
		[SerializeField] private UILabel _stat12Title;
		public UILabel Stat12Title { get { return _stat12Title; } }
		
		[SerializeField] private UILabel _stat13Title;
		public UILabel Stat13Title { get { return _stat13Title; } }
		
		[SerializeField] private UILabel _stat14Title;
		public UILabel Stat14Title { get { return _stat14Title; } }
		
		[SerializeField] private UILabel _stat15Title;
		public UILabel Stat15Title { get { return _stat15Title; } }
		
		[SerializeField] private GameObject _rendererPrefab;
		public GameObject RendererPrefab { get { return _rendererPrefab; } }
		
		/// <summary>
		/// Each bar from 1 to 5 is paired with the label of the same number below it.
		/// </summary>
		[SerializeField] private RbiStatBar _barStat1;
		public RbiStatBar BarStat1 { get { return _barStat1; } }
		
		[SerializeField] private UILabel _barStatLabel1;
		public UILabel BarStatLabel1 { get { return _barStatLabel1; } }
		
		[SerializeField] private RbiStatBar _barStat2;
		public RbiStatBar BarStat2 { get { return _barStat2; } }
		
		[SerializeField] private UILabel _barStatLabel2;
		public UILabel BarStatLabel2 { get { return _barStatLabel2; } }
		
		[SerializeField] private RbiStatBar _barStat3;
		public RbiStatBar BarStat3 { get { return _barStat3; } }
		
		[SerializeField] private UILabel _barStatLabel3;
		public UILabel BarStatLabel3 { get { return _barStatLabel3; } }
		
		[SerializeField] private RbiStatBar _barStat4;
		public RbiStatBar BarStat4 { get { return _barStat4; } }
		
		[SerializeField] private UILabel _barStatLabel4;
		public UILabel BarStatLabel4 { get { return _barStatLabel4; } }
		
		[SerializeField] private RbiStatBar _barStat5;
		public RbiStatBar BarStat5 { get { return _barStat5; } }
		
		[SerializeField] private UILabel _barStatLabel5;
		public UILabel BarStatLabel5 { get { return _barStatLabel5; } }
		
		[SerializeField] private GameObject _scrollView;
		/// <summary>
		/// One of only two properties with a setter, so other code can swap the scroll view object
		/// at runtime.
		/// </summary>
		public GameObject ScrollView { get { return _scrollView; } set { _scrollView = value; } }
		
		[SerializeField] private UISprite _scrollbarForeground;
		public UISprite ScrollbarForeground { get { return _scrollbarForeground; } }
		
		[SerializeField] private UISprite _scrollbarUpArrow;
		public UISprite ScrollbarUpArrow { get { return _scrollbarUpArrow; } }
		
		[SerializeField] private UISprite _scrollbarDownArrow;
		public UISprite ScrollbarDownArrow { get { return _scrollbarDownArrow; } }
		
		[SerializeField] private int _selectedPlayerRank;
		/// <summary>
		/// Serialized and settable, so its starting value comes from the Inspector and callers
		/// update it as the selection moves.
		/// </summary>
		public int SelectedPlayerRank { get { return _selectedPlayerRank; } set { _selectedPlayerRank = value; } }
		
		/// <summary>
		/// Has no public accessor and is only used in Awake, as the parent of the instantiated
		/// overlay.
		/// </summary>
		[SerializeField] private GameObject _infoCardOffset;
		
		[SerializeField] private Animator _animationController;
		public Animator AnimationController { get { return _animationController; } }
		
		[SerializeField] private GameObject _infoCardsPrefabTemplate;
		/// <summary>
		/// Not serialized; it stays null until Awake creates the overlay.
		/// </summary>
		private InfoCardsOverlay _infoCardsOverlay;
		
		/// <summary>
		/// Starts with a no-op handler, so raising the event never hits a null delegate even with
		/// no subscribers, and outside code cannot remove that handler.
		/// </summary>
		public event Action<eAnimationList> OnAnimationFinished = a => { };
				
		/// <summary>
		/// Callbacks cast an int straight to this enum, so the member order fixes the ids: Idle is
		/// 0, Intro is 1 and Outro is 2.
		/// </summary>
		public enum eAnimationList
		{
			Idle,
			Intro,
			Outro
		}
		
		/// <summary>
		/// The id is cast without a range check, so an id of 3 reaches subscribers as an enum value
		/// that matches none of the named members.
		/// </summary>
		public void OnAnimationCallback(int animationId)
		{
			OnAnimationFinished((eAnimationList)animationId);
		}

		/// <summary>
		/// Creating the overlay in Awake means it exists before any Start method runs, but another
		/// component's Awake may still see the property as null.
		/// </summary>
		void Awake()
		{
			// Instantiates the prefab as a child of the offset object. The prefab must carry an
			// InfoCardsOverlay component, or the next line is called on null.
			_infoCardsOverlay = NGUITools.AddChild(_infoCardOffset, _infoCardsPrefabTemplate).GetComponent<InfoCardsOverlay>();
			_infoCardsOverlay.SetActive(false);
		}

		/// <summary>
		/// Read-only access to the overlay created in Awake; callers cannot replace it.
		/// </summary>
		public InfoCardsOverlay InfoCardsOverlay
		{
			get { return _infoCardsOverlay; }
		}
	}
}
