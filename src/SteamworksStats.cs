using UnityEngine;

/// <summary>
/// Needed just for the ManagerSingleton...keeps the SteamWorksStats code the same as online...will keep this around in case we bring it in later.
/// </summary>

public class SteamworksStats : ManagerSingleton<SteamworksStats>
{
    /// <summary>
    /// Placeholder arrays, never filled here, so they stay null unless assigned elsewhere.
    /// </summary>
    public string[] LeaderboardNames;
    public ulong[] LeaderboardsHandles;
}
