/*
 * Maps a save-data type to its file name by comparing the generic argument against three known
 * types; any other type gets "unknown".
 */
namespace Game.SaveGame
{
	public static class Filenames
	{
		public static string GetFilename<DataType>()
		{
			string filename = "unknown";
			
			if (typeof(DataType) == typeof(Options))
			{
				filename = "options";
			}
			else if (typeof(DataType) == typeof(GameProgress))
			{
				filename = "rbi";
			}
			else if (typeof(DataType) == typeof(RosterCollection))
			{
				filename = "rosters";
			}
			
			return filename;
		}
	}
}
