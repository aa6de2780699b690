/*
 * Handler that takes a float deltaTime; IExecute's events use it.
 */
namespace Game
{
	public delegate void OnExecute(float deltaTime);
}
