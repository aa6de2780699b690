/*
 * Marks a field or property, at most once, for a debug menu, carrying a display name and a
 * category that both default to placeholder text.
 */
namespace GameFramework.debug
{

	using System;

	[AttributeUsage(
		AttributeTargets.Property |
		AttributeTargets.Field,
		AllowMultiple = false
	)]
	public class DebugMenuInspectAttribute : Attribute
	{
		public DebugMenuInspectAttribute(
			string displayName = "No name",
			string category = "No Category")
		{
			DisplayName = displayName;
			Category = category;
		}

		public string Category { get; private set; }
		public string DisplayName { get; private set; }
	}

}
