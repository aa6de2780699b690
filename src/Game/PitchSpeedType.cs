/*
 * Pitch speeds: None -1, then Slow to Fast at 0–2, with Count 3.
 */
namespace Game
{
	public enum PitchSpeedType
	{
		None = -1,
		Slow,
		Medium,
		Fast,
		Count
	}
}
