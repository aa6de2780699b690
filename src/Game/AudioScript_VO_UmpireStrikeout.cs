/*
 * Plays the umpire strikeout voice line by its inspector ID through the AudioScripts manager.
 */
using UnityEngine;


namespace Game
{
    public class AudioScript_VO_UmpireStrikeout : MonoBehaviour
    {
        [SerializeField] string audioID;

        public void Play()
        {
            ManagerSingleton<AudioScripts>.Instance.PlayAudioScript(audioID, "AudioScript_VO_UmpireStrikeout");
        }
    }
}
