/*
 * Keeps one game mode's autosave record: a save time and an autosave flag that round-trip through
 * a 9-byte buffer, and a GameInProgress loaded and saved through a SaveObject built from the
 * subclass's file name and slot. EnableAutosave must run first; it makes this instance the static
 * EnabledAutosave and attaches the save, load and BallGameModel autosave handlers. A load or save
 * request sets a pending flag and starts the operation. Execute pumps the SaveObject while a flag
 * is set, and the done handlers clear the flag, apply the result and run the stored callback.
 */
using System;
using UnityEngine;
using System.Xml.Serialization;
using GameFramework.SaveGame;
using GameFramework.Profile;

namespace Game
{
    public abstract class AutosaveGameType
    {		
		  public abstract eGameMode GameMode { get; }
		  
		  public abstract string AutosaveFileName { get; }
		  
		  public abstract Session.SaveSlot AutosaveSaveSlot { get; }
		  
		  public abstract void Clear();
		  
		  public abstract void PrepareGame(bool continueGame);
			
		  /// <summary>
		  /// Epoch for the stored save time; the buffer constructor and SerializeToBuffer both
		  /// count milliseconds from it, so changing it shifts every saved time.
		  /// </summary>
		  private readonly System.DateTime refTime = new System.DateTime( 1980, 1, 1 );
		
		public AutosaveGameType()
		{
		}
		
		/// <summary>
		/// Reads the layout SerializeToBuffer writes: an 8-byte millisecond offset from refTime at
		/// ptr, then a 1-byte bool, leaving ptr 9 bytes further on (100 becomes 109). refTime is
		/// already set here because field initializers run before the constructor body. The game in
		/// progress is not part of the buffer.
		/// </summary>
		public AutosaveGameType( byte[] data, ref int ptr )
		{
		    		long p0 = BitConverter.ToInt64( data, ptr );
		    		System.DateTime dt0 = refTime.AddMilliseconds( p0 );
		    System.DateTime param07 = dt0;_saveTime = param07;
		 ptr += sizeof( long);
		    		bool p1 = BitConverter.ToBoolean( data, ptr );
		    bool param17 = p1;HasAutoSave = param17;
		 ptr += sizeof( bool);
		}
		
		
		
		public static int kFileSize = 20000;
		
		public System.DateTime SaveTime
		{
		   get{	
			return _saveTime;
		   }
		}
		
		
        public bool HasAutoSave
        {
              get{
                return _hasAutoSave;
              }
	    private set{
                _hasAutoSave = value;
            }
        }
		
		
        public bool HasGameInProgress
        {
              get{
                return (_gameInProgress != null) && (_gameInProgress.IsDataValid );
              }
        }
        
        
        public GameInProgress GameInProgress
        {
              get{
                return _gameInProgress;
              }
        }
	   /// <summary>
	   /// Dereferences _gameInProgress with no null check, so it throws NullReferenceException when
	   /// no game state is held, as after DisableAutosave; AwayTeam behaves the same way.
	   /// </summary>
	   public eTeam HomeTeam
	   {
		   get{
			return _gameInProgress.HomeTeamInfo.Team;
	 	  }
	   }
	   
	   public eTeam AwayTeam
	   {
		   get{
			return _gameInProgress.AwayTeamInfo.Team;
	 	  }
	   }
		
		
        
        /// <summary>
        /// EnableAutosave disables whichever instance is stored here before storing itself, so only
        /// the latest enabled instance keeps its handlers attached.
        /// </summary>
        static private AutosaveGameType EnabledAutosave = null;
		
		
		 
		/// <summary>
		/// 8 bytes for the long offset plus 1 for the bool gives 9, the amount SerializeToBuffer
		/// writes and the buffer constructor reads.
		/// </summary>
		public static int GetObjectSize()
		{
			int size = 0;
			
			size += 8;
			size += 1;
			
			return size;
		}
		
		
		/// <summary>
		/// Writes the 9-byte layout at ptr and returns the next position, so ptr 0 returns 9. The
		/// buffer needs 9 bytes free from ptr, or Buffer.BlockCopy throws. The cast to long drops
		/// sub-millisecond time, and a time before refTime is stored as a negative offset.
		/// </summary>
		public int SerializeToBuffer( ref byte[] buffer, int ptr )
		{
			TimeSpan t0 = _saveTime.Subtract(refTime);
			long p0 = (long)( t0.TotalMilliseconds );

					Buffer.BlockCopy( BitConverter.GetBytes( p0 ), 0, buffer, ptr,  sizeof( long) );
							
					ptr += sizeof( long );
					
			Buffer.BlockCopy( BitConverter.GetBytes( HasAutoSave ), 0, buffer, ptr,  sizeof( bool) );
					
			ptr += sizeof( bool );
			
			return ptr;
		}
		
		
		~AutosaveGameType()
		{
		   DisableAutosave();
		}
		
		
        /// <summary>
        /// Does nothing when already enabled, which keeps the handlers from being attached twice.
        /// The user and profile are re-read from the session on each enable. The SaveObject is
        /// built only when none exists, and DisableAutosave nulls it, so an enable that follows a
        /// disable always builds a new one.
        /// </summary>
        public void EnableAutosave()
        {
            if( _enabled == false)            
            {
                if (EnabledAutosave != null)
                {
                    EnabledAutosave.DisableAutosave();
                }
                
               Session session = ManagerSingleton<GlobalData>.Instance.Session;
                
                        EnabledAutosave = this;                
               
			    _user         = ManagerSingleton<GlobalData>.Instance.Session.MainUser;
			    _userProfile  = _user.Profile;
			   
			   
                 if (_saveGameInProgress == null)
                 {
                      _saveGameInProgress = new SaveObject<GameInProgress, Version>(ManagerSingleton<GlobalData>.Instance.SaveVersion, 
					                                                AutosaveFileName, 
					                                                (int)AutosaveSaveSlot,
					                                                "RBIBaseball", 
					                                                UILocalization.kSaveDataTitle,
					                                                UILocalization.kSaveDataSettingsSubTitle,
					                                                _userProfile, null, null, 
					                                                0);
                 }
                _saveGameInProgress.OnSaveDone += OnSaveDoneGameProgress;
                _saveGameInProgress.OnLoadDone += OnLoadDoneGameProgress;
                
                
				ManagerSingleton<BallGameModel>.Instance.OnAutosaveTriggered += Autosave;
			
                _enabled = true;
            }
        }
        
        
        
        
        /// <summary>
        /// Acts only when enabled. It detaches the handlers, empties EnabledAutosave and drops the
        /// profile, SaveObject and game state. After that HasGameInProgress is false, and loads and
        /// saves do nothing until the next EnableAutosave.
        /// </summary>
        public void DisableAutosave()
        {
            if (_enabled)
            {
				ManagerSingleton<BallGameModel>.Instance.OnAutosaveTriggered -= Autosave;
                if (_saveGameInProgress != null)
                {
                    _saveGameInProgress.OnSaveDone -= OnSaveDoneGameProgress;
                    _saveGameInProgress.OnLoadDone -= OnLoadDoneGameProgress;
                }
                
               
                            
                EnabledAutosave = null;    
                _enabled = false;
                _userProfile = null;
                
                _saveGameInProgress = null;
                _gameInProgress = null;
                
            }
        }
        
        
		private System.DateTime _saveTime;
		private bool _hasAutoSave = false;
        private SaveObject<GameInProgress, Version> _saveGameInProgress;        //Current loaded GameInProgress
        private User _user;  
        private IProfile _userProfile;
        private bool _isSavingUserData    = false;
        private bool _isLoadingUserData   = false;  
		
		[NonSerialized]
        private GameInProgress _gameInProgress;
        private bool _enabled = false;                                //Is this object the current Autosave?

        /// <summary>
        /// LoadGameProgress and SaveGameProgress store these, and the matching done handler runs
        /// each one once; a second request before completion replaces the stored callback.
        /// </summary>
        private Action _loadCallback;
		private Action _saveCallback;

        /// <summary>
        /// Ends the pending save. Only DeviceRemoved changes anything: it turns saving off on the
        /// profile, so later SaveGameProgress calls do nothing, and it shows a storage warning.
        /// </summary>
        private void OnSaveDoneGameProgress(Operation.eResult result, object userData)
        {
            _isSavingUserData = false;

            switch (result)
            {
                case Operation.eResult.Success:
                    break;
                case Operation.eResult.NotEnoughMemory:
                    break;
                case Operation.eResult.DeviceRemoved:
                    _userProfile.IsSaveEnabled = false;
                    Core.MessageBox(UILocalization.kWarningStorageDevice, UILocalization.kNoStorageDevice);
                    break;
                default:
                    break;
            }

			// The callback is one-shot. It is cleared before it runs so that a later save does not
			// fire it again.
			if(_saveCallback != null)
			{
				Action saveCallback = _saveCallback;
				_saveCallback = null;
				saveCallback();
			}
        }
		
		
		
		
		
		
		
    	/// <summary>
    	/// Pumps the SaveObject only while a load or save is pending; the flags are set when a
    	/// request starts and cleared in the done handlers.
    	/// </summary>
    	public void Execute()
		{
			if (_enabled) 
			{
				if ((_isLoadingUserData == true) ||(_isSavingUserData == true) ) 
				{
					_saveGameInProgress.Execute();
				}
			}
		}
		
		
		
		
		
        /// <summary>
        /// On Success the loaded object becomes the game state; each listed failure replaces it
        /// through ResetGameInProgress, and any unlisted result keeps it. The steps run in this
        /// order: apply the result, drop the SaveObject if saving is now off, notify the session on
        /// NotEnoughMemory, then run the load callback, so the callback sees the final state.
        /// </summary>
        private void OnLoadDoneGameProgress(GameInProgress newObj, Operation.eResult result, object userData)
        {
				   _isLoadingUserData = false;
		
 

		       switch (result)
			{
			case Operation.eResult.Success:
				_gameInProgress = newObj;


				break;
			case Operation.eResult.InvalidUserBuffer:
				ResetGameInProgress();
				break;
			case Operation.eResult.InvalidName:
				ResetGameInProgress();
				break;
			case Operation.eResult.Corrupted:
				Core.MessageBox( UILocalization.kDataCorrupted_Title, UILocalization.kDataCorrupted_Message );
				ResetGameInProgress();
				break;
			case Operation.eResult.NotEnoughMemory:
				Core.MessageBox( UILocalization.kErrorTitle, UILocalization.kWarningNotSaveDataOwner );
				_userProfile.IsSaveEnabled = false;
				ResetGameInProgress();
				break;
			case Operation.eResult.AccessDenied:
				Core.MessageBox( UILocalization.kErrorTitle, UILocalization.kNotEnoughSpaceCantSave );
				ResetGameInProgress();
				break;
			default:
				break;
			}

		
            if (!_userProfile.IsSaveEnabled)
            {
                _saveGameInProgress = null;
            }

            
     
            if (result == Operation.eResult.NotEnoughMemory)
            {
                ManagerSingleton<GlobalData>.Instance.Session.CheckAndDispatchOnReady();
            }
       

			if(_loadCallback != null)
			{
				_loadCallback();
				_loadCallback = null;
			}
       }
        
        
        /// <summary>
        /// Ends the mode's timed analytics action only when a valid game was held, and only for
        /// Franchise, Postseason and Exhibition. It then clears HasAutoSave and installs a new
        /// GameInProgress rather than null.
        /// </summary>
        public void ResetGameInProgress()
        {
            if(HasGameInProgress)
			{
				switch(GameMode)
				{
					case eGameMode.Franchise:
							com.adobe.mobile.ADBMobile.TrackTimedActionEnd("SeasonMode");
						break;
					case eGameMode.Postseason:
							com.adobe.mobile.ADBMobile.TrackTimedActionEnd("PostSeasonMode");
						break;
					case eGameMode.Exhibition:
							com.adobe.mobile.ADBMobile.TrackTimedActionEnd("ExhibitionMode");
						break;	
				}
			}
			
			HasAutoSave = false;
			_gameInProgress = new GameInProgress();
				
        }
        
		
		
        public void Autosave(GameInProgress progress, Action callback, bool isValid = true)
        {
            SaveGameProgress( progress, callback, isValid);
        }

		
	 /// <summary>
	 /// Starts a load only when enabled and a SaveObject exists; otherwise nothing happens and
	 /// callback is never run.
	 /// </summary>
	 public void LoadGameProgress(Action callback)
        {
			if (_enabled)
			{
				if (_saveGameInProgress != null)
				{
				     _isLoadingUserData = true;
				    _loadCallback = callback;
				    _saveGameInProgress.Load();
				}
			}
        }
        
        /// <summary>
        /// Always sets HasAutoSave, but only true stamps the time and marks existing game state
        /// valid. When true is passed and no valid game is held yet, it logs the roster size. For
        /// Exhibition it also starts the timed action and logs the innings count.
        /// </summary>
        public void UpdateSaveTime( bool hasAutosave )
        {
            HasAutoSave = hasAutosave;
            if (hasAutosave)
            {
				if(HasGameInProgress == false)
				{
					int rosterSize = ManagerSingleton<GlobalData>.Instance.RosterSize;
	
						com.adobe.mobile.ADBMobile.TrackAction ("Roster Size: " + rosterSize, null);
				
					switch(GameMode)
					{
						case eGameMode.Franchise:
							break;
						case eGameMode.Postseason:
							break;
						case eGameMode.Exhibition:
								com.adobe.mobile.ADBMobile.TrackTimedActionStart("Start Exhibition Mode", null);
								com.adobe.mobile.ADBMobile.TrackAction ("Number of Innings (Exhibition Mode): "
						        + ManagerSingleton<GlobalData>.Instance.GameSetup.NbInnings, null);
							break;	
					}
				}
                if (_gameInProgress != null)
                {
                    _gameInProgress.IsDataValid = hasAutosave;
                }
                _saveTime = System.DateTime.Now;
            }
        
        }
        
		
		
        /// <summary>
        /// Runs only when enabled and the profile allows saving; otherwise callback is never run.
        /// The progress is copied into the instance's own GameInProgress, created on first use, and
        /// that copy is what gets saved. HasAutoSave and the save time are set before Save is
        /// called.
        /// </summary>
        public void SaveGameProgress(GameInProgress progress, Action callback, bool isValid = true)
        {
             if (_enabled && (_userProfile.IsSaveEnabled))
            {
                if (_saveGameInProgress != null)
                {
                    _isSavingUserData = true;
                	HasAutoSave = isValid;
                    _saveTime = System.DateTime.Now;
				_saveCallback = callback;
                if (_gameInProgress == null)
                {
                    _gameInProgress = new GameInProgress();
                }
                _gameInProgress.CopyDataFrom(progress);
                _gameInProgress.IsDataValid = isValid;
                _saveGameInProgress.Save(_gameInProgress);
                }
				
            }
        }
    }
}
