/*
 * Leaderboard tasks that fill LeaderboardData with values built in code, without sending or
 * fetching anything. Each of the four task classes derives from StatsTask, which supplies
 * ErrorCode, a Status property and the kStatsArrayMaxSize cap of 100. The retrieve tasks build
 * their results in DoExecute, set Status to Succeeded and return the same value, so a caller reads
 * Stats once execution has returned. The record task is marked Succeeded as soon as it is
 * constructed.
 */
namespace Game.Leaderboard
{
	using UnityEngine;
	using System;
	using GameFramework;

	public class RecordStatsTask : StatsTask
	{
		private LeaderboardData Stats
		{
			get; set;
		}

		public RecordStatsTask(uint userIndex, LeaderboardData stats, bool ranked)
		{
			Stats = stats;
			// Success is set in the constructor, so the task reports Succeeded before it is ever
			// executed; the passed stats stay in the private Stats property.
			Status = GameFramework.Task.Status.Succeeded;
		}
	}


	public class RetrieveUserStatsTask : StatsTask
	{
		public LeaderboardData Stats
		{
			get;
			private set;
		}
		
		private LeaderboardData.eBoardId BoardId
		{
			get; set;
		}
		
		public RetrieveUserStatsTask(uint userIndex, LeaderboardData.eBoardId boardId, bool ranked = false)
		{
			BoardId = boardId;
		}
		
		/// <summary>
		/// Each call replaces any earlier Stats with one new record at Rank 1 and finishes in a
		/// single step; Status is set to the same value that is returned.
		/// </summary>
		protected override GameFramework.Task.Status DoExecute (float deltaTime)
		{
			Stats = new Game.LeaderboardData
			{
				Rank = 1,
				FavTeam = 0,
				GamerTag = "PlaceHolder",
				Wins = 11,
				WinPer = 0.5734559893608093f,
				HomeRuns = 34,
				Runs = 10,
				StolenBases = 78,
				AVG = .2f,
				ERA = 3.01f,
				Strikeouts = 43
			};
			Status = GameFramework.Task.Status.Succeeded;
			return  GameFramework.Task.Status.Succeeded;
		}
	}
	
	public class RetrieveStatsByRankTask : StatsTask
	{
		public LeaderboardData[] Stats
		{
            get;
            private set;
		}
		
		private LeaderboardData.eBoardId BoardId
		{
			get; set;
		}
		
		private uint Rank
		{
			get; set;
		}
		
		public RetrieveStatsByRankTask(uint userIndex, uint rank, LeaderboardData.eBoardId boardId, bool ranked = false)
		{
			Rank = rank;
			BoardId = boardId;
		}
		
 		protected override GameFramework.Task.Status DoExecute (float deltaTime)
		{
			
			// A fresh 100-entry array is allocated on every execution, and the loop fills every
			// slot, so no entry is left null.
			Stats = new LeaderboardData[kStatsArrayMaxSize];
			
			for( uint i = 0; i < kStatsArrayMaxSize; ++i )
			{		
				// Rank follows the loop index, so ranks run 0 to 99. Wins comes from the int
				// overload of UnityEngine.Random.Range, which excludes the upper bound, giving 0
				// to 999999 and a new value per entry. All other fields are fixed.
				Stats[i] = new Game.LeaderboardData
				{
					Rank = i,
					FavTeam = 0,
					GamerTag = "PlaceHolder",
					Wins = UnityEngine.Random.Range (0, 1000000),
					WinPer = 0.5734559893608093f,
					HomeRuns = 34,
					Runs = 10,
					StolenBases = 78,
					AVG = .2f,
					ERA = 3.01f,
					Strikeouts = 43
				};
			}
			Status = GameFramework.Task.Status.Succeeded;
			return  GameFramework.Task.Status.Succeeded;
		}
	}
	
	
	public class RetrieveStatsByFriendsTask : StatsTask
	{
		public LeaderboardData[] Stats
		{
			get;
			private set;
		}
		
		private LeaderboardData.eBoardId BoardId
		{
			get; set;
		}
		
		public RetrieveStatsByFriendsTask(uint userIndex, LeaderboardData.eBoardId boardId, bool ranked = false)
		{
			BoardId = boardId;
		}
				
		protected override GameFramework.Task.Status DoExecute (float deltaTime)
		{
			// Built the same way as the by-rank task: 100 entries ranked 0 to 99, with random Wins
			// and otherwise fixed fields.
			Stats = new LeaderboardData[kStatsArrayMaxSize];
			
			for( uint i = 0; i < kStatsArrayMaxSize; ++i )
			{		
				Stats[i] = new Game.LeaderboardData
				{
					Rank = i,
					FavTeam = 0,
					GamerTag = "PlaceHolder",
					Wins = UnityEngine.Random.Range (0, 1000000),
					WinPer = 0.5734559893608093f,
					HomeRuns = 34,
					Runs = 10,
					StolenBases = 78,
					AVG = .2f,
					ERA = 3.01f,
					Strikeouts = 43
				};
			}
			Status = GameFramework.Task.Status.Succeeded;
			return  GameFramework.Task.Status.Succeeded;
		}
	}
	
	//
	// StatsTask
	//
	public class StatsTask : GameFramework.Task, IDisposable
	{
		public int ErrorCode
		{
			get;
			protected set;
		}

		/// <summary>
		/// Subclasses set Status alongside the value they return from DoExecute, so the two agree
		/// once execution has finished.
		/// </summary>
		public GameFramework.Task.Status Status 
		{
			get;
			protected set;
		}

		// Limits the number of results stored with a leaderboard task
		public const int kStatsArrayMaxSize = 100;
		
		//
		// StatsTask
		//
		public StatsTask()
		{
		}
		
		#region IDisposable implementation
		/// <summary>
		/// There are no resources to release at this level; the method only suppresses
		/// finalization, and subclasses may override it.
		/// </summary>
		public virtual void Dispose ()
		{
			GC.SuppressFinalize(this);
		}
		#endregion
	}
}
