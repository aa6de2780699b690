using System;


//! Contains all the informations about an achievement
public class GamePlatformAchievement
{
	public string Identifier;
	public string Title;
	public string UnachievedDescription;
	public string AchievedDescription;
	/// <summary>
	/// Stored as given by the platform. ToString prints it as percentComplete.
	/// </summary>
	public double CompletionRatio;
	public int CompletionSteps; //! Progress towards current target
	public int CompletionStepsTotal; //! Target of incremental achievements
	public bool IsUnlocked;
	public bool IsHidden;
	public DateTime LastReportedDate;
	public DateTime UnlockedDate;
	public int PointValue;

	/// <summary>
	/// Title and descriptions are left out of the log string.
	/// </summary>
	public override string ToString()
	{
		return String.Format("<Achievement> identifier: {0}, percentComplete: {1}, hidden: {2}, lastReported: {3}",
			this.Identifier, this.CompletionRatio, this.IsHidden, this.LastReportedDate);
	}
}
