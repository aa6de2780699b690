/*
 * Keeps the user's rosters plus a sorted list of their names, and serializes the rosters as one
 * byte array under the key "buffer": a 4-byte count followed by each roster's own encoding.
 * RBIRoster writes and reads its own bytes, advancing a shared offset.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Game.SaveGame {
	[Serializable]
	public class RosterCollection : ISerializable {
		public RosterCollection() {
			_userRosters = new List<RBIRoster>();
			_rosterNames = new List<string>();
			LoadRosterNames();
		}

		public RosterCollection(SerializationInfo info, StreamingContext context)
      {
			// The layout is the one ConvertHeadFileToByteArray writes, count first and then the
			// rosters back to back, and each RBIRoster constructor moves ptr past its own bytes.
			// _rosterNames is [NonSerialized] and is not rebuilt here; LoadRosterNames builds it.
			byte[] buffer = (byte[]) info.GetValue("buffer", typeof( byte[] ) );

			int ptr = 0;

			int count = BitConverter.ToInt32( buffer, ptr );
			ptr += 4;
			_userRosters = new List<RBIRoster>(count);
			for( int i = 0; i < count; i++ ) {
				_userRosters.Add(new RBIRoster(buffer, ref ptr));
			}
      }

      #region Member variables
		static readonly int kMaxNumSavedRosters = 50;
		List<RBIRoster> _userRosters;
      public List<RBIRoster> UserRosters { get { return _userRosters; } set { _userRosters = value; } }

		[NonSerialized]
		List<string> _rosterNames;
		public List<string> RosterNames { get { return _rosterNames ; } set { _rosterNames = value; } }
      #endregion

      #region Methods
		public void LoadRosterNames() {
			if( _rosterNames == null ) {
				_rosterNames = new List<string>( _userRosters.Count );
			} else {
				_rosterNames.Clear();
			}
			
			// Replaces the list prepared above with a fresh one built from the roster names and
			// sorts it with the default string comparer; duplicate names are kept.
			_rosterNames = _userRosters.Select( s => s.Name ).ToList();
			_rosterNames.Sort();
		}
      #endregion

      #region Serialization
      public void GetObjectData(SerializationInfo info, StreamingContext context)
      {
			// The buffer size is fixed by GetObjectSize with room for kMaxNumSavedRosters rosters,
			// not the current count, so the tail past the last roster stays zero.
			byte[] serializedBuffer = new byte[GetObjectSize()];

			int pointer = 0;
			serializedBuffer = ConvertHeadFileToByteArray(serializedBuffer, pointer);
	
			info.AddValue("buffer", serializedBuffer);
      }

		public byte[] ConvertHeadFileToByteArray( byte[] buffer, int ptr ) {

			if( _userRosters != null ) {
				System.Buffer.BlockCopy( BitConverter.GetBytes(_userRosters.Count), 0, buffer, ptr, 4 );
				ptr += 4;
				for( int q = 0; q < _userRosters.Count; ++q ) {
					ptr = _userRosters[q].SerializeToBuffer( ref buffer, ptr );
				}
			} else {
				System.Buffer.BlockCopy( BitConverter.GetBytes(0), 0, buffer, ptr, 4 );
				ptr += 4;
			}
			
			return buffer;
		}

      public static int GetObjectSize()
      {
         int size = 0;
         // For example, if RBIRoster.GetObjectSize() returned 100, this would be 4 + 50 × 100 =
         // 5004 bytes.
         size += 4 + (kMaxNumSavedRosters * RBIRoster.GetObjectSize()); // int:count + size per elem

         return size;
      }
      #endregion

   }

}
