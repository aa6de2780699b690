/*
 * Holds the inspector references for the leaderboard screen: titles, column backgrounds, trigger
 * prompts, scrollbar, row prefab, animators and the current player's row. It exposes them
 * read-only to LeaderboardView. It also relays animator events: an event calls OnAnimationCallback
 * with an integer, which is cast to eAnimationList and raised through OnAnimationFinished for the
 * view to react to. Scrollbar changes are forwarded to the scroll list and to the view's
 * ScrollCount. That forwarding only works once ScrollList and LeaderBoardView are assigned, which
 * LeaderboardView.SetLeaderboardMenu does.
 */
using System;
using UnityEngine;

namespace Game
{
  public class LeaderboardVariables : MonoBehaviour
  {
    #region Animation
    /// <summary>
    /// Values index _animationController. LeaderboardView casts FrontPanel, which is 0, to pick the
    /// animator it plays.
    /// </summary>
    public enum eAnimationControllerType
    {
      FrontPanel,
    }
    /// <summary>
    /// These are the integers that animation events pass to OnAnimationCallback: Init 0, Intro 1,
    /// Outro 2. Reordering the members changes what each event id means.
    /// </summary>
    public enum eAnimationList
    {
      Init,
      Intro,
      Outro,
    }
    /// <summary>
    /// Starts as an empty delegate, so raising the event with no subscribers doesn't throw.
    /// </summary>
    public event Action<eAnimationList> OnAnimationFinished = delegate(eAnimationList a) { };
    /// <summary>
    /// The integer is not range-checked. An id other than 0 to 2 becomes an unnamed enum value,
    /// which LeaderboardView's handler falls through to its default case.
    /// </summary>
    public void OnAnimationCallback(int animationId) { OnAnimationFinished((eAnimationList)animationId); }
    #endregion

    #region INSPECTOR VARIABLES
    [SerializeField] private UILabel _screenTitle;

    [SerializeField] private GameObject _menuContainer;

    /// <summary>
    /// Indexed by eSortingStats value. SetColumnFocus sets alpha 0.85 on the entry matching the
    /// sort column and 0 on all the others.
    /// </summary>
    [SerializeField] private UISprite[] _columnBackgrounds;

    [SerializeField] private UILabel _currentBoardTitle;

    [SerializeField] private GameObject _ltPrompt;
    [SerializeField] private GameObject _rtPrompt;

    [SerializeField] private UILabel _gamerTagTitle;
    [SerializeField] private UILabel _stat0Title;
    [SerializeField] private UILabel _stat1Title;
    [SerializeField] private UILabel _stat2Title;
    [SerializeField] private UILabel _stat3Title;
    [SerializeField] private UILabel _stat4Title;
    [SerializeField] private UILabel _stat5Title;
    [SerializeField] private UILabel _stat6Title;
    [SerializeField] private UILabel _stat7Title;
    [SerializeField] private UILabel _stat8Title;
    [SerializeField] private UILabel _stat9Title;
    [SerializeField] private UILabel _stat10Title;
    [SerializeField] private UILabel _stat11Title;
    [SerializeField] private UILabel _stat12Title;
    [SerializeField] private UILabel _stat13Title;
    [SerializeField] private UILabel _stat14Title;
    [SerializeField] private UILabel _stat15Title;

    [SerializeField] private UIScrollBar _scrollbar;

    [SerializeField] private GameObject _rendererPrefab;
    /// <summary>
    /// Indexed by eAnimationControllerType. LeaderboardView checks both the array length and the
    /// slot for null before playing anything.
    /// </summary>
    [SerializeField] private Animator[] _animationController;

    [SerializeField] private LeaderboardRenderer _currentPlayerRenderer;
    #endregion

    /// <summary>
    /// Kept out of the inspector because LeaderboardView.SetLeaderboardMenu assigns it in code each
    /// time it rebuilds the list.
    /// </summary>
    [HideInInspector]
    public UIScrollList<LeaderboardData> ScrollList;

    /// <summary>
    /// Assigned by SetLeaderboardMenu along with ScrollList, so the scrollbar handler can push its
    /// position back into the view.
    /// </summary>
    public LeaderboardView LeaderBoardView;

    /// <summary>
    /// Turns the scrollbar value into a step. With numberOfSteps 6 and value 0.5, absScroll is 3,
    /// and the selected index is min(3, 5) = 3. At value 1, absScroll is 6: selection is clamped to
    /// 5 but ScrollCount receives 6. The ScrollCount setter writes a scrollbar value back from that
    /// count. The method returns early until a list has been built.
    /// </summary>
    public void OnScrollBarChangedEvent()
    {
      if (ScrollList == null) return;
      int absScroll = (int)(_scrollbar.value * _scrollbar.numberOfSteps);
      ScrollList.SetSelectedIndex(Mathf.Min(absScroll, (_scrollbar.numberOfSteps - 1)));
      LeaderBoardView.ScrollCount = absScroll;
    }

    /// <summary>
    /// Adds an asterisk to five stat column titles: percentage, average, slugging, ERA and WHIP.
    /// The remaining stat titles are not set here.
    /// </summary>
    private void Awake()
    {
      _stat1Title.text = UILocalization.kLeaderboardStatPct + "*";
      _stat11Title.text = UILocalization.kLeaderboardStatAvg + "*";
      _stat12Title.text = UILocalization.kLeaderboardStatSLG + "*";
      _stat13Title.text = UILocalization.kLeaderboardStatEra + "*";
      _stat15Title.text = UILocalization.kLeaderboardStatWHIP + "*";
    }

    #region PUBLIC PROPERTIES
    public UILabel      ScreenTitle                                               { get { return _screenTitle;                          } }
    public GameObject   MenuContainer                                             { get { return _menuContainer;                        } }
    public UISprite[]   ColumnBackgrounds                                         { get { return _columnBackgrounds;                    } }
    public UILabel      CurrentBoardTitle                                         { get { return _currentBoardTitle;                    } }

    public GameObject   LtPrompt                                                  { get { return _ltPrompt;                             } }
    public GameObject   RtPrompt                                                  { get { return _rtPrompt;                             } }

    public UILabel GamerTagTitle              { get { return _gamerTagTitle;                        } }
    public UILabel Stat0Title                 { get { return _stat0Title;                           } }
    public UILabel Stat1Title                 { get { return _stat1Title;                           } }
    public UILabel Stat2Title                 { get { return _stat2Title;                           } }
    public UILabel Stat3Title                 { get { return _stat3Title;                           } }
    public UILabel Stat4Title                 { get { return _stat4Title;                           } }
    public UILabel Stat5Title                 { get { return _stat5Title;                           } }
    public UILabel Stat6Title                 { get { return _stat6Title;                           } }
    public UILabel Stat7Title                 { get { return _stat7Title;                           } }
    public UILabel Stat8Title                 { get { return _stat8Title;                           } }
    public UILabel Stat9Title                 { get { return _stat9Title;                           } }
    public UILabel Stat10Title                { get { return _stat10Title;                          } }
    public UILabel Stat11Title                { get { return _stat11Title;                          } }
    public UILabel Stat12Title                { get { return _stat12Title;                          } }
    public UILabel Stat13Title                { get { return _stat13Title;                          } }
    public UILabel Stat14Title                { get { return _stat14Title;                          } }
    public UILabel Stat15Title                { get { return _stat15Title;                          } }

    public UIScrollBar  Scrollbar                                                 { get { return _scrollbar;                            } }

    public GameObject   RendererPrefab                                            { get { return _rendererPrefab;                       } }

    public Animator[]   AnimationController                                              { get { return _animationController;             } }

    public LeaderboardRenderer    CurrentPlayerRenderer                           { get { return _currentPlayerRenderer;                } }
    #endregion
  }
}
