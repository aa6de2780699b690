/*
 * Plain data for one leaderboard entry. Category, FormattedValue and Alias start as empty strings
 * and Date as the default DateTime. ToString prints every field except PlayerId and IsFriend.
 */
using System;


//! Contains all the informations about a score
public class GamePlatformScore
{
	public string Category = String.Empty;
	public long Value;
	public long Context;
	public string PlayerId;
	public string FormattedValue = String.Empty;
	public DateTime Date = new DateTime();
	public int Rank = 0;
	public string Alias = String.Empty; //! The player's gamename for the score
	public bool IsFriend = false;

	/// <summary>
	/// This defaults to 0 and, within this class, is only printed by ToString.
	/// </summary>
	public int MaxRange = 0;


	public override string ToString()
	{
		return String.Format("<Score> category: {0}, formattedValue: {1}, date: {2}, rank: {3}, alias: {4}, maxRange: {5}, value: {6}, context: {7}",
			this.Category, this.FormattedValue, this.Date, this.Rank, this.Alias, this.MaxRange, this.Value, this.Context);
	}
}
