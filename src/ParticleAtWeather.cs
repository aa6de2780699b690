/*
 * Fades the particle emission rate between zero and its starting rate over fadeTime seconds,
 * rising while the weather equals type and falling for other weather.
 */
using UnityEngine;

[RequireComponent(typeof(ParticleSystem))]
public class ParticleAtWeather : MonoBehaviour
{
   public TOD_WeatherType type;

   float lerpTime;

   ParticleSystem particleComponent;

   float particleEmission;

   public float fadeTime = 1.0f;

   protected void Start()
   {
      particleComponent = GetComponent<ParticleSystem>();

      particleEmission = particleComponent.emissionRate;

      // lerpTime starts at 0, so even in matching weather the first Update drops the rate near
      // zero and it then fades up.
      particleComponent.emissionRate = TOD_Sky.Instance.Components.Weather.Weather == type ? particleEmission : 0.0f;
   }

   protected void Update()
   {
      var direction = TOD_Sky.Instance.Components.Weather.Weather == type ? +1 : -1;

      // With fadeTime 1, half a second moves lerpTime by 0.5.
      lerpTime = Mathf.Clamp01(lerpTime + direction * Time.deltaTime / fadeTime);

      particleComponent.emissionRate = Mathf.Lerp(0.0f, particleEmission, lerpTime);
   }
}
