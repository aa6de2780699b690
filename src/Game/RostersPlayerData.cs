using System;

namespace Game
{
	/// <summary>
	/// One row of the roster screens (manage rosters, modify lineup, choose pitcher): the player,
	/// the slot he holds, and his stats already formatted for display.
	/// </summary>
	public class RostersPlayerData : IComparable<RostersPlayerData>
	{
		public int PlayerId { get; set; }
		public string PlayerName { get; set; }
		public string PlayerFirstName { get; set; }
		public string PlayerLastName { get; set; }

		/// <summary>
		/// The position the player holds in this list; NaturalPosition is the one he normally
		/// plays and returns to when benched.
		/// </summary>
		public eRBITeamPosition Position { get; set; }
		public eRBITeamPosition NaturalPosition { get; set; }
		public PositionHistoryData PositionHistory { get; set; }
		public eHandedness Handedness { get; set; }
		public eHandedness ThrowSide { get; set; }

		/// <summary>
		/// Batting order or rotation number shown before the position; 0 or less shows none.
		/// </summary>
		public int LineupNumber { get; set; }

		/// <summary>
		/// Rotation slot of a pitcher: 1 to RBITeam.kPitchersInRotation for starters,
		/// RBITeam.kCloserPitcherRotationPosition for the closer, anything else for relievers.
		/// </summary>
		public int PitcherRotation { get; set; }

		/// <summary>
		/// 1-based place of the player in the roster data he was read from.
		/// </summary>
		public int DataIndex { get; set; }

		/// <summary>
		/// Place of the row across the screen's lists.
		/// </summary>
		public int RosterIndex { get; set; }

		/// <summary>
		/// The pitcher's batting slot (no DH) shows "P" instead of a rotation label.
		/// </summary>
		public bool ShowPForPitcher { get; set; }

		/// <summary>
		/// Shows batting columns even for a pitcher.
		/// </summary>
		public bool ForceBatterDisplay { get; set; }

		/// <summary>
		/// The row has no player (pitcher slot or empty slot): no stats are shown.
		/// </summary>
		public bool EmptyStatsEntry { get; set; }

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

		public RostersPlayerData()
		{
		}

		/// <summary>
		/// Copies every value of the other row.
		/// </summary>
		public RostersPlayerData(RostersPlayerData other)
		{
			PlayerId = other.PlayerId;
			PlayerName = other.PlayerName;
			PlayerFirstName = other.PlayerFirstName;
			PlayerLastName = other.PlayerLastName;
			Position = other.Position;
			NaturalPosition = other.NaturalPosition;
			PositionHistory = other.PositionHistory;
			Handedness = other.Handedness;
			ThrowSide = other.ThrowSide;
			LineupNumber = other.LineupNumber;
			PitcherRotation = other.PitcherRotation;
			DataIndex = other.DataIndex;
			RosterIndex = other.RosterIndex;
			ShowPForPitcher = other.ShowPForPitcher;
			ForceBatterDisplay = other.ForceBatterDisplay;
			EmptyStatsEntry = other.EmptyStatsEntry;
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
		/// Position label: for a pitcher "P" on the pitcher's batting slot, "SP" for a rotation
		/// starter and "RP" otherwise; for anyone else the position's short name.
		/// </summary>
		public string GetPositionText(bool isPitcher)
		{
			if (isPitcher)
			{
				if (ShowPForPitcher)
				{
					return "P";
				}
				return (PitcherRotation > 0 && PitcherRotation <= RBITeam.kPitchersInRotation) ? "SP" : "RP";
			}
			return Position.GetPositionShortName();
		}

		/// <summary>
		/// Bullpen order: most innings pitched this year first, then by last and first name.
		/// </summary>
		public int CompareTo(RostersPlayerData other)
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
