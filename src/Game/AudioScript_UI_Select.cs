/*
 * Maps UI sound events to audio IDs set in the inspector, and plays, stops or checks them through
 * the shared AudioScripts manager. GetAudioId is the one lookup that Play, Stop and IsPlaying
 * share. An event with no case, or an ID field left empty, gives an empty string, and each caller
 * then does nothing or reports not playing.
 */
using UnityEngine;

namespace Game
{
    public class AudioScript_UI_Select : MonoBehaviour
    {
        /// <summary>
        /// Each field holds the audio ID for one UI event.
        /// </summary>
        [SerializeField] string audioIDStartMenu;
        [SerializeField] string audioIDSelect;
        [SerializeField] string audioIDReady;
        [SerializeField] string audioIDUnready;
        [SerializeField] string audioIDStartGame;
        [SerializeField] string audioIDPause;
        [SerializeField] string audioIDValueIncrease;
        [SerializeField] string audioIDValueDecrease;
        [SerializeField] string audioIDRandom;
        [SerializeField] string audioIDValueSwapHome;
        [SerializeField] string audioIDVolume;
        [SerializeField] string audioIDOpen;
        [SerializeField] string audioIDWarning;

        /// <summary>
        /// Looks up an ID with the switch. An event with no case here keeps the string.Empty
        /// default, so its callers skip it.
        /// </summary>
        private string GetAudioId(UISound.SoundEvent value)
        {
            string result = string.Empty;

            switch(value)
            {
                // Generic UI feedback uses the select sound ID.
                case UISound.SoundEvent.eGeneric:{result = audioIDSelect;}break;
                case UISound.SoundEvent.eStartMenu:{result = audioIDStartMenu;}break;
                case UISound.SoundEvent.eStartGame:{result = audioIDStartGame;}break;
                case UISound.SoundEvent.eReady:{result = audioIDReady;}break;
                case UISound.SoundEvent.eIncrease:{result = audioIDValueIncrease;}break;
                case UISound.SoundEvent.eDecrease:{result = audioIDValueDecrease;}break;
                case UISound.SoundEvent.eRandom:{result = audioIDRandom;}break;
                case UISound.SoundEvent.eSwapHome:{result = audioIDValueSwapHome;}break;
                case UISound.SoundEvent.eVolume:{result = audioIDVolume;}break;
                case UISound.SoundEvent.ePause:{result = audioIDPause;}break;
                case UISound.SoundEvent.eOpen:{result = audioIDOpen;}break;
                case UISound.SoundEvent.eWarning:{result = audioIDWarning;}break;
            }

            return result;
        }

        public void Play(UISound.SoundEvent value)
        {
            // Plays with syncSound set to true. To play without sync, call the two-argument
            // overload with false.
            Play(value, true);
        }

        public void Play(UISound.SoundEvent value, bool syncSound)
        {
            string id = GetAudioId(value);

            if(!string.IsNullOrEmpty(id))
            {
                // The manager gets the class name as a caller label, along with the ID and the
                // sync flag.
                ManagerSingleton<AudioScripts>.Instance.PlayAudioScript(id, "AudioScript_UI_Select", syncSound);
            }
        }

        public void Stop(UISound.SoundEvent value)
        {
            string id = GetAudioId(value);

            if(!string.IsNullOrEmpty(id))
            {
                ManagerSingleton<AudioScripts>.Instance.StopAudioScript(id, "AudioScript_UI_Select");
            }
        }

        public bool IsPlaying(UISound.SoundEvent value)
        {
            bool result = false;
            string id = GetAudioId(value);

            if(!string.IsNullOrEmpty(id))
            {
                // Asks AudioController by ID directly, not the AudioScripts manager that Play and
                // Stop use.
                result = AudioController.IsPlaying(id);
            }

            return result;
        }
    }
}
