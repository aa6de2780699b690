// Stand-in for UnityEngine.AnimationClip (engine): an animation clip; art, held only.
namespace UnityEngine
{
    public class AnimationClip : Object
    {
        public float length { get; set; }
    }
}
