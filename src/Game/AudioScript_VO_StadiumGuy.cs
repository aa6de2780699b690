/*
 * Plays a stadium voice line by chance, with probability read as a percent, and gives each played
 * instance a random pan.
 */
using UnityEngine;

namespace Game
{
    public class AudioScript_VO_StadiumGuy : MonoBehaviour
    {
        [SerializeField] string audioID;
        [SerializeField] float probability;
        AudioObject audioObject;

        public void Play()
        {
            // A probability of 25 plays about one time in four. At 0 it never plays, and above 100
            // it always plays.
            if(Random.Range(0f, 100f) < probability)
            {
                audioObject = ManagerSingleton<AudioScripts>.Instance.PlayAudioScript(audioID, "AudioScript_VO_StadiumGuy");
                // The manager may return null. The pan stays within half a step to either side.
                if(audioObject != null)
                {
                    audioObject.pan = Random.Range(-0.5f, 0.5f);
                }
            }
        }
    }
}
