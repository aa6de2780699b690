using UnityEngine;
using System;

/// <summary>
/// This class contains the videos that we have to play at the beginning of the game.
/// </summary>
public class BootVideos : ScriptableObject
{
    [SerializeField]
    private AudioClip _rbiClassic;
    [SerializeField]
    private PlatformVideoCollection[] _platformVideos;

    public BootVideos()
    {}

    /// <summary>
    /// Property for retrieving the RBI Classic music.
    /// </summary>
    public AudioClip RBIClassicMusic
    {
        get { return _rbiClassic; }
    }

    /// <summary>
    /// Returns videos applicable to the current platform.
    /// </summary>
    /// <returns></returns>
    public string[] Get()
    {
        // Application.platform is read on each call, so the result follows the running platform.
        RuntimePlatform platform = Application.platform;
        string[] videos = null;

        // The first collection whose platform matches wins; later duplicates are ignored. This
        // throws if the array was never assigned.
        foreach (PlatformVideoCollection bootVideo in _platformVideos)
        {
            if (bootVideo.Platform == platform)
            {
                // The stored array itself is returned, so changes to it by a caller change the
                // asset's data.
                videos = bootVideo.BootVideos;
                break;
            }
        }

        // No matching platform, or a match with a null list, returns an empty array, so callers
        // can iterate without a null check.
        if (videos == null)
        {
            videos = new string[0];
        }

        return videos;
    }
}

/// <summary>
/// Class for storing collections of videos per platform.
/// </summary>
[System.Serializable]
public class PlatformVideoCollection
{
    [SerializeField]
    private RuntimePlatform _platform;
    [SerializeField]
    private string[] _bootVideos;

    public PlatformVideoCollection()
    {
    }

    /// <summary>
    /// Property for retrieving the platform associated with this PlatformVideoCollection.
    /// </summary>
    public RuntimePlatform Platform
    {
        get { return _platform; }
    }

    /// <summary>
    /// Property for retrieving the boot videos associated with this PlatformVideoCollection.
    /// </summary>
    public string[] BootVideos
    {
        get { return _bootVideos; }
    }
}
