/*
 * Stores a save version as a single int that SetFrom reads from a stream and Serialize writes to
 * one as 4 bytes in BitConverter's machine byte order.
 */
using GameFramework.SaveGame;
using System.IO;
using UnityEngine;

namespace Game
{
   [System.Serializable]
   public class Version : GameFramework.IVersion
   {
      [SerializeField]
      private int _version;

      private const int kInvalidVersion = int.MaxValue;
      private const int kSizeofVersion = 4;

      #region Public API
      public int Number { get { return _version; } }

      public override string ToString()
      {
         return _version.ToString();
      }
      #endregion

      #region IVersion
      public void SetFrom(Stream stream)
      {
         // A stream shorter than 4 bytes yields int.MaxValue, which IsCompatible rejects.
         if( stream.Length >= kSizeofVersion )
         {
            byte[] buffer = new byte[kSizeofVersion];
            stream.Read(buffer, 0, kSizeofVersion);

            _version = System.BitConverter.ToInt32(buffer, 0);
         }
         else _version = kInvalidVersion;
      }
	
		public void Serialize( Stream stream ) {
			byte[] serializedBuffer = System.BitConverter.GetBytes(_version);
			stream.Write( serializedBuffer, 0, kSizeofVersion );
		}
	
		/// <summary>
		/// Only checks that the other object is a Version with a readable number; this version's
		/// own number is not compared.
		/// </summary>
		public bool IsCompatible( GameFramework.IVersion olderVersion ) {
			Version other = olderVersion as Version;
			return other != null && other._version != kInvalidVersion;
		}
      #endregion
   }

}
