/*
 * Count state of one at-bat; its uint fields cannot go negative.
 */
namespace Game
{
	public struct AtBatCount
	{
		public uint Strikes;

		public uint Balls;

		public uint PitchCount;
	}
}
