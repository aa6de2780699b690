/*
 * Fills one row of the post-game pitching box score. SetData toggles the alternating backing and
 * writes the pitcher's name, innings and this game's against-counts through write-only properties
 * that turn values into label text. It then decides whether ERA covers this game alone or the
 * saved stats plus this game.
 */
using UnityEngine;

namespace Game
{
	public class PostGamePitchingStatsRow : MonoBehaviour
	{
		[SerializeField]
		private UISprite _altBacking = null;

		[SerializeField]
		private UILabel _playerInfoLabel = null;

		[SerializeField]
		private UILabel _inningsPitchedLabel = null;

		[SerializeField]
		private UILabel _hitsLabel = null;

		[SerializeField]
		private UILabel _runsLabel = null;

		[SerializeField]
		private UILabel _earnedRunsLabel = null;

		[SerializeField]
		private UILabel _walksLabel = null;

		[SerializeField]
		private UILabel _strikeOutsLabel = null;
		
		[SerializeField]
		private UILabel _homeRunsLabel = null;

		[SerializeField]
		private UILabel _eraLabel = null;


		public string PlayerInfo
		{
			set { _playerInfoLabel.text = value; }
		}

		public string InningsPitched
		{
			set { _inningsPitchedLabel.text = value; }
		}
		
		public int Hits
		{
			set { _hitsLabel.text = value.ToString(); }
		}

		public int Runs
		{
			set { _runsLabel.text = value.ToString(); }
		}

		public int EarnedRuns
		{
			set { _earnedRunsLabel.text = value.ToString(); }
		}

		public int Walks
		{
			set { _walksLabel.text = value.ToString(); }
		}

		public int StrikeOuts
		{
			set { _strikeOutsLabel.text = value.ToString(); }
		}

		public int HomeRuns
		{
			set { _homeRunsLabel.text = value.ToString(); }
		}

		public string ERA
		{
			set { _eraLabel.text = value; }
		}
		
		
		
		/// <summary>
		/// The counting stats always come from gameStats; only ERA depends on savedStats.
		/// </summary>
		public void SetData(PlayerData playerData, PlayerStats gameStats, PlayerStats savedStats, bool useAltBack)
		{
			if (useAltBack)
			{
				_altBacking.gameObject.SetActive(true);
			}
			else
			{
				_altBacking.gameObject.SetActive(false);
			}

			// FirstName must be non-empty, since its first character is taken.
			PlayerInfo = playerData.FirstName[0] + ". " + playerData.LastName;			
			InningsPitched = gameStats.GetInningsPitchedAsString();
			Hits = gameStats.GetTotalStat(PlayerStats.eStats.HitsAgainst);
			Runs = gameStats.GetTotalStat(PlayerStats.eStats.RunsAgainst);
			EarnedRuns = gameStats.GetTotalStat(PlayerStats.eStats.EarnedRuns);
			Walks = gameStats.GetTotalStat(PlayerStats.eStats.WalksAgainst);
			StrikeOuts = gameStats.GetTotalStat(PlayerStats.eStats.StrikeOutsThrown);
			HomeRuns = gameStats.GetTotalStat(PlayerStats.eStats.HomeRunsAgainst);

			// A fresh PlayerStats is seeded from savedStats and merged with this game's stats, so
			// the ERA reflects both. With no saved record, ERA comes from this game only.
			if (savedStats != null)
			{
				PlayerStats totals = new PlayerStats();

				totals.InitRecord(savedStats.Id, savedStats.MaxStamina);
				totals.SetPlayerStats(savedStats);
				totals.UpdatePlayerStats(gameStats, PlayerStats.eStatUpdateMode.eBoth);

				ERA = totals.GetERAasString();
			}
			else
			{
				ERA = gameStats.GetERAasString();
			}
		}
	}
}
