/*
 * Handler for IAutomationScript.ScriptComplete, which is given the script and whether it
 * succeeded.
 */
namespace Game
{
	public delegate void OnScriptComplete(IAutomationScript script, bool isSuccess);
}
