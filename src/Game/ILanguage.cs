/*
 * Supplies a Unity SystemLanguage through a single Get call.
 */
using UnityEngine;
namespace Game
{
	public interface ILanguage
	{
		SystemLanguage Get();
	}
}
