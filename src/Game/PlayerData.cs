/*
 * Holds one player's serialized identity, appearance, batting and pitching style, handedness,
 * jersey number, team and per-position fielding history. All of it is fixed by the single large
 * constructor; afterwards only Id, FirstName and LastName can be reassigned, and everything else
 * is read-only. Batting, pitching and fielding statistics are attached separately through settable
 * properties that sit outside the serialized fields. Clone rebuilds a player from the stored
 * fields by calling that same constructor.
 */
using UnityEngine;


namespace Game
{
	[System.Serializable]
	public class PlayerData
	{
		[SerializeField]
		private int _id;
		[SerializeField]
		private string _firstName;
		[SerializeField]
		private string _lastName;
		[SerializeField]
		private string _displayName;
		[SerializeField]
		private eSkinTone _skinTone;
		[SerializeField]
		private int _bodySize;
		[SerializeField]
		private int _dateOfBirth;
		[SerializeField]
		private int _height;
		[SerializeField]
		private int _weight;
		[SerializeField]
		private eRBITeamPosition _naturalPosition;
		[SerializeField]
		private string _birthCity;
		[SerializeField]
		private string _birthState;
		[SerializeField]
		private string _birthCountry;
		[SerializeField]
		private eFacialHairType _facialHairType;
		[SerializeField]
		private eMustache _mustacheType;
		[SerializeField]
		private eHairType _hairType;
		[SerializeField]
		private eHairColor _hairColor;
		[SerializeField]
		private eBattingStance _battingStance;
		[SerializeField]
		private eBattingHeight _battingHeight;
		[SerializeField]
		private ePitchingWindup _pitchingWindup;
		[SerializeField]
		private ePitchingArmSlot _pitchingArmSlot;
		[SerializeField]
		private bool _knucklePitcher;
		[SerializeField]
		private eHandedness _batSide;
		[SerializeField]
		private eHandedness _throwSide;

		[SerializeField]
		private int _number;
		[SerializeField]
		private eTeam _team;

		[SerializeField]
		private PositionHistoryData _positionHistory;

		/// <summary>
		/// Stores every argument unchecked, in field order; Clone passes arguments in this exact
		/// order, so adding a field means updating the signature, the assignments and Clone
		/// together.
		/// </summary>
		public PlayerData(int id, string firstName, string lastName, string displayName, eSkinTone skinTone, int bodySize,
				int dateOfBirth, int height, int weight, eRBITeamPosition naturalPosition, string birthCity, 
				string birthState, string birthCountry, eFacialHairType facialHairType, eMustache mustacheType, 
				eHairType hairType, eHairColor hairColor, eBattingStance battingStance, eBattingHeight battingHeight, 
				ePitchingWindup pitchingWindup, ePitchingArmSlot pitchingArmSlot, bool knucklePitcher,
				eHandedness batSide, eHandedness throwSide, int number, eTeam team, PositionHistoryData positionHistory)
		{
			this._id = id;
			this._firstName = firstName;
			this._lastName = lastName;
			this._displayName = displayName;
			this._skinTone = skinTone;
			this._bodySize = bodySize;
			this._dateOfBirth = dateOfBirth;
			this._height = height;
			this._weight = weight;
			this._naturalPosition = naturalPosition;
			this._birthCity = birthCity;
			this._birthState = birthState;
			this._birthCountry = birthCountry;
			this._facialHairType = facialHairType;
			this._mustacheType = mustacheType;
			this._hairType = hairType;
			this._hairColor = hairColor;
			this._battingStance = battingStance;
			this._battingHeight = battingHeight;
			this._pitchingWindup = pitchingWindup;
			this._pitchingArmSlot = pitchingArmSlot;
			this._knucklePitcher = knucklePitcher;
			this._batSide = batSide;
			this._throwSide = throwSide;

			this._number = number;
			this._team = team;

			this._positionHistory = positionHistory;
		}

		/// <summary>
		/// These auto-properties are not serialized by Unity and are not passed through the
		/// constructor, so they hold their default value after deserialization and in a clone until
		/// code assigns them.
		/// </summary>
		public BattingStats BattingStats { get; set; }

		public PitchingStats PitchingStats { get; set; }

		public FieldingStats FieldingStats { get; set; }

		/// <summary>
		/// Copies every serialized field, but the three stats properties are not carried over, and
		/// the same PositionHistoryData object is handed on rather than duplicated, so the copy and
		/// the original share one history.
		/// </summary>
		public PlayerData Clone()
		{
			return new PlayerData(this._id, this._firstName, this._lastName, this._displayName, this._skinTone, this._bodySize,
				this._dateOfBirth, this._height, this._weight, this._naturalPosition, this._birthCity, 
				this._birthState, this._birthCountry, this._facialHairType, this._mustacheType, this._hairType, 
				this._hairColor, this._battingStance, this._battingHeight,
				this._pitchingWindup, this._pitchingArmSlot, this._knucklePitcher, 
				this._batSide, this._throwSide, this._number, this._team, this._positionHistory);
		}

		/// <summary>
		/// One of only three settable properties, so an existing player's id and names can change
		/// while every other attribute stays as constructed.
		/// </summary>
		public int Id { 
			get 
			{
				return this._id;
			}
			set
			{
				this._id = value;
			}
		}

		public string FirstName { 
			get 
			{
				return this._firstName;
			}
			set
			{
				this._firstName = value;
			}
		}

		public string LastName { 
			get 
			{
				return this._lastName;
			}
			set
			{
				this._lastName = value;
			}
		}

		/// <summary>
		/// Stored separately and not derived from FirstName or LastName, so setting either name
		/// leaves it unchanged.
		/// </summary>
		public string DisplayName { 
			get 
			{
				return this._displayName;
			}
		}

		public eSkinTone SkinTone { 
			get 
			{
				return this._skinTone;
			}
		}

		public int BodySize { 
			get 
			{
				return this._bodySize;
			}
		}

		/// <summary>
		/// Kept as a plain int; this class does no date conversion.
		/// </summary>
		public int DateOfBirth { 
			get 
			{
				return this._dateOfBirth;
			}
		}

		public int Height { 
			get 
			{
				return this._height;
			}
		}

		public int Weight { 
			get 
			{
				return this._weight;
			}
		}

		public eRBITeamPosition NaturalPosition { 
			get 
			{
				return this._naturalPosition;
			}
		}

		public string BirthCity { 
			get 
			{
				return this._birthCity;
			}
		}

		public string BirthState { 
			get 
			{
				return this._birthState;
			}
		}

		public string BirthCountry { 
			get 
			{
				return this._birthCountry;
			}
		}

		public eFacialHairType FacialHairType { 
			get 
			{
				return this._facialHairType;
			}
		}

		public eMustache MustacheType { 
			get 
			{
				return this._mustacheType;
			}
		}

		public eHairType HairType { 
			get 
			{
				return this._hairType;
			}
		}

		public eHairColor HairColor { 
			get 
			{
				return this._hairColor;
			}
		}

		public eBattingStance BattingStance { 
			get 
			{
				return this._battingStance;
			}
		}

		public eBattingHeight BattingHeight { 
			get 
			{
				return this._battingHeight;
			}
		}

		public ePitchingWindup PitchingWindup { 
			get 
			{
				return this._pitchingWindup;
			}
		}

		public ePitchingArmSlot PitchingArmSlot { 
			get 
			{
				return this._pitchingArmSlot;
			}
		}

		public bool KnucklePitcher { 
			get 
			{
				return this._knucklePitcher;
			}
		}

		public eHandedness BatSide { 
			get 
			{
				return this._batSide;
			}
		}

		public eHandedness ThrowSide { 
			get 
			{
				return this._throwSide;
			}
		}

		/// <summary>
		/// Number and Team have no setters, so changing either means building a new instance
		/// through the constructor.
		/// </summary>
		public int Number { 
			get 
			{
				return this._number;
			}
		}
		public eTeam Team { 
			get 
			{
				return this._team;
			}
		}

		/// <summary>
		/// Returns the stored history object itself, the same one any clone shares.
		/// </summary>
		public PositionHistoryData PositionHistoryData { 
			get 
			{
				return this._positionHistory; 
			}
		}
	}
}
