/*
 * Routes UI sound requests to one of four sound objects on the AudioScripts singleton, chosen by
 * SoundType, and passes the SoundEvent through unchanged. Play, Stop and IsPlaying each repeat the
 * same four-way mapping, so a new SoundType must be added to all three switches. The class keeps
 * no state and fetches the singleton instance on each call.
 */
namespace Game
{
    public class UISound
    {
        /// <summary>
        /// These methods never branch on this value. They only hand it to the chosen sound object.
        /// </summary>
        public enum SoundEvent
        {
            eGeneric,
            eStartMenu,
            eStartGame,
            ePause,
            eUnpause,
            eIncrease,
            eDecrease,
            eSwapHome,
            eReady,
            eUnready,
            eRandom,
            eVolume,
            eOpen,
            eWarning,
            eNone
        }

        public enum SoundType
        {
            eSelect,
            eBack,
            eHighlight,
            eError
        }

        /// <summary>
        /// syncSound defaults to true and goes straight to the target's Play. A SoundType outside
        /// the four cases matches no branch, and nothing plays.
        /// </summary>
        public static void Play(SoundType soundType, SoundEvent soundEvent, bool syncSound = true)
        {
            switch (soundType)
            {
                case SoundType.eSelect:     ManagerSingleton<AudioScripts>.Instance.UiSelectSound.Play(soundEvent, syncSound); break;
                case SoundType.eBack:       ManagerSingleton<AudioScripts>.Instance.UiBackSound.Play(soundEvent, syncSound); break;
                case SoundType.eHighlight:  ManagerSingleton<AudioScripts>.Instance.UiHighlightSound.Play(soundEvent, syncSound); break;
                case SoundType.eError:      ManagerSingleton<AudioScripts>.Instance.UiErrorSound.Play(soundEvent, syncSound); break;
            }
        }

        /// <summary>
        /// Uses the same mapping as Play. An unmatched SoundType stops nothing.
        /// </summary>
        public static void Stop(SoundType soundType, SoundEvent soundEvent)
        {
            switch (soundType)
            {
                case SoundType.eSelect:     ManagerSingleton<AudioScripts>.Instance.UiSelectSound.Stop(soundEvent); break;
                case SoundType.eBack:       ManagerSingleton<AudioScripts>.Instance.UiBackSound.Stop(soundEvent); break;
                case SoundType.eHighlight:  ManagerSingleton<AudioScripts>.Instance.UiHighlightSound.Stop(soundEvent); break;
                case SoundType.eError:      ManagerSingleton<AudioScripts>.Instance.UiErrorSound.Stop(soundEvent); break;
            }
        }

        /// <summary>
        /// Returns the chosen sound object's own answer for this event.
        /// </summary>
        public static bool IsPlaying(SoundType soundType, SoundEvent soundEvent)
        {
            switch (soundType)
            {
                case SoundType.eSelect:     return ManagerSingleton<AudioScripts>.Instance.UiSelectSound.IsPlaying(soundEvent);
                case SoundType.eBack:       return ManagerSingleton<AudioScripts>.Instance.UiBackSound.IsPlaying(soundEvent);
                case SoundType.eHighlight:  return ManagerSingleton<AudioScripts>.Instance.UiHighlightSound.IsPlaying(soundEvent);
                case SoundType.eError:      return ManagerSingleton<AudioScripts>.Instance.UiErrorSound.IsPlaying(soundEvent);
            }
            // Reached only for a SoundType outside the four cases, such as a value cast from an
            // int. Such a value reports as not playing.
            return false;
        }
    }
}
