/*
 * Serializable colour set, picked by Format, that PostSeasonHubCalendarObject applies to one
 * cell's labels, sprites and banding.
 */
using UnityEngine;

[System.Serializable]
public class PostSeasonHubCalendarColor
{
	public PostSeasonHubCalendarObject.eCalendarObjectFormat Format;
	public Color LeftSectionColor;
	public Color RightSectionColor;
	public Color FontColor;
	public Color SelectedOutlineColor;
	public Color BandingColor;
	public Color FontColor2;
}
