/*
 * Holds a leaderboard's ID, title and text, plus separate global and friends score lists. Both
 * lists are created empty at field initialization, so they are non-null after either constructor.
 */
using System;
using System.Collections.Generic;


//! Contains all the informations about a leaderboard
public class GamePlatformLeaderboard
{
	public string LeaderboardId;
	public string Title;
	public string Text;

	public List<GamePlatformScore> Scores = new List<GamePlatformScore>();
	public List<GamePlatformScore> FriendsScore = new List<GamePlatformScore>();


	public GamePlatformLeaderboard()
	{
		// Both ID and title become empty strings; Text is left null.
		this.Init(String.Empty, String.Empty);
	}

	public GamePlatformLeaderboard(string leaderboardId, string title)
	{
		this.Init(leaderboardId, title);
	}

	private void Init(string leaderboardId, string title)
	{
		this.LeaderboardId = leaderboardId;
		this.Title = title;
	}

	public override string ToString()
	{
		return String.Format("<Leaderboard> LeaderboardId: {0}, Title: {1}", this.LeaderboardId, this.Title);
	}
}
