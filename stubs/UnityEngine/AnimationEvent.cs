// Stand-in for UnityEngine.AnimationEvent (engine): a call an animation clip makes at a time, with its
// parameters. No clip plays here, so the engine makes none; the values are held.
namespace UnityEngine
{
    public sealed class AnimationEvent
    {
        public string stringParameter { get; set; } = "";

        public int intParameter { get; set; }

        public AnimatorStateInfo animatorStateInfo { get; internal set; }
    }
}
