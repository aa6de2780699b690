/*
 * Holds one crowd spike: its value, lifetime and timestamp.
 */
namespace Game
{
	public struct CrowdSpike
	{
		public float crowdSpikeValue { get; set; }
		public double crowdSpikeLifetime { get; set; }
		public double crowdSpikeTimestamp { get; set; }
	}
}
