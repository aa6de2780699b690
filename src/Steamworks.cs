using UnityEngine;

/// <summary>
/// Needed just for the ManagerSingleton...keeps the Steamworks code the same as online...will keep this around in case we bring it in later.
/// </summary>

public class Steamworks : ManagerSingleton<Steamworks>
{
    /// <summary>
    /// Placeholder singleton field kept so shared code referencing it compiles.
    /// </summary>
    public bool cleanShutdown = false;
}
