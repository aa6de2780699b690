/*
 * Fades the attached AudioSource in while the sky reports day and out otherwise, moving its volume
 * between silence and the volume it had at start.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class AudioAtDay : MonoBehaviour
{
   float lerpTime;

   AudioSource audioComponent;

   float audioVolume;

   public float fadeTime = 1.0f;

   protected void Start()
   {
      audioComponent = GetComponent<AudioSource>();

      audioVolume = audioComponent.volume;

      audioComponent.enabled = TOD_Sky.Instance.IsDay;
   }

   protected void Update()
   {
      var direction = TOD_Sky.Instance.IsDay ? +1 : -1;

      // lerpTime moves toward 1 or 0 by deltaTime/fadeTime each frame; with fadeTime 2, one second
      // shifts it by 0.5.
      lerpTime = Mathf.Clamp01(lerpTime + direction * Time.deltaTime / fadeTime);

      audioComponent.volume = Mathf.Lerp(0.0f, audioVolume, lerpTime);

      // The source is switched off only once the fade reaches zero volume.
      audioComponent.enabled = audioComponent.volume > 0.0f;
   }
}
