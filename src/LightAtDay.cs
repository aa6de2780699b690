/*
 * Fades the attached Light in while the sky reports day and out otherwise, moving its intensity
 * between zero and the intensity it had at start.
 */
using UnityEngine;

[RequireComponent(typeof(Light))]
public class LightAtDay : MonoBehaviour
{
   float lerpTime;

   Light lightComponent;

   float lightIntensity;

   public float fadeTime = 1.0f;

   protected void Start()
   {
      lightComponent = GetComponent<Light>();

      lightIntensity = lightComponent.intensity;

      lightComponent.enabled = TOD_Sky.Instance.IsDay;
   }

   protected void Update()
   {
      var direction = TOD_Sky.Instance.IsDay ? +1 : -1;

      // With fadeTime 2, one second of frames moves lerpTime by 0.5, clamped to 0..1.
      lerpTime = Mathf.Clamp01(lerpTime + direction * Time.deltaTime / fadeTime);

      lightComponent.intensity = Mathf.Lerp(0.0f, lightIntensity, lerpTime);

      // The light turns off only when its intensity reaches zero.
      lightComponent.enabled = lightComponent.intensity > 0.0f;
   }
}
