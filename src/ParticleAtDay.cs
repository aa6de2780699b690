/*
 * Fades the particle emission rate between zero and its starting rate over fadeTime seconds,
 * rising during day and falling otherwise.
 */
using UnityEngine;

[RequireComponent(typeof(ParticleSystem))]
public class ParticleAtDay : MonoBehaviour
{
   float lerpTime;

   ParticleSystem particleComponent;

   float particleEmission;

   public float fadeTime = 1.0f;

   protected void Start()
   {
      particleComponent = GetComponent<ParticleSystem>();

      particleEmission = particleComponent.emissionRate;

      // lerpTime starts at 0, so even by day the first Update drops the rate near zero and it then
      // fades up.
      particleComponent.emissionRate = TOD_Sky.Instance.IsDay ? particleEmission : 0.0f;
   }

   protected void Update()
   {
      // With fadeTime 2, each second moves lerpTime by 0.5.
      var direction = TOD_Sky.Instance.IsDay ? +1 : -1;

      lerpTime = Mathf.Clamp01(lerpTime + direction * Time.deltaTime / fadeTime);

      particleComponent.emissionRate = Mathf.Lerp(0.0f, particleEmission, lerpTime);
   }
}
