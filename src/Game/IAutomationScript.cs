/*
 * Exposes a ScriptComplete event that carries the script and a success flag.
 */
namespace Game
{
	public interface IAutomationScript
	{
		event OnScriptComplete ScriptComplete;
	}
}
