namespace Game
{
	/// <summary>
	/// Kind of substitution being made.
	/// </summary>
	public enum PlayerSubtitutionType
	{
		Pitcher,
		Batter,
		DoublePitcher
	}
}
