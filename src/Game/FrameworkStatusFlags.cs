namespace Game
{
	/// <summary>
	/// Numbers of the status flags that the behaviour-tree actions set on a runner's StatusFlags.
	/// Where a status is also one of Runner.eStatusFlags it has the same number, so both name the
	/// same flag; the others come after the last of them.
	/// </summary>
	public static class FrameworkStatusFlags
	{
		public static class FrameworkStatus
		{
			public const uint IsWalkingToBase = (uint)Runner.eStatusFlags.Walking;
			public const uint LeadOff = (uint)Runner.eStatusFlags.LeadingOff;
			public const uint IsSwingToRun = (uint)Runner.eStatusFlags.SwingToRun;
			public const uint ApproachingBase = IsSwingToRun + 1;
			public const uint IsRunwayViolation = ApproachingBase + 1;
			public const uint IsInfieldFlyout = IsRunwayViolation + 1;
			public const uint HalfwayRun = IsInfieldFlyout + 1;
		}
	}
}
