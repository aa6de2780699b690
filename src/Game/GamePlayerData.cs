using UnityEngine;
using GameFramework;

namespace Game
{
	public class GamePlayerData
	{
		/// <summary>
		/// Used as the max when there are no pitching stats.
		/// </summary>
		private const float kDefaultStamina = 25.0f;

		private PlayerData 	_playerData;
		private float 		_stamina;

		/// <summary>
		/// With setStamina false, stamina stays at zero.
		/// </summary>
		public GamePlayerData (PlayerData playerData, bool setStamina, eTeam team)
		{
			_playerData = playerData;
			if (setStamina)
			{
				TeamPlayerStats teamPlayerStats = null;
				switch(ManagerSingleton<GlobalData>.Instance.GameSetup.GameMode)
				{
				case eGameMode.Franchise:
				case eGameMode.Postseason:
					ISeason season = ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.ActiveSeason;
					if(season.RosterSize == 25) // at the moment we only support saving and loading stamina on the larger roster size
					{
						eTeam lookUpTeam = team;
						// For an all-star side, saved stamina is read from the player's own team.
						if(lookUpTeam.IsAllStar())
							lookUpTeam = playerData.Team;
						teamPlayerStats = season.GetTeamPlayerStatsForTeam(lookUpTeam);
						Stamina = teamPlayerStats.GetPlayerStatsRecord(playerData.Id).SavedStamina;
					}
					else
					{
						Stamina = PlayerData.PitchingStats.Stamina;
					}
					break;
				default:
					Stamina = PlayerData.PitchingStats.Stamina;
					break;
				}
			}
		}

		#region Properties
		public PlayerData PlayerData
		{
			get { return _playerData; }
			set { _playerData = value; }
		}

		public float Stamina
		{
			get { return _stamina; }
			// Stamina never drops below zero however large the cost.
			set { _stamina = Mathf.Max(value, 0.0f); }
		}

		public float MaxStamina
		{
			get
			{
				float maxStamina = kDefaultStamina;
				if(PlayerData != null && PlayerData.PitchingStats != null)
				{
					maxStamina = PlayerData.PitchingStats.Stamina;
				}
				return maxStamina;
			}
		}
		#endregion

		/// <summary>
		/// Lowers the stamina based on pitch type. 
		/// </summary>
		/// <param name="type"> Pitch type. </param>
		public void LowerStamina(PitchSpeedType type)
		{
			LowerStamina(ManagerSingleton<PitchCalculator>.Instance.PitchConstants.GetStaminaCost(type));
		}

		/// <summary>
		/// Clients receive the value after the clamp to zero.
		/// </summary>
		private void LowerStamina(float qty)
		{
			Stamina -= qty;
			// tell client what the new stamina is so they can stur in-game effects
			ManagerSingleton<BallGameModel>.Instance.SendServerToClientRPC("RPC_UpdateCurrentPitcherStamina", RPCMode.Others, new object[]{PlayerData.Id, Stamina});
		}
	}
}
