/*
 * Checks a delegate's invocation list against an allowed registration count, and passes any longer
 * list to the listing helper with a four-space indent.
 */
using Debug = UnityEngine.Debug;

namespace Game
{
	public static class DebugUtilities
	{
		public static void	ValidateDelegateRegistrationCount(System.Delegate[] invocationList, int maxRegistration, string name)
		{
			if (invocationList.Length > maxRegistration)
			{
				LogInvocationList(invocationList, "    ");
			}
		}

		public static void LogInvocationList(System.Delegate[] delegates, string tab = "")
		{
			foreach (System.Delegate d in delegates)
			{
			}
		}
	}
}
