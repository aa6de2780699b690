/*
 * A UI screen that shows leaderboard rows in a scrolling list with 15 visible rows. It also shows
 * a filter title, LT and RT prompts for changing the filter, an X prompt for sorting, and a
 * highlight on the sort column. Show arms input and marks the screen as waiting for data. The
 * first SetLeaderboardMenu call after that builds the list, the focus navigation and the
 * scrollbar, then plays the intro. Hide plays the outro once the intro has finished and completes
 * the hide in OnAnimationFinished; before then it hides at once. Primary-device input becomes
 * dispatched UI events, which outside code answers by calling this view's setters.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace Game
{
  public class LeaderboardView : UIScreenView
  {
    #region Constants

    /// <summary>
    /// Number of rows visible at once. When the data has more rows than this, the scrollbar is
    /// shown.
    /// </summary>
    private const int kNumberOfVisibleItems = 15;
    private const int kScrollbarMinStep = 1;
    private const float kDeltaBetweenLtAndRtPrompts = 40F;

    private const float kBumperPressScale = 0.8F;
    private const float kBumperReleaseScale = 1F;

    #endregion

    #region Private Variables

    protected LeaderboardVariables        _menuVariables;

    private UIScrollList<LeaderboardData> _scrollList;
    private int                           _scrollCount = 0;

    /// <summary>
    /// Offset between consecutive rows: each row sits 40 units below the previous one.
    /// </summary>
    private readonly Vector3 kLeaderboardButtonDelta = new Vector3(0, -kDeltaBetweenLtAndRtPrompts, 0);

    /// <summary>
    /// Focus grid built with one single-item row per data entry, making a one-column navigation the
    /// focus controller moves through.
    /// </summary>
    private List<List<GameObject>>        _nav;

    /// <summary>
    /// While true, OnGenericInput ignores triggers and the sort button. Show resets it to false.
    /// </summary>
    public bool RetrievingStats = false;

    /// <summary>
    /// Indexed by eFilterType in SetLeaderboardFilterType, so its order must match that enum.
    /// </summary>
    private string[] _sortingHeaders = new string[]
    {
      UILocalization.kLeaderboardFilterType1,
      UILocalization.kLeaderboardFilterType2,
      UILocalization.kLeaderboardFilterType3,
    };

    /// <summary>
    /// -1 means no column is highlighted until SetLeaderboardSortingColumn is called.
    /// </summary>
    private int _currentHighlightedColumnIndex = -1;

    /// <summary>
    /// Set by Show so that only the first data arrival afterwards plays the intro.
    /// SetLeaderboardMenu clears it.
    /// </summary>
    private bool _waitingForData;

    /// <summary>
    /// Set only when the Intro animation reports finished. It decides whether Hide animates out or
    /// hides immediately.
    /// </summary>
    private bool _isIntroDone;

    public enum eFilterType
    {
      TopPerformers = 0,
      Friends,
      AroundYou,

      Count,
    }

    /// <summary>
    /// Each value is also a column index, into ColumnBackgrounds and into the renderers'
    /// highlighted column.
    /// </summary>
    public enum eSortingStats
    {
      PlayerRank,
      PlayerTeam,
      PlayerName,
      StatWins,
      StatWinPer,
      StatWinStreak,
      StatRuns,
      StatHits,
      StatDoubles,
      StatTriples,
      StatHomeRuns,
      StatWalksTaken,
      StatStolenBases,
      StatCaughtStealing,
      StatBattingAvg,
      StatSlugging,
      StatEra,
      StatStrikeouts,
      StatWhip,

      Count,
    }

    private bool _showingSinglePlayer = false;
    #endregion

    #region PUBLIC VARIABLES
    /// <summary>
    /// The setter maps a count c to the scrollbar value (c - 1) / (numberOfSteps - 1). With 6
    /// steps, c = 1 gives 0 and c = 6 gives 1.
    /// </summary>
    public int ScrollCount
    {
      get { return _scrollCount; }
      set
      {
        _scrollCount = value;
        _menuVariables.Scrollbar.value = (float)(_scrollCount - 1) / (_menuVariables.Scrollbar.numberOfSteps - 1);
      }
    }
    public bool ShowingSinglePlayer { get { return _showingSinglePlayer; } }
    #endregion

    #region CONSTRUCTOR
    public LeaderboardView(UIScreenID uiScreenId, UnityEngine.Object prefab, GameObject destObj)
      : base(uiScreenId, prefab, destObj)
    {
      _isIntroDone = false;
    }
    #endregion

    #region OVERRIDE METHODS
    protected override void Reset()
    {
      base.Reset();
      ResetLeaderboardMenu();
    }

    /// <summary>
    /// Resets RetrievingStats before the base show. Input listeners are added only after the focus
    /// controller is activated.
    /// </summary>
    public override void Show()
    {
      RetrievingStats = false;
      base.Show();
      _waitingForData = true;
      _isIntroDone = false;
      SetCommonBackgroundVisibility(true);
      OnEntered();
      UIScreenViewMgr.Instance.FocusController.Activate();
      AddInputBackListener(OnBackInput);
      AddInputGenericListener(OnGenericInput);
    }

    /// <summary>
    /// Input listeners are removed first, so no input is handled while the outro plays.
    /// </summary>
    public override void Hide()
    {
      _waitingForData = false;
      RemoveInputBackListener();
      RemoveInputGenericListener();
      UIScreenViewMgr.Instance.FocusController.Deactivate();
      if (_isIntroDone)
      {
        PlayScreenAnimation(LeaderboardVariables.eAnimationControllerType.FrontPanel, LeaderboardVariables.eAnimationList.Outro);
      }
      else
      {
        ManagerSingleton<PromptsManager>.Instance.Clear();
        base.Hide();
        OnLeft();
      }
    }

    /// <summary>
    /// Does nothing if the animator array is missing, too short, or has a null slot at that index.
    /// </summary>
    private void PlayScreenAnimation(LeaderboardVariables.eAnimationControllerType controllerType, LeaderboardVariables.eAnimationList animationType)
    {
      int animationControllerType = (int)controllerType;
      int animationListType = (int)animationType;

      if (_menuVariables.AnimationController != null
        && _menuVariables.AnimationController.Length > animationControllerType
        && _menuVariables.AnimationController[animationControllerType] != null)
      {
        PlayAnimation(_menuVariables.AnimationController[animationControllerType], animationListType);
      }
    }

    /// <summary>
    /// Intro marks the screen as ready to animate out. Outro finishes the hide that Hide deferred.
    /// Init is ignored.
    /// </summary>
    private void OnAnimationFinished(LeaderboardVariables.eAnimationList clip)
    {
      switch (clip)
      {
        case LeaderboardVariables.eAnimationList.Intro:
          _isIntroDone = true;
          break;
        case LeaderboardVariables.eAnimationList.Outro:
          ManagerSingleton<PromptsManager>.Instance.Clear();
          base.Hide();
          OnLeft();
          break;
        default:
          break;
      }
    }

    /// <summary>
    /// Caches the variables component and subscribes to its animation events; Destroy unsubscribes.
    /// ResetPrompts(true) sets up the sort and back prompts.
    /// </summary>
    protected override void ResolveAssets()
    {
      _menuVariables = uiObject.GetComponent<LeaderboardVariables>();
      _menuVariables.OnAnimationFinished += OnAnimationFinished;

      var gameCardsTransform = uiObject.transform.FindChild("LeaderboardFrontPanel");
      ResetPrompts(true);

      _menuVariables.ScreenTitle.text = UILocalization.kRankedLeaderBoardTitle;
      _menuVariables.GamerTagTitle.text = UILocalization.kOnlineID;
    }

    /// <summary>
    /// Only a press, not a release, from the primary device goes back.
    /// </summary>
    private void OnBackInput(bool isDown, GameFramework.Device device)
    {
      if(isDown && device == PrimaryDevice)
      {
        OnBackSelected(null, true);
      }
    }
    protected override void OnSpeechBackEvent()
    {
    }
    /// <summary>
    /// On press, the InputsCountEnd case shrinks the LT prompt, RightTrigger shrinks the RT prompt,
    /// and Action1 dispatches the sort event. On release, the prompt's scale is restored and the
    /// filter decrease or increase event is dispatched.
    /// </summary>
    private void OnGenericInput(UIFocusController.GenericInputs input, bool isDown, GameFramework.Device device)
    {
      if (RetrievingStats)
        return;

      if (device == PrimaryDevice)
      {
        if (isDown)
        {
          switch (input)
          {
            case UIFocusController.GenericInputs.InputsCountEnd:
              _menuVariables.LtPrompt.transform.localScale = new Vector3(kBumperPressScale, kBumperPressScale, kBumperPressScale);
              break;
            case UIFocusController.GenericInputs.RightTrigger:
              _menuVariables.RtPrompt.transform.localScale = new Vector3(kBumperPressScale, kBumperPressScale, kBumperPressScale);
              break;
            case UIFocusController.GenericInputs.Action1:
              DispatchEvent(UIEventID.eLeaderboardSortingStats, device);
              break;
          }
        }
        else
        {
          switch (input)
          {
            case UIFocusController.GenericInputs.InputsCountEnd:
              _menuVariables.LtPrompt.transform.localScale = new Vector3(1, 1, 1);
              DispatchEvent(UIEventID.eLeaderboardFilterTypeDecreased, device);
              break;
            case UIFocusController.GenericInputs.RightTrigger:
              _menuVariables.RtPrompt.transform.localScale = new Vector3(1, 1, 1);
              DispatchEvent(UIEventID.eLeaderboardFilterTypeIncreased, device);
              break;
          }
        }
      }
    }

    /// <summary>
    /// Reset releases the scroll list while _menuVariables is still set. The reference is cleared
    /// only after the animation handler is removed.
    /// </summary>
    public override void Destroy()
    {
      Reset();
      _menuVariables.OnAnimationFinished -= OnAnimationFinished;
      _menuVariables = null;
      base.Destroy();
    }
    #endregion

    #region INPUT BINDING

    /// <summary>
    /// Sets the leaderboard menu. Needs to be called manually.
    /// </summary>
    public void SetLeaderboardMenu(List<LeaderboardData> data, bool focus = false)
    {
      // Discards any previous list and its handler, so repeated calls don't stack subscriptions.
      ResetLeaderboardMenu();

      // The list is created even when data is empty. In that case no focus group is set and the
      // scrollbar is left untouched.
      _scrollList = new UIScrollList<LeaderboardData>(_menuVariables.MenuContainer, _menuVariables.RendererPrefab, kNumberOfVisibleItems, kLeaderboardButtonDelta, false);
      _menuVariables.ScrollList = _scrollList;
      _menuVariables.LeaderBoardView = this;
      if (data.Count > 0)
      {
        _scrollList.SetData(data);

        if (data.Count > kNumberOfVisibleItems)
        {
          _menuVariables.Scrollbar.gameObject.SetActive(true);
          // Steps are the positions the top row can take. For example, 40 rows with 15 visible
          // gives 26 steps and a bar size of 1/26. Data.Count is above 15 here, so there are at
          // least 2 steps.
          _menuVariables.Scrollbar.numberOfSteps = data.Count - kNumberOfVisibleItems + 1;
          _menuVariables.Scrollbar.barSize = _menuVariables.Scrollbar.numberOfSteps == 0 ? 1f : 1f/(_menuVariables.Scrollbar.numberOfSteps);
        }
        else
        {
          _menuVariables.Scrollbar.gameObject.SetActive(false);
        }
      }

      _scrollList.OnScrollListEvent += new UIScrollList<LeaderboardData>.ScrollListEvent(OnScrollListEvent);

      _nav = new List<List<GameObject>>();
      // Each nav row holds the renderer at the same index as its data entry.
      for(int i = 0; i < data.Count; ++i)
      {
        _nav.Add(new List<GameObject> { _scrollList.Renderers[i].gameObject });
      }

      if (data.Count > 0)
      {
        UIScreenViewMgr.Instance.FocusController.SetFocusGroup(_nav, PrimaryDevice, UINavigation.eLoopType.None, UISound.SoundEvent.eGeneric, true, false);

        // The current player's row is the rank distance from the first row. For example, first
        // rank 101 and player rank 108 gives 7. That index is used only when focus is requested
        // and it falls inside the list; otherwise focus goes to row 0.
        int index = (int) Math.Abs((long)(_menuVariables.CurrentPlayerRenderer.Data.Rank - data[0].Rank));
        SetLeaderboardFocus(focus && index < _nav.Count ? index : 0);
      }

      // The intro plays only for the first data that arrives after Show.
      if (_waitingForData)
      {
        _waitingForData = false;
        PlayScreenAnimation(LeaderboardVariables.eAnimationControllerType.FrontPanel, LeaderboardVariables.eAnimationList.Intro);
      }
      
      // Re-applies the current sort column highlight to the newly created renderers.
      HighlightColumn();
    }

    public void SetLeaderboardFocus(int btnId)
    {
      _scrollList.SetSelectedIndex(btnId);
      UIScreenViewMgr.Instance.FocusController.SetFocus(_nav[btnId][0], PrimaryDevice, true, false);
      // Indices below 15 give a count of 1; higher ones give btnId - 13. For example, btnId 20
      // gives 7, which sets the scrollbar to (7 - 1) / (steps - 1).
      ScrollCount = btnId >= kNumberOfVisibleItems ? btnId - kNumberOfVisibleItems + 2 : 1;
    }

    /// <summary>
    /// Sets the _scrollCount field directly rather than through the property, so the scrollbar is
    /// not written to. The delegate removal works because delegate equality compares target and
    /// method.
    /// </summary>
    protected void ResetLeaderboardMenu()
    {
      if (_scrollList != null)
      {
        _scrollCount = 0;
        _scrollList.OnScrollListEvent -= new UIScrollList<LeaderboardData>.ScrollListEvent(OnScrollListEvent);
        _scrollList.Reset();
        _scrollList = null;
      }
    }

    public void SetCurrentPlayerData(LeaderboardData data)
    {
      _menuVariables.CurrentPlayerRenderer.SetData(data);
    }

    /// <summary>
    /// The enum is used as an array index, so Count or any other out-of-range value throws
    /// IndexOutOfRangeException.
    /// </summary>
    public void SetLeaderboardFilterType(eFilterType type)
    {
      _menuVariables.CurrentBoardTitle.text = _sortingHeaders[(int)type];
    }

    /// <summary>
    /// Every switch case is empty, so the only effect is SetColumnFocus.
    /// </summary>
    public void SetLeaderboardSortingColumn(eSortingStats stats)
    {
      SetColumnFocus((int)stats);

      switch (stats)
      {
        case eSortingStats.PlayerRank:
          break;
        case eSortingStats.PlayerTeam:
          break;
        case eSortingStats.PlayerName:
          break;
        case eSortingStats.StatWins:
          break;
        case eSortingStats.StatWinPer:
          break;
        case eSortingStats.StatWinStreak:
          break;
        case eSortingStats.StatRuns:
          break;
        case eSortingStats.StatHits:
          break;
        case eSortingStats.StatDoubles:
          break;
        case eSortingStats.StatTriples:
          break;
        case eSortingStats.StatHomeRuns:
          break;
        case eSortingStats.StatWalksTaken:
          break;
        case eSortingStats.StatStolenBases:
          break;
        case eSortingStats.StatCaughtStealing:
          break;
        case eSortingStats.StatBattingAvg:
          break;
        case eSortingStats.StatSlugging:
          break;
        case eSortingStats.StatEra:
          break;
        case eSortingStats.StatStrikeouts:
          break;
        case eSortingStats.StatWhip:
          break;
      }
    }

    /// <summary>
    /// StartLoading clears all prompts; StopLoading rebuilds the sort and back prompts.
    /// </summary>
    public void StartLoading()
    {
      ManagerSingleton<PromptsManager>.Instance.Clear();
    }

    public void StopLoading()
    {
      ResetPrompts();
    }
    #endregion


    #region PRIVATE METHODS
    private void ResetPrompts()
    {
      ResetPrompts(true);
    }

    /// <summary>
    /// Each call adds new ButtonPrompt components to the variables object before passing them to
    /// the prompts manager. It also gives the LT and RT sprites the manager's prompt atlas.
    /// </summary>
    private void ResetPrompts(bool sortable)
    {
      ManagerSingleton<PromptsManager>.Instance.Clear();

      List<ButtonPrompt> bl = new List<ButtonPrompt>();
      if(sortable)
        bl.Add(_menuVariables.gameObject.AddComponent<ButtonPrompt>().Init(PromptType.eX_Button, UILocalization.kLeaderboardPromptSort));
      bl.Add(_menuVariables.gameObject.AddComponent<ButtonPrompt>().Init(PromptType.eB_Button, UILocalization.kPromptBack));

      _menuVariables.LtPrompt.GetComponent<UISprite>().atlas = ManagerSingleton<PromptsManager>.Instance.PromptAtlas;
      _menuVariables.RtPrompt.GetComponent<UISprite>().atlas = ManagerSingleton<PromptsManager>.Instance.PromptAtlas;

      ManagerSingleton<PromptsManager>.Instance.Set(bl, true, null);
    }

    /// <summary>
    /// Plays the highlight sound on every call, even when the column doesn't change.
    /// </summary>
    private void SetColumnFocus(int statColumn)
    {
      UISound.Play(UISound.SoundType.eHighlight, UISound.SoundEvent.eGeneric, true);

      for (int i = 0; i < _menuVariables.ColumnBackgrounds.Length; i++)
      {
        _menuVariables.ColumnBackgrounds[i].alpha = i == statColumn ? 0.85F : 0F;
      }

      _currentHighlightedColumnIndex = statColumn;
      HighlightColumn();
    }
    #endregion

    #region CALLBACKS
    /// <summary>
    /// Only primary-device events are handled. For ItemSelected, obj is the index into the list's
    /// data. Scrolling one step moves ScrollCount, which moves the scrollbar through the setter.
    /// </summary>
    protected void OnScrollListEvent(eScrollListEvents scrollListEvent, UIScrollList<LeaderboardData> scrollList, GameFramework.Device device, object obj)
    {
      if (device == PrimaryDevice)
      {
        switch (scrollListEvent)
        {
          case eScrollListEvents.ItemSelected:
            {
              LeaderboardData data = _scrollList.Data[(int)obj];
              OnItemSelected(data, device, false, true, true);
            }
            break;
          case eScrollListEvents.ScrollingNext:
            {
              ScrollCount++;
            }
            break;
          case eScrollListEvents.ScrollingPrev:
            {
              ScrollCount--;
            }
            break;
        }
      }
    }

    #endregion

    #region Highlight Column
    /// <summary>
    /// Pushes the current column index to every renderer, including -1 when no column is
    /// highlighted. Each renderer is cast to LeaderboardRenderer.
    /// </summary>
    void HighlightColumn()
    {
      if(_scrollList != null && _scrollList.Renderers != null)
        for(int i = 0; i < _scrollList.Renderers.Count; i++)
        {
          ((LeaderboardRenderer)_scrollList.Renderers[i]).SetHighlightedColumnText(_currentHighlightedColumnIndex);
        }
    }
    #endregion
  }
}
