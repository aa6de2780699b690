using UnityEngine;

/// <summary>
/// Needed just for the ManagerSingleton...keeps the SteamworksUser code the same as online...will keep this around in case we bring it in later.
/// </summary>

public class SteamworksUser : ManagerSingleton<SteamworksUser>
{
}
