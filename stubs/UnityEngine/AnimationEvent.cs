// Stand-in for UnityEngine.AnimationEvent (engine): a call an animation clip makes at a time, with its
// parameters. A state of an Animator's controller holds its events (see RuntimeAnimatorController.cs);
// the Animator sends each one, as its time passes, to the scripts of its object (see Animator.cs).
namespace UnityEngine
{
    public sealed class AnimationEvent
    {
        /// <summary>Seconds from the start of the state.</summary>
        public float time { get; set; }

        public string functionName { get; set; } = "";

        public string stringParameter { get; set; } = "";

        public float floatParameter { get; set; }

        public int intParameter { get; set; }

        public Object objectReferenceParameter { get; set; }

        /// <summary>The state that fired the event (set as the Animator sends it).</summary>
        public AnimatorStateInfo animatorStateInfo { get; internal set; }

        /// <summary>True when an Animator sent the event.</summary>
        public bool isFiredByAnimator { get; internal set; }
    }
}
