// Stand-in for UnityEngine.AnimatorClipInfo (engine): a clip an Animator layer plays, and its weight.
namespace UnityEngine
{
    public struct AnimatorClipInfo
    {
        internal AnimatorClipInfo(AnimationClip clip, float weight)
        {
            this.clip = clip;
            this.weight = weight;
        }

        public AnimationClip clip { get; }

        public float weight { get; }
    }
}
