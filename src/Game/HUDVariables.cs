/*
 * Holds the inspector-assigned references for the game HUD: scoreboard, score panel, player info
 * and callouts, cutscene bars, minimap, runner trackers and mobile control layouts. Other code
 * reads these references. Some are private serialized fields exposed through read-only properties.
 * Animation events arrive as integer ids through OnAnimationCallback and are raised again as typed
 * eAnimationList values on OnAnimationFinished. Awake caches the hash of the animator's hidden
 * state, and the nested FieldingLayoutConfiguration switches groups of objects on and off.
 */
using System;
using UnityEngine;

namespace Game
{
    public class HUDVariables : MonoBehaviour
    {
        public UILabel BuildVersion;
		public GameObject LeftSideCamera;
		public GameObject RightSideCamera;
        
        // Game Header
		public GameObject ScoreBoard;
        public UISprite ScoreBoardAwayBG;
        public UISprite ScoreBoardHomeBG;
        public UITexture ScoreBoardAwayLogo;
        public UITexture ScoreBoardHomeLogo;
        public UILabel ScoreBoardAwayScore;
        public UILabel ScoreBoardHomeScore;

        public HUDScoreBoardRow ScoreBoardDataAway;
        public HUDScoreBoardRow ScoreBoardDataHome;
        public UILabel ScoreBoardInningNum;
        public UILabel ScoreBoardInningSup;
        public UISprite ScoreBoardInningDir;
        public UILabel[] ScoreBoardInnings;
        /// <summary>
        /// Created with three null slots before any serialized data is applied.
        /// </summary>
        public BatterUpNext[] ScoreBoardUpNext = new BatterUpNext[3];
        public GameObject BatterUpNextContainer;
        public GameObject PitcherPanelContainer;
        public PostGamePitcherPanel[] PitcherPanels;
        public GameObject VsLogo;

        public UISprite[] TeamRecordBackings;
        public UILabel[] TeamRecordLabels;

        // Score Panel
        public GameObject ScorePanel;
        public GameObject ScorePanelKBox;
        public GameObject ScorePanelMLBBox;
        public GameObject ScorePanelMapBG;
        public GameObject ScorePanelFirstBaseDot;
        public GameObject ScorePanelSecondBaseDot;
        public GameObject ScorePanelThirdBaseDot;
        public HUDScorePanelTeam ScorePanelHomeTeam;
        public HUDScorePanelTeam ScorePanelAwayTeam;
        
        public UILabel ScorePanelPitchSpeed;
        public UILabel ScorePanelCountScore;
        
        // Total and Inning in generic label
        public UILabel ScorePanelInningNum;
        public UILabel ScorePanelInningSup;
        public UISprite ScorePanelInningDir;
        public UISprite[] ScorePanelOutDots;
      
        // Score Panel Events
        public GameObject[] EventPanels;
        public UILabel[] EventLabels;

        /// <summary>
        /// Private serialized fields like this one are assigned in the inspector and read through
        /// the getter below, so other code cannot reassign them.
        /// </summary>
        [SerializeField]
        private GameObject _onlineEventPanel;
        [SerializeField]
        private UILabel _onlineEventLabel;
        public GameObject OnlineEventPanel
        {
            get
            {
                return _onlineEventPanel;
            }
        }

        public UILabel OnlineEventLabel
        {
            get
            {
                return _onlineEventLabel;
            }
        }

        // Player Infos
        public PlayerInfos BatterInfos;
        public PlayerInfos PitcherInfos;
        public UISprite PitcherStaminaBG;
        public UISprite PitcherStaminaFill;
        public GameObject PitcherStaminaWarning;
        public int StaminaWarningXOffset;
        public int StaminaWarningYOffset;

        // Player Callouts
        public PlayerCallout PitcherCallout;
        public PlayerCallout FirstBaseRunnerCallout;
        public PlayerCallout SecondBaseRunnerCallout;
        public PlayerCallout ThirdBaseRunnerCallout;

        // OFfcamera font
        public UISprite OffCameraPlayerTracker;

        // Add Cutscene Elements
        public UISprite CutsceneTopBlackBar;
        public UISprite CutsceneBottomBlackBar;
        public UILabel CutsceneEventText;
        public GameObject CutsceneEventTextGO;
        public GameObject HudStandardMode;
        public GameObject HudCutsceneMode;

        //Add Mini Map
        public GameObject MiniMap;

        // Runners
        public Transform[] BaseLocations;
        public GameObject PrefabsContainer;
        public UIRunnerTracker RunnerTrackerPrefab;

        // Field Controls for Batters
        public FieldingLayoutConfiguration[] BatterMobileController;
        public FieldingLayoutConfiguration[] PitcherMobileController;
        public FieldingLayoutConfiguration[] BatterMinimapMobileController;
        public FieldingLayoutConfiguration[] MobilePitcherMainLayoutForMinimapController;
        public FieldingLayoutConfiguration[] MobilePitcherFieldingLayoutForMinimapController;
        public FieldingLayoutConfiguration[] MobilePitcherShootLayoutForMinimapController;
        public FieldingLayoutConfiguration[] MobilePitcherAutomaticLayoutForMinimapController;
        
        public GameObject[] BatterMobileBuntControl;
        public UISprite[] MobileClassicBuntButton;  // Classic button sprites.
        
        public GameObject[] ThrowToCutoffButton;
        public GameObject[] ChangeFielderButton;

        [SerializeField]
        private Animator _midInningScoreboardAnimator;
        public Animator MidInningScoreboardAnimator
        {
            get
            {
                return _midInningScoreboardAnimator;
            }
        }

        /// <summary>
        /// Animators driving the HUD panels, exposed read-only through AnimationController.
        /// </summary>
        [SerializeField]
        private Animator[] _animationController;
		public Animator[] AnimationController
        {
			get
            {
				return _animationController;
			}
		}

        // Animation Controller related.
        public enum eAnimationControllerType
        {
            CurrentBatterPanel,     // 0   // Team, Batter, Pitcher
            CurrentPitcherPanel,    // 1
            EventLine0,             // 2   // DOUBLE PLAY (optional), BALL, STRIKE
            EventLine1,             // 3   // 3 OUTS
            EventLine2,             // 4   // DEBUG TEXT
            ScorePanel,             // 5   // Collapsed, Expanded 
            BoxIcons,               // 6
            ScorePanelBottomRightText,  // 7
            MidInningScoreboard,    // 8
            PitcherStaminaWarning,  // 9   // Pulsing warning
        }

        /// <summary>
        /// Values are grouped in blocks of ten per panel. Members without an explicit value count
        /// up from the one before, so BatterPanelOut is 11, BatterPanelSecondAtBat is 12,
        /// BatterPanelInEndState is 13 and BatterPanelSecondAtBatEndState is 14. These are the
        /// integer ids that OnAnimationCallback receives.
        /// </summary>
        public enum eAnimationList
        {
            /// <summary>
            /// Init sits below every other value in the enum.
            /// </summary>
            Init = -1,

            BatterPanelIn = 10,
            BatterPanelOut,
            BatterPanelSecondAtBat,
            BatterPanelInEndState,              // Team, Batter, Pitcher
            BatterPanelSecondAtBatEndState, 

            PitcherPanelIn = 20,
            PitcherPanelOut,

            EventLine0In = 30,
            EventLine0Out,

            EventLine1In = 40,
            EventLine1Out,

            EventLine2In = 50,
            EventLine2Out, 

            ScorePanelIn = 60,
            ScorePanelOut,

            BoxIconsIn = 70,
            BoxIconsOut,

            ScorePanelBottomRightTextIn = 80,
            ScorePanelBottomRightTextOut,

            TopScorePanelIn = 90,
            TopScorePanelOut,

            MidInningScoreboardIntro = 100,
            MidInningScoreboardOutro = 101,

            StaminaWarningBlink = 110,
            StaminaWarningHide = 111,

            //Idle States for the animator controllers.  
            EndOfGameScoreboardIntro   = 200,
            EndOfGameScoreboardOutro   = 201,
            
            Hidden = 999, // DO NOT REMOVE
        }
        
        [SerializeField]
        public UILabel DebugPitcherSubText;

        [SerializeField]
        private Animator _mobileBatterInfoAnimatorOverride;
        public Animator MobileBatterInfoAnimatorOverride
        {
            get
            {
                return _mobileBatterInfoAnimatorOverride;
            }
        }

        [SerializeField]
        private Animator _mobilePitcherInfoAnimatorOverride;
        public Animator MobilePitcherInfoAnimatorOverride
        {
            get
            {
                return _mobilePitcherInfoAnimatorOverride;
            }
        }
        
        [SerializeField]
        private GameObject[] _pauseButtons;
        public GameObject[] PauseButtons
        {
            get
            {
                return _pauseButtons;
            }
        }

        /// <summary>
        /// Full-path hash of the animator state "Base Layer.Hidden", set in Awake. It can be
        /// compared with AnimatorStateInfo.fullPathHash to tell whether an animator is in that
        /// state.
        /// </summary>
        public int hiddenState;
        
        public enum eScorePanelState
        {
            Default,
            StrikeOut,
            Bases,
        }
        
        /// <summary>
        /// Seeded with an empty delegate, so raising it with no subscribers does not throw.
        /// </summary>
        public event System.Action<eAnimationList> OnAnimationFinished = delegate(eAnimationList a) {};
        /// <summary>
        /// Entry point for animation events that pass an int. The id is cast without a check, so
        /// 100 arrives as MidInningScoreboardIntro, and an id with no matching member passes
        /// through as a raw enum value.
        /// </summary>
        public void OnAnimationCallback(int animationId)
        {
            OnAnimationFinished((eAnimationList)animationId);
        }
        
    	void Awake()
        {
            // Computed once here, so later state checks compare integers instead of hashing the
            // state name again.
            hiddenState = Animator.StringToHash("Base Layer.Hidden");
        }
        
        /// <summary>
        /// Serializable, so each configuration appears as nested fields in the inspector arrays
        /// above.
        /// </summary>
        [Serializable]
        public class FieldingLayoutConfiguration
        {
            public GameObject[] GameObjectsToActivate;
            public GameObject[] GameObjectsToDeactivate;
            
            public FieldingLayoutConfiguration()
            {
            }

            /// <summary>
            /// Turns off the deactivate list first, then turns on the activate list. An object that
            /// appears in both lists therefore ends up active.
            /// </summary>
            public void Activate()
            {
                foreach (var gameObjectToDeactivate in GameObjectsToDeactivate)
                {
                    gameObjectToDeactivate.SetActive(false);
                }

                foreach (var gameObjectToActivate in GameObjectsToActivate)
                {
                    gameObjectToActivate.SetActive(true);
                }
            }

            /// <summary>
            /// Switches off only GameObjectsToActivate. Objects that Activate turned off stay off
            /// until another configuration activates them.
            /// </summary>
            public void Deactivate()
            {
                foreach (var gameObjectToActivate in GameObjectsToActivate)
                {
                    gameObjectToActivate.SetActive(false);
                }
            }
        }
    }
}
