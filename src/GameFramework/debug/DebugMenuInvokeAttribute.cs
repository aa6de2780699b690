/*
 * Marks a method, at most once, with the name a debug menu shows for it.
 */
namespace GameFramework.debug
{

	using System;

	[AttributeUsage(
		AttributeTargets.Method,
		AllowMultiple = false
	)]
	public class DebugMenuInvokeAttribute : Attribute
	{
		public DebugMenuInvokeAttribute( string displayName = "No name" )
		{
			DisplayName = displayName;
		}

		public string DisplayName { get; private set; }
	}

}
