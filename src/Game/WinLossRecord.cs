using System;

namespace Game
{
	/// <summary>
	/// Represents a team (home and away) or player record
	/// </summary>
	public class WinLossRecord : IComparable<WinLossRecord>
	{

		#region SerializeToBuffer constants
		private static readonly int kNumWinLossRecordIntParams = 4;
		#endregion SerializeToBuffer constants

		public WinLossRecord()
		{
			Wins = 0;
			Losses = 0;
		}

		/// <summary>
		/// Reads four little-or-host-endian ints in the same order SerializeToBuffer writes them
		/// and advances ptr by 16; data must hold 16 bytes from ptr.
		/// </summary>
		public WinLossRecord(byte[] data, ref int ptr)
		{
			Wins = BitConverter.ToInt32(data, ptr); ptr += 4;
			Losses = BitConverter.ToInt32(data, ptr); ptr += 4;
			HomeWins = BitConverter.ToInt32(data, ptr); ptr += 4;
			HomeLosses = BitConverter.ToInt32(data, ptr); ptr += 4;
		}

		/// <summary>
		/// Get the amount of games that the trailing record is behind the leading record
		/// </summary>
		/// <param name="leadingRecord"></param>
		/// <param name="trailingRecord"></param>
		/// <returns></returns>
		public static float GetGamesBehind(WinLossRecord leadingRecord, WinLossRecord trailingRecord)
		{
			// Half the difference of win-loss margins, e.g. leader 10-5 (+5) and trailer 8-6 (+2)
			// gives 1.5; negative when the trailer is actually ahead.
			return ((leadingRecord.Wins - leadingRecord.Losses) - (trailingRecord.Wins - trailingRecord.Losses)) / 2.0f;
		}

		/// <summary>
		/// Get a team's elimination number in its division
		/// </summary>
		/// <param name="leadingRecord"></param>
		/// <param name="trailingRecord"></param>
		/// <param name="seasonLength"></param>
		/// <returns></returns>
		public static int GetEliminationNumber(WinLossRecord leadingRecord, WinLossRecord trailingRecord, int seasonLength)
		{
			// Example: season 162, trailer with 60 losses and leader with 90 wins gives 13.
			return seasonLength + 1 - trailingRecord.Losses - leadingRecord.Wins;
		}

		/// <summary>
		/// Ties on record favour the user's team, which ranks higher; other ties fall back to
		/// reverse enum order so the result is deterministic.
		/// </summary>
		public static int Compare(System.Collections.Generic.KeyValuePair<eTeam, WinLossRecord> teamRecordPair,
			System.Collections.Generic.KeyValuePair<eTeam, WinLossRecord> otherTeamRecordPair, eTeam userTeam)
		{
			var result = teamRecordPair.Value.CompareTo(otherTeamRecordPair.Value);
			if (result != 0)
			{
				return result;
			}
			else
			{
				if (teamRecordPair.Key == userTeam && otherTeamRecordPair.Key != userTeam)
				{
					return 1;
				}
				else if (teamRecordPair.Key != userTeam && otherTeamRecordPair.Key == userTeam)
				{
					return -1;
				}
				else
				{
					return -teamRecordPair.Key.CompareTo(otherTeamRecordPair.Key);
				}
			}
		}

		public int Wins { get; set; }
		public int Losses { get; set; }
		public int HomeWins { get; set; }
		public int HomeLosses { get; set; }

		/// <summary>
		/// Derived rather than stored, so HomeWins must never exceed Wins or this goes negative.
		/// </summary>
		public int AwayWins					{ get { return Wins - HomeWins; } }
		public int AwayLosses				{ get { return Losses - HomeLosses; } }
		public int GamesPlayed				{ get { return Wins + Losses; } }
		/// <summary>
		/// Note: This property is for long-term, persisted records (i.e., season records); game records (e.g., game logs, etc.) can often fall around win percentage
		/// extremes, so there's no reason to include them here; caller should check GamesPlayed first.
		/// </summary>
		public float WinPercentage			
		{ 
			get 		
			{
				if (GamesPlayed == 0)
				{
					return 0.0f;
				}
				else
				{
					return ((float)(Wins) / (float)(GamesPlayed));

				}
			} 
		}


		/// <summary>
		/// Serialize WinLossRecord into the given 'buffer' at the point pointed by 'ptr'
		/// </summary>
		/// <param name="buffer">The Buffer to be written into</param>
		/// <param name="ptr">Write Buffer pointer.</param>
		public int SerializeToBuffer(ref byte[] buffer, int ptr)
		{
			// Order and 4-byte width must match the byte-array constructor and GetObjectSize.
			Buffer.BlockCopy(BitConverter.GetBytes(Wins), 0, buffer, ptr, 4); ptr += 4;
			Buffer.BlockCopy(BitConverter.GetBytes(Losses), 0, buffer, ptr, 4); ptr += 4;
			Buffer.BlockCopy(BitConverter.GetBytes(HomeWins), 0, buffer, ptr, 4); ptr += 4;
			Buffer.BlockCopy(BitConverter.GetBytes(HomeLosses), 0, buffer, ptr, 4); ptr += 4;

			return ptr;
		}

		/// <summary>
		/// Size needed to serialize the object
		/// </summary>
		/// <returns>Size in bytes</returns>
		public static int GetObjectSize()
		{
			int size = 0;

			// Four ints of four bytes each gives 16; keep kNumWinLossRecordIntParams in step with
			// the fields written.
			size = kNumWinLossRecordIntParams * 4;

			return size;
		}

		#region IComparable<WinLossRecord> members

		/// <summary>
		/// Compares the one record to another, switching to wins and then losses to break ties
		/// </summary>
		/// <param name="otherRecord"></param>
		/// <returns></returns>
		public int CompareTo(WinLossRecord otherRecord)
		{
			// Float comparison of percentages; 0-0 and 0-3 both give 0, so ties fall through to
			// wins and then fewer losses.
			var winPercentCompare = WinPercentage.CompareTo(otherRecord.WinPercentage);

			if (winPercentCompare != 0)
			{
				return winPercentCompare;
			}

			var winsCompare = Wins.CompareTo(otherRecord.Wins);

			// if there's not a tie, the higher the wins (and thus the same win pct), the higher the record here
			if (winsCompare != 0)
			{
				return winsCompare;
			}

			// if both two other match (most likely cause both are 0), then we take into account the losses, so having more losses means it's a lower record
			return -Losses.CompareTo(otherRecord.Losses);
		}

		/// <summary>
		/// Compares the one record to another by games relative to the leader (caller must pass in the leading team in the division, not just
		/// any team that is ahead of the (this) record they pass in)
		/// </summary>
		/// <param name="otherRecord"></param>
		/// <param name="leaderRecord">The top team in the division</param>
		/// <returns></returns>
		public int CompareTo(WinLossRecord otherRecord, WinLossRecord leaderRecord)
		{
			// The leader is passed as the trailing argument, so a team further behind gets a
			// smaller, more negative value and therefore compares lower.
			var thisGamesBehind = WinLossRecord.GetGamesBehind(this, leaderRecord);
			var otherGamesBehind = WinLossRecord.GetGamesBehind(otherRecord, leaderRecord);

			return thisGamesBehind.CompareTo(otherGamesBehind);
		}

		#endregion IComparable<WinLossRecord> members
	}

}
