/*
 * Handler for IAsyncInitialization.Initialized, which is passed the raising object.
 */
namespace Game
{
	public delegate void OnInitialized(IAsyncInitialization caller);
}
