/*
 * Each frame, drives the AudioSource volume from a curve of the sky's current hour and switches
 * the source off at zero volume.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class AudioAtTime : MonoBehaviour
{
   AudioSource audioComponent;

   /// <summary>
   /// The default curve gives 0 at hour 0, rising to 1 at hour 12 and back to 0 at hour 24.
   /// </summary>
   public AnimationCurve Volume = new AnimationCurve(new Keyframe(00.0f, 0.0f),
                                                     new Keyframe(12.0f, 1.0f),
                                                     new Keyframe(24.0f, 0.0f));

   protected void Start()
   {
      audioComponent = GetComponent<AudioSource>();
   }

   protected void Update()
   {
      audioComponent.volume = Volume.Evaluate(TOD_Sky.Instance.Cycle.Hour);

      audioComponent.enabled = audioComponent.volume > 0.0f;
   }
}
