/**
 * This class should be used as the User for the entire game.
 */

using UnityEngine;
using System;
using System.Collections.Generic;
using GameFramework;
using GameFramework.debug;
using GameFramework.debug.control;
using GameFramework.Profile;
using GameFramework.SaveGame;
using static GameFramework.SaveGame.Operation;
using Game.SaveGame;

namespace Game
{
	/// <summary>
	/// Owns one player's save data (options, game progress and user rosters), wires itself to the
	/// three save objects passed in, and must be pumped through Execute so queued save and load
	/// operations run; Dispose detaches the handlers it attached.
	/// </summary>
	public class User : IDisposable
	{
		[SerializeField]
		public static readonly int MaxNumberOfGlobalRosters = 10;

		public bool gameProgressFileNeverSaved = false;
		public bool optionFileNeverSaved = false;
		/// <summary>
		/// Raised only by SaveGameProgressData and lowered in OnSaveDoneGameProgress whatever the
		/// result; IsSavingUserData exposes it.
		/// </summary>
		bool _isSavingUserData = false;
		/// <summary>
		/// Set by the roster save object's load-start event and cleared at the end of
		/// OnLoadDoneRosters, so it only reflects loads that have actually started, not ones merely
		/// requested.
		/// </summary>
		bool _rosterLoadInProgress = false;
		
		/** Whether roster modifications are waiting to be applied. */
		bool _rostersDirty = false;
		/// <summary>
		/// One queued roster edit; edits are not applied directly but replayed on the roster
		/// collection after the next successful roster load.
		/// </summary>
		private class RosterAction
		{
			/// <summary>
			/// Reads roster.Name, so roster must not be null; only a Save action keeps the roster
			/// object, since Delete and Load only need the name.
			/// </summary>
			public RosterAction(RosterActionTypes type, RBIRoster roster)
			{
				Type = type;
				Name = roster.Name;
				if (type == RosterActionTypes.Save)
				{
					Roster = roster;
				}
			}

			public RosterAction(RosterActionTypes type, string rosterName)
			{
				Type = type;
				Name = rosterName;
				Roster = null;
			}

			public RosterActionTypes Type;
			public string Name;
			public RBIRoster Roster;
		}
		private enum RosterActionTypes
		{
			Nothing,
			Save,
			Delete,
			Load
		}
		/// <summary>
		/// Queued edits in request order; cleared only after they are applied in PostLoadRoster,
		/// which runs only on a successful load, so after a failed load they wait for a later one.
		/// </summary>
		List<RosterAction> _rostersModifications = new List<RosterAction>();
		
		public bool CanCreateNewRoster
		{
			get
			{
				// Allows a new roster while fewer than MaxNumberOfGlobalRosters names exist: with
				// the limit 10, 9 names gives 9 <= 9, true; 10 names gives false.
				return RosterNames.Count <= MaxNumberOfGlobalRosters - 1;
			}
		}
		
		/** The device driving this user */
		public Device Device
		{
			get
			{
				// Falls back to the AI device when no profile is attached; otherwise the profile's
				// device is reported.
				Device device = Device.Ai;
				if (Profile != null)
				{
					device = Profile.Device;
				}
				return device;
			}
		}
		
		public RBIRoster LoadedRoster { get; private set; }
		
		/** This would be the player1 user */
		public bool IsMainUser { get; private set; }
		/** Profile associated with this user */
		public IProfile Profile { get; private set; }
		/** Options for the current user. */
        public Options Options { get; private set; }
		/** All the rosters for the current user. Does not include default roster */
		public RosterCollection Rosters { get; set; }
		/// <summary>
		/// Reads through Rosters, so it reflects whatever collection was last assigned or loaded.
		/// </summary>
		public List<string> RosterNames { get { return Rosters.RosterNames; } }
		
		public SaveObject<Options, Version> SaveFileOptions { get; private set; }
		
		public GameProgress GameProgress { get; private set; }
		public SaveObject<GameProgress, Version> SaveFileGameProgress { get; private set; }

		public SaveObject<RosterCollection, Version> SaveFileRosters {get; private set; }
		
		/* Indicates if IsSavingUserData */
		public bool IsSavingUserData { get { return _isSavingUserData; } }
		
		Action _onLoadDoneCallback;
		Action _onSaveDoneCallback;

		private GameFramework.debug.control.Page _debugPage = null;

		/// <summary>
		/// Either save object may be null; the matching data then keeps its freshly created default
		/// and its save and execute paths are skipped.
		/// </summary>
		public User(IProfile profile, bool isMainUser, SaveObject<Options, Version> saveOptions 
			, SaveObject<GameProgress, Version> saveGameProgress, SaveObject<RosterCollection, Version> saveRosters)
		{
			Profile = profile;
			IsMainUser = isMainUser;
			
			Options = new Options();
			Rosters = new RosterCollection();
			_rostersModifications = new List<RosterAction>();
			
			// local active only				
			if (IsMainUser)
            {
                // Only the main user gets a GameProgress here; other users have none until a
                // game-progress load assigns one.
                GameProgress = new GameProgress();
				
                if (ManagerSingleton<GlobalData>.Instance.CheckConfigDebugFlag())
                {
                    CreateDebugMenu();
                }
            }

			SaveFileOptions = saveOptions;
			if (SaveFileOptions != null)
			{
				SaveFileOptions.OnSaveDone += OnSaveDoneOptions;
				SaveFileOptions.OnLoadDone += OnLoadDoneOptions;
			}
			
			SaveFileGameProgress = saveGameProgress;
			
			if (SaveFileGameProgress != null)
			{
				SaveFileGameProgress.OnSaveDone += OnSaveDoneGameProgress;
				SaveFileGameProgress.OnLoadDone += OnLoadDoneGameProgress;
			}

			SaveFileRosters = saveRosters;
				
			if (SaveFileRosters != null)
			{
				// The roster load-start event is what raises _rosterLoadInProgress, which
				// ReloadRosters uses to merge callbacks instead of starting a second load.
				SaveFileRosters.OnLoadStart += OnSaveStartRosters;
                SaveFileRosters.OnSaveDone += OnSaveDoneRosters;
                SaveFileRosters.OnLoadDone += OnLoadDoneRosters;
			}
		}

		
		/// <summary>
		/// Unsubscribes only from the save objects still referenced, so objects already dropped by
		/// SignOut or a failed load are not touched here.
		/// </summary>
		public void Dispose()
		{
			if (SaveFileRosters != null)
			{
				SaveFileRosters.OnLoadStart -= OnSaveStartRosters;
				SaveFileRosters.OnSaveDone -= OnSaveDoneRosters;
				SaveFileRosters.OnLoadDone -= OnLoadDoneRosters;
			}
			
			if (SaveFileOptions != null)
			{
				SaveFileOptions.OnSaveDone -= OnSaveDoneOptions;
				SaveFileOptions.OnLoadDone -= OnLoadDoneOptions;
			}
			
			if(SaveFileGameProgress != null)
			{
                SaveFileGameProgress.OnSaveDone -= OnSaveDoneGameProgress;
                SaveFileGameProgress.OnLoadDone -= OnLoadDoneGameProgress;
			}
												
            if (ManagerSingleton<GlobalData>.Instance.CheckConfigDebugFlag())
            {
                RemoveDebugMenu();
            }
		}

		/// <summary>
		/// Guests keep their data; for other profiles the save objects are dropped, so later saves
		/// and Execute skip those files, and options always reset while progress and rosters reset
		/// only for the main user. The startup roster download check is re-armed in every case.
		/// </summary>
		public void SignOut()
		{
			if (!Profile.IsGuest)
			{
				SaveFileRosters = null;
				SaveFileOptions = null;
				SaveFileGameProgress = null;
				
				if (IsMainUser)
				{
					GameProgress = new GameProgress();
					Rosters = new RosterCollection();
				}

	            Options = new Options();
			}
			
			ManagerSingleton<GlobalData>.Instance.GameSetup.DoStartupDownloadRosterCheck = true;
		}

		/// <summary>
		/// Runs at most one save object per call, in priority rosters, then options, then game
		/// progress, so a busy roster file delays the others until its queue empties.
		/// </summary>
		public void Execute()
		{
			if (SaveFileRosters != null && SaveFileRosters.HasPendingOperations)
			{
				SaveFileRosters.Execute();
			}
			else if (SaveFileOptions != null && SaveFileOptions.HasPendingOperations)
			{
				SaveFileOptions.Execute();
			}			
			else if(SaveFileGameProgress != null && SaveFileGameProgress.HasPendingOperations)
			{
				SaveFileGameProgress.Execute();
			}
			
			// The three mode objects are ticked only when Exhibition exists, taken as the sign
			// that progress data is present.
			if (GameProgress != null && GameProgress.Exhibition != null)
			{
				GameProgress.Exhibition.Execute();
				GameProgress.Franchise.Execute();
				GameProgress.StandalonePostseason.Execute();
			}
		}

		
		#region CorruptedDataCallback
		
		/// <summary>
		/// Resets options to defaults and flags them as unsaved, so the next save writes a fresh
		/// file.
		/// </summary>
		private void CorruptedDataOptionsCallback(bool completed = true)
		{
			Options = new Options();
			optionFileNeverSaved = true;
		}

		private void CorruptedDataGameProgressCallback(bool completed = true)
		{
			GameProgress = new GameProgress();
			gameProgressFileNeverSaved = true;
		}

		/// <summary>
		/// Corrupted rosters callback.
		/// The roster file is broken, recover by wiping away and starting over
		/// </summary>
		private void CorruptedDataRostersCallback(bool completed = true)
		{
			// Replaces the in-memory collection with an empty one and writes it, overwriting the
			// unreadable file when saving is enabled.
			SaveBlankRosterCollection();
		}
		
		#endregion CorruptedDataCallback
		
		#region SaveGameData


		/// <summary>
		/// Does nothing while the profile has saving disabled; the never-saved flag is cleared even
		/// when no options save object exists.
		/// </summary>
		public void SaveOptionsData()
		{
			if (!Profile.IsSaveEnabled)
			{
				return;
			}
			
			optionFileNeverSaved = false;
			
			if (SaveFileOptions != null)
			{
				SaveFileOptions.Save(Options);
			}
		}

		public void SaveGameProgressData()
		{
			if (!Profile.IsSaveEnabled)
			{
				return;
			}
			
			// The saving flag is raised only when a save is actually queued.
			if(SaveFileGameProgress != null)
			{
				_isSavingUserData = true;
				gameProgressFileNeverSaved = false;
				SaveFileGameProgress.Save(GameProgress);
			}
		}

		
		#endregion SaveGameData
		
		
		#region ManageRoster methods
		
		/// <summary>
		/// Creates a new roster with a unique name. Only available with the debug flag.
		/// </summary>
		public RBIRoster CreateNewRoster()
		{
            if (ManagerSingleton<GlobalData>.Instance.CheckConfigDebugFlag())
            {
				// Without the debug flag this returns null, so callers must check the flag or the
				// result.
				return RosterUtils.CreateRoster(RosterNames);
			}
			else
			{
				return null;
			}
		}
		
		/// <summary>
		/// Saves the roster. May or may not save userdata. Even if new roster loaded while save in progress, will save for old one.
		/// </summary>
		public void SaveRoster(string rosterName, Action onSaveDoneCallback)
		{
			// Only one save callback is held; a second roster save before the first completes
			// replaces it, and it fires from OnSaveDoneRosters.
			_onSaveDoneCallback = onSaveDoneCallback;
			RBIRoster roster = RosterUtils.CreateRoster(rosterName,RosterNames);
			SaveRoster(roster);
		}

		/// <summary>
		/// Gets a unique name for a roster
		/// </summary>
		/// <returns>The unique roster name.</returns>
		public string GetUniqueRosterName()
		{
			return RosterUtils.CreateUniqueName(RosterNames);
		}

		/// <summary>
		/// Saves the current executing team list.
		/// </summary>
		/// <param name="rosterName">Roster name.</param>
		/// <param name="onSaveDoneCallback">On save done callback.</param>
		public void SaveCurrentTeamListAsRoster(string rosterName, eRosterType rosterType, Action onSaveDoneCallback)
		{
			_onSaveDoneCallback = onSaveDoneCallback;
			
			// The roster is built from the team list currently in use, which is why DeleteRoster
			// switches to the default list before anything is saved.
			RBIRoster roster = RosterUtils.GetRosterFromCurrentList(rosterName, rosterType);
			SaveRoster(roster);
		}

		public void LoadDefaultRoster()
		{
			LoadedRoster = RosterUtils.GetDefaultRoster();
		}

		public void LoadCurrentRoster()
		{
			LoadedRoster = RosterUtils.GetCurrentRoster();
		}

		/// <summary>
		/// Sets the active roster name.
		/// </summary>
		/// <param name="newRosterName">New roster name.</param>
		public void SetActiveRosterName(string newRosterName)
		{
			// Requires GameProgress to be set; a null name also clears LoadedRoster so no stale
			// roster stays active.
			GameProgress.SetActiveRosterName(newRosterName);
			
			if (newRosterName == null)
			{
				LoadedRoster = null;
			}
			
			// Marks progress as unsaved until SaveGameProgressData clears the flag.
			gameProgressFileNeverSaved = true;
		}
		
		
		/// <summary>
		/// Loads the roster from the disc. Will do nothing if roster could not be found.
		/// </summary>
		public void LoadRoster(string rosterName, Action onLoadDoneCallback)
        {
			if (SaveFileRosters != null)
			{
				// The Load action only takes effect after the reload, when
				// ApplyRostersModification looks the name up in the freshly loaded collection.
				_rostersModifications.Add(new RosterAction(RosterActionTypes.Load, rosterName));
				_rostersDirty = true;
				ReloadRosters(onLoadDoneCallback);
			}
			else if (onLoadDoneCallback != null)
			{
				// With no roster save object the callback still runs at once, so callers are never
				// left waiting.
				onLoadDoneCallback();
			}
			
        }

		/// <summary>
		/// Deletes the roster from the disc, and falls back to the default roster if it was the active one.
		/// </summary>
		/// <param name="rosterName">Roster name.</param>
		public void DeleteRoster(string rosterName, Action onLoadDoneCallback)
        {
			if (SaveFileRosters != null)
			{
				_rostersModifications.Add(new RosterAction(RosterActionTypes.Delete, rosterName));
				_rostersDirty = true;
				
				//force default team list. Called before save since save uses current list
				if(GameProgress.ActiveRosterName == rosterName)
				{
						// Clearing the active name nulls LoadedRoster first; LoadDefaultRoster
						// then refills it.
						SetActiveRosterName(null);
						LoadDefaultRoster();
						
						ManagerSingleton<SimulationDataManager>.Instance.SetOriginalTeamList();
				}

				ReloadRosters(onLoadDoneCallback);
			}
			else if (onLoadDoneCallback != null)
			{
				onLoadDoneCallback();
			}
        }

		/// <summary>
		/// Reloads the rosters from the disk.
		/// </summary>
		public void ReloadRosters(Action onLoadDoneCallback)
        {
			if (SaveFileRosters != null)
			{
				// Try enqueuing another load operation, unless we're currently loading rosters. 
				if (!_rosterLoadInProgress)
				{
					// A new load replaces any earlier callback; once the load has started, later
					// callers are chained onto it instead.
					_onLoadDoneCallback = onLoadDoneCallback;
					SaveFileRosters.Load();
				}
				else
				{
					// The running load finishes by calling this one as well.
					_onLoadDoneCallback += onLoadDoneCallback;
				}
			}
			else if (onLoadDoneCallback != null)
			{
				onLoadDoneCallback();
			}
		}
		
		/// <summary>
		/// Queues the edit and requests a reload; the edit is written only after that load succeeds
		/// and ApplyRostersModification saves the merged collection.
		/// </summary>
		private void QueueRosterModification(RosterActionTypes type, ref RBIRoster roster)
		{
			if (SaveFileRosters != null)
			{
				_rostersModifications.Add(new RosterAction(type, roster));
				_rostersDirty = true;
				
				ReloadRosters(null);
			}
		}

		private void SaveRoster(RBIRoster roster)
		{
			QueueRosterModification(RosterActionTypes.Save, ref roster);
		}

		/// <summary>
		/// Saves the blank roster collection, useful for corrupted or first time user case.
		/// </summary>
		private void SaveBlankRosterCollection()
		{
			// Goes through SaveRostersData, so with saving disabled only the in-memory collection
			// is emptied.
			Rosters = new RosterCollection();
            SaveRostersData();
        }
		#endregion ManageRoster methods
		
		#region Save/Load Event methods
		
		
		/// <summary>
		/// Saves the rosters data.
		/// </summary>
		private void SaveRostersData()
		{
			// All roster writes funnel through here, so disabling saves on the profile stops them
			// in one place.
			if (!Profile.IsSaveEnabled)
			{
				return;
			}
			
			if(SaveFileRosters != null)
			{
				SaveFileRosters.Save(Rosters);
			}
		}
		
		
		private void OnSaveDoneGameProgress(Operation.eResult result, object userData)
		{
			// Cleared before inspecting the result so a failed save never leaves the flag stuck.
			_isSavingUserData = false;
			switch (result)
			{
				case Operation.eResult.Success:
					break;
				case Operation.eResult.NotEnoughMemory:
					break;
				case Operation.eResult.DeviceRemoved:
					// A removed device disables saving for the profile, so every later Save call
					// returns early.
					Profile.IsSaveEnabled = false;
					Core.MessageBox(UILocalization.kWarningStorageDevice, UILocalization.kNoStorageDevice);
					break;
				default:
					break;
			}
		}
		
		private void OnLoadDoneGameProgress(GameProgress newObj, Operation.eResult result, object userData)
		{
			switch (result)
			{
			case Operation.eResult.Success:
				// On success the loaded object replaces the in-memory progress, and an active
				// roster name triggers loading that roster into the simulation.
				GameProgress = newObj;
				if(GameProgress.ActiveRosterName != null)
				{
					ManagerSingleton<SimulationDataManager>.Instance.LoadAndSetActiveRoster();
				}
				break;
			case Operation.eResult.InvalidUserBuffer:
				gameProgressFileNeverSaved = true;
				GameProgress = new GameProgress();
				break;
			case Operation.eResult.InvalidName:
				GameProgress = new GameProgress();
				gameProgressFileNeverSaved = true;
				break;
			case Operation.eResult.Corrupted:
				Core.MessageBox(UILocalization.kDataCorrupted_Title, UILocalization.kDataCorrupted_Message);
				CorruptedDataGameProgressCallback(true);
				break;
			case Operation.eResult.NotEnoughMemory:
                Core.MessageBox(UILocalization.kErrorTitle, UILocalization.kWarningNotSaveDataOwner);
				Profile.IsSaveEnabled = false;
				GameProgress = new GameProgress();
				gameProgressFileNeverSaved = true;
				break;
			// Unlike the other failures, access denied resets progress without marking it unsaved
			// or disabling saves.
			case Operation.eResult.AccessDenied:
				Core.MessageBox(UILocalization.kErrorTitle, UILocalization.kNotEnoughSpaceCantSave);
				GameProgress = new GameProgress();
				break;
			case Operation.eResult.Other:
				Core.MessageBox(UILocalization.kErrorTitle, UILocalization.kNotEnoughSpaceCantSave);
				Profile.IsSaveEnabled = false;
				GameProgress = new GameProgress();
				gameProgressFileNeverSaved = true;
				break;
			default:
				break;
			}
			
			// Must run before the reference is dropped below, since it is called on this save
			// object.
			SaveFileGameProgress.DispatchLoadReadyToEnd();
			if(!Profile.IsSaveEnabled)
			{
				// Once saving is disabled the progress save object is released, so Execute and
				// SaveGameProgressData skip it from then on.
				SaveFileGameProgress = null;
			}

			if( result == Operation.eResult.NotEnoughMemory )
			{
				// Only the not-enough-memory path asks the session to recheck readiness.
				ManagerSingleton<GlobalData>.Instance.Session.CheckAndDispatchOnReady();
			}
		}
		
		/// <summary>
		/// Unlike the game-progress handler, a full device here shows a message to the player.
		/// </summary>
		private void OnSaveDoneOptions(Operation.eResult result, object userData)
		{
			switch (result)
			{
				case Operation.eResult.Success:
					break;
				case Operation.eResult.NotEnoughMemory:
                    Core.MessageBox(UILocalization.kErrorTitle, UILocalization.kNotEnoughSpaceCantSave);
					break;
				case Operation.eResult.DeviceRemoved:
					Profile.IsSaveEnabled = false;
					Core.MessageBox(UILocalization.kWarningStorageDevice, UILocalization.kNoStorageDevice);
					break;
				default:
					break;
			}
		}
		
		private void OnLoadDoneOptions(Options newObj, Operation.eResult result, object userData)
		{
			switch (result)
			{
				case Operation.eResult.Success:
					Options = newObj;
					// Pushes the loaded music, effects and voice volumes to the audio system; the
					// failure branches reset options without this step.
					ApplyLoadedOption();
					break;
				case Operation.eResult.InvalidUserBuffer:
					Options = new Options();
					optionFileNeverSaved = true;
					break;
				case Operation.eResult.InvalidName:
					Options = new Options();
					optionFileNeverSaved = true;
					break;
				case Operation.eResult.Corrupted:
					Core.MessageBox(UILocalization.kDataCorrupted_Title, UILocalization.kDataCorrupted_Message);
					CorruptedDataOptionsCallback(true);
					break;
				case Operation.eResult.NotEnoughMemory:
                    Core.MessageBox(UILocalization.kErrorTitle, UILocalization.kWarningNotSaveDataOwner);
					Profile.IsSaveEnabled = false;
					Options = new Options();
					optionFileNeverSaved = true;
					break;
				case Operation.eResult.AccessDenied:
					Core.MessageBox(UILocalization.kErrorTitle, UILocalization.kNotEnoughSpaceCantSave);
					Options = new Options();
					break;
				default:
					break;
			}
			
			SaveFileOptions.DispatchLoadReadyToEnd();
			if(!Profile.IsSaveEnabled)
			{
				SaveFileOptions = null;
			}
			
			if( result == Operation.eResult.NotEnoughMemory )
			{
				ManagerSingleton<GlobalData>.Instance.Session.CheckAndDispatchOnReady();
			}
		}
		
		private void ApplyLoadedOption()
		{
            ManagerSingleton<AudioScripts>.Instance.LoadCategoryVolume(AudioScripts.VolumeCategory.Music, Options.MusicVolumeValue);
            ManagerSingleton<AudioScripts>.Instance.LoadCategoryVolume(AudioScripts.VolumeCategory.SFX, Options.SfxVolumeValue);
            ManagerSingleton<AudioScripts>.Instance.LoadCategoryVolume(AudioScripts.VolumeCategory.VO, Options.VoiceVolumeValue);
		}
		
		/// <summary>
		/// Reports the outcome, then fires and clears the single stored save callback.
		/// </summary>
		private void OnSaveDoneRosters(Operation.eResult result, object userData)
		{
            switch (result)
            {
                case Operation.eResult.Success:
                    break;
                case Operation.eResult.NotEnoughMemory:
                    Core.MessageBox(UILocalization.kErrorTitle, UILocalization.kNotEnoughSpaceCantSave);
                    break;
                case Operation.eResult.DeviceRemoved:
                    Profile.IsSaveEnabled = false;
                    Core.MessageBox(UILocalization.kWarningStorageDevice, UILocalization.kNoStorageDevice);
                    break;
                default:
                    break;
            }
			
            if (_onSaveDoneCallback != null)
            {
                _onSaveDoneCallback();
                _onSaveDoneCallback = null;
            }
			
			// The full roster objects are dropped after each save; the next queued edit reloads
			// the collection before replaying its actions.
			Rosters.UserRosters.Clear();
		}

		/// <summary>
		/// Marks the start of a roster load.
		/// </summary>
		private void OnSaveStartRosters()
		{
			_rosterLoadInProgress = true;
		}

        private void OnLoadDoneRosters(RosterCollection newObj, Operation.eResult result, object userData)
        {
            switch (result)
            {
                case Operation.eResult.Success:
                    // Only a successful load replays queued edits; on every other result they stay
                    // queued.
                    Rosters = newObj;
					PostLoadRoster();
                    break;
                case Operation.eResult.InvalidUserBuffer:
                    Rosters = new RosterCollection();
                    break;
                case Operation.eResult.InvalidName:
                    // An invalid name is treated like a missing file: an empty collection is
                    // written.
                    SaveBlankRosterCollection();
                    break;
                case Operation.eResult.Corrupted:
                    Core.MessageBox(UILocalization.kDataCorrupted_Title, UILocalization.kDataCorrupted_Message);
                    CorruptedDataRostersCallback(true);
                    break;
                case Operation.eResult.NotEnoughMemory:
                    Core.MessageBox(UILocalization.kErrorTitle, UILocalization.kWarningNotSaveDataOwner);
                    Profile.IsSaveEnabled = false;
                    Rosters = new RosterCollection();
                    break;
                case Operation.eResult.AccessDenied:
                    Core.MessageBox(UILocalization.kErrorTitle, UILocalization.kNotEnoughSpaceCantSave);
                    Rosters = new RosterCollection();
                    break;
                default:
                    break; 
            }
			
			// Called before the save object may be released, as in the other load handlers.
			SaveFileRosters.DispatchLoadReadyToEnd();
			if(!Profile.IsSaveEnabled)
			{
				SaveFileRosters = null;
			}
			
			// Cleared before the callbacks run, so a callback that calls ReloadRosters starts a
			// new load instead of being chained.
			_rosterLoadInProgress = false;
			if (_onLoadDoneCallback != null)
			{
				// Invokes every callback chained during the load, then clears them so none fires
				// twice.
				_onLoadDoneCallback();
				_onLoadDoneCallback = null;
			}
		}
		
		/// <summary>
		/// No matter what must update roster user data in case rosters on/off.
		/// </summary>
		private void PostLoadRoster()
		{
			// Edits are applied once, then the queue is emptied so a later plain reload does not
			// replay them.
			if (_rostersDirty)
			{
				ApplyRostersModification();
				_rostersModifications.Clear();
				_rostersDirty = false;
			}
			
			// do not modify LoadedRoster unless we have changed rosters since load
			Rosters.LoadRosterNames();
		}

		private void ApplyRostersModification()
		{
			// Only Save and Delete change the collection; Load just picks LoadedRoster, so a batch
			// of loads causes no write.
			bool rosterDirty = false;
			{
				// Actions replay in queue order: Save then Delete of the same name ends with it
				// deleted, Delete then Save leaves the new copy.
				foreach(RosterAction item in _rostersModifications)
				{
					if (item.Type == RosterActionTypes.Delete)
					{
						Rosters.UserRosters.RemoveAll(x => x.Name == item.Name);
						rosterDirty = true;
					}
					else if (item.Type == RosterActionTypes.Save)
					{
						// Removing by name before adding keeps at most one roster per name.
						Rosters.UserRosters.RemoveAll(x => x.Name == item.Name);
						Rosters.UserRosters.Add(item.Roster);
						rosterDirty = true;
					}
					else if (item.Type == RosterActionTypes.Load)
					{
						// If the name is missing and is not the downloaded roster name,
						// LoadedRoster is left as it was.
						RBIRoster found = Rosters.UserRosters.Find(x => x.Name == item.Name);
						if (found != null)
						{
							LoadedRoster = found;
						}
						else if (item.Name == UILocalization.kDownloadedRosterName)
						{
							LoadedRoster = RosterUtils.GetCurrentRoster();
						}
					}
				}	
			}
			if (rosterDirty)
			{
				SaveRostersData();
			}
		}
		
		#endregion Save/Load Event methods

		#region GTM
		[DebugMenuInvoke("Add new roster")]
		private void AddRoster()
		{
			if (ManagerSingleton<GlobalData>.Instance.CheckConfigDebugFlag())
			{
				// Built through the session's main user, but queued on this user's roster file.
				RBIRoster roster = ManagerSingleton<GlobalData>.Instance.Session.MainUser.CreateNewRoster();
				SaveRoster(roster);
			}
		}

		[DebugMenuInvoke("Remove last roster")]
		private void RemoveLastRoster()
		{
			if (ManagerSingleton<GlobalData>.Instance.CheckConfigDebugFlag())
			{

				// With no rosters there is nothing to delete; otherwise the last name is taken,
				// for example index 2 of three names.
				if (RosterNames.Count==0)
				{
					return;
				}

				int lastRoster = RosterNames.Count - 1;
                string rosterName = RosterNames[lastRoster];
				DeleteRoster(rosterName, null);
			}
		}

		[DebugMenuInvoke("Reload roster short list")]
		private void Reload()
		{
            if (ManagerSingleton<GlobalData>.Instance.CheckConfigDebugFlag())
            {
                ReloadRosters(null);
			}
		}

		[DebugMenuInvoke("Reset roster file")]
		private void ResetRosterFile()
		{
            if (ManagerSingleton<GlobalData>.Instance.CheckConfigDebugFlag())
            {
                SaveBlankRosterCollection();
			}
		}

		private void CreateDebugMenu()
		{
            if (ManagerSingleton<GlobalData>.Instance.CheckConfigDebugFlag())
            {
                // The page is created only with the debug flag and kept in _debugPage so
                // RemoveDebugMenu can remove the same instance in Dispose.
                _debugPage = new ObjectPage("MainUser", this);
			    ManagerSingleton<DebugMenu>.Instance.Add(_debugPage);
			}
		}
		
		private void RemoveDebugMenu()
		{
            if (ManagerSingleton<GlobalData>.Instance.CheckConfigDebugFlag() && _debugPage!=null)
            {
                ManagerSingleton<DebugMenu>.Instance.Remove(_debugPage);
            }
		}
		#endregion
	}
}
