/*
 * Static platform layer covering sign-in, parental controls, message boxes and content licensing.
 * Most members here do nothing or return a fixed value. Sign-in reads two flags from
 * GamePlatformServicesManager, MessageBox only writes to the log, parental control never
 * restricts, multiplayer is never allowed, and two methods throw NotSupportedException.
 */
using UnityEngine;
using GameFramework;
using System;

namespace Game
{
	public class Core
	{
		private enum IAPStatus
		{
			Off,
			Initialized,
			Started,
			ErrorOnStart
		}
		
		/// <summary>
		/// Privileges checked against the platform's parental controls.
		/// </summary>
		public enum ePrivileges
		{
			ENABLE,
		}

		/// <summary>
		/// Each of these events starts as an empty lambda, so invoking it needs no null check.
		/// </summary>
		public static Action OnInviteAccepted = () => { };
		
		public static Action OnTitleLicenseChanged = () => { };
		
		public static Action OnStorageDeviceListChanged = () => { };

		public static SystemLanguage GetAccountLanguage()
		{
			return Application.systemLanguage;
		}

		/// <summary>
		/// Both parameters are ignored. The result is true if the platform reports the user as
		/// logged in or as authenticated.
		/// </summary>
		public static bool IsUserSignedIn(uint user, bool online = false)
		{
			return GamePlatformServicesManager.Instance.IsLogged || GamePlatformServicesManager.Instance.IsPlayerAuthenticated;
		}
		
		public static bool IsRestrictedByParentalControl(int minimalAgeRequirement)
		{
			return false;
		}
		
		public static void Update()
		{
		}

		public static void RequestSignIn(bool online)
		{
			
		}

		/// <summary>
		/// The title is dropped; only the message goes to the Unity log.
		/// </summary>
		public static void MessageBox(string title, string message)
		{
			Debug.Log(message);
		}

		public static void MessageBoxYesNo(string title, string message, Action<bool> callback)
		{

		}
		
		public static void Initialize()
		{
		}
		
		public static void Destroy()
		{
		}

		public static void IsContentUnlocked(UnlockableContentInfo info, Action<bool> resultCallback)
		{
		}
		public static bool IsMultiplayerAllowed(Device device)
		{
			return false;
		}

		public static bool IsVersionUpdated()
		{
			throw new NotSupportedException();
		}

		public static void NotifyMultiplayerInUse()
		{
			throw new NotSupportedException();
		}
	}
}
