/*
 * Holds the player stats screen's scene references: titles, column backgrounds, controller
 * prompts, swipe monitors, fifteen column titles, scrollbar parts and five bar/label pairs. Other
 * code reads them through getters to fill and drive the screen. Only the current team, scroll view
 * and selected player rank can be changed at runtime. On Awake it places the mobile info-card
 * prefab under an offset object and keeps its overlay. Integer ids from the Animator come in
 * through OnAnimationCallback and go back out as typed OnAnimationFinished events.
 */
namespace Game {
  using System;
  using UnityEngine;

  public class PlayerStatsVariables : MonoBehaviour {
    /// <summary>
    /// The null initializers are only defaults; Unity overwrites them with whatever the scene or
    /// prefab assigned, so any field left unassigned there stays null and its getter returns null.
    /// </summary>
    [SerializeField] UILabel _screenTitle = null;
    [SerializeField] GameObject _menuContainer = null;
    [SerializeField] UISprite[] _columnBackgrounds = null;
    [SerializeField] GameObject _yearToggleGroup = null;
    [SerializeField] UILabel _currentTeamTitle = null;
    [SerializeField] UILabel _currentYearTitle = null;

    [SerializeField] GameObject _ltPrompt = null;
    [SerializeField] GameObject _rtPrompt = null;
    [SerializeField] GameObject _lbPrompt = null;
    [SerializeField] GameObject _rbPrompt = null;

    //The GameObjects with UISwipeMonitors attatched
    [SerializeField] UISwipeMonitor _teamSwipeMonitor = null;
    [SerializeField] UISwipeMonitor _yearSwipeMonitor = null;

    //Column Titles
    [SerializeField] UILabel _stat1Title = null;
    [SerializeField] UILabel _stat2Title = null;
    [SerializeField] UILabel _stat3Title = null;
    [SerializeField] UILabel _stat4Title = null;
    [SerializeField] UILabel _stat5Title = null;
    [SerializeField] UILabel _stat6Title = null;
    [SerializeField] UILabel _stat7Title = null;
    [SerializeField] UILabel _stat8Title = null;
    [SerializeField] UILabel _stat9Title = null;
    [SerializeField] UILabel _stat10Title = null;
    [SerializeField] UILabel _stat11Title = null;
    [SerializeField] UILabel _stat12Title = null;
    [SerializeField] UILabel _stat13Title = null;
    [SerializeField] UILabel _stat14Title = null;
    [SerializeField] UILabel _stat15Title = null;

    [SerializeField] UIScrollBar _scrollbar = null;
    [SerializeField] UISprite _scrollbarForeground = null;
    [SerializeField] UISprite _scrollbarUpArrow = null;
    [SerializeField] UISprite _scrollbarDownArrow = null;
    [SerializeField] GameObject _rendererPrefab = null;

    /// <summary>
    /// Each RbiStatBar pairs with the UILabel declared right after it, matched by the trailing
    /// number, from 1 to 5.
    /// </summary>
    [SerializeField] RbiStatBar _barStat1;
    [SerializeField] UILabel _barStatLabel1;

    [SerializeField] RbiStatBar _barStat2;
    [SerializeField] UILabel _barStatLabel2;

    [SerializeField] RbiStatBar _barStat3;
    [SerializeField] UILabel _barStatLabel3;

    [SerializeField] RbiStatBar _barStat4;
    [SerializeField] UILabel _barStatLabel4;

    [SerializeField] RbiStatBar _barStat5;
    [SerializeField] UILabel _barStatLabel5;

    /// <summary>
    /// Serialized, so the inspector value is the starting team until CurrentTeam is set at runtime.
    /// </summary>
    [SerializeField]
    private int _currentTeam;
    [SerializeField]
    private GameObject _scrollView = null;

    /// <summary>
    /// Serialized like _currentTeam; the inspector value holds until SelectedPlayerRank is
    /// assigned.
    /// </summary>
    [SerializeField] 
    private int _selectedPlayerRank;
    [SerializeField] GameObject _infoCardOffset;
    [SerializeField] Animator _animationController;

    /// <summary>
    /// Starting with an empty delegate means raising the event in OnAnimationCallback works even
    /// when nobody has subscribed, with no null check needed.
    /// </summary>
    public event Action<eAnimationList> OnAnimationFinished = delegate {};
 
    [SerializeField]
    GameObject _infoCardsPrefabTemplateMobile;
    [SerializeField]
    GameObject _infoCardsPrefabTemplate;

    /// <summary>
    /// Not serialized; it stays null until Awake creates the overlay.
    /// </summary>
    private InfoCardsOverlay _infoCardsOverlay;


    public UILabel ScreenTitle {
      get { return _screenTitle; }
    }

    public GameObject MenuContainer {
      get { return _menuContainer; }
    }

    public UISprite[] ColumnBackgrounds {
      get { return _columnBackgrounds; }
    }

    public GameObject YearToggleGroup {
      get { return _yearToggleGroup; }
    }

    public UILabel CurrentTeamTitle {
      get { return _currentTeamTitle; }
    }

    public UILabel CurrentYearTitle {
      get { return _currentYearTitle; }
    }

    public GameObject LtPrompt {
      get { return _ltPrompt; }
    }

    public GameObject RtPrompt {
      get { return _rtPrompt; }
    }

    public GameObject LbPrompt {
      get { return _lbPrompt; }
    }

    public GameObject RbPrompt {
      get { return _rbPrompt; }
    }

    public UISwipeMonitor TeamSwipeMonitor {
      get { return _teamSwipeMonitor; }
    }

    public UISwipeMonitor YearSwipeMonitor {
      get { return _yearSwipeMonitor; }
    }

    public UILabel Stat1Title {
      get { return _stat1Title; }
    }

    public UILabel Stat2Title {
      get { return _stat2Title; }
    }

    public UILabel Stat3Title {
      get { return _stat3Title; }
    }

    public UILabel Stat4Title {
      get { return _stat4Title; }
    }

    public UILabel Stat5Title {
      get { return _stat5Title; }
    }

    public UILabel Stat6Title {
      get { return _stat6Title; }
    }

    public UILabel Stat7Title {
      get { return _stat7Title; }
    }

    public UILabel Stat8Title {
      get { return _stat8Title; }
    }

    public UILabel Stat9Title {
      get { return _stat9Title; }
    }

    public UILabel Stat10Title {
      get { return _stat10Title; }
    }

    public UILabel Stat11Title {
      get { return _stat11Title; }
    }

    public UILabel Stat12Title {
      get { return _stat12Title; }
    }

    public UILabel Stat13Title {
      get { return _stat13Title; }
    }

    public UILabel Stat14Title {
      get { return _stat14Title; }
    }

    public UILabel Stat15Title {
      get { return _stat15Title; }
    }
    
    public UIScrollBar Scrollbar {
      get { return _scrollbar; }
    }

    public UISprite ScrollbarForeground {
      get { return _scrollbarForeground; }
    }

    public UISprite ScrollbarUpArrow {
      get { return _scrollbarUpArrow; }
    }

    public UISprite ScrollbarDownArrow {
      get { return _scrollbarDownArrow; }
    }
    
    public GameObject RendererPrefab { 
      get { return _rendererPrefab; }
    }

    public RbiStatBar BarStat1 {
      get { return _barStat1; }
    }

    public UILabel BarStatLabel1 {
      get { return _barStatLabel1; }
    }

    public RbiStatBar BarStat2 {
      get { return _barStat2; }
    }

    public UILabel BarStatLabel2 {
      get { return _barStatLabel2; }
    }

    public RbiStatBar BarStat3 {
      get { return _barStat3; }
    }

    public UILabel BarStatLabel3 {
      get { return _barStatLabel3; }
    }

    public RbiStatBar BarStat4 {
      get { return _barStat4; }
    }

    public UILabel BarStatLabel4 {
      get { return _barStatLabel4; }
    }

    public RbiStatBar BarStat5 {
      get { return _barStat5; }
    }

    public UILabel BarStatLabel5 {
      get { return _barStatLabel5; }
    }
    
    /// <summary>
    /// The setter only stores the value; nothing here refreshes the labels, so callers must update
    /// the display themselves.
    /// </summary>
    public int CurrentTeam {
        set { _currentTeam = value; }
        get { return _currentTeam; }
    }
      
    public GameObject ScrollView {
      get { return _scrollView; }
      set { _scrollView = value; }
    }

    public int SelectedPlayerRank {
      get { return _selectedPlayerRank; }
      set { _selectedPlayerRank = value; }
    }

    public Animator AnimationController {
      get { return _animationController; }
    }

    /// <summary>
    /// Animation events pass a plain int, and the cast maps it by declaration order: 0 becomes
    /// Idle, 1 Intro, 2 Outro. Any other int passes through as an unnamed enum value.
    /// </summary>
    public void OnAnimationCallback(int animationId) {
      OnAnimationFinished((eAnimationList)animationId);
    }


    /// <summary>
    /// The order of these names defines the ints the animation clips must send, so reordering them
    /// changes which event each clip raises.
    /// </summary>
    public enum eAnimationList {
      Idle,
      Intro,
      Outro,
    }


    /// <summary>
    /// AddChild creates the prefab as a child of _infoCardOffset. The prefab root must carry an
    /// InfoCardsOverlay for GetComponent to find it.
    /// </summary>
    void Awake() {
      GameObject go = NGUITools.AddChild(_infoCardOffset, _infoCardsPrefabTemplateMobile);
      _infoCardsOverlay = go.GetComponent<InfoCardsOverlay>();
      // Called with false right after creation, so the overlay starts turned off until other code
      // switches it on.
      _infoCardsOverlay.SetActive(false);
    }

    /// <summary>
    /// Returns null if read before Awake has run.
    /// </summary>
    public InfoCardsOverlay InfoCardsOverlay {
      get { return _infoCardsOverlay; }
    }
  }
}
