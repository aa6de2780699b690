namespace GameFramework.Content
{
	/// <summary>
	/// File naming of the downloaded content archives; their byte layout is read by the global
	/// Archive class.
	/// </summary>
	public static class Archive
	{
		/// <summary>
		/// Extension of an archive file, as the roster server names them (UpdatedRoster.archive).
		/// </summary>
		public const string kArchiveExt = ".archive";
	}
}
