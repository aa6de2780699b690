/*
 * Pitch types with None at -1; the real types run 0–6, so Count is 7.
 */
namespace Game
{
	public enum PitchType
	{
		None = -1,
		Fastball,
		Changeup,
		Curveball,
		Cutter,
		Slider,
		Splitter,
		Knuckleball,
		Count
	}
}
