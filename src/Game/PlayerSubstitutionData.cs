using System;

namespace Game
{
	/// <summary>
	/// One player of the quick substitution list: the player, his team, whether he can still come
	/// in, and the pitching details the list is ordered by.
	/// </summary>
	public class PlayerSubstitutionData : IComparable<PlayerSubstitutionData>
	{
		public enum ePlayerState
		{
			/// <summary>
			/// On the bench or in the bullpen and free to come in.
			/// </summary>
			Available,
			/// <summary>
			/// Already taken out of the game.
			/// </summary>
			Used,
			/// <summary>
			/// The pitcher now on the mound.
			/// </summary>
			Current,
		}

		/// <summary>
		/// Index of the player in the list the menu was built from.
		/// </summary>
		public int PlayerIndex { get; set; }
		public eTeam CurrentTeam { get; set; }
		public PlayerData Data { get; set; }
		public eRosterType RosterType { get; set; }
		public ePlayerState State { get; set; }

		/// <summary>
		/// True for a batter substitution, false for a pitcher one.
		/// </summary>
		public bool IsBatter { get; set; }

		/// <summary>
		/// Rotation slot of a starting pitcher: 1 to RBITeam.kPitchersInRotation for starters,
		/// RBITeam.kCloserPitcherRotationPosition for the closer.
		/// </summary>
		public int PitcherRotation { get; set; }
		public float InningsPitchedCurrentYear { get; set; }

		/// <summary>
		/// Bullpen order: most innings pitched this year first, then by last and first name.
		/// </summary>
		public int CompareTo(PlayerSubstitutionData other)
		{
			if (other == null)
			{
				return -1;
			}
			int result = other.InningsPitchedCurrentYear.CompareTo(InningsPitchedCurrentYear);
			if (result == 0 && Data != null && other.Data != null)
			{
				result = string.Compare(Data.LastName, other.Data.LastName, StringComparison.Ordinal);
				if (result == 0)
				{
					result = string.Compare(Data.FirstName, other.Data.FirstName, StringComparison.Ordinal);
				}
			}
			return result;
		}
	}
}
