/*
 * Starts and stops a single crowd audio script through the AudioScripts singleton, holding the
 * AudioObject returned by the latest Play so IsPlaying can check it.
 */
using UnityEngine;

namespace Game
{
    public class AudioScript_Crowd_DefaultMedium : MonoBehaviour
    {
        [SerializeField] string audioID;

        AudioObject _playingObject;

        public AudioObject Play()
        {
            // Calls Stop before starting, so the earlier play of the same id is asked to stop
            // first.
            Stop();
            _playingObject = ManagerSingleton<AudioScripts>.Instance.PlayAudioScript(audioID, "AudioScript_Crowd_DefaultMedium");
            return _playingObject;
        }

        public void Stop()
        {
            ManagerSingleton<AudioScripts>.Instance.StopAudioScript(audioID, "AudioScript_Crowd_DefaultMedium");
        }

        public bool IsPlaying()
        {
            // Returns false before the first Play and while the held object is fading out.
            return _playingObject != null && _playingObject.IsPlaying() && !_playingObject.isFadingOut;
        }

        public void StopWithFade()
        {
            ManagerSingleton<AudioScripts>.Instance.StopAudioScript(audioID, "AudioScript_Crowd_DefaultMedium", 1.0f);
        }
    }
}
