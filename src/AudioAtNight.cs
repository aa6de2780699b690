/*
 * Fades the attached AudioSource in while the sky reports night and out otherwise, moving its
 * volume between silence and the volume it had at start.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class AudioAtNight : MonoBehaviour
{
   float lerpTime;

   AudioSource audioComponent;

   float audioVolume;

   public float fadeTime = 1.0f;

   protected void Start()
   {
      audioComponent = GetComponent<AudioSource>();

      audioVolume = audioComponent.volume;

      audioComponent.enabled = TOD_Sky.Instance.IsNight;
   }

   protected void Update()
   {
      var direction = TOD_Sky.Instance.IsNight ? +1 : -1;

      // lerpTime starts at 0, so even at night the sound fades in from silence; fadeTime 2 means
      // one second shifts it by 0.5.
      lerpTime = Mathf.Clamp01(lerpTime + direction * Time.deltaTime / fadeTime);

      audioComponent.volume = Mathf.Lerp(0.0f, audioVolume, lerpTime);

      audioComponent.enabled = audioComponent.volume > 0.0f;
   }
}
