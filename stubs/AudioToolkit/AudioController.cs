// Stand-in for AudioController (audio toolkit): the scene's audio player, holding the audio
// categories and their items. Playing an item by name creates an AudioObject that records the
// sound for its clip's length; nothing is heard. Music is one item at a time. Like the analytics
// sinks, it logs each play (`[AudioController] Play ui_select (UI)`, `PlayMusic` for music) and
// each category's volume once it has settled at a new value (`[AudioController] Volume Music 0.5`;
// a fade logs where it ends).
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class AudioController : SingletonMonoBehaviour<AudioController>
{
    public AudioCategory[] AudioCategories;

    private readonly List<AudioObject> _audioObjects = new List<AudioObject>();
    private AudioObject _currentMusic;
    private readonly Dictionary<string, float> _lastVolumes = new Dictionary<string, float>();
    private readonly Dictionary<string, float> _loggedVolumes = new Dictionary<string, float>();

    private static AudioController Controller()
    {
        AudioController controller = Instance;
        if (controller == null)
        {
            Debug.LogWarning("No AudioController in the scene");
        }
        return controller;
    }

    /// <summary>Plays the item at a world position; null when there is no item of that name.</summary>
    public static AudioObject Play(string audioID, Vector3 worldPosition, float volume, float delay, float startTime)
    {
        AudioController controller = Controller();
        return controller != null ? controller.PlayItem("Play", audioID, worldPosition, null, volume, delay, startTime) : null;
    }

    /// <summary>Plays the item following a transform; null when there is no item of that name.</summary>
    public static AudioObject Play(string audioID, Transform parentObj)
    {
        AudioController controller = Controller();
        Vector3 position = parentObj != null ? parentObj.position : Vector3.zero;
        return controller != null ? controller.PlayItem("Play", audioID, position, parentObj, 1f, 0f, 0f) : null;
    }

    /// <summary>Stops the music playing, then plays this item as the music.</summary>
    public static AudioObject PlayMusic(string audioID)
    {
        AudioController controller = Controller();
        if (controller == null)
        {
            return null;
        }
        StopMusic(0f);
        controller._currentMusic = controller.PlayItem("PlayMusic", audioID, controller.transform.position, controller.transform, 1f, 0f, 0f);
        return controller._currentMusic;
    }

    /// <summary>Stops every sound of this item (a fade of 0 or less stops at once).</summary>
    public static void Stop(string audioID, float fadeOutLength)
    {
        AudioController controller = Controller();
        if (controller == null)
        {
            return;
        }
        foreach (AudioObject audioObject in controller.Alive())
        {
            if (audioObject.audioID == audioID)
            {
                audioObject.Stop(fadeOutLength);
            }
        }
    }

    public static void StopMusic(float fadeOut)
    {
        AudioController controller = Controller();
        if (controller == null)
        {
            return;
        }
        AudioObject music = controller._currentMusic;
        controller._currentMusic = null;
        if (music != null)
        {
            music.Stop(fadeOut);
        }
    }

    /// <summary>The music playing, or null.</summary>
    public static AudioObject GetCurrentMusic()
    {
        AudioController controller = Controller();
        if (controller == null || controller._currentMusic == null || controller._currentMusic.IsFinished)
        {
            return null;
        }
        return controller._currentMusic;
    }

    public static bool IsPlaying(string audioID)
    {
        AudioController controller = Controller();
        if (controller == null)
        {
            return false;
        }
        foreach (AudioObject audioObject in controller.Alive())
        {
            if (audioObject.audioID == audioID && audioObject.IsPlaying())
            {
                return true;
            }
        }
        return false;
    }

    public static bool IsFadingOut(string audioID)
    {
        AudioController controller = Controller();
        if (controller == null)
        {
            return false;
        }
        foreach (AudioObject audioObject in controller.Alive())
        {
            if (audioObject.audioID == audioID && audioObject.isFadingOut)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>The item of this name, or null.</summary>
    public static AudioItem GetAudioItem(string audioID)
    {
        AudioController controller = Controller();
        AudioCategory category;
        return controller != null ? controller.FindItem(audioID, out category) : null;
    }

    /// <summary>The volume of the category, 0 (with an error logged) when there is none of that name.</summary>
    public static float GetCategoryVolume(string name)
    {
        AudioCategory category = FindCategoryLogged(name);
        return category != null ? category.Volume : 0f;
    }

    public static void SetCategoryVolume(string name, float volume)
    {
        AudioCategory category = FindCategoryLogged(name);
        if (category != null)
        {
            category.Volume = volume;
        }
    }

    /// <summary>The sounds of this category still playing (and the paused ones when asked).</summary>
    public static List<AudioObject> GetPlayingAudioObjectsInCategory(string categoryName, bool includePausedAudio)
    {
        List<AudioObject> result = new List<AudioObject>();
        AudioController controller = Controller();
        if (controller == null)
        {
            return result;
        }
        foreach (AudioObject audioObject in controller.Alive())
        {
            if (audioObject.category != null && audioObject.category.Name == categoryName
                && (audioObject.IsPlaying() || includePausedAudio && audioObject.IsPaused))
            {
                result.Add(audioObject);
            }
        }
        return result;
    }

    /// <summary>Logs each category's volume once it holds a new value for a frame (the first value seen is not logged).</summary>
    private void Update()
    {
        if (AudioCategories == null)
        {
            return;
        }
        foreach (AudioCategory category in AudioCategories)
        {
            if (category == null || category.Name == null)
            {
                continue;
            }
            float last, logged;
            bool held = _lastVolumes.TryGetValue(category.Name, out last) && last == category.Volume;
            _lastVolumes[category.Name] = category.Volume;
            if (!_loggedVolumes.TryGetValue(category.Name, out logged))
            {
                _loggedVolumes[category.Name] = category.Volume;
            }
            else if (held && logged != category.Volume)
            {
                _loggedVolumes[category.Name] = category.Volume;
                Debug.Log("[AudioController] Volume " + category.Name + " " + category.Volume.ToString("0.###", CultureInfo.InvariantCulture));
            }
        }
    }

    private AudioObject PlayItem(string call, string audioID, Vector3 position, Transform parent, float volume, float delay, float startTime)
    {
        AudioCategory category;
        AudioItem item = FindItem(audioID, out category);
        if (item == null)
        {
            Debug.LogWarning("Audio item with name '" + audioID + "' does not exist");
            return null;
        }

        float length = 0f;
        if (item.subItems != null && item.subItems.Length > 0)
        {
            AudioSubItem subItem = item.subItems[Random.Range(0, item.subItems.Length)];
            if (subItem != null && subItem.Clip != null)
            {
                length = subItem.Clip.length;
            }
        }

        GameObject go = new GameObject("AudioObject " + audioID);
        go.transform.position = position;
        if (parent != null)
        {
            go.transform.SetParent(parent, true);
        }
        AudioObject audioObject = go.AddComponent<AudioObject>();
        audioObject.Begin(audioID, category, length, item.Loop, volume, delay, startTime);
        Debug.Log("[AudioController] " + call + " " + audioID + " (" + category.Name + ")");
        _audioObjects.Add(audioObject);
        return audioObject;
    }

    private AudioItem FindItem(string audioID, out AudioCategory itemCategory)
    {
        itemCategory = null;
        if (AudioCategories == null || audioID == null)
        {
            return null;
        }
        foreach (AudioCategory category in AudioCategories)
        {
            if (category == null || category.AudioItems == null)
            {
                continue;
            }
            foreach (AudioItem item in category.AudioItems)
            {
                if (item != null && item.Name == audioID)
                {
                    itemCategory = category;
                    return item;
                }
            }
        }
        return null;
    }

    private static AudioCategory FindCategoryLogged(string name)
    {
        AudioController controller = Controller();
        if (controller == null)
        {
            return null;
        }
        if (controller.AudioCategories != null)
        {
            foreach (AudioCategory category in controller.AudioCategories)
            {
                if (category != null && category.Name == name)
                {
                    return category;
                }
            }
        }
        Debug.LogError("No audio category with name '" + name + "'");
        return null;
    }

    /// <summary>The sounds not yet ended, dropping the ended ones from the list.</summary>
    private List<AudioObject> Alive()
    {
        _audioObjects.RemoveAll(o => o == null || o.IsFinished);
        return new List<AudioObject>(_audioObjects);
    }
}
