/*
 * Keeps per-game counting statistics for batting, fielding and pitching as integer arrays indexed
 * by each class's CumulativeStats enum. The generic SimulationResults base supplies the shared
 * storage, binary serialization and summation. Serialization writes a 4-byte length followed by
 * one 4-byte value per stat and returns the next free offset; the byte-array constructors read the
 * same layout back while advancing the caller's offset. GameStatistic summarizes a finished game:
 * it records the winning side and how the game ended, sending each change to the other peers in
 * multiplayer. It also builds win-loss and save strings for display from either the current season
 * or the active postseason series.
 */
using System;
using GameFramework;
using UnityEngine;

namespace Game
{
	[Serializable]
	public class BattingResults : SimulationResults<BattingResults>
	{
		/// <summary>
		/// Member order fixes each stat's array index and its position in serialized data, so
		/// inserting or reordering members changes how stored buffers are read. None (-1) is not a
		/// valid index, and Count, 11 here, sizes the array.
		/// </summary>
		public new enum CumulativeStats
		{
			None = -1,
			AtBat,
			Hit,
			Double,
			Triple,
			Homerun,
			Run,
			RunBattedIn,
			StrikeOut,
			Walk,
			HitByPitch,
			StolenBase,

			Count,
		}

		public int AtBats { get { return GetCumulativeStat(CumulativeStats.AtBat); } }
		public int Hits { get { return GetCumulativeStat(CumulativeStats.Hit); } }
		public int Doubles { get { return GetCumulativeStat(CumulativeStats.Double); } }
		public int Triples { get { return GetCumulativeStat(CumulativeStats.Triple); } }
		public int Homeruns { get { return GetCumulativeStat(CumulativeStats.Homerun); } }
		public int Runs { get { return GetCumulativeStat(CumulativeStats.Run); } }
		public int RunsBattedIn { get { return GetCumulativeStat(CumulativeStats.RunBattedIn); } }
		public int StrikeOuts { get { return GetCumulativeStat(CumulativeStats.StrikeOut); } }
		public int StolenBases { get { return GetCumulativeStat(CumulativeStats.StolenBase); } }
		public int HitByPitch { get { return GetCumulativeStat(CumulativeStats.HitByPitch); } }
		public int Walks { get { return GetCumulativeStat(CumulativeStats.Walk); } }
		/// <summary>
		/// Returns 0 instead of dividing by zero when there are no at-bats; 3 hits in 10 at-bats
		/// gives 0.3.
		/// </summary>
		public float BattingAverage
		{
			get 
			{ 
				int atBats = GetCumulativeStat(CumulativeStats.AtBat);
				if (atBats == 0)
				{
					return 0.0f;
				}
				return GetCumulativeStat(CumulativeStats.Hit)/(float)atBats; 
			}
		}

		/// <summary>
		/// Creates one slot per enum member before Count, all starting at 0.
		/// </summary>
		public BattingResults() : base((int)CumulativeStats.Count) { }

		/// <summary>
		/// Reads the stats back from data starting at ptr and leaves ptr just past them.
		/// </summary>
		public BattingResults(byte[] data, ref int ptr) : base(data, ref ptr) { }

		public new int SerializeToBuffer(ref byte[] buffer, int ptr)
		{
			int dataPtr = base.SerializeToBuffer(ref buffer, ptr);
			return dataPtr;
		}

		/// <summary>
		/// Hides the base method, so the size depends on the type named in the call. Here it is 4
		/// bytes for the length plus 11 × 4 for the stats, 48 bytes, matching what
		/// SerializeToBuffer writes.
		/// </summary>
		public new static int GetObjectSize()
		{
			int sizeOfBytes = 0;
			sizeOfBytes += sizeof(int);
			sizeOfBytes += (int)CumulativeStats.Count * sizeof(int);
			return sizeOfBytes;
		}

		public void IncreaseStat(CumulativeStats stat, int qty)
		{
			base.IncreaseStat((int)stat, qty);
		}
		
		/// <summary>
		/// Has no range check of its own; passing None or Count indexes outside the array and
		/// throws.
		/// </summary>
		private int GetCumulativeStat(CumulativeStats stat)
		{
			return _cumulativeStats[(int)stat];
		}
	}

	[Serializable]
	public class FieldingResults : SimulationResults<FieldingResults>
	{
		/// <summary>
		/// Has only one stat, so the array has length 1 and GetObjectSize gives 4 + 4 = 8 bytes.
		/// </summary>
		public new enum CumulativeStats
		{
			Error,

			Count,
		}

		public int Errors { get { return GetCumulativeStat(CumulativeStats.Error); } }

		public FieldingResults() : base((int)CumulativeStats.Count) { }

		public FieldingResults(byte[] data, ref int ptr) : base(data, ref ptr) { }

		public new int SerializeToBuffer(ref byte[] buffer, int ptr)
		{
			int dataPtr = base.SerializeToBuffer(ref buffer, ptr);
			return dataPtr;
		}

		public new static int GetObjectSize()
		{
			int sizeOfBytes = 0;
			sizeOfBytes += sizeof(int);
			sizeOfBytes += (int)CumulativeStats.Count * sizeof(int);
			return sizeOfBytes;
		}

		public void IncreaseStat(CumulativeStats stat, int qty)
		{
			base.IncreaseStat((int)stat, qty);
		}

		private int GetCumulativeStat(CumulativeStats stat)
		{
			return _cumulativeStats[(int)stat];
		}
	}

    public class GameStatistic
    {
		public eTeam HomeTeam;
		public eTeam AwayTeam;

		public int WinPitcherId;
		public int LosePitcherId;
		public int SavePitcherId;
		
		/// <summary>
		/// Indexed by the integer value of TeamSide, so it must hold an entry for each side before
		/// the results getters are called.
		/// </summary>
		public LineupCard[] LineupCards;

		private BallGameModel.eForfeitType ForfeitType = BallGameModel.eForfeitType.NotForfeit;
		private BallGameModel.eGameOverType GameOverType;

        private TeamSide WinningTeamSide;
        private TeamSide LosingTeamSide;

		public GameScore Score { get; set; }

		public bool UserEliminatedFromPostseason { get; set; }

		public PitchingResults GetPitchingResult(TeamSide teamSide)
		{
			return LineupCards[(int)teamSide].GetTotalPitchingResults();
		}

		public BattingResults GetBattingResult(TeamSide teamSide)
		{
			return LineupCards[(int)teamSide].GetTotalBattingResults();
		}

		private bool IsMultiplayer
		{
			get
			{
				return ManagerSingleton<GlobalData>.Instance.GameSetup.IsMultiplayer;
			}
		}

        /// <summary>
        /// In a connected multiplayer game, the new side is sent to the other peers unless the
        /// caller passes Device.LocalUserCount. The local fields are set in every case, after any
        /// send.
        /// </summary>
        public void SetWinningTeamSide(TeamSide winningTeam, Device device = Device.Invalid)
        {
			if (IsMultiplayer)
			{
				if (device != Device.LocalUserCount)
				{			
					if (MultiplayerManager.IsConnected)
					{
						object[] parameters = { (int)winningTeam, };
						ManagerSingleton<MultiplayerManager>.Instance.SendRPC("RPC_GameStatistic_SetWinningTeamSide", RPCMode.Others, parameters);
					}
				}
			}

            WinningTeamSide = winningTeam;
            // Any side other than Away makes Away the loser, so Home gives Away as the loser and
            // Away gives Home.
            LosingTeamSide = (WinningTeamSide == TeamSide.Away) ? TeamSide.Home : TeamSide.Away;
		}

		public TeamSide GetWinningTeamSide()
		{
			return WinningTeamSide;
		}

        public TeamSide GetLosingTeamSide()
        {
			return LosingTeamSide;
        }

        public eTeam GetWinningTeam()
        {
            return WinningTeamSide == TeamSide.Home ? HomeTeam : AwayTeam;
        }

        public eTeam GetLosingTeam()
        {
            return LosingTeamSide == TeamSide.Home ? HomeTeam : AwayTeam;
        }

        public eTeam GetTeam(TeamSide teamSide)
        {
            return teamSide == TeamSide.Home ? HomeTeam : AwayTeam;
        }

		public BallGameModel.eGameOverType GetGameOverType()
		{
			return GameOverType;
		}

		public BallGameModel.eForfeitType GetForfeitType()
		{
			return ForfeitType;
		}

		/// <summary>
		/// Broadcasts the same way as SetWinningTeamSide, except that a Disconnected forfeit is
		/// never sent; the local values are always stored.
		/// </summary>
		public void SetGameOverType(BallGameModel.eGameOverType gameOverType, BallGameModel.eForfeitType forfeitType = BallGameModel.eForfeitType.NotForfeit, Device device = Device.Invalid)
		{
			if (IsMultiplayer)
			{
				if (device != Device.LocalUserCount)
				{
					if (forfeitType != BallGameModel.eForfeitType.Disconnected)
					{
						if (MultiplayerManager.IsConnected)
						{
							object[] parameters = { (int)gameOverType, (int)forfeitType, };
							ManagerSingleton<MultiplayerManager>.Instance.SendRPC("RPC_GameStatistic_SetGameOverType", RPCMode.Others, parameters);
						}
					}
				}
			}

			GameOverType = gameOverType;
            ForfeitType = forfeitType;
		}

		/// <summary>
		/// True only in Franchise or Postseason mode, and only when the home team is not an
		/// all-star team.
		/// </summary>
		public bool ShowWinLossRecords()
		{
			//ALL-STAR GAME:: Win/loss data can look weird in the all-star game
			if (ManagerSingleton<GlobalData>.Instance.GameSetup.GameMode == eGameMode.Franchise ||
				ManagerSingleton<GlobalData>.Instance.GameSetup.GameMode == eGameMode.Postseason)
			{
				if (!HomeTeam.IsAllStar())
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Both strings stay empty when records are hidden. In a season they read wins-losses; in a
		/// postseason they show series wins mirrored, so home 3 and away 1 gives "3-1" and "1-3".
		/// </summary>
		public void GetTeamRecords(out string homeRecord, out string awayRecord)
		{
			homeRecord = string.Empty;
			awayRecord = string.Empty;

			if (!ShowWinLossRecords())
				return;

			Postseason postSeason = ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.GetActivePostseason(true);
			if (postSeason == null) 
			{
				Season season = ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.Franchise.CurrentSeason;
				WinLossRecord homeWl = season.GetWinLossRecord(HomeTeam);
				homeRecord = homeWl.Wins + "-" + homeWl.Losses;

				WinLossRecord awayWl = season.GetWinLossRecord(AwayTeam);
				awayRecord = awayWl.Wins + "-" + awayWl.Losses;
			}
			else 
			{
				PostseasonSeries activeSeries = postSeason.GetUserSeries();
				int homeWins = activeSeries.GetWins(HomeTeam);
				int awayWins = activeSeries.GetWins(AwayTeam);

				homeRecord = homeWins + "-" + awayWins;
				awayRecord = awayWins + "-" + homeWins;
			}
		}

		/// <summary>
		/// One is added to the winner's wins, the loser's losses and the saver's saves on top of
		/// the stored totals, so a winner stored at 5-2 shows as "6-2". The save string stays empty
		/// when SavePitcherId is -1.
		/// </summary>
		public void GetPitcherRecords (out string winRecord, out string lossRecord, out string saveCount)
		{
			winRecord = string.Empty;
			lossRecord = string.Empty;
			saveCount = string.Empty;

			if (!ShowWinLossRecords())
				return;

			Postseason postSeason = ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.GetActivePostseason(true);
			if (postSeason == null)
			{
				ISeason season = ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.Franchise.CurrentSeason;
				PlayerStats winningStat = season.GetTeamPlayerStatsForTeam(GetWinningTeam()).GetPlayerStatsRecord(WinPitcherId);
				int wins = winningStat.GetTotalStat(PlayerStats.eStats.Wins) + 1;
				int losses = winningStat.GetTotalStat(PlayerStats.eStats.Losses);
				winRecord = wins + "-" + losses;

				PlayerStats losingStat = season.GetTeamPlayerStatsForTeam(GetLosingTeam()).GetPlayerStatsRecord(LosePitcherId);
				wins = losingStat.GetTotalStat(PlayerStats.eStats.Wins);
				losses = losingStat.GetTotalStat(PlayerStats.eStats.Losses) + 1;
				lossRecord = wins + "-" + losses;

				if (SavePitcherId != -1)
				{
					PlayerStats saveStat = season.GetTeamPlayerStatsForTeam(GetWinningTeam()).GetPlayerStatsRecord(SavePitcherId);
					saveCount = (saveStat.GetTotalStat(PlayerStats.eStats.Saves) + 1).ToString();
				}
			}
			else
			{
				PostseasonSeries activeSeries = postSeason.GetUserSeries();

				winRecord = GetPitcherBracketRecord(activeSeries, WinPitcherId, true);
				lossRecord = GetPitcherBracketRecord(activeSeries, LosePitcherId, false);
				saveCount = GetPitcherBracketSaves(activeSeries, SavePitcherId);
			}
		}

		/// <summary>
		/// Counts how often the id appears in the series win and loss lists, then adds this game to
		/// one side; an id of -1 yields an empty string.
		/// </summary>
		private string GetPitcherBracketRecord (PostseasonSeries series, int pitcherId, bool isWinningPitcher)
		{
			string record = string.Empty;

			if (pitcherId != -1)
			{
				int wins = series.WinPitcherIds.FindAll(delegate(int id) { return id == pitcherId; }).Count;
				int losses = series.LossPitcherIds.FindAll(delegate(int id) { return id == pitcherId; }).Count;

				if (isWinningPitcher)
				{
					wins++;
				}
				else
				{
					losses++;
				}

				record = wins + "-" + losses;
			}

			return record;
		}

		private string GetPitcherBracketSaves (PostseasonSeries series, int pitcherId)
		{
			string count =  string.Empty;

			if (pitcherId != -1)
			{
				int saves = series.SavePitcherIds.FindAll(delegate(int id) { return id == pitcherId; }).Count;
				count = (saves + 1).ToString();
			}

			return count;
		}
    }

	[Serializable]
	public class PitchingResults : SimulationResults<PitchingResults>
	{
		public new enum CumulativeStats
		{
			None = -1,
			Out,
			Win,
			Loss,
			BlownSave,
			Save,
			Run,
			EarnedRun,
			Hit,
			Double,
			Triple,
			Homerun,
			StrikeOut,
			Walk,
			HitByPitch,

			Count,
		}
		
		public const int kEarnedRunAverageInningCount = 9;

		public int Outs { get { return GetCumulativeStat(CumulativeStats.Out); } }
		/// <summary>
		/// Derived from outs: 7 outs give 2 complete innings, 1 leftover third and an
		/// InningsPitched of about 2.33.
		/// </summary>
		public int CompleteInningsPitched { get { return Outs/3; } }
		public int IncompleteInningPitchedThirds { get { return Outs - (CompleteInningsPitched*3); } }
		public float InningsPitched { get { return Outs/3.0f; } }
		public int Wins { get { return GetCumulativeStat(CumulativeStats.Win); } }
		public int Losses { get { return GetCumulativeStat(CumulativeStats.Loss); } }
		public int BlownSaves { get { return GetCumulativeStat(CumulativeStats.BlownSave); } }
		public int Saves { get { return GetCumulativeStat(CumulativeStats.Save); } }
		public int Runs { get { return GetCumulativeStat(CumulativeStats.Run); } }
		public int EarnedRuns { get { return GetCumulativeStat(CumulativeStats.EarnedRun); } }
		public int Hits { get { return GetCumulativeStat(CumulativeStats.Hit); } }
		public int Homeruns { get { return GetCumulativeStat(CumulativeStats.Homerun); } }
		public int StrikeOuts { get { return GetCumulativeStat(CumulativeStats.StrikeOut); } }
		public int Walks { get { return GetCumulativeStat(CumulativeStats.Walk); } }
		public int HitByPitch { get { return GetCumulativeStat(CumulativeStats.HitByPitch); } }
		public int Doubles { get { return GetCumulativeStat(CumulativeStats.Double); } }
		public int Triples { get { return GetCumulativeStat(CumulativeStats.Triple); } }
		/// <summary>
		/// With no outs, any earned run gives positive infinity and none gives 0. Otherwise it is
		/// earned runs per nine innings, so 2 earned runs over 12 outs (4 innings) give 2 / 4 × 9 =
		/// 4.5.
		/// </summary>
		public float EarnedRunAverage
		{
			get 
			{ 
				int outs = Outs;
				if (outs == 0)
				{
					if (EarnedRuns > 0)
					{
						return float.PositiveInfinity;
					}

					return 0.0f;
				}

				return (EarnedRuns/InningsPitched)*kEarnedRunAverageInningCount; 
			}
		}

		public PitchingResults() : base((int)CumulativeStats.Count) { }

		public PitchingResults(byte[] data, ref int ptr) : base(data, ref ptr) { }

		public new int SerializeToBuffer(ref byte[] buffer, int ptr)
		{
			int dataPtr = base.SerializeToBuffer(ref buffer, ptr);
			return dataPtr;
		}

		/// <summary>
		/// 14 stats give 4 + 14 × 4 = 60 bytes.
		/// </summary>
		public new static int GetObjectSize()
		{
			int sizeOfBytes = 0;
			sizeOfBytes += sizeof(int);
			sizeOfBytes += (int)CumulativeStats.Count * sizeof(int);
			return sizeOfBytes;
		}

		public void IncreaseStat(CumulativeStats stat, int qty)
		{
			base.IncreaseStat((int)stat, qty);
		}
		
		private int GetCumulativeStat(CumulativeStats stat)
		{
			return _cumulativeStats[(int)stat];
		}
	}
	
	/// <summary>
	/// The self-referencing constraint lets Add accept only the same derived type, so two results
	/// of different kinds cannot be summed.
	/// </summary>
	public abstract class SimulationResults<T> where T : SimulationResults<T>
	{
		protected int[] _cumulativeStats;

		public SimulationResults(int statsCount)
		{
			_cumulativeStats = new int[statsCount];
		}

		/// <summary>
		/// The first int read sets the array length, so the count comes from the data rather than
		/// the enum. Each value is read with BitConverter in the machine's byte order, the same
		/// order SerializeToBuffer writes.
		/// </summary>
		public SimulationResults(byte[] data, ref int ptr)
		{
			int size = BitConverter.ToInt32(data, ptr);
			ptr += sizeof(int);
			
			_cumulativeStats = new int[size];
			for (int i = 0; i < size; ++i)
			{
				_cumulativeStats[i] = BitConverter.ToInt32(data, ptr);
				ptr += sizeof(int);
			}
		}

		/// <summary>
		/// The buffer must already have room for 4 × (length + 1) bytes from ptr. It is filled in
		/// place, and the returned offset is where the next object can start.
		/// </summary>
		public int SerializeToBuffer(ref byte[] buffer, int ptr)
		{
			int size = _cumulativeStats.Length;
			Buffer.BlockCopy(BitConverter.GetBytes(size), 0, buffer, ptr, sizeof(int));
			ptr += sizeof(int);

			for (int i = 0; i < size; ++i)
			{
				Buffer.BlockCopy(BitConverter.GetBytes(_cumulativeStats[i]), 0, buffer, ptr, sizeof(int));
				ptr += sizeof(int);
			}
			
			return ptr;
		}

		/// <summary>
		/// Returns a fixed 12 × 4 = 48 bytes, regardless of the derived type's stat count.
		/// </summary>
		public static int GetObjectSize()
		{
			int sizeOfBytes = 0;

			int extraStats = 12;
			sizeOfBytes += extraStats * sizeof(int);

			return sizeOfBytes;
		}

		/// <summary>
		/// Sums element by element over this object's length, so the other object needs at least as
		/// many entries.
		/// </summary>
		public void Add(T simulationResults)
		{
			for (int i = 0; i < _cumulativeStats.Length; ++i)
			{
				_cumulativeStats[i] += simulationResults._cumulativeStats[i];
			}
		}
		
		/// <summary>
		/// qty is added as given, so a negative value lowers the stat.
		/// </summary>
		protected void IncreaseStat(int statIndex, int qty)
		{
			_cumulativeStats[statIndex] += qty;
		}
	}

}
