/*
 * Fades the attached Light in while the current weather equals type and out for any other weather,
 * moving its intensity between zero and its starting intensity.
 */
using UnityEngine;

[RequireComponent(typeof(Light))]
public class LightAtWeather : MonoBehaviour
{
   public TOD_WeatherType type;

   float lerpTime;

   Light lightComponent;

   float lightIntensity;

   public float fadeTime = 1.0f;

   protected void Start()
   {
      lightComponent = GetComponent<Light>();

      lightIntensity = lightComponent.intensity;

      lightComponent.enabled = TOD_Sky.Instance.Components.Weather.Weather == type;
   }

   protected void Update()
   {
      var direction = TOD_Sky.Instance.Components.Weather.Weather == type ? +1 : -1;

      // With fadeTime 1, half a second of frames moves lerpTime by 0.5, clamped to 0..1.
      lerpTime = Mathf.Clamp01(lerpTime + direction * Time.deltaTime / fadeTime);

      lightComponent.intensity = Mathf.Lerp(0.0f, lightIntensity, lerpTime);

      // The light stays on through the fade and turns off only at zero intensity.
      lightComponent.enabled = lightComponent.intensity > 0.0f;
   }
}
