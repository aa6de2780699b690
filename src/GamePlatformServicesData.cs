using System;
using UnityEngine;

/// <summary>
/// This class contains the data of the game platform services
/// </summary>
class GamePlatformServicesData : ScriptableObject
{
	/// <summary>
	/// This class is used to hold the data of an achievement
	/// </summary>
	[Serializable]
	public class Achievement
	{
		public string Type = string.Empty;
		public int ProgressCounters = 0;

		public string GCTestID = string.Empty;
		public string GCReleaseID = string.Empty;

		public string GPGSTestID = string.Empty;
		public string GPGSReleaseID = string.Empty;

		public string AGCTestID = string.Empty;
		public string AGCReleaseID = string.Empty;

		public string Description = string.Empty;
		public int Points = 0;
		public int HardCurrencyReward = 0;

		/// <summary>
		/// This method gets the platform's specific ID of this achievement
		/// </summary>
		public string GetId(bool releaseId)
		{
			// Always returns an empty string, whatever the release flag, so every lookup by key
			// compares against empty.
			return string.Empty;
		}
	}

	/// <summary>
	/// This class is used to hold the data of a leaderboard
	/// </summary>
	[Serializable]
	public class Leaderboard
	{
		public string Type = string.Empty;

		public string GCTestID = string.Empty;
		public string GCReleaseID = string.Empty;

		public string GPGSTestID = string.Empty;
		public string GPGSReleaseID = string.Empty;

		public string AGCTestID = string.Empty;
		public string AGCReleaseID = string.Empty;

		/// <summary>
		/// This method gets the platform's specific ID of this leaderboard
		/// </summary>
		public string GetId(bool releaseId)
		{
			return string.Empty;
		}
	}


	/// <summary>
	/// Arrays start empty, so lookups on a fresh asset loop zero times and return null.
	/// </summary>
	public Achievement[] Achievements = new Achievement[] {};
	public Leaderboard[] Leaderboards = new Leaderboard[] {};


	/// <summary>
	/// This method gets an achievement according to its type
	/// </summary>
	/// <param name="type">The type of the achievement we want to get</param>
	public Achievement GetAchievement(string type)
	{
		// First match wins; a duplicate Type later in the array is never returned.
		foreach(Achievement a in this.Achievements)
			if(a.Type == type)
				return a;
			
		return null;
	}

	/// <summary>
	/// This method gets an achievement according to its platform's specific ID
	/// </summary>
	/// <param name="key">The platform's specific ID of the achievement</param>
	/// <param name="releaseId">Are we using a release ID?</param>
	public Achievement GetAchievementByKey(string key, bool releaseId)
	{
		foreach(Achievement a in this.Achievements)
			if(a.GetId(releaseId) == key)
				return a;
			
		return null;
	}
}
