/*
 * Plays the given sound id at this transform, only when AudioController has an audio item for that
 * id.
 */
using UnityEngine;

public class AudioCallbackInAnim : MonoBehaviour
{
    private void SoundEventCallback(string soundId)
    {
        if (AudioController.GetAudioItem(soundId) != null)
        {
            AudioController.Play(soundId, transform);
        }
    }
}
