/*
 * Reports the TeamSide that won, as a read-only property.
 */
namespace Game
{
	public interface IGameResult
	{
		TeamSide WinningSide { get; }
	}
}
