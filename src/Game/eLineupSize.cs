namespace Game
{
	/// <summary>
	/// Slots of a lineup card: the nine batting slots come first, then the pitcher's.
	/// </summary>
	public enum eLineupSize
	{
		/// <summary>
		/// Index of the pitcher's slot; every index below it is a batting slot.
		/// </summary>
		PitcherIndex = 9
	}
}
