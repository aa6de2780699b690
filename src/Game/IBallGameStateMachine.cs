namespace Game
{
	/// <summary>
	/// Gives read-only access to the current eBallGameState of a state machine.
	/// </summary>
	public interface IBallGameStateMachine
	{
		eBallGameState State { get; }
	}
}
