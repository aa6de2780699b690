namespace GameFramework.Content
{
	/// <summary>
	/// File naming of released content files. A released file is stored with its bits skipped,
	/// which FileLoadTask recognises by this extension or by its place inside an archive.
	/// </summary>
	public static class ReleaseTask
	{
		public const string kReleaseExtension = ".rtcheck";
	}
}
