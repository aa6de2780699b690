using System;

namespace Game
{
	/// <summary>
	/// One row of the full substitutions screen (lineup, bench, bullpen or mound): the player,
	/// the slot he holds, his stats formatted for display and how the row is drawn.
	/// </summary>
	public class FullSubstitutionsData : IComparable<FullSubstitutionsData>
	{
		public int PlayerId { get; set; }
		public string PlayerName { get; set; }
		public string PlayerFirstName { get; set; }
		public string PlayerLastName { get; set; }

		/// <summary>
		/// The position the player holds in this row.
		/// </summary>
		public eRBITeamPosition Position { get; set; }
		public PositionHistoryData PositionHistory { get; set; }
		public eHandedness Handedness { get; set; }
		public eHandedness ThrowSide { get; set; }

		public int LineupNumber { get; set; }
		public bool DisplayLineupNumber { get; set; }

		/// <summary>
		/// Rotation slot of a starting pitcher: 1 to RBITeam.kPitchersInRotation for starters,
		/// RBITeam.kCloserPitcherRotationPosition for the closer, anything else for relievers.
		/// </summary>
		public int PitcherRotation { get; set; }

		/// <summary>
		/// The base the player stands on when his team bats; ke_None otherwise.
		/// </summary>
		public eBaseType CurrentBase { get; set; }

		/// <summary>
		/// A disabled row (player already taken out of the game) is greyed and cannot be picked.
		/// </summary>
		public bool Enabled { get; set; }
		public bool DisplayPitcherStats { get; set; }

		/// <summary>
		/// A position player batting in the pitcher's slot.
		/// </summary>
		public bool IsPinchHitter { get; set; }

		// Batting
		public int GamesPlayed { get; set; }
		public int AtBats { get; set; }
		public string Average { get; set; }
		public int HomeRuns { get; set; }
		public int RunsBattedIn { get; set; }
		public int StolenBases { get; set; }

		// Pitching
		public int GamesPlayedPitcher { get; set; }
		public string InningsPitched { get; set; }
		public float InningsPitchedCurrentYear { get; set; }
		public string EarnedRunAverage { get; set; }
		public int StrikeOuts { get; set; }
		public string WalksHitsInningsPitched { get; set; }
		public float StaminaMin { get; set; }
		public float StaminaMax { get; set; }

		/// <summary>
		/// True when the player's position history says he has never played the position he
		/// holds in this row.
		/// </summary>
		public bool IsOutOfPosition
		{
			get { return PositionHistory != null && PositionHistory.IsOutOfPosition(Position); }
		}

		public FullSubstitutionsData()
		{
			CurrentBase = eBaseType.ke_None;
		}

		/// <summary>
		/// Copies every value of the other row into this one.
		/// </summary>
		public void CloneFullSubstitutionsData(FullSubstitutionsData other)
		{
			PlayerId = other.PlayerId;
			PlayerName = other.PlayerName;
			PlayerFirstName = other.PlayerFirstName;
			PlayerLastName = other.PlayerLastName;
			Position = other.Position;
			PositionHistory = other.PositionHistory;
			Handedness = other.Handedness;
			ThrowSide = other.ThrowSide;
			LineupNumber = other.LineupNumber;
			DisplayLineupNumber = other.DisplayLineupNumber;
			PitcherRotation = other.PitcherRotation;
			CurrentBase = other.CurrentBase;
			Enabled = other.Enabled;
			DisplayPitcherStats = other.DisplayPitcherStats;
			IsPinchHitter = other.IsPinchHitter;
			GamesPlayed = other.GamesPlayed;
			AtBats = other.AtBats;
			Average = other.Average;
			HomeRuns = other.HomeRuns;
			RunsBattedIn = other.RunsBattedIn;
			StolenBases = other.StolenBases;
			GamesPlayedPitcher = other.GamesPlayedPitcher;
			InningsPitched = other.InningsPitched;
			InningsPitchedCurrentYear = other.InningsPitchedCurrentYear;
			EarnedRunAverage = other.EarnedRunAverage;
			StrikeOuts = other.StrikeOuts;
			WalksHitsInningsPitched = other.WalksHitsInningsPitched;
			StaminaMin = other.StaminaMin;
			StaminaMax = other.StaminaMax;
		}

		/// <summary>
		/// Position label: "SP" for a rotation starter and "RP" for any other pitcher; for anyone
		/// else the position's short name.
		/// </summary>
		public string GetPositionText(bool isPitcher)
		{
			if (isPitcher)
			{
				return (PitcherRotation > 0 && PitcherRotation <= RBITeam.kPitchersInRotation) ? "SP" : "RP";
			}
			return Position.GetPositionShortName();
		}

		/// <summary>
		/// Bullpen order: most innings pitched this year first, then by last and first name.
		/// </summary>
		public int CompareTo(FullSubstitutionsData other)
		{
			if (other == null)
			{
				return -1;
			}
			int result = other.InningsPitchedCurrentYear.CompareTo(InningsPitchedCurrentYear);
			if (result == 0)
			{
				result = string.Compare(PlayerLastName, other.PlayerLastName, StringComparison.Ordinal);
			}
			if (result == 0)
			{
				result = string.Compare(PlayerFirstName, other.PlayerFirstName, StringComparison.Ordinal);
			}
			return result;
		}
	}
}
