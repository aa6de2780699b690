/*
 * Runs the ball-game model's lineup and side queries, its debug-menu cheats, and its share of
 * multiplayer networking. Lineup changes and score or stat updates reach peers as named RPCs
 * through SendRPC, which does nothing unless MultiplayerManager reports a connection. Game state,
 * the dead-ball type, both batter indexes and a client-sync flag are packed into one 32-bit word.
 * SerializeNetworkView writes that word and DeserializeNetworkView unpacks it in the reverse
 * order. Network view IDs go through a barrier that turns sending on for group 1, the group Awake
 * assigns to this object's NetworkView.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Facebook.Unity;
using Game.SaveGame;
using GameFramework;
using GameFramework.debug;
using UnityEngine;

namespace Game
{
	public partial class BallGameModel : ManagerSingleton<BallGameModel>, IStateSyncedObject
	{
		/// <summary>
		/// Sends the same arguments to the other peers first, with enums cast to int, then applies
		/// the swap locally so every machine ends up with the same lineup.
		/// </summary>
		public void SwitchPlayerFieldPositions(TeamSide sideSwapping, eRBITeamPosition player1, eRBITeamPosition player2, bool useDH)
		{
			SendRPC("RPC_SwitchPlayerFieldPositions", RPCMode.Others, (int)sideSwapping, (int)player1, (int)player2, useDH);
			DoSwitchPlayerFieldPositions(sideSwapping, player1, player2, useDH);
		}

		/// <summary>
		/// The DH is switched off before the swap, and only when the caller asks for no DH and the
		/// lineup has one. If the swapping team is on defense, both players' defensive positions
		/// get a substitution event so the fielders on the field match the new lineup.
		/// </summary>
		public void DoSwitchPlayerFieldPositions(TeamSide sideSwapping, eRBITeamPosition player1, eRBITeamPosition player2, bool useDH)
		{
			LineupCard lineup = GetLineup(sideSwapping);

			if (!useDH && lineup.UseDesignatedHitter)
			{
				lineup.DisableDHPosition();
			}

			lineup.SwitchPlayerFieldPositions(player1, player2);

			if (GetDefenseSide() == sideSwapping)
			{
				OnFielderSubstitution(player1.GetDefensivePosition());
				OnFielderSubstitution(player2.GetDefensivePosition());
			}
		}

		/// <summary>
		/// In the top half the away team bats, so the home lineup is on defense; GetOffenseLineup
		/// returns the other card.
		/// </summary>
		public LineupCard GetDefenseLineup()
		{
			return InningSide == InningSide.Top ? HomeLineupCard : AwayLineupCard;
		}

		public LineupCard GetOffenseLineup()
		{
			return InningSide == InningSide.Top ? AwayLineupCard : HomeLineupCard;
		}

		/// <summary>
		/// Any TeamSide value other than Home or Away returns null, so callers that index with an
		/// unchecked side must handle null.
		/// </summary>
		public LineupCard GetLineup(TeamSide side)
		{
			switch (side)
			{
				case TeamSide.Home:
					return HomeLineupCard;
				case TeamSide.Away:
					return AwayLineupCard;

				default:
					return null;
			}
		}

		public TeamSide GetOffenseSide()
		{
			return InningSide == InningSide.Top ? TeamSide.Away : TeamSide.Home;
		}

		public TeamSide GetDefenseSide()
		{
			return InningSide == InningSide.Top ? TeamSide.Home : TeamSide.Away;
		}

		public bool IsHomeTeamPitching()
		{
			return GetDefenseSide() == TeamSide.Home;
		}

		/// <summary>
		/// In batting practice with the forced-batter option on, the configured index is returned
		/// for both teams and teamSide is ignored.
		/// </summary>
		public int GetTeamBatterIndex(TeamSide teamSide)
		{
			if (GlobalData.GameSetup.BattingPractice && GlobalData.GameSetup.BattingPracticeForceCurrentBatter)
			{
				return GlobalData.GameSetup.BattingPracticeBatterIndex;
			}

			return (teamSide == TeamSide.Home) ? HomeTeamCurrentBatterIndex : AwayTeamCurrentBatterIndex;
		}

		/// <summary>
		/// The at-bat is closed as a ball in play, then the batter is recorded as a strikeout using
		/// the current out count.
		/// </summary>
		public void DebugForceBatterOut()
		{
			CurrentAtBat.ApplyPlayResult(PlayResult.BallInPlay);
			OnOut(CurrentBatter, eOutType.StrikeOut, Outs);
		}

		/// <summary>
		/// Ranks the fielders by how close they are to the spot where the ball's trajectory leaves
		/// the field, nearest first. Positions are flattened to the XZ plane, so height is ignored.
		/// Squared distances give the same order as real ones without a square root; distances 3
		/// and 4 sort as 9 and 16. List.Sort is not stable, so fielders at equal distance may come
		/// back in any order.
		/// </summary>
		private List<Fielder> GetOrderedFieldersDistanceFromFence(FielderCollection availableFielders)
		{
			Vector2 outsidePosition = Baseball.Trajectory.GetPosition(Baseball.Trajectory.OutsideTime).ToVector2XZ();
			List<Pair<Fielder, float>> fieldersSqrDistance = new List<Pair<Fielder, float>>();
			foreach (Fielder fielder in availableFielders) fieldersSqrDistance.Add(new Pair<Fielder, float>(fielder, (fielder.GetPosition().ToVector2XZ() - outsidePosition).sqrMagnitude));
			fieldersSqrDistance.Sort((Pair<Fielder, float> f1, Pair<Fielder, float> f2) => f1.Second.CompareTo(f2.Second));
			List<Fielder> fieldersClosestToFence = new List<Fielder>();
			fieldersSqrDistance.ForEach((Pair<Fielder, float> p) => fieldersClosestToFence.Add(p.First));
			return fieldersClosestToFence;
		}

		#region DEBUG MENU
		
		/// <summary>
		/// One shared flag drives every fielder's info tip, so all tips are on or all are off
		/// together.
		/// </summary>
		[DebugMenuInvoke("Toggle Fielder Info Tips")]
		private void ToggleInfoTips()
		{
			_showInfoTip = !_showInfoTip;
			foreach (Fielder fielder in FielderCollection)
			{
				fielder.ToggleInfoTip(_showInfoTip);
			}
		}

		/// <summary>
		/// Stops at 2 so this cheat can never reach the third out; EndHalfInningCheat is the way to
		/// end the half.
		/// </summary>
		[DebugMenuInvoke("Inc number outs")]
		private void IncNumberOutsCheat()
		{
			if (Outs < 2)
			{
				Outs++;
			}
		}

		[DebugMenuInvoke("Dec number outs")]
		private void DecNumberOutsCheat()
		{
			if (Outs > 0)
			{
				Outs--;
			}
		}

		/// <summary>
		/// Outs is set to 3 before OnOut runs, so the out handler sees a full half inning.
		/// </summary>
		[DebugMenuInvoke("End half inning")]
		private void EndHalfInningCheat()
		{
			Outs = 3;

			CurrentAtBat.ApplyPlayResult(PlayResult.BallInPlay);

			OnOut(CurrentBatter, eOutType.StrikeOut, Outs);
		}

		[DebugMenuInvoke("End Play")]
		public void DebugMenuEndPlay()
		{
			Debug.Log("Debug End Play");
			_gameInProgressForceEndPlay = true;
		}

		/// <summary>
		/// The pitcher is idled so no pitch starts while balls are forced in. The loop depends on
		/// ApplyPlayResult raising Balls each time; from a 1-ball count it adds three. The pitcher
		/// is reset once the walk has been dispatched.
		/// </summary>
		[DebugMenuInvoke("Runner walk")]
		private void BaseOnBallCheat()
		{
			Fielder fielder = FielderCollection.Get(eDefensePosition.ke_Pitcher);
			fielder.SetIdle();

			while (CurrentAtBat.Balls < 4)
			{
				CurrentAtBat.ApplyPlayResult(PlayResult.Ball);
			}

			DispatchOffenseEvent(eOffenseEvent.Walk);

			fielder.Reset();
		}

		/// <summary>
		/// The saved in-progress game is marked invalid, so this forced result is not resumed
		/// later. Home gets the away total plus one in the current inning, so it leads. For
		/// example, with away 5 and home 2, home gets 6 runs and ends at 8 to 5.
		/// </summary>
		[DebugMenuInvoke("Home team wins")]
		private void HomeTeamWins()
		{
			GlobalData.Session.MainUser.GameProgress.ActiveGameInProgress.IsDataValid = false;
			_isForceWinEnabled = true;
			Score.AddRunsToInning(Score.GetTotalTeamRuns(TeamSide.Away) + 1, Inning, TeamSide.Home, true);
			EndGame(BallGameModel.eGameOverType.MercyEnding);
		}

		/// <summary>
		/// Same as HomeTeamWins with the sides swapped: away gets the home total plus one and the
		/// game ends as a mercy ending.
		/// </summary>
		[DebugMenuInvoke("Away team wins")]
		private void AwayTeamWins()
		{
			GlobalData.Session.MainUser.GameProgress.ActiveGameInProgress.IsDataValid = false;
			_isForceWinEnabled = true;
			Score.AddRunsToInning(Score.GetTotalTeamRuns(TeamSide.Home) + 1, Inning, TeamSide.Away, true);
			EndGame(BallGameModel.eGameOverType.MercyEnding);
		}

		[DebugMenuInvoke("HomeRun Cutscene")]
		private void HomeRunCutscene()
		{
		}

		[DebugMenuInvoke("Toggle AI Runner Always Steal")]
		private void ToggleAlwaysSteal()
		{
			_alwaysStealCheat = !_alwaysStealCheat;
		}

		[DebugMenuInvoke("Toggle Fielding Always Error")]
		private void ToggleAlwaysError()
		{
			_alwaysErrorCheat = !_alwaysErrorCheat;
		}

		public bool NoAIFielderReactionCheat
		{
			get { return _noAIFielderReactionCheat; }
			set { _noAIFielderReactionCheat = value; }
		}
	
		public bool ShowPitcherSubDebugInfo {  get { return _showPitcherSubDebugInfo; } }
		
		/// <summary>
		/// When the info is turned off, any pitcher-sub text already on the HUD is hidden too,
		/// provided a HUD instance exists.
		/// </summary>
		[DebugMenuInvoke("Toggle Debug Menu Pitcher Sub Info")]
		private void ToggleShowDebugMenuPitcherSubInfo()
		{
			_showPitcherSubDebugInfo = !_showPitcherSubDebugInfo;
			if (!_showPitcherSubDebugInfo && UIScreenFactory.HUDMenuViewInstance != null)
			{
				UIScreenFactory.HUDMenuViewInstance.HideDebugSubPitcherText();
			}
		}

		public bool ShowHRStatChangesDebug { get { return _showStatsChangesDebug; } }

		[DebugMenuInvoke("Toggle Debug Menu Player Stat Changes")]
		private void ToggleShowDebugMenuStatChanges()
		{
			_showStatsChangesDebug = !_showStatsChangesDebug;
		}

		public bool InfiniteFieldingCheat
		{
			get { return _infiniteFieldingCheat; }
			set { _infiniteFieldingCheat = value; }
		}

		public bool NoEndHalfInning { get { return _noEndHalfInnind; } }
		
		[DebugMenuInvoke("Toggle Infinite Fielding")]
		private void ToggleInfiniteFielding()
		{
			_infiniteFieldingCheat = !_infiniteFieldingCheat;
		}

		[DebugMenuInvoke("Toggle No End Half Inning")]
		private void ToggleNoEndHalfInning()
		{
			_noEndHalfInnind = !_noEndHalfInnind;
		}

		public bool BatterNoSwing { get { return _batterNoSwing; } }

		public bool AlwaysStealCheat { get { return _alwaysStealCheat; } }

		public bool AlwaysErrorCheat { get { return _alwaysErrorCheat; } }

		[DebugMenuInvoke("Toggle Batter No Swing")]
		private void ToggleBatterNoSwing()
		{
			_batterNoSwing = !_batterNoSwing;
		}

		/// <summary>
		/// The score changes first, then the HUD shows the new away total; the false argument
		/// selects the away display.
		/// </summary>
		[DebugMenuInvoke("adding 1 run to away team")]
		private void AddOneRunAwayTeam()
		{
			Score.AddRunsToInning(1, Inning, TeamSide.Away, true);
			UIScreenFactory.HUDMenuViewInstance.SetTeamRunScore((uint)Score.GetTotalTeamRuns(TeamSide.Away), false);
		}

		[DebugMenuInvoke("adding 1 run to local team")]
		private void AddOneRunLocalTeam()
		{
			Score.AddRunsToInning(1, Inning, TeamSide.Home, true);
			UIScreenFactory.HUDMenuViewInstance.SetTeamRunScore((uint)Score.GetTotalTeamRuns(TeamSide.Home), true);
		}

		[DebugMenuInvoke("Batter don't move")]
		private void ToggleBatterDontMove()
		{
			BatterDontMove = !BatterDontMove;
		}

		[DebugMenuInvoke("Always pitch straight")]
		private void ToggleAlwaysPitchStraight()
		{
			AlwaysPitchStraight = !AlwaysPitchStraight;
		}

		[DebugMenuInvoke("Always hit homerun")]
		private void ToggleAlwaysHitHomeRun()
		{
			Baseball.AlwaysHitHomeRun = !Baseball.AlwaysHitHomeRun;
		}

		[DebugMenuInvoke("Always throw strikes")]
		private void ToggleAlwaysThrowStrikes()
		{
			AlwaysThrowStrikes = !AlwaysThrowStrikes;
		}

		/// <summary>
		/// Both the HUD and _currentInningCheat get Inning + 1, computed after the increment.
		/// </summary>
		[DebugMenuInvoke("IncrementInning")]
		private void IncrementInning()
		{
			Inning++;
			_currentInningCheat = Inning + 1;

			UIScreenFactory.HUDMenuViewInstance.SetInningCount(Inning + 1, InningSide == InningSide.Top);
		}

		[DebugMenuInvoke("Toggle No AI Fielder Reaction")]
		private void ToggleNoAIFielderReaction()
		{
			_noAIFielderReactionCheat = !_noAIFielderReactionCheat;
		}

		/// <summary>
		/// An active pitcher-substitution controller takes precedence; the batter controller is
		/// forced only when there is no pitcher controller.
		/// </summary>
		[DebugMenuInvoke("Trigger Ai Substitution")]
		private void TriggerAiSubstitution()
		{
			// if we're in the pitcher substitution look for any automatic pitcher changes
			if (_aiPitcherSubstitutionController != null)
			{
				DispatchOnForceAIPitcherSelect();
			}
			else if (_aiBatterSubstitutionController != null)
			{
				_aiBatterSubstitutionController.ForceSubstitution = true;
				DispatchAiBatterReadyToListen();
			}
		}

		/// <summary>
		/// The on/off decision looks only at BattingPracticeForceHitVelocity. Turning it off also
		/// ends batting practice. Turning it on enables every forced-hit option and sets the fixed
		/// velocity, offset and start vectors. The right-pole toggle reads the same flag, so using
		/// either while the other is active switches the forcing off.
		/// </summary>
		[DebugMenuInvoke("Toggle Hit Left NYM Foul Pole")]
		private void ToggleDebugHitLeftDetroidFoulPole()
		{
			if(GlobalData.GameSetup.BattingPracticeForceHitVelocity == true)
			{
				GlobalData.GameSetup.BattingPractice = false;
				GlobalData.GameSetup.BattingPracticeForceHitVelocity = false;
				GlobalData.GameSetup.BattingPracticeForceOffsetVelocity = false;
				GlobalData.GameSetup.BattingPracticeForceHitStartPos = false;
			}
			else
			{
				GlobalData.GameSetup.BattingPracticeForceHitVelocity = true;
				GlobalData.GameSetup.BattingPracticeForceOffsetVelocity = true;
				GlobalData.GameSetup.BattingPracticeForceHitStartPos = true;
				GlobalData.GameSetup.BattingPractice = true;
				GlobalData.GameSetup.BattingPracticeHitVelocity = new Vector3(7.75f, 15f, 30f);
				GlobalData.GameSetup.BattingPracticeOffsetVelocity = new Vector3(-7.662215f, 2f, 2.043257f);
				GlobalData.GameSetup.BattingPracticeHitStartPos = new Vector3(0.01328194f, 1.127012f, -0.4372762f);
			}
		}

		/// <summary>
		/// Same toggle as the left-pole version, with different fixed vectors.
		/// </summary>
		[DebugMenuInvoke("Toggle Hit Right NYM Foul Pole")]
		private void ToggleDebugHitRightDetroidFoulPole()
		{
			if (GlobalData.GameSetup.BattingPracticeForceHitVelocity == true)
			{
				GlobalData.GameSetup.BattingPractice = false;
				GlobalData.GameSetup.BattingPracticeForceHitVelocity = false;
				GlobalData.GameSetup.BattingPracticeForceOffsetVelocity = false;
				GlobalData.GameSetup.BattingPracticeForceHitStartPos = false;
			}
			else
			{
				GlobalData.GameSetup.BattingPracticeForceHitVelocity = true;
				GlobalData.GameSetup.BattingPracticeForceOffsetVelocity = true;
				GlobalData.GameSetup.BattingPracticeForceHitStartPos = true;
				GlobalData.GameSetup.BattingPractice = true;
				GlobalData.GameSetup.BattingPracticeHitVelocity = new Vector3(30f, 15f, 7.75f);
				GlobalData.GameSetup.BattingPracticeOffsetVelocity = new Vector3(1.840554f, 2f, -3.681108f);
				GlobalData.GameSetup.BattingPracticeHitStartPos = new Vector3(-0.2713721f, 1.129936f, 0.06360906f);
			}
		}
		#endregion
		/// <summary>
		/// The NetworkView goes in group 1, the group whose sending OnSetNetworkViewIDBarrier
		/// enables. The object also registers with the state-sync view so its Serialize and
		/// Deserialize methods take part in state sync.
		/// </summary>
		protected override void Awake()
		{
			base.Awake();
			GetComponent<NetworkView>().group = 1;
			MultiplayerManager.Instance.StateSyncNetworkView.AddStateSyncedObject(this);
		}

		public bool IsNetworkObserver { get; private set; }

		/// <summary>
		/// Only runs in a connected multiplayer game. An observer allocates a single ID for input
		/// sync. Otherwise four IDs are allocated, for ball, runners, fielders and cheers. Either
		/// way the IDs go out with RPCMode.All, so this peer receives the same RPC as the others.
		/// </summary>
		private void GenerateNetworkViewIDs()
		{
			if (IsMultiplayer && MultiplayerManager.IsConnected)
			{
				if (IsNetworkObserver)
				{
					NetworkViewID BallViewID = Network.AllocateViewID();
					MultiplayerManager.Instance.SendRPC("RPC_SetIntputSyncViewID", RPCMode.All, BallViewID);
				}
				else
				{
					NetworkViewID BallViewID = Network.AllocateViewID();
					NetworkViewID runnersViewID = Network.AllocateViewID();
					NetworkViewID fieldersViewID = Network.AllocateViewID();
					NetworkViewID cheersViewID = Network.AllocateViewID();
					MultiplayerManager.Instance.SendRPC("RPC_SetNetworkViewIDs", RPCMode.All, BallViewID, runnersViewID, fieldersViewID, cheersViewID);
				}
			}
		}

		public void SetNetworkViewID(NetworkViewID viewID)
		{
			// Set the NetworkViewID so that the clients can find it
			SetNetworkViewID(viewID, MultiplayerManager.BarrierId.SetGameViewID);
		}

		public void UnsetNetworkViewID()
		{
			SetNetworkViewID(NetworkViewID.unassigned, MultiplayerManager.BarrierId.UnsetGameViewID);
		}

		/// <summary>
		/// When connected, sending is turned on only once the barrier completes, so connected
		/// clients have the view ID before data flows. Offline, the callback runs at once.
		/// </summary>
		private void SetNetworkViewID(NetworkViewID viewID, MultiplayerManager.BarrierId barrierId)
		{
			// Set the NetworkViewID so that the clients can find it
			GetComponent<NetworkView>().viewID = viewID;

			// Clients who are connected will hold until they get our data
			if (MultiplayerManager.IsConnected)
			{
				MultiplayerManager.NewBarrier(barrierId, OnSetNetworkViewIDBarrier, null);
			}
			else
			{
				OnSetNetworkViewIDBarrier(null);
			}
		}

		private void OnSetNetworkViewIDBarrier(object data)
		{
			Network.SetSendingEnabled(1, true);
		}

		#region RPCs
		/// <summary>
		/// RPC arguments arrive as int and are cast back to the enum and uint types the score
		/// methods take.
		/// </summary>
		[RPC]
		private void RPC_Score_AddRunsToInning(int runs, int inning, int teamSide)
		{
			Score.AddRunsToInning(runs, (uint)inning, (TeamSide)teamSide, true);
		}

		[RPC]
		private void RPC_Score_AddHit(int teamSide)
		{
			Score.AddHit((TeamSide)teamSide);
		}

		[RPC]
		private void RPC_Score_AddHits(uint numHits, int teamSide)
		{
			Score.AddHits(numHits, (TeamSide)teamSide);
		}

		[RPC]
		private void RPC_Score_AddError(int teamSide)
		{
			Score.AddError((TeamSide)teamSide);
		}

		[RPC]
		private void RPC_Score_AddErrors(uint numErrors, int teamSide)
		{
			Score.AddErrors(numErrors, (TeamSide)teamSide);
		}

		/// <summary>
		/// Any teamSide value other than Away selects the home card. The stat and player are looked
		/// up on that card.
		/// </summary>
		[RPC]
		private void RPC_LineupCard_IncreaseBattingStat(int playerId, int stat, int qty, int teamSide)
		{
			LineupCard card = teamSide == (int)TeamSide.Away ? AwayLineupCard : HomeLineupCard;
			card.IncreaseBattingStat(card.GetBatterEntryByPlayerId(playerId), (BattingResults.CumulativeStats)stat, qty);
		}

		[RPC]
		private void RPC_LineupCard_IncreasePitchingStat(int playerId, int stat, int qty, int teamSide)
		{
			LineupCard card = teamSide == (int)TeamSide.Away ? AwayLineupCard: HomeLineupCard;

			card.IncreasePitchingStat(card.GetPitcherEntryByPlayerId(playerId), (PitchingResults.CumulativeStats)stat, qty);
		}

		[RPC]
		private void RPC_LineupCard_IncreaseFieldingStat(int playerId, int stat, int qty, int teamSide)
		{
			LineupCard card = teamSide == (int)TeamSide.Away ? AwayLineupCard : HomeLineupCard;

			card.IncreaseFieldingStat(card.GetPlayerEntryByPlayerId(playerId), (FieldingResults.CumulativeStats)stat, qty);
		}

		[RPC]
		private void RPC_Stats_IncreaseNormalGameStat(int playerId, int stat, int qty, int teamSide)
		{
			GlobalData.GameSetup.GetPlayerStatRecord((TeamSide)teamSide, playerId).UpdatePlayerStat((PlayerStats.eStats)stat, PlayerStats.eStatUpdateMode.eNormal, qty);
		}

		[RPC]
		private void RPC_Stats_SetGameStat(int playerId, int stat, int qty, int teamSide)
		{
			GlobalData.GameSetup.GetPlayerStatRecord((TeamSide)teamSide, playerId).SetPlayerStat((PlayerStats.eStats)stat, PlayerStats.eStatUpdateMode.eNormal, qty);
		}

		/// <summary>
		/// The pitcher is looked up in the current defense lineup, so this assumes the player is
		/// pitching for the side on defense when the RPC arrives.
		/// </summary>
		[RPC]
		private void RPC_UpdateCurrentPitcherStamina(int playerId, float stamina)
		{
            Log.Network("Updating Picther: " + playerId + " with stamina of: " + stamina);
            var lineup = this.GetDefenseLineup();
            var pitcherEntry = lineup.GetPitcherEntryByPlayerId(playerId);
            pitcherEntry.GameData.Stamina = stamina;
        }
		#endregion

		#region IStateSynchedObject implementation
		/// <summary>
		/// Fields are packed from the top down: 1 bit wait flag, 5 bits state, 3 bits dead-ball
		/// type plus one, 5 bits home batter index, then 5 bits away batter index. Adding one maps
		/// dead-ball types -1 to 3 onto 0 to 4. For example, wait 1, state 3, dead-ball -1, home 2
		/// and away 7 pack to 286791.
		/// </summary>
		public void SerializeNetworkView(BinaryWriter writer)
		{
			int data = 0;

			bool m_WaitForClientSync = _waitForClientSync;
			data |= (m_WaitForClientSync ? 1 : 0);
			data <<= 5;

			// We serialize the game state regardless of whether the clients are waiting for sync to ensure those rendezvousing gets the
			// proper game state.
			data |= (int)State;
			data <<= 3;
			data |= (int)DeadBallType + 1;
			data <<= 5;
			data |= HomeTeamCurrentBatterIndex;
			data <<= 5;
			data |= AwayTeamCurrentBatterIndex;

			writer.Write(data);
		}

		/// <summary>
		/// Unpacks in reverse order, lowest field first. Tracing 286791: the away index is 7, the
		/// data shifts right to 8962 and the home index is 2; it shifts to 280 and the dead-ball
		/// bits 0 become -1; it shifts to 35 and the state is 3; it shifts to 1 and the wait flag
		/// is set. Out-of-range fields throw InvalidDataException, and fields unpacked before the
		/// bad one have already been applied.
		/// </summary>
		public void DeserializeNetworkView(BinaryReader reader, int number)
		{
			// When we receive updates while we're still shaking hands and haven't arrived at our start pos,
			// don't even parse the data.
			int data = reader.ReadInt32();
			// A zero word is ignored completely, so none of the fields are applied.
			if (data == 0)
			{
				return;
			}

			int value = 0;
			value = (data & 0x1F);
			if(value >= 0 && value <= 8)
			{
				AwayTeamCurrentBatterIndex = value;
			}
			else
			{
				throw new System.IO.InvalidDataException("BallGameModel.DeserializeNetworkView: Current Data Value: " + value + " AwayTeamCurrentBatterIndex cannot be greater than 8 or less than 0");
			}			
			
			data >>= 5;
			value = (data & 0x1F);
			if(value >= 0 && value <= 8)
			{
				HomeTeamCurrentBatterIndex = value;
			}
			else
			{
				throw new System.IO.InvalidDataException("BallGameModel.DeserializeNetworkView: Current Data Value: " + value + " HomeTeamCurrentBatterIndex cannot be greater than 8 or less than 0");
			}		
			
			data >>= 5;
			value = (data & 0x7) - 1;
			if(value >= -1 && value <= 3)
			{
				DeadBallType = (eDeadBallType)value;
			}
			else
			{
				throw new System.IO.InvalidDataException("BallGameModel.DeserializeNetworkView: Current Data Value: " + value + " DeadBallType cannot be greater than 3 or less than 0");
			}		
			
			data >>= 3;
			value = (data & 0x1F);
			eBallGameState newState = eBallGameState.Uninitialized;
			// The accepted range (Uninitialized up to 10) is narrower than the 5 bits can hold.
			if (value >= (int)eBallGameState.Uninitialized && value <= 10)
			{
				newState = (eBallGameState)value;
			}
			else
			{
				newState = eBallGameState.Uninitialized;
				throw new System.IO.InvalidDataException("BallGameModel.DeserializeNetworkView: Current Data Value: " + value + " eBallGameState cannot be greater than 10 or less than 0");
			}
			// We override the client's game state with the host's, provided the host isn't Uninitialized. If it is, we just
			// let the client set its state after the host.
			if (newState != eBallGameState.Uninitialized || State == eBallGameState.Uninitialized)
			{
				State = newState;
			}
			else
			{
				Log.Network("Host is still Uninitialized!");
			}
			data >>= 5;
			bool m_WaitForClientSync = (data & 0x1) == 0x1;
			data >>= 1;

			// The acknowledgement goes out once per wait episode. Any other packet clears the
			// guard, including one that still carries the wait flag after the RPC was sent. So
			// while the flag stays set, the RPC is sent on every other packet.
			if(m_WaitForClientSync && _syncPacketRPCSent == false)
			{
				//Let the host know it can start
				SendRPC("RPC_ClientReceivedSyncPacket", RPCMode.Others);
				_syncPacketRPCSent = true;
			}
			else
			{
				//Reset the flag to be ready for the next RPC
				_syncPacketRPCSent = false;
			}
		}

		/// <summary>
		/// Reads and discards the one Int32 that SerializeNetworkView writes, so a reader skipping
		/// this object stays aligned with the stream.
		/// </summary>
		public static void FlushStreamData(BinaryReader reader)
		{
			reader.ReadInt32();
		}

		#endregion
		#region IStateSyncedObject Interface
		public bool StateSyncRequired { get { return true; } }
		public eStateSyncedObjectType StateSyncedObjectType { get { return eStateSyncedObjectType.BallGameModel; } }
		/// <summary>
		/// There is a single model, so its sync number is always 0. A skip of 0 means no updates
		/// are skipped.
		/// </summary>
		public int StateSyncedObjectNumber { get { return 0; } }
		public int StateSyncSkipPerUpdate { get { return 0; } }
		#endregion
		#region Message functions
		/// <summary>
		/// The alreadyFilled guard makes repeat calls return at once, including a call coming back
		/// from a peer. A non-observer in multiplayer also forwards the call to the other peers.
		/// </summary>
		[RPC]
		public void FillLastGameStatistics()
		{
			// Don't let ourselves be called a second time by our clients
			if (alreadyFilled) {
				return;
			}
			alreadyFilled = true;

			if (IsMultiplayer && !IsNetworkObserver)
			{
				SendRPC("FillLastGameStatistics", RPCMode.Others);
			}

			GameSetup setup = GlobalData.GameSetup;

			GlobalData.LastGameStatistics = new GameStatistic();
			GameStatistic gameStatistic = GlobalData.LastGameStatistics;

			// Game-over type and winner are set only offline or on a non-observer; a connected
			// observer leaves them unset.
			if (!MultiplayerManager.IsConnected || !IsNetworkObserver)
			{
				gameStatistic.SetGameOverType(GameOverType, _forfeitType, Device.Invalid);
				gameStatistic.SetWinningTeamSide(GetWinningTeam(), Device.Invalid);
			}
		
			//Grab all stats recorders
			gameStatistic.HomeTeam = setup.GetTeam(TeamSide.Home);
			gameStatistic.AwayTeam = setup.GetTeam(TeamSide.Away);
			gameStatistic.Score = Score;
			gameStatistic.WinPitcherId = _winPitcherId;
			gameStatistic.LosePitcherId = _losePitcherId;
			gameStatistic.SavePitcherId = _savePitcherId;

			// The score holds home runs first and away runs second; it is used only to ask whether
			// this result would eliminate the user.
			LWGameScore gameScore = new LWGameScore(gameStatistic.Score.GetTotalTeamRuns(TeamSide.Home),
				gameStatistic.Score.GetTotalTeamRuns(TeamSide.Away), false);
			switch (setup.GameMode)
			{
				// Franchise mode checks that the season's postseason is initialized before asking.
				// Standalone postseason asks directly.
				case eGameMode.Franchise:
					GameProgress gameProgress = GlobalData.Session.MainUser.GameProgress;
					Postseason postseason = gameProgress.Franchise.CurrentSeason.Postseason;
					gameStatistic.UserEliminatedFromPostseason = postseason.Initialized && postseason.GameResultWillEliminateUser(gameScore);
					break;
				case eGameMode.Postseason:
					GameProgress gameProgress2 = GlobalData.Session.MainUser.GameProgress;
					Postseason postseason2 = gameProgress2.StandalonePostseason;
					gameStatistic.UserEliminatedFromPostseason = postseason2.GameResultWillEliminateUser(gameScore);
					break;
				default:
					gameStatistic.UserEliminatedFromPostseason = false;
					break;
			}

			// Index 0 is always the home card and index 1 the away card.
			gameStatistic.LineupCards = new LineupCard[2];
			gameStatistic.LineupCards[0] = HomeLineupCard;
			gameStatistic.LineupCards[1] = AwayLineupCard;

			Leaderboard.Leaderboard.RecordStats();
		}

		/// <summary>
		/// The losing pitcher comes from the opposite lineup. A save ID of -1 means there was no
		/// save, and null is passed.
		/// </summary>
		[RPC]
		private void RPC_ChangeWinningPitcher(int winningPitcherSide, int winningPitcherId, int losingPitcherId, int savingPitcherId)
		{
			var winningP = GetLineup((TeamSide)winningPitcherSide).GetPitcherEntryByPlayerId(winningPitcherId);
			var losingP = GetLineup(((TeamSide)winningPitcherSide).OtherSide()).GetPitcherEntryByPlayerId(losingPitcherId);
			var savingP = savingPitcherId != -1 ? GetLineup((TeamSide)winningPitcherSide).GetPitcherEntryByPlayerId(savingPitcherId) : null;
			_officialScorer.ChangeWinningPitcher((TeamSide)winningPitcherSide, winningP, losingP, savingP);
		}

		/// <summary>
		/// Only a non-observer peer in a multiplayer game sends. Elsewhere the call does nothing.
		/// </summary>
		public void SendServerToClientRPC(string name, RPCMode mode, params object[] args)
		{
			//Used by the host when server authoritative callbacks are required by the clients...
			//don't abuse this!
			if (IsMultiplayer && !IsNetworkObserver)
			{
				SendRPC(name, mode, args);
			}
		}

		/// <summary>
		/// Does nothing when not connected, so offline callers can call it freely. The RPC goes out
		/// through this object's NetworkView, tagged as a BallGameModel RPC.
		/// </summary>
		public void SendRPC(string name, RPCMode mode, params object[] args)
		{
			if (MultiplayerManager.IsConnected)
			{
				ManagerSingleton<RPCManager>.Instance.SendRPC(GetComponent<NetworkView>(), eRPCType.BallGameModel, name,
					mode, args);
			}
		}

		#endregion
	}
}
