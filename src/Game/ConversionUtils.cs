namespace Game
{
	/// <summary>
	/// Factors that turn the imperial units of the tuning data into the metres and seconds the
	/// simulation uses.
	/// </summary>
	public static class ConversionUtils
	{
		public const float kInchToMeter = 0.0254f;

		public const float kFootToMeter = 0.3048f;

		/// <summary>
		/// One mile (1609.344 m) per hour (3600 s).
		/// </summary>
		public const float kMilesPerHourToMetersPerSecond = 0.44704f;
	}
}
