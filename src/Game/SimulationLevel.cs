/*
 * Simulation granularity from Game down to Pitch, with Count at 4.
 */
namespace Game
{
	public enum SimulationLevel
	{
		Game,
		Inning,
		AtBat,
		Pitch,
		Count
	}
}
