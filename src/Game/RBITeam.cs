/*
 * Holds one team's rosters in two sizes: a 16-player classic roster and a 25-player full roster,
 * each with its own pitcher list and four lineups (NL without a designated hitter, AL with one,
 * each against right- and left-handed pitching), plus reserves used by the full size. A team is
 * built with the eTeam constructor and filled by AddPitcher, AddActiveFielder and
 * AddReservePlayer. PrepareLineups then inserts the NL pitcher's batting slot and sorts
 * everything, and only after that can Validate check totals, rotations and duplicate field
 * positions. GetRosterData and GetCompleteRosterData hand out detached copies for one size, and
 * UpdateRosterData writes an edited copy back. SerializeToBuffer and the byte-array constructor
 * share one length-prefixed int32 layout, and the comma-separated string methods exchange lineups
 * and pitchers as online data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;

namespace Game
{
	/// <summary>
	/// Unity serializes the [SerializeField] lists. The fielder tracking lists and the all-star
	/// flag are neither Unity-serialized nor part of the byte layout, so they exist only on a team
	/// built with the eTeam constructor.
	/// </summary>
	[Serializable]
	public class RBITeam : ICloneable
	{
		/// <summary>
		/// Batting slot given to the pitcher in NL lineups. NL fielder orders at or above this
		/// value move down one place to make room for it.
		/// </summary>
		private static readonly int kPitcherDefaultLineupPosition = 9;
		/// <summary>
		/// Exact pitcher count a classic roster must have. AddPitcher fills it with rotations 1, 2,
		/// 3 and the closer. Subtracted from 16, it also gives 12, the highest batting order a
		/// classic lineup accepts.
		/// </summary>
		private static readonly int kClassicRosterPitcherCount = 4;
		/// <summary>
		/// Lowest pitcher count ValidateFullRoster accepts.
		/// </summary>
		private static readonly int kMinFullRosterPitcherCount = 7;
		public static readonly int kPitchersInRotation = 5;
		/// <summary>
		/// Rotation value that marks the closer. AddPitcher puts it on both lists, and both
		/// validators expect it directly after the starters once the lists are sorted.
		/// </summary>
		public static readonly int kCloserPitcherRotationPosition = 6;
		/// <summary>
		/// Doubles as the PlayerId of the NL pitcher's batting slot and as the RotationPosition of
		/// pitchers outside the rotation. SortPitchersByRotation pushes the latter to the end.
		/// </summary>
		public static readonly int kPitcherBatterEntryId = -1;
		/// <summary>
		/// Only ValidateLineup uses this, as the bound on how many leading lineup entries are
		/// compared for duplicate positions.
		/// </summary>
		public static readonly int kRequiredFielders = 9;
		public static readonly int kMaxReserveSize = 30;
		public static readonly int kMaxClassicPitcherSize = kClassicRosterPitcherCount;
		public static readonly int kMaxFullPitcherSize = 16;
		/// <summary>
		/// Roster size that selects the classic lists in the getters, the update method and the
		/// online-data methods. Any other size selects the full lists.
		/// </summary>
		public static readonly int kMaxClassicRosterSize = 16;
		/// <summary>
		/// Entry count that LineupObj.GetObjectSize budgets for each lineup.
		/// </summary>
		public static readonly int kMaxFullRosterSize = 25;
        /// <summary>
        /// Together with the reserve budget, these three values size GetObjectSize: 20 pitcher
        /// records across both lists, 8 lineup objects, and 7 list-count prefixes, one for each
        /// serialized list.
        /// </summary>
        private static readonly int kMaxPitcherData = 20;
        private static readonly int kMaxLineupData = 8;
		private static readonly int kNumListData = 7;

        /// <summary>
        /// Copies the seven serialized lists, cloning each pitcher and lineup so the copy shares no
        /// entry objects. Reserves are ints, so copying their values is enough. The all-star flag
        /// and fielder tracking lists stay at their defaults on the copy, so validation state does
        /// not carry over.
        /// </summary>
        public object Clone()
        {
            return new RBITeam { _reservePlayers = _reservePlayers.Select(item => item).ToList(),
                _classicPitcherList = _classicPitcherList.Select(item => item.Clone() as PitcherInfo).ToList(),
                _fullPitcherList = _fullPitcherList.Select(item => item.Clone() as PitcherInfo).ToList(),
                _NL_Classic_Lineups = _NL_Classic_Lineups.Select(item => item.Clone() as LineupObj).ToList(),
                _AL_Classic_Lineups = _AL_Classic_Lineups.Select(item => item.Clone() as LineupObj).ToList(),
                _NL_Full_Lineups = _NL_Full_Lineups.Select(item => item.Clone() as LineupObj).ToList(),
                _AL_Full_Lineups = _AL_Full_Lineups.Select(item => item.Clone() as LineupObj).ToList() };
        }

        /// <summary>
        /// Writes the seven lists in a fixed order: reserves, classic pitchers, full pitchers, NL
        /// classic, AL classic, NL full, AL full. Each list is a 4-byte count followed by its
        /// items, and the method returns the offset just past the last byte. The byte-array
        /// constructor reads the same order, so both must change together. The caller sizes the
        /// buffer, and GetObjectSize gives the per-team budget.
        /// </summary>
        public int SerializeToBuffer(ref byte[] buffer, int ptr)
        {
            if (_reservePlayers != null)
            {
                // BitConverter uses the machine's byte order, so a buffer reads back correctly
                // only on a machine with the same endianness.
                Buffer.BlockCopy(BitConverter.GetBytes(_reservePlayers.Count), 0, buffer, ptr, 4); ptr += 4;
                for (int i = 0; i < _reservePlayers.Count; i++)
                {
                    Buffer.BlockCopy(BitConverter.GetBytes(_reservePlayers[i]), 0, buffer, ptr, 4); ptr += 4;
                }
            }
            else
            {
                // A null list is written as count 0, so it reads back as an empty list rather than
                // null.
                Buffer.BlockCopy(BitConverter.GetBytes(0), 0, buffer, ptr, 4); ptr += 4;
            }
            if (_classicPitcherList != null)
            {
                Buffer.BlockCopy(BitConverter.GetBytes(_classicPitcherList.Count), 0, buffer, ptr, 4); ptr += 4;
                for (int i = 0; i < _classicPitcherList.Count; i++)
                {
                    // Each pitcher advances ptr by its 8 bytes, so the next list's count lands
                    // directly after the last item.
                    ptr = _classicPitcherList[i].SerializeToBuffer(ref buffer, ptr);
                }
            }
            else
            {
                Buffer.BlockCopy(BitConverter.GetBytes(0), 0, buffer, ptr, 4); ptr += 4;
            }
            if (_fullPitcherList != null)
            {
                Buffer.BlockCopy(BitConverter.GetBytes(_fullPitcherList.Count), 0, buffer, ptr, 4); ptr += 4;
                for (int i = 0; i < _fullPitcherList.Count; i++)
                {
                    ptr = _fullPitcherList[i].SerializeToBuffer(ref buffer, ptr);
                }
            }
            else
            {
                Buffer.BlockCopy(BitConverter.GetBytes(0), 0, buffer, ptr, 4); ptr += 4;
            }
            if (_NL_Classic_Lineups != null)
            {
                Buffer.BlockCopy(BitConverter.GetBytes(_NL_Classic_Lineups.Count), 0, buffer, ptr, 4); ptr += 4;
                for (int i = 0; i < _NL_Classic_Lineups.Count; i++)
                {
                    // Each LineupObj writes its own entry count, followed by 12 bytes per entry.
                    ptr = _NL_Classic_Lineups[i].SerializeToBuffer(ref buffer, ptr);
                }
            }
            else
            {
                Buffer.BlockCopy(BitConverter.GetBytes(0), 0, buffer, ptr, 4); ptr += 4;
            }
            if (_AL_Classic_Lineups != null)
            {
                Buffer.BlockCopy(BitConverter.GetBytes(_AL_Classic_Lineups.Count), 0, buffer, ptr, 4); ptr += 4;
                for (int i = 0; i < _AL_Classic_Lineups.Count; i++)
                {
                    ptr = _AL_Classic_Lineups[i].SerializeToBuffer(ref buffer, ptr);
                }
            }
            else
            {
                Buffer.BlockCopy(BitConverter.GetBytes(0), 0, buffer, ptr, 4); ptr += 4;
            }
            if (_NL_Full_Lineups != null)
            {
                Buffer.BlockCopy(BitConverter.GetBytes(_NL_Full_Lineups.Count), 0, buffer, ptr, 4); ptr += 4;
                for (int i = 0; i < _NL_Full_Lineups.Count; i++)
                {
                    ptr = _NL_Full_Lineups[i].SerializeToBuffer(ref buffer, ptr);
                }
            }
            else
            {
                Buffer.BlockCopy(BitConverter.GetBytes(0), 0, buffer, ptr, 4); ptr += 4;
            }
            if (_AL_Full_Lineups != null)
            {
                Buffer.BlockCopy(BitConverter.GetBytes(_AL_Full_Lineups.Count), 0, buffer, ptr, 4); ptr += 4;
                for (int i = 0; i < _AL_Full_Lineups.Count; i++)
                {
                    ptr = _AL_Full_Lineups[i].SerializeToBuffer(ref buffer, ptr);
                }
            }
            else
            {
                Buffer.BlockCopy(BitConverter.GetBytes(0), 0, buffer, ptr, 4); ptr += 4;
            }
            // Example: 3 reserves, 4 classic and 9 full pitchers, and eight empty lineup objects
            // across the four lists give 7*4 + 3*4 + 13*8 + 8*4 = 176 bytes written.
            return ptr;
        }

        public static int GetObjectSize()
        {
            int size = 0;

            // Returns a fixed budget, not the number of bytes written: 8 lineups of 304 bytes, 20
            // pitchers of 8 bytes, 30 reserves of 4 bytes and 7 counts of 4 bytes give 2432 + 160
            // + 120 + 28 = 2740. SerializeToBuffer stays inside it only while the lists stay
            // within those counts and each lineup within 25 entries.
            size = kMaxLineupData * RBITeam.LineupObj.GetObjectSize() +
                   kMaxPitcherData * RBITeam.PitcherInfo.GetObjectSize() +
                   kMaxReserveSize * sizeof(int) +
                   kNumListData * sizeof(int);

            return size;
        }

        // for deserializing complete RBITeamCollection from buffer
        public RBITeam(byte[] data, ref int ptr)
        {
            // Reads exactly what SerializeToBuffer writes, list by list, advancing the caller's
            // ptr so a following team starts where this one ends. The fielder tracking lists stay
            // null here, so AddActiveFielder and Validate need a team from the eTeam constructor
            // instead.
            int keyCount = BitConverter.ToInt32(data, ptr); ptr += 4;
            // A negative count makes the List constructor throw ArgumentOutOfRangeException.
            _reservePlayers = new List<int>(keyCount);
            for (int i = 0; i < keyCount; ++i)
            {
                _reservePlayers.Add(BitConverter.ToInt32(data, ptr)); ptr += 4;
            }
            keyCount = BitConverter.ToInt32(data, ptr); ptr += 4;
            _classicPitcherList = new List<PitcherInfo>(keyCount);
            for (int i = 0; i < keyCount; ++i)
            {
                _classicPitcherList.Add(new PitcherInfo(data, ref ptr));
            }
            keyCount = BitConverter.ToInt32(data, ptr); ptr += 4;
            _fullPitcherList = new List<PitcherInfo>(keyCount);
            for (int i = 0; i < keyCount; ++i)
            {
                _fullPitcherList.Add(new PitcherInfo(data, ref ptr));
            }
            keyCount = BitConverter.ToInt32(data, ptr); ptr += 4;
            _NL_Classic_Lineups = new List<LineupObj>(keyCount);
            for (int i = 0; i < keyCount; ++i)
            {
                _NL_Classic_Lineups.Add(new LineupObj(data, ref ptr));
            }
            keyCount = BitConverter.ToInt32(data, ptr); ptr += 4;
            _AL_Classic_Lineups = new List<LineupObj>(keyCount);
            for (int i = 0; i < keyCount; ++i)
            {
                _AL_Classic_Lineups.Add(new LineupObj(data, ref ptr));
            }
            keyCount = BitConverter.ToInt32(data, ptr); ptr += 4;
            _NL_Full_Lineups = new List<LineupObj>(keyCount);
            for (int i = 0; i < keyCount; ++i)
            {
                _NL_Full_Lineups.Add(new LineupObj(data, ref ptr));
            }
            keyCount = BitConverter.ToInt32(data, ptr); ptr += 4;
            _AL_Full_Lineups = new List<LineupObj>(keyCount);
            for (int i = 0; i < keyCount; ++i)
            {
                _AL_Full_Lineups.Add(new LineupObj(data, ref ptr));
            }
        }

        // for original constructing
        public RBITeam()
        {

        }

        // for api returned team data
        public RBITeam(eTeam team)
        {
            // The flag is set only for these two values. Its only effect is to skip the 25-player
            // total in ValidateFullRoster.
            _isAllStarTeam = (team == eTeam.NormalTeamCount || team == eTeam.NL_AllStar);
            // Every list starts empty rather than null, so the Add methods, PrepareLineups and
            // Validate can run on a fresh team.
            _classicFielders = new List<int>();
            _classicFieldersError = new List<int>();
            _fullFielders = new List<int>();
            _fullFieldersError = new List<int>();
            _reservePlayers = new List<int>();
            _classicPitcherList = new List<PitcherInfo>();
            _fullPitcherList = new List<PitcherInfo>();
            _NL_Classic_Lineups = new List<LineupObj>();
            _AL_Classic_Lineups = new List<LineupObj>();
            _NL_Full_Lineups = new List<LineupObj>();
            _AL_Full_Lineups = new List<LineupObj>();
            // Creates one LineupObj per pitching-position value in each of the four lists, so
            // indexing by (int)VsRightHanded or (int)VsLeftHanded always finds a lineup.
            for (int i = 0; i < (int) eRBITeamPitchingPosition.Count; i++)
            {
                _NL_Classic_Lineups.Add(new LineupObj());
                _AL_Classic_Lineups.Add(new LineupObj());
                _NL_Full_Lineups.Add(new LineupObj());
                _AL_Full_Lineups.Add(new LineupObj());
            }
        }

        /// <summary>
        /// Slot order for the four lineups in CompleteRosterData and for the lineupInfo list that
        /// AddActiveFielder reads. Count, which is 4, is also the number of lineups a fielder must
        /// reach to stay off the error lists.
        /// </summary>
        public enum eDatabaseLineupOrder
        {
            NL_RightHanded,
            NL_LeftHanded,
	        AL_RightHanded,
            AL_LeftHanded,
            Count
        }

		/// <summary>
		/// One fielder's place in one lineup: a field position plus a 1-based batting order, given
		/// before any NL pitcher shift.
		/// </summary>
		public class LineupData
		{
			public eRBITeamPosition Position;
			public int LineupOrder;

            public LineupData(int lineupOrder, eRBITeamPosition position)
			{
                LineupOrder = lineupOrder;
				Position = position;
			}
		}

        /// <summary>
        /// Player ids of bench players. Only the full roster uses them, since the classic paths
        /// pass null for reserves.
        /// </summary>
        [SerializeField]
        private List<int> _reservePlayers;
        public List<int> ReservePlayers
        {
            get { return _reservePlayers; }
        }

        /// <summary>
        /// Classic pitchers, kept in AddPitcher order until PrepareLineups sorts them by rotation.
        /// </summary>
        [SerializeField]
        private List<PitcherInfo> _classicPitcherList;
        public List<PitcherInfo> ClassicPitcherList
        {
            get { return _classicPitcherList; }
        }
        [SerializeField]
        private List<PitcherInfo> _fullPitcherList;
        public List<PitcherInfo> FullPitcherList
        {
            get { return _fullPitcherList; }
        }
        /// <summary>
        /// Each of these four lists holds one LineupObj per pitching position. The NL lists get the
        /// pitcher slot in PrepareLineups; the AL lists do not.
        /// </summary>
        [SerializeField]
        private List<LineupObj> _NL_Classic_Lineups;
        [SerializeField]
        private List<LineupObj> _AL_Classic_Lineups;
        [SerializeField]
        private List<LineupObj> _NL_Full_Lineups;
        [SerializeField]
        private List<LineupObj> _AL_Full_Lineups;
        /// <summary>
        /// Set by the eTeam constructor; it relaxes only the full roster total.
        /// </summary>
        private bool _isAllStarTeam;
        /// <summary>
        /// Filled by AddActiveFielder with players placed in at least one lineup of that size. The
        /// matching error lists hold the subset placed in some but not all four. Only Validate
        /// reads them.
        /// </summary>
        private List<int> _classicFielders;
        private List<int> _classicFieldersError;
        private List<int> _fullFielders;
        private List<int> _fullFieldersError;

		/// <summary>
		/// One batter: player id, field position and batting order. Its byte form is 12 bytes in
		/// the order id, position, order, shared by the byte constructor and SerializeToBuffer.
		/// </summary>
		[Serializable]
        public class LineupEntry : ICloneable  {

			[SerializeField]
            public eRBITeamPosition RbiPosition;
            [SerializeField]
            public int PlayerId;
            [SerializeField]
            public int LineupPosition;
            public LineupEntry() { }

            /// <summary>
            /// The argument order here (id, batting order, position) differs from the byte order
            /// (id, position, order).
            /// </summary>
            public LineupEntry(int playerId, int lineupPos, eRBITeamPosition position)
			{
                PlayerId = playerId;
                RbiPosition = position;
                LineupPosition = lineupPos;
			}

			public LineupEntry(LineupEntry otherEntry)
			{
				PlayerId = otherEntry.PlayerId;
				RbiPosition = otherEntry.RbiPosition;
				LineupPosition = otherEntry.LineupPosition;
			}

            public LineupEntry(byte[] data, ref int ptr)
            {
                PlayerId = BitConverter.ToInt32(data, ptr); ptr += 4;
                // The position is stored as its enum's int value.
                RbiPosition = (eRBITeamPosition)BitConverter.ToInt32(data, ptr); ptr += 4;
                LineupPosition = BitConverter.ToInt32(data, ptr); ptr += 4;
            }

            private static readonly int kNumLineupEntryIntParams = 3;

            /// <summary>
            /// Returns a new entry with the same three values; LineupObj.Clone relies on this for a
            /// deep copy.
            /// </summary>
            public object Clone()
            {
                return new LineupEntry(PlayerId, LineupPosition, RbiPosition);
            }

            public int SerializeToBuffer(ref byte[] buffer, int ptr)
            {
                Buffer.BlockCopy(BitConverter.GetBytes(PlayerId), 0, buffer, ptr, 4); ptr += 4;
                Buffer.BlockCopy(BitConverter.GetBytes((int)RbiPosition), 0, buffer, ptr, 4); ptr += 4;
                Buffer.BlockCopy(BitConverter.GetBytes(LineupPosition), 0, buffer, ptr, 4); ptr += 4;
                return ptr;
            }

            /// <summary>
            /// Fixed at 12 bytes; LineupObj.GetObjectSize multiplies it by 25.
            /// </summary>
            public static int GetObjectSize()
            {
                int size = 0;

                size = kNumLineupEntryIntParams * sizeof(int);

                return size;
            }
        }

        /// <summary>
        /// A pitcher's player id and rotation slot: 1 and up for starters, 6 for the closer, -1 for
        /// the rest. It is serialized as 8 bytes, id first.
        /// </summary>
        [Serializable]
		public class PitcherInfo : ICloneable {
			[SerializeField] 
			public int RotationPosition;
            [SerializeField]
            public int PlayerId;
            public PitcherInfo() { }

			public PitcherInfo(int playerId, int rotationPosition)
			{
				PlayerId = playerId;
				RotationPosition = rotationPosition;
			}

			public PitcherInfo(PitcherInfo otherInfo)
			{
				PlayerId = otherInfo.PlayerId;
				RotationPosition = otherInfo.RotationPosition;
			}

            public PitcherInfo(byte[] data, ref int ptr)
            {
                PlayerId = BitConverter.ToInt32(data, ptr); ptr += 4;
                RotationPosition = BitConverter.ToInt32(data, ptr); ptr += 4;
            }

            private static readonly int kNumPitcherInfoIntParams = 2;

            public object Clone()
            {
                return new PitcherInfo(PlayerId, RotationPosition);
            }

            /// <summary>
            /// Writes the id and then the rotation, the order the byte constructor reads them back.
            /// </summary>
            public int SerializeToBuffer(ref byte[] buffer, int ptr)
            {
                Buffer.BlockCopy(BitConverter.GetBytes(PlayerId), 0, buffer, ptr, 4); ptr += 4;
                Buffer.BlockCopy(BitConverter.GetBytes(RotationPosition), 0, buffer, ptr, 4); ptr += 4;
                return ptr;
            }

            public static int GetObjectSize()
            {
                int size = 0;

                size = kNumPitcherInfoIntParams * sizeof(int);

                return size;
            }
		}

        /// <summary>
        /// A detached copy of one lineup plus the pitchers and reserves for one roster size. Edits
        /// to it reach the team only if written back.
        /// </summary>
        public class RosterData
        {
            private List<LineupEntry> _fielders;
            public List<LineupEntry> Fielders { get { return _fielders; } }
            private List<PitcherInfo> _pitchers;
            public List<PitcherInfo> Pitchers { get { return _pitchers; } }
            private List<int> _reserves;
            public List<int> Reserves { get { return _reserves; } }

            public RosterData(List<LineupEntry> fielders, List<PitcherInfo> pitchers, List<int> reserves)
            {
                // Entries are copied one by one, so the NL pitcher entry shared between lineups
                // becomes a separate object here.
                _fielders = new List<LineupEntry>();

                for (int i = 0; i < fielders.Count; i++)
                {
                    _fielders.Add(new LineupEntry(fielders[i]));
                }

                _pitchers = new List<PitcherInfo>();

                for (int i = 0; i < pitchers.Count; i++)
                {
                    _pitchers.Add(new PitcherInfo(pitchers[i]));
                }

                // Null reserves, which is the classic case, stay null instead of becoming an empty
                // list.
                if (reserves != null)
                {
                    _reserves = new List<int>();

                    for (int i = 0; i < reserves.Count; i++)
                    {
                        _reserves.Add(reserves[i]);
                    }
                }
                else
                {
                    _reserves = null;
                }
            }

            /// <summary>
            /// Appends one item per fielder, in list order, to the strings passed in, then trims
            /// trailing commas. Example: entries (position 2, id 10) and (position 6, id 22),
            /// starting from empty strings, give positions "2,6" and playerIds "10,22". Existing
            /// text is kept, so pass empty strings. An empty lineup leaves both strings unchanged.
            /// </summary>
            public void ConvertLineupToOnlineData(ref string positions, ref string playerIds)
            {
                foreach (LineupEntry entry in _fielders)
                {
                    // The position is written as its enum's int value, which
                    // UpdateLineupFromOnlineData casts back.
                    positions += (int)entry.RbiPosition;
                    positions += ",";
                    playerIds += entry.PlayerId;
                    playerIds += ",";
                }
                char[] trim = { ',' };
                positions = positions.TrimEnd(trim);
                playerIds = playerIds.TrimEnd(trim);
            }

            /// <summary>
            /// Rebuilds the fielders from two parallel comma lists. Each entry's batting order is
            /// its index plus one, so order comes only from the position of the item in the string.
            /// Reserves are cleared here and not refilled.
            /// </summary>
            public void UpdateLineupFromOnlineData(string positions, string playerIds)
            {
                char[] split = { ',' };
                string[] positionStrings = positions.Split(split);
                string[] playerIdStrings = playerIds.Split(split);
                if (_reserves != null)
                {
                    _reserves.Clear();
                }
                // Both lists are cleared before any parsing, so an unparsable item leaves the
                // fielders partly rebuilt.
                _fielders.Clear();
                GameFramework.debug.Log.Network("positionStrings.Length = " + positionStrings.Length);
                GameFramework.debug.Log.Network("playerIdStrings.Length = " + playerIdStrings.Length);
                // The loop follows the positions list. A shorter id list throws
                // IndexOutOfRangeException, and an empty or non-numeric item throws in
                // Convert.ToInt32.
                for (int i = 0; i < positionStrings.Length; i++)
                {
                    int playerId = Convert.ToInt32(playerIdStrings[i]);
                    int lineupOrder = i + 1;
                    eRBITeamPosition position = (eRBITeamPosition)Convert.ToInt32(positionStrings[i]);
                    _fielders.Add(new LineupEntry(playerId, lineupOrder, position));
                }
            }
        }


        /// <summary>
        /// Like RosterData, but holds all four lineups of one size, in eDatabaseLineupOrder order.
        /// </summary>
        public class CompleteRosterData
        {
            private List<LineupEntry>[] _lineups;
            public List<LineupEntry>[] Lineups { get { return _lineups; } }
            private List<PitcherInfo> _pitchers;
            public List<PitcherInfo> Pitchers { get { return _pitchers; } }
            private List<int> _reserves;
            public List<int> Reserves { get { return _reserves; } }

            public CompleteRosterData(List<LineupEntry>[] lineups, List<PitcherInfo> pitchers, List<int> reserves)
            {
                // Exactly four slots, so lineups must supply at least four non-null lists.
                _lineups = new List<LineupEntry>[4];
                
                for (int j = 0; j < 4; j++)
                {
                    _lineups[j] = new List<LineupEntry>();

                    for (int i = 0; i < lineups[j].Count; i++)
                    {
                        _lineups[j].Add(new LineupEntry(lineups[j][i]));
                    }
                }

                _pitchers = new List<PitcherInfo>();

                for (int i = 0; i < pitchers.Count; i++)
                {
                    _pitchers.Add(new PitcherInfo(pitchers[i]));
                }

                if (reserves != null)
                {
                    _reserves = new List<int>();

                    for (int i = 0; i < reserves.Count; i++)
                    {
                        _reserves.Add(reserves[i]);
                    }
                }
                else
                {
                    _reserves = null;
                }

            }
            
        }

        /// <summary>
        /// Rotations 1, 2, 3 and the closer (6) go on both lists; 4 and 5 go on the full list only.
        /// Any other value, such as 0 or 7, is stored on the full list as -1, a pitcher outside the
        /// rotation. Nothing checks for duplicate ids or slots, so a repeat shows up later as a
        /// wrong count or a failed rotation check.
        /// </summary>
        public void AddPitcher(int playerId, int rotationPosition)
        {
            switch (rotationPosition)
            {
                case 1:
                case 2:
                case 3:
                case 6:
                    _classicPitcherList.Add(new PitcherInfo(playerId, rotationPosition));
                    _fullPitcherList.Add(new PitcherInfo(playerId, rotationPosition));
                    break;
                case 4:
                case 5:
                    _fullPitcherList.Add(new PitcherInfo(playerId, rotationPosition));
                    break;
                default:
                    _fullPitcherList.Add(new PitcherInfo(playerId, kPitcherBatterEntryId));
                    break;
            }
        }

        /// <summary>
        /// lineupInfo must hold at least four entries, read in eDatabaseLineupOrder order: NL vs
        /// right, NL vs left, AL vs right, AL vs left. The same four entries feed both the classic
        /// and the full lineups.
        /// </summary>
        public void AddActiveFielder(int playerId, List<LineupData> lineupInfo)
        {
            int i = 0;
            int fieldCount = 0;

            fieldCount = AddFielderToLineup(playerId, lineupInfo[i++], _NL_Classic_Lineups[(int)eRBITeamPitchingPosition.VsRightHanded], true, false) ? fieldCount + 1 : fieldCount;
            fieldCount = AddFielderToLineup(playerId, lineupInfo[i++], _NL_Classic_Lineups[(int)eRBITeamPitchingPosition.VsLeftHanded], true, false) ? fieldCount + 1 : fieldCount;
            fieldCount = AddFielderToLineup(playerId, lineupInfo[i++], _AL_Classic_Lineups[(int)eRBITeamPitchingPosition.VsRightHanded], true, true) ? fieldCount + 1 : fieldCount;
            fieldCount = AddFielderToLineup(playerId, lineupInfo[i++], _AL_Classic_Lineups[(int)eRBITeamPitchingPosition.VsLeftHanded], true, true) ? fieldCount + 1 : fieldCount;

            // Example: a player with batting order 13 in all four lineups is refused by every
            // classic lineup, so the count is 0 and he is simply left off the classic roster. If
            // only one lineup has order 13, the count is 3, so he is also recorded as an error.
            if (fieldCount > 0)
            {
                _classicFielders.Add(playerId);

                if (fieldCount < (int)eDatabaseLineupOrder.Count)
                {
                    _classicFieldersError.Add(playerId);
                }

            }

            fieldCount = 0;
            i = 0;

            // Full lineups accept any order, so this count always reaches 4 and the full error
            // list gains nothing on this path.
            fieldCount = AddFielderToLineup(playerId, lineupInfo[i++], _NL_Full_Lineups[(int)eRBITeamPitchingPosition.VsRightHanded], false, false) ? fieldCount + 1 : fieldCount;
            fieldCount = AddFielderToLineup(playerId, lineupInfo[i++], _NL_Full_Lineups[(int)eRBITeamPitchingPosition.VsLeftHanded], false, false) ? fieldCount + 1 : fieldCount;
            fieldCount = AddFielderToLineup(playerId, lineupInfo[i++], _AL_Full_Lineups[(int)eRBITeamPitchingPosition.VsRightHanded], false, true) ? fieldCount + 1 : fieldCount;
            fieldCount = AddFielderToLineup(playerId, lineupInfo[i++], _AL_Full_Lineups[(int)eRBITeamPitchingPosition.VsLeftHanded], false, true) ? fieldCount + 1 : fieldCount;

            if (fieldCount > 0)
            {
                _fullFielders.Add(playerId);

                if (fieldCount < (int)eDatabaseLineupOrder.Count)
                {
                    _fullFieldersError.Add(playerId);
                }
            }
        }

        /// <summary>
        /// Adds an entry and reports whether it was accepted; only classic lineups can refuse one.
        /// </summary>
        public bool AddFielderToLineup(int playerId, LineupData lineupData, LineupObj lineupObj, bool isClassic, bool useDH)
        {
            bool success = false;

            // Classic lineups accept batting orders up to 12 (16 minus 4 pitchers); a higher order
            // returns false.
            if (isClassic)
            {
                if (useDH)
                {
                    if (lineupData.LineupOrder <= kMaxClassicRosterSize - kClassicRosterPitcherCount /* since DH is on, pitcher pos is 10 */)
                    {
                        lineupObj.Lineup.Add(new LineupEntry(playerId, lineupData.LineupOrder, lineupData.Position));
                        success = true;
                    }
                }
                else
                {
                    // Without a DH the pitcher bats 9th, so orders 9 and up move down one: 9
                    // becomes 10 and 12 becomes 13. The range test below uses the uncorrected
                    // order, so 12 is still accepted.
                    int correctedLineupPosition = lineupData.LineupOrder;

                    if (correctedLineupPosition >= kPitcherDefaultLineupPosition)
                    {
                        correctedLineupPosition++;
                    }

                    if (lineupData.LineupOrder <= kMaxClassicRosterSize - kClassicRosterPitcherCount)
                    {
                        lineupObj.Lineup.Add(new LineupEntry(playerId, correctedLineupPosition, lineupData.Position));
                        success = true;
                    }
                }
            }
            else
            {
                int correctedLineupPosition = lineupData.LineupOrder;

                // if we're not using DH for the NL team then correct the positions.
                // this should never get hit for an AL team.
                if (!useDH && correctedLineupPosition >= kPitcherDefaultLineupPosition)
                {
                    correctedLineupPosition++;
                }

                // Full lineups are never refused.
                lineupObj.Lineup.Add(new LineupEntry(playerId, correctedLineupPosition, lineupData.Position));
                success = true;
            }

            return success;
        }

        /// <summary>
        /// There is no duplicate or size check, and the list must exist, as it does after the eTeam
        /// constructor.
        /// </summary>
        public void AddReservePlayer(int playerId)
        {
            _reservePlayers.Add(playerId);
        }

        /// <summary>
        /// The body is empty, so every message the validators build is discarded and their bool
        /// results are the only outcome.
        /// </summary>
        public void ValidateErrorMessage(string msg)
        {
        }
        
        /// <summary>
        /// Runs the classic checks first and stops on their failure, so full-roster problems are
        /// reported only once the classic roster passes. Call it after PrepareLineups, since the
        /// rotation checks assume sorted pitcher lists.
        /// </summary>
        public bool Validate()
        {
            if (!ValidateClassicRoster())
            {
                ValidateErrorMessage("Invalid Classic Roster");
                return false;
            }

            if (!ValidateFullRoster())
            {
                ValidateErrorMessage("Invalid Full Roster");
                return false;
            }

            return true;
        }

		/// <summary>
		/// Checks in this order: no partly placed fielders, a total of 16, exactly four pitchers,
		/// rotations 1 up to the classic rotation count at the front of the sorted list, the closer
		/// directly after them, and finally no duplicate positions in any classic lineup.
		/// </summary>
		private bool ValidateClassicRoster()
		{
			if (_classicFieldersError.Count > 0)
			{
				foreach (var error in _classicFieldersError)
				{
					ValidateErrorMessage(string.Format("{0} is not found in all Classic16 lineups", error));
				}

				return false;
			}

			// Example: 12 fielders and 4 pitchers make 16. 13 fielders and 4 pitchers fail here,
			// before the pitcher count is even looked at.
			int rosterSize = _classicPitcherList.Count + _classicFielders.Count;

			if (rosterSize != 16)
			{
				ValidateErrorMessage(string.Format("Invalid Classic16 roster size: {0} (fielders: {1} pitchers: {2})",
					rosterSize, _classicFielders.Count, _classicPitcherList.Count));
				return false;
			}

            if (_classicPitcherList.Count != kClassicRosterPitcherCount)
            {
                ValidateErrorMessage(string.Format("Invalid number of Classic16 pitchers: {0}", _classicPitcherList.Count));
                return false;
            }

            // Relies on PrepareLineups having sorted the list by rotation; AddPitcher's input of
            // 1, 2, 3 and 6 then reads in that order.
            for (int i = 0; i < GameSetup._kNumPitchersInClassicRotation; i++)
            {
                if (_classicPitcherList[i].RotationPosition != i + 1)
                {
                    ValidateErrorMessage(string.Format("Failed to find Classic16 pitcher at rotation {0}", i + 1));
                    return false;
                }
            }

            // The index equal to the rotation count is the first slot after the starters, which is
            // where the closer must sort to.
            if (_classicPitcherList[GameSetup._kNumPitchersInClassicRotation].RotationPosition != kCloserPitcherRotationPosition)
            {
                ValidateErrorMessage(string.Format("Failed to find Classic16 closer"));
                return false;
            }

			// Both lists are checked before the results are combined, so duplicate reports come
			// from both.
			bool isValid = ValidateLineup(_NL_Classic_Lineups, true);
			bool isValid2 = ValidateLineup(_AL_Classic_Lineups, true);

			if (!isValid || !isValid2)
				return false;

			return true;
		}

		private bool ValidateFullRoster()
		{
			if (_fullFieldersError.Count > 0)
			{
				foreach (var error in _fullFieldersError)
				{
					ValidateErrorMessage(string.Format("{0} is not found in all Full25 lineups", error));
				}

				return false;
			}

			int rosterSize = _fullPitcherList.Count + _fullFielders.Count;

			// All-star teams skip only the 25-player total; the pitcher count, rotation and lineup
			// checks still apply.
			if (!_isAllStarTeam && (rosterSize != 25))
			{
				ValidateErrorMessage(string.Format("Invalid Full25 roster size: {0} (fielders: {1} pitchers: {2})",
					rosterSize, _fullFielders.Count, _fullPitcherList.Count));
				return false;
			}

			// Seven or more pitchers are needed: the starters, the closer and the rest.
			if (_fullPitcherList.Count < kMinFullRosterPitcherCount)
			{
				ValidateErrorMessage(string.Format("Invalid number of Full25 pitchers: {0}", _fullPitcherList.Count));
				return false;
			}

            // After sorting, -1 pitchers sit at the end, so this reads the starters in order. For
            // example, if the full rotation count were five, a sorted list of 1, 2, 3, 4, 5, 6, -1
            // would pass.
            for (int i = 0; i < GameSetup._kNumPitchersInFullRotation; i++)
            {
                if (_fullPitcherList[i].RotationPosition != i + 1)
                {
                    ValidateErrorMessage(string.Format("Failed to find Full25 pitcher at rotation {0}", i + 1));
                    return false;
                }
            }

            if (_fullPitcherList[GameSetup._kNumPitchersInFullRotation].RotationPosition != kCloserPitcherRotationPosition)
            {
                ValidateErrorMessage(string.Format("Failed to find Full25 closer"));
                return false;
            }

			bool isValid = ValidateLineup(_NL_Full_Lineups);
			bool isValid2 = ValidateLineup(_AL_Full_Lineups);

			if (!isValid || !isValid2)
				return false;

			return true;
		}

		/// <summary>
		/// Compares each entry with the later ones and records every clash instead of stopping at
		/// the first. Only the first nine entries are compared. After PrepareLineups' sort these
		/// are the nine lowest batting orders, which in NL lineups include the pitcher slot at 9.
		/// </summary>
		private bool ValidateLineup(List<LineupObj> lineupToCheck, bool isClassic16 = false)
		{
			bool success = true;
			
			for (int i = 0; i < lineupToCheck.Count; i++)
			{
				for(int j = 0; j < (lineupToCheck[i].Lineup.Count - 1); j++)
				{
					eRBITeamPosition currentCheck = lineupToCheck[i].Lineup[j].RbiPosition;

					// k stops at 9 whatever the lineup's length, so bench entries past the ninth
					// are never compared.
					for(int k = j + 1; k < kRequiredFielders; k++)
					{
						if(lineupToCheck[i].Lineup[k].RbiPosition == currentCheck)
						{
							string lineupname = isClassic16 ? "Classic16" : "Full25";
							ValidateErrorMessage(lineupname + " lineup #" + i + ": " + lineupToCheck[i].Lineup[j].PlayerId + " (lineup #: " + lineupToCheck[i].Lineup[j].LineupPosition + ") and "
							                     + lineupToCheck[i].Lineup[k].PlayerId + " (lineup #: " + lineupToCheck[i].Lineup[k].LineupPosition + ") are both set to " + currentCheck);
							
							success = false;
						}
					}
				}
			}
			
			return success;
		}

        /// <summary>
        /// Call this once, after all AddPitcher and AddActiveFielder calls and before Validate or
        /// the getters. A single entry object for the pitcher's batting slot is shared by all four
        /// NL lineups; AL lineups, which use a DH, get none. Calling it again adds a second pitcher
        /// slot.
        /// </summary>
        public void PrepareLineups()
        {
            LineupEntry pitcher = new LineupEntry(kPitcherBatterEntryId, kPitcherDefaultLineupPosition, eRBITeamPosition.StartingPitcher);
            _NL_Classic_Lineups[(int)eRBITeamPitchingPosition.VsRightHanded].Lineup.Add(pitcher);
            _NL_Classic_Lineups[(int)eRBITeamPitchingPosition.VsLeftHanded].Lineup.Add(pitcher);
            _NL_Full_Lineups[(int)eRBITeamPitchingPosition.VsRightHanded].Lineup.Add(pitcher);
            _NL_Full_Lineups[(int)eRBITeamPitchingPosition.VsLeftHanded].Lineup.Add(pitcher);
            // Sorting by batting order places the pitcher at 9 between the shifted NL fielders: 1
            // to 8, then the pitcher, then 10 and up.
            SortLineupByPosition(_NL_Classic_Lineups[(int)eRBITeamPitchingPosition.VsRightHanded].Lineup);
            SortLineupByPosition(_NL_Classic_Lineups[(int)eRBITeamPitchingPosition.VsLeftHanded].Lineup);
            SortLineupByPosition(_AL_Classic_Lineups[(int)eRBITeamPitchingPosition.VsRightHanded].Lineup);
            SortLineupByPosition(_AL_Classic_Lineups[(int)eRBITeamPitchingPosition.VsLeftHanded].Lineup);
            SortLineupByPosition(_NL_Full_Lineups[(int)eRBITeamPitchingPosition.VsRightHanded].Lineup);
            SortLineupByPosition(_NL_Full_Lineups[(int)eRBITeamPitchingPosition.VsLeftHanded].Lineup);
            SortLineupByPosition(_AL_Full_Lineups[(int)eRBITeamPitchingPosition.VsRightHanded].Lineup);
            SortLineupByPosition(_AL_Full_Lineups[(int)eRBITeamPitchingPosition.VsLeftHanded].Lineup);
            SortPitchersByRotation(_classicPitcherList);
            SortPitchersByRotation(_fullPitcherList);
        }

        /// <summary>
        /// List.Sort is not stable, so entries with equal batting orders may come out in any order.
        /// </summary>
        private void SortLineupByPosition(List<LineupEntry> lineup)
        {
            lineup.Sort((LineupEntry x, LineupEntry y) => { return x.LineupPosition.CompareTo(y.LineupPosition); });
        }

        /// <summary>
        /// -1 pitchers go after every rotation slot, and the rest sort ascending. Example: 6, -1,
        /// 2, 1 becomes 1, 2, 6, -1.
        /// </summary>
        private void SortPitchersByRotation(List<PitcherInfo> pitchers)
        {
            pitchers.Sort((PitcherInfo x, PitcherInfo y) =>
            {
                if (x.RotationPosition == kPitcherBatterEntryId)
                {
                    return 1;
                }
                else if (y.RotationPosition == kPitcherBatterEntryId)
                {
                    return -1;
                }
                else
                {
                    return x.RotationPosition.CompareTo(y.RotationPosition);
                }
            });
        }

        /// <summary>
        /// Picks classic when rosterSize is 16 and full for any other value, AL lineups when useDH
        /// is set and NL otherwise. It then takes the lineup at (int)pitcherHand, so eHandedness's
        /// numeric values must match the lineup slot order. Classic data has null reserves, and the
        /// returned object holds copies.
        /// </summary>
        public RosterData GetRosterData(bool useDH, eHandedness pitcherHand, int rosterSize)
        {
            List<PitcherInfo> pitcherList;
            List<int> reserveList;
            List<LineupObj> lineupSource;
            if (rosterSize == kMaxClassicRosterSize)
            {
                if (useDH)
                {
                    lineupSource = _AL_Classic_Lineups;
                }
                else
                {
                    lineupSource = _NL_Classic_Lineups;
                }
                pitcherList = _classicPitcherList;
                reserveList = null;
            }
            else
            {
                if (useDH)
                {
                    lineupSource = _AL_Full_Lineups;
                }
                else
                {
                    lineupSource = _NL_Full_Lineups;
                }
                pitcherList = _fullPitcherList;
                reserveList = _reservePlayers;
            }
            return new RosterData(lineupSource[(int)pitcherHand].Lineup, pitcherList, reserveList);
        }

        /// <summary>
        /// Gathers the four lineups of one size into eDatabaseLineupOrder slots. The
        /// CompleteRosterData constructor copies them, so the caller can edit the result and pass
        /// it to UpdateRosterData.
        /// </summary>
        public CompleteRosterData GetCompleteRosterData(int rosterSize)
        {
            List<PitcherInfo> pitcherList;
            List<int> reserveList;
            List<LineupEntry>[] lineupSource = new List<LineupEntry>[(int)eDatabaseLineupOrder.Count];
            if (rosterSize == kMaxClassicRosterSize)
            {
                lineupSource[(int)eDatabaseLineupOrder.AL_LeftHanded] = _AL_Classic_Lineups[(int)eRBITeamPitchingPosition.VsLeftHanded].Lineup;
                lineupSource[(int)eDatabaseLineupOrder.AL_RightHanded] = _AL_Classic_Lineups[(int)eRBITeamPitchingPosition.VsRightHanded].Lineup;
                lineupSource[(int)eDatabaseLineupOrder.NL_LeftHanded] = _NL_Classic_Lineups[(int)eRBITeamPitchingPosition.VsLeftHanded].Lineup;
                lineupSource[(int)eDatabaseLineupOrder.NL_RightHanded] = _NL_Classic_Lineups[(int)eRBITeamPitchingPosition.VsRightHanded].Lineup;
                pitcherList = _classicPitcherList;
                reserveList = null;
            }
            else
            {
                lineupSource[(int)eDatabaseLineupOrder.AL_LeftHanded] = _AL_Full_Lineups[(int)eRBITeamPitchingPosition.VsLeftHanded].Lineup;
                lineupSource[(int)eDatabaseLineupOrder.AL_RightHanded] = _AL_Full_Lineups[(int)eRBITeamPitchingPosition.VsRightHanded].Lineup;
                lineupSource[(int)eDatabaseLineupOrder.NL_LeftHanded] = _NL_Full_Lineups[(int)eRBITeamPitchingPosition.VsLeftHanded].Lineup;
                lineupSource[(int)eDatabaseLineupOrder.NL_RightHanded] = _NL_Full_Lineups[(int)eRBITeamPitchingPosition.VsRightHanded].Lineup;
                pitcherList = _fullPitcherList;
                reserveList = _reservePlayers;
            }
            return new CompleteRosterData(lineupSource, pitcherList, reserveList);
        }

        /// <summary>
        /// Replaces the four lineups, the pitcher list and, for the full size, the reserves with
        /// copies from updatedData. The existing list objects are cleared and refilled rather than
        /// replaced. The fielder tracking lists are untouched, so Validate still reflects what
        /// AddActiveFielder recorded. For the full size, updatedData.Reserves must not be null.
        /// </summary>
        public void UpdateRosterData(int rosterSize, CompleteRosterData updatedData)
        {
            List<PitcherInfo> pitcherList;
            List<int> reserveList;
            if (rosterSize == kMaxClassicRosterSize)
            {
                pitcherList = _classicPitcherList;
                reserveList = null;
                // NL LHP
                _NL_Classic_Lineups[(int)eRBITeamPitchingPosition.VsLeftHanded].Lineup.Clear();
                for (int i = 0; i < updatedData.Lineups[(int)eDatabaseLineupOrder.NL_LeftHanded].Count; i++)
                {
                    _NL_Classic_Lineups[(int)eRBITeamPitchingPosition.VsLeftHanded].Lineup.Add(
                        new LineupEntry(updatedData.Lineups[(int)eDatabaseLineupOrder.NL_LeftHanded][i]));
                }
                // NL RHP
                _NL_Classic_Lineups[(int)eRBITeamPitchingPosition.VsRightHanded].Lineup.Clear();
                for (int i = 0; i < updatedData.Lineups[(int)eDatabaseLineupOrder.NL_RightHanded].Count; i++)
                {
                    _NL_Classic_Lineups[(int)eRBITeamPitchingPosition.VsRightHanded].Lineup.Add(
                        new LineupEntry(updatedData.Lineups[(int)eDatabaseLineupOrder.NL_RightHanded][i]));
                }
                // AL LHP
                _AL_Classic_Lineups[(int)eRBITeamPitchingPosition.VsLeftHanded].Lineup.Clear();
                for (int i = 0; i < updatedData.Lineups[(int)eDatabaseLineupOrder.AL_LeftHanded].Count; i++)
                {
                    _AL_Classic_Lineups[(int)eRBITeamPitchingPosition.VsLeftHanded].Lineup.Add(
                        new LineupEntry(updatedData.Lineups[(int)eDatabaseLineupOrder.AL_LeftHanded][i]));
                }
                // AL RHP
                _AL_Classic_Lineups[(int)eRBITeamPitchingPosition.VsRightHanded].Lineup.Clear();
                for (int i = 0; i < updatedData.Lineups[(int)eDatabaseLineupOrder.AL_RightHanded].Count; i++)
                {
                    _AL_Classic_Lineups[(int)eRBITeamPitchingPosition.VsRightHanded].Lineup.Add(
                        new LineupEntry(updatedData.Lineups[(int)eDatabaseLineupOrder.AL_RightHanded][i]));
                }
            }
            else
            {
                pitcherList = _fullPitcherList;
                reserveList = _reservePlayers;
                // NL LHP
                _NL_Full_Lineups[(int)eRBITeamPitchingPosition.VsLeftHanded].Lineup.Clear();
                for (int i = 0; i < updatedData.Lineups[(int)eDatabaseLineupOrder.NL_LeftHanded].Count; i++)
                {
                    _NL_Full_Lineups[(int)eRBITeamPitchingPosition.VsLeftHanded].Lineup.Add(
                        new LineupEntry(updatedData.Lineups[(int)eDatabaseLineupOrder.NL_LeftHanded][i]));
                }
                // NL RHP
                _NL_Full_Lineups[(int)eRBITeamPitchingPosition.VsRightHanded].Lineup.Clear();
                for (int i = 0; i < updatedData.Lineups[(int)eDatabaseLineupOrder.NL_RightHanded].Count; i++)
                {
                    _NL_Full_Lineups[(int)eRBITeamPitchingPosition.VsRightHanded].Lineup.Add(
                        new LineupEntry(updatedData.Lineups[(int)eDatabaseLineupOrder.NL_RightHanded][i]));
                }
                // AL LHP
                _AL_Full_Lineups[(int)eRBITeamPitchingPosition.VsLeftHanded].Lineup.Clear();
                for (int i = 0; i < updatedData.Lineups[(int)eDatabaseLineupOrder.AL_LeftHanded].Count; i++)
                {
                    _AL_Full_Lineups[(int)eRBITeamPitchingPosition.VsLeftHanded].Lineup.Add(
                        new LineupEntry(updatedData.Lineups[(int)eDatabaseLineupOrder.AL_LeftHanded][i]));
                }
                // AL RHP
                _AL_Full_Lineups[(int)eRBITeamPitchingPosition.VsRightHanded].Lineup.Clear();
                for (int i = 0; i < updatedData.Lineups[(int)eDatabaseLineupOrder.AL_RightHanded].Count; i++)
                {
                    _AL_Full_Lineups[(int)eRBITeamPitchingPosition.VsRightHanded].Lineup.Add(
                        new LineupEntry(updatedData.Lineups[(int)eDatabaseLineupOrder.AL_RightHanded][i]));
                }
            }
            // Pitchers keep the order they have in updatedData; nothing here sorts them.
            pitcherList.Clear();
            for (int i = 0; i < updatedData.Pitchers.Count; i++)
            {
                pitcherList.Add(new PitcherInfo(updatedData.Pitchers[i]));
            }
            if (reserveList != null)
            {
                reserveList.Clear();
                for (int i = 0; i < updatedData.Reserves.Count; i++)
                {
                    reserveList.Add(updatedData.Reserves[i]);
                }
            }
        }

        /// <summary>
        /// Lists the pitchers of the globally set roster size as comma-separated ids, in list
        /// order. Rotation slots are not written, because UpdatePitchersFromOnlineData derives them
        /// from that order. An empty list gives an empty string.
        /// </summary>
        public string ConvertPitchersToOnlineData()
        {
            List<RBITeam.PitcherInfo> pitchers;
            if (ManagerSingleton<GlobalData>.Instance.RosterSize == RBITeam.kMaxClassicRosterSize)
            {
                pitchers = ClassicPitcherList;
            }
            else
            {
                pitchers = FullPitcherList;
            }

            string toReturn = string.Empty;

            foreach (PitcherInfo pitcher in pitchers)
            {
                toReturn += pitcher.PlayerId;
                toReturn += ",";
            }

            char[] trim = { ',' };
            return toReturn.TrimEnd(trim);
        }

        /// <summary>
        /// Rebuilds the pitchers from the global roster size's list. Rotation is implied by string
        /// order: 1 and up for the starters, then the closer (6), then -1 for the rest, as
        /// AddPitcher and Validate use. An empty or non-numeric
        /// item throws in Convert.ToInt32 after the list has already been cleared.
        /// </summary>
        public void UpdatePitchersFromOnlineData(string pitcherList)
        {
            List<RBITeam.PitcherInfo> pitchers;
            if (ManagerSingleton<GlobalData>.Instance.RosterSize == RBITeam.kMaxClassicRosterSize)
            {
                pitchers = ClassicPitcherList;
            }
            else
            {
                pitchers = FullPitcherList;
            }

            char[] split = { ',' };
            string[] pitcherIdStrings = pitcherList.Split(split);

            pitchers.Clear();
            int rotation = 1;
            // A reference comparison with ClassicPitcherList picks the rotation length for the
            // list chosen above.
            int rotationCount = (pitchers == ClassicPitcherList) ? GameSetup._kNumPitchersInClassicRotation : GameSetup._kNumPitchersInFullRotation;

            foreach (string id in pitcherIdStrings)
            {
                // Example with a rotation count of 3 and five ids: the rotations assigned are 1,
                // 2, 3, 6, -1.
                int rotationPosition = rotation <= rotationCount ? rotation : (rotation == rotationCount + 1 ? kCloserPitcherRotationPosition : kPitcherBatterEntryId);
                pitchers.Add(new PitcherInfo(Convert.ToInt32(id), rotationPosition));
                rotation++;
            }
        }

        /// <summary>
        /// Wraps one lineup list so it can be cloned and serialized as a count followed by 12-byte
        /// entries.
        /// </summary>
        [Serializable]
        public class LineupObj : ICloneable
        {
            [SerializeField]
            public List<LineupEntry> Lineup = new List<LineupEntry>();

            public LineupObj()
            {

            }

            /// <summary>
            /// Reads the count and entries that SerializeToBuffer writes, advancing the caller's
            /// ptr.
            /// </summary>
            public LineupObj(byte[] data, ref int ptr)
            {
                int keyCount = BitConverter.ToInt32(data, ptr); ptr += 4;
                Lineup = new List<LineupEntry>(keyCount);
                for (int i = 0; i < keyCount; ++i)
                {
                    Lineup.Add(new LineupEntry(data, ref ptr));
                }

            }

            /// <summary>
            /// Clones every entry, so the copy shares no entry objects, including the pitcher slot
            /// that NL lineups share.
            /// </summary>
            public object Clone()
            {
                return new LineupObj { Lineup = Lineup.Select(item => item.Clone() as LineupEntry).ToList() };
            }

            public int SerializeToBuffer(ref byte[] buffer, int ptr)
            {
                // A null Lineup is written as count 0 and reads back as an empty list.
                if (Lineup != null)
                {
                    Buffer.BlockCopy(BitConverter.GetBytes(Lineup.Count), 0, buffer, ptr, 4); ptr += 4;
                    for (int i = 0; i < Lineup.Count; i++)
                    {
                        ptr = Lineup[i].SerializeToBuffer(ref buffer, ptr);
                    }
                }
                else
                {
                    Buffer.BlockCopy(BitConverter.GetBytes(0), 0, buffer, ptr, 4); ptr += 4;
                }
                return ptr;
            }

            public static int GetObjectSize()
            {
                int size = 0;

                // Budget for a lineup of up to 25 entries: 25 * 12 + 4 = 304 bytes.
                size = kMaxFullRosterSize * RBITeam.LineupEntry.GetObjectSize() +
                       sizeof(int);

                return size;
            }
        }
    }
}
