/*
 * Achievement enums: the game mode, time span, achievement kind, hit type, language, opponent kind
 * and trophy tier.
 */
namespace AchievementData
{
	/// <summary>
	/// Each mode after INVALID is its own bit, from 1 to 0x20, so several modes can be ORed into
	/// one value.
	/// </summary>
	public enum AchievementMode
	{
		/// <summary>
		/// No mode: an achievement read without a Mode value matches no game.
		/// </summary>
		INVALID = 0,
		Seasons = 1,
		StandAlonePostSeason = 2,
		OnlineRanked = 4,
		OnlineFriendly = 8,
		LocalMultiplayer = 0x10,
		Exhibition = 0x20
	}

	public enum AchievementSpanTime
	{
		Any,
		Inning,
		Game,
		Season,
		FullGame
	}

	public enum AchievementType
	{
		RBI,
		HomeRun,
		HitByPitch,
		StrikeOutsThrown,
		GrandSlam,
		StealBase,
		PlayAGame,
		WinAllStarGame,
		WinWorldSeries,
		WalkOffHomeRun,
		PlayInAllStadiums,
		SweepPostSeason,
		KnockOutStarter,
		ABPitchCount,
		ReachPostseason,
		ScoreEveryInning,
		SavesInARow,
		WinsInARow,
		FinalScore
	}

	public enum HitType
	{
		Single,
		Double,
		Triple,
		HR,
		/// <summary>
		/// Count is 4, one past the four hit kinds, so it gives their number; Language.Count works
		/// the same way.
		/// </summary>
		Count
	}

	public enum Language
	{
		English,
		French,
		German,
		Spanish,
		Count
	}

	public enum SecondPlayer
	{
		Any,
		Human,
		AIOrOnlineRanked
	}

	public enum TrophyValue
	{
		Bronze,
		Silver,
		Gold,
		Platinum
	}
}
