/*
 * Fades the attached Light in while the sky reports night and out otherwise, moving its intensity
 * between zero and the intensity it had at start.
 */
using UnityEngine;

[RequireComponent(typeof(Light))]
public class LightAtNight : MonoBehaviour
{
   float lerpTime;

   Light lightComponent;

   float lightIntensity;

   public float fadeTime = 1.0f;

   protected void Start()
   {
      lightComponent = GetComponent<Light>();

      lightIntensity = lightComponent.intensity;

      lightComponent.enabled = TOD_Sky.Instance.IsNight;
   }

   protected void Update()
   {
      var direction = TOD_Sky.Instance.IsNight ? +1 : -1;

      // lerpTime starts at 0, so even at night the light fades up from zero; fadeTime 2 means 0.5
      // per second.
      lerpTime = Mathf.Clamp01(lerpTime + direction * Time.deltaTime / fadeTime);

      lightComponent.intensity = Mathf.Lerp(0.0f, lightIntensity, lerpTime);

      lightComponent.enabled = lightComponent.intensity > 0.0f;
   }
}
