/*
 * Fills one row of the post-game batting box score from a player's record for the game. SetData
 * toggles the alternating row backing, indents pinch hitters, and writes the counting stats
 * through write-only properties that turn each value into label text. It then chooses how the
 * batting average is computed. The properties only set labels, so the serialized label fields must
 * be assigned in the Inspector before SetData runs.
 */
using UnityEngine;

namespace Game
{
	public class PostGameBattingStatsRow : MonoBehaviour
	{
		[SerializeField]
		private UISprite _altBacking = null;

		[SerializeField]
		private UILabel _playerPositionLabel = null;

		[SerializeField]
		private UILabel _playerInfoLabel = null;

		[SerializeField]
		private UILabel _atBatsLabel = null;

		[SerializeField]
		private UILabel _runsLabel = null;

		[SerializeField]
		private UILabel _hitsLabel = null;

		[SerializeField]
		private UILabel _doublesLabel = null;

		[SerializeField]
		private UILabel _triplesLabel = null;

		[SerializeField]
		private UILabel _homeRunsLabel = null;

		[SerializeField]
		private UILabel _rbiLabel = null;		//Runs Batted In

		[SerializeField]
		private UILabel _walksLabel = null;

		[SerializeField]
		private UILabel _strikeOutsLabel = null;

		[SerializeField]
		private UILabel _stolenBasesLabel = null;

		[SerializeField]
		private UILabel _avgLabel = null;

		/// <summary>
		/// Horizontal offset, in the labels' local units, applied to pinch-hitter rows; the info
		/// label also loses this much width.
		/// </summary>
		[SerializeField]
		private int _pinchHitterIndentSize;


		public string PlayerPosition
		{
			set { _playerPositionLabel.text = value; }
		}

		public string PlayerInfo
		{
			set { _playerInfoLabel.text = value; }
		}

		public int AtBats
		{
			set { _atBatsLabel.text = value.ToString(); }
		}

		public int Runs
		{
			set { _runsLabel.text = value.ToString(); }
		}

		public int Hits
		{
			set { _hitsLabel.text = value.ToString(); }
		}

		public int Doubles
		{
			set { _doublesLabel.text = value.ToString(); }
		}
		
		public int Triples
		{
			set { _triplesLabel.text = value.ToString(); }
		}

		public int HomeRuns
		{
			set { _homeRunsLabel.text = value.ToString(); }
		}

		public int RBIs
		{
			set { _rbiLabel.text = value.ToString(); }
		}

		public int Walks
		{
			set { _walksLabel.text = value.ToString(); }
		}

		public int StrikeOuts
		{
			set { _strikeOutsLabel.text = value.ToString(); }
		}

		public int StolenBases
		{
			set { _stolenBasesLabel.text = value.ToString(); }
		}

		public string Average
		{
			set { _avgLabel.text = value; }
		}



		public void SetData(PlayerData playerData, string position, PlayerStats gameStats, PlayerStats savedStats, bool useAltBack)
		{
			if (useAltBack)
			{
				_altBacking.gameObject.SetActive(true);
			}
			else
			{
				_altBacking.gameObject.SetActive(false);
			}

			// Only the exact string "PH" is indented. The shift adds to the labels' current local
			// positions and width rather than setting fixed values.
			if (position == "PH")
            {
				_playerPositionLabel.transform.localPosition += new Vector3(_pinchHitterIndentSize, 0, 0);
				_playerInfoLabel.transform.localPosition += new Vector3(_pinchHitterIndentSize, 0, 0);
				_playerInfoLabel.width -= _pinchHitterIndentSize;
			}

			PlayerPosition = position;

			// Shows an initial and the last name, e.g. "J. Smith", so FirstName must have at least
			// one character.
			PlayerInfo = playerData.FirstName[0] + ". " + playerData.LastName;

			int atBats = gameStats.GetTotalStat(PlayerStats.eStats.AtBats);
			int totalHits = gameStats.GetTotalStat(PlayerStats.eStats.Hits);

			AtBats = atBats;
			Runs = gameStats.GetTotalStat(PlayerStats.eStats.Runs);
			Hits = totalHits;
			Doubles = gameStats.GetTotalStat(PlayerStats.eStats.Doubles);
			Triples = gameStats.GetTotalStat(PlayerStats.eStats.Triples);
			HomeRuns = gameStats.GetTotalStat(PlayerStats.eStats.HomeRuns);
			RBIs = gameStats.GetTotalStat(PlayerStats.eStats.RunsBattedIn);
			Walks = gameStats.GetTotalStat(PlayerStats.eStats.Walks);
			StrikeOuts = gameStats.GetTotalStat(PlayerStats.eStats.StrikeOuts);
			StolenBases = gameStats.GetTotalStat(PlayerStats.eStats.StolenBases);

			// With a saved record the average is to date: a fresh PlayerStats is seeded from
			// savedStats and this game's stats are added before GetAVGasString formats it.
			if (savedStats != null)
			{
				PlayerStats totals = new PlayerStats();

				totals.InitRecord(savedStats.Id, savedStats.MaxStamina);
				totals.SetPlayerStats(savedStats);
				totals.UpdatePlayerStats(gameStats, PlayerStats.eStatUpdateMode.eBoth);

				Average = totals.GetAVGasString();
			}
			else if (atBats == 0)
			{
				// Without this branch the float division would give NaN for a player with no
				// at-bats.
				Average = ".000";
			}
			else
			{
				// Game-only average. For example, 3 hits in 4 at-bats gives 0.75, shown as ".750";
				// the "#" drops a leading zero but keeps whole digits, so 1.0 shows as "1.000".
				float average = (float)totalHits / (float)atBats;
				Average = average.ToString("#.000");
			}
		}
	}
}
