namespace Game
{
	/// <summary>
	/// Sizes of a simulated team's game data.
	/// </summary>
	public static class SimulationProcessor
	{
		/// <summary>
		/// Slots of a batting order: the nine batters, one list of used batters per slot.
		/// </summary>
		public const int kDefaultMaxLineupSize = 9;
	}
}
