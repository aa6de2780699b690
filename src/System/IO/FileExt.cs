using System.Runtime.InteropServices;
using System.IO;

namespace System.IO
{
	/// <summary>
	/// File ext.
	/// </summary>
	[ComVisible(true)]
	public  static class FileExt
	{
		/// <summary>
		/// Check if the file exists or not
		/// </summary>
		/// <returns><c>true</c>, if exists was checked, <c>false</c> otherwise.</returns>
		/// <param name="path">Filename.</param>
		public static bool Exists(string path)
		{
			// Returns true only when FileInfo reports the path as an existing file; a directory
			// path gives false.
			bool bReturn = true;

			FileInfo fileInfo = new FileInfo(path);
			if (fileInfo != null && fileInfo.Exists == bReturn)
			{
				return true;
			}
			else
			{
				return false;
			}

		}

	}
}
