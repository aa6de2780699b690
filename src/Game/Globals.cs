namespace Game
{
	/// <summary>
	/// Sizes shared by the byte layouts of the saved data.
	/// </summary>
	public static class Globals
	{
		/// <summary>
		/// Bytes taken by one int (and by one uint or float) in a saved buffer.
		/// </summary>
		public const int kIntSizeBytes = sizeof(int);
	}
}
