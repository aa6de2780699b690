/*
 * Drives one player's half of a pre-game lineup editor: it fills a nine-row lineup list and a
 * scrollable bench list from the team's roster, lets that player's device move focus between rows,
 * and carries out two kinds of swap, batting-order swaps and fielding-position swaps. Each swap
 * takes two presses. The first press records the selected row and narrows the focus group to the
 * rows that may take part. The second press exchanges data, rebuilds navigation and redraws both
 * rows. Init must run before EnableScrollLists, and SaveLineupsForGame writes the edited order
 * back into the roster fielders. Actions taken on the left side are mirrored to a connected peer
 * through RPCs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using GameFramework;

namespace Game
{
    /// <summary>
    /// Each instance serves one side: _side picks Player1 or Player2, and from that the input
    /// device, the team side and the team.
    /// </summary>
    public class ModifyLineupSideVariables : MonoBehaviour
    {
        [SerializeField]
        private GameObject _lineupContainer;

        [SerializeField]
        private GameObject _benchContainer;

        [SerializeField]
        private UILabel _lineupTitle;

        [SerializeField]
        private UILabel _benchTitle;

        [SerializeField]
        private UIScrollBar _benchScrollBar;

        [SerializeField]
        private UILabel _playerReadyTitle;

        [SerializeField]
        private PlayerInfoPanelSidePanelVariables _playerPanel;

		[SerializeField]
		private PlayerInfoPanelColoredLayerVariables _coloredPanel;

        [SerializeField]
        private GameObject _scrim;

        [SerializeField]
        private eListSide _side;

        /// <summary>
        /// Bench scroll position in steps. It is only changed through BenchScrollCount so the
        /// scrollbar stays in step with it.
        /// </summary>
        private int _benchScrollCount;

        private bool _teamReadyToAdvance;

        /// <summary>
        /// Index within _selectedScrollList, not within the combined list. Use GlobalSelectedIndex
        /// to index _navs.
        /// </summary>
        private int _selectedIndex;

        private int _highlightedIndex;

        private bool _inputLocked;

        /// <summary>
        /// Focus group handed to the focus controller. There is one single-element row per
        /// renderer, lineup rows first and then bench rows, and RestrictNavigation filters it while
        /// a swap is pending.
        /// </summary>
        private List<List<GameObject>> _navs;

        /// <summary>
        /// Holds the same row list objects as _navs but is never filtered, so a combined index sent
        /// by the peer still maps to the right renderer while _navs is narrowed.
        /// </summary>
        private List<List<GameObject>> _unmodifiedNavs;

        private UIScrollList<RostersPlayerData> _lineupScrollList;

        private UIScrollList<RostersPlayerData> _benchScrollList;

        private UIScrollList<RostersPlayerData> _selectedScrollList;

        private UIScrollList<RostersPlayerData> _highlightedScrollList;

        /// <summary>
        /// None until the first press of a swap. RestoreNavigation resets it to None, which is the
        /// step that ends every swap.
        /// </summary>
        private SwapType _performingSwapType;

        private GameObject _lastFocused;

        private ManageRostersRenderer[] _allRenderers;

        private PlayerInfoCard _playerInfoCard;
        private bool _playerCardShowing;

        /// <summary>
        /// Maps a per-list index into the combined lineup-then-bench ordering of _navs. For
        /// example, with nine lineup rows, bench index 2 gives 9 + 2 = 11.
        /// </summary>
        private int GlobalSelectedIndex
            { get { return (_selectedScrollList == _lineupScrollList) ? _selectedIndex : _lineupScrollList.Data.Count + _selectedIndex; } }

        private int GlobalHighlightedIndex
            { get { return (_highlightedScrollList == _lineupScrollList) ? _highlightedIndex : _lineupScrollList.Data.Count + _highlightedIndex; } }

        private PlayingUser PlayingUser
            { get { return _side == eListSide.Left ? PlayingUser.Player1 : PlayingUser.Player2; } }

        public Device SideDevice
            { get { return ManagerSingleton<GlobalData>.Instance.GameSetup.GetUser(PlayingUser).Device; } }

        private TeamSide TeamSide
            { get { return ManagerSingleton<GlobalData>.Instance.GameSetup.GetTeamSide(PlayingUser); } }

        private eTeam Team
            { get { return ManagerSingleton<GlobalData>.Instance.GameSetup.GetTeam(TeamSide); } }

        private ManageRostersRenderer HighlightedRenderer
            { get { return (ManageRostersRenderer)_highlightedScrollList.Renderers[_highlightedIndex]; } }

        private ManageRostersRenderer SelectedRenderer
            { get { return (ManageRostersRenderer)_selectedScrollList.Renderers[_selectedIndex]; } }

        private RostersPlayerData SelectedData
            { get { return _selectedScrollList.Data[_selectedIndex]; } set { _selectedScrollList.Data[_selectedIndex] = value; } }

        private RostersPlayerData HighlightedData
            { get { return _highlightedScrollList.Data[_highlightedIndex]; } set { _highlightedScrollList.Data[_highlightedIndex] = value; } }

        /// <summary>
        /// The scrollbar value is the step count divided by the number of steps. For example, six
        /// bench players give 6 - 4 = 2 steps, so a count of 1 sets the value to 0.5.
        /// </summary>
        public int BenchScrollCount
        {
            get { return _benchScrollCount; }
            set
            {
                _benchScrollCount = value;
                _benchScrollBar.value = (float)_benchScrollCount / (float)_benchScrollBar.numberOfSteps;
            }
        }


        public bool TeamReadyToAdvance { get { return _teamReadyToAdvance; } }

        /// <summary>
        /// Appends one row per data item. The same list object goes into both _navs and
        /// _unmodifiedNavs, which lets Except in RestrictNavigation and the lookups in
        /// SetFocusedItem match rows by reference.
        /// </summary>
        private void AddScrollListToNav(UIScrollList<RostersPlayerData> scrollList)
        {
            for (int i = 0; i < scrollList.Data.Count; i++)
            {
                var nav = new List<GameObject>() {scrollList.Renderers[i].gameObject};
                _navs.Add(nav);
                _unmodifiedNavs.Add(_navs[_navs.Count - 1]);
            }
        }

        /// <summary>
        /// Closes whatever locked the side, the player card or the ready state. The cleanup waits
        /// for the card's out-animation callback, so input stays locked until that animation ends.
        /// The saved focus from ClearFocus is then restored, and the pending selection is re-marked
        /// because ClearFocus unmarked it.
        /// </summary>
        private void RestoreDefaultState()
        {
            UpdatePrompts();
            _playerInfoCard.AnimateOut(() =>
            {
                _inputLocked = false;
                _scrim.SetActive(false);
                _playerReadyTitle.gameObject.SetActive(false);
                _teamReadyToAdvance = false;
                UIScreenViewMgr.Instance.FocusController.SetFocusGroup(_navs, SideDevice);
                UIScreenViewMgr.Instance.FocusController.SetFocus(_lastFocused, SideDevice);
                if (_performingSwapType != SwapType.None)
                    SelectedRenderer.SetSelected();
            });
        }

        /// <summary>
        /// A stays usable except during a fielding swap. X stays usable except during a lineup swap
        /// or while a bench row is highlighted. All four prompts are disabled while the player card
        /// is showing.
        /// </summary>
        private void UpdatePrompts()
        {
            ManagerSingleton<PromptsManager>.Instance.SetPromptUsable(PromptType.eA_Button, (_performingSwapType == SwapType.Lineup || _performingSwapType == SwapType.None) && !_playerCardShowing);
            ManagerSingleton<PromptsManager>.Instance.SetPromptUsable(PromptType.eY_Button, !_playerCardShowing);
            ManagerSingleton<PromptsManager>.Instance.SetPromptUsable(PromptType.eX_Button, (_performingSwapType == SwapType.Fielding || _performingSwapType == SwapType.None) && _highlightedScrollList != _benchScrollList && !_playerCardShowing);
            ManagerSingleton<PromptsManager>.Instance.SetPromptUsable(PromptType.eStart_Button, !_playerCardShowing);
        }

        /// <summary>
        /// Saves the current focus for RestoreDefaultState. It then points the side's device at a
        /// one-entry group holding only this component's own object, so that device cannot move
        /// between rows while a card or the ready state is up.
        /// </summary>
        private void ClearFocus()
        {
            _lastFocused = UIScreenViewMgr.Instance.FocusController.GetFocus(SideDevice);
            SelectedRenderer.SetUnselected();
            var nullNav = new List<List<GameObject>>() { new List<GameObject>() { gameObject } };
            UIScreenViewMgr.Instance.FocusController.SetFocusGroup(nullNav, SideDevice);
            UIScreenViewMgr.Instance.FocusController.SetFocus(gameObject, SideDevice);
        }

        /// <summary>
        /// The entry for the pitcher batting slot resolves to the current starting pitcher through
        /// GetPlayerDataFromId.
        /// </summary>
        private void ShowPlayerInfoCard()
        {
            var playerData = GetPlayerDataFromId(HighlightedData.PlayerId);
            var team = ManagerSingleton<GlobalData>.Instance.GameSetup.GetTeam(TeamSide);

            if (team.IsAllStar())
                team = playerData.Team; // for all star player cards, use the players team

            _playerInfoCard.SetPlayerData(playerData, (int)SideDevice, eStatType.Batting, HighlightedData.Position, team, _side == eListSide.Left);
            ClearFocus();
            _inputLocked = true;
            _scrim.SetActive(true);
            _playerInfoCard.SetActive(true);
        }

        /// <summary>
        /// In an online friendly game input is left unlocked here, so that side can still press
        /// back or act. In every other case the side is locked until OnBackInput restores it.
        /// </summary>
        public void SetSideReady()
        {
            if (!MultiplayerManager.IsOnlineGame || ManagerSingleton<GlobalData>.Instance.GameSetup.GameMode != eGameMode.Friendly)
                _inputLocked = true;
            _scrim.SetActive(true);
            ClearFocus();
            _teamReadyToAdvance = true;
            _playerReadyTitle.gameObject.SetActive(true);
        }

        public bool IsSideReady()
        {
            return _teamReadyToAdvance;
        }

        /// <summary>
        /// On the first press the row to move is recorded. When it comes from the bench, the bench
        /// rows and the pitcher batting entry are taken out of navigation, so the only targets are
        /// lineup players. When the pitcher batting entry is picked from the lineup, only the bench
        /// is removed. The second press performs the swap.
        /// </summary>
        public void DoLineupSwap()
        {
            if (_performingSwapType == SwapType.Fielding)
                return;

            if (_performingSwapType == SwapType.None)
            {
                UISound.Play(UISound.SoundType.eSelect, UISound.SoundEvent.eGeneric);
                _performingSwapType = SwapType.Lineup;
                _selectedIndex = _highlightedIndex;
                _selectedScrollList = _highlightedScrollList;
                SelectedRenderer.SetSelected();

                var navsToRemove = new List<List<GameObject>>();
                navsToRemove.Add(_navs[GlobalSelectedIndex]);
                if (_benchScrollList == _highlightedScrollList)
                {
                    AddPitcherRenderer(navsToRemove);
                    navsToRemove.AddRange(GetBenchNavsToRemove());
                }
                else if (_lineupScrollList == _highlightedScrollList && SelectedData.PlayerId == RBITeam.kPitcherBatterEntryId)
                {
                    navsToRemove.AddRange(GetBenchNavsToRemove());
                }
                RestrictNavigation(navsToRemove);
                UpdatePrompts();
            }
            else if (_performingSwapType == SwapType.Lineup)
            {
                // RestoreNavigation resets _performingSwapType and rebuilds the focus group before
                // the data moves. The swap itself only touches the data lists and renderers.
                RestoreNavigation();
                // Exchanges the player objects between the two slots. The lineup numbers are then
                // swapped back so each slot keeps its own batting number. For example, swapping
                // slot 3 (number 3) with slot 5 (number 5) leaves the player moved into slot 3
                // still numbered 3.
                var tempData = HighlightedData;
                HighlightedData = SelectedData;
                SelectedData = tempData;

                int newLineupNum = HighlightedData.LineupNumber;
                HighlightedData.LineupNumber = SelectedData.LineupNumber;
                SelectedData.LineupNumber = newLineupNum;

                // On a bench-to-lineup swap, the incoming player takes over the fielding position
                // of the player who left the lineup, and the benched player falls back to their
                // natural position.
                if (_highlightedScrollList != _selectedScrollList)
                {
                    if (_highlightedScrollList == _benchScrollList)
                    {
                        SelectedData.Position = HighlightedData.Position;
                        HighlightedData.Position = HighlightedData.NaturalPosition;
                    }
                    else
                    {
                        HighlightedData.Position = SelectedData.Position;
                        SelectedData.Position = SelectedData.NaturalPosition;
                    }
                }

                HighlightedRenderer.SetData(HighlightedData);
                SelectedRenderer.SetData(SelectedData);

                // The warning sound is played only for swaps that cross between the lists and
                // leave someone out of position.
                if ((_highlightedScrollList == _benchScrollList || _selectedScrollList == _benchScrollList) &&
                    (HighlightedData.IsOutOfPosition || SelectedData.IsOutOfPosition))
                {
                    UISound.Play(UISound.SoundType.eSelect, UISound.SoundEvent.eWarning);
                }
                else
                {
                    UISound.Play(UISound.SoundType.eSelect, UISound.SoundEvent.eGeneric);
                }
                // Input stays locked until RendererSwooshAnimFinished is called back when the
                // highlighted row's animation ends.
                _inputLocked = true;
                HighlightedRenderer.PlaySelectedAnimation(RendererSwooshAnimFinished, SideDevice);
                UpdatePrompts();
            }
        }

        /// <summary>
        /// The pitcher batting entry and bench rows cannot start or finish a fielding swap, and a
        /// pending lineup swap blocks it.
        /// </summary>
        public void DoFieldingSwap()
        {
            if (HighlightedData.PlayerId == RBITeam.kPitcherBatterEntryId)
                return;

            if (_highlightedScrollList != _lineupScrollList)
                return;

            if (_performingSwapType == SwapType.Lineup)
                return;

            // Turns the fielding-swap callouts on for the first press and off for the second,
            // since the flag is true only while no swap is pending.
            UpdateFieldingSwapCallouts(_performingSwapType == SwapType.None);

            if (_performingSwapType == SwapType.None)
            {
                UISound.Play(UISound.SoundType.eSelect, UISound.SoundEvent.eSwapHome);
                _performingSwapType = SwapType.Fielding;
                _selectedIndex = _highlightedIndex;
                _selectedScrollList = _highlightedScrollList;
                SelectedRenderer.SetSelected();

                var navsToRemove = new List<List<GameObject>>();
                navsToRemove.Add(_navs[GlobalSelectedIndex]);
                AddPitcherRenderer(navsToRemove);
                navsToRemove.AddRange(GetBenchNavsToRemove());
                RestrictNavigation(navsToRemove);
                UpdatePrompts();
            }
            else if (_performingSwapType == SwapType.Fielding)
            {
                // Only positions are exchanged. Players, batting order and lineup numbers stay
                // where they are, and unlike a lineup swap no animation lock is applied.
                RestoreNavigation();
                eRBITeamPosition newPosition = HighlightedData.Position;
                HighlightedData.Position = SelectedData.Position;
                SelectedData.Position = newPosition;
                HighlightedRenderer.SetData(HighlightedData);
                SelectedRenderer.SetData(SelectedData);

                if (HighlightedData.IsOutOfPosition || SelectedData.IsOutOfPosition)
                {
                    UISound.Play(UISound.SoundType.eSelect, UISound.SoundEvent.eWarning);
                }
                else
                {
                    UISound.Play(UISound.SoundType.eSelect, UISound.SoundEvent.eGeneric);
                }
                HighlightedRenderer.SetHighlighted();
                UpdatePrompts();
            }
        }

        /// <summary>
        /// Only adds an entry when some renderer holds the pitcher batting entry. A null renderer
        /// is skipped, so nothing null is added to the list.
        /// </summary>
        private void AddPitcherRenderer(List<List<GameObject>> navsToRemove)
        {
            var pitcherRenderer = GetNewPitcherRenderer();
            if (pitcherRenderer != null)
                navsToRemove.Add(GetNewPitcherNavEntry(pitcherRenderer));
        }

        /// <summary>
        /// The selected row stays unlocked so it can still be shown as selected. The new focus
        /// target is computed before _navs is filtered, because GetNewObjectToFocus indexes the
        /// unfiltered list.
        /// </summary>
        private void RestrictNavigation(List<List<GameObject>> navsToRemove)
        {
            foreach (var x in navsToRemove)
            {
                var renderer = x[0].GetComponent<ManageRostersRenderer>();
                if (renderer != SelectedRenderer)
                    renderer.SetLocked(true);
            }

            var newFocus = GetNewObjectToFocus(navsToRemove);
            // Except compares the row lists by reference, so each entry to remove must be the
            // exact list object stored in _navs.
            _navs = _navs.Except(navsToRemove).ToList();
            UIScreenViewMgr.Instance.FocusController.SetFocusGroup(_navs, SideDevice);
            UIScreenViewMgr.Instance.FocusController.SetFocus(newFocus, SideDevice);
        }

        /// <summary>
        /// Walks forward from _highlightedIndex and wraps to 0 at the end of _navs. It returns the
        /// first row not being removed, stops when it reaches _selectedIndex, and returns null when
        /// it finds nothing.
        /// </summary>
        private GameObject GetNewObjectToFocus(List<List<GameObject>> navsToRemove)
        {
            var iterator = _highlightedIndex;

            do
            {
                if (!navsToRemove.Contains(_navs[iterator]))
                    return _navs[iterator][0];
                iterator++;
                if (iterator == _navs.Count)
                    iterator = 0;
            }
            while (iterator != _selectedIndex);

            return null;
        }

        /// <summary>
        /// Rebuilds both nav lists from scratch in lineup-then-bench order and unlocks every
        /// renderer. Focus returns to the highlighted row through its combined index.
        /// </summary>
        private void RestoreNavigation()
        {
            _performingSwapType = SwapType.None;
            _navs.Clear();
            _unmodifiedNavs.Clear();
            AddScrollListToNav(_lineupScrollList);
            AddScrollListToNav(_benchScrollList);
            foreach (var x in _allRenderers)
            {
                x.SetLocked(false);
            }
            UIScreenViewMgr.Instance.FocusController.SetFocusGroup(_navs, SideDevice);
            UIScreenViewMgr.Instance.FocusController.SetFocus(_navs[GlobalHighlightedIndex][0], SideDevice);
            UpdatePrompts();
        }

        private void UpdateFieldingSwapCallouts(bool isFieldingSwap)
        {
            foreach (var r in _allRenderers)
            {
                r.IsFieldingSwap = isFieldingSwap;
            }
        }

        /// <summary>
        /// Each handled event is ignored while input is locked. When it is handled, it is first
        /// broadcast so the peer can replay it.
        /// </summary>
        private void OnScrollListEvent(eScrollListEvents scrollListEvent, UIScrollList<RostersPlayerData> scrollList, Device device, object obj)
        {
            if (_inputLocked)
                return;
            switch (scrollListEvent)
            {
                case eScrollListEvents.ItemSelected:
                    SendRPC("RPC_ModifyLineup_ItemSelected", RPCMode.Others);
                    DoLineupSwap();
                    break;
                case eScrollListEvents.ScrollingNext:
                    if (scrollList == _benchScrollList)
                    {
                        SendRPC("RPC_ModifyLineup_ScrollBench", RPCMode.Others, 1);
                        // Uses the property so that the scrollbar position updates along with the
                        // count.
                        BenchScrollCount++;
                    }
                    break;
                case eScrollListEvents.ScrollingPrev:
                    if (scrollList == _benchScrollList)
                    {
                        SendRPC("RPC_ModifyLineup_ScrollBench", RPCMode.Others, -1);
                        BenchScrollCount--;
                    }
                    break;
                case eScrollListEvents.ItemFocused:
                    // For this event the payload is the row index within the list that raised it.
                    _highlightedIndex = (int)obj;
                    _highlightedScrollList = scrollList;
                    if (_performingSwapType == SwapType.None)
                        ManagerSingleton<PromptsManager>.Instance.SetPromptUsable(PromptType.eX_Button, scrollList != _benchScrollList);
                    UISound.Play(UISound.SoundType.eHighlight, UISound.SoundEvent.eGeneric);
                    // Sends the combined index so the peer can resolve it through _unmodifiedNavs.
                    SendRPC("RPC_ModifyLineup_ItemFocused", RPCMode.Others, GlobalHighlightedIndex);
                    break;
            }
        }

        /// <summary>
        /// The team side decides which stored pitcher index is used to pick from the roster's
        /// pitchers.
        /// </summary>
        private int GetPitcherId()
        {
            int pitcherIndex = TeamSide == TeamSide.Home ? ManagerSingleton<GlobalData>.Instance.GameSetup.HomeTeamPitcherIndex : ManagerSingleton<GlobalData>.Instance.GameSetup.AwayTeamPitcherIndex;
            return ManagerSingleton<GlobalData>.Instance.GameSetup.GetTeamRosterData(TeamSide).Pitchers[pitcherIndex].PlayerId;
        }

        private PlayerData GetPitcherData()
        {
            int pitcherId = GetPitcherId();
            return ManagerSingleton<SimulationDataManager>.Instance.GetPlayerList(ManagerSingleton<GlobalData>.Instance.GameSetup.GetRosterType(TeamSide)).GetPlayer(pitcherId);
        }

        /// <summary>
        /// Builds a nine-row lineup list and a four-row bench list, both using the same row
        /// spacing. The roster's fielders are split by order, the first nine into the lineup and
        /// the rest into the bench, so at least nine fielders are needed or GetRange throws.
        /// </summary>
        public void Init(GameObject rendererPrefab, PlayerInfoCard playerInfoCard)
        {
            _playerInfoCard = playerInfoCard;

            Vector3 layoutOffset = new Vector3(0, -34, 0);
            _lineupScrollList = new UIScrollList<RostersPlayerData>(_lineupContainer, rendererPrefab, 9, layoutOffset);
            _benchScrollList = new UIScrollList<RostersPlayerData>(_benchContainer, rendererPrefab, 4, layoutOffset);
            _highlightedScrollList = _lineupScrollList;
            _selectedScrollList = _lineupScrollList;

            _lineupTitle.text = UILocalization.kLineupHeaderTitle;
            _benchTitle.text = UILocalization.kBenchHeaderTitle;
            _playerReadyTitle.text = UILocalization.kPromptReady;

            var listItems = new List<RostersPlayerData>();
            var fielders = ManagerSingleton<GlobalData>.Instance.GameSetup.GetTeamRosterData(TeamSide).Fielders;

            foreach (var x in fielders)
            {
                var player = new RostersPlayerData();
                var playerData = GetPlayerDataFromId(x.PlayerId);

                player.PlayerName =
                    playerData.FirstName +
                    " " + playerData.LastName;
                player.Handedness = playerData.BatSide;
                player.PositionHistory = playerData.PositionHistoryData;
                player.NaturalPosition = playerData.NaturalPosition;

                if (x.PlayerId == RBITeam.kPitcherBatterEntryId)
                {
                    player.ShowPForPitcher = true;
                }

                player.Position = x.RbiPosition;
                player.PlayerId = x.PlayerId;

                // Only the first nine entries get a batting number. Bench players keep the default
                // value.
                if (listItems.Count < 9)
                {
                    player.LineupNumber = x.LineupPosition;
                }

                player.ForceBatterDisplay = true;

                eGameMode mode = ManagerSingleton<GlobalData>.Instance.GameSetup.GameMode;
                // Franchise and postseason show this season's totals for the player. If the season
                // record has no entry for the player, the stat fields keep their defaults.
                if (mode == eGameMode.Franchise || mode == eGameMode.Postseason)
                {
                    //Season stats
                    var team = Team;
                    if (team.IsAllStar())
                        team = playerData.Team; // for all star player cards, use the players team
                    var teamStats = ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.ActiveSeason.GetTeamPlayerStatsForTeam(team);
                    var stats = teamStats.GetPlayerStatsRecord(playerData.Id);

                    //Use defaults in case our roster doesn't contain this player
                    if(stats != null)
                    {
                        player.Average = stats.GetAVGasString();

                        player.HomeRuns = stats.GetTotalStat(PlayerStats.eStats.HomeRuns);
                        player.RunsBattedIn = stats.GetTotalStat(PlayerStats.eStats.RunsBattedIn);
                        player.StolenBases = stats.GetTotalStat(PlayerStats.eStats.StolenBases);
                        player.GamesPlayed = stats.GetTotalStat(PlayerStats.eStats.FirstStat);
                        player.AtBats = stats.GetTotalStat(PlayerStats.eStats.AtBats);
                    }
                }
                else
                {
                    //Career Stats
                    player.Average = playerData.BattingStats.GetStat(eStats.Avg,true).ToString("#.000");
                    // The "#.000" format gives no leading zero, so an average of 0.285 shows as
                    // ".285".
                    player.HomeRuns = (int) playerData.BattingStats.GetStat(eStats.HR, true);
                    player.RunsBattedIn = (int) playerData.BattingStats.GetStat(eStats.RBI, true);
                    player.StolenBases = (int) playerData.BattingStats.GetStat(eStats.SB, true);
                    player.GamesPlayed = (int) playerData.BattingStats.GetStat(eStats.G, true);
                    player.AtBats = (int) playerData.BattingStats.GetStat(eStats.AB, true);
                }

                listItems.Add(player);
            }

            _lineupScrollList.ReleaseData();
            _benchScrollList.ReleaseData();
            _lineupScrollList.SetData(listItems.GetRange(0, 9));
            _benchScrollList.SetData(listItems.GetRange(9, listItems.Count - 9));

            // Only shown when the bench has more than its four visible rows. The step count is the
            // number of extra players, for example 7 bench players give 3 steps and a bar size of
            // one third.
            if (_benchScrollList.Data.Count > 4)
            {
                _benchScrollBar.gameObject.SetActive(true);
                _benchScrollBar.numberOfSteps = _benchScrollList.Data.Count - 4;
                _benchScrollBar.barSize = _benchScrollBar.numberOfSteps == 0 ? 1 : 1f / _benchScrollBar.numberOfSteps;
            }
            else
            {
                _benchScrollBar.gameObject.SetActive(false);
            }

            _navs = new List<List<GameObject>>();
            _unmodifiedNavs = new List<List<GameObject>>();
            // Renderers must be gathered before RestoreNavigation, which unlocks every one of
            // them.
            _allRenderers = GetComponentsInChildren<ManageRostersRenderer>();

            foreach (var renderer in _allRenderers)
            {
                // Copies the loop variable so each click handler captures its own renderer. A
                // click only moves focus, using Device.UnityInputDevice1, and does nothing while
                // input is locked.
                var clickedRenderer = renderer;
                clickedRenderer.OnClickCallback = () =>
                {
                    if (!_inputLocked)
                        UIScreenViewMgr.Instance.FocusController.SetFocus(clickedRenderer.gameObject, Device.UnityInputDevice1);
                };
            }
            // Builds the initial focus group now that both lists hold data.
            RestoreNavigation();

			int pitcherId = GetPitcherId();
			eRosterType rosterType = ManagerSingleton<GlobalData>.Instance.GameSetup.GetRosterType(TeamSide);
			PlayerData playerDataForPitcher = GetPlayerDataFromId(pitcherId);
            // The side panel shows the starting pitcher's pitching stats for this team.
            _playerPanel.UpdateAndRedraw(playerDataForPitcher, rosterType, _side, eStatType.Pitching, Team, eRBITeamPosition.StartingPitcher);

            CYVERATeamInfo teamInfo = ManagerSingleton<SimulationDataManager>.Instance.GetCYVERATeamInfo(Team);
            // The team info id indexes the shared team color table.
            _coloredPanel.ColorSquare.color = ManagerSingleton<SimulationDataManager>.Instance.TeamColors.TeamColors[(int)teamInfo.Id].Tint3Color;
		}

        /// <summary>
        /// The pitcher batting entry id does not name a roster player, so it is turned into the
        /// starting pitcher's data. Any other id is looked up in the side's roster type.
        /// </summary>
        private PlayerData GetPlayerDataFromId(int playerId)
        {
            if (playerId != RBITeam.kPitcherBatterEntryId)
            {
                eRosterType rosterType = ManagerSingleton<GlobalData>.Instance.GameSetup.GetRosterType(TeamSide);
                return ManagerSingleton<SimulationDataManager>.Instance.GetPlayerList(rosterType).GetPlayer(playerId);
            }
            return GetPitcherData();
        }

        /// <summary>
        /// Searches every renderer in both lists for the pitcher batting entry, so the result may
        /// be a lineup row.
        /// </summary>
        private ManageRostersRenderer GetNewPitcherRenderer()
        {
            foreach (var renderer in _allRenderers)
            {
                if (renderer.Data.PlayerId == RBITeam.kPitcherBatterEntryId)
                    return renderer;
            }
            return null;
        }

        /// <summary>
        /// Returns the matching list object stored in _navs so Except can remove it by reference.
        /// It returns null when the row is not in _navs.
        /// </summary>
        private List<GameObject> GetNewPitcherNavEntry(ManageRostersRenderer pitcherRenderer)
        {
            foreach (var nav in _navs)
            {
                if (nav[0] == pitcherRenderer.gameObject)
                    return nav;
            }
            return null;
        }

        /// <summary>
        /// Detaches the handlers added by EnableScrollLists.
        /// </summary>
        private void OnDestroy()
        {
            _lineupScrollList.OnScrollListEvent -= OnScrollListEvent;
            _benchScrollList.OnScrollListEvent -= OnScrollListEvent;
        }

        /// <summary>
        /// Start marks the side ready and Action1 begins or completes a fielding swap, and both are
        /// mirrored to the peer. Action2 opens the player card locally only, with prompts refreshed
        /// before the card shows.
        /// </summary>
        public void OnGenericInput(UIFocusController.GenericInputs input)
        {
            if (_inputLocked)
                return;

            switch (input)
            {
                case UIFocusController.GenericInputs.Start:
                    SendRPC("RPC_ModifyLineup_SetSideReady", RPCMode.Others);
                    SetSideReady();
                    break;
                case UIFocusController.GenericInputs.Action1:
                    SendRPC("RPC_ModifyLineup_FieldingSwap", RPCMode.Others);
                    DoFieldingSwap();
                    break;
                case UIFocusController.GenericInputs.Action2:
                    UISound.Play(UISound.SoundType.eSelect, UISound.SoundEvent.eOpen);
                    _playerCardShowing = true;
                    UpdatePrompts();
                    ShowPlayerInfoCard();
                    break;
            }
        }

        /// <summary>
        /// Returns true only when nothing is locked and no swap is pending, telling the caller the
        /// back press was not consumed here. A locked side is unlocked through RestoreDefaultState,
        /// which also clears the ready state.
        /// </summary>
        public bool OnBackInput()
        {
            if (_inputLocked)
            {
                _playerCardShowing = false;
                UISound.Play(UISound.SoundType.eBack, UISound.SoundEvent.eUnready);
                RestoreDefaultState();
            }
            else
            {
                SendRPC("RPC_ModifyLineup_BackPressed", RPCMode.Others);
                UpdateFieldingSwapCallouts(false);
                // Cancels a pending swap without moving any data. Prompts are re-enabled directly
                // rather than through UpdatePrompts.
                if (_performingSwapType != SwapType.None)
                {
                    RestoreNavigation();
                    SelectedRenderer.SetUnselected();
                    HighlightedRenderer.SetHighlighted();
                    ManagerSingleton<PromptsManager>.Instance.SetPromptUsable(PromptType.eA_Button, true);
                    ManagerSingleton<PromptsManager>.Instance.SetPromptUsable(PromptType.eY_Button, true);
                    ManagerSingleton<PromptsManager>.Instance.SetPromptUsable(PromptType.eX_Button, true);
                    ManagerSingleton<PromptsManager>.Instance.SetPromptUsable(PromptType.eStart_Button, true);
                    UISound.Play(UISound.SoundType.eBack, UISound.SoundEvent.eUnready);
                }
                else
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Must be called after Init, which creates both scroll lists.
        /// </summary>
        public void EnableScrollLists()
        {
            _lineupScrollList.OnScrollListEvent += OnScrollListEvent;
            _benchScrollList.OnScrollListEvent += OnScrollListEvent;
        }

        public void RendererSwooshAnimFinished()
        {
            _inputLocked = false;
        }

        /// <summary>
        /// Writes rows back in display order: lineup rows go to fielders 0 to 8, and bench rows
        /// follow from the lineup count onward. Since Init split the same fielder list, the counts
        /// match.
        /// </summary>
        public void SaveLineupsForGame()
        {
            var fielders = ManagerSingleton<GlobalData>.Instance.GameSetup.GetTeamRosterData(TeamSide).Fielders;

            for (int i = 0; i < _lineupScrollList.Data.Count; i++)
            {
                var player = _lineupScrollList.Data[i];
                var fielder = fielders[i];

                fielder.RbiPosition = player.Position;
                fielder.PlayerId = player.PlayerId;
                fielder.LineupPosition = player.LineupNumber;
            }

            var offset = _lineupScrollList.Data.Count;

            for (int i = 0; i < _benchScrollList.Data.Count; i++)
            {
                var player = _benchScrollList.Data[i];
                var fielder = fielders[i + offset];

                fielder.RbiPosition = player.Position;
                fielder.PlayerId = player.PlayerId;
                fielder.LineupPosition = player.LineupNumber;
            }
        }

        /// <summary>
        /// The bench rows sit right after the lineup rows in the combined order. This range is only
        /// correct while _navs is unfiltered, which holds when a swap begins.
        /// </summary>
        private List<List<GameObject>> GetBenchNavsToRemove()
        {
            return _navs.GetRange(_lineupScrollList.Data.Count, _benchScrollList.Data.Count);
        }

        /// <summary>
        /// Sends nothing unless a peer is connected, and only the left side ever sends.
        /// </summary>
        public void SendRPC(string name, RPCMode mode, params object[] args)
        {
            if (MultiplayerManager.IsConnected && _side == eListSide.Left)
            {
                ManagerSingleton<MultiplayerManager>.Instance.GetComponent<NetworkView>().RPC(name, mode, args);
            }
        }

        /// <summary>
        /// The index is a combined lineup-then-bench index from the peer. The focus group is
        /// reapplied from the current _navs before focus moves.
        /// </summary>
        public void SetFocusedItem(int itemIndex)
        {
            var toFocus = _unmodifiedNavs[itemIndex][0];
            UIScreenViewMgr.Instance.FocusController.SetFocusGroup(_navs, SideDevice);
            UIScreenViewMgr.Instance.FocusController.SetFocus(toFocus, SideDevice);
        }

        /// <summary>
        /// Replays the swap-cancel part of a back press for the remote side, without prompts, sound
        /// or another RPC.
        /// </summary>
        public void HandleBackPressForOnlineOpponent()
        {
            UpdateFieldingSwapCallouts(false);
            if (_performingSwapType != SwapType.None)
            {
                RestoreNavigation();
                SelectedRenderer.SetUnselected();
                HighlightedRenderer.SetHighlighted();
            }
        }

        /// <summary>
        /// Cancels any pending swap before marking the side ready, then tells the peer.
        /// </summary>
        public void ForceSideReady()
        {
            UpdateFieldingSwapCallouts(false);
            if (_performingSwapType != SwapType.None)
            {
                RestoreNavigation();
                SelectedRenderer.SetUnselected();
                HighlightedRenderer.SetHighlighted();
            }
            SetSideReady();
            SendRPC("RPC_ModifyLineup_SetSideReady", RPCMode.Others);
        }

        /// <summary>
        /// Which two-press swap, if any, is waiting for its second press.
        /// </summary>
        private enum SwapType
        {
            None,
            Lineup,
            Fielding
        }
    }
}
