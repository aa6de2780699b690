/*
 * Holds one profile's settings, with defaults from field initializers, and moves them to and from
 * a SerializationInfo. The deserializing constructor reads each stored value and has two side
 * effects: it pushes the loaded CPU difficulty into the BallGameModel difficulty context, and it
 * switches to a temporary music volume if other music is playing. Most enum settings are kept as
 * ints and cast back in typed properties. The two fielding properties also report changed values
 * through ADBMobile.TrackAction. Music volume has two slots, the saved one and a temporary one,
 * and RespondToExternalMusicPlaying selects between them.
 */
using UnityEngine;
using System;
using System.Runtime.Serialization;
using Game.SaveGame;

namespace Game.SaveGame
{
	/// <summary>
	/// Settings saved per profile through ISerializable, each field stored under a short
	/// single-letter key. The deserializing constructor and GetObjectData must use the same key
	/// set, and every key read here must be present in the saved data, but for gamma, window mode and
	/// resolution, which older files lack.
	/// </summary>
	[Serializable]
   public class Options : ISerializable
   {
      public bool IsDay = true;
      /// <summary>
      /// The 0.5 default survives loading a file that lacks the gamma key, because field
      /// initializers run before the deserializing constructor body.
      /// </summary>
      public float GammaCorrectionValue = 0.5f;
		public float SfxVolumeValue = 1.0f;
		public float VoiceVolumeValue = 1.0f;

		/// <summary>
		/// Enum settings are stored as plain ints and the typed properties below cast in both
		/// directions; casting an int read from a file gives an enum value even when the number
		/// names no member.
		/// </summary>
		private int _ballHeightIndicator = (int)eBallHeightIndicator.Classic;
      private int _cpuDifficulty = (int)eAiDifficulty.Medium;
      private int _favoriteTeam = (int)eTeam.NewYork_Y;
		
      private int _fieldingControlType = (int)eFielderControlType.Manual;
      private int _fieldingControlScheme = 0;

      private int _baseRunningType = (int)eBaseRunningType.Smart;
      private int _windowMode = (int)eWindowMode.Fullscreen;
      
      /// <summary>
      /// This is the saved music volume; while useTempMusicVolume is set, MusicVolumeValue reads
      /// and writes _tempMusicVolumeValue instead and leaves this value untouched.
      /// </summary>
      private float _musicVolumeValue = 1.0f;

		//Save Data Message Ids
		private const string _kFieldingControlTypeKey = "a";
		/// <summary>
		/// Each key must match between GetObjectData and the deserializing constructor; changing a
		/// letter makes files written with the old letter fail on that read.
		/// </summary>
		private const string _kBaseRunningTypeKey = "b";
		private const string _kIsFlyBallIndicatorOnKey = "c";
		private const string _kCpuDifficultyKey = "d";
		private const string _kFavoriteTeamKey = "e";
		private const string _kRosterTypeKey = "f";

		private const string _kMusicVolumeKey = "g";
		private const string _kSfxVolumeKey = "h";
		private const string _kVoiceVolumeKey = "m";
		private const string _kTimeOfDay = "n";
		private const string _kFieldingControlSchemeKey = "o";

		private const string _kMobileControlTypeKey = "i";
		private const string _kHasChoosenMobileInputTypeKey = "j";
		
		private const string _kResolutionWitdh = "p";
		private const string _kResolutionHeigh = "q";
		private const string _kWindowModeKey = "r";
		private const string _kGammaCorrectionKey = "s";

		private const string _kHasChoosenScreenSize = "u";
		private const string _kScreenSizeSelection = "v";

		private const string _kRateMyAppStatusKey = "k";
		private const string _kRateMyAppGameTimerKey = "t";

		public Options()
      {    
      }

      /// <summary>
      /// Runs after the field initializers, so any value not read here keeps its default. The
      /// getters used before the try block throw SerializationException when their key is absent,
      /// and that exception leaves this constructor.
      /// </summary>
      public Options(SerializationInfo info, StreamingContext context)
      {
			_fieldingControlScheme = info.GetInt32(_kFieldingControlSchemeKey);
			_fieldingControlType = info.GetInt32(_kFieldingControlTypeKey);
			_baseRunningType = info.GetInt32(_kBaseRunningTypeKey);

			_ballHeightIndicator = info.GetInt32(_kIsFlyBallIndicatorOnKey);
			_cpuDifficulty = info.GetInt32(_kCpuDifficultyKey);
			// Loading has a side effect: the stored difficulty goes straight into the shared
			// BallGameModel, so that singleton must exist before an Options is deserialized.
			ManagerSingleton<BallGameModel>.Instance.DifficultyContext.Difficulty = _cpuDifficulty;

			_favoriteTeam = info.GetInt32(_kFavoriteTeamKey);
			_rosterType = info.GetInt32(_kRosterTypeKey);

			_musicVolumeValue = (float)info.GetValue( _kMusicVolumeKey, typeof(float) );
			SfxVolumeValue = (float)info.GetValue(_kSfxVolumeKey, typeof(float));
			VoiceVolumeValue = (float)info.GetValue(_kVoiceVolumeKey, typeof(float));

			IsDay = info.GetBoolean(_kTimeOfDay);

			_mobileControlType = (int)info.GetValue(_kMobileControlTypeKey, typeof(int));
			HasChoosenMobileInputType = info.GetBoolean(_kHasChoosenMobileInputTypeKey);
			
			_rateMyAppStatus = (int)info.GetValue(_kRateMyAppStatusKey, typeof(int));
			RateMyAppTimerBinary = (long)info.GetValue(_kRateMyAppGameTimerKey, typeof(long));
			HasChoosenScreenSize = info.GetBoolean(_kHasChoosenScreenSize);
			_screensizeSelection = info.GetInt32(_kScreenSizeSelection);
			// Files saved before gamma, window mode and resolution were stored lack their keys:
			// from the first missing one on, the defaults stay.
			try
			{
				GammaCorrectionValue = info.GetSingle(_kGammaCorrectionKey);
				_windowMode = info.GetInt32(_kWindowModeKey);
				// The resolution selection index is read from _kResolutionWitdh, the same key
				// GetObjectData writes it to.
				_resolutionSelection = info.GetInt32(_kResolutionWitdh);
			}
			catch (SerializationException)
			{
			}

         // If other music is playing at load time, MusicVolumeValue reads the temporary slot,
         // which starts at 0f because _tempMusicVolumeValue has no initializer; the saved volume
         // stays in _musicVolumeValue, which is what GetObjectData writes.
         if(GameFramework.VELDALIXAudioExtension.IsOtherMusicPlaying())
         {
            useTempMusicVolume = true;
         }
      }

      #region Variables
      /// <summary>
      /// Setting an unchanged value sends nothing; a change sends the enum member's name to
      /// TrackAction before storing it. Enum.GetName returns null for a number with no member, and
      /// that concatenates as an empty string.
      /// </summary>
      public eFielderControlScheme FieldingControlScheme { get { return (eFielderControlScheme)_fieldingControlScheme;} set 
				{ 
				if (_fieldingControlScheme != (int)value) {
					string value_string = System.Enum.GetName(value.GetType(), value);
					com.adobe.mobile.ADBMobile.TrackAction("Set FieldingControlScheme: " + value_string);
				}
				_fieldingControlScheme = (int)value; 
				}}

      /// <summary>
      /// Uses the same change-only tracking as FieldingControlScheme, with its own message prefix.
      /// </summary>
      public eFielderControlType FieldingControlType { get { return (eFielderControlType)_fieldingControlType;} set
				{ 
				if (_fieldingControlType != (int)value) {
					string value_string = System.Enum.GetName(value.GetType(), value);
					com.adobe.mobile.ADBMobile.TrackAction("Set FieldingControlType: " + value_string);
				}
				_fieldingControlType = (int)value; 
				}}

      public eBaseRunningType BaseRunningType { get { return (eBaseRunningType)_baseRunningType;} set{ _baseRunningType = (int)value;} }
      
      public eBallHeightIndicator BallHeightIndicator { get { return (eBallHeightIndicator)_ballHeightIndicator;} set{ _ballHeightIndicator = (int)value;} }
      public eAiDifficulty CpuDifficulty { get { return (eAiDifficulty)_cpuDifficulty;} set{ _cpuDifficulty = (int)value;} }
      public eTeam FavoriteTeam { get { return (eTeam)_favoriteTeam;} set{ _favoriteTeam = (int)value;} }
      
      public eRosterType RosterType { get { return (eRosterType)_rosterType;} set{ _rosterType = (int)value;} }

		public eMobileControlType MobileControlType { get { return (eMobileControlType)_mobileControlType;} set{ _mobileControlType = (int)value;} }

      public int ResolutionSelection { get { return _resolutionSelection; } set { _resolutionSelection = value; } }
      public eWindowMode WindowMode { get { return (eWindowMode)_windowMode; } set { _windowMode = (int)value; } }

      public int ScreenSizeSelection { get { return _screensizeSelection; } set { _screensizeSelection = value; } }

      /// <summary>
      /// Both getter and setter follow useTempMusicVolume, so changes made while external music
      /// plays go to the temporary slot. They stop applying once the flag is cleared, and they are
      /// never saved, because only _musicVolumeValue is serialized.
      /// </summary>
      public float MusicVolumeValue
      {
         get 
         {
            if(useTempMusicVolume) return _tempMusicVolumeValue;
            else return _musicVolumeValue;
         }
         set 
         { 
            if(useTempMusicVolume)
            {
               _tempMusicVolumeValue = value;
            }
            else
            {
               _musicVolumeValue = value;
            }
         }
      }

      /// <summary>
      /// Order matters: the flag is set first, so the MusicVolumeValue passed to the Music category
      /// is read from the slot just chosen. With true and no earlier temporary value that is 0f;
      /// with false the saved volume is applied again.
      /// </summary>
      public void RespondToExternalMusicPlaying(bool isExternalMusicPlaying)
      {
         //We will cache the user's music settings and set the music volume to zero if the user
         //requests to keep his own music going. If no then we will load the cached music volume again
         useTempMusicVolume = isExternalMusicPlaying;

         AudioController.SetCategoryVolume("Music", MusicVolumeValue);
      }

		public RateMyAppPopup.RateMyAppStatus RateMyAppStatus { get { return (RateMyAppPopup.RateMyAppStatus)_rateMyAppStatus; } set { _rateMyAppStatus = (int)value; } }
      #endregion

      #region Muliplayer
      bool IsMultiplayer { get { return ManagerSingleton<GlobalData>.Instance.GameSetup.IsMultiplayer; } }
      #endregion

      #region Serialization
      /// <summary>
      /// Writes every key the deserializing constructor reads, including gamma, window mode and
      /// resolution, which the constructor treats as optional. The music value written is always
      /// _musicVolumeValue, never the temporary slot.
      /// </summary>
      public void GetObjectData(SerializationInfo info, StreamingContext context)
      {
			info.AddValue(_kFieldingControlSchemeKey, _fieldingControlScheme);
			info.AddValue(_kFieldingControlTypeKey, _fieldingControlType);
			info.AddValue(_kBaseRunningTypeKey, _baseRunningType);

			info.AddValue(_kIsFlyBallIndicatorOnKey, _ballHeightIndicator);
			info.AddValue(_kCpuDifficultyKey, _cpuDifficulty);
			info.AddValue(_kFavoriteTeamKey, _favoriteTeam);
			info.AddValue(_kRosterTypeKey, _rosterType);

			info.AddValue(_kMusicVolumeKey, _musicVolumeValue);
			info.AddValue(_kSfxVolumeKey, SfxVolumeValue);
			info.AddValue(_kVoiceVolumeKey, VoiceVolumeValue);

			info.AddValue(_kTimeOfDay, IsDay);

			info.AddValue(_kMobileControlTypeKey, _mobileControlType);
			info.AddValue(_kHasChoosenMobileInputTypeKey, HasChoosenMobileInputType);

			info.AddValue(_kRateMyAppStatusKey, _rateMyAppStatus);
			info.AddValue(_kRateMyAppGameTimerKey, RateMyAppTimerBinary);
			info.AddValue(_kHasChoosenScreenSize, HasChoosenScreenSize);
			info.AddValue(_kScreenSizeSelection, _screensizeSelection);
			info.AddValue(_kGammaCorrectionKey, GammaCorrectionValue);
			info.AddValue(_kWindowModeKey, _windowMode);
			info.AddValue(_kResolutionWitdh, _resolutionSelection);
      }
      #endregion

      #region Private
      public bool HasChoosenMobileInputType = false;
      private int _rosterType = (int)eRosterType.Current;
      private int _mobileControlType = (int)eMobileControlType.Natural;

      public bool HasChoosenScreenSize = false;
      private int _resolutionSelection = 0;
      private int _screensizeSelection = 0;

      private float _tempMusicVolumeValue;
      /// <summary>
      /// Set only by the deserializing constructor and RespondToExternalMusicPlaying, and never
      /// written to the save data, so every fresh Options starts on the saved slot.
      /// </summary>
      private bool useTempMusicVolume = false;

		private int _rateMyAppStatus = (int)RateMyAppPopup.RateMyAppStatus.NotShownYet;
      public long RateMyAppTimerBinary;
      #endregion
   }

}
