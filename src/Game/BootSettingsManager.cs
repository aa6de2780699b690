/*
 * Stores the frame-rate cap and vertical-sync choices in PlayerPrefs as integers; a setting that
 * was never saved reads as Disabled.
 */
using System.Diagnostics;
using UnityEngine;

namespace Game
{
    public class BootSettingsManager
    {
        private string		_maxFpsKey					= "MaxFps";
        private string 		_verticalSyncKey			= "VerticalSync";

		public BootSettingsManager()
		{
		}
       
        /// <summary>
        /// Calls to this method are removed at compile time unless UNITY_STANDALONE_WIN or
        /// UNITY_STANDALONE_OSX is defined.
        /// </summary>
        [Conditional ("UNITY_STANDALONE_WIN")]
        [Conditional ("UNITY_STANDALONE_OSX")]
        public void LoadAndSetComputerSettings()
        {
        }

		public eMaxFpsType MaxFpsType 
		{
			get 
			{
				// The HasKey check makes an unsaved setting fall back to Disabled rather than the
				// plain 0 that GetInt gives for a missing key.
				if( PlayerPrefs.HasKey( _maxFpsKey ) )
					return (eMaxFpsType)PlayerPrefs.GetInt( _maxFpsKey );
				return eMaxFpsType.Disabled;
			}
			set 
			{
				PlayerPrefs.SetInt( _maxFpsKey, (int)value );
			}
		}

		public eVsyncType VsyncType 
		{ 
			get 
			{
				if( PlayerPrefs.HasKey( _verticalSyncKey ) )
					return (eVsyncType)PlayerPrefs.GetInt(_verticalSyncKey);
				return eVsyncType.Disabled;
			}
			set 
			{
				PlayerPrefs.SetInt(_verticalSyncKey, (int)value);
			}
		}
	}
}
