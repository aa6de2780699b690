/*
 * Exposes an Initialized event whose OnInitialized handlers receive the raising object.
 */
namespace Game
{
	public interface IAsyncInitialization
	{
		event OnInitialized Initialized;
	}
}
