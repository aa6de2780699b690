/*
 * Holds the scene references a roster management screen needs. They are set in the Unity inspector
 * and exposed read-only through properties. Animation events call OnAnimationCallback with an
 * integer, which is cast to eAnimationList and forwarded through OnAnimationFinished to any
 * subscribers. Each frame, Update forwards to the view instance held by UIScreenFactory. Awake
 * instantiates the info cards prefab under _infocardOffset and caches its InfoCardsOverlay
 * component.
 */
using System;
using UnityEngine;

namespace Game
{
	/// <summary>
	/// Apart from Awake, Update and OnAnimationCallback, this component only returns references
	/// assigned in the inspector.
	/// </summary>
	public class ManageRostersVariables : MonoBehaviour
	{
		/// <summary>
		/// Values arrive as integers from animation events: Idle 0, Intro 1, RevealRightPlayer 2,
		/// Outro 3, HideRightPlayer 4. Reordering them changes which animation each event reports.
		/// </summary>
		public enum eAnimationList
		{
			Idle,
			Intro,
			RevealRightPlayer,
			Outro,
			HideRightPlayer,
		}

		/// <summary>
		/// Private fields marked SerializeField so the inspector can assign them. No code here
		/// assigns them, so each stays null if it is left empty in the prefab.
		/// </summary>
		[SerializeField]
		private UILabel _screenTitle;
		[SerializeField]
		private UILabel _currentTeamTitle;
		[SerializeField]
		private GameObject _ltPrompt;
		[SerializeField]
		private GameObject _rtPrompt;
		[SerializeField]
		private GameObject _ltBGImage;
		[SerializeField]
		private GameObject _rtBGImage;
		[SerializeField]
		private GameObject _lineupList;
		[SerializeField]
		private GameObject _fullRosterListPanel;
		[SerializeField]
		private UISprite _benchListBacking;
		[SerializeField]
		private GameObject _lineupListContainer;
		[SerializeField]
		private GameObject _benchListContainer;
		[SerializeField]
		private GameObject _reservesListContainer;
		[SerializeField]
		private UILabel _lineupListTitle;
		[SerializeField]
		private GameObject _lbPrompt;
		[SerializeField]
		private GameObject _rbPrompt;
		[SerializeField]
		private UISwipeMonitor _teamSwipeMonitor;
		[SerializeField]
		private UISwipeMonitor _lineupSwipeMonitor;
		[SerializeField]
		private UILabel _benchListTitle;
		[SerializeField]
		private UILabel _reservesListTitle;
		[SerializeField]
		private ManageRosterStats _lineupHeader;
		[SerializeField]
		private ManageRosterStats _benchHeader;
		[SerializeField]
		private ManageRosterStats _reservesHeader;
		[SerializeField]
		private UIScrollBar _reservesScrollbar;
		[SerializeField]
		private UIScrollBar _benchScrollbar;
		[SerializeField]
		private GameObject _rendererPrefab;
		[SerializeField]
		private GameObject _leftPanel;
		[SerializeField]
		private GameObject _rightPanel;
		[SerializeField]
		private GameObject _leftColorLayer;
		[SerializeField]
		private GameObject _rightColorLayer;
		/// <summary>
		/// Button arrays whose lengths come from the inspector.
		/// </summary>
		[SerializeField]
		private UIButton[] _navRosterTypeButtons;
		[SerializeField]
		private UIButton[] _navRosterTeamButtons;
		[SerializeField]
		private Animator _manageRostersAnimator;
		[SerializeField]
		private GameObject _infoCardsPrefabTemplate;
		/// <summary>
		/// Public so the inspector can set it. Awake parents the info cards instance under it, so
		/// it must be assigned before Awake runs.
		/// </summary>
		public GameObject _infocardOffset;
		/// <summary>
		/// Starts with an empty handler, so raising the event with no subscribers does not throw a
		/// null reference.
		/// </summary>
		public event Action<ManageRostersVariables.eAnimationList> OnAnimationFinished = delegate(ManageRostersVariables.eAnimationList a)
		{
		};

		public UILabel ScreenTitle
		{
			get
			{
				return this._screenTitle;
			}
		}

		public UILabel CurrentTeamTitle
		{
			get
			{
				return this._currentTeamTitle;
			}
		}

		public GameObject LtPrompt
		{
			get
			{
				return this._ltPrompt;
			}
		}

		public GameObject RtPrompt
		{
			get
			{
				return this._rtPrompt;
			}
		}

		public GameObject LtBGImage
		{
			get
			{
				return this._ltBGImage;
			}
		}

		public GameObject RtBGImage
		{
			get
			{
				return this._rtBGImage;
			}
		}

		public GameObject LineupList
		{
			get
			{
				return this._lineupList;
			}
		}

		public GameObject FullRosterListPanel
		{
			get
			{
				return this._fullRosterListPanel;
			}
		}

		public UISprite BenchListBacking
		{
			get
			{
				return this._benchListBacking;
			}
		}

		public GameObject LineupListContainer
		{
			get
			{
				return this._lineupListContainer;
			}
		}

		public GameObject BenchListContainer
		{
			get
			{
				return this._benchListContainer;
			}
		}

		public GameObject ReservesListContainer
		{
			get
			{
				return this._reservesListContainer;
			}
		}

		public UILabel LineupListTitle
		{
			get
			{
				return this._lineupListTitle;
			}
		}

		public GameObject LbPrompt
		{
			get
			{
				return this._lbPrompt;
			}
		}

		public GameObject RbPrompt
		{
			get
			{
				return this._rbPrompt;
			}
		}

		public UISwipeMonitor TeamSwipeMonitor
		{
			get
			{
				return this._teamSwipeMonitor;
			}
		}

		public UISwipeMonitor LineupSwipeMonitor
		{
			get
			{
				return this._lineupSwipeMonitor;
			}
		}

		public UILabel BenchListTitle
		{
			get
			{
				return this._benchListTitle;
			}
		}

		public UILabel ReservesListTitle
		{
			get
			{
				return this._reservesListTitle;
			}
		}

		public ManageRosterStats LineupHeader
		{
			get
			{
				return this._lineupHeader;
			}
		}

		public ManageRosterStats BenchHeader
		{
			get
			{
				return this._benchHeader;
			}
		}

		public ManageRosterStats ReservesHeader
		{
			get
			{
				return this._reservesHeader;
			}
		}

		public UIScrollBar ReservesScrollbar
		{
			get
			{
				return this._reservesScrollbar;
			}
		}

		public UIScrollBar BenchScrollbar
		{
			get
			{
				return this._benchScrollbar;
			}
		}

		public GameObject RendererPrefab
		{
			get
			{
				return this._rendererPrefab;
			}
		}

		public GameObject LeftPanel
		{
			get
			{
				return this._leftPanel;
			}
		}

		public GameObject RightPanel
		{
			get
			{
				return this._rightPanel;
			}
		}

		public GameObject LeftColorLayer
		{
			get
			{
				return this._leftColorLayer;
			}
		}

		public GameObject RightColorLayer
		{
			get
			{
				return this._rightColorLayer;
			}
		}

		public UIButton[] NavRosterTypeButtons
		{
			get
			{
				return this._navRosterTypeButtons;
			}
		}

		public UIButton[] NavRosterTeamButtons
		{
			get
			{
				return this._navRosterTeamButtons;
			}
		}

		public Animator ManageRostersAnimator
		{
			get
			{
				return this._manageRostersAnimator;
			}
		}

		/// <summary>
		/// Receives the integer from an animation event. The cast does no range check, so a value
		/// outside 0 to 4 is passed on as an unnamed enum value; for example, 3 is reported as
		/// Outro.
		/// </summary>
		public void OnAnimationCallback(int animationId)
		{
			this.OnAnimationFinished((ManageRostersVariables.eAnimationList)animationId);
		}

		/// <summary>
		/// Unity calls this every frame while the component is enabled, which drives the view's own
		/// Update. The view is looked up through UIScreenFactory on each call.
		/// </summary>
		private void Update()
		{
			UIScreenFactory.ManageRostersViewInstance.Update();
		}

		/// <summary>
		/// NGUITools.AddChild instantiates the template as a child of _infocardOffset, and the
		/// overlay component is taken from that new instance.
		/// </summary>
		private void Awake()
		{
			GameObject gameObject = NGUITools.AddChild(_infocardOffset, _infoCardsPrefabTemplate);
			_infoCardsOverlay = gameObject.GetComponent<InfoCardsOverlay>();
		}

		/// <summary>
		/// Cached in Awake from the instantiated info cards object; it is null until Awake has run.
		/// </summary>
		private InfoCardsOverlay _infoCardsOverlay;

		public InfoCardsOverlay InfoCardsOverlay
		{
			get
			{
				return _infoCardsOverlay;
			}
		}
	}
}
