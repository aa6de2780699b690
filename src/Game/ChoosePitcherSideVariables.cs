/*
 * Builds and drives one side of a pitcher-selection screen. Init creates one renderer per pitcher
 * from the team's classic or full pitcher list, puts the first five into the rotation grid and the
 * rest into the bullpen grid, then focuses the default starter. Clicks and scroll-list events
 * update this side's slot in the shared selected-player array on ChoosePitcherViewInstance and
 * redraw the side panel. SetSideReady shows the ready scrim and writes the chosen pitcher index
 * and handedness into the game setup for this side's team, and RestoreDefaultState clears the
 * ready, lock and roster-inited flags together. The left side sends its actions to the remote peer
 * as RPCs, while the OnlineOpponent methods replay a peer's actions on this side.
 */
using UnityEngine;
using System.Collections.Generic;
using GameFramework;

namespace Game
{
    public class ChoosePitcherSideVariables : MonoBehaviour
    {
        [SerializeField]
        GameObject _rotationContainer;
        [SerializeField]
        GameObject _bullpenContainer;
        [SerializeField]
        UILabel _rotationHeaderTitle;
        [SerializeField]
        UILabel _bullpenHeaderTitle;
        [SerializeField]
        UILabel _playerReadyTitle;
        [SerializeField]
        UIScrollBar _bullPenScrollBar;
        [SerializeField]
        PlayerInfoPanelSidePanelVariables _playerPanel;
        [SerializeField]
        PlayerInfoPanelColoredLayerVariables _coloredPanel;
        [SerializeField]
        GameObject _rotationList;
        [SerializeField]
        GameObject _bullpenList;
        [SerializeField]
        GameObject _scrimRoot;
        [SerializeField]
        eListSide _side;
        [SerializeField]
        GameObject _bullPenRoot;
        [SerializeField]
        GameObject _scrimNoBullPen;
        [SerializeField]
        GameObject _scrimWithBullPen;

        /// <summary>
        /// Set by SetSideReady (except in online Friendly games) and by ShowPlayerInfoCard. While
        /// true, OnGenericInput ignores input and OnBackInput treats Back as "unready" instead of
        /// quit.
        /// </summary>
        bool _inputLocked = false;
		bool _teamReadyToAdvance = false;
		bool _rosterInited = false;
        int _bullPenScrollCount = 0;
        /// <summary>
        /// Only assigned by the ItemFocused scroll-list event. While it is null, SetSideReady reads
        /// the pitcher from the shared selected-player slot instead.
        /// </summary>
        UIScrollList<RostersPlayerData> _highlightedScrollList;
        /// <summary>
        /// Focus groups used by OnlineOpponentItemFocused. Init creates the list empty, and
        /// AddScrollListToNav appends one single-row group per scroll-list item.
        /// </summary>
        List<List<GameObject>> _navs;
        /// <summary>
        /// After Init this is the default starter's position in the rotation grid. Later
        /// ItemFocused events overwrite it with a row index inside _highlightedScrollList.
        /// </summary>
        int _highlightedIndex = 0;
        PlayerInfoCard _playerInfoCard;

		public bool TeamReadyToAdvance { get { return _teamReadyToAdvance; } }
        public bool IsRosterInited { get { return _rosterInited; } }
        /// <summary>
        /// Left maps to Player1 and any other side maps to Player2. TeamSide, Team and SideDevice
        /// are all re-read from GlobalData through this on every access.
        /// </summary>
        PlayingUser PlayingUser { get { return _side == eListSide.Left ? PlayingUser.Player1 : PlayingUser.Player2; } }
        public Device SideDevice { get { return ManagerSingleton<GlobalData>.Instance.GameSetup.GetUser(PlayingUser).Device; } }
        TeamSide TeamSide { get { return ManagerSingleton<GlobalData>.Instance.GameSetup.GetTeamSide(PlayingUser); } }
        eTeam Team { get { return ManagerSingleton<GlobalData>.Instance.GameSetup.GetTeam(TeamSide); } }

        public int BullPenScrollCount
        {
            get
            {
                return _bullPenScrollCount;
            }
            set
            {
                _bullPenScrollCount = value;
                // Mirrors the step count onto the scrollbar as a fraction, e.g. count 3 with
                // numberOfSteps 10 gives 0.3.
                _bullPenScrollBar.value = (float)_bullPenScrollCount / (float)_bullPenScrollBar.numberOfSteps;
            }
        }

        int GlobalHighlightedIndex
        {
            get
            {
                // Yields the RosterIndex of this side's shared selected player, or 0 when no
                // player is selected.
                return ((UIScreenFactory.ChoosePitcherViewInstance.SelectedPlayer[(int)_side] != null) ? UIScreenFactory.ChoosePitcherViewInstance.SelectedPlayer[(int)_side].Data.RosterIndex : 0);
            }
        }

        /// <summary>
        /// Each call adds a new renderer child for every pitcher, so it should run once per screen.
        /// It needs the game setup, roster type and team to be resolvable for this side before it
        /// runs.
        /// </summary>
        public void Init(GameObject rendererPrefab, PlayerInfoCard playerInfoCard, bool useScrollView)
        {
            _playerInfoCard = playerInfoCard;
            _rotationHeaderTitle.text = UILocalization.kChoosePitcherRotationLabel;
            _bullpenHeaderTitle.text = UILocalization.kChoosePitcherBullpenLabel;

            // Initialize the list
            UIGrid rotationList = _rotationList.GetComponent<UIGrid>();
            UIGrid bullpenList = _bullpenList.GetComponent<UIGrid>();
            UIScrollView bullpenScrollView = _bullpenList.GetComponent<UIScrollView>();
            eRosterType rosterType = ManagerSingleton<GlobalData>.Instance.GameSetup.GetRosterType(TeamSide);
            RBITeam rbiTeam = ManagerSingleton<SimulationDataManager>.Instance.GetRBITeam(Team, rosterType);
            // A Classic roster size uses the team's classic pitcher list; any other size uses the
            // full list.
            List<RBITeam.PitcherInfo> pitcherList = ManagerSingleton<GlobalData>.Instance.RosterSize == (int)eTeamSize.Classic ? rbiTeam.ClassicPitcherList : rbiTeam.FullPitcherList;
            int index = 0;
            bullpenScrollView.ResetPosition();
            for (int i = 0; i < pitcherList.Count; i++)
            {
                RostersPlayerData data = new RostersPlayerData();
                PlayerData playerData = ManagerSingleton<SimulationDataManager>.Instance.GetPlayerList(rosterType).GetPlayer(pitcherList[i].PlayerId);
                data.PlayerName = playerData.FirstName + " " + playerData.LastName;
                data.PlayerFirstName = playerData.FirstName.ToUpper();
                data.PlayerLastName = playerData.LastName.ToUpper();
                data.PlayerId = pitcherList[i].PlayerId;
                data.PitcherRotation = pitcherList[i].RotationPosition;
                data.Position = eRBITeamPosition.StartingPitcher;
                data.ThrowSide = playerData.ThrowSide;
                data.InningsPitchedCurrentYear = playerData.PitchingStats.GetStat(eStats.IP);
                // RosterIndex counts placed rows, not list entries. The first five rows get lineup
                // numbers 1 to 5, e.g. index 2 gives LineupNumber 3.
                int rosterIndex = index;
                data.RosterIndex = rosterIndex;
                if(rosterIndex < 5)
                {
                    data.LineupNumber = rosterIndex+1;
                }

                eGameMode gameMode = ManagerSingleton<GlobalData>.Instance.GameSetup.GameMode;
                // Franchise and Postseason show saved season stats. All-Star teams look the
                // pitcher up by id in the franchise's current season, and other teams use the
                // active season's record for the team.
                if (gameMode == eGameMode.Franchise || gameMode == eGameMode.Postseason)
                {
                    eTeam currentTeam = Team;
                    if (currentTeam.IsAllStar())
                    {
                        PlayerStats stats = ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.Franchise.CurrentSeason.GetPlayerStatsByPlayerId(playerData.Id);
                        data.StaminaMin = stats.SavedStamina;
                        data.StaminaMax = stats.MaxStamina;
                        data.GamesPlayedPitcher = stats.GetTotalStat(PlayerStats.eStats.PitcherGames);
                        data.InningsPitched = stats.GetInningsPitchedAsString();
                        data.EarnedRunAverage = stats.GetERAasString();
                        data.StrikeOuts = stats.GetTotalStat(PlayerStats.eStats.StrikeOutsThrown);
                        data.WalksHitsInningsPitched = stats.GetWHIPasString();
                    }
                    else
                    {
						TeamPlayerStats stats = ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.ActiveSeason.GetTeamPlayerStatsForTeam(currentTeam);
                        PlayerStats pStats = stats.GetPlayerStatsRecord(playerData.Id);
                        data.StaminaMin = pStats.SavedStamina;
                        data.StaminaMax = pStats.MaxStamina;
                        data.GamesPlayedPitcher = pStats.GetTotalStat(PlayerStats.eStats.PitcherGames);
                        data.InningsPitched = pStats.GetInningsPitchedAsString();
                        data.EarnedRunAverage = pStats.GetERAasString();
                        data.StrikeOuts = pStats.GetTotalStat(PlayerStats.eStats.StrikeOutsThrown);
                        data.WalksHitsInningsPitched = pStats.GetWHIPasString();
                    }

                }
                else
                {
					// Outside season modes, stamina min and max both take the base stamina, and
					// stats come from the player's static pitching line formatted to one or two
					// decimals.
					data.StaminaMin = playerData.PitchingStats.Stamina;
                    data.StaminaMax = playerData.PitchingStats.Stamina;
                    data.GamesPlayedPitcher = (int)playerData.PitchingStats.GetStat(eStats.G);
                    data.InningsPitched = playerData.PitchingStats.GetStat(eStats.IP).ToString("0.0");
                    data.EarnedRunAverage = playerData.PitchingStats.GetStat(eStats.ERA).ToString("0.00");
                    data.StrikeOuts = (int)playerData.PitchingStats.GetStat(eStats.SO);
                    data.WalksHitsInningsPitched = playerData.PitchingStats.GetStat(eStats.WHIP).ToString("0.00");
								}

                // Special case for data of the starter in the bullpen
                if (data.PitcherRotation < 0)
                {
                    data.DataIndex = 1;
                }
                else if(data.PitcherRotation > RBITeam.kPitchersInRotation)
                {
                    data.DataIndex = i + 1;
                }

                GameObject rendererObject = null;
                // Placement is decided by row count, not rotation position: the first five created
                // rows fill the rotation grid and everything after goes to the bullpen.
                if (index < 5)
                {
                    rendererObject = NGUITools.AddChild(rotationList.gameObject, rendererPrefab);
                }
                else
                {
                    rendererObject = NGUITools.AddChild(bullpenList.gameObject, rendererPrefab);
                }

                // The index only advances when a renderer was actually created, so RosterIndex and
                // the grid split stay consistent.
                if (rendererObject != null)
                {
                    ManageRostersRenderer renderer = rendererObject.GetComponent<ManageRostersRenderer>();
                    renderer.SetData(data);
                    // Clicking a row makes it this side's shared selection and redraws the side
                    // panel from that row's data.
                    renderer.OnClickCallback = () => {
                        UIScreenFactory.ChoosePitcherViewInstance.SetFocusedPlayer(renderer, _side);
                        UpdatePlayerPanel(renderer.Data);
                    };

                    index++;
                }
            }

            _navs = new List<List<GameObject>>();
            // The default starter comes from the game setup, which is told whether this side is
            // AI-controlled.
            _highlightedIndex = ManagerSingleton<GlobalData>.Instance.GameSetup.GetStartingPitcherIndex(Team, SideDevice == Device.Ai);

            // The grids are laid out only after all children exist, then the bullpen scroll view
            // is reset so it starts at its top.
            rotationList.Reposition();
            bullpenList.Reposition();
            bullpenScrollView.ResetPosition();

            // In the locked case, every rotation row loses its collider, all rows except the
            // default are marked locked, and both grids are disabled, so only the default starter
            // can be chosen.
            if(ShouldLockNavigationToDefaultPitcher())
            {
                for (int i = 0; i < 5; i++)
                {
                    Transform playerTrans = rotationList.GetChild(i);
                    if (playerTrans != null)
                    {
                        playerTrans.GetComponent<BoxCollider>().enabled = false;
                        ManageRostersRenderer renderer = playerTrans.GetComponent<ManageRostersRenderer>();
                        if(i == _highlightedIndex)
                        {
                            UIScreenFactory.ChoosePitcherViewInstance.SetFocusedPlayer(renderer, _side);
                            UpdatePlayerPanel(renderer.Data);
                        }
                        renderer.SetLocked(i != _highlightedIndex);

                    }
                }
                bullpenList.enabled = false;
                rotationList.enabled = false;
            }
            else
            {
                // In the unlocked case the default starter is only focused. _highlightedIndex must
                // name an existing child of the rotation grid.
                ManageRostersRenderer renderer = rotationList.GetChild(_highlightedIndex).GetComponent<ManageRostersRenderer>();
                UIScreenFactory.ChoosePitcherViewInstance.SetFocusedPlayer(renderer, _side);
                UpdatePlayerPanel(renderer.Data);
            }
            CYVERATeamInfo info = ManagerSingleton<SimulationDataManager>.Instance.GetCYVERATeamInfo(Team);
            // The colored layer takes the team's Tint3 color, looked up by the team info id.
            _coloredPanel.ColorSquare.color = ManagerSingleton<SimulationDataManager>.Instance.TeamColors.TeamColors[(int)info.Id].Tint3Color;
            
            // if the roster size is classic, there will be no bullpen container displayed
            if ((eTeamSize)ManagerSingleton<GlobalData>.Instance.RosterSize == eTeamSize.Classic)
            {
                _bullPenRoot.SetActive(false);
                _scrimNoBullPen.SetActive(true);
            }
            else
            {
                _scrimWithBullPen.SetActive(true);
            }
        }

        public void EnableScrollListInput()
        {
        }

        /// <summary>
        /// Returns true for a Classic roster in Franchise or Postseason, or for an AI side in any
        /// mode. Otherwise it returns false.
        /// </summary>
        bool ShouldLockNavigationToDefaultPitcher()
        {
            // Run in postseason and franchise
            if((eTeamSize)ManagerSingleton<GlobalData>.Instance.RosterSize == eTeamSize.Classic)
            {
                eGameMode gameMode = ManagerSingleton<GlobalData>.Instance.GameSetup.GameMode;
                if (gameMode == eGameMode.Postseason || gameMode == eGameMode.Franchise)
                {
                    return true;
                }
            }

            // The computer team always has it locked
            if (SideDevice == Device.Ai)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Each row becomes its own single-item group, so focus moves row by row.
        /// </summary>
        void AddScrollListToNav(UIScrollList<RostersPlayerData> scrollList)
        {
            for (int i = 0; i < scrollList.Data.Count; i++)
            {
                _navs.Add(new List<GameObject>() { scrollList.Renderers[i].gameObject });
            }
        }

        /// <summary>
        /// Y opens the info card and disables the A and Y prompts; InputsCountStart confirms the
        /// pick. Both are ignored while input is locked.
        /// </summary>
        public void OnGenericInput(UIFocusController.GenericInputs input)
        {
            if (_inputLocked) { return; }

            switch (input)
            {
                case UIFocusController.GenericInputs.Action2:  // y button
                    UISound.Play(UISound.SoundType.eSelect, UISound.SoundEvent.eOpen);
                    ManagerSingleton<PromptsManager>.Instance.SetPromptUsable(PromptType.eA_Button, false);
                    ManagerSingleton<PromptsManager>.Instance.SetPromptUsable(PromptType.eY_Button, false);
                    ShowPlayerInfoCard(); break;
                case UIFocusController.GenericInputs.InputsCountStart: SetSideReady(); break;
            }
        }
        
        public void OnDialogCancelled()
        {
            // AI sides keep their ready state when a dialog is cancelled.
            if (SideDevice != Device.Ai)
            {
                RestoreDefaultState();
            }
        }

        /// <summary>
        /// Returns false when Back was used to unready this side, and true when the caller should
        /// handle quitting. If the info card is open, the A and Y prompts are re-enabled and the
        /// reset waits until the card has animated out.
        /// </summary>
        public bool OnBackInput()
        {
            // Unready
            if (_inputLocked)
            {
                UISound.Play(UISound.SoundType.eBack, UISound.SoundEvent.eUnready);
                if(_playerInfoCard.gameObject.activeSelf)
                {
                    ManagerSingleton<PromptsManager>.Instance.SetPromptUsable(PromptType.eA_Button, true);
                    ManagerSingleton<PromptsManager>.Instance.SetPromptUsable(PromptType.eY_Button, true);
                    _playerInfoCard.AnimateOut(() => RestoreDefaultState());
                }
                else
                {
                    RestoreDefaultState();
                }
                return false;
            }
            // Quit
            else
            {
                // Back is now handled by the ChoosePitcherView 
                return true;
            }
        }

        public void SetSideReady()
        {
            // Input stays unlocked only in an online Friendly game; every other case locks it.
            if (!MultiplayerManager.IsOnlineGame || ManagerSingleton<GlobalData>.Instance.GameSetup.GameMode != eGameMode.Friendly)
            {
                _inputLocked = true;
            }

            _scrimRoot.SetActive(true);

            ClearFocus();
            _teamReadyToAdvance = true;
            _playerReadyTitle.gameObject.SetActive(true);

            RostersPlayerData data = null;
            // Prefers the row focused through a scroll list, otherwise uses this side's shared
            // selected player.
            if (_highlightedScrollList != null)
            {
                data = _highlightedScrollList.Data[_highlightedIndex];
            }
            else
            {
                data = UIScreenFactory.ChoosePitcherViewInstance.SelectedPlayer[(int)_side].Data;
            }

            int pitcherIndex;
            // A rotation pitcher (global index 0 up to kPitchersInRotation - 1) uses its roster
            // index directly. Any other pitcher uses DataIndex - 1, e.g. a bullpen starter with
            // DataIndex 1 gives index 0.
            if(GlobalHighlightedIndex >= 0 && GlobalHighlightedIndex < RBITeam.kPitchersInRotation)
            {
                pitcherIndex = GlobalHighlightedIndex;
            }
            else
            {
                pitcherIndex = data.DataIndex - 1;
            }
            SetPitcherIndex(pitcherIndex, data);
			UISound.Play (UISound.SoundType.eSelect, UISound.SoundEvent.eGeneric);
        }

        public bool IsSideReady()
        {
            return _teamReadyToAdvance;
        }

        /// <summary>
        /// Replaces this device's focus group with one that holds only this side's root object, so
        /// the device can no longer move between rows.
        /// </summary>
        void ClearFocus()
        {
            List<List<GameObject>> navs = new List<List<GameObject>>() { new List<GameObject>() { gameObject } };
            UIScreenViewMgr.Instance.FocusController.SetFocusGroup(navs, SideDevice);
            UIScreenViewMgr.Instance.FocusController.SetFocus(gameObject, SideDevice);            
        }

        /// <summary>
        /// _rosterInited is cleared too, so SetRosterInited must be called again after an unready.
        /// </summary>
        void RestoreDefaultState()
        {
            _rosterInited = false;
            _teamReadyToAdvance = false;
            _inputLocked = false;

            _scrimRoot.SetActive(false);
            _playerInfoCard.SetActive(false);

            // Set default title back:
            _playerReadyTitle.gameObject.SetActive(false);
        }

        /// <summary>
        /// Locks input and shows the scrim, so Back then dismisses the card. For All-Star teams,
        /// the card gets the player's own team instead of the All-Star team.
        /// </summary>
        void ShowPlayerInfoCard()
        {
			eRosterType rosterType = ManagerSingleton<GlobalData>.Instance.GameSetup.GetRosterType(TeamSide);
			_playerInfoCard.AnimateIn();
            _inputLocked = true;
            _scrimRoot.SetActive(true);
            ClearFocus();

            _playerInfoCard.SetActive(true);

			RostersPlayerData data = null;
			data = UIScreenFactory.ChoosePitcherViewInstance.SelectedPlayer[(int)_side].Data;

			PlayerData player = ManagerSingleton<SimulationDataManager>.Instance.GetPlayerList(rosterType).GetPlayer(data.PlayerId);

            eTeam team = ManagerSingleton<GlobalData>.Instance.GameSetup.GetTeam(TeamSide);
            if (team.IsAllStar())
            {
                team = player.Team;
            }
			
            _playerInfoCard.SetPlayerData(player, (int)SideDevice, eStatType.Pitching, data.Position, team, _side == eListSide.Left);
        }

        /// <summary>
        /// Writes the pitcher index and throwing hand into the away or home slot of the game setup,
        /// whichever this side's team occupies.
        /// </summary>
        void SetPitcherIndex(int index, RostersPlayerData pitcherData)
		{
			if (TeamSide == TeamSide.Away) 
			{
				ManagerSingleton<GlobalData>.Instance.GameSetup.AwayTeamPitcherIndex = index;
				ManagerSingleton<GlobalData>.Instance.GameSetup.AwayTeamPitcherHandedness = pitcherData.ThrowSide;
			}
			else
			{
				ManagerSingleton<GlobalData>.Instance.GameSetup.HomeTeamPitcherIndex = index;
				ManagerSingleton<GlobalData>.Instance.GameSetup.HomeTeamPitcherHandedness = pitcherData.ThrowSide;
			}
        }

        /// <summary>
        /// ItemSelected tells the peer forceDefault = false and then readies this side. Scrolling
        /// moves the bullpen scrollbar one step. ItemFocused records the row and its list, redraws
        /// the panel and sends the global roster index.
        /// </summary>
        void OnScrollListEvent(eScrollListEvents scrollListEvent, UIScrollList<RostersPlayerData> scrollList, Device device, object obj)
        {
            switch(scrollListEvent)
            {
                case eScrollListEvents.ItemSelected:
                    SendRPC("RPC_ChoosePitcher_ItemSelected", RPCMode.Others, false);
                    SetSideReady();
                    break;
                case eScrollListEvents.ScrollingNext:
                    SendRPC("RPC_ChoosePitcher_ScrollNext", RPCMode.Others);
                    BullPenScrollCount++;
                    break;
                case eScrollListEvents.ScrollingPrev:
                    SendRPC("RPC_ChoosePitcher_ScrollPrev", RPCMode.Others);
                    BullPenScrollCount--;
                    break;
                case eScrollListEvents.ItemFocused:
                    _highlightedIndex = (int)obj;
                    _highlightedScrollList = scrollList;
                    UpdatePlayerPanel();
                    SendRPC("RPC_ChoosePitcher_ItemFocused", RPCMode.Others, GlobalHighlightedIndex);
                    break;
            }            

        }
        /// <summary>
        /// With no argument, this reads _highlightedScrollList at _highlightedIndex, so a focused
        /// scroll list must already be set.
        /// </summary>
        void UpdatePlayerPanel(RostersPlayerData data = null)
        {
            RostersPlayerData playerData;
            if(data == null)
            {
                playerData = _highlightedScrollList.Data[_highlightedIndex];
            }
            else
            {
                playerData = data;
            }
            eRosterType rosterType = ManagerSingleton<GlobalData>.Instance.GameSetup.GetRosterType(TeamSide);
            PlayerData player = ManagerSingleton<SimulationDataManager>.Instance.GetPlayerList(rosterType).GetPlayer(playerData.PlayerId);
            _playerPanel.UpdateAndRedraw(player, rosterType, _side, eStatType.Pitching, Team, playerData.Position);
        }

        /// <summary>
        /// Sends only when connected and only from the left side, so right-side actions are never
        /// broadcast.
        /// </summary>
        public void SendRPC(string name, RPCMode mode, params object[] args)
        {
            // Only the left side sends RPC calls
            if(MultiplayerManager.IsConnected && _side == eListSide.Left)
            {
                ManagerSingleton<MultiplayerManager>.Instance.GetComponent<NetworkView>().RPC(name, mode, args);
            }
        }

        /// <summary>
        /// forceDefault resets the highlighted row to 0 before readying.
        /// </summary>
        public void OnlineOpponentItemSelected(bool forceDefault)
        {
            if (forceDefault)
            {
                _highlightedIndex = 0;
            }
            SetSideReady();
        }

        public void OnlineOpponentScrollNext()
        {
            BullPenScrollCount++;
        }

        public void OnlineOpponentScrollPrev()
        {
            BullPenScrollCount--;
        }

        /// <summary>
        /// Focuses the row group at highlightedIndex. The index must be within _navs, and nothing
        /// happens while _navs is null or the device is invalid.
        /// </summary>
        public void OnlineOpponentItemFocused(int highlightedIndex)
        {
            if (_navs != null && SideDevice.IsValid())
            {
                UIScreenViewMgr.Instance.FocusController.SetFocusGroup(_navs, SideDevice);
                UIScreenViewMgr.Instance.FocusController.SetFocus(_navs[highlightedIndex][0], SideDevice);
            }
        }

        public void OnlineOpponentBackPressed()
        {
            OnBackInput();
        }
		
		/// <summary>
		/// Does nothing if this side is already ready. Otherwise it readies with row 0 and tells
		/// the peer to force its default as well.
		/// </summary>
		public void ForceSideReady()
		{
			if(!IsSideReady())
			{
				_highlightedIndex = 0;
				SetSideReady();
                SendRPC("RPC_ChoosePitcher_ItemSelected", RPCMode.Others, true);
            }
		}
        /// <summary>
        /// Serializes this side's team lineup into a positions string and a player-id string and
        /// sends both to the peer.
        /// </summary>
        public void SendRosterToOpponent(bool useDH)
        {
			string lineupString = string.Empty;
			string lineupIdsString = string.Empty;
			var rosterData = (TeamSide == TeamSide.Home) ? ManagerSingleton<GlobalData>.Instance.GameSetup.HomeTeamRosterData : ManagerSingleton<GlobalData>.Instance.GameSetup.AwayTeamRosterData;
            rosterData.ConvertLineupToOnlineData(ref lineupString, ref lineupIdsString);

			ManagerSingleton<MultiplayerManager>.Instance.SendRPC("RPC_ChoosePitcher_UpdateOpponentRosterData", RPCMode.Others, lineupString, lineupIdsString);
        }

		/// <summary>
		/// Applies the peer's two lineup strings to the roster data of this side's team.
		/// </summary>
		public void UpdateOpponentRosterData(string positions, string playerIds)
		{
			var rosterData = (TeamSide == TeamSide.Home) ? ManagerSingleton<GlobalData>.Instance.GameSetup.HomeTeamRosterData : ManagerSingleton<GlobalData>.Instance.GameSetup.AwayTeamRosterData;
			rosterData.UpdateLineupFromOnlineData(positions, playerIds);
		}

		public void SetRosterInited()
		{
			_rosterInited = true;
		}

    }
}
