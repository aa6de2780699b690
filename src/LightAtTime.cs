/*
 * Each frame, drives the Light intensity from a curve of the sky's current hour and switches the
 * light off at zero intensity.
 */
using UnityEngine;

[RequireComponent(typeof(Light))]
public class LightAtTime : MonoBehaviour
{
   Light lightComponent;

   /// <summary>
   /// By default, intensity is 0 at hour 0, rises to 1 at hour 12 and returns to 0 at hour 24.
   /// </summary>
   public AnimationCurve Intensity = new AnimationCurve(new Keyframe(00.0f, 0.0f),
                                                        new Keyframe(12.0f, 1.0f),
                                                        new Keyframe(24.0f, 0.0f));

   protected void Start()
   {
      lightComponent = GetComponent<Light>();
   }

   protected void Update()
   {
      lightComponent.intensity = Intensity.Evaluate(TOD_Sky.Instance.Cycle.Hour);

      lightComponent.enabled = lightComponent.intensity > 0.0f;
   }
}
