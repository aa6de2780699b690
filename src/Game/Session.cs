/*
 * Owns the players of a session: one AI user added at every Reset, plus one user per profile from
 * the platform profile collection, each given options, game progress and roster save files as
 * saving allows. Control runs RetrieveProfiles, then OnProfilesLoaded, then the options loads,
 * then the main user's game progress load, then EnqueueSavingRequest. EnqueueSavingRequest writes
 * files never saved before, one at a time, through a chain of save callbacks. Loading and saving
 * share _optionsToLoadCount, _loadingGameProgress and the two save queues, and IsReady turns true,
 * raising OnReady, only once all of them are clear. Execute forwards to the profile collection and
 * to each user.
 */
using Game.SaveGame;
using GameFramework.Profile;
using GameFramework.SaveGame;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Game
{
   public class Session : IDisposable
   {
      /// <summary>
      /// Only a change of value does anything. Turning true hides the saving and leaderboard icons,
      /// raises OnReady and stops listening for main-user change requests; turning false starts
      /// listening again. Because __isReady starts false, the Reset in the constructor adds no
      /// second subscription to the one made there.
      /// </summary>
      public bool IsReady { get { return __isReady; } private set { if (__isReady != value) { __isReady = value; if (__isReady) { GameObject.FindGameObjectWithTag("UIIndependantMenu").GetComponentInChildren<IndependantMenuView>().RequestSavingIcon(false); GameObject.FindGameObjectWithTag("UIIndependantMenu").GetComponentInChildren<IndependantMenuView>().ShowFetchingLeaderboardIcon(false); OnReady(); MultiplayerManager.onMainUserChangeRequired -= OnMainUserChangeRequired; } else { MultiplayerManager.onMainUserChangeRequired += OnMainUserChangeRequired; } } } }
      private bool __isReady = false;
	
		public enum SaveSlot {
			Options = 0,
			GameProgress,
			
			Rosters,
			Exhibition, Franchise, Postseason,
		};
		
		/// <summary>
		/// This equals _kProgressionFileSize, 5242880, since the options file is 512 bytes; the
		/// rosters size, 3145728, is smaller as well.
		/// </summary>
		public static readonly int kFileMaxSize = Mathf.Max( _kOptionFileSize, _kProgressionFileSize );
		/// <summary>
		/// Saving needs the full version unlocked; IsSaveGameEnabled also requires the profile's
		/// own save flag.
		/// </summary>
		public static bool IsSaveAllowed { get { return Singleton<GameContentAcessibilityManager>.Instance.IsContentUnlocked(eUnlockableContentType.FullVersion); } }
		
		public delegate void Ready();
		/// <summary>
		/// Events start with empty handlers so they can be raised without a null check.
		/// </summary>
		public event Ready OnReady = () => {};
		public event Action<User, bool> OnNewAddUser = (a, b) => {};
		public event Action OnSessionEnded = () => {};
      public event Action OnSessionEndedDuringSignIn = () => { };
      public event Action OnStorageSelectionFailure = () => {};

		public List<User> Users { get; private set; }
      public GameFramework.Profile.IProfileCollection ProfileCollection { get; private set; }
		public bool IsIdle { get { return true; } }

		/// <summary>
		/// Filled by EnqueueSavingRequest; the head is the user whose save is running, and the save
		/// callbacks dequeue it and start the next one.
		/// </summary>
		Queue<User> optionSaveOperationQueue = new Queue<User>(); //For sequential saving in PC profile
		Queue<User> gameProgressSaveOperationQueue = new Queue<User>(); //For sequential saving in PC profile

		/// <summary>
		/// Every SaveObject created here is handed this same buffer, sized for the largest file
		/// size passed to them.
		/// </summary>
		byte[] _saveWorkBuffer = new byte[kFileMaxSize];
		
		private GameFramework.Device _mainUserDevice = GameFramework.Device.Ai; // This flag is to indicate the device that triggered the session callbacks

		private bool _profilesRequested;
		private bool _loadingGameProgress;
		/// <summary>
		/// Counts options loads started and not yet finished; EnqueueSavingRequest does nothing
		/// until this is back to 0.
		/// </summary>
		private int _optionsToLoadCount;
		/// <summary>
		/// Holds the main user's game progress file, whose load starts only after that user's
		/// options finish loading; it is null when saving is off for that profile.
		/// </summary>
		private SaveObject<Game.SaveGame.GameProgress, Version> _saveGameProgress;

      Game.SaveGame.GameProgress GameProgress { get { return MainUser.GameProgress; } }

      string GameProgressFilename { get { return Game.SaveGame.Filenames.GetFilename<Game.SaveGame.GameProgress>(); } }
      string OptionsFilename { get { return Game.SaveGame.Filenames.GetFilename<Game.SaveGame.Options>(); } }
      string RostersFilename { get { return Game.SaveGame.Filenames.GetFilename<Game.SaveGame.RosterCollection>(); } }

      public User MainUser { get; private set; }
		public GameFramework.Device StartingDevice { get; set; }

		private const int _kOptionFileSize = 512;
		public const int _kProgressionFileSize = 5242880;
		public const int _kRostersFileSize = 3145728;
		
		private const int _kXboxOneTestFileSize = 10485760;
		public const ulong kMinDiskSpace = 712704;
		
		#region Constructor/Destructor
      /// <summary>
      /// Subscribes before Reset so main-user change requests are heard from the start; Reset then
      /// builds the profile collection and the AI user.
      /// </summary>
      public Session()
      {
			MultiplayerManager.onMainUserChangeRequired += OnMainUserChangeRequired;
         
         Reset();
			RosterUpdateTask.OnResult += OnRosterUpdateResult;
      }
      
      public void Reset()
      {
         // Setting false on a session that was ready subscribes it to main-user change requests
         // again.
         IsReady = false;
			DisposeUsers();
			Users = new List<User>();
			MainUser = null;
			StartingDevice = GameFramework.Device.Invalid;
			_profilesRequested = false;
			DisposeProfileCollection();
			// A new collection is created on every reset; its handlers are attached later by
			// RetrieveProfiles, which runs its setup again because _profilesRequested was just
			// cleared.
			ProfileCollection = GameFramework.Profile.ProfileCollectionFactory.Create("RBIBaseball", 1527808UL);
			_optionsToLoadCount = 0;
			_mainUserDevice = GameFramework.Device.Ai;
			// The AI user is always the first entry in the fresh list; it has no profile and no
			// save files.
			AddAiUser();
			RosterUpdateChecked = false;

		}
	
		/// <summary>
		/// Releases the users and the collection together with their handlers; Reset is not called,
		/// so no new collection or AI user is made.
		/// </summary>
		public void Dispose() {
			DisposeUsers();
			DisposeProfileCollection();
      RosterUpdateTask.OnResult -= OnRosterUpdateResult;
		}
		#endregion

		public void Execute() {
			ProfileCollection.Execute();
			foreach( User i in Users ) {
				i.Execute();
			}
		}
		
      #region Profile
		/// <summary>
		/// The main device is updated on every call, but handlers are attached and profiles
		/// requested only on the first call after a Reset; the result arrives in OnProfilesLoaded.
		/// </summary>
		public void RetrieveProfiles(GameFramework.Device mainDevice) {
			_mainUserDevice = mainDevice;
			if( !_profilesRequested ) {
				_profilesRequested = true;
				ProfileCollection.OnReady += OnProfilesLoaded;
				ProfileCollection.OnSignOut += OnProfileSignOut;
           ProfileCollection.OnProfileRemoved += OnProfileRemoved;
				ProfileCollection.OnSignIn += OnProfileSignIn;
				ProfileCollection.OnStorageSelectionFailure += OnSessionStorageSelectionFailure;
				ProfileCollection.RetrieveProfiles( mainDevice, IsSaveAllowed );
			}
		}
	
		/// <summary>
		/// Linear search that returns the first user on that device, or null if none matches.
		/// </summary>
		public User FindUser( GameFramework.Device device ) {
			for( int q = 0; q < Users.Count; ++q ) {
				User u = (User)Users[q];
				if( u.Device == device ) {
					return u;
				}
			}
			return null;
		}
		
		/// <summary>
		/// Unhooks the load callbacks before disposing each user, so a late load result cannot
		/// reach this session through a disposed user.
		/// </summary>
		void DisposeUsers() {
			if( Users != null ) {
				foreach( User user in Users ) {
					if( user.SaveFileOptions != null ) {
						user.SaveFileOptions.OnLoadDone -= OnLoadDoneOptions;
					}
					if( user.SaveFileGameProgress != null ) {
						user.SaveFileGameProgress.OnLoadDone -= OnLoadDoneGameProgress;
					}
					user.Dispose();
				}
			}
		}
		
		void DisposeProfileCollection() {
			if( ProfileCollection != null ) {
				ProfileCollection.OnReady -= OnProfilesLoaded;
				ProfileCollection.OnSignOut -= OnProfileSignOut;
				ProfileCollection.OnProfileRemoved -= OnProfileRemoved;
				ProfileCollection.OnSignIn -= OnProfileSignIn;
				ProfileCollection.OnStorageSelectionFailure -= OnSessionStorageSelectionFailure;
				ProfileCollection.Dispose();
				ProfileCollection = null;
			}
		}
		
      /// <summary>
      /// Detached first so a further ready event from the collection does not start loading again.
      /// A SharedProfileCollection gets one set of save files shared by all local profiles; any
      /// other collection gets files per profile.
      /// </summary>
      private void OnProfilesLoaded()
      {
         ProfileCollection.OnReady -= OnProfilesLoaded;
         
         if( ProfileCollection is GameFramework.Profile.SharedProfileCollection ) {
            RetrieveSharedSaveData();
         } else {
            RetrieveSaveData();
         }
      }
      #endregion

      #region Data
      private void RetrieveSaveData()
      {
			// Counters are cleared before any load starts; if no profile gets an options file, the
			// EnqueueSavingRequest call below finds nothing pending and can make the session ready
			// at once.
			_loadingGameProgress = false;
			_optionsToLoadCount = 0;
			_saveGameProgress = null;
			
			for( int q = 0; q < ProfileCollection.Count; ++q ) {
				RetrieveProfileSaveData( ProfileCollection[q] );
			}

         EnqueueSavingRequest();
      }
		
		private void RetrieveProfileSaveData(GameFramework.Profile.IProfile profile) {
			// The main user is the profile on the device given to RetrieveProfiles.
			bool isMainUser = profile.Device == _mainUserDevice;
				
			// Non-local profiles get a user with no save files.
			if( !profile.IsLocalProfile ) {
				AddUser( profile, isMainUser, null, null, null );
			} else {
				bool sglenabled = IsSaveGameEnabled( profile );

				SaveObject<Game.SaveGame.GameProgress, Version> spGameProgressFile = null;
				SaveObject<Game.SaveGame.RosterCollection, Version> spAllRostersFile = null;
				
				// Only the main user gets game progress and roster files. _loadingGameProgress is
				// raised here, before any load, so saving waits for the progress load that
				// OnLoadDoneOptions starts later.
				if( isMainUser && sglenabled ) {
					_loadingGameProgress = true;

            _saveGameProgress = new SaveObject<Game.SaveGame.GameProgress, Version>( ManagerSingleton<GlobalData>.Instance.SaveVersion,
																												  GameProgressFilename, // filename
                                                                                          (int)Session.SaveSlot.GameProgress, // id
                                                                                          "RBIBaseball",
                                                                                          UILocalization.kSaveDataTitle,
                                                                                          UILocalization.kSaveDataProgressSubTitle,
																													 profile, // profile
																													 isMainUser, // data
																													 _saveWorkBuffer, // work buffer
																													 _kProgressionFileSize ); // file size
					spGameProgressFile = _saveGameProgress;
					spAllRostersFile = new SaveObject<Game.SaveGame.RosterCollection, Version>( ManagerSingleton<GlobalData>.Instance.SaveVersion,
																									 RostersFilename, // filename
                                                                     (int)Session.SaveSlot.Rosters, // id
                                                                     "RBIBaseball",
                                                                     UILocalization.kSaveDataTitle,
                                                                     UILocalization.kSaveDataRostersSubTitle,
 																								   profile, // profile
																									isMainUser, // data
																									_saveWorkBuffer, // work buffer
																									 _kRostersFileSize ); // file size
				}
				
				SaveObject<Game.SaveGame.Options, Version> spOptionsFile = null;


				if( sglenabled ) {
				    // Passing isMainUser as the file's user data lets OnLoadDoneOptions start the
				    // game progress load only when the main user's options finish.
				    spOptionsFile = new SaveObject<Game.SaveGame.Options, Version>( ManagerSingleton<GlobalData>.Instance.SaveVersion,
																												OptionsFilename, // filename
                                                                                    (int)Session.SaveSlot.Options, // id
                                                                                    "RBIBaseball",
                                                                                    UILocalization.kSaveDataTitle,
                                                                                    UILocalization.kSaveDataSettingsSubTitle,
																													profile, // profile
																													isMainUser, // data
																													_saveWorkBuffer, // work buffer
																													 _kOptionFileSize ); // file size
				
				   spOptionsFile.OnLoadDone += OnLoadDoneOptions;
				   // Counted before Load starts, so a completion that arrives during Load never
				   // drives the count below zero.
				   ++_optionsToLoadCount;
				}

				AddUser( profile, isMainUser, spOptionsFile, spGameProgressFile, spAllRostersFile );
				
				if( sglenabled ) {
					// Load starts only after AddUser, so the user owning this file is already in
					// Users when the load completes.
					spOptionsFile.Load();
				}
			}
		}
		
		private void RetrieveSharedSaveData() {
			_loadingGameProgress = false;
			GameFramework.Profile.SharedProfileCollection sharedProfileCollection = ProfileCollection as GameFramework.Profile.SharedProfileCollection;
			
			SaveObject<Game.SaveGame.Options, Version> spSharedOptionsFile = null;
			SaveObject<Game.SaveGame.RosterCollection, Version> spAllRostersFile = null;
			_saveGameProgress = null;
			
			// Save files are built from the first profile's save flag and device only, and every
			// local profile below shares them.
			if( IsSaveGameEnabled( ProfileCollection[0] ) ) {
				_loadingGameProgress = true;
				// The main device is the one passed to RetrieveProfiles.
				bool qIsMainUser = sharedProfileCollection[0].Device == _mainUserDevice;
            _saveGameProgress = new SaveObject<Game.SaveGame.GameProgress, Version>( ManagerSingleton<GlobalData>.Instance.SaveVersion,
																											 GameProgressFilename, // filename
                                                                                     (int)Session.SaveSlot.GameProgress, // id
                                                                                     "RBIBaseball",
                                                                                     UILocalization.kSaveDataTitle,
                                                                                     UILocalization.kSaveDataProgressSubTitle,
																												 sharedProfileCollection[0], // profile
																												 qIsMainUser, // data
																												 _saveWorkBuffer, // work buffer
																												 _kProgressionFileSize ); // file size

				spSharedOptionsFile = new SaveObject<Game.SaveGame.Options, Version>(ManagerSingleton<GlobalData>.Instance.SaveVersion,
																											OptionsFilename, // filename
                                                                                 (int)Session.SaveSlot.Options, // id
                                                                                 "RBIBaseball",
                                                                                 UILocalization.kSaveDataTitle,
                                                                                 UILocalization.kSaveDataSettingsSubTitle,
																												 sharedProfileCollection[0], // profile
																												 qIsMainUser, // data
																												 _saveWorkBuffer, // work buffer
																												 _kOptionFileSize ); // file size
				
				spSharedOptionsFile.OnLoadDone += OnLoadDoneOptions;
				spSharedOptionsFile.Load();

				spAllRostersFile = new SaveObject<Game.SaveGame.RosterCollection, Version>( ManagerSingleton<GlobalData>.Instance.SaveVersion,
																								RostersFilename, // filename
                                                                    (int)Session.SaveSlot.Rosters, // id
                                                                    "RBIBaseball",
                                                                    UILocalization.kSaveDataTitle,
                                                                    UILocalization.kSaveDataRostersSubTitle,
																								  sharedProfileCollection[0], // profile
																									qIsMainUser, // data
																									_saveWorkBuffer, // work buffer
																									 _kRostersFileSize ); // file size
				++_optionsToLoadCount;
			}
			
			// Each local profile is added as main user with the shared files, so MainUser ends up
			// as the last local profile in the collection.
			for( int q = 0; q < ProfileCollection.Count; ++q ) {
				GameFramework.Profile.IProfile p = ProfileCollection[q];
				if( !p.IsLocalProfile ) {
					AddUser( p, false, null, null, null );
				} else {
					AddUser( p, true, spSharedOptionsFile, _saveGameProgress, spAllRostersFile );
				}
			}

         EnqueueSavingRequest();
		}
		
		private User AddUser( GameFramework.Profile.IProfile profile, bool isMainUser,
		                      SaveObject<Game.SaveGame.Options, Version> saveOptions, SaveObject<Game.SaveGame.GameProgress, Version> saveGameProgress, SaveObject<Game.SaveGame.RosterCollection, Version> saveRosters ) {
			User user = new User(profile, isMainUser, saveOptions, saveGameProgress, saveRosters);
			Users.Add(user);
			
			if( isMainUser ) {
				MainUser = user;
			}

			// Raised for every user, including the AI user from Reset, after MainUser has been
			// updated.
			OnNewAddUser( user, isMainUser );
			
			return user;
		}
		
		private void AddAiUser() {
			User user = AddUser( null, false, null, null, null );
         // The AI user always fields automatically, whatever the Options default.
         user.Options.FieldingControlType = eFielderControlType.Automatic;
		}
		#endregion
		
		#region Callbacks
		/// <summary>
		/// The result is not read: on success or failure the active roster is reloaded when the
		/// main user can save, then _loadingGameProgress is cleared and saving may proceed.
		/// </summary>
		private void OnLoadDoneGameProgress(Game.SaveGame.GameProgress newObj, GameFramework.SaveGame.Operation.eResult result, object userData) {
			if( _saveGameProgress != null ) { // different from null because mono might call this after it is already set to null
				if( MainUser != null && IsSaveGameEnabled(MainUser.Profile) ) {
					_saveGameProgress.OnLoadDone -= OnLoadDoneGameProgress;
               ManagerSingleton<SimulationDataManager>.Instance.LoadActiveRoster(null);
				}
			}
	
			_loadingGameProgress = false;
			EnqueueSavingRequest();
		}

		private void OnLoadDoneOptions(Game.SaveGame.Options newObj, GameFramework.SaveGame.Operation.eResult result, object userData) {
			// Decremented on every completion, whatever the result.
			--_optionsToLoadCount;

			// Only the options load whose user data is true, the main user's, starts the game
			// progress load, so progress never loads before those options. Completions for other
			// profiles only retry EnqueueSavingRequest.
			if( (_saveGameProgress != null) && (bool)userData ) { // different from null because mono might call this after it is already set to null
				if( IsSaveGameEnabled(MainUser.Profile) ) {
					_saveGameProgress.OnLoadDone += OnLoadDoneGameProgress;
					_saveGameProgress.Load();
				}
			}

			EnqueueSavingRequest();
		}
		
		private void OnSessionStorageSelectionFailure() {
		}
		
		private void OnProfileRemoved(GameFramework.Profile.IProfile profile) {
			Users.RemoveAll(u => u.Profile == profile);
		}

        public void OnMainUserChangeRequired()
        {
            // A main-user change request ends the session by raising OnSessionEndedDuringSignIn;
            // it is heard only while the session is not ready.
            OnSessionEndedDuringSignIn();
        }

		public void OnProfileSignOut(GameFramework.Profile.IProfile profile) {

		}
		
		public void OnProfileSignIn(GameFramework.Profile.IProfile profile) {

		}
		
// save has finished, perform pending request (avoids saving while saving)
		private void EnqueueSavingRequest() {
		 
  // avoids saving while loading data (if we are still loading nothing to do)            
		   if((_loadingGameProgress == true) || (_optionsToLoadCount != 0))
            return;

			// Fresh queues are built each time loading has settled. Each profile's user is queued
			// once for each save-enabled file not yet saved, with options and progress kept
			// separate. Only the first file queued is started here, and its OnSaveDone handler
			// pulls the rest. Example: local profiles A and B with unsaved options, and A with
			// unsaved progress, give options [A, B] and progress [A]. A's options save runs first,
			// then B's options, then A's progress, and then IsReady turns true.
			optionSaveOperationQueue = new Queue<User>();
			gameProgressSaveOperationQueue = new Queue<User>();
			
			bool bFirst = false;
			for( int q = 0; q < ProfileCollection.Count; ++q ) {
				GameFramework.Profile.IProfile p = ProfileCollection[q];
				// Users are looked up by device, so if two users share a device the first one
				// found is used.
				User user = FindUser( p.Device );

				if (user.Profile.IsSaveEnabled == true 
				    && user.SaveFileOptions != null
				    && user.optionFileNeverSaved == true)
				{ 
					
					optionSaveOperationQueue.Enqueue (user);
					
					// start save request
					
					if (bFirst == false ) {
						bFirst = true;
						
						user.SaveFileOptions.OnSaveDone += OnSaveDoneOption;
						user.SaveOptionsData();
					}
				}
				
				if (user.Profile.IsSaveEnabled == true
				    && user.SaveFileGameProgress != null
				    && user.gameProgressFileNeverSaved == true)
				{
					gameProgressSaveOperationQueue.Enqueue (user);
					
					// start save request
					
					if (bFirst == false) {
						bFirst = true;
						user.SaveFileGameProgress.OnSaveDone += OnSaveDoneGameProgress;
						user.SaveGameProgressData();
					}
				}
			}

         CheckAndDispatchOnReady(); // In case nothing gets to be saved
		}

      public void CheckAndDispatchOnReady()
      {
         // All four conditions must hold. Since IsReady acts only on a change, repeated calls
         // raise OnReady once per transition.
         if(gameProgressSaveOperationQueue.Count == 0 && optionSaveOperationQueue.Count == 0 && !_loadingGameProgress && _optionsToLoadCount == 0)
            IsReady = true;
      }
		
		/// <summary>
		/// The head of the options queue is the save that just finished; it is removed and
		/// unhooked. The options queue is drained before the progress queue is started. The result
		/// is not read, so a failed save moves the chain on like a successful one.
		/// </summary>
		void OnSaveDoneOption(GameFramework.SaveGame.Operation.eResult result, object context) {
			
			// !important remove saving request (dispose specific logic ...)
			if(optionSaveOperationQueue.Count > 0 ) {
				User savingUserOption = optionSaveOperationQueue.Dequeue();
				
				// remove registration if disposed during callback
				if( savingUserOption.SaveFileOptions != null ) {
					savingUserOption.SaveFileOptions.OnSaveDone -= OnSaveDoneOption;
				}
            
			}
			
			if (optionSaveOperationQueue.Count >= 1) {
				// must check if next user still exist: this nethod is call in SaveObject dispose (all data are already set to null)
				
				User userToSaveOption = optionSaveOperationQueue.Peek();
				if (userToSaveOption.SaveFileOptions != null) {
					userToSaveOption.SaveFileOptions.OnSaveDone += OnSaveDoneOption;
				}
				else {
					optionSaveOperationQueue.Dequeue();
				}
				
				userToSaveOption.SaveOptionsData();
         } else if (gameProgressSaveOperationQueue.Count >= 1) {
				User userToSaveGameProgress = gameProgressSaveOperationQueue.Peek();
				if (userToSaveGameProgress.SaveFileGameProgress != null) {
					userToSaveGameProgress.SaveFileGameProgress.OnSaveDone += OnSaveDoneGameProgress;
				} else {
					gameProgressSaveOperationQueue.Dequeue();
				}				
				userToSaveGameProgress.SaveGameProgressData();
         }

         CheckAndDispatchOnReady();
		}
		
		/// <summary>
		/// Mirrors OnSaveDoneOption but drains the progress queue before options; on an empty queue
		/// it returns without checking readiness.
		/// </summary>
		void OnSaveDoneGameProgress(GameFramework.SaveGame.Operation.eResult result, object context) {
			if(gameProgressSaveOperationQueue == null || gameProgressSaveOperationQueue.Count == 0) {
				return;
			}
			// !important remove saving request (dispose specific logic ...)
         if( gameProgressSaveOperationQueue.Count > 0 ) {
				User savingUserGameProgress = gameProgressSaveOperationQueue.Dequeue();
				
				// remove registration if disposed during callback
				if( savingUserGameProgress.SaveFileGameProgress != null ) {
					savingUserGameProgress.SaveFileGameProgress.OnSaveDone -= OnSaveDoneGameProgress;
				}
            
			}


			if (gameProgressSaveOperationQueue.Count >= 1) {
				// must check if next user still exist: this nethod is call in SaveObject dispose (all data are already set to null)
				
				User userToSaveGameProgress = gameProgressSaveOperationQueue.Peek();
				if (userToSaveGameProgress.SaveFileGameProgress != null) {
					userToSaveGameProgress.SaveFileGameProgress.OnSaveDone += OnSaveDoneGameProgress;
				}
				else {
					gameProgressSaveOperationQueue.Dequeue();
				}
				
				userToSaveGameProgress.SaveGameProgressData();
			} else if (optionSaveOperationQueue.Count >= 1) {
				User userToSaveOption = optionSaveOperationQueue.Peek();
				if (userToSaveOption.SaveFileOptions != null) {
					userToSaveOption.SaveFileOptions.OnSaveDone += OnSaveDoneOption;
				} else {
					optionSaveOperationQueue.Dequeue();
				}
				userToSaveOption.SaveOptionsData();
			}

         CheckAndDispatchOnReady();
      }

      /// <summary>
      /// Requires both the profile's own save flag and the unlocked full version.
      /// </summary>
      bool IsSaveGameEnabled( GameFramework.Profile.IProfile profile ) {
			return profile.IsSaveEnabled && IsSaveAllowed;
      }
      #endregion
		
		#region Roster Updates
		private void OnRosterUpdateResult( eRosterUpdateResult result, eRosterUpdateError error, bool validUpdatedRoster, int deviceID, int rosterVersion, bool forceRosterSelection ) {
			// Any result, success or error, marks the check as done; Reset clears it.
			RosterUpdateChecked = true;
		}

		public bool RosterUpdateChecked { get; private set; }
      #endregion
	}

}
