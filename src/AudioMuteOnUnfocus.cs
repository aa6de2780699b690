/*
 * Disables this GameObject's AudioListener while the application lacks focus and re-enables it on
 * regaining focus; Awake caches the listener, so it must be on the same object.
 */
using UnityEngine;

public class AudioMuteOnUnfocus : MonoBehaviour
{
    private AudioListener _audioListener;

    private void Awake()
    {
        _audioListener = GetComponent<AudioListener>();
    }

    private void OnApplicationFocus(bool focus)
    {
        _audioListener.enabled = focus;
    }
}
