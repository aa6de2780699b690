/*
 * Holds the live state of a baseball game (both teams' lineups, substitutions and stats, the
 * inning and runners, the count, and the pitcher decisions) and packs it into one flat byte array.
 * Each nested type reads itself from a byte array at a shared ref cursor and writes itself with
 * SerializeToBuffer, which returns the advanced cursor. Each also reports a GetObjectSize figure,
 * and the outer GetObjectSize sums these to size the buffer. The layout has no field tags, only a
 * count before each list and a one-byte flag before optional blocks, so reader and writer must
 * visit fields in exactly the same order and widths.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Runtime.Serialization;

namespace Game
{
	[Serializable]
	public class GameInProgress : ISerializable
	{
		bool					_isValidData;
		bool					_isGameOver;

		/// <summary>
		/// Home is written and read before away in both SerializeToBuffer and GameInProgressHelper,
		/// so reordering these calls on only one side would swap the teams on load.
		/// </summary>
		public TeamData				HomeTeamInfo;
		public TeamData				AwayTeamInfo;
		public InningData			InningInfo;
		public AtBatData			AtBatInfo;
		public PitcherResultData	ResultInfo;
		public float				GameDuration;

		/// <summary>
		/// Written as the first byte of the buffer and copied by CopyDataFrom, but
		/// GameInProgress.Clear leaves it unchanged.
		/// </summary>
		public bool IsDataValid
		{
			get { return _isValidData; }
			set { _isValidData = value; }
		}

		/// <summary>
		/// Written as the final byte, after GameDuration; like IsDataValid, Clear does not reset
		/// it.
		/// </summary>
		public bool IsGameOver
		{
			get { return _isGameOver; }
			set { _isGameOver = value; }
		}

		/// <summary>
		/// A runner's id, the base he occupies and the pitcher charged with him, stored as three
		/// ints in that order.
		/// </summary>
		[Serializable]
		public class RunnerOnBase
		{
			public RunnerOnBase(int runnerId, eBaseType onBase, int pitcherId)
			{
				RunnerId	= runnerId;
				Base		= onBase;
				IdOfResponsiblePitcher = pitcherId;
			}

			/// <summary>
			/// Reads the three ints in the order SerializeToBuffer writes them and leaves ptr just
			/// past the last one, ready for the next runner.
			/// </summary>
			public RunnerOnBase(byte[] data, ref int ptr)
			{
				RunnerId				= BitConverter.ToInt32(data, ptr); ptr += Globals.kIntSizeBytes;
				Base					= (eBaseType)BitConverter.ToInt32(data, ptr); ptr += Globals.kIntSizeBytes;
				IdOfResponsiblePitcher	= BitConverter.ToInt32(data, ptr); ptr += Globals.kIntSizeBytes;
			}

			public int RunnerId;
			public eBaseType Base;
			public int IdOfResponsiblePitcher;

			private static readonly int kRunnerOnBaseIntParams = 3;
			
			/// <summary>
			/// Writes at ptr and returns the offset just past the written bytes; every caller in
			/// this file chains that return value into the next write.
			/// </summary>
			public int SerializeToBuffer(ref byte [] buffer, int ptr)
			{
				Buffer.BlockCopy(BitConverter.GetBytes(RunnerId), 0, buffer, ptr, Globals.kIntSizeBytes); ptr += Globals.kIntSizeBytes;
				Buffer.BlockCopy(BitConverter.GetBytes((int)Base), 0, buffer, ptr, Globals.kIntSizeBytes); ptr += Globals.kIntSizeBytes;
				Buffer.BlockCopy(BitConverter.GetBytes(IdOfResponsiblePitcher), 0, buffer, ptr, Globals.kIntSizeBytes); ptr += Globals.kIntSizeBytes;
				return ptr;
			}
			
			/// <summary>
			/// Three int widths, the same amount SerializeToBuffer writes, so this is the exact
			/// size of one runner.
			/// </summary>
			public static int GetObjectSize()
			{
				int result = 0;
				result = (kRunnerOnBaseIntParams * Globals.kIntSizeBytes);
				return result;
			}
		}

		/// <summary>
		/// Run, hit and error totals plus a per-inning run list; the list length is written before
		/// its entries, so the serialized size grows with the number of innings.
		/// </summary>
		[Serializable]
		public class ScoreData
		{
			public int TotalRuns;
			public uint TotalHits;
			public uint TotalErrors;
			public List<int>	InningRuns;

			/// <summary>
			/// The list must exist before Clear runs, because Clear calls InningRuns.Clear() and
			/// would throw on null.
			/// </summary>
			public ScoreData()
			{
				InningRuns = new List<int>();
				Clear();
			}

			/// <summary>
			/// Copies the inning runs element by element into a new list, so the copy's list can
			/// change without touching the source's.
			/// </summary>
			public ScoreData(ScoreData otherScoreData)
			{
				int numScores = otherScoreData.InningRuns.Count;
				InningRuns = new List<int>(numScores);
				for (int i = 0; i < numScores; ++i)
				{
					InningRuns.Add(otherScoreData.InningRuns[i]);
				}

				TotalRuns = otherScoreData.TotalRuns;
				TotalHits = otherScoreData.TotalHits;
				TotalErrors = otherScoreData.TotalErrors;
			}

			/// <summary>
			/// Layout: runs, hits, errors, a count, then that many ints. For example, three innings
			/// scoring 1, 0 and 2 runs take three totals, one count and three entries, seven int
			/// slots in all.
			/// </summary>
			public ScoreData(byte [] data, ref int ptr)
			{
				TotalRuns = BitConverter.ToInt32(data, ptr); ptr += Globals.kIntSizeBytes;
				TotalHits = BitConverter.ToUInt32(data, ptr); ptr += Globals.kIntSizeBytes;
				TotalErrors = BitConverter.ToUInt32(data, ptr); ptr += Globals.kIntSizeBytes;

				int numScores = BitConverter.ToInt32(data, ptr); ptr += Globals.kIntSizeBytes;
				InningRuns = new List<int>();

				for (int i = 0; i < numScores; ++i)
				{
					InningRuns.Add(BitConverter.ToInt32(data, ptr)); ptr += Globals.kIntSizeBytes;
				}
			}

			private static readonly int kNumScoreDataParams = 2;
			
			public int SerializeToBuffer(ref byte [] buffer, int ptr)
			{
				Buffer.BlockCopy(BitConverter.GetBytes(TotalRuns), 0, buffer, ptr, Globals.kIntSizeBytes); ptr += Globals.kIntSizeBytes;
				Buffer.BlockCopy(BitConverter.GetBytes(TotalHits), 0, buffer, ptr, Globals.kIntSizeBytes); ptr += Globals.kIntSizeBytes;
				Buffer.BlockCopy(BitConverter.GetBytes(TotalErrors), 0, buffer, ptr, Globals.kIntSizeBytes); ptr += Globals.kIntSizeBytes;
				int scoreCount = InningRuns.Count;
				Buffer.BlockCopy(BitConverter.GetBytes(scoreCount), 0, buffer, ptr, Globals.kIntSizeBytes); ptr += Globals.kIntSizeBytes;
				for (int i = 0; i < scoreCount; ++i)
				{
					Buffer.BlockCopy(BitConverter.GetBytes(InningRuns[i]), 0, buffer, ptr, Globals.kIntSizeBytes); ptr += Globals.kIntSizeBytes;
				}
				return ptr;
			}
			
			/// <summary>
			/// Evaluates to four int widths (2 × (k + k)) whatever the number of entries in
			/// InningRuns.
			/// </summary>
			public static int GetObjectSize()
			{
				int result = 0;
				result = (kNumScoreDataParams * (Globals.kIntSizeBytes + Globals.kIntSizeBytes));
				return result;
			}

			/// <summary>
			/// Replaces InningRuns with a new empty list rather than clearing the existing one, so
			/// a list object held elsewhere keeps its entries.
			/// </summary>
			public void Initialize()
			{
				InningRuns = new List<int>();
			}

			/// <summary>
			/// Empties the list in place; every constructor creates InningRuns, so it is non-null
			/// here unless a caller has set it to null.
			/// </summary>
			public void Clear()
			{
				InningRuns.Clear();
				TotalRuns = 0;
				TotalHits = 0;
				TotalErrors = 0;
			}
		}

		/// <summary>
		/// A player who has filled a lineup slot, with his batting and fielding results; serialized
		/// as the id followed by the two result blocks, whose formats belong to BattingResults and
		/// FieldingResults.
		/// </summary>
		[Serializable]
		public class UsedBatterInfo
		{
			public UsedBatterInfo()
			{
				BattingStats = new BattingResults();
				FieldingStats = new FieldingResults();
			}

			/// <summary>
			/// Each nested constructor advances the same ptr, so the id must be read first and the
			/// two result blocks in this order.
			/// </summary>
			public UsedBatterInfo(byte[] data, ref int ptr)
			{
				Id = BitConverter.ToInt32(data, ptr); ptr += Globals.kIntSizeBytes;
				BattingStats = new BattingResults(data, ref ptr);
				FieldingStats = new FieldingResults(data, ref ptr);
			}

			public int Id;
			public BattingResults BattingStats;
			public FieldingResults FieldingStats;

			public int SerializeToBuffer(ref byte [] buffer, int ptr)
			{
				Buffer.BlockCopy(BitConverter.GetBytes(Id), 0, buffer, ptr, Globals.kIntSizeBytes); ptr += Globals.kIntSizeBytes;
				ptr = BattingStats.SerializeToBuffer(ref buffer, ptr);
				ptr = FieldingStats.SerializeToBuffer(ref buffer, ptr);
				return ptr;
			}
			
			/// <summary>
			/// Id width plus the two result-block sizes, matching the write order of
			/// SerializeToBuffer.
			/// </summary>
			public static int GetObjectSize()
			{
				int result = 0;
				result = BattingResults.GetObjectSize() + FieldingResults.GetObjectSize() + Globals.kIntSizeBytes;
				return result;
			}
		}

		/// <summary>
		/// A pitcher who has appeared in the game, with pitching and fielding results; SavedStamina
		/// is the last value written for each record.
		/// </summary>
		[Serializable]
		public class UsedPitcherInfo
		{
			public UsedPitcherInfo()
			{
				PitchingStats = new PitchingResults();
				FieldingStats = new FieldingResults();
			}

			public UsedPitcherInfo(byte[] data, ref int ptr)
			{
				Id = BitConverter.ToInt32(data, ptr); ptr += Globals.kIntSizeBytes;
				PitchingStats = new PitchingResults(data, ref ptr);
				FieldingStats = new FieldingResults(data, ref ptr);
				// The stamina float is read at the int width, the same width SerializeToBuffer
				// uses when writing it, so the two stay aligned.
				SavedStamina= BitConverter.ToSingle(data, ptr); ptr += Globals.kIntSizeBytes;
			}

			public int Id;
			public PitchingResults PitchingStats;
			public FieldingResults FieldingStats;
			public float SavedStamina;

			public int SerializeToBuffer(ref byte [] buffer, int ptr)
			{
				Buffer.BlockCopy(BitConverter.GetBytes(Id), 0, buffer, ptr, Globals.kIntSizeBytes); ptr += Globals.kIntSizeBytes;
				ptr = PitchingStats.SerializeToBuffer(ref buffer, ptr);
				ptr = FieldingStats.SerializeToBuffer(ref buffer, ptr);
				Buffer.BlockCopy(BitConverter.GetBytes(SavedStamina), 0, buffer, ptr, Globals.kIntSizeBytes); ptr += Globals.kIntSizeBytes;
				return ptr;
			}
			
			public static int GetObjectSize()
			{
				int result = 0;
				result = BattingResults.GetObjectSize() + FieldingResults.GetObjectSize() + Globals.kIntSizeBytes + Globals.kIntSizeBytes;
				return result;
			}
		}

		/// <summary>
		/// One side's game state: team id, current batter and pitcher indexes, scores, per-player
		/// stats, the fixed-length batting lineup, the players used in each lineup slot, and the
		/// bench, used-pitcher and bullpen lists.
		/// </summary>
		[Serializable]
		public class TeamData
		{
			/// <summary>
			/// Every lineup slot gets a placeholder entry (-1, -1, eRBITeamPosition.Count) and its
			/// own empty used-batter list, so SerializeToBuffer can walk all kDefaultMaxLineupSize
			/// slots. TeamScoreData and PlayerStats stay null here, and SerializeToBuffer records
			/// that with its presence flags.
			/// </summary>
			public TeamData()
			{
				BattingLineup		= new RBITeam.LineupEntry[SimulationProcessor.kDefaultMaxLineupSize];
				
				for (int i = 0; i < SimulationProcessor.kDefaultMaxLineupSize; ++i)
				{
					BattingLineup[i] = new RBITeam.LineupEntry(-1, -1, eRBITeamPosition.Count);
				}
				
				Bench				= new List<int>();

				UsedBatters			= new List<UsedBatterInfo>[SimulationProcessor.kDefaultMaxLineupSize];
				for (int i = 0; i < SimulationProcessor.kDefaultMaxLineupSize; ++i)
				{
					UsedBatters[i] = new List<UsedBatterInfo>();
				}

				UsedPitchers		= new List<UsedPitcherInfo>();
				Bullpen				= new List<int>();

				Uniform				= eUniform.None;
			}

			/// <summary>
			/// Reads what SerializeToBuffer writes: three ints, one flag byte, an optional
			/// ScoreData and an optional TeamPlayerStats each behind its own flag byte, handedness
			/// and uniform, three ints per lineup slot, then a count and records per slot, and
			/// finally counted lists of bench ids, used pitchers and bullpen ids.
			/// </summary>
			public TeamData(byte[] data, ref int ptr)
			{
				Team			= (eTeam)BitConverter.ToInt32(data, ptr); ptr += Globals.kIntSizeBytes;
				BatterIndex		= BitConverter.ToInt32(data, ptr); ptr += Globals.kIntSizeBytes;
				PitcherIndex	= BitConverter.ToInt32(data, ptr); ptr += Globals.kIntSizeBytes;
				PitcherFacedOneBatter = BitConverter.ToBoolean(data, ptr); ptr += 1;

				bool hasScoreData = BitConverter.ToBoolean(data, ptr); ptr += 1;
				// When the flag is false an empty ScoreData is built, so after loading
				// TeamScoreData is non-null even if it was null when written.
				if (hasScoreData)
				{
					TeamScoreData	= new ScoreData(data, ref ptr);
				}
				else
				{
					TeamScoreData = new ScoreData();
				}

				bool hasPlayerStats = BitConverter.ToBoolean(data, ptr); ptr += 1;
				if (hasPlayerStats)
				{
					PlayerStats		= new TeamPlayerStats(data, ref ptr);
				}
				else
				{
					// Likewise, a missing stats block becomes an empty TeamPlayerStats sized by
					// the global default player count.
					PlayerStats = new TeamPlayerStats(GlobalData.kDefaultMaxPlayersPerTeam);
				}

				PitcherHandedness	= (eHandedness)BitConverter.ToInt32(data, ptr); ptr += Globals.kIntSizeBytes;
				Uniform				= (eUniform)BitConverter.ToInt32(data, ptr); ptr += Globals.kIntSizeBytes;

				BattingLineup		= new RBITeam.LineupEntry[SimulationProcessor.kDefaultMaxLineupSize];
				
				// The lineup length is not stored; reader and writer both assume
				// kDefaultMaxLineupSize slots, so a buffer written with another value of that
				// constant would be misread.
				for (int i = 0; i < SimulationProcessor.kDefaultMaxLineupSize; ++i)
				{
					int playerId = BitConverter.ToInt32(data, ptr); ptr += Globals.kIntSizeBytes;
					int rbiPos = BitConverter.ToInt32(data, ptr); ptr += Globals.kIntSizeBytes;
					eRBITeamPosition teamPos = (eRBITeamPosition)BitConverter.ToInt32(data, ptr); ptr += Globals.kIntSizeBytes;
					BattingLineup[i] = new RBITeam.LineupEntry(playerId,rbiPos,teamPos);
				}
				
				int teamLength = 0;
				UsedBatters			= new List<UsedBatterInfo>[SimulationProcessor.kDefaultMaxLineupSize];

				// Each slot's records are preceded by their own count; for example, counts 1 and 2
				// in the first two slots give one record, then the second count, then two records.
				for (int i = 0; i < SimulationProcessor.kDefaultMaxLineupSize; ++i)
				{
					int batterInfoLength = BitConverter.ToInt32(data, ptr); ptr += Globals.kIntSizeBytes;
					UsedBatters[i] = new List<UsedBatterInfo>();

					for (int j = 0; j < batterInfoLength; ++j)
					{
						UsedBatters[i].Add(new UsedBatterInfo(data, ref ptr));
					}
				}

				teamLength = BitConverter.ToInt32(data, ptr); ptr += Globals.kIntSizeBytes;
				Bench = new List<int>();

				for (int i = 0; i < teamLength; ++i)
				{
					Bench.Add(BitConverter.ToInt32(data, ptr)); ptr += Globals.kIntSizeBytes;
				}

				teamLength = BitConverter.ToInt32(data, ptr); ptr += Globals.kIntSizeBytes;
				UsedPitchers = new List<UsedPitcherInfo>();

				for (int i = 0; i < teamLength; ++i)
				{
					UsedPitchers.Add(new UsedPitcherInfo(data, ref ptr));
				}

				teamLength = BitConverter.ToInt32(data, ptr); ptr += Globals.kIntSizeBytes;
				Bullpen = new List<int>();

				for (int i = 0; i < teamLength; ++i)
				{
					Bullpen.Add(BitConverter.ToInt32(data, ptr)); ptr += Globals.kIntSizeBytes;
				}
			}

			public eTeam							Team;
			public int								BatterIndex;
			public int								PitcherIndex;
			public bool								PitcherFacedOneBatter;
			public ScoreData						TeamScoreData;
			public TeamPlayerStats					PlayerStats;
			public RBITeam.LineupEntry[]			BattingLineup;
			public List<UsedBatterInfo>[]			UsedBatters;
			public List<int>						Bench;
			public List<UsedPitcherInfo>			UsedPitchers;
			public List<int>						Bullpen;
			public eHandedness						PitcherHandedness;
			public eUniform							Uniform;

			/// <summary>
			/// These constants are used only by GetObjectSize, as fixed allowances rather than
			/// counts taken from the data.
			/// </summary>
			private static readonly int kNumTeamDataIntParams = 8;
			private static readonly int kNumMaxPitcherInfoData = 50;
			private static readonly int kNumTeamDataHasDataParams = 2;
			private static readonly int kNumMaxBatterInfoData = 20;
			
			/// <summary>
			/// Writes fields in exactly the order the byte-array constructor reads them. A null
			/// TeamScoreData or PlayerStats becomes a false flag byte with no block after it, which
			/// is why the reader checks each flag before parsing.
			/// </summary>
			public int SerializeToBuffer(ref byte [] buffer, int ptr)
			{
				Buffer.BlockCopy(BitConverter.GetBytes((int)Team), 0, buffer, ptr, Globals.kIntSizeBytes); ptr += Globals.kIntSizeBytes;
				Buffer.BlockCopy(BitConverter.GetBytes(BatterIndex), 0, buffer, ptr, Globals.kIntSizeBytes); ptr += Globals.kIntSizeBytes;
				Buffer.BlockCopy(BitConverter.GetBytes(PitcherIndex), 0, buffer, ptr, Globals.kIntSizeBytes); ptr += Globals.kIntSizeBytes;
				Buffer.BlockCopy(BitConverter.GetBytes(PitcherFacedOneBatter), 0, buffer, ptr, 1); ptr += 1;

				bool hasScoreData = TeamScoreData != null;
				Buffer.BlockCopy(BitConverter.GetBytes(hasScoreData), 0, buffer, ptr, 1); ptr += 1;
				if (hasScoreData)
				{
					ptr = TeamScoreData.SerializeToBuffer( ref buffer, ptr);
				}
				
				bool hasPlayerStats = PlayerStats != null;
				Buffer.BlockCopy(BitConverter.GetBytes(hasPlayerStats), 0, buffer, ptr, 1); ptr += 1;
				if (hasPlayerStats)
				{
					ptr = PlayerStats.SerializeToBuffer( ref buffer, ptr);
				}

				Buffer.BlockCopy(BitConverter.GetBytes((int)PitcherHandedness), 0, buffer, ptr, Globals.kIntSizeBytes); ptr += Globals.kIntSizeBytes;
				Buffer.BlockCopy(BitConverter.GetBytes((int)Uniform), 0, buffer, ptr, Globals.kIntSizeBytes); ptr += Globals.kIntSizeBytes;

				// Per slot, PlayerId, LineupPosition and RbiPosition are written; the reader
				// passes these three ints to the LineupEntry constructor in the same order.
				for (int i = 0; i < SimulationProcessor.kDefaultMaxLineupSize; ++i)
				{
					Buffer.BlockCopy(BitConverter.GetBytes(BattingLineup[i].PlayerId), 0, buffer, ptr, Globals.kIntSizeBytes); ptr += Globals.kIntSizeBytes;
					Buffer.BlockCopy(BitConverter.GetBytes(BattingLineup[i].LineupPosition), 0, buffer, ptr, Globals.kIntSizeBytes); ptr += Globals.kIntSizeBytes;
					Buffer.BlockCopy(BitConverter.GetBytes((int)BattingLineup[i].RbiPosition), 0, buffer, ptr, Globals.kIntSizeBytes); ptr += Globals.kIntSizeBytes;
				}

				// Every slot writes its count, even zero, so the reader finds one count per slot.
				for (int i = 0; i < SimulationProcessor.kDefaultMaxLineupSize; ++i)
				{
					Buffer.BlockCopy(BitConverter.GetBytes(UsedBatters[i].Count), 0, buffer, ptr, Globals.kIntSizeBytes); ptr += Globals.kIntSizeBytes;

					for (int j = 0; j < UsedBatters[i].Count; ++j)
					{
						ptr = UsedBatters[i][j].SerializeToBuffer( ref buffer, ptr);
					}
				}

				Buffer.BlockCopy(BitConverter.GetBytes(Bench.Count), 0, buffer, ptr, Globals.kIntSizeBytes); ptr += Globals.kIntSizeBytes;

				for (int i = 0; i < Bench.Count; ++i)
				{
					Buffer.BlockCopy(BitConverter.GetBytes(Bench[i]), 0, buffer, ptr, Globals.kIntSizeBytes); ptr += Globals.kIntSizeBytes;
				}

				Buffer.BlockCopy(BitConverter.GetBytes(UsedPitchers.Count), 0, buffer, ptr, Globals.kIntSizeBytes); ptr += Globals.kIntSizeBytes;

				for (int i = 0; i < UsedPitchers.Count; ++i)
				{
					ptr = UsedPitchers[i].SerializeToBuffer( ref buffer, ptr);
				}

				Buffer.BlockCopy(BitConverter.GetBytes(Bullpen.Count), 0, buffer, ptr, Globals.kIntSizeBytes); ptr += Globals.kIntSizeBytes;

				for (int i = 0; i < Bullpen.Count; ++i)
				{
					Buffer.BlockCopy(BitConverter.GetBytes(Bullpen[i]), 0, buffer, ptr, Globals.kIntSizeBytes); ptr += Globals.kIntSizeBytes;
				}

				return ptr;
			}
			
			/// <summary>
			/// Computes the space reserved for one team instead of measuring this instance: eight
			/// int slots, one byte, one ScoreData and one TeamPlayerStats size, three ints per
			/// lineup slot, a count plus room for 20 used batters per slot, room for 50 pitchers
			/// with two extra int slots each, and two flag bytes. The figure does not depend on how
			/// many entries the lists currently hold.
			/// </summary>
			public static int GetObjectSize()
			{
				int result = 0;
				result = (
					kNumTeamDataIntParams * Globals.kIntSizeBytes + 
					1 + 
					ScoreData.GetObjectSize() +
					TeamPlayerStats.GetObjectSize() +
					((Globals.kIntSizeBytes + Globals.kIntSizeBytes + Globals.kIntSizeBytes) * SimulationProcessor.kDefaultMaxLineupSize) +
					((Globals.kIntSizeBytes + (kNumMaxBatterInfoData * UsedBatterInfo.GetObjectSize())) * SimulationProcessor.kDefaultMaxLineupSize) +
					(kNumMaxPitcherInfoData * (Globals.kIntSizeBytes + Globals.kIntSizeBytes + UsedPitcherInfo.GetObjectSize())) +
					(kNumTeamDataHasDataParams * 1));
				return result;
			}

			/// <summary>
			/// Prepares a team for a new game: new score data, stats seeded from the roster that
			/// SimulationDataManager returns for this team and roster type against the given
			/// opposing pitcher handedness, placeholder lineup slots, and empty bench, used-pitcher
			/// and bullpen lists.
			/// </summary>
			public void Initialize(eTeam team, eRosterType rosterType, int rosterSize, eHandedness opposingPitcherHandedness, bool usingDH, int maxPlayersPerTeam)
			{
				Team = team;
				TeamScoreData = new ScoreData();
				TeamScoreData.Initialize();
				PlayerStats		= new TeamPlayerStats(maxPlayersPerTeam);
				RBITeam thisTeamInfo = ManagerSingleton<SimulationDataManager>.Instance.GetRBITeam(team, rosterType);
				RBITeam.RosterData thisTeamLineup = thisTeamInfo.GetRosterData(true, opposingPitcherHandedness, rosterSize);
				PlayerStats.InitLineupStats(team, thisTeamLineup, rosterType, true);

				BattingLineup		= new RBITeam.LineupEntry[SimulationProcessor.kDefaultMaxLineupSize];
				UsedBatters			= new List<UsedBatterInfo>[SimulationProcessor.kDefaultMaxLineupSize];

				for (int i = 0; i < SimulationProcessor.kDefaultMaxLineupSize; ++i)
				{
					UsedBatters[i] = new List<UsedBatterInfo>();
					BattingLineup[i] = new RBITeam.LineupEntry(-1, -1, eRBITeamPosition.Count);
				}
				
				Bench				= new List<int>();
				UsedPitchers		= new List<UsedPitcherInfo>();
				Bullpen				= new List<int>();
			}

			/// <summary>
			/// Resets ids, indexes and lists in place, checking each reference for null. Afterwards
			/// every BattingLineup entry is null, so the lineup must be refilled (as CopyDataFrom
			/// does) before SerializeToBuffer reads the entries' fields. PitcherHandedness and
			/// PlayerStats are left untouched.
			/// </summary>
			public void Clear()
			{
				Team = eTeam.None;
				BatterIndex = 0;
				PitcherIndex = 0;
				PitcherFacedOneBatter = false;
				Uniform = eUniform.None;
				if (TeamScoreData != null) {
					TeamScoreData.Clear();
				}
				for (int i = 0; i < SimulationProcessor.kDefaultMaxLineupSize; ++i)
				{
					if (BattingLineup != null)
						BattingLineup[i] = null;
					if (UsedBatters != null) {
						// Each UsedBatters[i] is expected to be non-null whenever the array
						// exists, since every constructor and Initialize fill all slots.
						UsedBatters[i].Clear();
					}
				}
				if (Bench != null) {
					Bench.Clear();
				}
				if (UsedPitchers != null) {
					UsedPitchers.Clear();
				}
				if (Bullpen != null) {
					Bullpen.Clear();
				}
			}

			/// <summary>
			/// Empties this team and copies the other team into it. Score data and player stats are
			/// deep-copied through their copy constructors, but lineup entries and UsedBatterInfo
			/// and UsedPitcherInfo objects are shared by reference with the source, so later
			/// changes to one of those objects show in both teams. This instance's lineup array and
			/// lists must be non-null because the loops write into them. The ref parameter is only
			/// read.
			/// </summary>
			public void CopyDataFrom(ref TeamData other)
			{
				// Clear empties the lists first so the appends below do not add to stale entries.
				Clear();

				Team = other.Team;
				BatterIndex = other.BatterIndex;
				PitcherIndex = other.PitcherIndex;
				PitcherFacedOneBatter = other.PitcherFacedOneBatter;
				PitcherHandedness = other.PitcherHandedness;
				if (other.TeamScoreData != null)
				{
					TeamScoreData = new ScoreData(other.TeamScoreData);
				}
				else
				{
					TeamScoreData	= new ScoreData();
				}
				
				if (other.PlayerStats != null)
				{
					PlayerStats		= new TeamPlayerStats(other.PlayerStats);
				}
				else
				{
					PlayerStats = new TeamPlayerStats(GlobalData.kDefaultMaxPlayersPerTeam);
				}
				Uniform = other.Uniform;
				
				for (int i = 0; i < SimulationProcessor.kDefaultMaxLineupSize; ++i)
				{
					BattingLineup[i] = other.BattingLineup[i];

					for (int j = 0; j < other.UsedBatters[i].Count; ++j)
					{
						UsedBatters[i].Add(other.UsedBatters[i][j]);
					}
				}
				
				for (int i = 0; i < other.Bench.Count; ++i)
				{
					Bench.Add(other.Bench[i]);
				}
				
				for (int i = 0; i < other.UsedPitchers.Count; ++i)
				{
					UsedPitchers.Add(other.UsedPitchers[i]);
				}

				for (int i = 0; i < other.Bullpen.Count; ++i)
				{
					Bullpen.Add(other.Bullpen[i]);
				}
			}
		}

		/// <summary>
		/// Outs, the inning number (shown one higher by GetGameInfoString), the half being played,
		/// and the runners on base.
		/// </summary>
		[Serializable]
		public class InningData
		{
			/// <summary>
			/// The runner list is created before Clear because Clear empties it in place.
			/// </summary>
			public InningData()
			{
				RunnersOnBase = new List<RunnerOnBase>();
				Clear();
			}

			/// <summary>
			/// Layout: outs, inning, side, then a runner count and that many three-int RunnerOnBase
			/// records.
			/// </summary>
			public InningData(byte[] data, ref int ptr)
			{
				Outs			= BitConverter.ToInt32(data, ptr); ptr += Globals.kIntSizeBytes;
				CurrentInning	= BitConverter.ToUInt32(data, ptr); ptr += Globals.kIntSizeBytes;
				CurrentInningSide = (InningSide)BitConverter.ToInt32(data, ptr); ptr += Globals.kIntSizeBytes;

				int runnerLength  = BitConverter.ToInt32(data, ptr); ptr += Globals.kIntSizeBytes;
				RunnersOnBase = new List<RunnerOnBase>();

				for (int i = 0; i < runnerLength; ++i)
				{
					RunnersOnBase.Add(new RunnerOnBase(data, ref ptr));
				}
			}

			private static readonly int kNumRunnersOnBase = 4;
			private static readonly int kInningDataNumIntParams = 3;
			
			public int SerializeToBuffer(ref byte [] buffer, int ptr)
			{
				Buffer.BlockCopy(BitConverter.GetBytes(Outs), 0, buffer, ptr, Globals.kIntSizeBytes); ptr += Globals.kIntSizeBytes;
				Buffer.BlockCopy(BitConverter.GetBytes(CurrentInning), 0, buffer, ptr, Globals.kIntSizeBytes); ptr += Globals.kIntSizeBytes;
				Buffer.BlockCopy(BitConverter.GetBytes((int)CurrentInningSide), 0, buffer, ptr, Globals.kIntSizeBytes); ptr += Globals.kIntSizeBytes;
				int runnerCount = RunnersOnBase.Count;
				Buffer.BlockCopy(BitConverter.GetBytes(runnerCount), 0, buffer, ptr, Globals.kIntSizeBytes); ptr += Globals.kIntSizeBytes;
				for (int i = 0; i < runnerCount; ++i)
				{
					ptr = RunnersOnBase[i].SerializeToBuffer( ref buffer, ptr);
				}
				return ptr;
			}

			/// <summary>
			/// Reserves room for four runners whatever the current count; with a four-byte int
			/// width this is 12 + 4 + 4 × 12 = 64 bytes.
			/// </summary>
			public static int GetObjectSize()
			{
				int result = 0;
				result = (kInningDataNumIntParams*Globals.kIntSizeBytes + Globals.kIntSizeBytes + kNumRunnersOnBase*RunnerOnBase.GetObjectSize());
				return result;
			}

			/// <summary>
			/// Swaps in a new empty list instead of clearing the current one.
			/// </summary>
			public void Initialize()
			{
				RunnersOnBase	= new List<RunnerOnBase>();
			}

			public void Clear()
			{
				Outs = 0;
				CurrentInning = 0;
				CurrentInningSide = InningSide.None;
				RunnersOnBase.Clear();
			}

			public int Outs;
			public uint CurrentInning;
			public InningSide CurrentInningSide;
			public List<RunnerOnBase> RunnersOnBase;
		}

		/// <summary>
		/// The current count: strikes, balls and pitches thrown, each a uint stored in one
		/// int-width slot.
		/// </summary>
		[Serializable]
		public class AtBatData
		{
			public AtBatData()
			{
				Clear();
			}

			public AtBatData(byte[] data, ref int ptr)
			{
				AtBatStrikes		= BitConverter.ToUInt32(data, ptr); ptr += Globals.kIntSizeBytes;;
				AtBatBalls			= BitConverter.ToUInt32(data, ptr); ptr += Globals.kIntSizeBytes;
				AtBatPitchCount		= BitConverter.ToUInt32(data, ptr); ptr += Globals.kIntSizeBytes;
			}

			public uint	AtBatStrikes;
			public uint	AtBatBalls;
			public uint	AtBatPitchCount;

			private static readonly int kNumAtBatIntParams = 3;
			
			public int SerializeToBuffer(ref byte [] buffer, int ptr)
			{
				Buffer.BlockCopy(BitConverter.GetBytes(AtBatStrikes), 0, buffer, ptr, Globals.kIntSizeBytes); ptr += Globals.kIntSizeBytes;
				Buffer.BlockCopy(BitConverter.GetBytes(AtBatBalls), 0, buffer, ptr, Globals.kIntSizeBytes); ptr += Globals.kIntSizeBytes;
				Buffer.BlockCopy(BitConverter.GetBytes(AtBatPitchCount), 0, buffer, ptr, Globals.kIntSizeBytes); ptr += Globals.kIntSizeBytes;
				return ptr;
			}
			
			public static int GetObjectSize()
			{
				int result = 0;
				result = (kNumAtBatIntParams * sizeof(int));
				return result;
			}

			public void Clear()
			{
				AtBatStrikes = 0;
				AtBatBalls = 0;
				AtBatPitchCount = 0;
			}
		}

		/// <summary>
		/// Winning and losing pitcher ids plus, for each of the kNumInningSides sides, an initial
		/// lead and a baserunner count.
		/// </summary>
		[Serializable]
		public class PitcherResultData
		{
			public PitcherResultData()
			{
				Clear();
			}

			/// <summary>
			/// The arrays are stored interleaved (lead and baserunner count for side 0, then the
			/// same for side 1), so both are filled in one loop to match the writer.
			/// </summary>
			public PitcherResultData(byte[] data, ref int ptr)
			{
				WinningPitcherId = BitConverter.ToInt32(data, ptr); ptr += Globals.kIntSizeBytes;
				LosingPitcherId = BitConverter.ToInt32(data, ptr); ptr += Globals.kIntSizeBytes;
				// kNumInningSides is a private static of the enclosing GameInProgress, which
				// nested types can read.
				PitchersInitialLead = new int[kNumInningSides];
				PitchersInitialBaserunnerCount = new int[kNumInningSides];
				
				for (int i = 0; i < kNumInningSides; ++i) 
				{
					PitchersInitialLead[i] = BitConverter.ToInt32(data, ptr); ptr += Globals.kIntSizeBytes;
					PitchersInitialBaserunnerCount[i]  = BitConverter.ToInt32(data, ptr); ptr += Globals.kIntSizeBytes;
				}
			}

			public int WinningPitcherId;
			public int LosingPitcherId;
			public int[] PitchersInitialLead;
			public int[] PitchersInitialBaserunnerCount;

			public int SerializeToBuffer(ref byte [] buffer, int ptr)
			{
				Buffer.BlockCopy(BitConverter.GetBytes(WinningPitcherId), 0, buffer, ptr, Globals.kIntSizeBytes); ptr += Globals.kIntSizeBytes;
				Buffer.BlockCopy(BitConverter.GetBytes(LosingPitcherId), 0, buffer, ptr, Globals.kIntSizeBytes); ptr += Globals.kIntSizeBytes;
				for (int i = 0; i < kNumInningSides; ++i) 
				{
					Buffer.BlockCopy(BitConverter.GetBytes(PitchersInitialLead[i]), 0, buffer, ptr, Globals.kIntSizeBytes); ptr += Globals.kIntSizeBytes;
					Buffer.BlockCopy(BitConverter.GetBytes(PitchersInitialBaserunnerCount[i]), 0, buffer, ptr, Globals.kIntSizeBytes); ptr += Globals.kIntSizeBytes;
				}
				return ptr;
			}
			
			public static int GetObjectSize()
			{
				int result = 0;
				result = (4 * Globals.kIntSizeBytes);
				return result;
			}

			/// <summary>
			/// Both ids become -1, and both arrays are replaced with new zeroed ones, so any other
			/// reference to the old arrays keeps its values.
			/// </summary>
			public void Clear()
			{
				WinningPitcherId = -1;
				LosingPitcherId = -1;
				PitchersInitialLead = new int[kNumInningSides];
				PitchersInitialBaserunnerCount = new int[kNumInningSides];
			}
		}

		/// <summary>
		/// kNumGameInProgressBoolParams and kNumTeamDataParams count the two top-level flag bytes
		/// and the two teams in GetObjectSize.
		/// </summary>
		private static readonly int kNumGameInProgressBoolParams = 2;
		private static readonly int kNumTeamDataParams = 2;
		private static readonly int kNumInningSides = 2;
		
		/// <summary>
		/// Builds empty parts; the teams start with placeholder lineups and null score and stats,
		/// which TeamData.Initialize, CopyDataFrom or loading replace.
		/// </summary>
		public GameInProgress()
		{
			HomeTeamInfo	= new TeamData();
			AwayTeamInfo	= new TeamData();
			InningInfo		= new InningData();
			InningInfo.Initialize();
			AtBatInfo		= new AtBatData();
			ResultInfo		= new PitcherResultData();
			GameDuration	= 0;
		}

		/// <summary>
		/// ISerializable deserialization constructor: fetches the byte array stored under "buffer"
		/// and parses it from offset 0.
		/// </summary>
		public GameInProgress(SerializationInfo info, StreamingContext context)
		{
			byte[] buffer = (byte [])info.GetValue("buffer", typeof(byte[]));
			int ptr = 0;
			GameInProgressHelper(buffer, ref ptr);
		}

		/// <summary>
		/// Parses from ptr and leaves ptr after the game's last byte, so a caller can go on reading
		/// any data that follows.
		/// </summary>
		public GameInProgress(byte[] data, ref int ptr)
		{
			GameInProgressHelper(data, ref ptr);
		}

		/// <summary>
		/// Clears each part in place; IsDataValid and IsGameOver keep their values.
		/// </summary>
		public void Clear()
		{
			HomeTeamInfo.Clear();
			AwayTeamInfo.Clear();
			InningInfo.Clear();
			AtBatInfo.Clear();
			ResultInfo.Clear();
			GameDuration = 0;
		}

		/// <summary>
		/// Allocates the fixed GetObjectSize length, writes the state at the start and stores the
		/// whole array. The end offset is not stored, so any bytes past it stay zero and the reader
		/// never reaches them.
		/// </summary>
		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			Byte[] buffer = new Byte[GameInProgress.GetObjectSize()];
			int ptr = 0;
			ptr = SerializeToBuffer(ref buffer, ptr);
			info.AddValue("buffer", buffer);
		}

		/// <summary>
		/// Order: validity flag, home team, away team, inning, count, pitcher results, duration
		/// float, game-over flag, mirroring SerializeToBuffer.
		/// </summary>
		private void GameInProgressHelper(byte[] data, ref int ptr)
		{
			IsDataValid						= BitConverter.ToBoolean(data, ptr); ptr += 1;
			HomeTeamInfo					= new TeamData(data, ref ptr);
			AwayTeamInfo					= new TeamData(data, ref ptr);
			InningInfo						= new InningData(data, ref ptr);
			AtBatInfo						= new AtBatData(data, ref ptr);
			ResultInfo						= new PitcherResultData(data, ref ptr);
			GameDuration					= BitConverter.ToSingle(data, ptr);	ptr += Globals.kIntSizeBytes;
			IsGameOver						= BitConverter.ToBoolean(data, ptr); ptr += 1;
		}

		/// <summary>
		/// Must stay in step with GameInProgressHelper; adding or reordering a field on only one
		/// side shifts every later read.
		/// </summary>
		public int SerializeToBuffer(ref byte [] buffer, int ptr)
		{
			Buffer.BlockCopy(BitConverter.GetBytes(IsDataValid), 0, buffer, ptr, 1); ptr += 1;
			ptr = HomeTeamInfo.SerializeToBuffer(ref buffer, ptr);
			ptr = AwayTeamInfo.SerializeToBuffer(ref buffer, ptr);
			ptr = InningInfo.SerializeToBuffer(ref buffer, ptr);
			ptr = AtBatInfo.SerializeToBuffer(ref buffer, ptr);
			ptr = ResultInfo.SerializeToBuffer(ref buffer, ptr);
			Buffer.BlockCopy(BitConverter.GetBytes(GameDuration), 0, buffer, ptr, Globals.kIntSizeBytes); ptr += Globals.kIntSizeBytes;
			Buffer.BlockCopy(BitConverter.GetBytes(IsGameOver), 0, buffer, ptr, 1); ptr += 1;
			return ptr;
		}

		/// <summary>
		/// Two flag bytes, one duration slot, two team allowances, and the inning, at-bat and
		/// result sizes; GetObjectData uses this sum as the buffer length.
		/// </summary>
		public static int GetObjectSize()
		{
			int result = 0;
			result = (kNumGameInProgressBoolParams * 1 + Globals.kIntSizeBytes +
				(kNumTeamDataParams * GameInProgress.TeamData.GetObjectSize() + GameInProgress.InningData.GetObjectSize() + 
				GameInProgress.AtBatData.GetObjectSize() + GameInProgress.PitcherResultData.GetObjectSize()));
			return result;
		}

		/// <summary>
		/// Copies into the existing parts instead of replacing them. Runners are rebuilt as new
		/// RunnerOnBase objects, while the result arrays are copied element by element into this
		/// instance's arrays, which must already hold kNumInningSides entries, as the constructors
		/// and Clear provide.
		/// </summary>
		public void CopyDataFrom(GameInProgress other)
		{
			HomeTeamInfo.CopyDataFrom(ref other.HomeTeamInfo);
			AwayTeamInfo.CopyDataFrom(ref other.AwayTeamInfo);
			InningInfo.CurrentInning = other.InningInfo.CurrentInning;
			InningInfo.CurrentInningSide = other.InningInfo.CurrentInningSide;
			InningInfo.Outs = other.InningInfo.Outs;
			InningInfo.RunnersOnBase	= new List<RunnerOnBase>(other.InningInfo.RunnersOnBase.Count);
			for (int i = 0; i < other.InningInfo.RunnersOnBase.Count; ++i)
			{
				InningInfo.RunnersOnBase.Add(new RunnerOnBase(other.InningInfo.RunnersOnBase[i].RunnerId, other.InningInfo.RunnersOnBase[i].Base, other.InningInfo.RunnersOnBase[i].IdOfResponsiblePitcher));
			}
			AtBatInfo.AtBatBalls			= other.AtBatInfo.AtBatBalls;
			AtBatInfo.AtBatStrikes			= other.AtBatInfo.AtBatStrikes;
			AtBatInfo.AtBatPitchCount		= other.AtBatInfo.AtBatPitchCount;
			ResultInfo.WinningPitcherId		= other.ResultInfo.WinningPitcherId;
			ResultInfo.LosingPitcherId		= other.ResultInfo.LosingPitcherId;
			for (int i = 0; i < kNumInningSides; ++i) 
			{
				ResultInfo.PitchersInitialLead[i]				= other.ResultInfo.PitchersInitialLead[i];
				ResultInfo.PitchersInitialBaserunnerCount[i]	= other.ResultInfo.PitchersInitialBaserunnerCount[i];
			}
			GameDuration					= other.GameDuration;
			IsDataValid						= other.IsDataValid;
			IsGameOver						= other.IsGameOver;
		}

		/// <summary>
		/// Builds a one-line score: home abbreviation and runs, away abbreviation and runs, then
		/// the inning side and the ordinal. CurrentInning 0 is shown as "1st" because one is added
		/// before formatting.
		/// </summary>
		public string GetGameInfoString()
		{
			CYVERATeamInfo homeTeam = ManagerSingleton<SimulationDataManager>.Instance.GetCYVERATeamInfo(HomeTeamInfo.Team);
			CYVERATeamInfo awayTeam = ManagerSingleton<SimulationDataManager>.Instance.GetCYVERATeamInfo(AwayTeamInfo.Team);
			string status = homeTeam.Abbreviation + " " + HomeTeamInfo.TeamScoreData.TotalRuns + ", " + awayTeam.Abbreviation + " " +
				AwayTeamInfo.TeamScoreData.TotalRuns + " - " + InningSideExt.AsString(InningInfo.CurrentInningSide) + " " +
				(InningInfo.CurrentInning+1) + GetInningSuffix(InningInfo.CurrentInning+1);
			return status;
		}

		/// <summary>
		/// Only 1, 2 and 3 get special suffixes; any other value, for example 4 or 22, returns
		/// "th".
		/// </summary>
		public string GetInningSuffix(uint inning)
		{
			switch (inning)
			{
			case 1:
				return "st";
			case 2:
				return "nd";
			case 3:
				return "rd";
			default:
				return "th";
			}
		}
	}
}
