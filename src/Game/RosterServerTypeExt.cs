/*
 * Builds download URLs and file names for the roster bundle server. A URL is the protocol, then a
 * host, then the bundle path filled with the server tier name and the platform string. A non-empty
 * host in the global roster-update settings overrides both built-in hosts. The file-name helpers
 * return fixed names, or names built from a team's enum name.
 */
using GameFramework;
using UnityEngine;

namespace Game
{
	public static class RosterServerTypeExt
	{

		private const string _kProtocol							= "http://";
		/// <summary>
		/// {0} receives the tier name from _kServerTypeString and {1} receives the platform string.
		/// </summary>
		private const string _kBundlePath						= "/rbi17-client-bundles-{0}/{1}/";

		public const string _kInternalServerAddress	= "203.0.113.77";
		public const string _kExternalServerAddress	= "roster-bundles.example";

		private const string _kInternalServerUrlFormat			= _kProtocol + _kInternalServerAddress + _kBundlePath;
		private const string _kExternalServerUrlFormat			= _kProtocol + _kExternalServerAddress + _kBundlePath;

		/// <summary>
		/// The eRosterServerType value, cast to int, indexes this array. A value outside 0..3
		/// throws IndexOutOfRangeException.
		/// </summary>
		private static readonly string[]	_kServerTypeString					= new string[] { "dev", "qa", "stage", "live" };


		public static string GetUrl(this eRosterServerType serverType, eServer server)
		{
			string platformStr = GetPlatformString();
			string address = ManagerSingleton<GlobalData>.Instance.RosterUpdateSettings.RosterServerAddress;
			// The configured address wins over the server argument. For example, tier index 1
			// fills the path as /rbi17-client-bundles-qa/Android/.
			if (!string.IsNullOrEmpty(address))
			{
				return string.Format(_kProtocol + address + _kBundlePath, _kServerTypeString[(int)serverType], platformStr);
			}
			if (server == eServer.AWSExternal)
			{
				return string.Format(_kExternalServerUrlFormat, _kServerTypeString[(int)serverType], platformStr);
			}
			return  string.Format(_kInternalServerUrlFormat, _kServerTypeString[(int)serverType], platformStr);
		}

		/// <summary>
		/// Ignores both the configured override and serverType, and returns only one of the two
		/// built-in hosts.
		/// </summary>
		public static string GetAddress(this eRosterServerType serverType, eServer server)
		{
			if (server == eServer.AWSExternal)
			{
				return _kExternalServerAddress;
			}
			return _kInternalServerAddress;
		}

		public static string GetRosterFileNameOnServer()
		{
			string rosterFilename = "UpdatedRoster.archive";
			return rosterFilename;
		}

		/// <summary>
		/// The team's enum name sits between the fixed prefix and the .archive suffix.
		/// WriteLocalRosterTask uses this same name as the local path for a team's picture file.
		/// </summary>
		public static string GetPictureFileNameOnServer (eTeam team, bool useKey )
		{
			string pictureFilename = "UpdatedPPictures_" + team.ToString() + ".archive";
			return pictureFilename;
		}

		public static string GetPictureVersionFileNameOnServer( eTeam team )
		{
			string pictureFilename = "UpdatedPPictures_" + team.ToString() + ".rtcheck";
			return pictureFilename;
		}

		/// <summary>
		/// The returned value fills {1} of the bundle path in GetUrl.
		/// </summary>
		public static string GetPlatformString()
		{
			return "Android";
		}
	}
} //namespace Game
