/*
 * Plays the umpire play-ball voice line by its inspector ID through the AudioScripts manager,
 * synced by default, and can ask whether it is playing.
 */
using UnityEngine;

namespace Game
{
    public class AudioScript_VO_UmpirePlayBall : MonoBehaviour
    {
        [SerializeField] string audioID;

        public void Play(bool syncSound = true)
        {
            ManagerSingleton<AudioScripts>.Instance.PlayAudioScript(audioID, "AudioScript_VO_UmpirePlayBall", syncSound);
        }

        public bool IsPlaying()
        {
            // Checks through the manager's IsAudioPlaying with the same ID.
            return ManagerSingleton<AudioScripts>.Instance.IsAudioPlaying(audioID);
        }
    }
}
