/*
 * Keeps one unlocked flag for each unlockable content type and the latest roster-update outcome.
 * The constructor builds parallel lists of content info and flags, then
 * TestRemainingUnlockableContent walks them in order with _unlockableContentTestedCount as a
 * cursor. ContentUnlockedCallback records one result, moves the cursor on and calls the tester
 * again, and the completion event fires once the cursor reaches the list length. A title-license
 * change resets the cursor and runs the walk again. Roster results arrive through
 * RosterUpdateTask.OnResult and are copied into fields that the getters read. When the debug flag
 * is set, the object is also added to the debug menu.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using GameFramework;
using GameFramework.debug;
using GameFramework.debug.control;

namespace Game
{
	public class GameContentAcessibilityManager : Singleton<GameContentAcessibilityManager>
	{

		public GameContentAcessibilityManager()
		{
			// The info and unlocked lists are parallel and are indexed by
			// (int)eUnlockableContentType, so FullVersion, where the loop starts, has to map to
			// index zero.
			_unlockableContentInfos = new List<UnlockableContentInfo>();
			_unlockableContentUnlocked = new List<bool>();
			_unlockableContentTestedCount = 0;
			// Stays -1 until OnRosterUpdateResult stores a real version.
			_rosterVersion = -1;

			// Set up for all unlockable content
			for (eUnlockableContentType contentType = eUnlockableContentType.FullVersion; contentType < eUnlockableContentType.Count; contentType++)
			{
				_unlockableContentInfos.Add(contentType.GetInfo());
				_unlockableContentUnlocked.Add(false);
			}

			// Do the checks
			TestRemainingUnlockableContent();

			// Core exposes these as static events, and a license change reruns the whole unlock
			// walk.
			Core.OnTitleLicenseChanged += OnTitleLicenseChanged;
			Core.OnStorageDeviceListChanged += OnStorageDeviceListChanged;

			_rosterServerType = eRosterServerType.Live;
			_rosterDeviceID = -1;

			RosterUpdateTask.OnResult += OnRosterUpdateResult;

            // Replaces the Live default set above with the server type from the global roster
            // settings.
            _rosterServerType = ManagerSingleton<GlobalData>.Instance.RosterUpdateSettings.RosterServerType;

            if (ManagerSingleton<GlobalData>.Instance.CheckConfigDebugFlag())
            {
                CreateDebugMenu();
            }
		}
		
		#region Public Methods
		
		/// <summary>
		/// Starting from an empty delegate means the event can be raised with no subscribers and
		/// not throw.
		/// </summary>
		public event System.Action OnUnlockableContentCheckCompleted = delegate {};

		public bool IsTrialMode
		{
			get
			{
				// FullVersion is still false until its check records true, so this reports trial
				// mode before the walk reaches it.
				return IsContentUnlocked(eUnlockableContentType.FullVersion) == false;
			}
		}
		
		public eRosterServerType GetRosterServerType()
		{
			return _rosterServerType;
		}

		public int GetRosterDeviceID()
		{
			return _rosterDeviceID;
		}

		public bool IsUpdatedRosterAllowed { get { return _updatedRosterAllowed; } }
		public int RosterVersion { get { return _rosterVersion; } }

		public bool IsOnlinePlayAllowed
		{
			get;
			private set;
		}

		public bool IsUnlockableContentCheckCompleted()
		{
			// Goes false again as soon as UpdateUnlockableContentStatus resets the cursor to zero.
			return _unlockableContentTestedCount == _unlockableContentInfos.Count;
		}

		public bool IsContentUnlocked(eUnlockableContentType contentType)
		{
			// Throws for a negative value or for any value at or past Count, because the list
			// holds exactly Count entries.
			return _unlockableContentUnlocked[(int)contentType];
		}
		
		public void ShowContentInStore(Device device, eUnlockableContentType contentType)
		{
		}

		public void UpdateUnlockableContentStatus()
		{
			// Only the cursor is reset, not the flags, and the callback ORs results in, so an item
			// that was unlocked stays unlocked after a recheck.
			_unlockableContentTestedCount = 0;
			TestRemainingUnlockableContent();
		}
		
		#endregion
		
		#region Private Methods
		
		private void TestRemainingUnlockableContent()
		{			
			// Check non-demo content sequentially
			if (_unlockableContentTestedCount < _unlockableContentInfos.Count)
			{
				// The cursor picks the next item, so items are tested strictly in enum order.
				UnlockableContentInfo contentInfo = _unlockableContentInfos[_unlockableContentTestedCount];

				if (contentInfo.AlwaysUnlocked)
				{
					// Records an unlock with no corruption and moves straight on to the next item.
					ContentUnlockedCallback(true, false);
				}
				else
				{
				}
			}
			else
			{
				// We're all finished, chaps!
				OnUnlockableContentCheckCompleted();
			}
		}

		private void ContentUnlockedCallback(bool unlocked, bool corrupted)
		{
			if (corrupted)
			{
				// The corruption message is shown only for the item at cursor 1, which is the
				// second content type. Corruption reported for any other item is recorded
				// silently.
				if (_unlockableContentTestedCount == 1)
				{
					Core.MessageBox(UILocalization.kDataCorrupted_Title, UILocalization.kDataCorrupted_DLC);
				}
			}
			
			// The OR makes unlocking one-way, so a later false result cannot clear an earlier
			// true.
			_unlockableContentUnlocked[_unlockableContentTestedCount] |= unlocked;
			_unlockableContentTestedCount++;
			UpdateUnlockableContentDebug();
			// Each item handled synchronously adds one level of call depth until the walk ends.
			TestRemainingUnlockableContent();
		}

		private void OnTitleLicenseChanged()
		{
			UpdateUnlockableContentStatus();
		}

		private void UpdateUnlockableContentDebug()
		{
            if (ManagerSingleton<GlobalData>.Instance.CheckConfigDebugFlag())
            {
                // Copies the flags into the DebugMenuInspect fields so the debug page shows them.
                _isTrialMode = !_unlockableContentUnlocked[(int)eUnlockableContentType.FullVersion];
                _alumniDLCUnlocked = _unlockableContentUnlocked[(int)eUnlockableContentType.AlumniDLC];
            }
		}

		private void OnRosterUpdateResult(eRosterUpdateResult result, eRosterUpdateError error, bool validUpdatedRoster, int deviceID, int rosterVersion, bool forceRosterSelection)
		{
			_rosterDeviceID = deviceID;
			_updatedRosterAllowed = validUpdatedRoster;
			_rosterVersion = rosterVersion;
			// Online play is refused only when the user refused the update or cancelled the
			// download. Every other result, including errors, allows it.
			IsOnlinePlayAllowed = result == eRosterUpdateResult.UserRefusedUpdate || result == eRosterUpdateResult.DownloadCancelled ? false : true;
		}

		private void OnStorageDeviceListChanged()
		{
		}

		[DebugMenuInvoke("Toggle Roster Server")]
		private void ToggleRosterServer()
		{
            if (ManagerSingleton<GlobalData>.Instance.CheckConfigDebugFlag())
            {
                // Moves to the next server type. Once the value reaches Count it wraps back to
                // Dev.
                _rosterServerType = (eRosterServerType)(_rosterServerType + 1);
                if (_rosterServerType >= eRosterServerType.Count)
                {
                    _rosterServerType = eRosterServerType.Dev;
                }
            }
		}
		
		private void CreateDebugMenu()
		{
            if(ManagerSingleton<GlobalData>.Instance.CheckConfigDebugFlag())
            {
	            // Registers this object as a page titled "Game Content Manager". The fields below
	            // marked DebugMenuInspect and the DebugMenuInvoke method are annotated for that
	            // page.
	            ManagerSingleton<DebugMenu>.Instance.Add(new ObjectPage("Game Content Manager", this));
            }
		}
		#endregion
		
		#region Private Member Vars
		
		private List<UnlockableContentInfo> _unlockableContentInfos;
		private List<bool> _unlockableContentUnlocked;
		
		/// <summary>
		/// Cursor into both lists. It equals the number of items already checked in the current
		/// walk.
		/// </summary>
		private int _unlockableContentTestedCount;
		
		[DebugMenuInspect("No name", "No Category")]
		private eRosterServerType _rosterServerType;

		[DebugMenuInspect("No name", "No Category")]
		private int _rosterDeviceID;

		[DebugMenuInspect("No name", "No Category")]
		private bool _updatedRosterAllowed;

		[DebugMenuInspect("No name", "No Category")]
		private int _rosterVersion;

		[DebugMenuInspect("No name", "No Category")]
		private bool _isTrialMode;
		[DebugMenuInspect("No name", "No Category")]
		private bool _alumniDLCUnlocked;

		[DebugMenuInspect("No name", "No Category")]
		private int _achievementNumber;
		#endregion
	}
}
