/*
 * Keeps a local copy of the platform's achievement list and reports unlocks back to the platform.
 * StartRetrieveAchievementProgress empties the local list, then rebuilds it from
 * GamePlatformServicesManager.Instance.Achievements, using each entry's position as its Id.
 * StartAwardAchievement takes that same position, looks up the platform entry and reports it. Both
 * completion callbacks are empty hooks.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using GameFramework;
using AchievementData;
using Game;

namespace Game 
{
	public class Achievement : ManagerSingleton<Achievement>
	{
        public class AchievementParams
        {
			public int Id;
			public string Name;
			public string Description;
			public bool Unlocked;
		};
		/// <summary>
		/// An entry's index in this list, its Id and its position in NativeAchievements are the
		/// same number, as long as the platform list does not change between a retrieve and an
		/// award.
		/// </summary>
		private List<AchievementParams> _achievements = new List<AchievementParams>();
		
		public TextAsset AchievementFile;
		
		private ConsoleAchievement _consoleAchievement
		{
			get { return ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.ConsoleAchievement; }
		}

		public void StartRetrieveAchievementProgress()
		{
			_achievements.Clear();
			RetrieveAchievementProgress();
		}

		public void OnAchievementProgressRetrieved()
		{
		}

		public void StartAwardAchievement(int achievementIndex)
		{
			AwardAchievement(achievementIndex);
		}

		void OnAwardAchievementCompleted(int achievementIndex, bool succeeded)
		{
		}

		List<GamePlatformAchievement> NativeAchievements{ get{ return GamePlatformServicesManager.Instance.Achievements; } }

		private void RetrieveAchievementProgress()
		{
			// If the platform list is null or empty, the method returns before the rebuild. The
			// local list then stays empty after the Clear in StartRetrieveAchievementProgress, and
			// OnAchievementProgressRetrieved is not called.
			if(NativeAchievements == null || NativeAchievements.Count == 0)
				return;//not yet initialized

			_achievements = new List<AchievementParams>();
			for(int i = 0; i < NativeAchievements.Count; i++)
			{
				_achievements.Add(new AchievementParams());
				_achievements[i].Id = i;
				_achievements[i].Name = NativeAchievements[i].Title;
				_achievements[i].Description = NativeAchievements[i].AchievedDescription;
				_achievements[i].Unlocked = NativeAchievements[i].IsUnlocked;
			}

			OnAchievementProgressRetrieved();
		}

		private void AwardAchievement(int achievementId)
		{
			//check the id is valid...
			if(achievementId >= NativeAchievements.Count)
				return;
			GamePlatformAchievement achievement = NativeAchievements[achievementId];
			string androidId;
			int countToReach;
			// The platform identifier is turned into an id and a target count. The counter is then
			// reported at that target count, and SendAchievements is called after the report.
			GamePlatformServicesManager.Instance.GetAchievementInfoFromId(achievement.Identifier, out androidId, out countToReach);
			GamePlatformServicesManager.Instance.ReportAchievementCounter(androidId, countToReach);
			GamePlatformServicesManager.Instance.SendAchievements();
			// None of the platform calls returns a status, so this always passes true for success.
			OnAwardAchievementCompleted(achievementId, true);
		}
		
		protected override void Awake()
		{
			base.Awake();


		}
		
		protected override void DoDestroy()
		{
			base.DoDestroy();
			
		}
	}
}
