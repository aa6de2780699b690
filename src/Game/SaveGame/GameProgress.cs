/*
 * Holds a player's save progress: exhibition, franchise and standalone-postseason state, two
 * onboarding values, the active roster name, 33 roster versions and an autosave-popup flag. It
 * serializes through ISerializable as one packed byte buffer, with the achievement object stored
 * as a separate value. The writing path and the reading constructor must keep the same field
 * order: exhibition, franchise, postseason, two 8-byte longs, a 4-byte name length and the name's
 * ASCII bytes, 33 ints, then one bool byte. The mode-dependent properties read the current game
 * mode from global game setup on every access.
 */
using System;
using System.Runtime.Serialization;
using System.Text;
using GameFramework;

namespace Game.SaveGame
{
	
	[Serializable]
	public class GameProgress : ISerializable
	{
		static readonly int kNumOnboardingParams = 2; // OnboardingCompletion and OnboardingModernCompletion
		static readonly int kMaxRosterNameStringSize = 256;

		private bool				_hasAutosavePopupBeenShown;
		private string				_activeRosterName;
        private ConsoleAchievement  _consoleAchievement;
		private Postseason			_standalonePostseason;
		private Franchise			_franchise;
		private Exhibition			_exhibition;
		private int[]				_localRosterVersions;
		public long					OnboardingCompletion;
		public long					OnboardingModernCompletion;

		public GameProgress()
		{
			_exhibition				= new Exhibition();
			_franchise				= new Franchise();
			_standalonePostseason	= new Postseason(eSeasonKind.StandAlonePostSeason);
            _consoleAchievement     = new ConsoleAchievement();
			// A new save starts every one of the 33 roster version slots at -1.
			_localRosterVersions	= new int[33];
			for (int i = 0; i < 33; i++)
			{
				_localRosterVersions[i] = -1;
			}
			OnboardingCompletion = 0;
			OnboardingModernCompletion = 0;
		}

		/// <summary>
		/// Reads the buffer in exactly the order ConvertHeadFileToByteArray writes it. Each nested
		/// constructor advances ptr past its own bytes.
		/// </summary>
		public GameProgress(SerializationInfo info, StreamingContext context)
		{
			byte[] buffer = (byte[])info.GetValue("buffer", typeof(byte[]));
			_consoleAchievement = (ConsoleAchievement)info.GetValue("consoleAchievement", typeof(ConsoleAchievement));
			
			int ptr = 0;

			_exhibition 				= new Exhibition(buffer, ref ptr);
			_franchise 					= new Franchise(buffer, ref ptr);
			_standalonePostseason 		= new Postseason(buffer, ref ptr);

			OnboardingCompletion = BitConverter.ToInt64(buffer, ptr);
			ptr += 8;
			OnboardingModernCompletion = BitConverter.ToInt64(buffer, ptr);
			ptr += 8;
			
			int rosterLength = BitConverter.ToInt32( buffer, ptr );
			ptr += 4;
			
			byte[]	rosterBuffer = new byte[rosterLength];
			Buffer.BlockCopy(buffer, ptr, rosterBuffer, 0, rosterLength);
			// A null or empty name is written with length 0 and restored here as null, so an empty
			// name comes back as null.
			if (rosterLength > 0)
			{
				_activeRosterName = System.Text.Encoding.ASCII.GetString(rosterBuffer);
			}
			else
			{
				_activeRosterName = null;
			}
			ptr += rosterLength;

			_localRosterVersions	= new int[33];

			for (int i = 0; i < 33; i++)
			{
				_localRosterVersions[i] = BitConverter.ToInt32(buffer, ptr);
				ptr += 4;
			}

			// ToBoolean treats any non-zero byte as true.
			_hasAutosavePopupBeenShown = BitConverter.ToBoolean(buffer, ptr);
			ptr++;
		}

		public bool HasAutosavePopupBeenShown { get { return _hasAutosavePopupBeenShown; } set { _hasAutosavePopupBeenShown = value; } }

		public string ActiveRosterName { get { return _activeRosterName; } private set{ _activeRosterName = value; } }

        public ConsoleAchievement ConsoleAchievement { get { return _consoleAchievement; } }

		public Postseason StandalonePostseason { get { return _standalonePostseason; } }
		public Franchise Franchise { get { return _franchise; } }
		public Exhibition Exhibition { get { return _exhibition; } }
		public int[] LocalRosterVersions { get { return _localRosterVersions; } }

		public ISeason ActiveSeason { get { return GetActiveSeason(); } }
		public Postseason ActivePostseason { get { return GetActivePostseason(); } }

		/// <summary>
		/// Returns null for any game mode other than Exhibition, Franchise or Postseason.
		/// </summary>
		public AutosaveGameType ActiveAutosaveGame
		{ 
			get 
			{
				eGameMode gameMode = GlobalData.Instance.GameSetup.GameMode;
				if (gameMode == eGameMode.Exhibition)
				{
					return Exhibition;
				}
				else if( gameMode == eGameMode.Franchise )
				{
					return Franchise;
				}
				else if( gameMode == eGameMode.Postseason )
				{
					return StandalonePostseason;
				}
				return null;
			}
		}

		/// <summary>
		/// A postseason takes priority: standalone postseason mode, or a completed franchise
		/// season, returns a postseason. Otherwise the result is the franchise's current season.
		/// </summary>
		public ISeason GetActiveSeason(bool forPreviousGame = false)
		{
			Postseason activePostseason = GetActivePostseason(forPreviousGame);
			if(activePostseason != null)
			{
				return activePostseason;
			}
			else
			{
				return Franchise.CurrentSeason;
			}
		}

		/// <summary>
		/// Outside Postseason mode, only a completed franchise season yields its postseason; an
		/// unfinished one gives null.
		/// </summary>
		public Postseason GetActivePostseason(bool forPreviousGame = false)
		{
			if(GlobalData.Instance.GameSetup.GameMode == eGameMode.Postseason)
			{
				return StandalonePostseason;
			}
			else 
			{
				if(Franchise.CurrentSeason.Completed)
				{ 
					return Franchise.CurrentSeason.Postseason;
				}
			}
			return null;
		}

		public GameInProgress ActiveGameInProgress 
		{ 
			get 
			{
				if( GlobalData.Instance.GameSetup.GameMode == eGameMode.Franchise )
				{
					return Franchise.GameInProgress;
				}
				else if( GlobalData.Instance.GameSetup.GameMode == eGameMode.Postseason )
				{
					return StandalonePostseason.GameInProgress;
				}
				else if( GlobalData.Instance.GameSetup.GameMode == eGameMode.Exhibition )
				{
					return Exhibition.GameInProgress;
				}
				return null;
			} 
		}
		
		/// <summary>
		/// Sums the franchise and postseason sizes, 16 bytes for the two onboarding longs, 136
		/// bytes for the name length plus 33 versions, 256 bytes reserved for the roster name and 1
		/// byte for the bool. The roster name must therefore stay within 256 ASCII characters.
		/// </summary>
		public static int GetObjectSize()
		{
			int size = 0;

			size = 	(Franchise.GetObjectSize() +
					Postseason.GetObjectSize()) +
					kNumOnboardingParams * sizeof(long) + //longs of onboarding
					(1 + 33) * sizeof(int) + //roster name length and roster versions
					kMaxRosterNameStringSize + sizeof(bool);																												//bool - hasAutosavePopupBeenShown

			return size;
		}	
		private void SetHasAutosave (AutosaveGameType gameType, bool hasAutosave)
		{
			gameType.UpdateSaveTime(hasAutosave);
		}

		/// <summary>
		/// Calls UpdateSaveTime on all three game types, passing true only for the one that matches
		/// mode.
		/// </summary>
		public void UpdateAutosaveTime( eGameMode mode )
		{
			SetHasAutosave(Exhibition, mode == eGameMode.Exhibition);
			SetHasAutosave(Franchise, mode == eGameMode.Franchise);
			SetHasAutosave(StandalonePostseason, mode == eGameMode.Postseason);
		}
		
		/// <summary>
		/// Both constructors create an exhibition, so this is true unless _exhibition is later set
		/// to null.
		/// </summary>
		public bool PreviousExhibitionGameExist
		{
			get 
			{
				return _exhibition != null;
			}
		}		

		// Serialize the object into a buffer.
		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			byte[] buffer = new byte[GetObjectSize()];

			int ptr = 0;

			// The result is assigned back because the nested serializers take the buffer by ref.
			// Writing starts at offset 0.
			buffer = ConvertHeadFileToByteArray (buffer, ptr);

			info.AddValue("buffer", buffer);
			info.AddValue("consoleAchievement", _consoleAchievement);
		}

		/// <summary>
		/// ptr advances locally through each step; the caller's value is unchanged, and only the
		/// filled buffer comes back.
		/// </summary>
		public byte[] ConvertHeadFileToByteArray(byte[] buffer, int ptr)
		{
			// Copy the structures.
			ptr = _exhibition.SerializeToBuffer(ref buffer, ptr);
			ptr = _franchise.SerializeToBuffer(ref buffer, ptr);
			ptr = _standalonePostseason.SerializeToBuffer(ref buffer, ptr);
			Buffer.BlockCopy(BitConverter.GetBytes(OnboardingCompletion), 0, buffer, ptr, sizeof(long));
			ptr += sizeof(long);
			Buffer.BlockCopy(BitConverter.GetBytes(OnboardingModernCompletion), 0, buffer, ptr, sizeof(long));
			ptr += sizeof(long);


			// Serialize roster name. We serialize the length + letters.
			string rosterName = string.Empty;
			if (_activeRosterName != null)
			{
				rosterName = _activeRosterName;
			}

			// ASCII encoding gives one byte per character, so the character count written as the
			// length matches the bytes copied. Non-ASCII characters become '?'.
			byte[] rosterNameBuffer = System.Text.Encoding.ASCII.GetBytes(rosterName);
			Buffer.BlockCopy(BitConverter.GetBytes(rosterName.Length), 0, buffer, ptr, sizeof(int));
			ptr += 4;
			Buffer.BlockCopy(rosterNameBuffer, 0, buffer, ptr, rosterNameBuffer.Length);
			ptr += rosterNameBuffer.Length;

			for( int i = 0; i < 33; ++i )
			{
				Buffer.BlockCopy(BitConverter.GetBytes(_localRosterVersions[i]), 0, buffer, ptr, sizeof(int));
				ptr += 4;
			}

			Buffer.BlockCopy(BitConverter.GetBytes(_hasAutosavePopupBeenShown), 0, buffer, ptr, sizeof(bool));
			ptr += sizeof(bool);

			return buffer;
		}

		/// <summary>
		/// Uses the mode passed in rather than the global mode. Any other mode returns an empty
		/// string.
		/// </summary>
		public string GetGameInfoString(eGameMode gameMode)
		{
			string info = string.Empty;

			switch( gameMode ) 
			{ 
				case eGameMode.Exhibition:
					info = UILocalization.kExhibitionLabel + Environment.NewLine + Exhibition.GameInProgress.GetGameInfoString();
					break;
				case eGameMode.Franchise:
					info = UILocalization.kFranchiseLabel + Environment.NewLine + Franchise.GameInProgress.GetGameInfoString();
					break;
				case eGameMode.Postseason:
					info = UILocalization.kFullPostSeasonLabel + Environment.NewLine + StandalonePostseason.GameInProgress.GetGameInfoString();
					break;
			}
			return info;
		}

		public void SetActiveRosterName(string name)
		{
			ActiveRosterName = name;
		}
	}
} //namespace Game.SaveGame
