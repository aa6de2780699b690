using UnityEngine;

/// <summary>
/// There are numerous implementations possible for MonoBehaviors and ScriptableObjects wanting to embed a C# object inside.
/// As such, a simple deriving class is created allowing the Game team to think about seriailzation for all its nuances.
/// </summary>
public class EmbeddedConfigFile : ScriptableObject
{
    public ConfigurationFile Config;
}
