/*
 * Serializable colour set, picked by Format, for one regular-season calendar cell state.
 */
using UnityEngine;

[System.Serializable]
public class SeasonHubCalendarColor
{
	public SeasonHubCalendarObject.eCalendarObjectFormat Format;
	public Color LeftSectionColor;
	public Color RightSectionColor;
	public Color FontColor;
	public Color SelectedOutlineColor;
}
