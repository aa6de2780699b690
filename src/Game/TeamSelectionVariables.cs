/*
 * Holds the team and uniform selection screen's UI references for the left and right sides, which
 * Unity fills from the serialized fields and which other code reads through the properties.
 * Animation events on this object reach OnAnimationCallback with an integer id, and subscribers of
 * OnAnimationFinished receive it as an eAnimationList value. Awake builds a per-side lookup of the
 * TeamPanelVariables components on the same GameObject, so TeamPanelVariables is empty until Awake
 * has run.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;

namespace Game
{
	public class TeamSelectionVariables : MonoBehaviour
	{
		/// <summary>
		/// Starting with an empty handler means Invoke always has at least one target and never
		/// throws on null, even when no one has subscribed.
		/// </summary>
		public event Action<eAnimationList> OnAnimationFinished = (a) => { };

		/// <summary>
		/// Animation events pass these as plain integers, so the declaration order is the id
		/// mapping: Idle is 0 and Outro is 4. Reordering or inserting members changes which value
		/// an existing animation event reports.
		/// </summary>
		public enum eAnimationList
		{
			Idle,
			Intro,
			Focus,
			Unfocus,
			Outro,
		}

		[SerializeField]
		private PlatformDependentAtlas _promptAtlas;
		public UIAtlas PromptAtlas { get { return (UIAtlas)_promptAtlas; } }

		public UILabel title;

		[SerializeField]
		private GameObject _leftTeamPanel;
		public GameObject LeftTeamPanel
		{
			get { return _leftTeamPanel; }
			set { _leftTeamPanel = value; }
		}

		[SerializeField]
		private GameObject _rightTeamTeamPanel;
		public GameObject RightTeamPanel
		{
			get { return _rightTeamTeamPanel; }
			set { _rightTeamTeamPanel = value; }
		}

		[SerializeField]
		private UIPanel _leftTeamClippingPanel;
		public UIPanel LeftTeamClippingPanel
		{
			get { return _leftTeamClippingPanel; }
			set { _leftTeamClippingPanel = value; }
		}

		[SerializeField]
		private UIPanel _rightTeamTeamClippingPanel;
		public UIPanel RightTeamClippingPanel
		{
			get { return _rightTeamTeamClippingPanel; }
			set { _rightTeamTeamClippingPanel = value; }
		}

		[SerializeField]
		private TeamSelectGlyphContext _leftGlyphContext;
		public TeamSelectGlyphContext LeftGlyphContext
		{
			get { return _leftGlyphContext; }
			set { _leftGlyphContext = value; }
		}

		[SerializeField]
		private TeamSelectGlyphContext _rightGlyphContext;
		public TeamSelectGlyphContext RightGlyphContext
		{
			get { return _rightGlyphContext; }
			set { _rightGlyphContext = value; }
		}

		[SerializeField]
		private PlayerStateIndicator _leftPlayerIndicator;
		public PlayerStateIndicator LeftPlayerIndicator
		{
			get { return _leftPlayerIndicator; }
			set { _leftPlayerIndicator = value; }
		}

		[SerializeField]
		private PlayerStateIndicator _rightPlayerIndicator;
		public PlayerStateIndicator RightPlayerIndicator
		{
			get { return _rightPlayerIndicator; }
			set { _rightPlayerIndicator = value; }
		}

		[SerializeField]
		private GameObject _leftUniformSelect;
		public GameObject LeftUniformSelect
		{
			get { return _leftUniformSelect; }
			set { _leftUniformSelect = value; }
		}

		[SerializeField]
		private GameObject _rightUniformSelect;
		public GameObject RightUniformSelect
		{
			get { return _rightUniformSelect; }
			set { _rightUniformSelect = value; }
		}

		[SerializeField]
		private GameObject _leftUniformContainer;
		public GameObject LeftUniformContainer 
		{
			get { return _leftUniformContainer; }
			set { _leftUniformContainer = value; }
		}
		
		[SerializeField]
		private GameObject _rightUniformContainer;
		public GameObject RightUniformContainer 
		{
			get { return _rightUniformContainer; }
			set { _rightUniformContainer = value; }
		}

        public GameObject TeamSelectionRenderer;
		
        public GameObject UniformSelectionRenderer;

        public UILabel GameLength;

		[SerializeField]
		private GameObject _lbPrompt;
		public GameObject LbPrompt { get { return _lbPrompt; } }

		[SerializeField]
		private GameObject _rbPrompt;
		public GameObject RbPrompt { get { return _rbPrompt; } }

		[SerializeField]
		private UILabel _rosterSize;
		public UILabel RosterSize { get { return _rosterSize; } }

		[SerializeField]
		public GameObject VsLogoWithLensFlare;

		[SerializeField]
		private Animator[] _animationControllers;
		public Animator[] AnimationControllers { get { return _animationControllers; } }

		[SerializeField]
		private Animation[] _logoLightAnimations;
		public Animation[] LogoLightAnimations { get { return _logoLightAnimations; } }

		public UILabel LeftTeamLoc;
		public UILabel LeftTeamName;
		public UILabel RightTeamLoc;
		public UILabel RightTeamName;
		
		public UILabel Player1GamerTag;
		public UILabel Player2GamerTag;
		
		public TeamSelectMultiplayerStatusDisplay MPStatusDisplay;

		public UISprite Player1Indicator;
		public UISprite Player2Indicator;
		
		[SerializeField]
		private UIScrollView[] _sideScrollViews;
		public UIScrollView[] SideScrollViews { get { return _sideScrollViews; } }

		[SerializeField]
		private UIButton[] _sidePressZones;
		public UIButton[] SidePressZones { get { return _sidePressZones; } }

		[SerializeField]
		private List<UISwipeMonitor> _swipeMonitors;
		public List<UISwipeMonitor> SideSwipeMonitors { get { return _swipeMonitors; } }

		[SerializeField]
		private UIScrollView[] _sideUniScrollViews;
		public UIScrollView[] SideUniScrollViews { get { return _sideUniScrollViews; } }

		[SerializeField]
		private UIButton[] _sideUniformSelectButtons;
		public UIButton[] SideUniformSelectButtons { get { return _sideUniformSelectButtons; } }

		public enum eAnimationControllers
		{
			LeftPanel,
			RightPanel,
			TitleObjects
		}

		/// <summary>
		/// Keyed by each component's TeamSelectSide, so each side maps to at most one
		/// TeamPanelVariables.
		/// </summary>
		private Dictionary<eTeamSelectSide, TeamPanelVariables> _teamPanelVariables = new Dictionary<eTeamSelectSide, TeamPanelVariables>();
		public Dictionary<eTeamSelectSide, TeamPanelVariables> TeamPanelVariables { get { return _teamPanelVariables; } }

		/// <summary>
		/// Unity animation eventing needs a function that has single int parameter
		/// </summary>
		/// <param name='animationId'>
		/// Animation identifier.
		/// </param>
		public void OnAnimationCallback(int animationId)
		{
			// The int-to-enum cast does no range check. An id of 2 arrives as Focus, but an id
			// such as 7 is passed on as an unnamed eAnimationList value, which subscribers must be
			// ready to handle.
			OnAnimationFinished.Invoke((eAnimationList)animationId);
		}

		
		private void Awake()
		{
			// GetComponents searches only this GameObject. TeamPanelVariables components on child
			// objects are not collected.
			var teamPanelVariablesComponents = GetComponents<TeamPanelVariables>();

			foreach (var vars in teamPanelVariablesComponents)
			{
				// Dictionary.Add throws if two components report the same side. Awake then stops,
				// and the remaining components are not added.
				_teamPanelVariables.Add(vars.TeamSelectSide, vars);
			}
		}

   }
}
