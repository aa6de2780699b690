/*
 * Tracks console achievements during a game: the constructor keeps one validator for each listed
 * achievement the main user has not yet reached and that fits the current game setup. Each
 * gameplay event override first runs the base tracker's handling and then forwards the event to
 * every kept validator. Validators report back through ConsoleAchievementReached, which awards the
 * achievement by index only when the user's profile can unlock trophies and the validator's legacy
 * flag is set.
 */
using System.Collections.Generic;
using Game;
using GameFramework;

namespace Game
{
	public class ConsoleAchievementTracker : BaseAchievementTracker
	{
#region Fields
		const string _kConsoleAchievementTypeName = "Game.ConsoleAchievement";
		/// <summary>
		/// Filled only by the constructor; validators are never removed here, so every event keeps
		/// reaching all of them.
		/// </summary>
		protected List<BaseConsoleAchievement> _remainingAchievements = new List<BaseConsoleAchievement>();
#endregion

#region Properties
		/// <summary>
		/// Reads through _mainUser on each access rather than caching the progress object.
		/// </summary>
		protected ConsoleAchievement _consoleAchievement { get { return _mainUser.GameProgress.ConsoleAchievement; } }
#endregion

#region Constructors
		public ConsoleAchievementTracker()
		{
			var achievements = ManagerSingleton<GlobalData>.Instance.AchievementList;
			// Indices past the end of the achievement list or the progress array are skipped; with
			// AchievementsNumber 10 and a list of 8, indices 8 and 9 get no validator.
			for (int i = 0; i < ManagerSingleton<GlobalData>.Instance.AchievementsNumber; ++i)
			{
				if (i < achievements.Count && i < _mainUser.GameProgress.ConsoleAchievement.Achievements.Length)
				{
					// A stored progress value below Threshold means not yet earned; index i is
					// handed to the validator so it can map back to this progress slot.
					if (_mainUser.GameProgress.ConsoleAchievement.Achievements[i] < achievements[i].Threshold &&
						CanAddAchievement(achievements[i]))
					{
						// The validator is built by reflection as BaseConsoleAchievement itself,
						// so that type needs a constructor taking this tracker, the achievement
						// data and an int, or CreateInstance throws.
						_remainingAchievements.Add((BaseConsoleAchievement)System.Activator.CreateInstance(typeof(BaseConsoleAchievement), 
							this, achievements[i], i));
					}
				}
			}
		}

		public override void Dispose()
		{
			base.Dispose();
		}
#endregion

#region BaseAchievementTracker Implementation
		public void ConsoleAchievementReached(BaseConsoleAchievement achievementValidator)
		{
			if (_mainUser.Profile.CanUnlockTrophies && achievementValidator.XboLegacyAchievement)
			{
				ManagerSingleton<Achievement>.Instance.StartAwardAchievement(achievementValidator.AchievementIndex);
			}
		}

		public void UpdateAchievement(BaseConsoleAchievement achievementValidator, float amount)
		{
			if (_mainUser.Profile.CanUnlockTrophies && achievementValidator.XboLegacyAchievement)
			{
			}
		}

		public void UpdateAchievement(BaseConsoleAchievement achievementValidator, int amount)
		{
			if (_mainUser.Profile.CanUnlockTrophies && achievementValidator.XboLegacyAchievement)
			{
			}
		}


		public void ResetAchievementsIfNeeded()
		{
			// Each kept validator decides for itself whether its progress should reset.
			_remainingAchievements.ForEach(validator => validator.ResetIfNeeded());
		}
#endregion

#region Private Methods
		bool CanAddAchievement(AchievementData.Achievement achievement)
		{
			// When IntMode is -1, match starts true and every mode test below is skipped; the
			// second player and roster checks still apply.
			bool match = achievement.IntMode == -1;

			eGameMode gameMode = ManagerSingleton<GlobalData>.Instance.GameSetup.GameMode;
			bool isAIOpponent = ManagerSingleton<GlobalData>.Instance.GameSetup.GetUser(PlayingUser.Player2).Device == Device.Ai;

			// Special case to skip Postseason achievements if the player does not have a Season to play in
			if (!match &&
				achievement.Type == AchievementData.AchievementType.ReachPostseason)
			{
				// Reached only when IntMode is not -1, so ReachPostseason achievements are kept
				// only with IntMode -1.
				return false;
			}

			// Match the type of the game mode to the achievement's mode field
			if (!match && (achievement.Mode & AchievementData.AchievementMode.Exhibition) == AchievementData.AchievementMode.Exhibition)
			{
				// Mode is a flag set and each test runs only while nothing has matched, so any one
				// fitting flag is enough.
				match = gameMode == eGameMode.Exhibition;
			}
			if (!match && (achievement.Mode & AchievementData.AchievementMode.Seasons) == AchievementData.AchievementMode.Seasons)
			{
				// In a franchise whose current season is completed, only achievements with
				// IncludePostseason are kept; otherwise any franchise game matches.
				if (gameMode == eGameMode.Franchise && ManagerSingleton<GlobalData>.Instance.Session.MainUser.GameProgress.Franchise.CurrentSeason.Completed)
				{
					match = achievement.IncludePostseason;
				}
				else
				{
					match = gameMode == eGameMode.Franchise;
				}
			}
			if (!match && (achievement.Mode & AchievementData.AchievementMode.StandAlonePostSeason) == AchievementData.AchievementMode.StandAlonePostSeason)
			{
				match = gameMode == eGameMode.Postseason;
			}
			if (!match && (achievement.Mode & AchievementData.AchievementMode.OnlineRanked) == AchievementData.AchievementMode.OnlineRanked)
			{
				match = gameMode == eGameMode.Ranked;
			}
			if (!match && (achievement.Mode & AchievementData.AchievementMode.OnlineFriendly) == AchievementData.AchievementMode.OnlineFriendly)
			{
				match = gameMode == eGameMode.Friendly;
			}
			if (!match && (achievement.Mode & AchievementData.AchievementMode.LocalMultiplayer) == AchievementData.AchievementMode.LocalMultiplayer)
			{
				// Local multiplayer matches any mode except the two online ones, provided player
				// two is not driven by the AI.
				match = gameMode != eGameMode.Ranked && gameMode != eGameMode.Friendly && !isAIOpponent;
			}

			// Match the Second Player type to the achievement field
			if (match)
			{
				// Any allows every opponent; AIOrOnlineRanked needs an AI opponent or a ranked
				// game; Human needs player two not to be AI.
				match =
					achievement.SecondPlayer == AchievementData.SecondPlayer.Any ||
					(achievement.SecondPlayer == AchievementData.SecondPlayer.AIOrOnlineRanked && (isAIOpponent || gameMode == eGameMode.Ranked)) ||
					(achievement.SecondPlayer == AchievementData.SecondPlayer.Human && !isAIOpponent);
			}

			// Match the PlayAGame specific fields depending on what applies
			if (match && achievement.Type == AchievementData.AchievementType.PlayAGame)
			{
				// The global roster size is cast to the condition's enum, so its numeric values
				// must line up with RosterSize.
				match =
					achievement.GameCondition.TargetRosterSize == AchievementData.PlayGameCondition.RosterSize.DoesNotMatter ||
					achievement.GameCondition.TargetRosterSize == (AchievementData.PlayGameCondition.RosterSize)ManagerSingleton<GlobalData>.Instance.RosterSize;
			}

			return match;
		}
#endregion

		protected override void OnBattingStatUpdate(LineupCard.BatterEntry batterEntry, BattingResults.CumulativeStats stat, int qty)
		{
			// Every override below calls the base handler first, then passes the event on to all
			// validators.
			base.OnBattingStatUpdate(batterEntry, stat, qty);

			_remainingAchievements.ForEach(validator => validator.OnBattingStatUpdate(batterEntry, stat, qty));
		}

		protected override void OnPitchingStatUpdate(LineupCard.PitcherEntry pitcherEntry, PitchingResults.CumulativeStats stat, int qty)
		{
			base.OnPitchingStatUpdate(pitcherEntry, stat, qty);

			// The quantity is not passed on to pitching validators.
			_remainingAchievements.ForEach(validator => validator.OnPitchingStatUpdate(pitcherEntry, stat));
		}

		protected override void OnOffenseEvent(eOffenseEvent offenseEvent, Runner runner, uint runnersOnBase)
		{
			base.OnOffenseEvent(offenseEvent, runner, runnersOnBase);

			// Validators get the offense event and runners on base, but not the runner.
			_remainingAchievements.ForEach(validator => validator.OnOffenseEvent(offenseEvent, runnersOnBase));
		}

		protected override void OnOut(Runner runner, eOutType outType, int playOutCount)
		{
			base.OnOut(runner, outType, playOutCount);

			_remainingAchievements.ForEach(validator => validator.OnOut(runner, outType, playOutCount));
		}

		protected override void OnGameOver(TeamSide teamSide)
		{
			base.OnGameOver(teamSide);

			_remainingAchievements.ForEach(validator => validator.OnGameOver(teamSide));
		}

		protected override void OnSeasonAchievementReached(eTeam team)
		{
			base.OnSeasonAchievementReached(team);

			// The team is dropped; validators are only told that a season achievement was reached.
			_remainingAchievements.ForEach(validator => validator.OnSeasonAchievementReached());
		}

		protected override void OnRunScored(int qty)
		{
			base.OnRunScored(qty);

			// The run count is not forwarded, so validators see one call per scoring event.
			_remainingAchievements.ForEach(validator => validator.OnRunScored());
		}

		protected override void OnBallHit(eHitType hitType, eDefensePosition bestCatcher)
		{
			base.OnBallHit(hitType, bestCatcher);

			// Only the hit type reaches validators; the best catcher is dropped.
			_remainingAchievements.ForEach(validator => validator.OnBallHit(hitType));
		}

		protected override void OnBallThrownAttempt(Fielder thrower, Fielder receiver, eThrowType throwType, float catchTime)
		{
			base.OnBallThrownAttempt(thrower, receiver, throwType, catchTime);

			_remainingAchievements.ForEach(validator => validator.OnBallThrownAttempt(thrower, receiver, throwType, catchTime));
		}

		protected override void OnOutroStarted()
		{
			base.OnOutroStarted();

			_remainingAchievements.ForEach(validator => validator.OnOutroStarted());
		}

		protected override void OnHalfInningChanged()
		{
			base.OnHalfInningChanged();

			_remainingAchievements.ForEach(validator => validator.OnHalfInningChanged());
		}

		protected override void OnBallCaught(Fielder receiver)
		{
			base.OnBallCaught(receiver);

			_remainingAchievements.ForEach(validator => validator.OnBallCaught(receiver));
		}
		
		protected override void OnPitcherSub(bool forcedSub)
		{
			base.OnPitcherSub(forcedSub);

			_remainingAchievements.ForEach(validator => validator.OnPitcherSub(forcedSub));
		}
	}
}
