/*
 * Fades the attached AudioSource in while the current weather equals type and out for any other
 * weather, moving its volume between silence and its starting volume.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class AudioAtWeather : MonoBehaviour
{
   public TOD_WeatherType type;

   float lerpTime;

   AudioSource audioComponent;

   float audioVolume;

   public float fadeTime = 1.0f;

   protected void Start()
   {
      audioComponent = GetComponent<AudioSource>();

      audioVolume = audioComponent.volume;

      audioComponent.enabled = TOD_Sky.Instance.Components.Weather.Weather == type;
   }

   protected void Update()
   {
      var direction = TOD_Sky.Instance.Components.Weather.Weather == type ? +1 : -1;

      // With fadeTime 1, a half-second frame run moves lerpTime by 0.5, clamped to 0..1.
      lerpTime = Mathf.Clamp01(lerpTime + direction * Time.deltaTime / fadeTime);

      audioComponent.volume = Mathf.Lerp(0.0f, audioVolume, lerpTime);

      // The source stays enabled through the fade and turns off only at zero volume.
      audioComponent.enabled = audioComponent.volume > 0.0f;
   }
}
