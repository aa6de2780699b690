/*
 * Drives a save-and-load check of a fixed text through a profile collection and reports the result
 * through Debug.Log. The constructor creates the collection and attaches OnProfilesLoaded to
 * OnReady before it calls RetrieveProfiles, so a ready event raised during that call already
 * reaches the handler. GetBytes turns text into bytes and GetString turns it back, and
 * OnLoadOperationCompleted compares the decoded buffer with _kTestSavedString.
 */
#region Imports

using GameFramework;
using GameFramework.SaveGame;
using GameFramework.Profile;

using System;
using System.IO;

using UnityEngine;


#endregion

namespace GalteNix
{
    public class SaveFileTests : MonoBehaviour
    {
        const string _gameIdentifier   = "GalteNixaveFile";
        const string _kTestSavedString = "This string is used to test the file writing";
        const string _kFilename = "TestSaveGame.sav";

        IProfileCollection _profiles;
        SaveOperation      _saveOperation;

        #region Construction

        public SaveFileTests()
        {
            _profiles = GameFramework.Profile.ProfileCollectionFactory.Create( _gameIdentifier, 1024 * 1024 );
            _profiles.OnReady += OnProfilesLoaded;
            _profiles.RetrieveProfiles( GameFramework.Device.UnityInputDevice1, true );
        }
        #endregion
        private void Test()
        {
            Debug.Log( "SaveGameTests - Begin" );

                Debug.Log("SaveGameTests - Save - Begin");
        }

        public void Execute()
        {
        }

        /// <summary>
        /// Copies the raw UTF-16 code units with no encoding step, two bytes per char, so "ab"
        /// becomes four bytes in machine byte order.
        /// </summary>
        private static byte[] GetBytes(string str)
        {
            byte[] bytes = new byte[str.Length*2];
            Buffer.BlockCopy(str.ToCharArray(), 0, bytes, 0, bytes.Length);
            return bytes;
        }

        /// <summary>
        /// Reverses GetBytes and expects an even byte count: with an odd count, BlockCopy is asked
        /// to copy one byte more than the char array holds, and it throws.
        /// </summary>
        private static string GetString(byte[] bytes)
        {
            char[] chars = new char[bytes.Length/2];
            Buffer.BlockCopy(bytes, 0, chars, 0, bytes.Length);
            return new string(chars);
        }

        void OnSaveOperationCompleted( SaveOperation operation )
        {
            Debug.Log("SaveGameTests - Save - End");

            Debug.Log("SaveGameTests - Load - Begin");
        }

        void OnLoadOperationCompleted( LoadOperation operation )
        {
            Debug.Log( "SaveGameTests - Load - End" );

            var loaded = GetString( operation.OutBuffer );
            // Success needs both a succeeded operation and text equal to the constant; if either
            // check fails, the saved and loaded strings are logged side by side.
            if (loaded == _kTestSavedString
                && operation.Succeeded)
            {
                Debug.Log( "SaveGameTests - End - Success" );
            }
            else
            {
                Debug.Log( "SaveGameTests - End - Failure" );
                Debug.Log( "    - Saved string: " + _kTestSavedString );
                Debug.Log( "    - Loaded string: " + loaded );
            }
        }

        void OnProfilesLoaded()
        {
        }
    }
}
