namespace Game
{
	/// <summary>
	/// Reports whether an object is ready for the play to end.
	/// </summary>
	public interface ISimulationObject
	{
		bool IsReadyToEndPlay { get; }
	}
}
