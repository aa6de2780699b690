/*
 * Each frame, sets the particle emission rate directly from a curve of the sky's current hour.
 */
using UnityEngine;

[RequireComponent(typeof(ParticleSystem))]
public class ParticleAtTime : MonoBehaviour
{
   ParticleSystem particleComponent;

   /// <summary>
   /// By default the rate is 0 at hour 0, 1 at hour 12 and 0 at hour 24.
   /// </summary>
   public AnimationCurve Emission = new AnimationCurve(new Keyframe(00.0f, 0.0f),
                                                       new Keyframe(12.0f, 1.0f),
                                                       new Keyframe(24.0f, 0.0f));

   protected void Start()
   {
      particleComponent = GetComponent<ParticleSystem>();
   }

   protected void Update()
   {
      particleComponent.emissionRate = Emission.Evaluate(TOD_Sky.Instance.Cycle.Hour);
   }
}
